namespace CYVATEC.SesameSpell.BLL.TransManage {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgileTask", Namespace="http://schemas.datacontract.org/2004/07/zalteRel.AgileCore")]
    public class AgileTask : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        #region constructor
        public AgileTask() { 
        }
        #endregion
        #region fields
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BiFileExtField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CurrentOperatorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DebugMsgField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DownloadedTgtZipField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool NeedPeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProjectIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SrcLangCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CYVATEC.SesameSpell.BLL.TransManage.AgileTaskStatus StatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TaskIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TgtLangCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<XLFSeg>> XLFSegsInFileField;
        #endregion
        #region properties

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
        public string BiFileExt {
            get {
                return this.BiFileExtField;
            }
            set {
                if ((object.ReferenceEquals(this.BiFileExtField, value) != true)) {
                    this.BiFileExtField = value;
                    this.RaisePropertyChanged("BiFileExt");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CurrentOperator {
            get {
                return this.CurrentOperatorField;
            }
            set {
                if ((object.ReferenceEquals(this.CurrentOperatorField, value) != true)) {
                    this.CurrentOperatorField = value;
                    this.RaisePropertyChanged("CurrentOperator");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DebugMsg {
            get {
                return this.DebugMsgField;
            }
            set {
                if ((object.ReferenceEquals(this.DebugMsgField, value) != true)) {
                    this.DebugMsgField = value;
                    this.RaisePropertyChanged("DebugMsg");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DownloadedTgtZip {
            get {
                return this.DownloadedTgtZipField;
            }
            set {
                if ((object.ReferenceEquals(this.DownloadedTgtZipField, value) != true)) {
                    this.DownloadedTgtZipField = value;
                    this.RaisePropertyChanged("DownloadedTgtZip");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool NeedPe {
            get {
                return this.NeedPeField;
            }
            set {
                if ((this.NeedPeField.Equals(value) != true)) {
                    this.NeedPeField = value;
                    this.RaisePropertyChanged("NeedPe");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProjectId {
            get {
                return this.ProjectIdField;
            }
            set {
                if ((object.ReferenceEquals(this.ProjectIdField, value) != true)) {
                    this.ProjectIdField = value;
                    this.RaisePropertyChanged("ProjectId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SrcLangCode {
            get {
                return this.SrcLangCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.SrcLangCodeField, value) != true)) {
                    this.SrcLangCodeField = value;
                    this.RaisePropertyChanged("SrcLangCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CYVATEC.SesameSpell.BLL.TransManage.AgileTaskStatus Status {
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
        public string TaskId {
            get {
                return this.TaskIdField;
            }
            set {
                if ((object.ReferenceEquals(this.TaskIdField, value) != true)) {
                    this.TaskIdField = value;
                    this.RaisePropertyChanged("TaskId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TgtLangCode {
            get {
                return this.TgtLangCodeField;
            }
            set {
                if ((object.ReferenceEquals(this.TgtLangCodeField, value) != true)) {
                    this.TgtLangCodeField = value;
                    this.RaisePropertyChanged("TgtLangCode");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<XLFSeg>> XLFSegsInFile {
            get {
                return this.XLFSegsInFileField;
            }
            set {
                if ((object.ReferenceEquals(this.XLFSegsInFileField, value) != true)) {
                    this.XLFSegsInFileField = value;
                    this.RaisePropertyChanged("XLFSegsInFile");
                }
            }
        }
        #endregion

        #region events
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region methods
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
