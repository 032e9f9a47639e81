// Stand-in for jabber-net's jabber.client / jabber.protocol.client (XMPP library not served here).
// No network: every JabberClient of this process that is signed in to the same server meets the
// others here, so written messages and presence reach the client they are addressed to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace jabber.protocol.client
{
    public enum MessageType { normal, chat, groupchat, headline, error }
    public enum PresenceType { available, unavailable, subscribe, subscribed, unsubscribe, unsubscribed, probe, error }

    /// <summary>An XMPP stanza: an element in the jabber:client namespace.</summary>
    public class Packet : XmlElement
    {
        public Packet(string name, XmlDocument doc) : base("", name, "jabber:client", doc ?? new XmlDocument()) { }

        public JID To { get { return Attr("to"); } set { SetAttr("to", value); } }
        public JID From { get { return Attr("from"); } set { SetAttr("from", value); } }
        public string ID { get { return GetAttribute("id"); } set { SetAttribute("id", value); } }

        private string Attr(string name) { return HasAttribute(name) ? GetAttribute(name) : null; }
        private void SetAttr(string name, string value) { if (value == null) RemoveAttribute(name); else SetAttribute(name, value); }

        protected string GetElem(string name) { XmlElement e = this[name, NamespaceURI]; return e == null ? null : e.InnerText; }
        protected void SetElem(string name, string value)
        {
            XmlElement e = this[name, NamespaceURI];
            if (e == null) e = (XmlElement)AppendChild(OwnerDocument.CreateElement(name, NamespaceURI));
            e.InnerText = value;
        }
    }

    public class Message : Packet
    {
        public Message(XmlDocument doc) : base("message", doc) { }

        public string Body { get { return GetElem("body"); } set { SetElem("body", value); } }
        public MessageType Type
        {
            get { return HasAttribute("type") ? (MessageType)Enum.Parse(typeof(MessageType), GetAttribute("type")) : MessageType.normal; }
            set { SetAttribute("type", value.ToString()); }
        }
    }

    public class Presence : Packet
    {
        public Presence(XmlDocument doc) : base("presence", doc) { }

        public string Show { get { return GetElem("show"); } set { SetElem("show", value); } }
        public string Status { get { return GetElem("status"); } set { SetElem("status", value); } }
        public PresenceType Type
        {
            get { return HasAttribute("type") ? (PresenceType)Enum.Parse(typeof(PresenceType), GetAttribute("type")) : PresenceType.available; }
            set { if (value == PresenceType.available) RemoveAttribute("type"); else SetAttribute("type", value.ToString()); }
        }
    }
}

namespace jabber.client
{
    using jabber.protocol.client;
    using Msg = jabber.protocol.client.Message;
    using Pres = jabber.protocol.client.Presence;

    public delegate void ObjectHandler(object sender);
    public delegate void ExceptionHandler(object sender, Exception ex);
    public delegate void MessageHandler(object sender, Message msg);
    public delegate void PresenceHandler(object sender, Presence pres);

    public class JabberClient
    {
        private static readonly List<JabberClient> online = new List<JabberClient>();
        private Pres last;

        public string User { get; set; }
        public string Server { get; set; }
        public string Password { get; set; }
        public string Resource { get; set; }
        public string NetworkHost { get; set; }
        public int Port { get; set; } = 5222;
        public bool AutoPresence { get; set; } = true;
        public XmlDocument Document { get; } = new XmlDocument();
        public bool IsAuthenticated { get; private set; }
        public JID JID { get { return new JID(User, Server, Resource); } }

        public event ObjectHandler OnConnect;
        public event ObjectHandler OnAuthenticate;
        public event ObjectHandler OnDisconnect;
        public event ExceptionHandler OnError;
        public event MessageHandler OnMessage;
        public event PresenceHandler OnPresence;

        /// <summary>Signs in; a user or server left empty raises OnError instead.</summary>
        public void Connect()
        {
            if (OnConnect != null) OnConnect(this);
            if (string.IsNullOrEmpty(User) || string.IsNullOrEmpty(Server))
            {
                if (OnError != null) OnError(this, new InvalidOperationException("User and Server must be set"));
                return;
            }
            lock (online) { if (!online.Contains(this)) online.Add(this); }
            IsAuthenticated = true;
            if (OnAuthenticate != null) OnAuthenticate(this);
            foreach (JabberClient c in Others(null, true)) if (c.last != null) Receive(c.last);
            if (AutoPresence) Presence(PresenceType.available, null, null, 0);
        }

        public void Close()
        {
            if (!IsAuthenticated) return;
            Presence(PresenceType.unavailable, null, null, 0);
            lock (online) online.Remove(this);
            IsAuthenticated = false;
            if (OnDisconnect != null) OnDisconnect(this);
        }

        /// <summary>Presence goes to every other client signed in to the same server.</summary>
        public void Presence(PresenceType type, string status, string show, int priority)
        {
            Pres p = new Pres(Document) { Type = type, From = JID };
            if (status != null) p.Status = status;
            if (show != null) p.Show = show;
            Write(p);
        }

        /// <summary>Sends a stanza: a message to the clients of its bare To, a presence without To to all.
        /// A probe is answered, as a server does, with the last presence the probed client sent to all.</summary>
        public void Write(XmlElement elem)
        {
            Packet p = (Packet)elem;
            if (p.From == null) p.From = JID;
            if (p is Pres && p.To == null) last = (Pres)p;
            bool probe = p is Pres && ((Pres)p).Type == PresenceType.probe;
            foreach (JabberClient c in Others(p.To, p is Pres))
                if (!probe) c.Receive(p);
                else if (c.last != null) Receive(c.last);
        }

        private JabberClient[] Others(JID to, bool toAll)
        {
            lock (online) return online.Where(c => c != this && c.Server == Server && (to == null ? toAll : c.JID.BareJID == to.BareJID)).ToArray();
        }

        internal void Receive(Packet p)
        {
            if (p is Pres) { if (OnPresence != null) OnPresence(this, (Pres)p); }
            else if (OnMessage != null) OnMessage(this, (Msg)p);
        }
    }

    /// <summary>Keeps the last presence each contact (bare JID) sent to the client.</summary>
    public class PresenceManager
    {
        private readonly Dictionary<JID, Presence> last = new Dictionary<JID, Presence>();
        private JabberClient stream;

        public JabberClient Stream
        {
            get { return stream; }
            set { stream = value; stream.OnPresence += (s, p) => { lock (last) { if (p.Type == PresenceType.unavailable) last.Remove(p.From.BareJID); else last[p.From.BareJID] = p; } }; }
        }

        /// <summary>The contact's current presence, null while offline.</summary>
        public Presence this[JID jid]
        {
            get { Presence p; lock (last) last.TryGetValue(jid.BareJID, out p); return p; }
        }
    }
}
