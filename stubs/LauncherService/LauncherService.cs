// Stand-in of the sign-in/launcher web service WS_GG_Launcher (a sign-in service, not rebuilt): a small
// self-hosted WCF service over basic HTTP on this machine. It serves the contract's sign-in, news and game
// list operations from the data it is given (a JSON file: users, news, games), nothing else.
// Start: mono LauncherService.exe data.json [http://127.0.0.1:8733/WS_GG_Launcher.svc]
using System;
using System.Linq;
using System.ServiceModel;
using IxneLor.WS_GG_Launcher;
using Newtonsoft.Json.Linq;

namespace LauncherService
{
    [ServiceContract(Name = "IWS_GG_Launcher", Namespace = "http://tempuri.org/")]
    public interface ISignInService
    {
        [OperationContract]
        Authen ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip(string username, string password, string email, int appid, string machine_key, string machine_launcherversion, string machine_ip);

        [OperationContract]
        NewsContent[] ws_getnewslist_by_game_language_count_all(string language, int count);

        [OperationContract]
        GameDetail[] sp_game_list_get_game_detail_by_lang(string country);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SignInService : ISignInService
    {
        private readonly JObject data;

        public SignInService(JObject data) { this.data = data; }

        public Authen ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip(string username, string password, string email, int appid, string machine_key, string machine_launcherversion, string machine_ip)
        {
            JToken user = data["users"].FirstOrDefault(u => (string)u["username"] == username);
            if (user == null || (string)user["password"] != password)
                return new Authen { Status = false, txtResult = user == null ? "unknown user" : "wrong password" };
            return new Authen { Status = true, PFUserID = username, PFUserNo = (int)user["pfuserno"], TokenID = Guid.NewGuid().ToString("N"), txtResult = "ok" };
        }

        public NewsContent[] ws_getnewslist_by_game_language_count_all(string language, int count)
        {
            return data["news"].Take(count).Select(n => n.ToObject<NewsContent>()).ToArray();
        }

        public GameDetail[] sp_game_list_get_game_detail_by_lang(string country)
        {
            return data["games"].Select(g => g.ToObject<GameDetail>()).ToArray();
        }

        public static ServiceHost Open(JObject data, string url)
        {
            ServiceHost host = new ServiceHost(new SignInService(data), new Uri(url));
            host.AddServiceEndpoint(typeof(ISignInService), new BasicHttpBinding(), "");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            ServiceHost host = Open(JObject.Parse(System.IO.File.ReadAllText(args[0])), args.Length > 1 ? args[1] : "http://127.0.0.1:8733/WS_GG_Launcher.svc");
            Console.WriteLine("Listening on " + host.BaseAddresses[0] + "; Enter stops.");
            Console.ReadLine();
            host.Close();
        }
    }
}
