namespace Telririx.SmoothNooz.SmoothNoozWebServiceReference {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SmoothNoozDataServiceClient : System.ServiceModel.ClientBase<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService>, Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService {
        
        private BeginOperationDelegate onBeginGetLatestBatchGuidsDelegate;
        
        private EndOperationDelegate onEndGetLatestBatchGuidsDelegate;
        
        private System.Threading.SendOrPostCallback onGetLatestBatchGuidsCompletedDelegate;
        
        private BeginOperationDelegate onBeginSelectBatchDataByGuidDelegate;
        
        private EndOperationDelegate onEndSelectBatchDataByGuidDelegate;
        
        private System.Threading.SendOrPostCallback onSelectBatchDataByGuidCompletedDelegate;
        
        private BeginOperationDelegate onBeginSelectByGuidDelegate;
        
        private EndOperationDelegate onEndSelectByGuidDelegate;
        
        private System.Threading.SendOrPostCallback onSelectByGuidCompletedDelegate;
        
        private BeginOperationDelegate onBeginSelectThumbsByGuidDelegate;
        
        private EndOperationDelegate onEndSelectThumbsByGuidDelegate;
        
        private System.Threading.SendOrPostCallback onSelectThumbsByGuidCompletedDelegate;
        
        private BeginOperationDelegate onBeginOpenDelegate;
        
        private EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private BeginOperationDelegate onBeginCloseDelegate;
        
