using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;
using System.Windows;

/// <summary>
/// This enum contains properties for [i]Virtual Servers[/i].
/// </summary>
public enum VirtualServerProperties
{
    /// <summary>
    /// Members after this one take consecutive values, so each constant is the property number
    /// passed to the native library; inserting or reordering a member shifts every later number and
    /// reads the wrong property.
    /// </summary>
    VIRTUALSERVER_UNIQUE_IDENTIFIER = 0,    // ushort (sensitive)
    VIRTUALSERVER_NAME,                     // string (sensitive)
    VIRTUALSERVER_WELCOMEMESSAGE,           // string (sensitive)
    VIRTUALSERVER_PLATFORM,                 // string
    VIRTUALSERVER_VERSION,                  // string
    VIRTUALSERVER_MAXCLIENTS,               // ushort
    VIRTUALSERVER_PASSWORD,                 // int
    VIRTUALSERVER_CLIENTS_ONLINE,           // int
    VIRTUALSERVER_CHANNELS_ONLINE,          // int
    VIRTUALSERVER_CREATED,                  // int
    VIRTUALSERVER_UPTIME,                   // int
    VIRTUALSERVER_CODEC_ENCRYPTION_MODE,    // int
    /// <summary>
    /// The end marker is one past the last real property and is not itself a readable property; any
    /// loop over the properties should stop before it.
    /// </summary>
    VIRTUALSERVER_ENDMARKER
};

/// <summary>
/// This enum contains properties for [i]Channels[/i].
/// </summary>
public enum ChannelProperties
{
    /// <summary>
    /// Numbering starts at zero and runs consecutively, so the position of each member in this list
    /// is its native property number and must not change.
    /// </summary>
    CHANNEL_NAME = 0,                       // string (variable, sensitive)
    CHANNEL_TOPIC,                          // string (variable, sensitive)
    CHANNEL_DESCRIPTION,                    // string (variable, sensitive)
    CHANNEL_PASSWORD,                       // string (sensitive)
    CHANNEL_CODEC,                          // int
    CHANNEL_CODEC_QUALITY,                  // int
    CHANNEL_MAXCLIENTS,                     // int
    CHANNEL_MAXFAMILYCLIENTS,               // int
    /// <summary>
    /// This value holds a channel ID rather than a position index, so ordering is expressed
    /// relative to another channel.
    /// </summary>
    CHANNEL_ORDER,                          // CHANNEL_ID (list of channels)
    CHANNEL_FLAG_PERMANENT,                 // bool
    CHANNEL_FLAG_SEMI_PERMANENT,            // bool
    CHANNEL_FLAG_DEFAULT,                   // bool
    CHANNEL_FLAG_PASSWORD,                  // bool
    CHANNEL_CODEC_LATENCY_FACTOR,           // int
    CHANNEL_CODEC_IS_UNENCRYPTED,           // bool
    /// <summary>
    /// The end marker counts the channel properties above it; adding a property means placing it
    /// before this line.
    /// </summary>
    CHANNEL_ENDMARKER
};

/// <summary>
/// This enum contains properties for [i]Clients[/i] (Users).
/// </summary>
public enum ClientProperties
{
    /// <summary>
    /// Client property numbers also start at zero and are implicit, so a member inserted in the
    /// middle renumbers everything that follows it.
    /// </summary>
    CLIENT_UNIQUE_IDENTIFIER = 0,           // string
    CLIENT_NICKNAME,                        // string (sensitive)
    CLIENT_VERSION,                         // string (sensitive)
    CLIENT_PLATFORM,                        // string (sensitive)
    CLIENT_FLAG_TALKING,                    // int
    CLIENT_INPUT_MUTED,                     // bool
    CLIENT_OUTPUT_MUTED,                    // bool
    CLIENT_OUTPUTONLY_MUTED,                // bool
    CLIENT_INPUT_HARDWARE,                  // bool
    CLIENT_OUTPUT_HARDWARE,                 // bool
    CLIENT_INPUT_DEACTIVATED,               // bool
    CLIENT_IDLE_TIME,                       // int
    CLIENT_DEFAULT_CHANNEL,                 // CHANNEL_ID
    CLIENT_DEFAULT_CHANNEL_PASSWORD,        // string
    CLIENT_SERVER_PASSWORD,                 // string (sensitive)
    CLIENT_META_DATA,                       // string
    CLIENT_IS_MUTED,                        // bool
    CLIENT_IS_RECORDING,                    // bool
    /// <summary>
    /// This is the only float property among the client properties, so it needs a different
    /// accessor from the int and string properties.
    /// </summary>
    CLIENT_VOLUME_MODIFICATOR,              // float
    /// <summary>
    /// The end marker gives the number of client properties and is not a readable property itself.
    /// </summary>
    CLIENT_ENDMARKER
};

