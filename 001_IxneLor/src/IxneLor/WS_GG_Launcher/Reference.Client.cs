namespace IxneLor.WS_GG_Launcher {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IWS_GG_LauncherChannel : IxneLor.WS_GG_Launcher.IWS_GG_Launcher, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class WS_GG_LauncherClient : System.ServiceModel.ClientBase<IxneLor.WS_GG_Launcher.IWS_GG_Launcher>, IxneLor.WS_GG_Launcher.IWS_GG_Launcher {
        
        public WS_GG_LauncherClient() {
        }
        
        public WS_GG_LauncherClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WS_GG_LauncherClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public IxneLor.WS_GG_Launcher.Friend[] ws_friend_search_friend(long pfuserno, string searchword) {
            return base.Channel.ws_friend_search_friend(pfuserno, searchword);
        }
        
        public string ws_friend_get_codename_for_uid(long pfuserno) {
            return base.Channel.ws_friend_get_codename_for_uid(pfuserno);
        }
        
        public string ws_friend_update_codename(long pfuserno, string codename, string clientIP) {
            return base.Channel.ws_friend_update_codename(pfuserno, codename, clientIP);
        }
        
        public void ws_set_last_TimeStamp(string user, string roomName, string timestamp) {
            base.Channel.ws_set_last_TimeStamp(user, roomName, timestamp);
        }
        
        public string ws_get_Last_TimeStamp(string user, string roomName) {
            return base.Channel.ws_get_Last_TimeStamp(user, roomName);
        }
        
        public IxneLor.WS_GG_Launcher.grouplist[] ws_get_GroupList(string user) {
            return base.Channel.ws_get_GroupList(user);
        }
        
        public string ws_delete_user_group(string user, string groupname) {
            return base.Channel.ws_delete_user_group(user, groupname);
        }
        
        public void ws_insert_GGIM_Button_Start_Log(long pfuserno, string machine_key, string machine_ip) {
            base.Channel.ws_insert_GGIM_Button_Start_Log(pfuserno, machine_key, machine_ip);
        }
        
        public void ws_insert_GGIM_Change_Codename_Log(long pfuserno, string machine_key, string machine_ip, string codename) {
            base.Channel.ws_insert_GGIM_Change_Codename_Log(pfuserno, machine_key, machine_ip, codename);
        }
        
        public void ws_insert_GGIM_Change_Status_Log(long pfuserno, string machine_key, string machine_ip, string status_text) {
            base.Channel.ws_insert_GGIM_Change_Status_Log(pfuserno, machine_key, machine_ip, status_text);
        }
        
        public void ws_insert_GGIM_Group_Create_Log(long pfuserno, string machine_key, string machine_ip, string group_key) {
            base.Channel.ws_insert_GGIM_Group_Create_Log(pfuserno, machine_key, machine_ip, group_key);
        }
        
        public void ws_insert_GGIM_Group_Join_Log(long pfuserno, string machine_key, string machine_ip, string group_key) {
            base.Channel.ws_insert_GGIM_Group_Join_Log(pfuserno, machine_key, machine_ip, group_key);
        }
        
        public void ws_insert_GGIM_Group_Leave_Log(long pfuserno, string machine_key, string machine_ip, string group_key) {
            base.Channel.ws_insert_GGIM_Group_Leave_Log(pfuserno, machine_key, machine_ip, group_key);
        }
        
        public void ws_insert_GGIM_HotKey_Setting_Log(long pfuserno, string machine_key, string machine_ip, string key_setting) {
            base.Channel.ws_insert_GGIM_HotKey_Setting_Log(pfuserno, machine_key, machine_ip, key_setting);
        }
        
        public void ws_insert_GGIM_Login_Log(long pfuserno, string machine_key, string machine_ip, string client_version) {
            base.Channel.ws_insert_GGIM_Login_Log(pfuserno, machine_key, machine_ip, client_version);
        }
        
        public void ws_insert_GGIM_Session_Log(long pfuserno, string machine_key, string machine_ip, string client_version) {
            base.Channel.ws_insert_GGIM_Session_Log(pfuserno, machine_key, machine_ip, client_version);
        }
        
        public void ws_insert_GGIM_TextChat_Log(long pfuserno, string machine_key, string machine_ip, int chat_type, string chat_msg) {
            base.Channel.ws_insert_GGIM_TextChat_Log(pfuserno, machine_key, machine_ip, chat_type, chat_msg);
        }
        
        public void ws_insert_GGIM_VoiceChat_Log(long pfuserno, string machine_key, string machine_ip, int voice_type, int voice_event_type, string voice_event_date) {
            base.Channel.ws_insert_GGIM_VoiceChat_Log(pfuserno, machine_key, machine_ip, voice_type, voice_event_type, voice_event_date);
        }
        
        public int ws_ggplatform_Update_TB_Platform_Profile_Avartar_imgName_ImgSource_ImgType_by_UID(string image_name, string image_source, string image_type, string UID) {
            return base.Channel.ws_ggplatform_Update_TB_Platform_Profile_Avartar_imgName_ImgSource_ImgType_by_UID(image_name, image_source, image_type, UID);
        }
        
        public string get_profile_avatar_directory_by_uid(string puserno) {
            return base.Channel.get_profile_avatar_directory_by_uid(puserno);
        }
        
        public string upload_profile_avatar_by_imagebyte_fileserverpath(byte[] image, string pathonserver) {
            return base.Channel.upload_profile_avatar_by_imagebyte_fileserverpath(image, pathonserver);
        }
        
        public object[] ws_platform_account_insert_update_profile_avatar_for_uid(long puserno, string img_name, string img_path, string img_type, string client_ip) {
            return base.Channel.ws_platform_account_insert_update_profile_avatar_for_uid(puserno, img_name, img_path, img_type, client_ip);
        }
        
        public IxneLor.WS_GG_Launcher.profile ws_get_public_profile_for_uid(long puserno) {
            return base.Channel.ws_get_public_profile_for_uid(puserno);
        }
        
        public long sp_logs_hardware_spec_insert(int pfuserno, string session_key, string processor, string memory, string operatingsystem, string displayname, string displaymemory, string screenresolution, string directxversion, string sounddevice) {
            return base.Channel.sp_logs_hardware_spec_insert(pfuserno, session_key, processor, memory, operatingsystem, displayname, displaymemory, screenresolution, directxversion, sounddevice);
        }
        
        public long sp_account_session_start_download(int pfuserno, string session_key, string machine_ip, int download_gameid, string download_gamename, string download_filelink, string download_filename, long download_original_filesize, int download_speedlimit) {
            return base.Channel.sp_account_session_start_download(pfuserno, session_key, machine_ip, download_gameid, download_gamename, download_filelink, download_filename, download_original_filesize, download_speedlimit);
        }
        
        public bool sp_account_session_stop_download(long log_idx, int pfuserno, string session_key, long file_size) {
            return base.Channel.sp_account_session_stop_download(log_idx, pfuserno, session_key, file_size);
        }
        
        public bool sp_account_session_complete_download(long log_idx, int pfuserno, string session_key, string download_hash, int download_hashcheck, long download_filesize) {
            return base.Channel.sp_account_session_complete_download(log_idx, pfuserno, session_key, download_hash, download_hashcheck, download_filesize);
        }
        
        public bool sp_account_session_update_downloadspeedlimit(long log_idx, int pfuserno, string session_key, int download_speedlimit) {
            return base.Channel.sp_account_session_update_downloadspeedlimit(log_idx, pfuserno, session_key, download_speedlimit);
        }
        
        public IxneLor.WS_GG_Launcher.Authen ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip(string username, string password, string email, int appid, string machine_key, string machine_launcherversion, string machine_ip) {
            return base.Channel.ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip(username, password, email, appid, machine_key, machine_launcherversion, machine_ip);
        }
        
        public bool sp_account_session_check_session_by_pfuserno_sessionkey_machineip(int pfuserno, string session_key, string machine_ip) {
            return base.Channel.sp_account_session_check_session_by_pfuserno_sessionkey_machineip(pfuserno, session_key, machine_ip);
        }
        
        public IxneLor.WS_GG_Launcher.GameStart ws_game_getparam_by_username_password_email_gender_gameid_machineip_sessionkey(string username, string password, string email, int gameid, string gender, string machine_ip, string session_key) {
            return base.Channel.ws_game_getparam_by_username_password_email_gender_gameid_machineip_sessionkey(username, password, email, gameid, gender, machine_ip, session_key);
        }
        
        public IxneLor.WS_GG_Launcher.NewsContent[] ws_getnewslist_by_game_language_count(int game_id, string language, int count) {
            return base.Channel.ws_getnewslist_by_game_language_count(game_id, language, count);
        }
        
        public IxneLor.WS_GG_Launcher.NewsContent[] ws_getnewslist_by_game_language_count_all(string language, int count) {
            return base.Channel.ws_getnewslist_by_game_language_count_all(language, count);
        }
        
        public IxneLor.WS_GG_Launcher.NewsContent[] ws_getadslist_by_language(string language) {
            return base.Channel.ws_getadslist_by_language(language);
        }
        
        public bool sp_game_list_get_game_status_by_lang_gameid(int gameid) {
            return base.Channel.sp_game_list_get_game_status_by_lang_gameid(gameid);
        }
        
        public IxneLor.WS_GG_Launcher.GameDetail[] sp_game_list_get_game_detail_by_lang(string country) {
            return base.Channel.sp_game_list_get_game_detail_by_lang(country);
        }
        
        public IxneLor.WS_GG_Launcher.GameDetail sp_game_list_get_game_detail_by_lang_gameid(string lang, int gameid) {
            return base.Channel.sp_game_list_get_game_detail_by_lang_gameid(lang, gameid);
        }
        
        public string get_application_secretkey(string key) {
            return base.Channel.get_application_secretkey(key);
        }
        
        public IxneLor.WS_GG_Launcher.Friend[] ws_friend_search_friend_by_codename(long pfuserno, string codename) {
            return base.Channel.ws_friend_search_friend_by_codename(pfuserno, codename);
        }
        
        public IxneLor.WS_GG_Launcher.FriendResult ws_friend_insert_textStatus_for_uid(long pfuserno, string textStatus) {
            return base.Channel.ws_friend_insert_textStatus_for_uid(pfuserno, textStatus);
        }
        
        public IxneLor.WS_GG_Launcher.Friend[] ws_friend_getlist_profile_for_uid(long pfuserno) {
            return base.Channel.ws_friend_getlist_profile_for_uid(pfuserno);
        }
        
        public IxneLor.WS_GG_Launcher.FriendResult ws_friend_insert_friend_request(long pfusernoRequestor, string usernameRequestor, long pfusernumberRespondent, string usernameRespondent, string requestMessage) {
            return base.Channel.ws_friend_insert_friend_request(pfusernoRequestor, usernameRequestor, pfusernumberRespondent, usernameRespondent, requestMessage);
        }
        
        public IxneLor.WS_GG_Launcher.FriendRequestList[] ws_friend_getlist_request_friend_for_uid(long pfuserno) {
            return base.Channel.ws_friend_getlist_request_friend_for_uid(pfuserno);
        }
        
        public IxneLor.WS_GG_Launcher.FriendList[] ws_friend_getlist_friend_for_uid(long pfuserno) {
            return base.Channel.ws_friend_getlist_friend_for_uid(pfuserno);
        }
        
        public IxneLor.WS_GG_Launcher.FriendRequestList[] ws_friend_getlist_wait_for_accept_friend_for_uid(long pfuserno) {
            return base.Channel.ws_friend_getlist_wait_for_accept_friend_for_uid(pfuserno);
        }
        
        public IxneLor.WS_GG_Launcher.FriendResult ws_friend_approve_reject_friend_status(int idx, string acceptstatus) {
            return base.Channel.ws_friend_approve_reject_friend_status(idx, acceptstatus);
        }
        
        public IxneLor.WS_GG_Launcher.NotificationList ws_friend_getlist_notification_amount_for_uid(long pfuserno) {
            return base.Channel.ws_friend_getlist_notification_amount_for_uid(pfuserno);
        }
        
        public IxneLor.WS_GG_Launcher.FriendResult ws_friend_insert_block_friend(long pfuserno, string username, long pfusernoblock, string usernameblock) {
            return base.Channel.ws_friend_insert_block_friend(pfuserno, username, pfusernoblock, usernameblock);
        }
        
        public IxneLor.WS_GG_Launcher.FriendResult ws_friend_delete_block_friend(long pfuserno, long pfusernoblock) {
            return base.Channel.ws_friend_delete_block_friend(pfuserno, pfusernoblock);
        }
        
        public IxneLor.WS_GG_Launcher.FriendResult ws_friend_delete_friend(long pfuserno, string username, long pfusernofriend, string usernamefriend) {
            return base.Channel.ws_friend_delete_friend(pfuserno, username, pfusernofriend, usernamefriend);
        }
        
        public IxneLor.WS_GG_Launcher.FriendList[] ws_friend_search_friendlist(long pfuserno, string searchword) {
            return base.Channel.ws_friend_search_friendlist(pfuserno, searchword);
        }
    }
}
