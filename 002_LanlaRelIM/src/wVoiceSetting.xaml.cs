/*
 * A settings window for the voice client's devices and talk mode, working on the shared App.ts3
 * session and on values passed through GlobalClass.GetConfig. On load it restores the push-to-talk
 * or voice-activation choice and the hot key, creates and initialises App.ts3 if there is none,
 * opens the default playback and capture devices, and sets the volume slider. The mute buttons
 * toggle device mute and swap their icons. The radio buttons pass "pttchecked" to GetConfig and
 * switch App between wait2Push and wait2Talk. TS3_isConnect records whether a session was
 * connected at load, and closing the window calls Talk_Close(1) when it was not.
 */
namespace LanlaRel.IM
{
    using IxneLor.WS_GG_Launcher;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Voxer.TS3ClientLib;

    public partial class wVoiceSetting : Window
    {
        /// <summary>
        /// This stays false when App.ts3 is created during load; otherwise it copies
        /// App.ts3.TS3_isConnect at that moment, and Window_Closed acts on it.
        /// </summary>
        private bool TS3_isConnect = false;
        private bool MicphoneIsMute = false;
        private bool SpeakerIsMute = false;

        public wVoiceSetting()
        {
            this.InitializeComponent();
        }

        #region "Button Click"
        protected void pnlHeader_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A single left click drags the window by its header, and a double click toggles
            // between maximized and normal.
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 1)
            {
                this.DragMove();
            }
            else if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2)
            {
                if (WindowState == WindowState.Normal)
                {
                    WindowState = WindowState.Maximized;
                }
                else
                {
                    WindowState = WindowState.Normal;
                }
            }
        }

        protected void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        protected void TabVoice_Loaded(object sender, RoutedEventArgs e)
        {
            #region "nit hot key and razio button attribute"
            // A saved value of "true", or no saved value, checks push-to-talk and shows the saved
            // hot key; any other text picks voice activation. Setting IsChecked raises that
            // radio's Checked handler when the state changes, so loading can also run wait2Push or
            // wait2Talk.
            String check_ptt = GlobalClass.GetConfig("pttchecked", "true", false);
            String strhotkey;
            if (check_ptt == "true")
            {
                rdoPushToTalk.IsChecked = true;
                try
                {
                    strhotkey = GlobalClass.GetConfig("vhotkey", "", false);
                    btnHotKey.Content = strhotkey;
                }
                catch{}
            }
            else
            {
                rdoVoiceActivationDetection.IsChecked = true;
            }
            #endregion
            #region "init value and set default"
            if (App.ts3 == null)
            {
                // With no session, a new ts3_interface is initialised against a fixed host and
                // port, and a server connection handler is written into
                // App.serverConnectionHandlerID, which every device call below uses.
                App.ts3 = new ts3_interface();
                App.ts3.Lib_Init("203.0.113.3", 9987);
                App.ts3.Server_New_ServerConnection(out App.serverConnectionHandlerID);
                TS3_isConnect = false;
            }
            else
            {
                this.TS3_isConnect = App.ts3.TS3_isConnect;
            }

            ts3client.CapturDevice captureDevice;
            ts3client.PlayBackDevice playbackDevice;

            try
            {
                // Failures here are ignored so that device setup still runs.
                if (rdoVoiceActivationDetection.IsChecked == true) { App.wait2Talk(); }
            }
            catch{}

            // The default device names are read before the devices are opened. Each open below has
            // its own try, so a failed playback open does not stop the capture open.
            captureDevice = App.ts3.Device_Capture_Default_Get();
            playbackDevice = App.ts3.Device_Playback_Default_Get();
            tbxDefaultMichophone.Text = captureDevice.deviceName;
            tbxDefaultSpeaker.Text = playbackDevice.deviceName;

            try
            {
                App.ts3.Device_Playback_Default_Open(App.serverConnectionHandlerID);
            }
            catch(Exception ex)
            {

            }

            try
            {
                App.ts3.Device_Capture_Default_Open(App.serverConnectionHandlerID);
            }
            catch (Exception ex)
            {
                // Only an exception with exactly this message shows a box; any other capture error
                // is dropped.
                if (ex.Message == "Error opening capture device: 2321")
                {
                    MessageBox.Show("Cannot detect Recording divice");
                }
            }

            //Slider
            float volumeget = App.ts3.Device_Playback_Volume_Get(App.serverConnectionHandlerID);
            // GetConfig gets the device's current playback volume, formatted to two decimals, as
            // its default, e.g. 0.5 becomes "0.50", and the returned text is parsed back to a
            // float.
            float init_volume = float.Parse(GlobalClass.GetConfig("MICHOPHINE_VOLUME", volumeget.ToString("0.00"), false));
            // The slider shows the saved volume, or the device's playback volume when none is
            // saved. A changed Value raises valSpeaker_ValueChanged, which sets the device volume
            // again and hands it to GetConfig.
            this.valSpeaker.Value = init_volume;
            #endregion
        }

        #region "set mic and speaker"
        private void btnMicphone_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The flag is flipped before the call, so the mute state sent and the icon chosen
            // agree, e.g. the first click sends true and shows microphone-xxl_off.png.
            MicphoneIsMute = !MicphoneIsMute;
            uint ui32Error = App.ts3.Device_Capture_Volume_Mute(App.serverConnectionHandlerID, MicphoneIsMute);
            String imgfile = MicphoneIsMute ? "_off" : "";
            this.btnMicphone.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(String.Format("/theme/default/images/microphone-xxl{0}.png", imgfile), UriKind.Relative));
        }

        private void tbxDefaultMichophone_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the Windows sound control panel applet through control.exe; the speaker box
            // uses the same applet with a different last argument.
            System.Diagnostics.Process.Start("control", "mmsys.cpl,,1");
        }

        protected void btnDetectDeviceMichophone_Click(object sender, RoutedEventArgs e)
        {             
            uint ui32Error = App.ts3.Device_Capture_Default_Open(App.serverConnectionHandlerID);
        }

        private void btnDetectDeviceSpeaker_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                
                try
                {
                    uint ui32Error = App.ts3.Device_Playback_Default_Open(App.serverConnectionHandlerID);
                    // Both devices are reopened in one try, so a playback failure skips the
                    // capture open; the finally hides the button either way.
                    ui32Error = App.ts3.Device_Capture_Default_Open(App.serverConnectionHandlerID);
                }
                catch
                {

                }
            }
            finally
            {
                btnDetectDeviceSpeaker.Visibility = Visibility.Hidden;
            }
        }

        private void tbxDefaultSpeaker_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("control", "mmsys.cpl,,0");
        }

        private void btnSpeaker_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SpeakerIsMute = !SpeakerIsMute;
            uint ui32Error = App.ts3.Device_Playback_Volume_Mute(App.serverConnectionHandlerID, SpeakerIsMute);
            String imgfile = SpeakerIsMute ? "_off" : "";
            this.btnSpeaker.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(String.Format("/theme/default/images/speaker-xxl{0}.png", imgfile), UriKind.Relative));
        }
        #endregion

        private void valSpeaker_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is cast to float and set as the playback volume, and the same
            // value, formatted to two decimals, goes to GetConfig under the key read at load.
            float volume = (float)e.NewValue;

            uint ui32Error = App.ts3.Device_Playback_Volume_Set(App.serverConnectionHandlerID, volume);
            String speaker_volume = GlobalClass.GetConfig("MICHOPHINE_VOLUME", e.NewValue.ToString("0.00"), true);
        }

        private void rdoPushToTalk_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Choosing push-to-talk enables hot-key capture, shows the saved hot key, passes
                // "pttchecked" with "true" to GetConfig and calls wait2Push. Errors are ignored,
                // and the speaker detect button is shown again either way.
                btnHotKey.IsEnabled = true;
                String strhotkey = GlobalClass.GetConfig("vhotkey", "", false);
                btnHotKey.Content = strhotkey;
                String set_pttchecked = GlobalClass.GetConfig("pttchecked", "true", true);
                App.wait2Push();
            }
            catch
            {

            }
            finally
            {
                btnDetectDeviceSpeaker.Visibility = Visibility.Visible;
            }            
        }

        private void rdoPushToTalk_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                btnHotKey.IsEnabled = false;
                // This only disables the hot-key button and passes "false"; wait2Talk is called
                // from rdoVoiceActivationDetection_Checked instead.
                String set_pttchecked = GlobalClass.GetConfig("pttchecked", "false", true);
            }
            catch
            {

            }
            finally
            {
                btnDetectDeviceSpeaker.Visibility = Visibility.Visible;
            }                
        }

        private void rdoVoiceActivationDetection_Checked(object sender, RoutedEventArgs e)
        {
            App.wait2Talk();
        }

        private void rdoVoiceActivationDetection_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void btnHotKey_Click(object sender, RoutedEventArgs e)
        {
            wKeyCapture KeyCap = new wKeyCapture();
            KeyCap.ShowInTaskbar = false;
            KeyCap.Topmost = true;
            // ShowDialog blocks until the key-capture window closes, so the button then shows
            // whatever GetConfig returns for "vhotkey" after that window ran.
            KeyCap.ShowDialog();
            String strHotKey = GlobalClass.GetConfig("vhotkey", "", false);
            btnHotKey.Content = strHotKey;
            #region "Collect Hotkey cybevia stat to server"
            WS_GG_LauncherClient ws = null;
            try
            {
                ws = new WS_GG_LauncherClient();
                // The hot key is reported through the web service with the user number, machine ID
                // and client IP. On failure the client is aborted instead of closed, and the error
                // goes only to debug output.
                ws.ws_insert_GGIM_HotKey_Setting_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, strHotKey);
                ws.Close();
            }
            catch (Exception ex)
            {
                if (ws != null) ws.Abort();
                System.Diagnostics.Debug.WriteLine("Insert Hotkey stat error : " + ex.Message);
            }
            #endregion
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Talk_Close is called with type 1 only when no connected session existed when the
            // window loaded.
            if (TS3_isConnect == false)
            {
                App.Talk_Close(1);
            }

            System.GC.SuppressFinalize(this);
            System.GC.Collect();
        }
    }
}
