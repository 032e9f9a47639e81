/*
 * Runs one group chat window for a jabber Room. Typed text is sent on a background worker, shown
 * as a right-aligned green bubble and logged through the launcher web service. Messages passed to
 * AppendReceiveMsg become left-aligned bubbles prefixed with the sender's codename, unless the
 * body has the shape of the voice invitation JSON that MenuItemvoiceinvite_Click publishes, in
 * which case an accept control is added instead. nMessage counts messages received since they were
 * last reported as read through OnWindowOpened, and resets after each report. CallButtonUpdate
 * swaps the voice and hang-up buttons according to App.isTalk, and leaving the group sets closed
 * so that a retrying send gives up.
 */
using IWshRuntimeLibrary;
using Facebook;
using System;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using jabber.connection;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections;
using System.Collections.ObjectModel;
using UIControls;
using System.IO.IsolatedStorage;
using System.Net.Sockets;
using jabber;
using System.Windows.Threading;
namespace LanlaRel.IM
{
    public partial class wChatGroup : Window
    {
        /// <summary>
        /// Reassigned for every outgoing message and every event notice, so it only ever refers to
        /// the most recently added bubble of those kinds.
        /// </summary>
        TextBox message;
        /// <summary>
        /// Replaced by a new TextBox for each received chat line; earlier bubbles stay reachable
        /// only through splMSGDisplay.
        /// </summary>
        TextBox return_message;
        IList<string> stampList;
        Room _room;
        /// <summary>
        /// Non-null while a voice server selection window exists; that window's Closed handler
        /// clears it, so the next click builds a fresh one.
        /// </summary>
        wVoiceSelectServer server;


        public Room room
        {
            set { _room = value; }
            get { return _room; }
        }

        public event OnWindowOpenedHandler OnWindowOpened;
        public event OnReceiveMessageHandler OnReceiveMessage;
        public event OnWindowClosedHandler OnWindowClosed;

        Dictionary<string, FriendStatus> members = new Dictionary<string, FriendStatus>();
        public ObservableCollection<ucGroupMemberItem> gmembers = new ObservableCollection<ucGroupMemberItem>();
        /// <summary>
        /// Long-lived client used only for codename lookups in AppendReceiveMsg; SendMessage_DoWork
        /// creates its own client for each send.
        /// </summary>
        WS_GG_Launcher.WS_GG_LauncherClient ws_gg_launcher = new WS_GG_Launcher.WS_GG_LauncherClient();
        /// <summary>
        /// Received messages not yet reported as read; activation, or arrival while the window is
        /// active, reports the count and sets it back to zero.
        /// </summary>
        int nMessage = 0;  
        // Set when the group is left, so a pending send stops retrying and rejoining.
        bool closed = false;

        /// <summary>
        /// DataContext is the window itself, so XAML bindings resolve against its public members
        /// such as gmembers; the header shows only the user part of the room JID.
        /// </summary>
        public wChatGroup(Room room)
        {
            this.InitializeComponent();
            this.DataContext = this;
            this.room = room;
            txtHeader.Text = room.RoomAndNick.User;
            stampList = new List<string>();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // Activating the window counts as reading everything received so far: the bare room
            // JID and the pending count are reported before the counter is cleared.
            if (OnWindowOpened != null) OnWindowOpened(sender, new ChatWindowEventArgs(room.RoomAndNick.Bare, nMessage) {ReadMessageCount = nMessage, ReadDate = DateTime.UtcNow });
            nMessage = 0;
        }

        private void btnVoice_Click(object sender, RoutedEventArgs e)
        {
            // The first click opens a modal selection window owned by this one, and a true dialog
            // result switches the buttons to the in-call state; the else branch only runs while a
            // previous selection window has not closed yet.
            if (server == null)
            {
                
                server= new wVoiceSelectServer(this);
                server.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                server.Owner = this;
                server.Closed += delegate(object a, EventArgs b)
                {
                    server = null;
                };
                if ((bool) server.ShowDialog())
                {
                    CallButtonUpdate(true);
                }
            }
            else
            {
                server.Show();
            }
            
        }

