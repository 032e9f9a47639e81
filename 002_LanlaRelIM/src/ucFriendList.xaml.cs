/*
 * A WPF user control for a messenger that shows the signed-in user's profile strip, a friend list
 * and a group-chat list, and keeps them in sync with presence events from wMessenger. Friends and
 * groups come from the WS_GG_Launcher web service on BackgroundWorker threads: the DoWork handlers
 * fill the shared friendlistResult and grouplistResult arrays, and the RunWorkerCompleted
 * handlers, back on the UI thread, turn those arrays into ucFriendItem and ucGroupItem controls.
 * Search, RefreshFriendlist and the unfriend/block menu actions all go through the same
 * friend-fetch path, and searchWorker governs whether a completed fetch is shown or a new one is
 * started. Status events restyle only the list items whose containers exist. Menu handlers send
 * profile edits, caption changes and avatar uploads to the same service, and group actions go to
 * wMessenger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using jabber.connection;

namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for ucFriendList.xaml
    /// </summary>
    public partial class ucFriendList : UserControl
    {
        /// <summary>
        /// Both collapse flags start false, so the profile and friends panels start expanded, and
        /// the first click on either tab collapses it.
        /// </summary>
        bool isCollapseProfile = false;
        bool isCollapseFriends = false;
        /// <summary>
        /// An empty keyword means no filter. seacherWorker_DoWork reads it on the worker thread, so
        /// it must be set before the worker starts.
        /// </summary>
        private string _keyword = "";
        private string _codename;
        private string _textStatus;
        /// <summary>
        /// Stays 0 until a friend is selected. Double-click and context-menu actions use this value
        /// rather than the clicked control.
        /// </summary>
        private long _selectedUID = 0; //เก็บค่าUIDของเพื่อนที่ถูก Select
        private string _selectedUsername = "";
        private string _selectedCodeName = "";
        private int _selectedIndex;
        /// <summary>
        /// Whatever GroupLists.SelectedValue yields. MenuItemRemoveGroup_Click turns it into a JID
        /// through ToString.
        /// </summary>
        private object _selectedRoomID;

        //สำหรับเก็บ Result ที่ได้มาจาก Web Service
        private WS_GG_Launcher.FriendList[] friendlistResult;
        /// <summary>
        /// Null until the first group fetch succeeds. It is replaced by getGroupAsync_DoWork on a
        /// worker thread, replaced by a longer copy in wMessenger_OnGroupAdded, and read by Search
        /// and the group completion handler to rebuild groupItems.
        /// </summary>
        private WS_GG_Launcher.grouplist[] grouplistResult;
        // One friend list worker at a time, since they all fill friendlistResult and friendItems.
        private SingleWorker searchWorker = new SingleWorker();

        /// <summary>
        /// Plain storage with no change notification. Nothing in the UI updates when it is set.
        /// </summary>
        public string SearchKeyword
        {
            get
            {
                return _keyword;
            }
            set
            {
                _keyword = value;
            }
        }
        /// <summary>
        /// Written on the worker thread by getProfile_DoWork and read on the UI thread by its
        /// completion handler.
        /// </summary>
        public string Codename
        {
            get
            {
                return _codename;
            }
            set
            {
                _codename = value;
            }
        }
        /// <summary>
        /// Holds the caption from the profile fetch, then whatever the user last submitted in
        /// MyCaption_Submit, even if saving it to the service failed.
        /// </summary>
        public string TextStatus
        {
            get
            {
                return _textStatus;
            }
            set
            {
                _textStatus = value;
            }
        }
        public string SelectedCodeName
        {
            get
            {
                return _selectedCodeName;
            }
            set
            {
                _selectedCodeName = value;
            }
        }
        public object SelectRoomID
        {
            get { return _selectedRoomID; }
            set { _selectedRoomID = value; }
        }

        //สร้าง collection ไว้เก็บข้อมูลเพื่อนภายใน ส่วนของ Group 
        ObservableCollection<ucFriendItem> friendItems = new ObservableCollection<ucFriendItem>();
        /// <summary>
        /// GroupLists is never bound to this collection itself, only to a sorted query over it.
        /// Every path that changes groupItems therefore reassigns ItemsSource, or the list would
        /// keep showing the old snapshot.
        /// </summary>
        ObservableCollection<ucGroupItem> groupItems = new ObservableCollection<ucGroupItem>();

        public ucFriendList()
        {
            InitializeComponent();
            // This is attached in the constructor, unlike the status events attached in Loaded, so
            // groups added before the control loads are still recorded in grouplistResult.
            wMessenger.OnGroupAdded += wMessenger_OnGroupAdded;
        }

        /// <summary>
        /// Runs the startup sequence: it subscribes to status events, shows placeholders, and
        /// starts the profile, friend and group fetches, none of which wait on each other.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            wMessenger.OnUserStatusUpdated += wMessenger_OnUserStatusUpdated;
            wMessenger.OnUserStatusUpdatedOffline += WMessenger_OnUserStatusUpdatedOffline;
            wMessenger.OnCurrentStatusUpdated += wMessenger_OnCurrentStatusUpdated;

            // The username is only a placeholder. getProfile_RunWorkerCompleted replaces it with
            // the codename once the profile fetch ends.
            myCodeName.Text = "● " + GlobalClass.UserName;

            //ดึงข้อมูลโปรไฟล์ของเรามาแสดง Background Thread
            BackgroundWorker Worker = new BackgroundWorker();
            Worker.DoWork += new DoWorkEventHandler(this.getProfile_DoWork);
            Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.getProfile_RunWorkerCompleted);
            Worker.RunWorkerAsync();

            //ดึงข้อมูลรูปโปรไฟล์ของเรามาแสดง
            myPicture.Source = getProfilePic();

            // Both fetches run on their own workers. The group fetch waits until wMessenger is
            // connected, while the friend fetch starts right away.
            getFriendList();
            getGroupList();
        }

        /// <summary>
        /// Marks every friend offline, not only one user. Dispatcher.Invoke runs the loop on the
        /// list's UI thread and blocks the raising thread until it finishes.
        /// </summary>
        private void WMessenger_OnUserStatusUpdatedOffline(object sender)
        {
            try
            {
                FriendLists.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
                {
                    // AccountStatus is set on every item, but only realized ones get the offline
                    // style and text. A virtualized item has no container, so ContainerFromItem
                    // returns null, and FindVisualChild(null) returns null.
                    foreach (object o in FriendLists.Items)
                    {
                        ((ucFriendItem)o).AccountStatus = FriendStatus.Offline;

                        ListBoxItem lbi = (ListBoxItem)FriendLists.ItemContainerGenerator.ContainerFromItem(o);

                        // getting the ContentPresenter of myListBoxItem
                        ContentPresenter contentPresenter = FindVisualChild<ContentPresenter>(lbi);

                        // The item is the ucFriendItem itself; only a realized container is styled
                        if (contentPresenter != null)
                        {
                            ucFriendItem item = (ucFriendItem)o;

               // Style or text failures for one item are swallowed, so the loop goes on with the
               // remaining friends.
               try
               {
                   item.txtCodename.SetResourceReference(ComboBox.StyleProperty, "OfflineStyle");
                   item.userStatus.Text = "Offline";
               }
               catch (Exception ex2)
               {}
                        }
                    }

                }));
            }
            catch (Exception)
            {
                // Reached only if the dispatch itself throws. Exceptions inside the loop are
                // caught per item or stop the loop before they reach here.
                Console.WriteLine("Update status failed");
            }
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            GC.SuppressFinalize(this);
            GC.Collect();
        }

        /// <summary>
        /// Restyles the user's own codename to match the status wMessenger reports. Unlike the
        /// friend handlers, it changes no text.
        /// </summary>
        void wMessenger_OnCurrentStatusUpdated(object sender, global::LanlaRel.IM.FriendStatus status)
        {
            try
            {
                myCodeName.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
            {
                string styleName = "OfflineStyle";
                // Online maps to OnlineStyle and Idle to IdleStyle. Offline and any other value
                // fall back to OfflineStyle.
                switch (status)
                {
                    case FriendStatus.Online:
                        styleName = "OnlineStyle";

                        break;
                    case FriendStatus.Offline:
                        styleName = "OfflineStyle";
                        break;
                    case FriendStatus.Idle:
                        styleName = "IdleStyle";

                        break;
                    default:
                        styleName = "OfflineStyle";

                        break;
                }

                try
                {
                    // SetResourceReference resolves the named style dynamically, so a missing key
                    // leaves the default look instead of throwing at this point.
                    myCodeName.SetResourceReference(ComboBox.StyleProperty, styleName);
                }
                catch (Exception ex2)
                { }

            }));
            }
            catch (Exception)
            {
                Console.WriteLine("Update status failed");
            }

        }

        /// <summary>
        /// Updates the one friend whose UIDFriend equals e.User. The loop still runs over every
        /// item, so duplicate entries for the same UID are all updated.
        /// </summary>
        void wMessenger_OnUserStatusUpdated(object sender, global::LanlaRel.IM.FriendStatusEventArgs e)
        {
            try
            {
                FriendLists.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
                {
                    foreach (object o in FriendLists.Items)
                    {
                        if (((ucFriendItem)o).UIDFriend == e.User)
                        {
                            ((ucFriendItem)o).AccountStatus = e.Status;

                            ListBoxItem lbi = (ListBoxItem)FriendLists.ItemContainerGenerator.ContainerFromItem(o);

                            // getting the ContentPresenter of myListBoxItem
                            ContentPresenter contentPresenter = FindVisualChild<ContentPresenter>(lbi);

                            // The item is the ucFriendItem itself; only a realized container is styled
                            if (contentPresenter != null)
                            {
                                ucFriendItem item = (ucFriendItem)o;

                                string styleName = "OfflineStyle";
                                // The same mapping as for the user's own status: for example, Idle
                                // gives IdleStyle and the status text "Idle", and an unlisted
                                // value gets OfflineStyle but still shows its own enum name.
                                switch (e.Status)
                                {
                                    case FriendStatus.Online:
                                        styleName = "OnlineStyle";

                                        break;
                                    case FriendStatus.Offline:
                                        styleName = "OfflineStyle";
                                        break;
                                    case FriendStatus.Idle:
                                        styleName = "IdleStyle";

                                        break;
                                    default:
                                        styleName = "OfflineStyle";

                                        break;
                                }
                                try
                                {
                                    item.txtCodename.SetResourceReference(System.Windows.Controls.ComboBox.StyleProperty, styleName);
                                    // ToString gives the enum member name, so the text reads
                                    // exactly Online, Offline or Idle for those values.
                                    item.userStatus.Text = e.Status.ToString();
                                }
                                catch (Exception ex2)
                                { }

                            }
                        }


                    }

                }));
            }
            catch (Exception)
            { Console.WriteLine("Update status failed"); }

        }

        /// <summary>
        /// This runs on whatever thread wMessenger raises the event on. Only the groupItems change
        /// is sent to the UI thread.
        /// </summary>
        void wMessenger_OnGroupAdded(object sender, string groupName, string jid)
        {
            try
            {
                // The group is kept whatever the search keyword, so it shows once the search is cleared
                if (grouplistResult == null) grouplistResult = new WS_GG_Launcher.grouplist[0];
                // Duplicates are judged by RoomName only. A repeat event for a known room leaves
                // grouplistResult unchanged but still reaches the UI check below.
                if (!grouplistResult.Any(x => x.RoomName == groupName))
                {
                    List<WS_GG_Launcher.grouplist> newGrp = grouplistResult.ToList();

                    newGrp.Add(new WS_GG_Launcher.grouplist()
                    {
                        RoomName = groupName,
                        UnreadCount = 0
                    });
                    grouplistResult = newGrp.ToArray();
                }

                // The match here is case-sensitive, unlike Search, which lowercases both sides. A
                // room shown only under another casing appears after the search is cleared.
                if (string.IsNullOrEmpty(SearchKeyword) || groupName.Contains(SearchKeyword))
                {
                    GroupLists.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Action(() =>
                    {
                        // A second guard against duplicates, matched on GroupName, so a repeated
                        // event never adds a second control.
                        if (groupItems.Where(x => x.GroupName == groupName).FirstOrDefault() == null)
                        {
                            // The jid from the event is used as given. The other paths build the
                            // jid from RoomName plus a fixed conference suffix.
                            ucGroupItem GroupListItemInner = new ucGroupItem(jid, groupName);
                            GroupListItemInner.MouseDoubleClick += GroupListItem_MouseDoubleClick;
                            groupItems.Add(GroupListItemInner);
                            GroupLists.ItemsSource = groupItems.OrderBy(x => x.CodeNameFriend);
                        }
                    }));
                }
            }
            catch (Exception)
            {}
        }

        /// <summary>
        /// Runs on the worker thread. On any exception, grouplistResult keeps its previous value,
        /// and the completion handler rebuilds from that.
        /// </summary>
        private void getGroupAsync_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                while (!wMessenger.IsConnected) System.Threading.Thread.Sleep(100);

                WS_GG_Launcher.WS_GG_LauncherClient VelroNor = new WS_GG_Launcher.WS_GG_LauncherClient();
                // The service takes the user number in JID form, the number followed by the chat
                // domain, not the bare number the friend calls use.
                grouplistResult = VelroNor.ws_get_GroupList(GlobalClass.PFUserNo + "@im.chat.example");
                VelroNor.Close();
            }
            catch (Exception)
            {}
        }

        /// <summary>
        /// A keyword that is empty after trimming resets the search and reloads the full friend
        /// list. Any other keyword is stored untrimmed and used as the filter for both friends and
        /// groups.
        /// </summary>
        public void Search(string KeyWord)
        {
            #region searchProfile

            if (KeyWord.Trim() != "")
            {
                // Empties the friend list right away, so the old results vanish while the filtered
                // fetch runs.
                Clear();
                SearchKeyword = KeyWord;
                BackgroundWorker seacherWorker = new BackgroundWorker();
                seacherWorker.DoWork += new DoWorkEventHandler(seacherWorker_DoWork);
                seacherWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(seacherWorker_RunWorkerCompleted);
                // This goes through searchWorker and not RunWorkerAsync directly, so it follows
                // the same one-at-a-time rule as getFriendList.
                searchWorker.Start(seacherWorker);

                groupItems.Clear();
                if (grouplistResult != null)
                {
                    // Groups are filtered locally from the last fetched grouplistResult, with no
                    // service call, and case-insensitively: the keyword "Dev" matches a room named
                    // "devteam". If groups have not loaded yet, the list stays empty.
                    IEnumerable<WS_GG_Launcher.grouplist> rows = from x in grouplistResult where x.RoomName.ToLower().Contains(SearchKeyword.ToLower()) select x;
                    foreach (WS_GG_Launcher.grouplist row in rows)
                    {
                        ucGroupItem GroupListItemInner = new ucGroupItem(row.RoomName + "@conference.im.chat.example", row.RoomName);
                        GroupListItemInner.MouseDoubleClick += GroupListItem_MouseDoubleClick;
                        groupItems.Add(GroupListItemInner);
                    }
                }

                GroupLists.ItemsSource = groupItems.OrderBy(x => x.CodeNameFriend);
            }
            else
            {
                SearchKeyword = "";

                // getFriendList clears the list itself, so unlike the branch above this one needs
                // no Clear call.
                getFriendList();

                groupItems.Clear();
                if (grouplistResult != null)
                {
                    foreach (WS_GG_Launcher.grouplist row in grouplistResult)
                    {
                        ucGroupItem GroupListItemInner = new ucGroupItem(row.RoomName + "@conference.im.chat.example", row.RoomName);
                        GroupListItemInner.MouseDoubleClick += GroupListItem_MouseDoubleClick;
                        groupItems.Add(GroupListItemInner);
                    }
                }

                GroupLists.ItemsSource = groupItems.OrderBy(x => x.CodeNameFriend);
            }
            #endregion
        }

        /// <summary>
        /// Runs on the worker thread. The result is left in friendlistResult for
        /// seacherWorker_RunWorkerCompleted, not returned.
        /// </summary>
        private void SearchFriendList(long UID, string strKeyword)
        {
            try
            {
                WS_GG_Launcher.WS_GG_LauncherClient VelroNor = new WS_GG_Launcher.WS_GG_LauncherClient();
                // Reset first, so a failed call leaves null and the completion handler adds no
                // friends, instead of showing an earlier result.
                friendlistResult = null;

                // A non-empty keyword uses the service's search. An empty one fetches the user's
                // whole friend list.
                if (strKeyword != "")
                {
                    friendlistResult = VelroNor.ws_friend_search_friendlist(GlobalClass.PFUserNo, strKeyword);
                }
                else
                {
                    friendlistResult = VelroNor.ws_friend_getlist_friend_for_uid(GlobalClass.PFUserNo);
                }
                VelroNor.Close();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Runs on the UI thread after every friend fetch started through searchWorker. It appends
        /// to friendItems, which getFriendList or Search has already cleared.
        /// </summary>
        void seacherWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When searchWorker.TakeAgain() returns true, this result is dropped unseen and a new
            // fetch starts with the current SearchKeyword.
            if (searchWorker.TakeAgain())
            {
                getFriendList();
                return;
            }
            // A null result, whether from a service error or none yet, adds nothing, and the list
            // stays as Clear left it.
            if (friendlistResult != null)
            {
                for (int i = 0; i < friendlistResult.Length; i++)
                {
                    Debug.WriteLine(Environment.NewLine + i.ToString() + " : " + friendlistResult[i].UsernameFriend + "........................................." + sender + Environment.NewLine);
                    // IDX and the image source go straight from the service row into the item. No
                    // field is checked or converted here.
                    ucFriendItem friendListItem = new ucFriendItem(friendlistResult[i].UIDFriend, friendlistResult[i].UsernameFriend, friendlistResult[i].CodeNameFriend, friendlistResult[i].TextStatus, friendlistResult[i].ImgSourceFriend, friendlistResult[i].IDX);
                    friendListItem.MouseDoubleClick += ucFriendItem_MouseDoubleClick;
                    friendItems.Add(friendListItem);
                }
                //คำสั่งนี้เป็นการบอกให้ control โชว์ข้อมูลใน collection items เป๊ะๆ
                FriendLists.ItemsSource = friendItems;
            }
            // The roster is requested after every shown fetch, even an empty one, once the items
            // exist for status events to match against.
            wMessenger.RequestRoster();
        }

        void seacherWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SearchFriendList(GlobalClass.PFUserNo, SearchKeyword);
        }

        /// <summary>
        /// Runs on the UI thread. If the profile fetch failed, Codename is still null and the label
        /// shows only the bullet.
        /// </summary>
        void getProfile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            myCodeName.Text = "● " + Codename;
            MyCaption.Text = TextStatus;
        }

        /// <summary>
        /// Runs on the worker thread. An empty profile array makes profileList[0] throw, which is
        /// caught, so the message box shows the exception text.
        /// </summary>
        void getProfile_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                WS_GG_Launcher.WS_GG_LauncherClient VelroNor = new WS_GG_Launcher.WS_GG_LauncherClient();

                WS_GG_Launcher.Friend[] profileList = VelroNor.ws_friend_getlist_profile_for_uid(GlobalClass.PFUserNo);
                VelroNor.Close();
                Codename = profileList[0].CodeName;
                TextStatus = profileList[0].TextStatus;

                // The caption is also set through the dispatcher here, ahead of the completion
                // handler, which sets it again.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    MyCaption.Text = TextStatus;
                }));
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message);
            }
        }

        /// <summary>
        /// Reassigning ItemsSource to the same collection keeps the list bound to friendItems, so
        /// later Adds appear without another assignment.
        /// </summary>
        public void Clear()
        {
            friendItems.Clear();
            FriendLists.ItemsSource = friendItems;
        }

        /// <summary>
        /// The image is built from a URI that includes the user number, so it always shows the
        /// server's current avatar for this user.
        /// </summary>
        private BitmapImage getProfilePic()
        {
            return new BitmapImage(new Uri("https://auth.portal.example/authenticate_v2/PreviewImageQS.aspx?UID=" + GlobalClass.PFUserNo));
        }

        public void RefreshFriendlist()
        {
            getFriendList();
        }

        /// <summary>
        /// Every friend reload goes through here: it empties the list, then queues a fetch that
        /// uses the current SearchKeyword, which may be non-empty.
        /// </summary>
        void getFriendList()
        {

            Clear();

            BackgroundWorker seacherWorker = new BackgroundWorker();
            seacherWorker.DoWork += new DoWorkEventHandler(seacherWorker_DoWork);
            seacherWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(seacherWorker_RunWorkerCompleted);
            searchWorker.Start(seacherWorker);
        }

        public void RefreshGroupList()
        {
            getGroupList();
        }

        /// <summary>
        /// Unlike the friend fetch, this worker is started directly, so overlapping refreshes each
        /// overwrite grouplistResult and rebuild the list in turn.
        /// </summary>
        void getGroupList()
        { 
            BackgroundWorker getGroupWorker = new BackgroundWorker();
            getGroupWorker.DoWork += new DoWorkEventHandler(getGroupAsync_DoWork);
            getGroupWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(GetGroupAsync_RunWorkerCompleted);
            getGroupWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Rebuilds groupItems from the whole result with no keyword filter, even while a search is
        /// active.
        /// </summary>
        void GetGroupAsync_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            groupItems.Clear();
            if (grouplistResult != null)
            {
                foreach (WS_GG_Launcher.grouplist a in grouplistResult)
                {
                    ucGroupItem GroupListItemInner = new ucGroupItem(a.RoomName + "@conference.im.chat.example", a.RoomName);
                    GroupListItemInner.MouseDoubleClick += GroupListItem_MouseDoubleClick;
                    groupItems.Add(GroupListItemInner);
                }

                // Reassigned here because groupItems was cleared and refilled. The sorted query
                // would not notice those changes by itself.
                GroupLists.ItemsSource = groupItems.OrderBy(x => x.CodeNameFriend);

                //เก็บค่าลงคลาส Global ทั้งหมด ที่ดึงมาจากฐานข้อมูล เพื่อทำ GroupChat Unread
                wMessenger.GroupChatList(grouplistResult);
            }
            // Logs 0 when no groups were ever fetched, rather than touching a null array.
            Console.WriteLine("Group count : " + (grouplistResult != null ? grouplistResult.Count() : 0));
        }

        /// <summary>
        /// A depth-first search for the first visual descendant of type childItem: for a
        /// ListBoxItem containing Border &gt; ContentPresenter, it returns the ContentPresenter. A
        /// null root or no match returns null.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
    where childItem : DependencyObject
        {
            if (obj != null)
            {
                // Children are checked in order, and each child's subtree is searched fully before
                // its next sibling.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                    // If the child is not of the request child type, try again with that child object
                    if (child != null && child is childItem)
                        return (childItem)child;
                    else
                    {
                        //Try again on the nested child item object
                        childItem childOfChild = FindVisualChild<childItem>(child);

                        // When found, return that child item
                        if (childOfChild != null)
                            return childOfChild;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Toggles the friends panel and swaps the tab image to match. The image path is the
        /// GetCYBEVIAPath folder plus a fixed theme-relative path.
        /// </summary>
        private void buttonFriends_Click(object sender, RoutedEventArgs e)
        {
            isCollapseFriends = !isCollapseFriends;

            if (isCollapseFriends)
            {
                FriendListsLayout.Visibility = Visibility.Collapsed;
                string ImgFilePath = GlobalClass.GetCYBEVIAPath() + "launcher\\theme\\default\\images\\tab_friends_collape.png";
                tabFriends.Source = new BitmapImage(new Uri(ImgFilePath, UriKind.RelativeOrAbsolute));
            }
            else
            {
                FriendListsLayout.Visibility = Visibility.Visible;
                string ImgFilePath = GlobalClass.GetCYBEVIAPath() + "launcher\\theme\\default\\images\\tab_friends.png";
                tabFriends.Source = new BitmapImage(new Uri(ImgFilePath, UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Works the same way as buttonFriends_Click, but for the profile panel and its tab image.
        /// </summary>
        private void buttonProfile_Click(object sender, RoutedEventArgs e)
        {
            isCollapseProfile = !isCollapseProfile;

            if (isCollapseProfile)
            {
                MyStatusLayout.Visibility = Visibility.Collapsed;
                string ImgFilePath = GlobalClass.GetCYBEVIAPath() + "launcher\\theme\\default\\images\\tab_profile_collape.png";
                tabProfile.Source = new BitmapImage(new Uri(ImgFilePath, UriKind.RelativeOrAbsolute));
            }
            else
            {
                MyStatusLayout.Visibility = Visibility.Visible;
                string ImgFilePath = GlobalClass.GetCYBEVIAPath() + "launcher\\theme\\default\\images\\tab_profile.png";
                tabProfile.Source = new BitmapImage(new Uri(ImgFilePath, UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Opens the chat for _selectedUID, not for the item that was clicked. This relies on the
        /// first click of the double-click having already fired FriendLists_SelectionChanged.
        /// </summary>
        private void ucFriendItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Debug.WriteLine(Environment.NewLine + "ucFriendItem_MouseDoubleClick................................." + sender + Environment.NewLine);

            wMessenger.ShowChatBox(_selectedUID.ToString(), 0);
        }

        private void MenuItemProfile_Click(object sender, RoutedEventArgs e)
        {
            string url = "http://auth.portal.example/userprofile/info.aspx?uid=" + _selectedUID;
            // Process.Start hands the profile URL to the shell, which opens it in the default
            // browser. If no friend is selected, the uid is 0.
            System.Diagnostics.Process.Start(url);
        }

        private void MenuItemChat_Click(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine(Environment.NewLine + "MenuItemChat_Click............................................" + sender + Environment.NewLine);
            wMessenger.ShowChatBox(_selectedUID.ToString(), 0);
        }

        /// <summary>
        /// Removes the selected friend through the service, then reloads the whole list. Both the
        /// selected UID and the username go to the service.
        /// </summary>
        private void MenuItemUnfriend_Click(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine(Environment.NewLine + "MenuItemUnfriend_Click........................................" + sender + Environment.NewLine);
            WS_GG_Launcher.WS_GG_LauncherClient VelroNor = null;
            try
            {
                VelroNor = new WS_GG_Launcher.WS_GG_LauncherClient();
                WS_GG_Launcher.FriendResult UnfriendResult = new WS_GG_Launcher.FriendResult();
                UnfriendResult = VelroNor.ws_friend_delete_friend(GlobalClass.PFUserNo, GlobalClass.UsernameAtSSO, _selectedUID, _selectedUsername);
                VelroNor.Close();
                // A failed status is turned into an exception, so it reaches the same catch as a
                // transport error and shows "code : message".
                if (!UnfriendResult.Status)
                {
                    throw new Exception(UnfriendResult.resultCode + " : " + UnfriendResult.resultMsg);
                }

                // This goes through wMessenger's friendList instance with an empty keyword, which
                // clears any active search and reloads both lists from scratch.
                wMessenger.friendList.Search("");
            }
            catch (Exception ex)
            {
                // Abort rather than Close, because after a fault the client may be unable to close
                // normally.
                if (VelroNor != null) VelroNor.Abort();
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Works like MenuItemUnfriend_Click but calls the block service. The reload afterwards
        /// comes from wMessenger.friendList.Search.
        /// </summary>
        private void MenuItemBlock_Click(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine(Environment.NewLine + "MenuItemBlock_Click........................................." + sender + Environment.NewLine);
            WS_GG_Launcher.WS_GG_LauncherClient VelroNor = null;
            try
            {
                VelroNor = new WS_GG_Launcher.WS_GG_LauncherClient();
                WS_GG_Launcher.FriendResult BlockResult = new WS_GG_Launcher.FriendResult();
                BlockResult = VelroNor.ws_friend_insert_block_friend(GlobalClass.PFUserNo, GlobalClass.UsernameAtSSO, _selectedUID, _selectedUsername);
                VelroNor.Close();
                if (!BlockResult.Status)
                {
                    throw new Exception(BlockResult.resultCode + " : " + BlockResult.resultMsg);
                }

                wMessenger.friendList.Search("");
            }
            catch (Exception ex)
            {
                if (VelroNor != null) VelroNor.Abort();
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// When the selection is cleared, SelectedItem is null and reading UIDFriend throws. The
        /// catch swallows this, so the previous selection values stay in place.
        /// </summary>
        private void FriendLists_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ucFriendItem itemSelected = (ucFriendItem)FriendLists.SelectedItem;
                // UIDFriend is converted with Convert.ToInt64, so a value that cannot be parsed as
                // a number lands in the catch and leaves the fields unchanged.
                _selectedUID = Convert.ToInt64(itemSelected.UIDFriend);
                _selectedUsername = itemSelected.UsernameFriend;
                _selectedCodeName = itemSelected.CodeNameFriend;
                _selectedIndex = FriendLists.SelectedIndex;

                Debug.WriteLine(Environment.NewLine + "UID : " + _selectedUID + "........................................." + sender + Environment.NewLine);
                Debug.WriteLine(Environment.NewLine + "Username : " + _selectedUsername + "........................................." + sender + Environment.NewLine);
            }
            catch { }
        }

        /// <summary>
        /// Saves the caption, then writes a status-change log. If either call fails, the client is
        /// aborted silently and TextStatus still holds the new text.
        /// </summary>
        private void MyCaption_Submit(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine(Environment.NewLine + "MyCaption_Submit : " + MyCaption.Text + "........................................." + sender + Environment.NewLine);
            WS_GG_Launcher.WS_GG_LauncherClient VelroNor = null;
            try
            {
                TextStatus = MyCaption.Text;
                VelroNor = new WS_GG_Launcher.WS_GG_LauncherClient();
                VelroNor.ws_friend_insert_textStatus_for_uid(GlobalClass.PFUserNo, TextStatus);
                VelroNor.ws_insert_GGIM_Change_Status_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, TextStatus);
                // Clearing keyboard focus takes the cursor out of the caption box once the save
                // succeeds. After a failure the box keeps focus.
                Keyboard.ClearFocus();
                VelroNor.Close();
            }
            catch (Exception)
            {
                if (VelroNor != null) VelroNor.Abort();
            }
        }

        private void FriendLists_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void MenuItemOnline_Click(object sender, RoutedEventArgs e)
        {

            // Only asks wMessenger to change status. The label is restyled later, when
            // OnCurrentStatusUpdated fires.
            wMessenger.SetCurrentStatus(FriendStatus.Online);

        }

        private void MenuItemIdle_Click(object sender, RoutedEventArgs e)
        {
            wMessenger.SetCurrentStatus(FriendStatus.Idle);
        }

        private void MenuItemOffline_Click(object sender, RoutedEventArgs e)
        {
            wMessenger.SetCurrentStatus(FriendStatus.Offline);
        }

        /// <summary>
        /// Opens the status menu beside the clicked button. Placement Left with these offsets
        /// positions it relative to that button, so sender must be a Button.
        /// </summary>
        private void ShowStatusMenu(object sender, RoutedEventArgs e)
        {
            mMenu.Visibility = Visibility.Visible;
            mMenu.PlacementTarget = (Button)sender;
            mMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Left;
            mMenu.HorizontalOffset = 130;
            mMenu.VerticalOffset = 25;
            mMenu.IsOpen = true;
        }

        private void bnTest_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A right-click on the status button hides the menu by collapsing it. ShowStatusMenu
            // sets it visible again on the next open.
            mMenu.Visibility = Visibility.Collapsed;
        }

        private void GroupLists_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Opens the group chat for the jid stored in the item's txtJID text, which came from the
        /// jid the ucGroupItem was built with.
        /// </summary>
        private void GroupListItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is ucGroupItem)
            {
                string jid = ((ucGroupItem)sender).txtJID.Text;
                wMessenger.ShowChatGroupBox(jid);
            }
        }

        /// <summary>
        /// Clicking either list clears the other list's selection, so at most one of the two lists
        /// has a selected item.
        /// </summary>
        private void GroupLists_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FriendLists.UnselectAll();
        }

        private void FriendLists_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GroupLists.UnselectAll();
        }

        /// <summary>
        /// A null SelectRoomID, or a room wMessenger.ConferenceM does not know, throws here. The
        /// exception is only written to the console, and no dialog appears.
        /// </summary>
        private void MenuItemRemoveGroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                jabber.JID jidTemp = new jabber.JID(SelectRoomID.ToString());
                Room SelectedRoom = wMessenger.ConferenceM.GetRoom(jidTemp);
                // The confirmation names the room by the user part of its JID. The group is left
                // only when the user answers Yes.
                if (MessageBox.Show("คุณต้องการออกจากกลุ่ม " + SelectedRoom.JID.User + " ใช่หรือไม่ ?", "LanlaRel Messenger", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    wMessenger.RemoveGroup(SelectedRoom);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error on MenuItemRemoveGroup_Click : " + ex.Message);
            }
        }

        private void GroupLists_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectRoomID = GroupLists.SelectedValue;
        }

        /// <summary>
        /// Switches the codename label to edit mode, filled with the codename the server currently
        /// holds. If the fetch fails, the client is aborted, but the visibility changes already
        /// made stay in place.
        /// </summary>
        private void MenuItemChangeProfile_Click(object sender, RoutedEventArgs e)
        {
            WS_GG_Launcher.WS_GG_LauncherClient VelroNor = null;
            try
            {
                VelroNor = new WS_GG_Launcher.WS_GG_LauncherClient();
                EditCodename.Visibility = Visibility.Visible;
                myCodeName.Visibility = Visibility.Collapsed;
                bnTest.Visibility = Visibility.Collapsed;
                EditCodename.Text = VelroNor.ws_friend_get_codename_for_uid(GlobalClass.PFUserNo);

                Keyboard.Focus(EditCodename);
                VelroNor.Close();
            }
            catch
            {
                if (VelroNor != null) VelroNor.Abort();
            }
        }

        /// <summary>
        /// The service returns an empty string on success, and any other text is an error message.
        /// On error, the edit box stays open so the user can try again.
        /// </summary>
        private void EditCodename_Submit(object sender, RoutedEventArgs e)
        {
            WS_GG_Launcher.WS_GG_LauncherClient VelroNor = null;
            try
            {
                VelroNor = new WS_GG_Launcher.WS_GG_LauncherClient();
                string Err = VelroNor.ws_friend_update_codename(GlobalClass.PFUserNo, EditCodename.Text, GlobalClass.ClientIP);

                if (Err != "")
                {
                    Console.WriteLine("EditCodename_Submit Error : " + Err);
                }
                else
                {
                    string UserCodename = VelroNor.ws_friend_get_codename_for_uid(GlobalClass.PFUserNo);
                    // The label shows the submitted text, not the codename fetched again just
                    // above.
                    myCodeName.Text = "• " + EditCodename.Text;
                    EditCodename.Visibility = Visibility.Collapsed;
                    myCodeName.Visibility = Visibility.Visible;
                    bnTest.Visibility = Visibility.Visible;
                }
                // The change log is written whether the update succeeded or not, using the text
                // the user submitted.
                VelroNor.ws_insert_GGIM_Change_Codename_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, EditCodename.Text);

                VelroNor.Close();
            }
            catch
            {
                if (VelroNor != null) VelroNor.Abort();
            }
        }

        /// <summary>
        /// Runs on the UI thread, dialog included. The steps are: pick a file, check its size, ask
        /// the server for the avatar subdirectory, upload the JPEG bytes, record the avatar, then
        /// show the new picture.
        /// </summary>
        private void UploadProfileImage()
        {
            WS_GG_Launcher.WS_GG_LauncherClient VelroNor = new WS_GG_Launcher.WS_GG_LauncherClient();

            string FileServerFilePath = @"D:\wwwroot\Authen_Avatar\";
            string SubDirectory = "";
            string FullFilePath = "";

            // create new openDialog
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();

            // config OpenDialog
            dialog.Multiselect = false;
            // Three typed filters follow a combined one, so the dialog opens on all three image
            // types.
            dialog.Filter = "All Image | *.jpeg;*.jpg;*.png; |JPEG Files (*.jpeg)|*.jpeg|PNG Files (*.png)|*.png|JPG Files (*.jpg)|*.jpg";

            // show dialog and get result
            if (dialog.ShowDialog() == true)
            {
                #region ตรวจสอบไฟล์ภาพ
                // get fileInfo
                FileInfo fileInfo = new System.IO.FileInfo(dialog.FileName);
                // The limit is 512000 bytes, which is 500 × 1024, the 500KB the rejection message
                // mentions. A larger file never reaches the server.
                if (fileInfo.Length <= 512000)
                {
                    // get ext of file
                    string ext = fileInfo.Extension.ToLower();

                    // get BitmapSource from fileInfo
                    BitmapImage bitmap = new BitmapImage(new Uri(fileInfo.FullName));

                    // set default value 
                    string MimeType = "Image/jpg";

                    #endregion

                    //คืนค่าความชื่อ Server พร้อมส่วนของ Directory ย่อย
                    try
                    {
                        // The server decides the subdirectory for this user. The target path is
                        // the fixed server root, then that subdirectory, then the user number with
                        // a .jpg extension.
                        SubDirectory = VelroNor.get_profile_avatar_directory_by_uid(GlobalClass.PFUserNo.ToString());
                        FullFilePath = FileServerFilePath + SubDirectory + @"\" + GlobalClass.PFUserNo.ToString() + ".jpg";
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine("Can not get file server directory : " + ex.Message);
                        VelroNor.Abort();
                        MessageBox.Show("ไม่สามารถอัพโหลดรูปภาพโปรไฟล์ได้ กรุณาลองใหม่อีกครั้ง", "LanlaRel Online", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                        return;
                    }

                    //ส่งภาพไปเก็บไว้ใน FileServer
                    try
                    {
                        // The bytes are always re-encoded as JPEG by imageToByteArray, so a PNG is
                        // also stored under the .jpg name with the jpg MIME type.
                        string Err = VelroNor.upload_profile_avatar_by_imagebyte_fileserverpath(imageToByteArray(bitmap), FullFilePath);
                        // Only the exact string "OK" counts as success. Any other return shows the
                        // retry message and writes no database record.
                        if (Err == "OK")
                        {
                            //ถ้า Upload ไฟล์เสร็จแล้ว ค่อย Insert DB
                            string AvatarServerFilePath = "http://files.portal.example/Authen_Avatar/" + SubDirectory + @"/" + GlobalClass.PFUserNo.ToString() + ".jpg";

                            TDP.Utils.DataWebService NewProfileAvatar = new TDP.Utils.DataWebService(VelroNor.ws_platform_account_insert_update_profile_avatar_for_uid(GlobalClass.PFUserNo, GlobalClass.PFUserNo.ToString() + ".jpg", AvatarServerFilePath, MimeType, GlobalClass.ClientIP));

                            // The shown picture comes from the local file, not from the server, so
                            // it updates even before the server copy can be fetched.
                            myPicture.Source = new BitmapImage(new Uri(dialog.FileName));
                        }
                        else
                        {
                            MessageBox.Show("ไม่สามารถอัพโหลดรูปภาพโปรไฟล์ได้ กรุณาลองใหม่อีกครั้ง", "LanlaRel Online", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                        }
                        VelroNor.Close();
                    }
                    catch (Exception ex)
                    {
                        VelroNor.Abort();
                        MessageBox.Show("ไม่สามารถอัพโหลดรูปภาพโปรไฟล์ได้ กรุณาลองใหม่อีกครั้ง", "LanlaRel Online", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                    }
                }
                else
                {
                    MessageBox.Show("ขนาดไฟล์ภาพใหญ่เกิน 500KB กรุณาลองใหม่อีกครั้ง", "LanlaRel Online", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// Encodes the bitmap as a single-frame JPEG at the encoder's default quality and returns a
        /// copy of the bytes. The stream is disposed after ToArray copies them.
        /// </summary>
        public byte[] imageToByteArray(System.Windows.Media.Imaging.BitmapSource image)
        {
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();

            encoder.Frames.Add(BitmapFrame.Create(image));

            using (MemoryStream ms = new MemoryStream())
            {
                encoder.Save(ms);

                return ms.ToArray();
            }
        }

        /// <summary>
        /// The avatar upload runs on the UI thread, so the control waits until the dialog and the
        /// service calls finish.
        /// </summary>
        private void imgProfile_Click(object sender, RoutedEventArgs e)
        {
            UploadProfileImage();
        }
    }
}