/// <summary>
/// Codec modes:
/// - uwb = Ultra wide band
/// - wb  = Wide band
/// - nb  = Narrow band
/// </summary>
public enum SpeexCodec
{
    /// <summary>
    /// The codec values are positional from zero, so this order must match the codec numbers the
    /// voice library expects.
    /// </summary>
    CODEC_SPEEX_NARROWBAND = 0,
    CODEC_SPEEX_WIDEBAND,
    CODEC_SPEEX_ULTRAWIDEBAND,
    CODEC_CELT_MONO,
    CODEC_DUMMY_MONO
};

/// <summary>
/// Special Target modes for sending out chat messages:
/// </summary>
public enum TextMessageTargetMode
{
    /// <summary>
    /// Numbering starts at one here, so zero is not a valid target mode; the values match the
    /// targetMode parameter of the text message callback.
    /// </summary>
    TextMessageTarget_CLIENT = 1,
    TextMessageTarget_CHANNEL = 2,
    TextMessageTarget_SERVER = 3,
    /// <summary>
    /// The maximum value comes to 4 by implicit numbering and acts only as a bound, never as a
    /// target.
    /// </summary>
    TextMessageTarget_MAX
};

/// <summary>
/// Client visibility on visible move events.
/// </summary>
public enum TSVisibility
{
    /// <summary>
    /// The explicit values match the int visibility parameter of the client move callbacks.
    /// </summary>
    ENTER_VISIBILITY = 0,
    RETAIN_VISIBILITY = 1,
    LEAVE_VISIBILITY = 2
};

/// <summary>
/// Connection status:
/// - Disconnected: Self explanatory
/// - Connecting: The client is currently trying to connect
/// - Connected / Establishing / Established: The stages of a successful connection
/// </summary>
public enum ConnectStatus
{
    /// <summary>
    /// The stages are cumulative from zero, so a value at or above STATUS_CONNECTED means the
    /// connection has at least begun, given the current order.
    /// </summary>
    STATUS_DISCONNECTED = 0,
    STATUS_CONNECTING,
    STATUS_CONNECTED,
    STATUS_CONNECTION_ESTABLISHING,
    STATUS_CONNECTION_ESTABLISHED
};

/// <summary>
/// Log levels of messages.
/// </summary>
public enum LogLevel 
{ 
    /// <summary>
    /// The first level is implicitly zero and severity falls as the value rises; the int logLevel
    /// of the logging callback uses the same numbers.
    /// </summary>
    LogLevel_CRITICAL,
    LogLevel_ERROR,
    LogLevel_WARNING,
    LogLevel_DEBUG,
    LogLevel_INFO,
    LogLevel_DEVEL
};

/// <summary>
/// Defines where log messages should be written.
/// Ideally should be used in parallel using bitwise operations such as: LOG_TOFILE | LOG_TOCONSOLE | LOG_TOUSERLOGGING
/// </summary>
public enum LogTypes
{
    /// <summary>
    /// These are single-bit flags meant to be combined with bitwise or; for example FILE | CONSOLE
    /// gives 0x3. New members need a fresh power of two, such as 0x20.
    /// </summary>
    LogType_NONE = 0x0,
    LogType_FILE = 0x1,
    LogType_CONSOLE = 0x2,
    LogType_USERLOGGING = 0x4,
    /// <summary>
    /// This bit switches a destination off rather than on, so it is combined with the output bits
    /// instead of replacing them.
    /// </summary>
    LogType_NO_NETLOGGING = 0x8,
    LogType_DATABASE = 0x10
};

