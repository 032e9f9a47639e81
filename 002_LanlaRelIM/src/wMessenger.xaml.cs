/*
 * Main messenger window, holding the XMPP session and the state shared across the messenger. The
 * constructor builds the jabber client and presence and conference managers, attaches handlers,
 * and connects last. Incoming chat messages are marshalled to the UI thread, routed to a per-user
 * wChatWindow, and counted in the shared UnreadManager. Group rooms are joined through JoinGroup,
 * which stores one wChatGroup per room name and feeds that room's messages into the same counts.
 * Most members are static and rely on the single instance stored in main, so the window must be
 * constructed before those static methods are called.
 */
global using WS_GG_Launcher = IxneLor.WS_GG_Launcher;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using jabber;
using jabber.client;
using jabber.connection;
using jabber.protocol.client;
using LanlaRel.IM.Manager;

namespace LanlaRel.IM
{
    /// <summary>Main window: the XMPP session, the friend and request lists, and the chat windows.</summary>
    public partial class wMessenger : Window
    {
        /// <summary>
        /// Presence from other servers is ignored by comparing against Server. Room names get
        /// Conference appended to form room JIDs and unread keys.
        /// </summary>
        public const string Server = "im.chat.example", Conference = "conference.im.chat.example";
        public static JabberClient jabberClient;
        public static PresenceManager PresenceM;
        public static ConferenceManager ConferenceM;
        public static ucFriendList friendList;
        public static ucSearchList searcher;
        public static bool IsConnected;
        public static int friendRequestCount;
        public static double ServerTimeDiff = 0;
        public static event OnGroupAddedHandler OnGroupAdded;
        public static event OnUserStatusUpdatedHandler OnUserStatusUpdated;
        public static event OnUserStatusUpdatedOfflineHandler OnUserStatusUpdatedOffline;
        public static event OnCurrentStatusUpdatedHandler OnCurrentStatusUpdated;
        /// <summary>
        /// Keyed by the user part of the friend's JID. An entry is removed when its window closes,
        /// so a later message opens a fresh window.
        /// </summary>
        static readonly Dictionary<string, wChatWindow> chats = new Dictionary<string, wChatWindow>();
        /// <summary>
        /// Keyed by room name, meaning the user part of the room JID. RemoveGroup removes entries
        /// by that same key.
        /// </summary>
        static readonly Dictionary<string, wChatGroup> groups = new Dictionary<string, wChatGroup>();
        static readonly UnreadManager unread = new UnreadManager();
        /// <summary>
        /// Set in the constructor. The static methods that raise events with a sender, or that
        /// update this window's buttons, use it.
        /// </summary>
        static wMessenger main;
        static H.NotifyIcon.TaskbarIcon tray;

        public wMessenger()
        {
            InitializeComponent();
            main = this;
            friendList = new ucFriendList();
            searcher = new ucSearchList(this, "");
            pnlBody.Children.Add(friendList);
            pnlBody.Children.Add(searcher);
            searcher.Visibility = Visibility.Collapsed;
            tray = new H.NotifyIcon.TaskbarIcon { ToolTipText = Title };
            // The login user is the platform user number. The network host comes from
            // configuration and defaults to loopback. The resource must stay "Jabber.Net", because
            // GroupInvite addresses friends' full JIDs with that resource.
            jabberClient = new JabberClient { User = GlobalClass.PFUserNo.ToString(), Server = Server, Password = GlobalClass.Password, Resource = "Jabber.Net", NetworkHost = GlobalClass.GetConfig("xmpphost", "127.0.0.1", false) };
            PresenceM = new PresenceManager { Stream = jabberClient };
            ConferenceM = new ConferenceManager { Stream = jabberClient };
            jabberClient.OnAuthenticate += s => IsConnected = true;
            // Disconnecting clears IsConnected and raises the offline event, so listeners can show
            // the user as signed out.
            jabberClient.OnDisconnect += s => { IsConnected = false; if (OnUserStatusUpdatedOffline != null) OnUserStatusUpdatedOffline(this); };
            jabberClient.OnPresence += jabberClient_OnPresence;
            jabberClient.OnMessage += jabberClient_OnMessage;
            // Accepting an invitation creates a window, so it runs on the UI thread. JoinGroup is
            // called with listed false, so OnGroupAdded adds the room to the list.
            ConferenceM.OnInvite += (s, m) => Dispatcher.BeginInvoke(new Action(() => { JoinGroup(m.From.User); Notify("Group", "You are invited to " + m.From.User); }));
            // Connect is called after every handler is attached, so no early authentication or
            // presence event is missed.
            jabberClient.Connect();
        }

