namespace Telririx.SmoothNooz.SmoothNoozWebServiceReference {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DbBatchData", Namespace="http://schemas.datacontract.org/2004/07/Telririx.SmoothNooz.Database")]
    public partial class DbBatchData : object, System.ComponentModel.INotifyPropertyChanged {
        
        private Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBBatch BatchField;
        
        private System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBPage> PagesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBBatch Batch {
            get {
                return this.BatchField;
            }
            set {
                if ((object.ReferenceEquals(this.BatchField, value) != true)) {
                    this.BatchField = value;
                    this.RaisePropertyChanged("Batch");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBPage> Pages {
            get {
                return this.PagesField;
            }
            set {
                if ((object.ReferenceEquals(this.PagesField, value) != true)) {
                    this.PagesField = value;
                    this.RaisePropertyChanged("Pages");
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