/// <summary>
/// Talk modes.
/// </summary>
public enum TalkStatus
{ 
    /// <summary>
    /// These values match the int status parameter of the talk status callback.
    /// </summary>
    STATUS_NOT_TALKING=0,
    STATUS_TALKING=1,
    STATUS_TALKING_WHILE_DISABLED=2
};

/// <summary>
/// Microphone/Speaker out/input states.
/// - MUTED: Self explanatory
/// - DISABLED: you have not the permission to unmute the device
/// - DEACTIVATED: there is no device associated, maybe you are using a plug-in
/// </summary>
internal enum DEVICE_TYPE { PLAYBACK, RECORDER };
/// <summary>
/// These two enums are internal and only select a device and an action within the library.
/// </summary>
internal enum DEVICE_ACTION { OPEN, CLOSE, MUTE };

/// <summary>
/// Each pair is ordered disabled-or-none first, so zero is the off, unmuted or active state.
/// </summary>
public enum HardwareInputStatus { HARDWAREINPUT_DISABLED, HARDWAREINPUT_ENABLED };
public enum HardwareOutputStatus { HARDWAREOUTPUT_DISABLED, HARDWAREOUTPUT_ENABLED };
public enum MuteInputStatus { MUTEINPUT_NONE, MUTEINPUT_MUTED };
public enum MuteOutputStatus { MUTEOUTPUT_NONE, MUTEOUTPUT_MUTED };
/// <summary>
/// Zero means the input is active and one means it is deactivated, which is the reverse of the
/// pairs above it.
/// </summary>
public enum InputDeactivationStatus  { INPUT_ACTIVE, INPUT_DEACTIVATED };

/**********************************************************
 * ADDITIONAL CALLBACKS
 *********************************************************/

/// <summary>
/// This event is invoked when the client receives text message.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the message was sent</param>
/// <param name="targetMode">Client=1, channel=2 or server=3 textmessage</param>
/// <param name="toID">ID of the messaged client, channel or server</param>
/// <param name="fromID">ID of the client which sent the message</param>
/// <param name="fromName">Name of the client which sent the message</param>
/// <param name="fromUniqueIdentifier">UID of the client which sent the message</param>
/// <param name="message">The received message</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onTextMessageEvent_type(UInt64 serverConnectionHandlerID, ushort targetMode, ushort toID, ushort fromID, string fromName, string fromUniqueIdentifier, string message);

/// <summary>
/// This event is invoked when the client initiates a new channel.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the subscription occurs</param>
/// <param name="channelID">Unique channel ID of the new channel</param>
/// <param name="channelParentID">Unique channel ID of the new channel's parent</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onNewChannelEvent_type(UInt64 serverConnectionHandlerID, UInt64 channelID, UInt64 channelParentID);

/// <summary>
/// This event is invoked when a new channel is created and automatically subscribed.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the subscription occurs</param>
/// <param name="channelID">Unique channel ID of the new channel</param>
/// <param name="channelParentID">Unique channel ID of the new channel's parent</param>
/// <param name="invokerID">The UID of the client's ID if the client created the new channel</param>
/// <param name="invokerName">The UID of the client's name if the client created the new channel</param>
/// <param name="invokerUniqueIdentifier">The UID of the client's UID if the client initiallized the creation of the new channel</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onNewChannelCreatedEvent_type(UInt64 serverConnectionHandlerID, UInt64 channelID, UInt64 channelParentID, ushort invokerID, string invokerName, string invokerUniqueIdentifier);

/// <summary>
/// This event is invoked when the client is able to view a channel after subscribing to it
/// or changing channels.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the subscription occurs</param>
/// <param name="channelID">Unique channelID of the subscribed channel</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onChannelSubscribeEvent_type(UInt64 serverConnectionHandlerID, UInt64 channelID);

/// <summary>
/// This event is invoked when the client finishes subscribing to the channels available.
/// This event is necessary as at the start of a connection there is no way for the client
/// to know how many channels there are on the server.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the subscription occurups</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onChannelSubscribeFinishedEvent_type(UInt64 serverConnectionHandlerID);

