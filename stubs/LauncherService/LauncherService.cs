// Stand-in of the sign-in/launcher web service WS_GG_Launcher (a sign-in service, not rebuilt): a small
// self-hosted WCF service over basic HTTP on this machine. It serves the contract's operations that the launcher
// and the messenger call (sign-in, news, friends and friend requests, codename, text status, avatar, groups, logs)
// from the data it is given (a JSON file: users, news, games, friends, groups) and from what earlier calls left in memory.
// Start: mono LauncherService.exe data.json [http://127.0.0.1:8733/WS_GG_Launcher.svc]
using System;
using System.Collections.Generic;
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

        [OperationContract] Friend[] ws_friend_search_friend(long pfuserno, string searchword);
        [OperationContract] FriendList[] ws_friend_search_friendlist(long pfuserno, string searchword);
        [OperationContract] Friend[] ws_friend_getlist_profile_for_uid(long pfuserno);
        [OperationContract] string ws_friend_get_codename_for_uid(long pfuserno);
        [OperationContract] string ws_friend_update_codename(long pfuserno, string codename, string clientIP);
        [OperationContract] FriendResult ws_friend_insert_textStatus_for_uid(long pfuserno, string textStatus);
        [OperationContract] FriendResult ws_friend_insert_friend_request(long pfusernoRequestor, string usernameRequestor, long pfusernumberRespondent, string usernameRespondent, string requestMessage);
        [OperationContract] FriendRequestList[] ws_friend_getlist_request_friend_for_uid(long pfuserno);
        [OperationContract] FriendResult ws_friend_approve_reject_friend_status(int idx, string acceptstatus);
        [OperationContract] FriendList[] ws_friend_getlist_friend_for_uid(long pfuserno);
        [OperationContract] FriendResult ws_friend_delete_friend(long pfuserno, string username, long pfusernofriend, string usernamefriend);
        [OperationContract] FriendResult ws_friend_insert_block_friend(long pfuserno, string username, long pfusernoblock, string usernameblock);
        [OperationContract] string get_profile_avatar_directory_by_uid(string puserno);
        [OperationContract] string upload_profile_avatar_by_imagebyte_fileserverpath(byte[] image, string pathonserver);
        [OperationContract] object[] ws_platform_account_insert_update_profile_avatar_for_uid(long puserno, string img_name, string img_path, string img_type, string client_ip);
        [OperationContract] grouplist[] ws_get_GroupList(string user);
        [OperationContract] string ws_delete_user_group(string user, string groupname);
        [OperationContract] void ws_insert_GGIM_Login_Log(long pfuserno, string machine_key, string machine_ip, string client_version);
        [OperationContract] void ws_insert_GGIM_Session_Log(long pfuserno, string machine_key, string machine_ip, string client_version);
        [OperationContract] void ws_insert_GGIM_Change_Codename_Log(long pfuserno, string machine_key, string machine_ip, string codename);
        [OperationContract] void ws_insert_GGIM_Change_Status_Log(long pfuserno, string machine_key, string machine_ip, string status_text);
        [OperationContract] void ws_insert_GGIM_Group_Create_Log(long pfuserno, string machine_key, string machine_ip, string group_key);
        [OperationContract] void ws_insert_GGIM_Group_Leave_Log(long pfuserno, string machine_key, string machine_ip, string group_key);
        [OperationContract] void ws_insert_GGIM_HotKey_Setting_Log(long pfuserno, string machine_key, string machine_ip, string key_setting);
        [OperationContract] void ws_insert_GGIM_TextChat_Log(long pfuserno, string machine_key, string machine_ip, int chat_type, string chat_msg);
        [OperationContract] void ws_insert_GGIM_VoiceChat_Log(long pfuserno, string machine_key, string machine_ip, int voice_type, int voice_event_type, string voice_event_date);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SignInService : ISignInService
    {
        private readonly JObject data;
        private readonly JArray groups;
        // Friend requests, friendships and blocks, one record for each pair of users: status W (waiting), A (friends) or B (blocked).
        private readonly List<Request> requests = new List<Request>();
        private readonly Dictionary<string, byte[]> uploads = new Dictionary<string, byte[]>();
        private int lastIdx;

        private class Request { public int IDX; public long From, To; public string Message, Status; public DateTime Date; }

        public SignInService(JObject data)
        {
            this.data = data;
            groups = data["groups"] as JArray ?? new JArray();
            foreach (JToken pair in data["friends"] ?? new JArray())
                requests.Add(new Request { IDX = ++lastIdx, From = (long)pair[0], To = (long)pair[1], Status = "A", Date = DateTime.Now });
        }

        public Authen ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip(string username, string password, string email, int appid, string machine_key, string machine_launcherversion, string machine_ip)
        {
            JToken user = data["users"].FirstOrDefault(u => (string)u["username"] == username);
            // "password" is one MD5 or a list of them (a Facebook user's differs per program's salt).
            if (user == null || !(user["password"] as JArray ?? new JArray(user["password"])).Values<string>().Contains(password))
                return new Authen { Status = false, txtResult = user == null ? "unknown user" : "wrong password" };
            return new Authen { Status = true, PFUserID = (string)user["pfuserid"], PFUserNo = (int)user["pfuserno"], TokenID = Guid.NewGuid().ToString("N"), txtResult = "ok" };
        }

        public NewsContent[] ws_getnewslist_by_game_language_count_all(string language, int count)
        {
            return data["news"].Take(count).Select(n => n.ToObject<NewsContent>()).ToArray();
        }

        public GameDetail[] sp_game_list_get_game_detail_by_lang(string country)
        {
            return data["games"].Select(g => g.ToObject<GameDetail>()).ToArray();
        }

        private JToken User(long pfuserno) { return data["users"].FirstOrDefault(u => (long)u["pfuserno"] == pfuserno); }

        private static string Codename(JToken u) { return (string)u["codename"] ?? (string)u["username"]; }

        private static bool Matches(JToken u, string word) { return new[] { (string)u["username"], Codename(u) }.Any(s => s.IndexOf(word.Trim(), StringComparison.OrdinalIgnoreCase) >= 0); }

        private Request Between(long a, long b) { return requests.FirstOrDefault(r => r.From == a && r.To == b || r.From == b && r.To == a); }

        private static FriendResult Result(string failure) { return new FriendResult { Status = failure == null, resultCode = failure == null ? "0" : "1", resultMsg = failure ?? "ok", Exception = "" }; }

        private static void Log(string what, params object[] values) { Console.WriteLine(DateTime.Now.ToString("s") + " " + what + ": " + string.Join(" | ", values)); }

        private static Friend Profile(JToken u, string code)
        {
            return new Friend { UID = (string)u["pfuserno"], Username = (string)u["username"], CodeName = Codename(u), TextStatus = (string)u["textstatus"] ?? "", ImgSource = (string)u["imgsource"] ?? "", Code = code };
        }

        private FriendList Listed(Request r, long pfuserno)
        {
            JToken f = User(r.From == pfuserno ? r.To : r.From);
            return new FriendList { IDX = r.IDX.ToString(), CreateDate = r.Date, UIDFriend = (string)f["pfuserno"], UsernameFriend = (string)f["username"], CodeNameFriend = Codename(f), TextStatus = (string)f["textstatus"] ?? "",
                ImgNameFriend = (string)f["imgname"] ?? "", ImgSourceFriend = (string)f["imgsource"] ?? "", ImgTypeFriend = (string)f["imgtype"] ?? "", ImageURLFriend = (string)f["imageurl"] ?? "" };
        }

        public Friend[] ws_friend_search_friend(long pfuserno, string searchword)
        {
            return data["users"].Where(u => (long)u["pfuserno"] != pfuserno && Matches(u, searchword)).Select(u => Profile(u, Between(pfuserno, (long)u["pfuserno"]) == null ? "0" : "-1")).ToArray();
        }

        public FriendList[] ws_friend_getlist_friend_for_uid(long pfuserno)
        {
            return requests.Where(r => r.Status == "A" && (r.From == pfuserno || r.To == pfuserno)).Select(r => Listed(r, pfuserno)).ToArray();
        }

        public FriendList[] ws_friend_search_friendlist(long pfuserno, string searchword)
        {
            return ws_friend_getlist_friend_for_uid(pfuserno).Where(f => Matches(User(long.Parse(f.UIDFriend)), searchword)).ToArray();
        }

        public Friend[] ws_friend_getlist_profile_for_uid(long pfuserno)
        {
            JToken u = User(pfuserno);
            return u == null ? new Friend[0] : new[] { Profile(u, "0") };
        }

        public string ws_friend_get_codename_for_uid(long pfuserno)
        {
            JToken u = User(pfuserno);
            return u == null ? "" : Codename(u);
        }

        public string ws_friend_update_codename(long pfuserno, string codename, string clientIP)
        {
            JToken u = User(pfuserno);
            if (u == null) return "unknown user";
            u["codename"] = codename;
            return "";
        }

        public FriendResult ws_friend_insert_textStatus_for_uid(long pfuserno, string textStatus)
        {
            JToken u = User(pfuserno);
            if (u == null) return Result("unknown user");
            u["textstatus"] = textStatus;
            return Result(null);
        }

        public FriendResult ws_friend_insert_friend_request(long pfusernoRequestor, string usernameRequestor, long pfusernumberRespondent, string usernameRespondent, string requestMessage)
        {
            if (User(pfusernoRequestor) == null || User(pfusernumberRespondent) == null || pfusernoRequestor == pfusernumberRespondent) return Result("unknown user");
            if (Between(pfusernoRequestor, pfusernumberRespondent) != null) return Result("a request, friendship or block already stands between these users");
            requests.Add(new Request { IDX = ++lastIdx, From = pfusernoRequestor, To = pfusernumberRespondent, Message = requestMessage, Status = "W", Date = DateTime.Now });
            return Result(null);
        }

        public FriendRequestList[] ws_friend_getlist_request_friend_for_uid(long pfuserno)
        {
            return requests.Where(r => r.To == pfuserno && r.Status == "W").Select(r =>
            {
                JToken u = User(r.From);
                return new FriendRequestList { IDX = r.IDX.ToString(), UIDRequest = r.From.ToString(), UsernameRequest = (string)u["username"], CodeName = Codename(u), RequestStatus = r.Status, RequestMessage = r.Message, RequestDate = r.Date,
                    TextStatus = (string)u["textstatus"] ?? "", ImgName = (string)u["imgname"] ?? "", ImgSource = (string)u["imgsource"] ?? "", ImgType = (string)u["imgtype"] ?? "", ImageURL = (string)u["imageurl"] ?? "" };
            }).ToArray();
        }

        public FriendResult ws_friend_approve_reject_friend_status(int idx, string acceptstatus)
        {
            Request r = requests.FirstOrDefault(x => x.IDX == idx && x.Status == "W");
            if (r == null) return Result("no such request");
            if (acceptstatus == "A") { r.Status = "A"; r.Date = DateTime.Now; }
            else requests.Remove(r);
            return Result(null);
        }

        public FriendResult ws_friend_delete_friend(long pfuserno, string username, long pfusernofriend, string usernamefriend)
        {
            Request r = Between(pfuserno, pfusernofriend);
            if (r == null || r.Status != "A") return Result("not friends");
            requests.Remove(r);
            return Result(null);
        }

        public FriendResult ws_friend_insert_block_friend(long pfuserno, string username, long pfusernoblock, string usernameblock)
        {
            if (User(pfusernoblock) == null) return Result("unknown user");
            requests.Remove(Between(pfuserno, pfusernoblock));
            requests.Add(new Request { IDX = ++lastIdx, From = pfuserno, To = pfusernoblock, Status = "B", Date = DateTime.Now });
            return Result(null);
        }

        // Avatars: one directory a user; an uploaded image is kept under its file name until a user's avatar names it.
        public string get_profile_avatar_directory_by_uid(string puserno) { return puserno; }

        public string upload_profile_avatar_by_imagebyte_fileserverpath(byte[] image, string pathonserver)
        {
            if (image == null || image.Length == 0) return "no image";
            uploads[pathonserver.Substring(pathonserver.LastIndexOfAny(new[] { '\\', '/' }) + 1)] = image;
            return "OK";
        }

        public object[] ws_platform_account_insert_update_profile_avatar_for_uid(long puserno, string img_name, string img_path, string img_type, string client_ip)
        {
            JToken u = User(puserno);
            byte[] image;
            if (u == null || !uploads.TryGetValue(img_name, out image)) return new object[0];
            u["imgname"] = img_name; u["imgsource"] = Convert.ToBase64String(image); u["imgtype"] = img_type; u["imageurl"] = img_path;
            return new object[] { img_name, img_path, img_type };
        }

        // Groups: the data's {"pfuserno", "room"} entries and the groups created since; the user is "<pfuserno>@<im server>".
        public grouplist[] ws_get_GroupList(string user)
        {
            return groups.Where(g => (string)g["pfuserno"] == user.Split('@')[0]).Select(g => new grouplist { RoomName = (string)g["room"] }).ToArray();
        }

        public string ws_delete_user_group(string user, string groupname)
        {
            List<JToken> left = groups.Where(g => (string)g["pfuserno"] == user.Split('@')[0] && (string)g["room"] == groupname).ToList();
            left.ForEach(g => g.Remove());
            return left.Count > 0 ? "OK" : "not in group";
        }

        public void ws_insert_GGIM_Group_Create_Log(long pfuserno, string machine_key, string machine_ip, string group_key)
        {
            Log("group create", pfuserno, machine_key, machine_ip, group_key);
            groups.Add(new JObject { ["pfuserno"] = pfuserno, ["room"] = group_key });
        }

        public void ws_insert_GGIM_Login_Log(long pfuserno, string machine_key, string machine_ip, string client_version) { Log("login", pfuserno, machine_key, machine_ip, client_version); }
        public void ws_insert_GGIM_Session_Log(long pfuserno, string machine_key, string machine_ip, string client_version) { Log("session", pfuserno, machine_key, machine_ip, client_version); }
        public void ws_insert_GGIM_Change_Codename_Log(long pfuserno, string machine_key, string machine_ip, string codename) { Log("change codename", pfuserno, machine_key, machine_ip, codename); }
        public void ws_insert_GGIM_Change_Status_Log(long pfuserno, string machine_key, string machine_ip, string status_text) { Log("change status", pfuserno, machine_key, machine_ip, status_text); }
        public void ws_insert_GGIM_Group_Leave_Log(long pfuserno, string machine_key, string machine_ip, string group_key) { Log("group leave", pfuserno, machine_key, machine_ip, group_key); }
        public void ws_insert_GGIM_HotKey_Setting_Log(long pfuserno, string machine_key, string machine_ip, string key_setting) { Log("hotkey setting", pfuserno, machine_key, machine_ip, key_setting); }
        public void ws_insert_GGIM_TextChat_Log(long pfuserno, string machine_key, string machine_ip, int chat_type, string chat_msg) { Log("text chat", pfuserno, machine_key, machine_ip, chat_type, chat_msg); }
        public void ws_insert_GGIM_VoiceChat_Log(long pfuserno, string machine_key, string machine_ip, int voice_type, int voice_event_type, string voice_event_date) { Log("voice chat", pfuserno, machine_key, machine_ip, voice_type, voice_event_type, voice_event_date); }

        public static ServiceHost Open(JObject data, string url)
        {
            ServiceHost host = new ServiceHost(new SignInService(data), new Uri(url));
            // Pictures travel as base64 strings (avatar uploads up to 500 KB): no size or string quota below the client's.
            host.AddServiceEndpoint(typeof(ISignInService), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue, ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max }, "");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            ServiceHost host = Open(JObject.Parse(System.IO.File.ReadAllText(args[0])), args.Length > 1 ? args[1] : "http://127.0.0.1:8733/WS_GG_Launcher.svc");
            Console.WriteLine("Listening on " + host.BaseAddresses[0] + "; Enter stops.");
            // With no terminal on its input (ReadLine gives null at once) it serves until it is stopped.
            if (Console.ReadLine() == null) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            host.Close();
        }
    }
}
