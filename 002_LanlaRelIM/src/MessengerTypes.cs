/*
 * Small shared types for the messenger. The event-argument classes carry chat-window, voice-invite
 * and presence changes from windows to wMessenger. FriendList holds one friend row for the invite
 * lists. UnreadManager keeps per-chat unread totals keyed by bare JID. DataWebService wraps an
 * object-array row from a web service.
 */
using System;
using System.Collections.Generic;

namespace LanlaRel.IM
{
    public class ChatWindowEventArgs : EventArgs
    {
        /// <summary>
        /// ReadMessageCount and ReadDate are not set by this constructor; wChatWindow sets them
        /// with an object initializer.
        /// </summary>
        public ChatWindowEventArgs(string jid, int count) { JID = jid; MessageCount = count; }
        public string JID { get; set; }
        public int MessageCount { get; set; }
        /// <summary>
        /// wMessenger subtracts this value from the chat's unread total when the window is
        /// activated.
        /// </summary>
        public int ReadMessageCount { get; set; }
        public DateTime ReadDate { get; set; }
    }

    public class AcceptVoiceEventArgs : EventArgs
    {
        public AcceptVoiceEventArgs(bool accepted) { Accepted = accepted; }
        public bool Accepted { get; set; }
    }

    public class FriendStatusEventArgs : EventArgs
    {
        public FriendStatusEventArgs(string user, FriendStatus status) { User = user; Status = status; }
        public string User { get; set; }
        public FriendStatus Status { get; set; }
    }

    /// <summary>A friend as the invite and create-group lists show it.</summary>
    public class FriendList
    {
        /// <summary>
        /// The arguments are assigned in this order: uid, username, codename, text status, image
        /// source, idx. Callers must pass them in that order because all six are strings.
        /// </summary>
        public FriendList(string uid, string username, string codename, string textstatus, string imgsource, string idx)
        {
            UIDFriend = uid; UsernameFriend = username; CodeNameFriend = codename; TextStatus = textstatus; ImgSourceFriend = imgsource; IDX = idx;
        }
        public string UIDFriend { get; set; }
        public string UsernameFriend { get; set; }
        public string CodeNameFriend { get; set; }
        public string TextStatus { get; set; }
        public string ImgSourceFriend { get; set; }
        /// <summary>
        /// IDX is stored as a string; nothing here parses it.
        /// </summary>
        public string IDX { get; set; }
    }
}

namespace LanlaRel.IM.Manager
{
    /// <summary>Unread message counts per chat (bare JID), as the messenger reports them.</summary>
    public class UnreadManager
    {
        /// <summary>
        /// Keys are bare JIDs: user@server for one-on-one chats and room@conference for groups.
        /// </summary>
        private readonly Dictionary<string, int> unread = new Dictionary<string, int>();

        /// <summary>
        /// When the key is missing, TryGetValue leaves n at 0, so the first Add just stores count.
        /// For example, Add("a",2) followed by Add("a",3) stores and returns 5.
        /// </summary>
        public int Add(string jid, int count) { int n; unread.TryGetValue(jid, out n); return unread[jid] = n + count; }
        /// <summary>
        /// An unknown JID is ignored, and the result is clamped at 0. For example, with 5 unread,
        /// Read(jid,7) leaves 0, not -2.
        /// </summary>
        public void Read(string jid, int count) { int n; if (unread.TryGetValue(jid, out n)) unread[jid] = Math.Max(0, n - count); }
        /// <summary>
        /// Total is recomputed on each read by summing every chat's count. It is 0 when nothing is
        /// stored.
        /// </summary>
        public int Total { get { int t = 0; foreach (int n in unread.Values) t += n; return t; } }
    }
}

namespace TDP.Utils
{
    /// <summary>Holds the row a web service returns as an object array.</summary>
    public class DataWebService
    {
        /// <summary>
        /// A null row becomes an empty array, so Data is never null.
        /// </summary>
        public DataWebService(object[] data) { Data = data ?? new object[0]; }
        public object[] Data { get; private set; }
    }
}
