/*
 * Runs ts3_interface through init, connect, device open, channel create, push-to-talk, volume and
 * teardown against a loopback server. Console output is captured to check the talking messages. A
 * second test checks that a connection handler that was never created makes connect and channel
 * create throw ts3_exceptions.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using LanlaRel.IM;
using Xunit;

public class VoiceTests
{
	[Fact]
	public void TalkOpensOwnChannelListsItTogglesPushToTalkAndCloses()
	{
		var ts3 = new ts3_interface();
		var output = new StringWriter();
		TextWriter console = Console.Out;
		// Talk messages go to the console, so it is captured here and restored in finally for the
		// tests that follow.
		Console.SetOut(output);
		try
		{
			// The steps App.Talk_Open, wait2Talk/wait2Push and Talk_Close take.
			ts3.Lib_Init("127.0.0.1", 9987);
			ts3.Server_New_ServerConnection(out ulong handler);
			ts3.Server_Connect(handler, "127.0.0.1", 9987, "42");
			ts3.Device_Playback_Default_Open(handler);
			ts3.Device_Capture_Default_Open(handler);
			Assert.True(ts3.TS3_isConnect && ts3.TS3_isChannelCreated);
			ts3.Channel_Create(handler, 20);
			Assert.True(ts3.TS3_isNewChannelCreated);
			// The new channel gets an ID above 1, and its name starts with this client's ID.
			Assert.True(ts3.ChannelID > 1);
			Assert.StartsWith(ts3.ClientID.ToString(), ts3.Channel_GetList(handler).Single(c => c.ChannelID == ts3.ChannelID).ChannelName);
			Assert.Equal("42", ts3.Channel_GetList_Client(handler, ts3.ChannelID).Single().ClientName);
			ts3.push_to_talk(handler, true);
			ts3.push_to_talk(handler, false);
			Assert.Contains("Client \"42\" starts talking.", output.ToString());
			Assert.Contains("Client \"42\" stops talking.", output.ToString());
			// The volume the voice settings save, under a culture whose decimal separator is ",".
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			ts3.Device_Playback_Volume_Set(handler, 1234.5f);
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Assert.Equal(1234.5f, ts3.Device_Playback_Volume_Get(handler));
			// A zero return code means success, and the matching state flags are then cleared.
			Assert.Equal(0u, ts3.Server_Disconnect(handler));
			Assert.False(ts3.TS3_isConnect);
			Assert.Equal(0u, ts3.Lib_Destroy());
			Assert.False(ts3.TS3_isInit);
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	[Fact]
	public void LibraryErrorsOnConnectAndChannelCreateSurfaceAsTs3Exception()
	{
		var ts3 = new ts3_interface();
		ts3.Lib_Init("127.0.0.1", 9988);
		try
		{
			// 999 is a handler that Server_New_ServerConnection never returned.
			Assert.Throws<ts3_exceptions>(() => ts3.Server_Connect(999, "127.0.0.1", 9988, "42"));
			Assert.Throws<ts3_exceptions>(() => ts3.Channel_Create(999, 20));
		}
		finally
		{
			// Destroying the library in finally releases it even when an assertion fails.
			ts3.Lib_Destroy();
		}
	}
}
