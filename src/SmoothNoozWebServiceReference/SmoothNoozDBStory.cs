namespace Telririx.SmoothNooz.SmoothNoozWebServiceReference {
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SmoothNoozDBStory", Namespace="http://schemas.datacontract.org/2004/07/Telririx.SmoothNooz.Database")]
    public partial class SmoothNoozDBStory : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string BatchGuidField;
        
        private string BylineField;
        
        private string FirstPageField;
        
        private string HeadlineField;
        
        private int ItemIdField;
        
        private string ObjectIdField;
        
        private string ParentPageObjectIdField;
        
        private string SpatialContourField;
        
        private int StorySummaryLengthField;
        
        private string StoryTextField;
        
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
        public string Byline {
            get {
                return this.BylineField;
            }
            set {
                if ((object.ReferenceEquals(this.BylineField, value) != true)) {
                    this.BylineField = value;
                    this.RaisePropertyChanged("Byline");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FirstPage {
            get {
                return this.FirstPageField;
            }
            set {
                if ((object.ReferenceEquals(this.FirstPageField, value) != true)) {
                    this.FirstPageField = value;
                    this.RaisePropertyChanged("FirstPage");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Headline {
            get {
                return this.HeadlineField;
            }
            set {
                if ((object.ReferenceEquals(this.HeadlineField, value) != true)) {
                    this.HeadlineField = value;
                    this.RaisePropertyChanged("Headline");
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
        public string ParentPageObjectId {
            get {
                return this.ParentPageObjectIdField;
            }
            set {
                if ((object.ReferenceEquals(this.ParentPageObjectIdField, value) != true)) {
                    this.ParentPageObjectIdField = value;
                    this.RaisePropertyChanged("ParentPageObjectId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SpatialContour {
            get {
                return this.SpatialContourField;
            }
            set {
                if ((object.ReferenceEquals(this.SpatialContourField, value) != true)) {
                    this.SpatialContourField = value;
                    this.RaisePropertyChanged("SpatialContour");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StorySummaryLength {
            get {
                return this.StorySummaryLengthField;
            }
            set {
                if ((this.StorySummaryLengthField.Equals(value) != true)) {
                    this.StorySummaryLengthField = value;
                    this.RaisePropertyChanged("StorySummaryLength");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StoryText {
            get {
                return this.StoryTextField;
            }
            set {
                if ((object.ReferenceEquals(this.StoryTextField, value) != true)) {
                    this.StoryTextField = value;
                    this.RaisePropertyChanged("StoryText");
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
