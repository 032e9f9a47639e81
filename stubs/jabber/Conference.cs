// Stand-in for jabber-net's group chat (jabber.connection rooms, jabber.protocol.x invite), an XMPP
// library not served here. Rooms live in this process: the rooms of every ConferenceManager that
// share a room JID are one room, so joins, messages and invitations reach the other members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using jabber.client;
using jabber.protocol.client;

namespace jabber.protocol.x
{
    /// <summary>A group chat invitation carried in a message (muc#user x element).</summary>
    public class Invite : XmlElement
    {
        public const string NS = "http://jabber.org/protocol/muc#user";
        public Invite(XmlDocument doc) : base("", "x", NS, doc) { AppendChild(doc.CreateElement("invite", NS)); }

        public string Reason
        {
            get { XmlElement r = this["invite", NS]["reason", NS]; return r == null ? null : r.InnerText; }
            set { this["invite", NS].AppendChild(OwnerDocument.CreateElement("reason", NS)).InnerText = value; }
        }
    }
}

namespace jabber.connection
{
    using jabber.protocol.x;

    public delegate void RoomEvent(object sender, Room room);
    public delegate void RoomParticipantEvent(Room room, RoomParticipant participant);

    public class ConferenceManager
    {
        private readonly Dictionary<JID, Room> rooms = new Dictionary<JID, Room>();
        private JabberClient stream;

        /// <summary>Raised for a received message that invites the client to a room (From is the room).</summary>
        public event MessageHandler OnInvite;

        public JabberClient Stream
        {
            get { return stream; }
            set { stream = value; stream.OnMessage += (s, m) => { if (m["x", Invite.NS] != null && OnInvite != null) OnInvite(this, m); }; }
        }

        /// <summary>One Room per room JID; without a nick resource the client's user name is the nick.</summary>
        public Room GetRoom(JID roomAndNick)
        {
            Room r;
            if (!rooms.TryGetValue(roomAndNick.BareJID, out r))
                rooms[roomAndNick.BareJID] = r = new Room(this, roomAndNick.Resource == null ? new JID(roomAndNick.User, roomAndNick.Server, stream.User) : roomAndNick);
            return r;
        }
    }

    public class RoomParticipant
    {
        public string Nick { get { return NickJID.Resource; } }
        public JID NickJID { get; internal set; }
        public JID RealJID { get; internal set; }
    }

    public class ParticipantCollection : IEnumerable
    {
        private readonly List<RoomParticipant> list;
        internal ParticipantCollection(List<RoomParticipant> list) { this.list = list; }
        public int Count { get { return list.Count; } }
        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    public class Room
    {
        private static readonly Dictionary<JID, List<Room>> joined = new Dictionary<JID, List<Room>>();
        private readonly ConferenceManager manager;

        internal Room(ConferenceManager manager, JID roomAndNick) { this.manager = manager; RoomAndNick = roomAndNick; }

        public JID RoomAndNick { get; private set; }
        public JID JID { get { return RoomAndNick.BareJID; } }
        public bool IsParticipating { get; private set; }

        public event RoomEvent OnJoin;
        public event RoomEvent OnLeave;
        public event MessageHandler OnRoomMessage;
        public event MessageHandler OnSelfMessage;
        public event RoomParticipantEvent OnParticipantJoin;
        public event RoomParticipantEvent OnParticipantLeave;

        private RoomParticipant Me { get { return new RoomParticipant { NickJID = RoomAndNick, RealJID = manager.Stream.JID }; } }
        private Room[] Members { get { lock (joined) return joined.ContainsKey(JID) ? joined[JID].ToArray() : new Room[0]; } }

        public void Join()
        {
            if (IsParticipating) return;
            lock (joined) { if (!joined.ContainsKey(JID)) joined[JID] = new List<Room>(); joined[JID].Add(this); }
            IsParticipating = true;
            foreach (Room r in Members) if (r != this && r.OnParticipantJoin != null) r.OnParticipantJoin(r, Me);
            if (OnJoin != null) OnJoin(this, this);
        }

        /// <summary>Rooms here keep no history, so this is Join.</summary>
        public void JoinWithNoHistory() { Join(); }

        public void Leave(string reason)
        {
            if (!IsParticipating) return;
            lock (joined) joined[JID].Remove(this);
            IsParticipating = false;
            foreach (Room r in Members) if (r.OnParticipantLeave != null) r.OnParticipantLeave(r, Me);
            if (OnLeave != null) OnLeave(this, this);
        }

        public ParticipantCollection Participants { get { return new ParticipantCollection(Members.Select(r => r.Me).ToList()); } }

        /// <summary>Sends to every member; throws when the client is not in the room.</summary>
        public void PublicMessage(string body)
        {
            if (!IsParticipating) throw new InvalidOperationException("Not in room " + JID);
            Message m = new Message(manager.Stream.Document) { To = JID, From = RoomAndNick, Body = body, Type = MessageType.groupchat };
            foreach (Room r in Members)
            {
                MessageHandler h = r == this ? r.OnSelfMessage : r.OnRoomMessage;
                if (h != null) h(r, m);
            }
        }

        /// <summary>Sends the invitation as a message from the room to the invitee's client.</summary>
        public void Invite(JID to, string reason)
        {
            XmlDocument doc = manager.Stream.Document;
            Message m = new Message(doc) { To = to, From = JID };
            m.AppendChild(new Invite(doc) { Reason = reason });
            manager.Stream.Write(m);
        }
    }
}
