namespace Telririx.SmoothNooz.SmoothNoozWebServiceReference {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SmoothNoozDBBatch", Namespace="http://schemas.datacontract.org/2004/07/Telririx.SmoothNooz.Database")]
    public partial class SmoothNoozDBBatch : object, System.ComponentModel.INotifyPropertyChanged {
        
        private Telririx.SmoothNooz.SmoothNoozWebServiceReference.Tbl_SmoothNoozBatchesDeepZoomStatus DeepZoomStatusField;
        
        private string PageHeaderFilenameField;
        
        private Telririx.SmoothNooz.SmoothNoozWebServiceReference.Tbl_SmoothNoozBatchesThumbStatus ThumbStatusField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Telririx.SmoothNooz.SmoothNoozWebServiceReference.Tbl_SmoothNoozBatchesDeepZoomStatus DeepZoomStatus {
            get {
                return this.DeepZoomStatusField;
            }
            set {
                if ((this.DeepZoomStatusField.Equals(value) != true)) {
                    this.DeepZoomStatusField = value;
                    this.RaisePropertyChanged("DeepZoomStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PageHeaderFilename {
            get {
                return this.PageHeaderFilenameField;
            }
            set {
                if ((object.ReferenceEquals(this.PageHeaderFilenameField, value) != true)) {
                    this.PageHeaderFilenameField = value;
                    this.RaisePropertyChanged("PageHeaderFilename");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Telririx.SmoothNooz.SmoothNoozWebServiceReference.Tbl_SmoothNoozBatchesThumbStatus ThumbStatus {
            get {
                return this.ThumbStatusField;
            }
            set {
                if ((this.ThumbStatusField.Equals(value) != true)) {
                    this.ThumbStatusField = value;
                    this.RaisePropertyChanged("ThumbStatus");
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
