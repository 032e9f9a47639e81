/*
 * Data contracts for the launcher web service's replies. Each type's contract name and namespace
 * must match the service's wire names, which is why some names such as grouplist and profile are
 * lowercase. Every type implements IExtensibleDataObject, so members the service sends but the
 * class does not declare are kept in ExtensionData rather than dropped. GameStart,
 * NotificationList and profile declare no members, so all of their received content lands there.
 */
namespace IxneLor.WS_GG_Launcher {
    using System.Runtime.Serialization;
    
    [DataContract(Name="Authen", Namespace="http://schemas.datacontract.org/2004/07/WCFService")]
    public partial class Authen : object, IExtensibleDataObject {
        /// <summary>
        /// The serializer fills this with any received elements that have no matching DataMember,
        /// and writes them back out if the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember] public bool Status { get; set; }
        [DataMember] public string PFUserID { get; set; }
        /// <summary>
        /// PFUserNo is an int here, while many client operations take the user number as a long.
        /// </summary>
        [DataMember] public int PFUserNo { get; set; }
        [DataMember] public string TokenID { get; set; }
        [DataMember] public string ConfigMode { get; set; }
        [DataMember] public string txtResult { get; set; }
    }
    
    [DataContract(Name="Friend", Namespace="http://schemas.datacontract.org/2004/07/WCFService")]
    public partial class Friend : object, IExtensibleDataObject {
        public ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// UID travels as a string, unlike the numeric user numbers the service operations take as
        /// parameters.
        /// </summary>
        [DataMember] public string UID { get; set; }
        [DataMember] public string Username { get; set; }
        [DataMember] public string AccountStatus { get; set; }
        [DataMember] public string CodeName { get; set; }
        [DataMember] public string TextStatus { get; set; }
        [DataMember] public string ImgSource { get; set; }
        [DataMember] public string Code { get; set; }
    }
    
    [DataContract(Name="GameStart", Namespace="http://schemas.datacontract.org/2004/07/WCFService")]
    public partial class GameStart : object, IExtensibleDataObject {
        /// <summary>
        /// No DataMember is declared, so a received GameStart carries its data only in
        /// ExtensionData.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
    
    [DataContract(Name="NewsContent", Namespace="http://schemas.datacontract.org/2004/07/WCFService")]
    public partial class NewsContent : object, IExtensibleDataObject {
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember] public string Title { get; set; }
        [DataMember] public string Url { get; set; }
    }
    
    [DataContract(Name="NotificationList", Namespace="http://schemas.datacontract.org/2004/07/WCFService")]
    public partial class NotificationList : object, IExtensibleDataObject {
        public ExtensionDataObject ExtensionData { get; set; }
    }
    
    [DataContract(Name="grouplist", Namespace="http://schemas.datacontract.org/2004/07/WCFService")]
    public partial class grouplist : object, IExtensibleDataObject {
        public ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// wMessenger.GroupChatList joins a room by this name and appends the conference domain to
        /// it to build the unread-count key.
        /// </summary>
        [DataMember] public string RoomName { get; set; }
        /// <summary>
        /// This count is added to that room's unread total when the group list is loaded.
        /// </summary>
        [DataMember] public int UnreadCount { get; set; }
    }
    
    [DataContract(Name="profile", Namespace="http://schemas.datacontract.org/2004/07/WCFService")]
    public partial class profile : object, IExtensibleDataObject {
        public ExtensionDataObject ExtensionData { get; set; }
    }
    
}
