namespace LanlaRel.IM
{
    using jabber;
    using System.Collections.Generic;

    /// <summary>
    /// Chat list event to hide window.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments of the action.</param>
    public delegate void OnChatListHideWindowChatHandler(object sender, ChatWindowEventArgs e);

    /// <summary>
    /// Chat List recieve message handler.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments of the action.</param>
    public delegate void OnChatListReceiveMessageHandler(object sender, ChatWindowEventArgs e);

    /// <summary>
    /// Chat list window handling events.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments of the action.</param>
    public delegate void OnChatListRefreshHandler(object sender, ChatWindowEventArgs e);

    /// <summary>
    /// The user's status has been updated.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="status">Memeber information</param>
    public delegate void OnCurrentStatusUpdatedHandler(object sender, FriendStatus status);

    /// <summary>
    /// Raised when a current user has joined a new group.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="groupName">The groupname that has been created.</param>
    /// <param name="jid">JID of the chat room.</param>
    public delegate void OnGroupAddedHandler(object sender, string groupName, string jid);

    /// <summary>
    /// Raised when a new group message is received.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments of the action.</param>
    public delegate void OnReceiveMessageHandler(object sender, ChatWindowEventArgs e);

    /// <summary>
    /// Handling unread message
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="unreadMessageCount">Event arguments of the action.</param>
    public delegate void OnUnreadAllMessageCountHandler(object sender, int unreadMessageCount);

    /// <summary>
    /// Handling offline messages
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="unreadMessage">Event arguments of the action.</param>
    public delegate void OnUnreadAllOfflineMessageCountHandler(object sender, Dictionary<JID, int> unreadMessage);

    /// <summary>
    /// Raised when Group chat participant count has changed.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="roomName">Name of the group chat room.</param>
    /// <param name="count">Number of participants</param>
    public delegate void OnGroupChatCountChatHandler(object sender, string roomName, int count);

    /// <summary>
    /// Raised when pop up a group chat window
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments of the action.</param>
    public delegate void OnGroupChatListRefreshHandler(object sender, ChatWindowEventArgs e);

    /// <summary>
    /// Raised when the voice-chat window is closed.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments of the action.</param>
    public delegate void OnUserControlClosedHandler(object sender, AcceptVoiceEventArgs e);

    /// <summary>
    /// Raised when each user has status updated
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments of the action.</param>
    public delegate void OnUserStatusUpdatedHandler(object sender, FriendStatusEventArgs e);

    /// <summary>
    /// Raised when the friend is offline
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    public delegate void OnUserStatusUpdatedOfflineHandler(object sender);

    /// <summary>
    /// user closes a chat window and keep the number of unread messages
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments of the action.</param>
    public delegate void OnWindowClosedHandler(object sender, ChatWindowEventArgs e);

    /// <summary>
    /// Fired when a window is opened for a one-on-one window.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">Event arguments of the action.</param>
    public delegate void OnWindowOpenedHandler(object sender, ChatWindowEventArgs e);
}
