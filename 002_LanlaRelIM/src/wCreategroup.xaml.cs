/*
 * Lets the user name a new group and pick friends to invite to it. The friend list is fetched from
 * the WS_GG_Launcher web service on a background worker when the window loads and is shown in
 * lstFriends. Ticked friends are collected in RequestList, and the invite button hands the name to
 * wMessenger.GroupCreate and the list to wMessenger.GroupInvite.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Runtime.ExceptionServices;

namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for wCreategroup.xaml
    /// </summary>
    public partial class wCreategroup : Window
    {
        /// <summary>
        /// Every friend returned by the service, in service order; it is added to lstFriends once,
        /// when the fetch completes.
        /// </summary>
        List<FriendList> Allfriend = new List<FriendList>();
        /// <summary>
        /// Friends whose check boxes are ticked; ItemSelect_Check fills it, ItemSelect_Unchecked
        /// trims it, and the invite button reads it.
        /// </summary>
        List<FriendList> RequestList = new List<FriendList>();
        /// <summary>
        /// Set on the worker thread in seacherWorker_DoWork and read on the UI thread in
        /// seacherWorker_RunWorkerCompleted; it is null if the call failed.
        /// </summary>
        WS_GG_Launcher.FriendList[] friendlistResult;
        private jabber.client.JabberClient parent;

        public wCreategroup(jabber.client.JabberClient parent)
        {
            this.parent = parent;
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The fetch starts on Loaded, after the window's controls exist, so lstFriends is
            // ready for the completion handler.
            getFriendList();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// Creates the group from the raw text box value with no name check, invites the friends
        /// in RequestList to it, then closes at once.
        /// </summary>
        private void btnGroupInvite_Click(object sender, RoutedEventArgs e)
        {
            
            // Both calls run on the UI thread in this order, create first and then invite, and the
            // window closes right after them.
            wMessenger.GroupCreate(this.txtGroupname.Text);
            wMessenger.GroupInvite(this.RequestList);
            this.Close();
           
        }

        #region Invite

        private void groupCreate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            wMessenger.GroupInvite(RequestList);
        }

        private void groupCreate_DoWork(object sender, DoWorkEventArgs e)
        {
        }



        #endregion





        private void SearchBox_Search(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Activated(object sender, EventArgs e)
        {
        }


        private void getFriendList()
        {
            // Created on the UI thread, so RunWorkerCompleted comes back on that thread and can
            // add items to lstFriends.
            BackgroundWorker seacherWorker = new BackgroundWorker();
            seacherWorker.DoWork += new DoWorkEventHandler(seacherWorker_DoWork);
            seacherWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(seacherWorker_RunWorkerCompleted);
            seacherWorker.RunWorkerAsync();
        }

        private void seacherWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Nothing is added if the fetch failed or returned null; the list box then stays
                // empty with no message.
                if (friendlistResult != null)
                {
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

        private void seacherWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                WS_GG_Launcher.WS_GG_LauncherClient service = new WS_GG_Launcher.WS_GG_LauncherClient();
                friendlistResult = null;
                // Exceptions from creating the client or making the call are swallowed, and
                // friendlistResult stays null in that case.
                friendlistResult = service.ws_friend_getlist_friend_for_uid(GlobalClass.PFUserNo);
                service.Close();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Adds the checked friend to RequestList and hooks the check box's Unchecked event, so
        /// unchecking removes the friend again and checking again adds no duplicate.
        /// </summary>
        private void ItemSelect_Check(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            FriendList friend = (FriendList)cb.DataContext;
            string uid = friend.UIDFriend;
            // Each Checked event adds one entry, with no test for an existing one.
            this.RequestList.Add((FriendList)cb.DataContext);
            // Removing the handler before adding it keeps exactly one Unchecked handler on the
            // box, however many times it is checked.
            cb.Unchecked -= ItemSelect_Unchecked;
            cb.Unchecked += ItemSelect_Unchecked;
        }

        private void ItemSelect_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // Removes the first entry equal to the box's DataContext; nothing happens if there is
            // none.
            this.RequestList.Remove((FriendList)cb.DataContext);
        }
    }
}