        private void btnFile_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Hides rather than closes, so the room, the window and its message history stay alive
            // and can be shown again; only leaving the group calls Close.
            this.Hide();
        }

        private void Header_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, so other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {

        }

        private void InputTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter with non-blank text sends. The untrimmed text is handed to the worker
            // before Clear empties the box, and Handled stops the Return key from being processed
            // further.
            if (e.Key == Key.Return && InputTextBox.Text.Trim() != "")
            {                
                // The send runs off the UI thread because it can loop through rejoins and
                // one-second sleeps for as long as sending keeps failing.
                BackgroundWorker sendMessageOutOfUI = new BackgroundWorker();
                sendMessageOutOfUI.DoWork += new DoWorkEventHandler(SendMessage_DoWork);
                sendMessageOutOfUI.RunWorkerAsync(InputTextBox.Text);
                InputTextBox.Clear();
                e.Handled = true;
            }
        }

        private void SendMessage_DoWork(object sender, DoWorkEventArgs e)
        {
            string text = e.Argument as string;
            bool send_success = false;
            WS_GG_Launcher.WS_GG_LauncherClient ws = null;
            // The loop repeats until PublicMessage returns without throwing; any exception rejoins
            // the room without history and, a second later, tries the same text again, so this
            // worker only finishes once the send succeeds or the group is left.
            do
            {
                try
                {
                    room.PublicMessage(text);
                    send_success = true;

                    ws = new WS_GG_Launcher.WS_GG_LauncherClient();
                    // The 2 marks this log entry as group chat. Logging happens only after
                    // PublicMessage succeeds, and an exception here is caught by the same handler,
                    // which aborts the client; the text is not sent again.
                    ws.ws_insert_GGIM_TextChat_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, 2, text); //2=group
                    ws.Close();

                }
                catch
                {
                    if (ws != null) ws.Abort();
                    if (closed) return;
                    room.JoinWithNoHistory();
                    System.Threading.Thread.Sleep(1000);
                }
            }
            while (!send_success);

            // The bubble is built through the application dispatcher because this code runs on the
            // worker thread and WPF controls must be created and added on the UI thread. It is
            // reached only after a successful send; the early return taken when closed skips it.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
            {
                message = new TextBox();
                // Uses the same resource template as incoming lines and notices; "as" leaves it
                // null if the resource is missing.
                ControlTemplate templateobj = this.Resources["TextBoxBaseControlTemplate"] as ControlTemplate;

                message.Text = text;
                message.Background = Brushes.LightGreen;
                message.IsReadOnly = true;
                message.BorderThickness = new Thickness(0);
                // The wide left margin and right alignment set the user's own lines apart from
                // incoming ones, which use the mirrored margin of 50 on the right.
                message.Margin = new Thickness(50, 6, 5, 6);
                message.Padding = new Thickness(10, 2, 10, 6);
                message.HorizontalAlignment = HorizontalAlignment.Right;
                message.TextWrapping = TextWrapping.Wrap;
                message.MinWidth = 10;
                message.FontFamily = new System.Windows.Media.FontFamily("Tahoma");
                message.FontSize = 13;
                message.Template = templateobj;
                splMSGDisplay.Children.Add(message);

                //update scroll
                if (scrollView.Visibility == System.Windows.Visibility.Visible)
                {
                    scrollView.ScrollToBottom();
                }
            }));
        }        

        [STAThread]
        public bool AppendReceiveMsg(string fromuser, string body, string stamp)
        {
            // Stays empty when the lookup fails, so the shown line then starts with " : ".
            string codename = "";
            try
            {
                // fromuser must parse as a 64-bit number; a non-numeric id throws here and is
                // treated the same as a service failure.
                codename = ws_gg_launcher.ws_friend_get_codename_for_uid(Convert.ToInt64(fromuser));
            }
            catch 
            {
                Console.WriteLine("[ChatGroup][AppendReceiveMsg] Fail to get codename");
            }

            try
            {
                // Counted before the body is inspected, so voice invitations also add to the
                // unread count.
                nMessage++;
                ControlTemplate templateobj = this.Resources["TextBoxBaseControlTemplate"] as ControlTemplate;
                // Incoming text that starts like the JSON MenuItemvoiceinvite_Click builds is
                // treated as a voice invitation and is never shown as a normal chat line.
                if (body.StartsWith("{\"TS3\":{\"Inviter\""))
                {
                    // isMine becomes true when an entry in the invitation's Member list has a
                    // ClientName equal to the current user name plus "@ggpassport"; such
                    // invitations add nothing. A missing or malformed Member list is swallowed and
                    // leaves isMine false.
                    bool isMine = false;
                    JSONObject invitation = JSONObject.CreateFromString(body);
                    try
                    {
                        
                        foreach (JSONObject member in invitation.Dictionary["Member"].Array)
                        {
                            if (member.Dictionary["ClientName"].String == GlobalClass.UserName + "@ggpassport")
                            {
                                isMine = true;
                            }
                        }
                    }
                    catch
                    {
                    }
                    if (!isMine)
                    {
                        try
                        {
                            // If any of the five TS3 fields is missing, the exception is swallowed
                            // and the invitation is dropped without any visible line; the 2 given
                            // to ucAcceptVoice is the same value this window passes to
                            // App.Talk_Close.
                            string _Inviter = invitation.Dictionary["TS3"].Dictionary["Inviter"].String;
                            string _ClientID = invitation.Dictionary["TS3"].Dictionary["ClientID"].String;
                            string _ChannelID = invitation.Dictionary["TS3"].Dictionary["ChannelID"].String;
                            string _Host = invitation.Dictionary["TS3"].Dictionary["Host"].String;
                            string _Port = invitation.Dictionary["TS3"].Dictionary["Port"].String;

                            ucAcceptVoice Acceptvoicecontrol = new ucAcceptVoice(_Inviter, _Host, _Port, _ClientID, _ChannelID, 2);
                            // When the accept control closes, the buttons switch to the in-call
                            // state only if a talk session is active by then.
                            Acceptvoicecontrol.OnClosed += new OnUserControlClosedHandler(AcceptVoiceControl_OnClosed);
                            splMSGDisplay.Children.Add(Acceptvoicecontrol);
                        }
                        catch { }
                    }
                }
                else
                {
                    return_message = new TextBox();
                    return_message.Text = codename + " : " + body;
                    return_message.Background = System.Windows.Media.Brushes.WhiteSmoke;
                    return_message.Foreground = System.Windows.Media.Brushes.Black;
                    return_message.IsReadOnly = true;
                    return_message.BorderThickness = new Thickness(0);
                    return_message.Margin = new Thickness(6, 6, 50, 6);
                    return_message.Padding = new Thickness(10, 2, 10, 6);
                    return_message.HorizontalAlignment = HorizontalAlignment.Left;
                    return_message.TextWrapping = TextWrapping.Wrap;
                    return_message.MinWidth = 10;
                    return_message.FontFamily = new System.Windows.Media.FontFamily("Tahoma");
                    return_message.FontSize = 13;
                    return_message.Template = templateobj;
                    splMSGDisplay.Children.Add(return_message);
                }

                // Auto-scroll happens only when the view is already at the bottom and the message
                // is recent: now minus posted must be at most 3 seconds plus
                // wMessenger.ServerTimeDiff. With a difference of 0, a line stamped 2 s ago
                // scrolls and one stamped 10 s ago does not; an unparseable stamp counts as posted
                // now and scrolls.
                if (scrollView.Visibility == System.Windows.Visibility.Visible)
                {
                    DateTime now = DateTime.Now;
                    DateTime posted;
                    try
                    {
                        posted = DateTime.Parse(stamp);
                    }
                    catch
                    {
                        posted = DateTime.Now;
                    }
                    if (scrollView.VerticalOffset == scrollView.ScrollableHeight && (now-posted).TotalSeconds <= 3 + wMessenger.ServerTimeDiff)
                    {
                        scrollView.ScrollToBottom();
                    }
                }

                // Queued rather than run inline so IsActive is read on the dispatcher; if the
                // window is active then, the new message is reported as read at once and the
                // counter is reset.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate ()
                {
                    
                    Console.WriteLine("Chat group : " + this.IsActive);
                    if (IsActive && OnWindowOpened != null)
                    {
                        OnWindowOpened(null, new ChatWindowEventArgs(room.RoomAndNick.Bare, nMessage) { ReadMessageCount = nMessage, ReadDate = DateTime.UtcNow });
                        nMessage = 0;
                    }
                }));
            }
            catch (Exception ex)
            {
                // Failures are only written to the debug output; the method returns true on every
                // path.
                System.Diagnostics.Debug.WriteLine(Environment.NewLine + ex.Message);
            }

            return true;


        }
                       
        /// <summary>
        /// Queues a small, centered, grey notice on the UI thread so it can be called from any
        /// thread. The try only covers queuing the work, not errors raised later inside the
        /// delegate, and the method always returns true.
        /// </summary>
        public bool AppendEventNoti(string msg)
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
                {
                    message = new TextBox();
                    ControlTemplate templateobj = this.Resources["TextBoxBaseControlTemplate"] as ControlTemplate;

                    message.Text = msg;
                    message.Background = (SolidColorBrush)(new BrushConverter().ConvertFrom("#FF2A2B2D"));
                    message.Foreground = (SolidColorBrush)(new BrushConverter().ConvertFrom("#FF8A8B8D"));
                    message.IsReadOnly = true;
                    message.BorderThickness = new Thickness(0);
                    message.Margin = new Thickness(30, 5, 30, 5);
                    message.Padding = new Thickness(5, 3, 5, 3);
                    message.HorizontalAlignment = HorizontalAlignment.Center;
                    message.TextWrapping = TextWrapping.Wrap;
                    message.MinWidth = 10;
                    message.FontFamily = new System.Windows.Media.FontFamily("Tahoma");
                    message.FontSize = 10;
                    message.Template = templateobj;
                    splMSGDisplay.Children.Add(message);

                    //update scroll
                    if (scrollView.Visibility == System.Windows.Visibility.Visible)
                    {
                        scrollView.ScrollToBottom();
                    }        

                }));
            }
            catch (Exception)
            {
            }

            return true;      
        }

        private void AcceptVoiceControl_OnClosed(object sender, AcceptVoiceEventArgs e)
        {

            // Closing an accept control only changes the buttons if the user ended up in a talk
            // session.
            if (App.isTalk)
            {
                CallButtonUpdate(true);
            }

        }

        private void btnVoice_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void btnHangup_Click(object sender, RoutedEventArgs e)
        {

            if (App.isTalk)
            {
                // Asks a Yes/No question; only Yes ends the voice session through
                // App.Talk_Close(2) and brings back the voice button.
                if (MessageBox.Show("คุณกำลังอยู่ในห้องสนทนา คุณต้องการจะออกจากห้องสนทนาหรือไม่", "VOICE CHAT", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    App.Talk_Close(2);
                    CallButtonUpdate(false);
                }
            }

        }

        /// <summary>
        /// Exactly one of the voice and hang-up buttons is visible after each call.
        /// </summary>
        public void CallButtonUpdate(bool called)
        {
            if (called)
            {
                this.btnVoice.Visibility = System.Windows.Visibility.Collapsed;
                this.btnHangup.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.btnVoice.Visibility = System.Windows.Visibility.Visible;
                this.btnHangup.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void btnAddPeople_Click(object sender, RoutedEventArgs e)
        {
            // Opens the menu to the left of the clicked button with fixed offsets; the voice
            // invite entry is enabled only while a talk session is active.
            mMenu.Visibility = Visibility.Visible;
            mMenu.PlacementTarget = sender as Button;
            mMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Left;
            mMenu.HorizontalOffset = 130;
            mMenu.VerticalOffset = 25;

            mMenu.IsOpen = true;

            if (App.isTalk)
            {
                menuVoiceInvite.IsEnabled = true;
            }
            else
            {
                menuVoiceInvite.IsEnabled = false;
            }

            
            
        }

        private void MenuItemvoiceinvite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (App.isTalk)
                {
                    // The list returned by App.getChannel_ClientList replaces the empty list
                    // created on the line before.
                    List<Client> clients = new List<Client>();
                    clients = App.getChannel_ClientList();

                    for (int i = 0; i < clients.Count; i++)
                    {
                        string ClientName = clients[i].ClientName;
                    }

                    System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                    string JsonClient = serializer.Serialize(clients);

                    // The invitation is built by string concatenation: inviter id and the ts3
                    // client, channel, host and port values under "TS3", followed by the
                    // serialized channel clients under "Member". Receivers recognise it in
                    // AppendReceiveMsg by its leading characters, so this field order has to stay
                    // first.
                    string data = "{\"TS3\":{\"Inviter\":\"" + GlobalClass.PFUserID + "\",\"ClientID\":\"" + App.ts3.ClientID + "\",\"ChannelID\":\"" + App.ts3.ChannelID + "\",\"Host\":\"" + App.ts3.TS3_HOST + "\",\"Port\":\"" + App.ts3.TS3_PORT + "\"},\"Member\":" + JsonClient + "}";
                    // Sent as an ordinary room message; any failure, including an inactive talk
                    // state lower down, is shown in a message box.
                    room.PublicMessage(data);
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "VOICE CHAT", MessageBoxButton.OK, MessageBoxImage.Exclamation); }
        }

        private void MenuItemgroupinvite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Modal and owned by this window; it gets the room so invitations go to this
                // group, and its errors are ignored.
                wGroupInvite groupinvite = new wGroupInvite(room);
                groupinvite.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                groupinvite.Owner = this;
                groupinvite.ShowDialog();
            }
            catch(Exception)
            {
              
            }
        }

        private void btnAddPeople_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Right-clicking the add button hides the menu again.
            mMenu.Visibility = Visibility.Collapsed;
        }

        private void menuRemoveGroup_Click(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("Leave Group Button Click");

            // Set before the group is removed so a worker still retrying a send returns at its
            // next failure instead of rejoining the room.
            closed = true;
            wMessenger.RemoveGroup(room);
            this.Close();
        }

        // List member click event
        private void btnShowMember_Click(object sender, RoutedEventArgs e)
        {
            string path;
            // Toggles the member area. When it is visible, the panel and the loading frame are
            // hidden. Otherwise only the loading frame is shown, the panel stays collapsed, and
            // wMessenger is asked to query this room's members by its bare JID.
            if (MemberDisplayLayout.Visibility == System.Windows.Visibility.Visible)
            {
                frmLoad.Visibility = System.Windows.Visibility.Collapsed;
                this.MemberDisplayLayout.Visibility = System.Windows.Visibility.Collapsed;
                // Icon paths are built from GetCYBEVIAPath plus a fixed theme folder, so the image
                // only loads if that folder exists under the returned path.
                path = (GlobalClass.GetCYBEVIAPath() + @"launcher\IM\theme\default\images\btn_member_close.png");
                btnShowMemberImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
                
            }
            else
            {
                frmLoad.Visibility = System.Windows.Visibility.Visible;
                this.MemberDisplayLayout.Visibility = System.Windows.Visibility.Collapsed;
                path = (GlobalClass.GetCYBEVIAPath() + @"launcher\IM\theme\default\images\btn_member_open.png");
                btnShowMemberImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
                wMessenger.QueryContactForCurrentRoom(room, room.RoomAndNick.Bare);   
            }
            
        }
    }
}
