/*
 * Loads the current user's friend list from the WS_GG_Launcher web service on a background worker
 * and fills lstFriends with it. Ticking a friend's check box adds that friend to RequestList, and
 * unticking removes them. On Invite, the selected friends are processed against the chat room
 * given to the constructor. The room is joined if needed, and friends already among its
 * participants are reported and skipped. Each remaining friend gets either a direct room
 * invitation or a request message, depending on whether a presence is held for them. The window
 * closes as soon as Invite is clicked, before that work runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using jabber;
using jabber.connection;
using jabber.protocol.client;
using jabber.protocol.x;

namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for WGroupInvite.xaml
    /// </summary>
    public partial class wGroupInvite : Window
    {
        private Room room;
        /// <summary>
        /// Written by seacherWorker_DoWork on the worker thread and read by
        /// seacherWorker_RunWorkerCompleted afterwards; it stays null if the service call fails.
        /// </summary>
        WS_GG_Launcher.FriendList[] friendlistResult;
        List<FriendList> Allfriend = new List<FriendList>();
        /// <summary>
        /// Mirrors the ticked check boxes: one entry is added per Checked event and one removed per
        /// Unchecked event.
        /// </summary>
        List<FriendList> RequestList = new List<FriendList>();
        public wGroupInvite(Room room)
        {
            InitializeComponent();
            this.room = room;
            // Started after InitializeComponent so lstFriends exists when the completion handler
            // fills it.
            getFriendList();
        }

        private void getFriendList()
        {
            try
            {
                // The worker is created on the UI thread, so RunWorkerCompleted is raised back on
                // that thread and the completion handler can add to lstFriends directly.
                BackgroundWorker seacherWorker = new BackgroundWorker();
                seacherWorker.DoWork += new DoWorkEventHandler(seacherWorker_DoWork);
                seacherWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(seacherWorker_RunWorkerCompleted);
                seacherWorker.RunWorkerAsync();
            }
            catch
            {
            }
        }

        private void seacherWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (friendlistResult != null)
                {
                    // Converts each service record into a local FriendList carrying the same six
                    // fields before display.
                    for (int i = 0; i < friendlistResult.Length; i++)
                    {
                        Allfriend.Add(new FriendList(friendlistResult[i].UIDFriend,
                            friendlistResult[i].UsernameFriend,
                            friendlistResult[i].CodeNameFriend,
                            friendlistResult[i].TextStatus,
                            friendlistResult[i].ImgSourceFriend,
                            friendlistResult[i].IDX));
                    }
                }
                if (Allfriend != null)
                {

                    foreach (FriendList _friend in Allfriend)
                    {
                        this.lstFriends.Items.Add(_friend);
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Any failure in creating the client or calling the service is swallowed here, so the user
        /// just sees an empty list.
        /// </summary>
        private void seacherWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                WS_GG_Launcher.WS_GG_LauncherClient service = new WS_GG_Launcher.WS_GG_LauncherClient();
                friendlistResult = null;
                friendlistResult = service.ws_friend_getlist_friend_for_uid(GlobalClass.PFUserNo);
                service.Close();
            }
            catch (Exception ex)
            {
            }
        }

        private void btnInvite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Dispatcher uiDispatcher = Application.Current.Dispatcher;

                // The loop is only queued here and runs after this handler returns, which means
                // after the Close in finally; exceptions thrown inside it are not caught by this
                // try.
                uiDispatcher.BeginInvoke(new Action(() =>
                        {
                            for (int i = 0; i < this.RequestList.Count; i++)
                            {
                                //Check is member already

                                JID jid_friend = new JID(this.RequestList[i].UIDFriend.ToString() + "@im.chat.example/Jabber.Net");

                                // Looked up before the join wait; the result decides at the end of
                                // the iteration whether a direct invitation or a request message
                                // is sent.
                                jabber.protocol.client.Presence p = wMessenger.PresenceM[jid_friend];

                                // Asks to join once, then keeps the dispatcher running (so the
                                // join response is processed) until the room reports participation.
                                if (!this.room.IsParticipating)
                                {
                                    this.room.JoinWithNoHistory();
                                }
                                // Only the first friend can wait here; once the room is joined,
                                // later iterations pass straight through.
                                while (!this.room.IsParticipating)
                                {
                                    uiDispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
                                }
                                ParticipantCollection participants = this.room.Participants;
                                bool contains = false;
                                // The loop does not stop at a match, so every participant is
                                // checked, and contains only records that at least one matched.
                                foreach (RoomParticipant item in participants)
                                {

                                    if (item.RealJID == jid_friend)
                                    {
                                        MessageBox.Show("User " + jid_friend.User + " is already in this group!");
                                        contains = true;
                                    }
                                }

                                if (contains == false)
                                {

                                    // With a presence held for the friend, the room sends the
                                    // invitation itself; otherwise
                                    // wMessenger.SendInviteRequestMessage is used.
                                    if (p != null)
                                    {
                                        this.room.Invite(jid_friend, "Invite to group");
                                    }
                                    else
                                    {
                                        wMessenger.SendInviteRequestMessage(this.room, jid_friend);
                                    }

                                    // Runs for every friend who was not already a participant,
                                    // whichever invite path was taken.
                                    wMessenger.RevokeMembership(this.room, jid_friend);
                                }
                            }
                        }));
            }
            catch (Exception ex)
            { }
            finally
            {
                // The queued invite loop still runs after this because it keeps references to this
                // window's room and RequestList.
                this.Close();
            }
        }

        private void ItemSelect_Check(object sender, RoutedEventArgs e)
        {
            try
            {

                CheckBox cb = sender as CheckBox;
                FriendList friend = (FriendList)cb.DataContext;
                string uid = friend.UIDFriend;
                // List.Add does not check for an existing entry.
                this.RequestList.Add((FriendList)cb.DataContext);
            }
            catch { }
        }

        private void ItemSelect_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {

                CheckBox cb = sender as CheckBox;
                FriendList friend = (FriendList)cb.DataContext;
                string uid = friend.UIDFriend;
                // List.Remove drops only the first matching entry and does nothing if the friend
                // is not in the list.
                this.RequestList.Remove((FriendList)cb.DataContext);
            }
            catch { }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Header_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove must be called while the left button is down; the catch absorbs the
                // exception it throws otherwise.
                if (e.ChangedButton == MouseButton.Left)
                    this.DragMove();
            }
            catch
            { }
        }
    }
}
