namespace Telririx.SmoothNooz.SmoothNoozWebServiceReference {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SmoothNoozDBPage", Namespace="http://schemas.datacontract.org/2004/07/Telririx.SmoothNooz.Database")]
    public partial class SmoothNoozDBPage : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string BatchGuidField;
        
        private string DeskField;
        
        private string EditionField;
        
        private int ItemIdField;
        
        private string ObjectIdField;
        
        private string PageNameField;
        
        private string ProductNameField;
        
        private System.DateTime PubDateField;
        
        private string RunningPageNumberField;
        
        private string SectionHeaderField;
        
        private string SpatialBoundsField;
        
        private System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBStory> StoriesField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BatchGuid {
            get {
                return this.BatchGuidField;
            }
            set {
                if ((object.ReferenceEquals(this.BatchGuidField, value) != true)) {
                    this.BatchGuidField = value;
                    this.RaisePropertyChanged("BatchGuid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Desk {
            get {
                return this.DeskField;
            }
            set {
                if ((object.ReferenceEquals(this.DeskField, value) != true)) {
                    this.DeskField = value;
                    this.RaisePropertyChanged("Desk");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Edition {
            get {
                return this.EditionField;
            }
            set {
                if ((object.ReferenceEquals(this.EditionField, value) != true)) {
                    this.EditionField = value;
                    this.RaisePropertyChanged("Edition");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ItemId {
            get {
                return this.ItemIdField;
            }
            set {
                if ((this.ItemIdField.Equals(value) != true)) {
                    this.ItemIdField = value;
                    this.RaisePropertyChanged("ItemId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectId {
            get {
                return this.ObjectIdField;
            }
            set {
                if ((object.ReferenceEquals(this.ObjectIdField, value) != true)) {
                    this.ObjectIdField = value;
                    this.RaisePropertyChanged("ObjectId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PageName {
            get {
                return this.PageNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PageNameField, value) != true)) {
                    this.PageNameField = value;
                    this.RaisePropertyChanged("PageName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductName {
            get {
                return this.ProductNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ProductNameField, value) != true)) {
                    this.ProductNameField = value;
                    this.RaisePropertyChanged("ProductName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime PubDate {
            get {
                return this.PubDateField;
            }
            set {
                if ((this.PubDateField.Equals(value) != true)) {
                    this.PubDateField = value;
                    this.RaisePropertyChanged("PubDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RunningPageNumber {
            get {
                return this.RunningPageNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.RunningPageNumberField, value) != true)) {
                    this.RunningPageNumberField = value;
                    this.RaisePropertyChanged("RunningPageNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SectionHeader {
            get {
                return this.SectionHeaderField;
            }
            set {
                if ((object.ReferenceEquals(this.SectionHeaderField, value) != true)) {
                    this.SectionHeaderField = value;
                    this.RaisePropertyChanged("SectionHeader");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SpatialBounds {
            get {
                return this.SpatialBoundsField;
            }
            set {
                if ((object.ReferenceEquals(this.SpatialBoundsField, value) != true)) {
                    this.SpatialBoundsField = value;
                    this.RaisePropertyChanged("SpatialBounds");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBStory> Stories {
            get {
                return this.StoriesField;
            }
            set {
                if ((object.ReferenceEquals(this.StoriesField, value) != true)) {
                    this.StoriesField = value;
                    this.RaisePropertyChanged("Stories");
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
