// Stand-in for jabber-net's jabber.JID (XMPP library not served here): parses user@server/resource.
namespace jabber
{
    public class JID
    {
        public JID(string jid)
        {
            int slash = jid.IndexOf('/');
            string rest = slash < 0 ? jid : jid.Substring(0, slash);
            if (slash >= 0) Resource = jid.Substring(slash + 1);
            int at = rest.IndexOf('@');
            if (at >= 0) User = rest.Substring(0, at);
            Server = rest.Substring(at + 1);
        }

        public JID(string user, string server, string resource)
        {
            User = user; Server = server; Resource = resource;
        }

        public string User { get; private set; }
        public string Server { get; private set; }
        public string Resource { get; private set; }
        public string Bare { get { return User == null ? Server : User + "@" + Server; } }
        public JID BareJID { get { return new JID(User, Server, null); } }

        public override string ToString() { return Resource == null ? Bare : Bare + "/" + Resource; }

        // User and server compare without case, the resource exactly.
        private string Key { get { return Bare.ToLowerInvariant() + "/" + Resource; } }
        public override bool Equals(object obj) { JID j = obj as JID ?? (obj is string ? new JID((string)obj) : null); return j != null && j.Key == Key; }
        public override int GetHashCode() { return Key.GetHashCode(); }
        public static bool operator ==(JID a, JID b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(JID a, JID b) { return !(a == b); }
        public static implicit operator JID(string jid) { return jid == null ? null : new JID(jid); }
        public static implicit operator string(JID jid) { return jid == null ? null : jid.ToString(); }
    }
}
