using System;
using System.Windows;
using System.Windows.Controls;

namespace LanlaRel.IM
{
    /// <summary>A voice invitation: Accept joins the inviter's TS3 channel, either button removes it.</summary>
    public partial class ucAcceptVoice : UserControl
    {
        readonly string host, port, channelID;
        readonly int voiceType;
        public event OnUserControlClosedHandler OnClosed;

        public ucAcceptVoice(string inviter, string host, string port, string clientID, string channelID, int voiceType)
        {
            InitializeComponent();
            this.host = host; this.port = port; this.channelID = channelID; this.voiceType = voiceType;
            txtInviter.Text = "Voice chat from " + inviter;
        }

        void Close(bool accepted)
        {
            Panel p = Parent as Panel;
            if (p != null) p.Children.Remove(this);
            if (OnClosed != null) OnClosed(this, new AcceptVoiceEventArgs(accepted));
        }

        void btnAccept_Click(object sender, RoutedEventArgs e)
        {
            uint tsPort = Convert.ToUInt32(port);
            ulong channel = Convert.ToUInt64(channelID);
            // Opens off the UI thread and then applies the chosen talk mode, as the inviter's path does;
            // closes on the UI thread once the call is joined, so OnClosed sees App.isTalk.
            System.Threading.Tasks.Task.Run(() =>
            {
                App.Talk_OpenAccept(host, tsPort, GlobalClass.PFUserNo.ToString(), channel, voiceType);
                if (GlobalClass.GetConfig("pttchecked", "false", false) == "true") App.wait2Push(); else App.wait2Talk();
                Dispatcher.BeginInvoke(new Action(() => Close(true)));
            });
        }

        void btnDeny_Click(object sender, RoutedEventArgs e) { Close(false); }
    }
}
