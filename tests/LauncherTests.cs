/*
 * Hosts SignInService in-process, seeded from JSON with users, news and games, on a free loopback
 * port, and calls it through the WCF client over BasicHttpBinding. Each test closes the host in
 * finally, so the port is released even when an assertion fails.
 */
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using IxneLor.WS_GG_Launcher;
using Newtonsoft.Json.Linq;
using Xunit;

public class LauncherTests
{
    static WS_GG_LauncherClient Start(out ServiceHost host)
    {
        // Binding to port 0 makes the OS choose a free port. The listener is stopped again so the
        // service host can bind that port.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/WS_GG_Launcher.svc";
        free.Stop();
        host = LauncherService.SignInService.Open(JObject.Parse(
            "{users:[{username:'ann',password:'md5ofpw',pfuserno:42}],news:[{Title:'Patch 2',Url:'u2'},{Title:'Event',Url:'u1'}],games:[{GameID:'7',GameName:'Racer'}]}"), url);
        return new WS_GG_LauncherClient(new BasicHttpBinding(), new EndpointAddress(url));
    }

    [Fact]
    public void ClientSignsInAGivenUserAndRefusesAWrongPassword()
    {
        WS_GG_LauncherClient client = Start(out ServiceHost host);
        try
        {
            // The seeded username and password sign in and return that user's pfuserno 42 along
            // with a non-empty token.
            Authen ok = client.ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip("ann", "md5ofpw", "", 36, "m", "1.0", "127.0.0.1");
            Assert.True(ok.Status);
            Assert.Equal(42, ok.PFUserNo);
            Assert.False(string.IsNullOrEmpty(ok.TokenID));
            Assert.False(client.ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip("ann", "other", "", 36, "m", "1.0", "127.0.0.1").Status);
        }
        finally { host.Close(); }
    }

    [Fact]
    public void ClientFetchesTheGivenNewsAndGameList()
    {
        WS_GG_LauncherClient client = Start(out ServiceHost host);
        try
        {
            // Two news items are seeded but the count is 1, so a single item comes back, the
            // seed's first, "Patch 2".
            NewsContent[] news = client.ws_getnewslist_by_game_language_count_all("TH", 1);
            Assert.Equal("Patch 2", Assert.Single(news).Title);
            GameDetail[] games = client.sp_game_list_get_game_detail_by_lang("TH");
            Assert.Equal("Racer", Assert.Single(games).GameName);
        }
        finally { host.Close(); }
    }
}
