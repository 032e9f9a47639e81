/*
 * ts3_interface wraps the native ts3client voice library in one object: Lib_Init registers this
 * object's callback methods and initializes the library, Server_New_ServerConnection yields a
 * handler id, and that id is passed to Server_Connect and to the channel, device and volume
 * methods. The library reports events through the callbacks, which write the public flags and ids
 * that callers poll and that Channel_Create and Server_Disconnect read. Most library failures are
 * thrown as ts3_exceptions, while repeated or out-of-state calls return an ERROR_code value
 * instead. Channel and Client carry the id-name pairs the list methods return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Threading;
using Voxer.TS3ClientLib;
using System.IO.IsolatedStorage;
using System.Windows;

namespace LanlaRel.IM
{
    /// <summary>
    /// The fields near the end hold state shared by the public methods and the library callbacks,
    /// so both sides must agree on who sets and clears each flag.
    /// </summary>
    public class ts3_interface
    {
        /// <summary>
        /// Sent as the final argument of ts3client_startConnection on every Server_Connect.
        /// </summary>
        public const string TS3_PASSWORD = "<ts3-server-password>";

        /// <summary>
        /// Overwritten by each Lib_Init call and used by Server_Connect whenever its own host
        /// argument is null.
        /// </summary>
        public string TS3_HOST = "203.0.113.10";
        /// <summary>
        /// Overwritten by each Lib_Init call and used by Server_Connect whenever its own port
        /// argument is 0.
        /// </summary>
        public uint TS3_PORT = 9987;

        /// <summary>
        /// The host and port are stored before the init check, so a second call still redirects
        /// later Server_Connect calls even though it returns ERROR_already_initialized. The first
        /// successful call returns 0. If initClientLib fails it throws and leaves TS3_isInit false,
        /// so a later call tries again.
        /// </summary>
        public uint Lib_Init(string ServerIP = "203.0.113.10", uint ServerPort = 9987)
        {
            TS3_HOST = ServerIP;
            TS3_PORT = ServerPort;

            if (!TS3_isInit)
            {
                // The callback structs live in instance fields rather than locals, so the
                // delegates inside them stay referenced for as long as this object does and the
                // garbage collector cannot reclaim them while native code may call them.
                cbs = new client_callback_struct();
                cbs_rare = new client_callbackrare_struct();

                // Each delegate binds a method of this instance, so every library event updates
                // this object's flags and ids.
                cbs.onConnectStatusChangeEvent_delegate = new onConnectStatusChangeEvent_type(this.onConnectStatusChangeEvent);
                cbs.onServerProtocolVersionEvent_delegate = new onServerProtocolVersionEvent_type(this.onServerProtocolVersionEvent);
                cbs.onNewChannelEvent_delegate = new onNewChannelEvent_type(this.onNewChannelEvent);
                cbs.onNewChannelCreatedEvent_delegate = new onNewChannelCreatedEvent_type(this.onNewChannelCreatedEvent);
                cbs.onDelChannelEvent_delegate = new onDelChannelEvent_type(this.onDelChannelEvent);
                cbs.onClientMoveEvent_delegate = new onClientMoveEvent_type(this.onClientMoveEvent);
                cbs.onClientMoveSubscriptionEvent_delegate = new onClientMoveSubscriptionEvent_type(this.onClientMoveSubscriptionEvent);
                cbs.onClientMoveTimeoutEvent_delegate = new onClientMoveTimeoutEvent_type(this.onClientMoveTimeoutEvent);
                cbs.onClientMoveMovedEvent_delegate = new onClientMoveMovedEvent_type(this.onClientMoveMovedEvent);
                cbs.onTalkStatusChangeEvent_delegate = new onTalkStatusChangeEvent_type(this.onTalkStatusChangeEvent);
                cbs.onIgnoredWhisperEvent_delegate = new onIgnoredWhisperEvent_type(this.onIgnoredWhisperEvent);
                cbs.onServerErrorEvent_delegate = new onServerErrorEvent_type(this.onServerErrorEvent);

                // FILE and CONSOLE are combined, so the library logs to both.
                error = ts3client.ts3client_initClientLib(ref cbs, ref cbs_rare, LogTypes.LogType_FILE | LogTypes.LogType_CONSOLE, null, "");

                if (error != (uint)ERROR_code.ERROR_ok) throw new ts3_exceptions(String.Format("Failed to init clientlib: {0}.", error));

                TS3_isInit = true;

                return 0;
            }
            else
            {
                return (uint)ERROR_code.ERROR_already_initialized;
            }
        }

        /// <summary>
        /// Sets TS3_isChannelCreated for any server-side move, without checking which client or
        /// channel is involved.
        /// </summary>
        private void onClientMoveMovedEvent(UInt64 serverConnectionHandlerID, ushort clientID, ulong oldChannelID, ulong newChannelID, int visibility, ushort moverID, string moverName, string moverUniqueIdentifier, string moveMessage)
        {
            TS3_isChannelCreated = true;
        }

        /// <summary>
        /// Only when destroyClientLib reports success does it clear TS3_isInit and return 0; a
        /// library error is logged and returned with TS3_isInit still set. When TS3_isInit is false
        /// it returns ERROR_already_initialized without calling the library.
        /// </summary>
        public uint Lib_Destroy()
        {
            if (TS3_isInit)
            {
                Console.WriteLine("Destroy 1");
                try
                {
                    AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                    error = ts3client.ts3client_destroyClientLib();
                }
                catch (Exception trap)
                {
                    throw trap;
                }

                Console.WriteLine("Destroy 2");

                // A destroy failure is returned as a code rather than thrown, unlike the failure
                // paths of Lib_Init.
                if (error != 0)
                {
                    Console.WriteLine("Destroy 3");
                    Console.WriteLine("Failed to destroy clientlib: {0}", error);
                    Console.WriteLine("Destroy 4");
                    return error;
                }
                else
                {
                    Console.WriteLine("Destroy 5");
                    TS3_isInit = false;
                    Console.WriteLine("Destroy 6");
                    return 0;
                }
            }
            else
            {
                return (uint)ERROR_code.ERROR_already_initialized;
            }
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }

        /// <summary>
        /// The new handler id comes back through the out parameter and is the key every Server_,
        /// Channel_ and Device_ method takes. On error the caller's variable is set to 0 and
        /// ts3_exceptions is thrown.
        /// </summary>
        public uint Server_New_ServerConnection(out ulong serverConnectionHandlerID)
        {
            error = ts3client.ts3client_spawnNewServerConnectionHandler(0, out serverConnectionHandlerID);
            if (error != 0)
            {
                serverConnectionHandlerID = 0;
                throw new ts3_exceptions(String.Format("Error spawning server connection handler: {0}", error));
            }

            return 0;
        }

        /// <summary>
        /// These parameters shadow the fields of the same name. Their defaults, null and 0, stand
        /// for the host and port Lib_Init stored.
        /// </summary>
        public uint Server_Connect(UInt64 serverConnectionHandlerID, String TS3_HOST = null, uint TS3_PORT = 0, String NICK = null)
        {

            // Each connect creates a fresh identity, so the identity field is replaced on every
            // call.
            error = ts3client.ts3client_createIdentity(out identityPtr);

            if (error != 0)
            {
                serverConnectionHandlerID = 0;
                throw new ts3_exceptions(String.Format("Error creating identity: {0}", error));
            }

            // The identity is copied into a managed string, then the native buffer is released.
            identity = Marshal.PtrToStringAnsi(identityPtr);
            ts3client.ts3client_freeMemory(identityPtr);

            IntPtr serverPassword = IntPtr.Zero;

            // For example, after Lib_Init(h, 9000), Server_Connect(id) dials h on port 9000, while
            // Server_Connect(id, null, 1234) keeps h but dials port 1234. NICK has no fallback and
            // is passed on as given, null included.
            error = ts3client.ts3client_startConnection(serverConnectionHandlerID, identity, TS3_HOST ?? this.TS3_HOST, TS3_PORT == 0 ? this.TS3_PORT : TS3_PORT, NICK, serverPassword, "", TS3_PASSWORD);
            // Returning 0 does not set TS3_isConnect. Only onConnectStatusChangeEvent sets it,
            // once the library reports STATUS_CONNECTED, so Server_Disconnect refuses to act until
            // that callback has run.
            if (error != (uint)ERROR_code.ERROR_ok)
            {
                serverConnectionHandlerID = 0;
                // X4 prints at least four hex digits, so a code of 1797 appears as 0x0705.
                throw new ts3_exceptions(String.Format("Error connecting to server: 0x{0:X4}", error));
            }

            return 0;
        }

        /// <summary>
        /// Acts only while TS3_isConnect is set; otherwise it returns ERROR_already_initialized
        /// without touching the handler. A failed stop throws, while a failed handler destroy is
        /// logged and its code returned. TS3_isConnect is not cleared here; it changes when
        /// onConnectStatusChangeEvent reports STATUS_DISCONNECTED.
        /// </summary>
        public uint Server_Disconnect(UInt64 serverConnectionHandlerID)
        {
            if (TS3_isConnect)
            {
                error = (ts3client.ts3client_stopConnection(serverConnectionHandlerID, "leaving"));
                if (error != 0)
                {
                    throw new ts3_exceptions(String.Format("Error stopping connection: {0}", error));
                }
                error = (ts3client.ts3client_destroyServerConnectionHandler(serverConnectionHandlerID));
                if (error != 0)
                {
                    Console.WriteLine("Error destroying clientlib: {0}", error);
                    return error;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return (uint)ERROR_code.ERROR_already_initialized;
            }
        }

        public int Server_GetClientOnline(UInt64 serverConnectionHandlerID)
        {
            int iClientOnline = 0;

            error = ts3client.ts3client_requestServerVariables(serverConnectionHandlerID);

            // Blocks the calling thread for 1.5 seconds as the only wait between requesting the
            // server variables and reading the count. The codes of both calls land in the shared
            // error field, and the method returns whatever count the read produced.
            Thread.Sleep(1500);

            error = ts3client.ts3client_getServerVariableAsInt(serverConnectionHandlerID, VirtualServerProperties.VIRTUALSERVER_CLIENTS_ONLINE, out iClientOnline);

            return iClientOnline;
        }

        /// <summary>
        /// Both flags are reset first. onNewChannelCreatedEvent sets TS3_isNewChannelCreated once
        /// the server confirms the channel, so callers poll that flag after this returns. A library
        /// error on any step throws, as no channel will be confirmed.
        /// </summary>
        public uint Channel_Create(UInt64 serverConnectionHandlerID, int maxClients)
        {
            TS3_isNewChannelCreated = false;
            TS3_isChannelCreated = false;
            // The codes of all eight calls are summed, so one failing step makes res nonzero, but
            // the exception message carries only the total and not which step failed.
            uint res = 0;

            // The name is the last ClientID a move callback stored, followed by the 14-digit UTC
            // timestamp, so two calls for the same client within one second produce the same name.
            res += (ts3client.ts3client_setChannelVariableAsString(serverConnectionHandlerID, 0, ChannelProperties.CHANNEL_NAME, ClientID.ToString() + DateTime.UtcNow.ToString("yyyyMMddHHmmss")));
            res += (ts3client.ts3client_setChannelVariableAsString(serverConnectionHandlerID, 0, ChannelProperties.CHANNEL_PASSWORD, "<channel-password>"));
            res += (ts3client.ts3client_setChannelVariableAsInt(serverConnectionHandlerID, 0, ChannelProperties.CHANNEL_CODEC, (int)SpeexCodec.CODEC_SPEEX_NARROWBAND));
            res += (ts3client.ts3client_setChannelVariableAsInt(serverConnectionHandlerID, 0, ChannelProperties.CHANNEL_CODEC_QUALITY, 7));
            res += (ts3client.ts3client_setChannelVariableAsInt(serverConnectionHandlerID, 0, ChannelProperties.CHANNEL_MAXCLIENTS, maxClients));
            res += (ts3client.ts3client_setChannelVariableAsInt(serverConnectionHandlerID, 0, ChannelProperties.CHANNEL_FLAG_SEMI_PERMANENT, 0));
            res += (ts3client.ts3client_setChannelVariableAsInt(serverConnectionHandlerID, 0, ChannelProperties.CHANNEL_FLAG_DEFAULT, 0));

            // The setters above all target channel id 0, and this call submits them together as
            // one channel under ChannelParentID. Only the new-channel callbacks write that parent
            // value.
            res += (ts3client.ts3client_flushChannelCreation(serverConnectionHandlerID, ChannelParentID));
            if (res != 0)
            {
                throw new ts3_exceptions(String.Format("Error creating channel: {0}", res));
            }

            return 0;
        }

        public uint Channel_Move(UInt64 serverConnectionHandlerID, ushort clientID, UInt64 newChannelID)
        {
            // getClientID writes through ref into clientID, so the client moved is the one the
            // library returns, not the value the caller passed.
            uint result = ts3client.ts3client_getClientID(serverConnectionHandlerID, ref clientID);
            if (result == (int)ERROR_code.ERROR_ok)
            {
                // Uses the same password Channel_Create gives new channels.
                result = ts3client.ts3client_requestClientMove(serverConnectionHandlerID, clientID, newChannelID, "<channel-password>", null);
            }
            
            // Set whether or not the lookup or the move succeeded; if the lookup fails, its code
            // is returned and no move is requested.
            TS3_isChannelCreated = true;
            return result;
        }

        /// <summary>
        /// The library returns a native array of channel ids ended by 0. Each channel's name is
        /// copied into a managed string before its native buffer is freed, and the array itself is
        /// freed after the loop. If the list call fails, an empty list is returned. The method must
        /// be compiled with unsafe code enabled.
        /// </summary>
        unsafe public List<Channel> Channel_GetList(UInt64 serverConnectionHandlerID)
        {
            List<Channel> list = new List<Channel>();

            UInt64* result;
            string ChannelList = String.Empty;

            error = ts3client.ts3client_getChannelList(serverConnectionHandlerID, &result);
            if (error == (int)ERROR_code.ERROR_ok)
            {
                // The loop stops at the first 0 id, which ends the array, so a server with no
                // channels yields an empty list.
                for (int i = 0; result[i] != 0; i++)
                {
                    string name = String.Empty;
                    IntPtr namePtr = IntPtr.Zero;
                    error = ts3client.ts3client_getChannelVariableAsString(serverConnectionHandlerID, result[i], ChannelProperties.CHANNEL_NAME, out namePtr);
                    name = Marshal.PtrToStringAnsi(namePtr);
                    ts3client.ts3client_freeMemory(namePtr);
                    list.Add(new Channel(result[i], name));
                }
                ts3client.ts3client_freeMemory((IntPtr)result);
            }

            return list;
        }

        /// <summary>
        /// Follows the same pattern as Channel_GetList, but the 0-terminated array holds 16-bit
        /// client ids and each name comes from CLIENT_NICKNAME.
        /// </summary>
        unsafe public List<Client> Channel_GetList_Client(ulong serverConnectionHandlerID, ulong channelID)
        {
            List<Client> list = new List<Client>();

            ushort* result;
            string ChannelList = String.Empty;

            error = ts3client.ts3client_getChannelClientList(serverConnectionHandlerID, channelID, &result);
            if (error == (int)ERROR_code.ERROR_ok)
            {
                for (int i = 0; result[i] != 0; i++)
                {
                    string name;
                    IntPtr namePtr = IntPtr.Zero;
                    error = ts3client.ts3client_getClientVariableAsString(serverConnectionHandlerID, result[i], ClientProperties.CLIENT_NICKNAME, out namePtr);
                    name = Marshal.PtrToStringAnsi(namePtr);
                    ts3client.ts3client_freeMemory(namePtr);
                    list.Add(new Client(result[i], name));
                }
                ts3client.ts3client_freeMemory((IntPtr)result);
            }

            return list;
        }

        /// <summary>
        /// While TS3_isUsedSpeaker is set, ERROR_sound_device_in_use is returned without calling
        /// the library. The flag is set only after a successful open, so a thrown failure leaves
        /// the next call free to retry.
        /// </summary>
        public uint Device_Playback_Default_Open(ulong serverConnectionHandlerID)
        {
            if (TS3_isUsedSpeaker == false)
            {
                uint result = ts3client.ts3client_openPlaybackDevice(serverConnectionHandlerID, String.Empty, String.Empty);
                if (result != (uint)ERROR_code.ERROR_ok)
                {
                    throw new ts3_exceptions(String.Format("Error opening playback device: {0}", result));
                }
                TS3_isUsedSpeaker = true;
                return result;
            }
            else
            {
                return (uint)ERROR_code.ERROR_sound_device_in_use;
            }
        }

        /// <summary>
        /// TS3_isUsedSpeaker is cleared only after the library closes the device. A failed close
        /// throws with the flag still set, so Device_Playback_Default_Open keeps refusing.
        /// </summary>
        public uint Device_Playback_Default_Close(ulong serverConnectionHandlerID)
        {
            uint result = ts3client.ts3client_closePlaybackDevice(serverConnectionHandlerID);
            if (result != (uint)ERROR_code.ERROR_ok)
            {
                throw new ts3_exceptions(String.Format("Error close playback device: {0}", result));
            }
            TS3_isUsedSpeaker = false;
            return result;
        }

        /// <summary>
        /// Looks up the default playback mode, then that mode's default device, and copies the
        /// native struct into a managed PlayBackDevice. If either lookup fails, a
        /// default-constructed PlayBackDevice is returned instead.
        /// </summary>
        public ts3client.PlayBackDevice Device_Playback_Default_Get()
        {
            ts3client.PlayBackDevice device = new ts3client.PlayBackDevice();
            IntPtr playback_mode = IntPtr.Zero;

            if (ts3client.ts3client_getDefaultPlayBackMode(out playback_mode) == (int)ERROR_code.ERROR_ok)
            {
                IntPtr playback_device = IntPtr.Zero;
                if (ts3client.ts3client_getDefaultPlaybackDevice(playback_mode, out playback_device) == (int)ERROR_code.ERROR_ok)
                {
                    device = (ts3client.PlayBackDevice)Marshal.PtrToStructure(playback_device, typeof(ts3client.PlayBackDevice));
                }
            }

            return device;
        }

        /// <summary>
        /// Writes 1 to mute and 0 to unmute into this client's own output-muted variable, and
        /// returns the library's code without throwing.
        /// </summary>
        public uint Device_Playback_Volume_Mute(ulong serverConnectionHandlerID, Boolean isMute)
        {
            return ts3client.ts3client_setClientSelfVariableAsInt(serverConnectionHandlerID, ClientProperties.CLIENT_OUTPUT_MUTED, (isMute ? 1 : 0));
        }

        public uint Device_Playback_Volume_Set(ulong serverConnectionHandlerID, float volume)
        {
            // Formatted with two decimals, a "." and no group separators whatever the culture, so
            // 3.456 becomes "3.46".
            return ts3client.ts3client_setPlaybackConfigValue(serverConnectionHandlerID, "volume_modifier", volume.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Only the value is returned. The status code from the library stays in a local, so the
        /// caller cannot tell a failed read from a real value.
        /// </summary>
        public float Device_Playback_Volume_Get(ulong serverConnectionHandlerID)
        {
            float volume = 0;

            uint result = ts3client.ts3client_getPlaybackConfigValueAsFloat(serverConnectionHandlerID, "volume_modifier", out volume);

            return volume;
        }

        public uint Device_Capture_Default_Open(ulong serverConnectionHandlerID)
        {
            // While TS3_isUsedMichophone is set, ERROR_sound_device_in_use is returned without
            // touching the library.
            if (TS3_isUsedMichophone == false)
            {
                uint result = ts3client.ts3client_openCaptureDevice(serverConnectionHandlerID, String.Empty, null);
                if (result != (uint)ERROR_code.ERROR_ok)
                {
                    throw new ts3_exceptions(String.Format("Error opening capture device: {0}", result));
                }
                // Set only after the open succeeds, so a thrown failure leaves the next call free
                // to retry.
                TS3_isUsedMichophone = true;
                return result;
            }
            else
            {
                return (uint)ERROR_code.ERROR_sound_device_in_use;
            }
        }

        /// <summary>
        /// A failed close throws before TS3_isUsedMichophone is cleared, so
        /// Device_Capture_Default_Open keeps returning ERROR_sound_device_in_use.
        /// </summary>
        public uint Device_Capture_Default_Close(ulong serverConnectionHandlerID)
        {
            uint result = ts3client.ts3client_closeCaptureDevice(serverConnectionHandlerID);
            if (result != (uint)ERROR_code.ERROR_ok)
            {
                throw new ts3_exceptions(String.Format("Error close capture device: {0}", result));
            }
            TS3_isUsedMichophone = false;
            return result;
        }

        /// <summary>
        /// Same two-step lookup as Device_Playback_Default_Get, using the capture mode and device;
        /// if either lookup fails, a default-constructed CapturDevice is returned.
        /// </summary>
        public ts3client.CapturDevice Device_Capture_Default_Get()
        {
            ts3client.CapturDevice device = new ts3client.CapturDevice();
            IntPtr capture_mode = IntPtr.Zero;

            if (ts3client.ts3client_getDefaultCaptureMode(out capture_mode) == (int)ERROR_code.ERROR_ok)
            {
                IntPtr capture_device = IntPtr.Zero;
                if (ts3client.ts3client_getDefaultCaptureDevice(capture_mode, out capture_device) == (int)ERROR_code.ERROR_ok)
                {
                    device = (ts3client.CapturDevice)Marshal.PtrToStructure(capture_device, typeof(ts3client.CapturDevice));
                }
            }

            return device;
        }

        /// <summary>
        /// Writes 1 to mute and 0 to unmute into this client's own input-muted variable, and
        /// returns the library's code.
        /// </summary>
        public uint Device_Capture_Volume_Mute(ulong serverConnectionHandlerID, Boolean isMute)
        {
            return ts3client.ts3client_setClientSelfVariableAsInt(serverConnectionHandlerID, ClientProperties.CLIENT_INPUT_MUTED, (isMute ? 1 : 0));
        }

        /// <summary>
        /// Talking is the inverse of CLIENT_INPUT_DEACTIVATED, so shouldTalk true writes 0 and
        /// false writes 1. The change is sent with flushClientSelfUpdates only if the set
        /// succeeded, and neither code reaches the caller.
        /// </summary>
        public void push_to_talk(ulong serverConnectionHandlerID, Boolean shouldTalk)
        {
            uint deactivated = 0;
            if (shouldTalk == true)
                deactivated = 0;
            else
                deactivated = 1;

            uint result;
            result = ts3client.ts3client_setClientSelfVariableAsInt(serverConnectionHandlerID, ClientProperties.CLIENT_INPUT_DEACTIVATED, Convert.ToInt32(deactivated));

            if (result == (UInt32)ERROR_code.ERROR_ok)
            {
                result = ts3client.ts3client_flushClientSelfUpdates(serverConnectionHandlerID, null);
            }
        }

        /// <summary>
        /// Throws if the library rejects the file; otherwise returns ERROR_ok.
        /// </summary>
        public uint play_wave(ulong serverConnectionHandlerID, string FilePath)
        {
            uint result = ts3client.ts3client_playWaveFile(serverConnectionHandlerID, FilePath);
            if (result != (uint)ERROR_code.ERROR_ok)
            {
                throw new ts3_exceptions(String.Format("Error play wave file : {0}", result));
            }

            return result;
        }

        public client_callback_struct cbs;
        public client_callbackrare_struct cbs_rare;

        /// <summary>
        /// Holds the last library status from the methods and from the callbacks alike. Since
        /// callbacks can overwrite it, it only reflects a call when read right after that call.
        /// </summary>
        public uint error = 0;
        public IntPtr identityPtr = IntPtr.Zero;
        /// <summary>
        /// Replaced on every Server_Connect by the newly created identity.
        /// </summary>
        public string identity = String.Empty;

        /// <summary>
        /// Set by a successful Lib_Init and cleared by a successful Lib_Destroy.
        /// </summary>
        public Boolean TS3_isInit = false;
        /// <summary>
        /// Written only by onConnectStatusChangeEvent and read by Server_Disconnect.
        /// </summary>
        public Boolean TS3_isConnect = false;
        /// <summary>
        /// Set by Channel_Move, onNewChannelEvent, onClientMoveEvent and onClientMoveMovedEvent,
        /// and cleared by Channel_Create.
        /// </summary>
        public Boolean TS3_isChannelCreated = false;
        /// <summary>
        /// Set only by onNewChannelCreatedEvent after a successful name read, and cleared by
        /// Channel_Create.
        /// </summary>
        public Boolean TS3_isNewChannelCreated = false;

        /// <summary>
        /// Written by onClientMoveEvent and onClientMoveSubscriptionEvent with the moved client's
        /// id; Channel_Create builds channel names from it.
        /// </summary>
        public ushort ClientID = 0;
        /// <summary>
        /// Holds the id from the latest new-channel or subscription-move callback that read its
        /// name successfully.
        /// </summary>
        public UInt64 ChannelID = 0;
        /// <summary>
        /// Parent of the most recently announced channel; Channel_Create creates new channels under
        /// it.
        /// </summary>
        public UInt64 ChannelParentID = 0;

        /// <summary>
        /// Guard flags that keep the device open methods from opening a device twice.
        /// </summary>
        public Boolean TS3_isUsedMichophone = false;
        public Boolean TS3_isUsedSpeaker = false;

        /// <summary>
        /// Only the disconnected and connected statuses change TS3_isConnect; other statuses are
        /// logged and leave it as it was. Any exception from the body is caught and logged.
        /// </summary>
        public void onConnectStatusChangeEvent(UInt64 serverConnectionHandlerID, int newStatus, uint errorNumber)
        {
            try
            {
                Console.WriteLine("Connect status changed: {0} {1} 0x{2:X4}", serverConnectionHandlerID, newStatus, errorNumber);

                if (newStatus == (int)ConnectStatus.STATUS_DISCONNECTED)
                {
                    TS3_isConnect = false;
                }

                if (newStatus == (int)ConnectStatus.STATUS_CONNECTED)
                {
                    TS3_isConnect = true;
                }

                return;
            }
            catch (Exception exp)
            {
                Console.WriteLine("onConnectStatusChangeEvent Error {0}", exp.Message);
            }
        }

        public void onServerProtocolVersionEvent(UInt64 serverConnectionHandlerID, int protocolVersion)
        {
            Console.WriteLine("Server protocol version: {0} {1}", serverConnectionHandlerID, protocolVersion);
        }

        /// <summary>
        /// When the name read succeeds, it records the channel as ChannelID and its parent as
        /// ChannelParentID, so after several such events both hold the latest one. On failure it
        /// logs the library's text for the code instead. TS3_isChannelCreated is set either way.
        /// </summary>
        public void onNewChannelEvent(UInt64 serverConnectionHandlerID, UInt64 channelID, UInt64 channelParentID)
        {
            String name;

            IntPtr namePtr = IntPtr.Zero;

            Console.WriteLine("onNewChannelEvent: {0} {1} {2}", serverConnectionHandlerID, channelID, channelParentID);

            error = (ts3client.ts3client_getChannelVariableAsString(serverConnectionHandlerID, channelID, ChannelProperties.CHANNEL_NAME, out namePtr));
            if (error == (int)ERROR_code.ERROR_ok)
            {
                name = Marshal.PtrToStringAnsi(namePtr);
                Console.WriteLine("New channel: {0} {1}", channelID, name);
                ChannelID = channelID;
                ChannelParentID = channelParentID;
                ts3client.ts3client_freeMemory(namePtr);
            }
            else
            {
                // getErrorMessage places the text in a native buffer, which is copied into a
                // managed string and then freed.
                IntPtr messagePtr = IntPtr.Zero;
                if (ts3client.ts3client_getErrorMessage(error, out messagePtr) == (int)ERROR_code.ERROR_ok)
                {
                    string msg = Marshal.PtrToStringAnsi(messagePtr);
                    Console.WriteLine("Error getting channel name in onNewChannelEvent: {0}", msg);
                    ts3client.ts3client_freeMemory(messagePtr);
                }
            }

            TS3_isChannelCreated = true;
        }

        /// <summary>
        /// Differs from onNewChannelEvent: it sets TS3_isNewChannelCreated, and only when the name
        /// read succeeds, so a failed read leaves the flag false for callers polling after
        /// Channel_Create.
        /// </summary>
        public void onNewChannelCreatedEvent(UInt64 serverConnectionHandlerID, UInt64 channelID, UInt64 channelParentID, UInt16 invokerID, String invokerName, String invokerUniqueIdentifier)
        {
            String name;

            IntPtr namePtr = IntPtr.Zero;
            error = (ts3client.ts3client_getChannelVariableAsString(serverConnectionHandlerID, channelID, ChannelProperties.CHANNEL_NAME, out namePtr));
            if (error == (int)ERROR_code.ERROR_ok)
            {
                name = Marshal.PtrToStringAnsi(namePtr);
                Console.WriteLine("New channel created: {0}", name);
                ChannelID = channelID;
                ChannelParentID = channelParentID;
                ts3client.ts3client_freeMemory(namePtr);
                TS3_isNewChannelCreated = true;
            }
        }

        public void onDelChannelEvent(UInt64 serverConnectionHandlerID, UInt64 channelID, UInt16 invokerID, String invokerName, String invokerUniqueIdentifier)
        {
            Console.WriteLine("Channel ID {0} deleted by {1} ({2})", channelID, invokerName, invokerID);
        }

        /// <summary>
        /// Stores whichever client moved as ClientID, with no check that it is this connection's
        /// own client.
        /// </summary>
        public void onClientMoveEvent(UInt64 serverConnectionHandlerID, UInt16 clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility, String moveMessage)
        {

            ClientID = clientID;
            TS3_isChannelCreated = true;
            Console.WriteLine("ClientID {0} moves from channel {1} to {2} with message {3}", clientID, oldChannelID, newChannelID, moveMessage);
        }

        /// <summary>
        /// Records the client and its new channel only when the nickname read succeeds; otherwise
        /// no field changes.
        /// </summary>
        public void onClientMoveSubscriptionEvent(UInt64 serverConnectionHandlerID, UInt16 clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility)
        {
            String name;

            IntPtr namePtr = IntPtr.Zero;
            error = (ts3client.ts3client_getClientVariableAsString(serverConnectionHandlerID, clientID, ClientProperties.CLIENT_NICKNAME, out namePtr));
            if (error == (int)ERROR_code.ERROR_ok)
            {
                name = Marshal.PtrToStringAnsi(namePtr);
                Console.WriteLine("New client: {0}", name);
                ClientID = clientID;
                ChannelID = newChannelID;
                ts3client.ts3client_freeMemory(namePtr);
            }
        }

        public void onClientMoveTimeoutEvent(UInt64 serverConnectionHandlerID, UInt16 clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility, String timeoutMessage)
        {
            Console.WriteLine("ClientID {0} timeouts with message {1}", clientID, timeoutMessage);
        }

        /// <summary>
        /// Any status other than STATUS_TALKING is logged as the client stopping.
        /// </summary>
        public void onTalkStatusChangeEvent(UInt64 serverConnectionHandlerID, int status, int isReceivedWhisper, UInt16 clientID)
        {
            String name;

            IntPtr namePtr = IntPtr.Zero;
            error = (ts3client.ts3client_getClientVariableAsString(serverConnectionHandlerID, clientID, ClientProperties.CLIENT_NICKNAME, out namePtr));
            if (error == (int)ERROR_code.ERROR_ok)
            {
                name = Marshal.PtrToStringAnsi(namePtr);
                if (status == (int)TalkStatus.STATUS_TALKING)
                {
                    Console.WriteLine("Client \"{0}\" starts talking.", name);
                }
                else
                {
                    Console.WriteLine("Client \"{0}\" stops talking.", name);
                }
                ts3client.ts3client_freeMemory(namePtr);
            }
        }

        public void onIgnoredWhisperEvent(UInt64 serverConnectionHandlerID, UInt16 clientID)
        {
            Console.WriteLine("Ignored whisper: {0} {1}", serverConnectionHandlerID, clientID);
        }

        public void onServerErrorEvent(UInt64 serverConnectionHandlerID, string errorMessage, uint error, string returnCode, string extraMessage)
        {
            Console.WriteLine("Error for server {0}: {1}", serverConnectionHandlerID, errorMessage);
        }

        public void onServerStopEvent(UInt64 serverConnectionHandlerID, string shutdownMessage)
        {
            Console.WriteLine("Server {0} stopping: {1}", serverConnectionHandlerID, shutdownMessage);
        }
    }

    /// <summary>
    /// Pairs a server id with a name through plain get and set properties.
    /// </summary>
    public class Server
    {
        private UInt64 _serverID;
        private String _serverName;

        public UInt64 ServerID
        {
            get { return _serverID; }
            set { _serverID = value; }
        }

        public String ServerName
        {
            get { return _serverName; }
            set { _serverName = value; }
        }

        public Server(UInt64 ServerID, String ServerName)
        {
            this.ServerID = ServerID;
            this.ServerName = ServerName;
        }
    }

    /// <summary>
    /// Channel_GetList builds one per channel id, named from CHANNEL_NAME.
    /// </summary>
    public class Channel
    {
        private UInt64 _channelID;
        private String _channelName;

        public UInt64 ChannelID
        {
            get { return _channelID; }
            set { _channelID = value; }
        }

        public String ChannelName
        {
            get { return _channelName; }
            set { _channelName = value; }
        }

        public Channel(UInt64 ChannelID, String ChannelName)
        {
            this.ChannelID = ChannelID;
            this.ChannelName = ChannelName;
        }
    }

    /// <summary>
    /// Channel_GetList_Client builds one per client id, named from the client's nickname.
    /// </summary>
    public class Client
    {
        private ushort _clientID;
        private String _clientName;

        public ushort ClientID
        {
            get { return _clientID; }
            set { _clientID = value; }
        }

        public String ClientName
        {
            get { return _clientName; }
            set { _clientName = value; }
        }

        public Client(ushort ClientID, String ClientName)
        {
            this.ClientID = ClientID;
            this.ClientName = ClientName;
        }
    }
}

/// <summary>
/// Thrown by the wrapper methods when the library fails, with the library code formatted into the
/// message. It is internal and declared outside the namespace, so it is visible only within this
/// assembly.
/// </summary>
internal class ts3_exceptions : Exception
{
    public ts3_exceptions(string message) : base(message)
    {
    }

    public ts3_exceptions(string message, Exception inner) : base(message, inner)
    {
    }
}
