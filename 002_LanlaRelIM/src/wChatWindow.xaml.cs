/*
 * One-on-one chat window that works with wMessenger. wMessenger creates it, passes in received
 * message bodies, and subtracts from its unread counts when the window reports activation.
 * Incoming bodies are either shown as left-aligned bubbles or, when they hold a TS3 invitation,
 * turned into a ucAcceptVoice prompt. Typed lines go out over the shared jabber client, are logged
 * to the web service, and are shown right-aligned. The voice and hang-up buttons swap visibility
 * to follow the call state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using jabber;
using jabber.client;
using Newtonsoft.Json.Linq;

namespace LanlaRel.IM
{
    /// <summary>One-on-one chat with MailID over the messenger's jabber client.</summary>
    public partial class wChatWindow : Window
    {
        public JabberClient jabberClient;
        public JID MailID;
        /// <summary>
        /// Counts messages received since the window was last activated.
        /// </summary>
        int nMessage = 0;
        public event OnWindowOpenedHandler OnWindowOpened;

        public wChatWindow(JabberClient client, JID mailID)
        {
            InitializeComponent();
            jabberClient = client;
            MailID = mailID;
            // The title is the user part of the JID, which is the friend's user number.
            Title = mailID.User;
        }

        void Window_Activated(object sender, EventArgs e)
        {
            // Activation reports every message received so far as read, so MessageCount and
            // ReadMessageCount are equal. The counter is then reset, and the next activation
            // reports only messages that arrived in between.
            if (OnWindowOpened != null) OnWindowOpened(this, new ChatWindowEventArgs(MailID.Bare, nMessage) { ReadMessageCount = nMessage, ReadDate = DateTime.UtcNow });
            nMessage = 0;
        }

        void Add(string text, HorizontalAlignment side)
        {
            // Each line is a new bubble: right-aligned for our own lines, left-aligned for
            // received ones. The view then scrolls so the newest line is visible.
            splMSGDisplay.Children.Add(new ucChatBubble(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap }) { HorizontalAlignment = side });
            scrollView.ScrollToBottom();
        }

        /// <summary>A body holding a TS3 object is a voice invitation; anything else is a chat line.</summary>
        public void AppendReceiveMsg(string body)
        {
            // The counter is increased before parsing, so voice invitations count as unread too.
            nMessage++;
            try
            {
                // The substring test avoids parsing ordinary chat text as JSON. A body that
                // mentions "Inviter" but is not valid JSON, or whose TS3 value is not an object,
                // throws; the empty catch then lets it show as plain text. A JSON body with no TS3
                // key yields null and also shows as text.
                JObject ts3 = body.Contains("Inviter") ? (JObject)JObject.Parse(body)["TS3"] : null;
                if (ts3 != null)
                {
                    // The clientID value is passed through to the prompt, and voice type 1 is used
                    // for one-on-one invitations.
                    ucAcceptVoice accept = new ucAcceptVoice((string)ts3["Inviter"], (string)ts3["Host"], (string)ts3["Port"], (string)ts3["ClientID"], (string)ts3["ChannelID"], 1);
                    // Once the prompt closes, by either button, the call buttons are set from
                    // App.isTalk rather than from which button was pressed.
                    accept.OnClosed += (s, e) => CallButtonUpdate(App.isTalk);
                    splMSGDisplay.Children.Add(accept);
                    // Returning here keeps the invitation's JSON out of the chat view.
                    return;
                }
            }
            catch { }
            Add(body, HorizontalAlignment.Left);
        }

        void InputTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key sends, and whitespace-only input is ignored. The text actually
            // sent is not trimmed.
            if (e.Key != Key.Return || InputTextBox.Text.Trim() == "") return;
            // The message is written to the stream before logging, so a failed log call never
            // stops the chat line from being sent.
            jabberClient.Write(new jabber.protocol.client.Message(jabberClient.Document) { To = MailID, Type = jabber.protocol.client.MessageType.chat, Body = InputTextBox.Text });
            WS_GG_Launcher.WS_GG_LauncherClient ws = null;
            // Chat type 1 is logged for one-on-one text. On failure the client is aborted, because
            // a faulted WCF channel cannot be closed normally.
            try { ws = new WS_GG_Launcher.WS_GG_LauncherClient(); ws.ws_insert_GGIM_TextChat_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, 1, InputTextBox.Text); ws.Close(); }
            catch (Exception ex) { if (ws != null) ws.Abort(); Console.WriteLine("TextChat log : " + ex.Message); }
            Add(InputTextBox.Text, HorizontalAlignment.Right);
            InputTextBox.Clear();
            e.Handled = true;
        }

        void btnVoice_Click(object sender, RoutedEventArgs e)
        {
            wVoiceSelectServer server = new wVoiceSelectServer(this) { Owner = this };
            // The buttons switch to hang-up only when the server dialog returns true; a cancelled
            // dialog leaves them as they are.
            if (server.ShowDialog() == true) CallButtonUpdate(true);
        }

        void btnHangup_Click(object sender, RoutedEventArgs e)
        {
            // Talk_Close runs only if a call is open, but the buttons are reset in either case.
            if (App.isTalk) App.Talk_Close(1);
            CallButtonUpdate(false);
        }

        void CallButtonUpdate(bool called)
        {
            btnVoice.Visibility = called ? Visibility.Collapsed : Visibility.Visible;
            btnHangup.Visibility = called ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