        void jabberClient_OnPresence(object sender, Presence pres)
        {
            // Presence without a sender, or from a different server, is dropped before any status
            // is derived.
            if (pres.From == null || pres.From.Server != Server) return;
            // For example: unavailable maps to Offline, show "away" maps to Idle, and any other
            // presence, including types such as subscribe, maps to Online.
            FriendStatus st = pres.Type == PresenceType.unavailable ? FriendStatus.Offline : pres.Show == "away" ? FriendStatus.Idle : FriendStatus.Online;
            // The event is raised directly from the client callback, not through the Dispatcher as
            // messages are.
            if (OnUserStatusUpdated != null) OnUserStatusUpdated(this, new FriendStatusEventArgs(pres.From.User, st));
        }

        void jabberClient_OnMessage(object sender, Message msg)
        {
            // Group messages are skipped here because each joined Room delivers them through
            // OnRoomMessage in JoinGroup. Messages without a body are also ignored.
            if (msg.Body == null || msg.Type == MessageType.groupchat) return;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Passing 1 skips the explicit Activate in ShowChatBox, so an incoming message
                // does not take focus.
                wChatWindow w = ShowChatBox(msg.From.User, 1);
                w.AppendReceiveMsg(msg.Body);
                // The unread key is the sender's bare JID, the same key the window reports when it
                // is activated.
                unread.Add(msg.From.Bare, 1);
                LanlaRel.Sounds.Received.Play();
                // A tray balloon appears only when the chat window is not the active window.
                if (!w.IsActive) Notify(msg.From.User, msg.Body);
            }));
        }

        /// <summary>Shows a tray balloon with the notiBalloon control.</summary>
        public static void Notify(string header, string text)
        {
            // The balloon slides in and closes after 4000 ms. Failures are logged so a
            // notification problem cannot break message handling.
            try { tray.ShowCustomBalloon(new notiBalloon { BalloonHeader = header, BalloonText = text }, System.Windows.Controls.Primitives.PopupAnimation.Slide, 4000); }
            catch (Exception ex) { Console.WriteLine("Notify : " + ex.Message); }
        }

        /// <summary>Opens (or brings back) the one-on-one chat with uid; unread is the count already waiting.</summary>
        public static wChatWindow ShowChatBox(string uid, int unreadCount)
        {
            wChatWindow w;
            if (!chats.TryGetValue(uid, out w))
            {
                // The JID has no resource, so messages go to the friend's bare address.
                w = new wChatWindow(jabberClient, new JID(uid, Server, null));
                w.Closed += (s, e) => chats.Remove(uid);
                // Activation subtracts what the window reports as read from this chat's unread
                // total.
                w.OnWindowOpened += (s, e) => unread.Read(e.JID, e.ReadMessageCount);
                chats[uid] = w;
            }
            w.Show();
            // A count of 0 means the user opened the chat directly, so the window is brought to
            // the front.
            if (unreadCount == 0) w.Activate();
            return w;
        }

        static wChatGroup JoinGroup(string roomName, bool listed = false)
        {
            wChatGroup g;
            // An existing window for the room is returned unchanged, so the room is not joined
            // twice.
            if (groups.TryGetValue(roomName, out g)) return g;
            // The nickname in the room JID is our own user number, so room messages show senders
            // by their user numbers.
            Room room = ConferenceM.GetRoom(new JID(roomName, Conference, GlobalClass.PFUserNo.ToString()));
            g = new wChatGroup(room);
            g.OnWindowOpened += (s, e) => unread.Read(e.JID, e.ReadMessageCount);
            // Room messages are marshalled to the group window's thread. Their timestamp is the
            // local time of receipt, and each one adds 1 to the room's unread count.
            room.OnRoomMessage += (s, m) => g.Dispatcher.BeginInvoke(new Action(() => { g.AppendReceiveMsg(m.From.Resource, m.Body, DateTime.Now.ToString()); unread.Add(room.JID.Bare, 1); }));
            room.OnParticipantJoin += (r, p) => g.AppendEventNoti(p.Nick + " joined");
            room.OnParticipantLeave += (r, p) => g.AppendEventNoti(p.Nick + " left");
            // Joining without history means only messages that arrive after this point reach the
            // handlers above.
            room.JoinWithNoHistory();
            groups[roomName] = g;
            // With listed true, as GroupChatList passes, OnGroupAdded is not raised, because the
            // room is already on the list.
            if (!listed && OnGroupAdded != null) OnGroupAdded(main, roomName, room.JID.Bare);
            return g;
        }

        public static void ShowChatGroupBox(string jid)
        {
            // Only the user part of the JID is used. For example, "name@" plus Conference becomes
            // "name", the key used in groups.
            wChatGroup g = JoinGroup(new JID(jid).User);
            g.Show();
            g.Activate();
        }

        /// <summary>The group list from the web service: join each room so its messages count as unread; the list shows them already.</summary>
        public static void GroupChatList(WS_GG_Launcher.grouplist[] list)
        {
            // For example, a row with RoomName "lobby" and UnreadCount 3 joins lobby silently and
            // adds 3 to the count keyed "lobby@" plus Conference.
            foreach (WS_GG_Launcher.grouplist gl in list) { JoinGroup(gl.RoomName, true); unread.Add(gl.RoomName + "@" + Conference, gl.UnreadCount); }
        }

        public static void GroupCreate(string name)
        {
            // A group is created by joining its room under the conference domain. The log call
            // follows, and on failure the client is aborted.
            ShowChatGroupBox(name + "@" + Conference);
            WS_GG_Launcher.WS_GG_LauncherClient ws = null;
            try { ws = new WS_GG_Launcher.WS_GG_LauncherClient(); ws.ws_insert_GGIM_Group_Create_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, name); ws.Close(); }
            catch (Exception ex) { if (ws != null) ws.Abort(); Console.WriteLine("Group create log : " + ex.Message); }
        }

        public static void GroupInvite(List<FriendList> friends)
        {
            // Invitations go to the room that comes last in the dictionary's enumeration. With no
            // groups, nothing is sent.
            Room room = groups.Values.Select(g => g.room).LastOrDefault();
            if (room == null) return;
            // Each friend is addressed with the "Jabber.Net" resource, which matches the resource
            // this client logs in with.
            foreach (FriendList f in friends) room.Invite(new JID(f.UIDFriend, Server, "Jabber.Net"), "Invite to group");
        }

        public static void RemoveGroup(Room room)
        {
            // The room is left and dropped from groups first. The web service removal and log
            // calls follow, and the list is refreshed even if those calls fail.
            room.Leave("leave");
            groups.Remove(room.JID.User);
            WS_GG_Launcher.WS_GG_LauncherClient ws = null;
            // The service identifies the user as user-number@Server and the group by its room
            // name.
            try { ws = new WS_GG_Launcher.WS_GG_LauncherClient(); ws.ws_delete_user_group(GlobalClass.PFUserNo + "@" + Server, room.JID.User); ws.ws_insert_GGIM_Group_Leave_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, room.JID.User); ws.Close(); }
            catch (Exception ex) { if (ws != null) ws.Abort(); Console.WriteLine("Remove group : " + ex.Message); }
            friendList.RefreshGroupList();
        }

        /// <summary>An offline friend gets the invitation as a plain message to read when back.</summary>
        public static void SendInviteRequestMessage(Room room, JID to)
        {
            jabberClient.Write(new Message(jabberClient.Document) { To = to, Type = MessageType.chat, Body = "Invite to group " + room.JID.User });
        }

        /// <summary>Rooms here are open, so there is no membership to hand out or take back.</summary>
        public static void RevokeMembership(Room room, JID jid) { }

        /// <summary>Fills the group window's member panel with the room's participants.</summary>
        public static void QueryContactForCurrentRoom(Room room, string roomJid)
        {
            wChatGroup g;
            if (!groups.TryGetValue(room.JID.User, out g)) return;
            // Both the member list and the panel are cleared first, so repeated queries do not
            // duplicate members.
            g.gmembers.Clear();
            g.MemberDisplayLayout.Children.Clear();
            foreach (RoomParticipant p in room.Participants)
            {
                ucGroupMemberItem item = new ucGroupMemberItem(p.Nick);
                g.gmembers.Add(item);
                g.MemberDisplayLayout.Children.Add(item);
            }
            // The loading panel is hidden only after every participant item has been added.
            g.frmLoad.Visibility = Visibility.Collapsed;
            g.MemberDisplayLayout.Visibility = Visibility.Visible;
        }

        /// <summary>Sends a presence probe to each friend so their current status comes back.</summary>
        public static void RequestRoster()
        {
            // A probe goes to each friend item's bare JID. Replies arrive through OnPresence and
            // are raised as OnUserStatusUpdated.
            foreach (ucFriendItem f in friendList.FriendLists.Items) jabberClient.Write(new Presence(jabberClient.Document) { To = new JID(f.UIDFriend, Server, null), Type = PresenceType.probe });
        }

        /// <summary>Tells a new friend that we are here, so each side sees the other's status.</summary>
        public static void iRosterAdd(int uid)
        {
            jabberClient.Write(new Presence(jabberClient.Document) { To = new JID(uid.ToString(), Server, null), Type = PresenceType.subscribe });
        }

        public static void SetCurrentStatus(FriendStatus status)
        {
            // This mirrors the mapping in jabberClient_OnPresence: Offline becomes unavailable,
            // Idle becomes available with show "away", and Online becomes available with no show.
            if (status == FriendStatus.Offline) jabberClient.Presence(PresenceType.unavailable, null, null, 0);
            else jabberClient.Presence(PresenceType.available, null, status == FriendStatus.Idle ? "away" : null, 0);
            if (OnCurrentStatusUpdated != null) OnCurrentStatusUpdated(main, status);
        }

        public static void UpdateFriendRequestCount(int count)
        {
            // The update goes through main's Dispatcher, so it can be called from any thread. For
            // example, 2 shows "Requests (2)", while 0 or less shows "Requests".
            main.Dispatcher.BeginInvoke(new Action(() => main.btnRequests.Content = count > 0 ? "Requests (" + count + ")" : "Requests"));
        }

        void btnFriends_Click(object sender, RoutedEventArgs e) { searcher.Visibility = Visibility.Collapsed; friendList.Visibility = Visibility.Visible; }
        /// <summary>
        /// The requests view reuses the search list control, so it swaps visibility with the friend
        /// list.
        /// </summary>
        void btnRequests_Click(object sender, RoutedEventArgs e) { friendList.Visibility = Visibility.Collapsed; searcher.Visibility = Visibility.Visible; }
        void btnVoiceSetting_Click(object sender, RoutedEventArgs e) { new wVoiceSetting { Owner = this }.Show(); }

        void tbxSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            // Return searches whichever list is currently visible.
            if (searcher.Visibility == Visibility.Visible) searcher.Search(tbxSearch.Text); else friendList.Search(tbxSearch.Text);
        }

        void Window_Closed(object sender, EventArgs e)
        {
            // Closing the main window closes the XMPP stream, removes the tray icon, and shuts
            // down the whole application, including any open chat windows.
            jabberClient.Close();
            tray.Dispose();
            Application.Current.Shutdown(0);
        }
    }
}