/// <summary>
/// This event is invoked when a client is unable to view a channel after unsubscribing to it
/// or changing channels.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the unsubscription occurs</param>
/// <param name="channelID">Unique identifier of the unsubscribed channel</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onChannelUnsubscribeEvent_type(UInt64 serverConnectionHandlerID, UInt64 channelID);

/// <summary>
/// This event is invoked when the client is finished unsubscribing from all the channels.
/// This event is necessary as at the start of a connection there is no way for the client
/// to know how many channels there are on the server.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the subscription occurs</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onChannelUnsubscribeFinishedEvent_type(UInt64 serverConnectionHandlerID);

/// <summary>
/// This event is invoked when the edited description for a <b>previously</b> subscribed channel appears on the server.
/// Note that all channels the client subscribed to will generate a flurry of <see cref="onUpdateChannelEvent_type"/> events if
/// the channel has a description. This is used at the start of a session to populate the local data set of all the channels.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the subscription occurs</param>
/// <param name="channelID">Unique channelID of the subscribed channel</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onChannelDescriptionUpdateEvent_type(UInt64 serverConnectionHandlerID, UInt64 channelID);

/// <summary>
/// This event is invoked when the edited password for a <b>previously</b> subscribed channel appears on the server.
/// Note that all channels the client subscribed to will generate a flurry of <see cref="onUpdateChannelEvent_type"/> events if
/// the channel has a password. This is used at the start of a session to populate the local data set of all the channels.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the subscription occurs</param>
/// <param name="channelID">Unique channelID of the subscribed channel</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onChannelPasswordChangedEvent_type(UInt64 serverConnectionHandlerID, UInt64 channelID);

/// <summary>
/// This event is invoked when a channel moves from one point in the tree to another.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the move occurs</param>
/// <param name="channelID">The unique ID of the channel moved</param>
/// <param name="newChannelParentID">The unique ID of the new parent channel</param>
/// <param name="invokerID">ID of the client that invoked the move</param>
/// <param name="invokerName">UID of the name that invoked the move</param>
/// <param name="invokerUniqueIdentifier">The UID of the name that invoked the move</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onChannelMoveEvent_type(UInt64 serverConnectionHandlerID, UInt64 channelID, UInt64 newChannelParentID, ushort invokerID, string invokerName, string invokerUniqueIdentifier);

/// <summary>
/// This event is invoked when a channel is deleted.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the delete occurs</param>
/// <param name="channelID">The channel that was deleted</param>
/// <param name="invokerID">The client ID of the client who deleted the channel</param>
/// <param name="invokerName">The name of the client who deleted the channel</param>
/// <param name="invokerUniqueIdentifier">The UID of the client who deleted the channel</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onDelChannelEvent_type(UInt64 serverConnectionHandlerID, UInt64 channelID, ushort invokerID, string invokerName, string invokerUniqueIdentifier);

/// <summary>
/// This event is invoked when an edited channel's information is sent to the client.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the edit occurs</param>
/// <param name="channelID">The unique ID of the edited channel</param>
/// <param name="invokerID">The client ID of the client who edited the channel</param>
/// <param name="invokerName">The name of the client who edited the channel</param>
/// <param name="invokerUniqueIdentifier">The UID of the client who edited the channel</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onUpdateChannelEditedEvent_type(UInt64 serverConnectionHandlerID, UInt64 channelID, ushort invokerID, string invokerName, string invokerUniqueIdentifier);

/// <summary>
/// This event is invoked when a channel is updated by the server.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the edit occurs</param>
/// <param name="channelID">The unique ID of the edited channel</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onUpdateChannelEvent_type(UInt64 serverConnectionHandlerID, UInt64 channelID);

/// <summary>
/// This event is invoked when the whole server description has been sent to the client.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the edit occurs</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onServerConnectionInfoEvent_type(UInt64 serverConnectionHandlerID);

/// <summary>
/// This event is invoked when the client receives user identification data for each client.
/// Note that this event is fired separately for each client.
/// onClientIDsFinished will signal the end of the loop.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the edit occurs</param>
/// <param name="uniqueClientIdentifier">The client UID sent</param>
/// <param name="clientID">The client ID</param>
/// <param name="clientName">The client nickname</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onClientIDsEvent_type(UInt64 serverConnectionHandlerID, string uniqueClientIdentifier, ushort clientID, string clientName);

