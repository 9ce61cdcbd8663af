namespace Telririx.SmoothNooz.SmoothNoozWebServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="", ConfigurationName="SmoothNoozWebServiceReference.SmoothNoozDataService")]
    public interface SmoothNoozDataService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SmoothNoozDataService/GetLatestBatchGuids", ReplyAction="urn:SmoothNoozDataService/GetLatestBatchGuidsResponse")]
        System.IAsyncResult BeginGetLatestBatchGuids(int maxGuids, bool fInclOnlyAvailable, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<string> EndGetLatestBatchGuids(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SmoothNoozDataService/SelectBatchDataByGuid", ReplyAction="urn:SmoothNoozDataService/SelectBatchDataByGuidResponse")]
        System.IAsyncResult BeginSelectBatchDataByGuid(string strBatchGuid, bool bInclStories, System.AsyncCallback callback, object asyncState);
        
        DbBatchData EndSelectBatchDataByGuid(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SmoothNoozDataService/SelectByGuid", ReplyAction="urn:SmoothNoozDataService/SelectByGuidResponse")]
        System.IAsyncResult BeginSelectByGuid(string strGuid, bool bInclStories, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<SmoothNoozDBPage> EndSelectByGuid(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:SmoothNoozDataService/SelectThumbsByGuid", ReplyAction="urn:SmoothNoozDataService/SelectThumbsByGuidResponse")]
        System.IAsyncResult BeginSelectThumbsByGuid(string strGuid, string strObjectId, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<DbThumbnail> EndSelectThumbsByGuid(System.IAsyncResult result);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Tbl_SmoothNoozBatches.ThumbStatus", Namespace="http://schemas.datacontract.org/2004/07/Telririx.SmoothNooz.Database")]
    public enum Tbl_SmoothNoozBatchesThumbStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotProcessed = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InProgress = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Available = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error_Abandoned = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Populating = 255,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Tbl_SmoothNoozBatches.DeepZoomStatus", Namespace="http://schemas.datacontract.org/2004/07/Telririx.SmoothNooz.Database")]
    public enum Tbl_SmoothNoozBatchesDeepZoomStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotProcessed = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InProgress = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Available = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error_Abandoned = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Populating = 255,
    }
}