        private EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SmoothNoozDataServiceClient"/> class.
        /// </summary>
        public SmoothNoozDataServiceClient() {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SmoothNoozDataServiceClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Name of the endpoint config to use</param>
        public SmoothNoozDataServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SmoothNoozDataServiceClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Name of the endpoint config to use</param>
        /// <param name="remoteAddress">Remote address</param>
        public SmoothNoozDataServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SmoothNoozDataServiceClient"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Name of the endpoint configuration to use</param>
        /// <param name="remoteAddress">Remote address</param>
        public SmoothNoozDataServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SmoothNoozDataServiceClient"/> class.
        /// </summary>
        /// <param name="binding">The binding to use</param>
        /// <param name="remoteAddress">Remote address</param>
        public SmoothNoozDataServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Gets or sets the cookie container.
        /// </summary>
        /// <value>The cookie container.</value>
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpC" +
                            "ookieContainerBindingElement.");
                }
            }
        }
        
        /// <summary>
        /// Occurs when the GetLatestBatchGuids operation completes.
        /// </summary>
        public event System.EventHandler<GetLatestBatchGuidsCompletedEventArgs> GetLatestBatchGuidsCompleted;

        /// <summary>
        /// Occurs when the SelectBatchDataByGuid operation completes.
        /// </summary>
        public event System.EventHandler<SelectBatchDataByGuidCompletedEventArgs> SelectBatchDataByGuidCompleted;

        /// <summary>
        /// Occurs when the SelectByGuid operation completes.
        /// </summary>
        public event System.EventHandler<SelectByGuidCompletedEventArgs> SelectByGuidCompleted;

        /// <summary>
        /// Occurs when the SelectThumbsByGuid operation completes.
        /// </summary>
        public event System.EventHandler<SelectThumbsByGuidCompletedEventArgs> SelectThumbsByGuidCompleted;
        
        /// <summary>
        /// Occurs when the Open operation completes.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        /// <summary>
        /// Occurs when the Close operation completes.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService.BeginGetLatestBatchGuids(int maxGuids, bool fInclOnlyAvailable, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLatestBatchGuids(maxGuids, fInclOnlyAvailable, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<string> Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService.EndGetLatestBatchGuids(System.IAsyncResult result) {
            return base.Channel.EndGetLatestBatchGuids(result);
        }
        
        private System.IAsyncResult OnBeginGetLatestBatchGuids(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int maxGuids = ((int)(inValues[0]));
            bool fInclOnlyAvailable = ((bool)(inValues[1]));
            return ((Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService)(this)).BeginGetLatestBatchGuids(maxGuids, fInclOnlyAvailable, callback, asyncState);
        }
        
        private object[] OnEndGetLatestBatchGuids(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<string> retVal = ((Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService)(this)).EndGetLatestBatchGuids(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLatestBatchGuidsCompleted(object state) {
            if ((this.GetLatestBatchGuidsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetLatestBatchGuidsCompleted(this, new GetLatestBatchGuidsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the GetLatestBatchGuids method.
        /// </summary>
        public void GetLatestBatchGuidsAsync(int maxGuids, bool fInclOnlyAvailable) {
            this.GetLatestBatchGuidsAsync(maxGuids, fInclOnlyAvailable, null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the GetLatestBatchGuids method.
        /// </summary>
        /// <param name="userState">User-supplied state object to pass to the completion delegate.</param>
        public void GetLatestBatchGuidsAsync(int maxGuids, bool fInclOnlyAvailable, object userState) {
            if ((this.onBeginGetLatestBatchGuidsDelegate == null)) {
                this.onBeginGetLatestBatchGuidsDelegate = new BeginOperationDelegate(this.OnBeginGetLatestBatchGuids);
            }
            if ((this.onEndGetLatestBatchGuidsDelegate == null)) {
                this.onEndGetLatestBatchGuidsDelegate = new EndOperationDelegate(this.OnEndGetLatestBatchGuids);
            }
            if ((this.onGetLatestBatchGuidsCompletedDelegate == null)) {
                this.onGetLatestBatchGuidsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLatestBatchGuidsCompleted);
            }
            base.InvokeAsync(this.onBeginGetLatestBatchGuidsDelegate, new object[] {
                        maxGuids,
                        fInclOnlyAvailable}, this.onEndGetLatestBatchGuidsDelegate, this.onGetLatestBatchGuidsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService.BeginSelectBatchDataByGuid(string strBatchGuid, bool bInclStories, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSelectBatchDataByGuid(strBatchGuid, bInclStories, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Telririx.SmoothNooz.SmoothNoozWebServiceReference.DbBatchData Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService.EndSelectBatchDataByGuid(System.IAsyncResult result) {
            return base.Channel.EndSelectBatchDataByGuid(result);
        }
        
        private System.IAsyncResult OnBeginSelectBatchDataByGuid(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string strBatchGuid = ((string)(inValues[0]));
            bool bInclStories = ((bool)(inValues[1]));
            return ((Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService)(this)).BeginSelectBatchDataByGuid(strBatchGuid, bInclStories, callback, asyncState);
        }
        
        private object[] OnEndSelectBatchDataByGuid(System.IAsyncResult result) {
            Telririx.SmoothNooz.SmoothNoozWebServiceReference.DbBatchData retVal = ((Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService)(this)).EndSelectBatchDataByGuid(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSelectBatchDataByGuidCompleted(object state) {
            if ((this.SelectBatchDataByGuidCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SelectBatchDataByGuidCompleted(this, new SelectBatchDataByGuidCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the SelectBatchDataByGuid method.
        /// </summary>
        public void SelectBatchDataByGuidAsync(string strBatchGuid, bool bInclStories) {
            this.SelectBatchDataByGuidAsync(strBatchGuid, bInclStories, null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the SelectBatchDataByGuid method.
        /// </summary>
        /// <param name="userState">User-supplied state object to pass to the completion delegate.</param>
        public void SelectBatchDataByGuidAsync(string strBatchGuid, bool bInclStories, object userState) {
            if ((this.onBeginSelectBatchDataByGuidDelegate == null)) {
                this.onBeginSelectBatchDataByGuidDelegate = new BeginOperationDelegate(this.OnBeginSelectBatchDataByGuid);
            }
            if ((this.onEndSelectBatchDataByGuidDelegate == null)) {
                this.onEndSelectBatchDataByGuidDelegate = new EndOperationDelegate(this.OnEndSelectBatchDataByGuid);
            }
            if ((this.onSelectBatchDataByGuidCompletedDelegate == null)) {
                this.onSelectBatchDataByGuidCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSelectBatchDataByGuidCompleted);
            }
            base.InvokeAsync(this.onBeginSelectBatchDataByGuidDelegate, new object[] {
                        strBatchGuid,
                        bInclStories}, this.onEndSelectBatchDataByGuidDelegate, this.onSelectBatchDataByGuidCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService.BeginSelectByGuid(string strGuid, bool bInclStories, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSelectByGuid(strGuid, bInclStories, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBPage> Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService.EndSelectByGuid(System.IAsyncResult result) {
            return base.Channel.EndSelectByGuid(result);
        }
        
        private System.IAsyncResult OnBeginSelectByGuid(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string strGuid = ((string)(inValues[0]));
            bool bInclStories = ((bool)(inValues[1]));
            return ((Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService)(this)).BeginSelectByGuid(strGuid, bInclStories, callback, asyncState);
        }
        
        private object[] OnEndSelectByGuid(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBPage> retVal = ((Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService)(this)).EndSelectByGuid(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSelectByGuidCompleted(object state) {
            if ((this.SelectByGuidCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SelectByGuidCompleted(this, new SelectByGuidCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the SelectByGuid method.
        /// </summary>
        public void SelectByGuidAsync(string strGuid, bool bInclStories) {
            this.SelectByGuidAsync(strGuid, bInclStories, null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the SelectByGuid method.
        /// </summary>
        /// <param name="userState">User-supplied state object to pass to the completion delegate.</param>
        public void SelectByGuidAsync(string strGuid, bool bInclStories, object userState) {
            if ((this.onBeginSelectByGuidDelegate == null)) {
                this.onBeginSelectByGuidDelegate = new BeginOperationDelegate(this.OnBeginSelectByGuid);
            }
            if ((this.onEndSelectByGuidDelegate == null)) {
                this.onEndSelectByGuidDelegate = new EndOperationDelegate(this.OnEndSelectByGuid);
            }
            if ((this.onSelectByGuidCompletedDelegate == null)) {
                this.onSelectByGuidCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSelectByGuidCompleted);
            }
            base.InvokeAsync(this.onBeginSelectByGuidDelegate, new object[] {
                        strGuid,
                        bInclStories}, this.onEndSelectByGuidDelegate, this.onSelectByGuidCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService.BeginSelectThumbsByGuid(string strGuid, string strObjectId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSelectThumbsByGuid(strGuid, strObjectId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.DbThumbnail> Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService.EndSelectThumbsByGuid(System.IAsyncResult result) {
            return base.Channel.EndSelectThumbsByGuid(result);
        }
        
        private System.IAsyncResult OnBeginSelectThumbsByGuid(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string strGuid = ((string)(inValues[0]));
            string strObjectId = ((string)(inValues[1]));
            return ((Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService)(this)).BeginSelectThumbsByGuid(strGuid, strObjectId, callback, asyncState);
        }
        
        private object[] OnEndSelectThumbsByGuid(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.DbThumbnail> retVal = ((Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService)(this)).EndSelectThumbsByGuid(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSelectThumbsByGuidCompleted(object state) {
            if ((this.SelectThumbsByGuidCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SelectThumbsByGuidCompleted(this, new SelectThumbsByGuidCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the SelectThumbsByGuid method.
        /// </summary>
        public void SelectThumbsByGuidAsync(string strGuid, string strObjectId) {
            this.SelectThumbsByGuidAsync(strGuid, strObjectId, null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the SelectThumbsByGuid method.
        /// </summary>
        /// <param name="userState">User-supplied state object to pass to the completion delegate.</param>
        public void SelectThumbsByGuidAsync(string strGuid, string strObjectId, object userState) {
            if ((this.onBeginSelectThumbsByGuidDelegate == null)) {
                this.onBeginSelectThumbsByGuidDelegate = new BeginOperationDelegate(this.OnBeginSelectThumbsByGuid);
            }
            if ((this.onEndSelectThumbsByGuidDelegate == null)) {
                this.onEndSelectThumbsByGuidDelegate = new EndOperationDelegate(this.OnEndSelectThumbsByGuid);
            }
            if ((this.onSelectThumbsByGuidCompletedDelegate == null)) {
                this.onSelectThumbsByGuidCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSelectThumbsByGuidCompleted);
            }
            base.InvokeAsync(this.onBeginSelectThumbsByGuidDelegate, new object[] {
                        strGuid,
                        strObjectId}, this.onEndSelectThumbsByGuidDelegate, this.onSelectThumbsByGuidCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the Open method.
        /// </summary>
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the Open method.
        /// </summary>
        /// <param name="userState">User-supplied state object to pass to the completion delegate.</param>
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the Close method.
        /// </summary>
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        /// <summary>
        /// Begins an asynchronous operation to invoke the Close method.
        /// </summary>
        /// <param name="userState">User-supplied state object to pass to the completion delegate.</param>
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService CreateChannel() {
            return new SmoothNoozDataServiceClientChannel(this);
        }
        
        private class SmoothNoozDataServiceClientChannel : System.ServiceModel.ClientBase<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService>.ChannelBase<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService>, Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService {
            
            public SmoothNoozDataServiceClientChannel(System.ServiceModel.ClientBase<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDataService> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetLatestBatchGuids(int maxGuids, bool fInclOnlyAvailable, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = maxGuids;
                _args[1] = fInclOnlyAvailable;
                System.IAsyncResult _result = base.BeginInvoke("GetLatestBatchGuids", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<string> EndGetLatestBatchGuids(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<string> _result = ((System.Collections.ObjectModel.ObservableCollection<string>)(base.EndInvoke("GetLatestBatchGuids", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSelectBatchDataByGuid(string strBatchGuid, bool bInclStories, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = strBatchGuid;
                _args[1] = bInclStories;
                System.IAsyncResult _result = base.BeginInvoke("SelectBatchDataByGuid", _args, callback, asyncState);
                return _result;
            }
            
            public Telririx.SmoothNooz.SmoothNoozWebServiceReference.DbBatchData EndSelectBatchDataByGuid(System.IAsyncResult result) {
                object[] _args = new object[0];
                Telririx.SmoothNooz.SmoothNoozWebServiceReference.DbBatchData _result = ((Telririx.SmoothNooz.SmoothNoozWebServiceReference.DbBatchData)(base.EndInvoke("SelectBatchDataByGuid", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSelectByGuid(string strGuid, bool bInclStories, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = strGuid;
                _args[1] = bInclStories;
                System.IAsyncResult _result = base.BeginInvoke("SelectByGuid", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBPage> EndSelectByGuid(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBPage> _result = ((System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.SmoothNoozDBPage>)(base.EndInvoke("SelectByGuid", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSelectThumbsByGuid(string strGuid, string strObjectId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = strGuid;
                _args[1] = strObjectId;
                System.IAsyncResult _result = base.BeginInvoke("SelectThumbsByGuid", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.DbThumbnail> EndSelectThumbsByGuid(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.DbThumbnail> _result = ((System.Collections.ObjectModel.ObservableCollection<Telririx.SmoothNooz.SmoothNoozWebServiceReference.DbThumbnail>)(base.EndInvoke("SelectThumbsByGuid", _args, result)));
                return _result;
            }
        }
    }
}