/// <summary>
/// Cleanup event after client ID set has been validated.
/// See: onClientIDsEvent
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the edit occurs</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onClientIDsFinishedEvent_type(UInt64 serverConnectionHandlerID);

/// <summary>
/// This event is invoked when the client updates for the user's connection is complete.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the edit occurs</param>
/// <param name="clientID">The client ID corresponding to this user</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onConnectionInfoEvent_type(UInt64 serverConnectionHandlerID, ushort clientID);

/// <summary>
/// This event is invoked when the client receives updated user data for a specific client.
/// Note that this event is fired separately for each client.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the edit occurs</param>
/// <param name="clientID">The client ID corresponding to this user</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onUpdateClientEvent_type(UInt64 serverConnectionHandlerID, ushort clientID);

/// <summary>
/// This event is invoked when the server is modified.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the edit occurs</param>
/// <param name="editerID">The client ID corresponding to this user</param>
/// <param name="editerName">The client name</param>
/// <param name="editerUniqueIdentifier">The client UID</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onServerEditedEvent_type(UInt64 serverConnectionHandlerID, ushort editerID, string editerName, string editerUniqueIdentifier);

/// <summary>
/// This event is for incoming events in the userlogging.
/// </summary>
/// <param name="logmessage">The log message string</param>
/// <param name="logLevel">The log severity</param>
/// <param name="logChannel">The channel</param>
/// <param name="logID">The unique log ID</param>
/// <param name="logTime">The timestamp of the log</param>
/// <param name="completeLogString">A snapshot of the entire log so far</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onUserLoggingMessageEvent_type(string logmessage, int logLevel, string logChannel, UInt64 logID, string logTime, string completeLogString);

/// <summary>
/// This event is invoked when the server is shutting down.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="shutdownMessage">The reason string for the server shutdown</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onServerStopEvent_type(UInt64 serverConnectionHandlerID, string shutdownMessage);

/// <summary>
/// This event is invoked when the server has been updated.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onServerUpdatedEvent_type(UInt64 serverConnectionHandlerID);

/// <summary>
/// This event is invoked when a client has been moved sucessfully between channels.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="clientID">The client ID of the client that has been moved</param>
/// <param name="oldChannelID">The channel ID where the client is moving from</param>
/// <param name="newChannelID">The channel ID where the client is moving to</param>
/// <param name="visibility">The clients visiblility on this move</param>
/// <param name="moveMessage">The message associated with this move</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onClientMoveEvent_type(UInt64 serverConnectionHandlerID, ushort clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility, string moveMessage);

/// <summary>
/// This event is invoked when a client has been suscribed sucessfully between channels.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="clientID">The client ID of the client that has been moved</param>
/// <param name="oldChannelID">The channel ID where the client is moving from</param>
/// <param name="newChannelID">The channel ID where the client is moving to</param>
/// <param name="visibility">The clients visiblility on this move</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onClientMoveSubscriptionEvent_type(UInt64 serverConnectionHandlerID, ushort clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility);

/// <summary>
/// This event is invoked when a client has timed out and was removed from the
/// previous channel by the server.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="clientID">The client ID of the client that has been moved</param>
/// <param name="oldChannelID">The channel ID where the client is moving from</param>
/// <param name="newChannelID">The channel ID where the client is moving to</param>
/// <param name="visibility">The clients visiblility on this move</param>
/// <param name="timeoutMessage">The message associated with this timeout</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onClientMoveTimeoutEvent_type(UInt64 serverConnectionHandlerID, ushort clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility, string timeoutMessage);

/// <summary>
/// This event is invoked when a client has been moved to a different channel by another client.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="clientID">The client ID of the client that has been moved</param>
/// <param name="oldChannelID">The channel ID where the client is moving from</param>
/// <param name="newChannelID">The channel ID where the client is moving to</param>
/// <param name="visibility">The clients visiblility on this move</param>
/// <param name="moverID">The client ID of the client that kicked/moved the user</param>
/// <param name="moverName">The client nickname of the client that kicked/moved the user</param>
/// <param name="moverUniqueIdentifier">The client UID of the client that kicked/moved the user</param>
/// <param name="moveMessage">The message associated with the kick</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onClientMoveMovedEvent_type(UInt64 serverConnectionHandlerID, ushort clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility, ushort moverID, string moverName, string moverUniqueIdentifier, string moveMessage);

