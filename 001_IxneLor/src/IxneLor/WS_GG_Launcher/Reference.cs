namespace IxneLor.WS_GG_Launcher {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="GameDetail", Namespace="http://schemas.datacontract.org/2004/07/WCFService")]
    public class GameDetail : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientFileNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientGameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientHashField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientHashFileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientPatchField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientSizeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ClientVersionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FullClientField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GameDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GameFullNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GameHaveSexField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GameIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GameImageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GameNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GamePlatformField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GameTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImageLogoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImagePathField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LoginTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RegistryFormatField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RegistryKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RegistryPathField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RegistryTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WebAdsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WebContactField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WebNewsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WebRefillField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WebRegisterField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WebSiteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string hasGenderField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string langField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientFileName {
            get {
                return this.ClientFileNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientFileNameField, value) != true)) {
                    this.ClientFileNameField = value;
                    this.RaisePropertyChanged("ClientFileName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientGame {
            get {
                return this.ClientGameField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientGameField, value) != true)) {
                    this.ClientGameField = value;
                    this.RaisePropertyChanged("ClientGame");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientHash {
            get {
                return this.ClientHashField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientHashField, value) != true)) {
                    this.ClientHashField = value;
                    this.RaisePropertyChanged("ClientHash");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientHashFile {
            get {
                return this.ClientHashFileField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientHashFileField, value) != true)) {
                    this.ClientHashFileField = value;
                    this.RaisePropertyChanged("ClientHashFile");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientPatch {
            get {
                return this.ClientPatchField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientPatchField, value) != true)) {
                    this.ClientPatchField = value;
                    this.RaisePropertyChanged("ClientPatch");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientSize {
            get {
                return this.ClientSizeField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientSizeField, value) != true)) {
                    this.ClientSizeField = value;
                    this.RaisePropertyChanged("ClientSize");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientVersion {
            get {
                return this.ClientVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.ClientVersionField, value) != true)) {
                    this.ClientVersionField = value;
                    this.RaisePropertyChanged("ClientVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FullClient {
            get {
                return this.FullClientField;
            }
            set {
                if ((object.ReferenceEquals(this.FullClientField, value) != true)) {
                    this.FullClientField = value;
                    this.RaisePropertyChanged("FullClient");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GameDescription {
            get {
                return this.GameDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.GameDescriptionField, value) != true)) {
                    this.GameDescriptionField = value;
                    this.RaisePropertyChanged("GameDescription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GameFullName {
            get {
                return this.GameFullNameField;
            }
            set {
                if ((object.ReferenceEquals(this.GameFullNameField, value) != true)) {
                    this.GameFullNameField = value;
                    this.RaisePropertyChanged("GameFullName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GameHaveSex {
            get {
                return this.GameHaveSexField;
            }
            set {
                if ((object.ReferenceEquals(this.GameHaveSexField, value) != true)) {
                    this.GameHaveSexField = value;
                    this.RaisePropertyChanged("GameHaveSex");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GameID {
            get {
                return this.GameIDField;
            }
            set {
                if ((object.ReferenceEquals(this.GameIDField, value) != true)) {
                    this.GameIDField = value;
                    this.RaisePropertyChanged("GameID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GameImage {
            get {
                return this.GameImageField;
            }
            set {
                if ((object.ReferenceEquals(this.GameImageField, value) != true)) {
                    this.GameImageField = value;
                    this.RaisePropertyChanged("GameImage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GameName {
            get {
                return this.GameNameField;
            }
            set {
                if ((object.ReferenceEquals(this.GameNameField, value) != true)) {
                    this.GameNameField = value;
                    this.RaisePropertyChanged("GameName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GamePlatform {
            get {
                return this.GamePlatformField;
            }
            set {
                if ((object.ReferenceEquals(this.GamePlatformField, value) != true)) {
                    this.GamePlatformField = value;
                    this.RaisePropertyChanged("GamePlatform");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GameType {
            get {
                return this.GameTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.GameTypeField, value) != true)) {
                    this.GameTypeField = value;
                    this.RaisePropertyChanged("GameType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImageLogo {
            get {
                return this.ImageLogoField;
            }
            set {
                if ((object.ReferenceEquals(this.ImageLogoField, value) != true)) {
                    this.ImageLogoField = value;
                    this.RaisePropertyChanged("ImageLogo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImagePath {
            get {
                return this.ImagePathField;
            }
            set {
                if ((object.ReferenceEquals(this.ImagePathField, value) != true)) {
                    this.ImagePathField = value;
                    this.RaisePropertyChanged("ImagePath");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LoginType {
            get {
                return this.LoginTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.LoginTypeField, value) != true)) {
                    this.LoginTypeField = value;
                    this.RaisePropertyChanged("LoginType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RegistryFormat {
            get {
                return this.RegistryFormatField;
            }
            set {
                if ((object.ReferenceEquals(this.RegistryFormatField, value) != true)) {
                    this.RegistryFormatField = value;
                    this.RaisePropertyChanged("RegistryFormat");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RegistryKey {
            get {
                return this.RegistryKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.RegistryKeyField, value) != true)) {
                    this.RegistryKeyField = value;
                    this.RaisePropertyChanged("RegistryKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RegistryPath {
            get {
                return this.RegistryPathField;
            }
            set {
                if ((object.ReferenceEquals(this.RegistryPathField, value) != true)) {
                    this.RegistryPathField = value;
                    this.RaisePropertyChanged("RegistryPath");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RegistryType {
            get {
                return this.RegistryTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.RegistryTypeField, value) != true)) {
                    this.RegistryTypeField = value;
                    this.RaisePropertyChanged("RegistryType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WebAds {
            get {
                return this.WebAdsField;
            }
            set {
                if ((object.ReferenceEquals(this.WebAdsField, value) != true)) {
                    this.WebAdsField = value;
                    this.RaisePropertyChanged("WebAds");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WebContact {
            get {
                return this.WebContactField;
            }
            set {
                if ((object.ReferenceEquals(this.WebContactField, value) != true)) {
                    this.WebContactField = value;
                    this.RaisePropertyChanged("WebContact");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WebNews {
            get {
                return this.WebNewsField;
            }
            set {
                if ((object.ReferenceEquals(this.WebNewsField, value) != true)) {
                    this.WebNewsField = value;
                    this.RaisePropertyChanged("WebNews");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WebRefill {
            get {
                return this.WebRefillField;
            }
            set {
                if ((object.ReferenceEquals(this.WebRefillField, value) != true)) {
                    this.WebRefillField = value;
                    this.RaisePropertyChanged("WebRefill");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WebRegister {
            get {
                return this.WebRegisterField;
            }
            set {
                if ((object.ReferenceEquals(this.WebRegisterField, value) != true)) {
                    this.WebRegisterField = value;
                    this.RaisePropertyChanged("WebRegister");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WebSite {
            get {
                return this.WebSiteField;
            }
            set {
                if ((object.ReferenceEquals(this.WebSiteField, value) != true)) {
                    this.WebSiteField = value;
                    this.RaisePropertyChanged("WebSite");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string hasGender {
            get {
                return this.hasGenderField;
            }
            set {
                if ((object.ReferenceEquals(this.hasGenderField, value) != true)) {
                    this.hasGenderField = value;
                    this.RaisePropertyChanged("hasGender");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string lang {
            get {
                return this.langField;
            }
            set {
                if ((object.ReferenceEquals(this.langField, value) != true)) {
                    this.langField = value;
                    this.RaisePropertyChanged("lang");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="FriendResult", Namespace="http://schemas.datacontract.org/2004/07/WCFService")]
    public class FriendResult : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ExceptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool StatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string resultCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string resultMsgField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Exception {
            get {
                return this.ExceptionField;
            }
            set {
                if ((object.ReferenceEquals(this.ExceptionField, value) != true)) {
                    this.ExceptionField = value;
                    this.RaisePropertyChanged("Exception");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Status {
            get {
                return this.StatusField;
            }
            set {
                if ((this.StatusField.Equals(value) != true)) {
                    this.StatusField = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string resultCode {
            get {
                return this.resultCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.resultCodeField, value) != true)) {
                    this.resultCodeField = value;
                    this.RaisePropertyChanged("resultCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string resultMsg {
            get {
                return this.resultMsgField;
            }
            set {
                if ((object.ReferenceEquals(this.resultMsgField, value) != true)) {
                    this.resultMsgField = value;
                    this.RaisePropertyChanged("resultMsg");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="FriendRequestList", Namespace="http://schemas.datacontract.org/2004/07/WCFService")]
    public class FriendRequestList : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodeNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IDXField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImageURLField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImgNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImgSourceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImgTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime RequestDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RequestMessageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RequestStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TextStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UIDRequestField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UsernameRequestField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodeName {
            get {
                return this.CodeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CodeNameField, value) != true)) {
                    this.CodeNameField = value;
                    this.RaisePropertyChanged("CodeName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IDX {
            get {
                return this.IDXField;
            }
            set {
                if ((object.ReferenceEquals(this.IDXField, value) != true)) {
                    this.IDXField = value;
                    this.RaisePropertyChanged("IDX");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImageURL {
            get {
                return this.ImageURLField;
            }
            set {
                if ((object.ReferenceEquals(this.ImageURLField, value) != true)) {
                    this.ImageURLField = value;
                    this.RaisePropertyChanged("ImageURL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImgName {
            get {
                return this.ImgNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ImgNameField, value) != true)) {
                    this.ImgNameField = value;
                    this.RaisePropertyChanged("ImgName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImgSource {
            get {
                return this.ImgSourceField;
            }
            set {
                if ((object.ReferenceEquals(this.ImgSourceField, value) != true)) {
                    this.ImgSourceField = value;
                    this.RaisePropertyChanged("ImgSource");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImgType {
            get {
                return this.ImgTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.ImgTypeField, value) != true)) {
                    this.ImgTypeField = value;
                    this.RaisePropertyChanged("ImgType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime RequestDate {
            get {
                return this.RequestDateField;
            }
            set {
                if ((this.RequestDateField.Equals(value) != true)) {
                    this.RequestDateField = value;
                    this.RaisePropertyChanged("RequestDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RequestMessage {
            get {
                return this.RequestMessageField;
            }
            set {
                if ((object.ReferenceEquals(this.RequestMessageField, value) != true)) {
                    this.RequestMessageField = value;
                    this.RaisePropertyChanged("RequestMessage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RequestStatus {
            get {
                return this.RequestStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.RequestStatusField, value) != true)) {
                    this.RequestStatusField = value;
                    this.RaisePropertyChanged("RequestStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TextStatus {
            get {
                return this.TextStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.TextStatusField, value) != true)) {
                    this.TextStatusField = value;
                    this.RaisePropertyChanged("TextStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UIDRequest {
            get {
                return this.UIDRequestField;
            }
            set {
                if ((object.ReferenceEquals(this.UIDRequestField, value) != true)) {
                    this.UIDRequestField = value;
                    this.RaisePropertyChanged("UIDRequest");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UsernameRequest {
            get {
                return this.UsernameRequestField;
            }
            set {
                if ((object.ReferenceEquals(this.UsernameRequestField, value) != true)) {
                    this.UsernameRequestField = value;
                    this.RaisePropertyChanged("UsernameRequest");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="FriendList", Namespace="http://schemas.datacontract.org/2004/07/WCFService")]
    public class FriendList : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CodeNameFriendField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime CreateDateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IDXField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImageURLFriendField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImgNameFriendField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImgSourceFriendField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ImgTypeFriendField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TextStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UIDFriendField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UsernameFriendField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CodeNameFriend {
            get {
                return this.CodeNameFriendField;
            }
            set {
                if ((object.ReferenceEquals(this.CodeNameFriendField, value) != true)) {
                    this.CodeNameFriendField = value;
                    this.RaisePropertyChanged("CodeNameFriend");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreateDate {
            get {
                return this.CreateDateField;
            }
            set {
                if ((this.CreateDateField.Equals(value) != true)) {
                    this.CreateDateField = value;
                    this.RaisePropertyChanged("CreateDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IDX {
            get {
                return this.IDXField;
            }
            set {
                if ((object.ReferenceEquals(this.IDXField, value) != true)) {
                    this.IDXField = value;
                    this.RaisePropertyChanged("IDX");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImageURLFriend {
            get {
                return this.ImageURLFriendField;
            }
            set {
                if ((object.ReferenceEquals(this.ImageURLFriendField, value) != true)) {
                    this.ImageURLFriendField = value;
                    this.RaisePropertyChanged("ImageURLFriend");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImgNameFriend {
            get {
                return this.ImgNameFriendField;
            }
            set {
                if ((object.ReferenceEquals(this.ImgNameFriendField, value) != true)) {
                    this.ImgNameFriendField = value;
                    this.RaisePropertyChanged("ImgNameFriend");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImgSourceFriend {
            get {
                return this.ImgSourceFriendField;
            }
            set {
                if ((object.ReferenceEquals(this.ImgSourceFriendField, value) != true)) {
                    this.ImgSourceFriendField = value;
                    this.RaisePropertyChanged("ImgSourceFriend");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ImgTypeFriend {
            get {
                return this.ImgTypeFriendField;
            }
            set {
                if ((object.ReferenceEquals(this.ImgTypeFriendField, value) != true)) {
                    this.ImgTypeFriendField = value;
                    this.RaisePropertyChanged("ImgTypeFriend");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TextStatus {
            get {
                return this.TextStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.TextStatusField, value) != true)) {
                    this.TextStatusField = value;
                    this.RaisePropertyChanged("TextStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UIDFriend {
            get {
                return this.UIDFriendField;
            }
            set {
                if ((object.ReferenceEquals(this.UIDFriendField, value) != true)) {
                    this.UIDFriendField = value;
                    this.RaisePropertyChanged("UIDFriend");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UsernameFriend {
            get {
                return this.UsernameFriendField;
            }
            set {
                if ((object.ReferenceEquals(this.UsernameFriendField, value) != true)) {
                    this.UsernameFriendField = value;
                    this.RaisePropertyChanged("UsernameFriend");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
