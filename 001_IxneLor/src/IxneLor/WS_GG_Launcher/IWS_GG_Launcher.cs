namespace IxneLor.WS_GG_Launcher {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WS_GG_Launcher.IWS_GG_Launcher")]
    public interface IWS_GG_Launcher {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_search_friend", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_search_friendResponse")]
        IxneLor.WS_GG_Launcher.Friend[] ws_friend_search_friend(long pfuserno, string searchword);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_get_codename_for_uid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_get_codename_for_uidResponse")]
        string ws_friend_get_codename_for_uid(long pfuserno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_update_codename", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_update_codenameResponse")]
        string ws_friend_update_codename(long pfuserno, string codename, string clientIP);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_set_last_TimeStamp", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_set_last_TimeStampResponse")]
        void ws_set_last_TimeStamp(string user, string roomName, string timestamp);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_get_Last_TimeStamp", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_get_Last_TimeStampResponse")]
        string ws_get_Last_TimeStamp(string user, string roomName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_get_GroupList", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_get_GroupListResponse")]
        IxneLor.WS_GG_Launcher.grouplist[] ws_get_GroupList(string user);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_delete_user_group", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_delete_user_groupResponse")]
        string ws_delete_user_group(string user, string groupname);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Button_Start_Log", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Button_Start_LogResponse")]
        void ws_insert_GGIM_Button_Start_Log(long pfuserno, string machine_key, string machine_ip);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Change_Codename_Log", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Change_Codename_LogResponse")]
        void ws_insert_GGIM_Change_Codename_Log(long pfuserno, string machine_key, string machine_ip, string codename);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Change_Status_Log", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Change_Status_LogResponse")]
        void ws_insert_GGIM_Change_Status_Log(long pfuserno, string machine_key, string machine_ip, string status_text);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Group_Create_Log", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Group_Create_LogResponse")]
        void ws_insert_GGIM_Group_Create_Log(long pfuserno, string machine_key, string machine_ip, string group_key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Group_Join_Log", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Group_Join_LogResponse")]
        void ws_insert_GGIM_Group_Join_Log(long pfuserno, string machine_key, string machine_ip, string group_key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Group_Leave_Log", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Group_Leave_LogResponse")]
        void ws_insert_GGIM_Group_Leave_Log(long pfuserno, string machine_key, string machine_ip, string group_key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_HotKey_Setting_Log", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_HotKey_Setting_LogResponse")]
        void ws_insert_GGIM_HotKey_Setting_Log(long pfuserno, string machine_key, string machine_ip, string key_setting);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Login_Log", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Login_LogResponse")]
        void ws_insert_GGIM_Login_Log(long pfuserno, string machine_key, string machine_ip, string client_version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Session_Log", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_Session_LogResponse")]
        void ws_insert_GGIM_Session_Log(long pfuserno, string machine_key, string machine_ip, string client_version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_TextChat_Log", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_TextChat_LogResponse")]
        void ws_insert_GGIM_TextChat_Log(long pfuserno, string machine_key, string machine_ip, int chat_type, string chat_msg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_VoiceChat_Log", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_insert_GGIM_VoiceChat_LogResponse")]
        void ws_insert_GGIM_VoiceChat_Log(long pfuserno, string machine_key, string machine_ip, int voice_type, int voice_event_type, string voice_event_date);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_ggplatform_Update_TB_Platform_Profile_Avartar" +
            "_imgName_ImgSource_ImgType_by_UID", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_ggplatform_Update_TB_Platform_Profile_Avartar" +
            "_imgName_ImgSource_ImgType_by_UIDResponse")]
        int ws_ggplatform_Update_TB_Platform_Profile_Avartar_imgName_ImgSource_ImgType_by_UID(string image_name, string image_source, string image_type, string UID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/get_profile_avatar_directory_by_uid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/get_profile_avatar_directory_by_uidResponse")]
        string get_profile_avatar_directory_by_uid(string puserno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/upload_profile_avatar_by_imagebyte_fileserverpath", ReplyAction="http://tempuri.org/IWS_GG_Launcher/upload_profile_avatar_by_imagebyte_fileserverpathResponse")]
        string upload_profile_avatar_by_imagebyte_fileserverpath(byte[] image, string pathonserver);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_platform_account_insert_update_profile_avatar_" +
            "for_uid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_platform_account_insert_update_profile_avatar_" +
            "for_uidResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.NewsContent[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.NewsContent))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.Friend[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.Friend))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.grouplist[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.grouplist))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.profile))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.Authen))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.GameStart))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.FriendRequestList))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.GameDetail[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.GameDetail))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.NotificationList))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.FriendRequestList[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.FriendResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.FriendList[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(IxneLor.WS_GG_Launcher.FriendList))]
        object[] ws_platform_account_insert_update_profile_avatar_for_uid(long puserno, string img_name, string img_path, string img_type, string client_ip);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_get_public_profile_for_uid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_get_public_profile_for_uidResponse")]
        IxneLor.WS_GG_Launcher.profile ws_get_public_profile_for_uid(long puserno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/sp_logs_hardware_spec_insert", ReplyAction="http://tempuri.org/IWS_GG_Launcher/sp_logs_hardware_spec_insertResponse")]
        long sp_logs_hardware_spec_insert(int pfuserno, string session_key, string processor, string memory, string operatingsystem, string displayname, string displaymemory, string screenresolution, string directxversion, string sounddevice);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/sp_account_session_start_download", ReplyAction="http://tempuri.org/IWS_GG_Launcher/sp_account_session_start_downloadResponse")]
        long sp_account_session_start_download(int pfuserno, string session_key, string machine_ip, int download_gameid, string download_gamename, string download_filelink, string download_filename, long download_original_filesize, int download_speedlimit);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/sp_account_session_stop_download", ReplyAction="http://tempuri.org/IWS_GG_Launcher/sp_account_session_stop_downloadResponse")]
        bool sp_account_session_stop_download(long log_idx, int pfuserno, string session_key, long file_size);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/sp_account_session_complete_download", ReplyAction="http://tempuri.org/IWS_GG_Launcher/sp_account_session_complete_downloadResponse")]
        bool sp_account_session_complete_download(long log_idx, int pfuserno, string session_key, string download_hash, int download_hashcheck, long download_filesize);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/sp_account_session_update_downloadspeedlimit", ReplyAction="http://tempuri.org/IWS_GG_Launcher/sp_account_session_update_downloadspeedlimitResponse" +
            "")]
        bool sp_account_session_update_downloadspeedlimit(long log_idx, int pfuserno, string session_key, int download_speedlimit);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_authen_platform_by_username_password_email_a" +
            "ppid_machinekey_machinelauncherversion_machineip", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_authen_platform_by_username_password_email_a" +
            "ppid_machinekey_machinelauncherversion_machineipResponse")]
        IxneLor.WS_GG_Launcher.Authen ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip(string username, string password, string email, int appid, string machine_key, string machine_launcherversion, string machine_ip);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/sp_account_session_check_session_by_pfuserno_sessio" +
            "nkey_machineip", ReplyAction="http://tempuri.org/IWS_GG_Launcher/sp_account_session_check_session_by_pfuserno_sessio" +
            "nkey_machineipResponse")]
        bool sp_account_session_check_session_by_pfuserno_sessionkey_machineip(int pfuserno, string session_key, string machine_ip);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_game_getparam_by_username_password_email_gend" +
            "er_gameid_machineip_sessionkey", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_game_getparam_by_username_password_email_gend" +
            "er_gameid_machineip_sessionkeyResponse")]
        IxneLor.WS_GG_Launcher.GameStart ws_game_getparam_by_username_password_email_gender_gameid_machineip_sessionkey(string username, string password, string email, int gameid, string gender, string machine_ip, string session_key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_getnewslist_by_game_language_count", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_getnewslist_by_game_language_countResponse")]
        IxneLor.WS_GG_Launcher.NewsContent[] ws_getnewslist_by_game_language_count(int game_id, string language, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_getnewslist_by_game_language_count_all", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_getnewslist_by_game_language_count_allResponse" +
            "")]
        IxneLor.WS_GG_Launcher.NewsContent[] ws_getnewslist_by_game_language_count_all(string language, int count);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_getadslist_by_language", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_getadslist_by_languageResponse")]
        IxneLor.WS_GG_Launcher.NewsContent[] ws_getadslist_by_language(string language);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/sp_game_list_get_game_status_by_lang_gameid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/sp_game_list_get_game_status_by_lang_gameidResponse" +
            "")]
        bool sp_game_list_get_game_status_by_lang_gameid(int gameid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/sp_game_list_get_game_detail_by_lang", ReplyAction="http://tempuri.org/IWS_GG_Launcher/sp_game_list_get_game_detail_by_langResponse")]
        IxneLor.WS_GG_Launcher.GameDetail[] sp_game_list_get_game_detail_by_lang(string country);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/sp_game_list_get_game_detail_by_lang_gameid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/sp_game_list_get_game_detail_by_lang_gameidResponse" +
            "")]
        IxneLor.WS_GG_Launcher.GameDetail sp_game_list_get_game_detail_by_lang_gameid(string lang, int gameid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/get_application_secretkey", ReplyAction="http://tempuri.org/IWS_GG_Launcher/get_application_secretkeyResponse")]
        string get_application_secretkey(string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_search_friend_by_codename", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_search_friend_by_codenameResponse")]
        IxneLor.WS_GG_Launcher.Friend[] ws_friend_search_friend_by_codename(long pfuserno, string codename);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_insert_textStatus_for_uid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_insert_textStatus_for_uidResponse")]
        IxneLor.WS_GG_Launcher.FriendResult ws_friend_insert_textStatus_for_uid(long pfuserno, string textStatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_getlist_profile_for_uid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_getlist_profile_for_uidResponse")]
        IxneLor.WS_GG_Launcher.Friend[] ws_friend_getlist_profile_for_uid(long pfuserno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_insert_friend_request", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_insert_friend_requestResponse")]
        IxneLor.WS_GG_Launcher.FriendResult ws_friend_insert_friend_request(long pfusernoRequestor, string usernameRequestor, long pfusernumberRespondent, string usernameRespondent, string requestMessage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_getlist_request_friend_for_uid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_getlist_request_friend_for_uidResponse" +
            "")]
        IxneLor.WS_GG_Launcher.FriendRequestList[] ws_friend_getlist_request_friend_for_uid(long pfuserno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_getlist_friend_for_uid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_getlist_friend_for_uidResponse")]
        IxneLor.WS_GG_Launcher.FriendList[] ws_friend_getlist_friend_for_uid(long pfuserno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_getlist_wait_for_accept_friend_for_uid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_getlist_wait_for_accept_friend_for_uidResponse" +
            "")]
        IxneLor.WS_GG_Launcher.FriendRequestList[] ws_friend_getlist_wait_for_accept_friend_for_uid(long pfuserno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_approve_reject_friend_status", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_approve_reject_friend_statusResponse")]
        IxneLor.WS_GG_Launcher.FriendResult ws_friend_approve_reject_friend_status(int idx, string acceptstatus);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_getlist_notification_amount_for_uid", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_getlist_notification_amount_for_uidResponse" +
            "")]
        IxneLor.WS_GG_Launcher.NotificationList ws_friend_getlist_notification_amount_for_uid(long pfuserno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_insert_block_friend", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_insert_block_friendResponse")]
        IxneLor.WS_GG_Launcher.FriendResult ws_friend_insert_block_friend(long pfuserno, string username, long pfusernoblock, string usernameblock);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_delete_block_friend", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_delete_block_friendResponse")]
        IxneLor.WS_GG_Launcher.FriendResult ws_friend_delete_block_friend(long pfuserno, long pfusernoblock);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_delete_friend", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_delete_friendResponse")]
        IxneLor.WS_GG_Launcher.FriendResult ws_friend_delete_friend(long pfuserno, string username, long pfusernofriend, string usernamefriend);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWS_GG_Launcher/ws_friend_search_friendlist", ReplyAction="http://tempuri.org/IWS_GG_Launcher/ws_friend_search_friendlistResponse")]
        IxneLor.WS_GG_Launcher.FriendList[] ws_friend_search_friendlist(long pfuserno, string searchword);
    }
}