/// <summary>
/// This event is invoked when a client has been removed from a channel.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="clientID">The client ID of the client that has been moved</param>
/// <param name="oldChannelID">The channel ID where the client is moving from</param>
/// <param name="newChannelID">The channel ID where the client is moving to</param>
/// <param name="visibility">The clients visiblility on this move</param>
/// <param name="kickerID">The client ID of the client that kicked the user</param>
/// <param name="kickerName">The client nickname of the client that kicked the user</param>
/// <param name="kickerUniqueIdentifier">The client UID of the client that kicked the user</param>
/// <param name="kickMessage">The message associated with the kick</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onClientKickFromChannelEvent_type(UInt64 serverConnectionHandlerID, ushort clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility, ushort kickerID, string kickerName, string kickerUniqueIdentifier, string kickMessage);

/// <summary>
/// This event is invoked when a client has been kicked from the server.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="clientID">The client ID of the client that has been moved</param>
/// <param name="oldChannelID">The channel ID where the client is moving from</param>
/// <param name="newChannelID">The channel ID where the client is moving to</param>
/// <param name="visibility">The clients visiblility on this move</param>
/// <param name="kickerID">The client ID of the client that kicked the user</param>
/// <param name="kickerName">The client nickname of the client that kicked the user</param>
/// <param name="kickerUniqueIdentifier">The client UID of the client that kicked the user</param>
/// <param name="kickMessage">The message associated with the kick</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onClientKickFromServerEvent_type(UInt64 serverConnectionHandlerID, ushort clientID, UInt64 oldChannelID, UInt64 newChannelID, int visibility, ushort kickerID, string kickerName, string kickerUniqueIdentifier, string kickMessage);

/// <summary>
/// This event is invoked when a client's talk status changes.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="status">New status of the user</param>
/// <param name="isReceivedWhisper">Whether the client is currently whispering something</param>
/// <param name="clientID">Client ID of the client that started talking or stopped talking</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onTalkStatusChangeEvent_type(UInt64 serverConnectionHandlerID, int status, int isReceivedWhisper, ushort clientID);

/// <summary>
/// This event is invoked when a whisper from a client is ignored.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="clientID">The client ID of the whispering client</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onIgnoredWhisperEvent_type(UInt64 serverConnectionHandlerID, ushort clientID);

/// <summary>
/// This event is invoked when the connection status changes.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="newStatus">New status of the connection: Connected, Disconnected, etc...</param>
/// <param name="errorNumber">The generated errorNumber to go along with the connection change</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onConnectStatusChangeEvent_type(UInt64 serverConnectionHandlerID, int newStatus, uint errorNumber);

/// <summary>
/// This event is invoked when the server sends the client it's protocol version.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="protocolVersion">The version the server uses</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onServerProtocolVersionEvent_type(UInt64 serverConnectionHandlerID, int protocolVersion);

/// <summary>
/// This event is invoked when an error occurs on the server.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
/// <param name="errorMessage">A user friendly error message</param>
/// <param name="error">The error number corresponding to this error</param>
/// <param name="returnCode">The client return code for the failed transaction</param>
/// <param name="extraMessage">Any other server sent message associated with the event, if available</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onServerErrorEvent_type(UInt64 serverConnectionHandlerID, string errorMessage, uint error, string returnCode, string extraMessage);

/// <summary>
/// This event is invoked when the playback of a connection has been shut down.
/// </summary>
/// <param name="serverConnectionHandlerID">The connection over which the event occurs</param>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onPlaybackShutdownCompleteEvent_type(UInt64 serverConnectionHandlerID);

/// <summary>
/// Every callback uses Cdecl to match the native calling convention; a delegate handed to native
/// code must stay referenced for as long as it is registered, or the garbage collector can free it
/// while native code still calls it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void dummy1_type();


/// <summary>
/// The data array holds dataSize samples, so a handler should read only that many.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void onVoiceRecordDataEvent_type([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] float[] data, uint dataSize);
