// Stand-in for the TeamSpeak 3 client library (Voxer.TS3ClientLib: the P/Invoke class ts3client, its error
// codes and callback structs). The real library is native code that drives the sound devices and talks to a
// voice server; neither is rebuilt. This stand-in keeps in memory the connections, channels and clients it is
// given, answers each call with ERROR_ok, or with an error code for a handle, channel or client it doesn't
// hold, and raises on the calling thread the callbacks a voice server would send. No network, no sound.
// It is compiled into the messenger (LanlaRel.IM.csproj links it), beside ts3library.cs whose enums and
// delegate types it uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Voxer.TS3ClientLib
{
    public enum ERROR_code : uint
    {
        ERROR_ok = 0,
        ERROR_already_initialized,
        ERROR_clientlib_not_initialized,
        ERROR_sound_device_in_use,
        ERROR_parameter_invalid,
        ERROR_connection_handler_not_found,
        ERROR_not_connected,
        ERROR_channel_invalid_id,
        ERROR_client_invalid_id,
    }

    public struct client_callback_struct
    {
        public onConnectStatusChangeEvent_type onConnectStatusChangeEvent_delegate;
        public onServerProtocolVersionEvent_type onServerProtocolVersionEvent_delegate;
        public onNewChannelEvent_type onNewChannelEvent_delegate;
        public onNewChannelCreatedEvent_type onNewChannelCreatedEvent_delegate;
        public onDelChannelEvent_type onDelChannelEvent_delegate;
        public onClientMoveEvent_type onClientMoveEvent_delegate;
        public onClientMoveSubscriptionEvent_type onClientMoveSubscriptionEvent_delegate;
        public onClientMoveTimeoutEvent_type onClientMoveTimeoutEvent_delegate;
        public onClientMoveMovedEvent_type onClientMoveMovedEvent_delegate;
        public onTalkStatusChangeEvent_type onTalkStatusChangeEvent_delegate;
        public onIgnoredWhisperEvent_type onIgnoredWhisperEvent_delegate;
        public onServerErrorEvent_type onServerErrorEvent_delegate;
    }

    public struct client_callbackrare_struct
    {
    }

    public static class ts3client
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct PlayBackDevice
        {
            public string deviceName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct CapturDevice
        {
            public string deviceName;
        }

        private const ulong DefaultChannel = 1;
        private const string DeviceMode = "stand-in", DeviceName = "stand-in device (no sound)";

        private class VoiceServer
        {
            public Dictionary<ulong, Dictionary<ChannelProperties, string>> Channels = new Dictionary<ulong, Dictionary<ChannelProperties, string>>();
            public Dictionary<ulong, ulong> Parents = new Dictionary<ulong, ulong>();
            public Dictionary<ushort, string> Nicks = new Dictionary<ushort, string>();
            public Dictionary<ushort, ulong> ClientChannels = new Dictionary<ushort, ulong>();
            public ulong NextChannel = DefaultChannel + 1;
            public ushort NextClient = 1;
        }

        private class Connection
        {
            public VoiceServer Server;
            public ushort Own;
            public string Identity;
            public Dictionary<ChannelProperties, string> NewChannel = new Dictionary<ChannelProperties, string>();
            public Dictionary<ClientProperties, int> Self = new Dictionary<ClientProperties, int>();
            public Dictionary<string, string> Playback = new Dictionary<string, string>();
            public HashSet<string> OpenDevices = new HashSet<string>();
            public bool Talking;
        }

        // Voice servers outlive the client library, as remote servers do; they are keyed by host:port.
        private static readonly Dictionary<string, VoiceServer> servers = new Dictionary<string, VoiceServer>();
        private static readonly Dictionary<ulong, Connection> connections = new Dictionary<ulong, Connection>();
        private static client_callback_struct callbacks;
        private static bool initialized;
        private static ulong nextHandler = 1;

        private static uint Code(ERROR_code code) { return (uint)code; }

        private static uint Find(ulong handler, out Connection connection, bool connected = false)
        {
            connection = null;
            if (!initialized) return Code(ERROR_code.ERROR_clientlib_not_initialized);
            if (!connections.TryGetValue(handler, out connection)) return Code(ERROR_code.ERROR_connection_handler_not_found);
            return connected && connection.Server == null ? Code(ERROR_code.ERROR_not_connected) : Code(ERROR_code.ERROR_ok);
        }

        private static IntPtr Text(string value) { return Marshal.StringToHGlobalAnsi(value); }

        private static IntPtr Native(object device)
        {
            IntPtr result = Marshal.AllocHGlobal(Marshal.SizeOf(device));
            Marshal.StructureToPtr(device, result, false);
            return result;
        }

        private static uint Device(ulong handler, string device, bool open)
        {
            uint error = Find(handler, out Connection connection);
            if (error != 0) return error;
            if (open && !connection.OpenDevices.Add(device)) return Code(ERROR_code.ERROR_sound_device_in_use);
            if (!open) connection.OpenDevices.Remove(device);
            return error;
        }

        private static void Leave(VoiceServer server, ushort client)
        {
            ulong channel = server.ClientChannels[client];
            server.ClientChannels.Remove(client);
            var flags = server.Channels[channel];
            // A channel that is neither permanent nor semi-permanent goes with its last client.
            if (channel != DefaultChannel && !server.ClientChannels.ContainsValue(channel)
                && (!flags.TryGetValue(ChannelProperties.CHANNEL_FLAG_PERMANENT, out string p) || p == "0")
                && (!flags.TryGetValue(ChannelProperties.CHANNEL_FLAG_SEMI_PERMANENT, out string s) || s == "0"))
            {
                server.Channels.Remove(channel);
                server.Parents.Remove(channel);
            }
        }

        public static uint ts3client_initClientLib(ref client_callback_struct functionPointers, ref client_callbackrare_struct functionRarePointers, LogTypes usedLogTypes, string logFileFolder, string resourcesFolder)
        {
            if (initialized) return Code(ERROR_code.ERROR_already_initialized);
            callbacks = functionPointers;
            initialized = true;
            return Code(ERROR_code.ERROR_ok);
        }

        public static uint ts3client_destroyClientLib()
        {
            if (!initialized) return Code(ERROR_code.ERROR_clientlib_not_initialized);
            foreach (var connection in connections.Values.Where(c => c.Server != null)) Leave(connection.Server, connection.Own);
            connections.Clear();
            initialized = false;
            return Code(ERROR_code.ERROR_ok);
        }

        public static uint ts3client_spawnNewServerConnectionHandler(int port, out ulong result)
        {
            result = 0;
            if (!initialized) return Code(ERROR_code.ERROR_clientlib_not_initialized);
            result = nextHandler++;
            connections[result] = new Connection();
            return Code(ERROR_code.ERROR_ok);
        }

        public static uint ts3client_destroyServerConnectionHandler(ulong serverConnectionHandlerID)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection);
            if (error != 0) return error;
            if (connection.Server != null) Leave(connection.Server, connection.Own);
            connections.Remove(serverConnectionHandlerID);
            return error;
        }

        public static uint ts3client_createIdentity(out IntPtr result)
        {
            result = Text(Guid.NewGuid().ToString("N"));
            return Code(ERROR_code.ERROR_ok);
        }

        public static uint ts3client_freeMemory(IntPtr pointer)
        {
            Marshal.FreeHGlobal(pointer);
            return Code(ERROR_code.ERROR_ok);
        }

        public static uint ts3client_getErrorMessage(uint errorCode, out IntPtr error)
        {
            error = Text(((ERROR_code)errorCode).ToString());
            return Code(ERROR_code.ERROR_ok);
        }

        /// <summary>Joins the voice server at host:port into its default channel and reports it as a server would.</summary>
        public static uint ts3client_startConnection(ulong serverConnectionHandlerID, string identity, string ip, uint port, string nickname, IntPtr defaultChannelArray, string defaultChannelPassword, string serverPassword)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection);
            if (error != 0) return error;
            if (connection.Server != null) return Code(ERROR_code.ERROR_already_initialized);
            if (!servers.TryGetValue(ip + ":" + port, out VoiceServer server))
            {
                servers[ip + ":" + port] = server = new VoiceServer();
                server.Channels[DefaultChannel] = new Dictionary<ChannelProperties, string> { { ChannelProperties.CHANNEL_NAME, "Default Channel" } };
                server.Parents[DefaultChannel] = 0;
            }
            callbacks.onConnectStatusChangeEvent_delegate(serverConnectionHandlerID, (int)ConnectStatus.STATUS_CONNECTING, 0);
            connection.Server = server;
            connection.Identity = identity;
            connection.Own = server.NextClient++;
            server.Nicks[connection.Own] = nickname ?? "client" + connection.Own;
            server.ClientChannels[connection.Own] = DefaultChannel;
            foreach (var channel in server.Parents.ToList()) callbacks.onNewChannelEvent_delegate(serverConnectionHandlerID, channel.Key, channel.Value);
            callbacks.onConnectStatusChangeEvent_delegate(serverConnectionHandlerID, (int)ConnectStatus.STATUS_CONNECTED, 0);
            callbacks.onClientMoveEvent_delegate(serverConnectionHandlerID, connection.Own, 0, DefaultChannel, (int)TSVisibility.ENTER_VISIBILITY, "");
            return error;
        }

        public static uint ts3client_stopConnection(ulong serverConnectionHandlerID, string quitMessage)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection, true);
            if (error != 0) return error;
            Leave(connection.Server, connection.Own);
            connection.Server = null;
            callbacks.onConnectStatusChangeEvent_delegate(serverConnectionHandlerID, (int)ConnectStatus.STATUS_DISCONNECTED, 0);
            return error;
        }

        public static uint ts3client_requestServerVariables(ulong serverConnectionHandlerID)
        {
            return Find(serverConnectionHandlerID, out _, true);
        }

        public static uint ts3client_getServerVariableAsInt(ulong serverConnectionHandlerID, VirtualServerProperties flag, out int result)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection, true);
            result = error != 0 ? 0 : flag == VirtualServerProperties.VIRTUALSERVER_CLIENTS_ONLINE ? connection.Server.ClientChannels.Count
                : flag == VirtualServerProperties.VIRTUALSERVER_CHANNELS_ONLINE ? connection.Server.Channels.Count : 0;
            return error;
        }

        /// <summary>Channel ID 0 is the channel being prepared for ts3client_flushChannelCreation.</summary>
        public static uint ts3client_setChannelVariableAsString(ulong serverConnectionHandlerID, ulong channelID, ChannelProperties flag, string value)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection, true);
            if (error != 0) return error;
            Dictionary<ChannelProperties, string> channel = connection.NewChannel;
            if (channelID != 0 && !connection.Server.Channels.TryGetValue(channelID, out channel)) return Code(ERROR_code.ERROR_channel_invalid_id);
            channel[flag] = value;
            return error;
        }

        public static uint ts3client_setChannelVariableAsInt(ulong serverConnectionHandlerID, ulong channelID, ChannelProperties flag, int value)
        {
            return ts3client_setChannelVariableAsString(serverConnectionHandlerID, channelID, flag, value.ToString());
        }

        /// <summary>Creates the prepared channel; its creator moves into it.</summary>
        public static uint ts3client_flushChannelCreation(ulong serverConnectionHandlerID, ulong channelParentID)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection, true);
            if (error != 0) return error;
            VoiceServer server = connection.Server;
            if (channelParentID != 0 && !server.Channels.ContainsKey(channelParentID)) return Code(ERROR_code.ERROR_channel_invalid_id);
            ulong channel = server.NextChannel++;
            server.Channels[channel] = connection.NewChannel;
            server.Parents[channel] = channelParentID;
            connection.NewChannel = new Dictionary<ChannelProperties, string>();
            callbacks.onNewChannelCreatedEvent_delegate(serverConnectionHandlerID, channel, channelParentID, connection.Own, server.Nicks[connection.Own], connection.Identity);
            ulong old = server.ClientChannels[connection.Own];
            Leave(server, connection.Own);
            server.ClientChannels[connection.Own] = channel;
            callbacks.onClientMoveEvent_delegate(serverConnectionHandlerID, connection.Own, old, channel, (int)TSVisibility.RETAIN_VISIBILITY, "");
            return error;
        }

        public static uint ts3client_getClientID(ulong serverConnectionHandlerID, ref ushort result)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection, true);
            if (error == 0) result = connection.Own;
            return error;
        }

        public static uint ts3client_requestClientMove(ulong serverConnectionHandlerID, ushort clientID, ulong newChannelID, string password, string returnCode)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection, true);
            if (error != 0) return error;
            VoiceServer server = connection.Server;
            if (!server.ClientChannels.TryGetValue(clientID, out ulong old)) return Code(ERROR_code.ERROR_client_invalid_id);
            if (!server.Channels.ContainsKey(newChannelID)) return Code(ERROR_code.ERROR_channel_invalid_id);
            Leave(server, clientID);
            server.ClientChannels[clientID] = newChannelID;
            callbacks.onClientMoveEvent_delegate(serverConnectionHandlerID, clientID, old, newChannelID, (int)TSVisibility.RETAIN_VISIBILITY, "");
            return error;
        }

        /// <summary>The list ends with a 0; the caller keeps it.</summary>
        public static unsafe uint ts3client_getChannelList(ulong serverConnectionHandlerID, ulong** result)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection, true);
            if (error != 0) return error;
            var ids = connection.Server.Channels.Keys.ToList();
            *result = (ulong*)Marshal.AllocHGlobal(sizeof(ulong) * (ids.Count + 1));
            for (int i = 0; i <= ids.Count; i++) (*result)[i] = i < ids.Count ? ids[i] : 0;
            return error;
        }

        public static unsafe uint ts3client_getChannelClientList(ulong serverConnectionHandlerID, ulong channelID, ushort** result)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection, true);
            if (error != 0) return error;
            if (!connection.Server.Channels.ContainsKey(channelID)) return Code(ERROR_code.ERROR_channel_invalid_id);
            var ids = connection.Server.ClientChannels.Where(c => c.Value == channelID).Select(c => c.Key).ToList();
            *result = (ushort*)Marshal.AllocHGlobal(sizeof(ushort) * (ids.Count + 1));
            for (int i = 0; i <= ids.Count; i++) (*result)[i] = i < ids.Count ? ids[i] : (ushort)0;
            return error;
        }

        public static uint ts3client_getChannelVariableAsString(ulong serverConnectionHandlerID, ulong channelID, ChannelProperties flag, out IntPtr result)
        {
            result = IntPtr.Zero;
            uint error = Find(serverConnectionHandlerID, out Connection connection, true);
            if (error != 0) return error;
            if (!connection.Server.Channels.TryGetValue(channelID, out var channel)) return Code(ERROR_code.ERROR_channel_invalid_id);
            result = Text(channel.TryGetValue(flag, out string value) ? value : "");
            return error;
        }

        public static uint ts3client_getClientVariableAsString(ulong serverConnectionHandlerID, ushort clientID, ClientProperties flag, out IntPtr result)
        {
            result = IntPtr.Zero;
            uint error = Find(serverConnectionHandlerID, out Connection connection, true);
            if (error != 0) return error;
            if (!connection.Server.ClientChannels.ContainsKey(clientID)) return Code(ERROR_code.ERROR_client_invalid_id);
            result = Text(flag == ClientProperties.CLIENT_NICKNAME ? connection.Server.Nicks[clientID] : "");
            return error;
        }

        public static uint ts3client_setClientSelfVariableAsInt(ulong serverConnectionHandlerID, ClientProperties flag, int value)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection);
            if (error == 0) connection.Self[flag] = value;
            return error;
        }

        /// <summary>Sends the self variables; a change of CLIENT_INPUT_DEACTIVATED starts or stops talking.</summary>
        public static uint ts3client_flushClientSelfUpdates(ulong serverConnectionHandlerID, string returnCode)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection, true);
            if (error != 0) return error;
            bool talking = connection.OpenDevices.Contains("capture") && (!connection.Self.TryGetValue(ClientProperties.CLIENT_INPUT_DEACTIVATED, out int off) || off == 0);
            if (talking != connection.Talking)
            {
                connection.Talking = talking;
                callbacks.onTalkStatusChangeEvent_delegate(serverConnectionHandlerID, (int)(talking ? TalkStatus.STATUS_TALKING : TalkStatus.STATUS_NOT_TALKING), 0, connection.Own);
            }
            return error;
        }

        public static uint ts3client_getDefaultPlayBackMode(out IntPtr result)
        {
            result = Text(DeviceMode);
            return Code(ERROR_code.ERROR_ok);
        }

        public static uint ts3client_getDefaultCaptureMode(out IntPtr result)
        {
            return ts3client_getDefaultPlayBackMode(out result);
        }

        public static uint ts3client_getDefaultPlaybackDevice(IntPtr modeID, out IntPtr result)
        {
            result = Native(new PlayBackDevice { deviceName = DeviceName });
            return Code(ERROR_code.ERROR_ok);
        }

        public static uint ts3client_getDefaultCaptureDevice(IntPtr modeID, out IntPtr result)
        {
            result = Native(new CapturDevice { deviceName = DeviceName });
            return Code(ERROR_code.ERROR_ok);
        }

        public static uint ts3client_openPlaybackDevice(ulong serverConnectionHandlerID, string modeID, string playbackDevice)
        {
            return Device(serverConnectionHandlerID, "playback", true);
        }

        public static uint ts3client_closePlaybackDevice(ulong serverConnectionHandlerID)
        {
            return Device(serverConnectionHandlerID, "playback", false);
        }

        public static uint ts3client_openCaptureDevice(ulong serverConnectionHandlerID, string modeID, string captureDevice)
        {
            return Device(serverConnectionHandlerID, "capture", true);
        }

        public static uint ts3client_closeCaptureDevice(ulong serverConnectionHandlerID)
        {
            return Device(serverConnectionHandlerID, "capture", false);
        }

        public static uint ts3client_setPlaybackConfigValue(ulong serverConnectionHandlerID, string ident, string value)
        {
            uint error = Find(serverConnectionHandlerID, out Connection connection);
            if (error == 0) connection.Playback[ident] = value;
            return error;
        }

        public static uint ts3client_getPlaybackConfigValueAsFloat(ulong serverConnectionHandlerID, string ident, out float result)
        {
            result = 0;
            uint error = Find(serverConnectionHandlerID, out Connection connection);
            if (error == 0 && connection.Playback.TryGetValue(ident, out string value)) float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result);
            return error;
        }

        public static uint ts3client_playWaveFile(ulong serverConnectionHandlerID, string path)
        {
            return Find(serverConnectionHandlerID, out _);
        }
    }
}
