/*
 * Lists voice servers, joins the one picked on a background worker, and then sends an invite
 * carrying the joined client and channel IDs with the host and port. The constructor taking a
 * wChatWindow sets voice_type to 1 and later sends the invite as a jabber message to that window's
 * MailID. The one taking a wChatGroup sets 2 and posts the invite to the group's room. voice_type
 * is static, so the window built most recently decides the value passed to Talk_Open and
 * Talk_Close. The selection handler stores Host and Port, which the worker and its completion
 * handler then read.
 */
using IxneLor.WS_GG_Launcher;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for wVoiceSelectServer.xaml
    /// </summary>
    public partial class wVoiceSelectServer : Window
    {
        /// <summary>
        /// Only one of parrent and group_parrent is set, depending on the constructor;
        /// RunWorkerCompleted tests group_parrent for null to choose where the invite goes.
        /// </summary>
        private wChatWindow parrent;
        private wChatGroup group_parrent;
        private static int voice_type = 0;

        private string Host;
        private uint Port;

        public wVoiceSelectServer(wChatWindow parrent)
        {
            this.parrent = parrent;
            voice_type = 1;
            InitializeComponent();

            Random rand = new Random();
            // Each entry gets a random count against a capacity of 3000, so the load shown comes
            // from Random, e.g. a count of 1500 shows 50 percent.
            svServer.Items.Add(new VoiceSever("SERVER 1", rand.Next(0, 3000), 3000, "203.0.113.1", 9987));
            svServer.Items.Add(new VoiceSever("SERVER 2", rand.Next(0, 3000), 3000, "203.0.113.2", 9987));
        }

        public wVoiceSelectServer(wChatGroup parrent)
        {
            this.group_parrent = parrent;
            voice_type = 2;
            InitializeComponent();

            Random rand = new Random();

            // The appended timestamp makes the URL differ on each call, to the second.
            String ts3serverlist_url = "http://launcher.example/IM_ON_OFF/ServerList.txt" + "?" + DateTime.Now.ToString("ddMMyyyyHHmmss");

            try
            {
                WebRequest req = WebRequest.Create(ts3serverlist_url);
                // Timeout is in milliseconds. GetResponse blocks the constructor; a timeout, an
                // HTTP error or text that JObject.Parse rejects is only logged below.
                req.Timeout = 20000; //20sec.
                req.UseDefaultCredentials = true;
                req.Proxy.Credentials = req.Credentials;
                WebResponse resp = req.GetResponse();
                StreamReader sr = new StreamReader(resp.GetResponseStream());
                String jsonText = sr.ReadToEnd();
                sr.Close();
                resp.Close();
                JObject httpObj = JObject.Parse(jsonText);
            }
            catch (Exception ex)
            {
                Console.WriteLine(" ServerList Error : " + ex.Message);
            }

            //---------------------------------------------------------------------------
            //      frist load with default server (hard code)
            //---------------------------------------------------------------------------
            svServer.Items.Add(new VoiceSever("SERVER 1", rand.Next(0, 3000), 3000, "203.0.113.1", 9987));
            svServer.Items.Add(new VoiceSever("SERVER 2", rand.Next(0, 3000), 3000, "203.0.113.2", 9987));
        }

        private void svServer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // If the event fires with nothing selected, the cast yields null and reading
                // ServerIPAddress throws into the catch below, which only logs.
                VoiceSever voiceServer = (VoiceSever)svServer.SelectedItem;
                Host = voiceServer.ServerIPAddress;
                Port = (uint)voiceServer.ServerPort;

                // Host and Port are fields shared with DoWork and RunWorkerCompleted, so the list
                // takes no further selection while this worker runs.
                BackgroundWorker bgworker = new BackgroundWorker();
                bgworker.DoWork += new DoWorkEventHandler(bgworker_DoWork);
                bgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgworker_RunWorkerCompleted);
                // RunWorkerAsync returns at once and DoWork runs on a thread-pool thread;
                // RunWorkerCompleted is raised through the synchronization context captured here,
                // which is the UI thread's.
                bgworker.RunWorkerAsync();
                svServer.IsEnabled = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(" svServer_SelectionChanged Error : " + ex.Message);
            }
        }

        private void bgworker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // App.isTalk chooses between joining and offering to leave the current room.
                // Answering No to the prompt leaves e.Cancel false, so RunWorkerCompleted still
                // sends an invite with the session that is already open.
                if (!App.isTalk)//ยังไม่ได้เข้าห้องสนทนา
                {
                    // Talk_Open gets the host, the port, the user number as text, 0 and
                    // voice_type. The loop after it blocks this worker thread until ChannelID
                    // holds a value other than 0 or 1.
                    App.Talk_Open(Host, Port, GlobalClass.PFUserNo.ToString(), 0, voice_type);
                    while (App.ts3.ChannelID == 0 || App.ts3.ChannelID == 1)
                    {
                        //wait
                    }
                    // The "pttchecked" setting, read with the default "false", picks push-to-talk
                    // (wait2Push) or voice activation (wait2Talk) for the new session.
                    if (GlobalClass.GetConfig("pttchecked", "false", false) == "true")
                    {
                        App.wait2Push();
                    }
                    else
                    {
                        App.wait2Talk();
                    }
                }
                else if (MessageBox.Show("คุณกำลังอยู่ในห้องสนทนา คุณต้องการจะออกจากห้องสนทนาเดิมหรือไม่", "VOICE CHAT", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    try
                    {
                        try
                        {
                            App.Talk_Close(voice_type);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    finally
                    {
                        // This sits in finally, so it runs even when Talk_Close throws. Closing is
                        // marshalled to the UI thread through Dispatcher.Invoke because DoWork
                        // runs off it.
                        e.Cancel = true;
                        this.Dispatcher.Invoke(new Action(delegate
                        {
                            DialogResult = false;
                            this.Close();
                        }));
                    } 
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("bgworker_DoWork Error : " + ex.Message);
            }
        }

        private void bgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // DoWork cancels when the user left the current room instead; a window already
                // closed (X during the join) takes no DialogResult.
                if (e.Cancelled || !IsVisible) return;
                if (this.group_parrent != null)
                {
                    // The invite is a JSON object under "TS3" with Inviter, ClientID, ChannelID,
                    // Host and Port all written as strings; the chat-window branch sends the same
                    // text as a message body.
                    this.group_parrent.room.PublicMessage("{\"TS3\":{\"Inviter\":\"" + GlobalClass.PFUserID + "\",\"ClientID\":\"" + App.ts3.ClientID + "\",\"ChannelID\":\"" + App.ts3.ChannelID + "\",\"Host\":\"" + Host + "\",\"Port\":\"" + Port + "\"}}");
                }
                else
                {
                    System.Windows.Threading.Dispatcher chatDispatcher = parrent.Dispatcher;
                    // The jabber message is built and written on the chat window's dispatcher, and
                    // Invoke waits for that to finish before this dialog closes.
                    chatDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
                    {
                        System.Console.WriteLine("Begin send invite");
                        jabber.protocol.client.Message msg = new jabber.protocol.client.Message(parrent.jabberClient.Document);
                        System.Console.WriteLine("Set mail id");
                        msg.To = parrent.MailID;
                        System.Console.WriteLine("Set body");
                        msg.Body = "{\"TS3\":{\"Inviter\":\"" + GlobalClass.PFUserID + "\",\"ClientID\":\"" + App.ts3.ClientID + "\",\"ChannelID\":\"" + App.ts3.ChannelID + "\",\"Host\":\"" + Host + "\",\"Port\":\"" + Port + "\"}}";
                        System.Console.WriteLine("Begin write reply");
                        parrent.jabberClient.Write(msg);
                        System.Console.WriteLine("Send Invite : {0}", msg.Body);
                    }));
                }

                // True is set only after the invite was handed off; any exception above falls to
                // the catch, which closes with false.
                DialogResult = true;
                Close();
            }
            catch(Exception ex)
            {
                Console.WriteLine(" bgworker_RunWorkerCompleted Error : " + ex.Message);
                DialogResult = false;
                this.Close();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Header_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                DragMove();
        }
    }

    /// <summary>
    /// Row model for the server list: the constructor turns a count and a capacity into a whole
    /// percent and a colour brush, kept with the name, host and port.
    /// </summary>
    internal class VoiceSever
    {
        public int ServerPercent { get; set; }
        public Brush ServerPercentColor { get; set; }
        public String ServerNameWithCapacity { get; set; }
        public String ServerIPAddress { get; set; }
        public int ServerPort { get; set; }

        public VoiceSever(String ServerName, int count, int capacity, String ServerIPAddress, int ServerPort)
        {
            // Integer division truncates: a count of 2999 out of 3000 gives 299900 / 3000 = 99. A
            // capacity of 0 throws DivideByZeroException.
            int Percent = (count * 100) / capacity;
            ServerPercent = Percent;
            ServerPercentColor = getColor(Percent);
            ServerNameWithCapacity = ServerName;
            this.ServerIPAddress = ServerIPAddress;
            this.ServerPort = ServerPort;
        }

        private Brush getColor(int percent)
        {
            BrushConverter bc = new BrushConverter();
            if (percent < 40) //0-39
                return (Brush)bc.ConvertFromString("#FF00CA03");
            else if (percent < 80) //40-79
                return (Brush)bc.ConvertFromString("#FFFFE600");
            else //80+
                return (Brush)bc.ConvertFromString("#FFFF0000");
        }
    }
}
