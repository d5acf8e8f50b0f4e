namespace ILOG.Rules.TeamServer.Synchronization.ILOGRulesTeamServerWebService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.1433")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ILOGRulesTeamServerWebServiceSoap", Namespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ILOGRulesTeamServerWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback GetVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanUserCreateDocLibOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanUserAddItemsToDocLibOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanUserEditItemsInDocLibOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasRuleDocumentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsValidOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasUserCheckedOutOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateDocumentLibraryOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback CommitDocumentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRuleArtifactDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRuleArtifactDocumentWSDescriptorsOperationCompleted;
        
        private System.Threading.SendOrPostCallback LockDocumentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback LockDocumentListOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveOperationCompleted;
        
        private System.Threading.SendOrPostCallback RollbackDocumentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UnlockDocumentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRuleArtifactCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTypedRuleArtifactCountOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetRuleArtifactWSDescriptorsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTypedRuleArtifactWSDescriptorsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetArtifactsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveArtifactsOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveArtifactPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveArtifactBodyOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateNewRuleArtifactOperationCompleted;
        
        private System.Threading.SendOrPostCallback RemoveRuleArtifactOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public ILOGRulesTeamServerWebService() {
            this.Url = global::ILOG.Rules.TeamServer.Synchronization.Properties.Settings.Default.ILOG_Rules_TeamServer_Synchronization_localhost_ILOGRulesTeamServerWebService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event GetVersionCompletedEventHandler GetVersionCompleted;
        
        /// <remarks/>
        public event CanUserCreateDocLibCompletedEventHandler CanUserCreateDocLibCompleted;
        
        /// <remarks/>
        public event CanUserAddItemsToDocLibCompletedEventHandler CanUserAddItemsToDocLibCompleted;
        
        /// <remarks/>
        public event CanUserEditItemsInDocLibCompletedEventHandler CanUserEditItemsInDocLibCompleted;
        
        /// <remarks/>
        public event HasRuleDocumentsCompletedEventHandler HasRuleDocumentsCompleted;
        
        /// <remarks/>
        public event IsValidCompletedEventHandler IsValidCompleted;
        
        /// <remarks/>
        public event HasUserCheckedOutCompletedEventHandler HasUserCheckedOutCompleted;
        
        /// <remarks/>
        public event CreateDocumentLibraryCompletedEventHandler CreateDocumentLibraryCompleted;
        
        /// <remarks/>
        public event AddDocumentCompletedEventHandler AddDocumentCompleted;
        
        /// <remarks/>
        public event CommitDocumentsCompletedEventHandler CommitDocumentsCompleted;
        
        /// <remarks/>
        public event GetRuleArtifactDocumentCompletedEventHandler GetRuleArtifactDocumentCompleted;
        
        /// <remarks/>
        public event GetRuleArtifactDocumentWSDescriptorsCompletedEventHandler GetRuleArtifactDocumentWSDescriptorsCompleted;
        
        /// <remarks/>
        public event LockDocumentsCompletedEventHandler LockDocumentsCompleted;
        
        /// <remarks/>
        public event LockDocumentListCompletedEventHandler LockDocumentListCompleted;
        
        /// <remarks/>
        public event RemoveCompletedEventHandler RemoveCompleted;
        
        /// <remarks/>
        public event RollbackDocumentsCompletedEventHandler RollbackDocumentsCompleted;
        
        /// <remarks/>
        public event UnlockDocumentsCompletedEventHandler UnlockDocumentsCompleted;
        
        /// <remarks/>
        public event UpdateCompletedEventHandler UpdateCompleted;
        
        /// <remarks/>
        public event GetRuleArtifactCountCompletedEventHandler GetRuleArtifactCountCompleted;
        
        /// <remarks/>
        public event GetTypedRuleArtifactCountCompletedEventHandler GetTypedRuleArtifactCountCompleted;
        
        /// <remarks/>
        public event GetRuleArtifactWSDescriptorsCompletedEventHandler GetRuleArtifactWSDescriptorsCompleted;
        
        /// <remarks/>
        public event GetTypedRuleArtifactWSDescriptorsCompletedEventHandler GetTypedRuleArtifactWSDescriptorsCompleted;
        
        /// <remarks/>
        public event GetArtifactsCompletedEventHandler GetArtifactsCompleted;
        
        /// <remarks/>
        public event SaveArtifactsCompletedEventHandler SaveArtifactsCompleted;
        
        /// <remarks/>
        public event SaveArtifactPropertiesCompletedEventHandler SaveArtifactPropertiesCompleted;
        
        /// <remarks/>
        public event SaveArtifactBodyCompletedEventHandler SaveArtifactBodyCompleted;
        
        /// <remarks/>
        public event CreateNewRuleArtifactCompletedEventHandler CreateNewRuleArtifactCompleted;
        
        /// <remarks/>
        public event RemoveRuleArtifactCompletedEventHandler RemoveRuleArtifactCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/GetVersion", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetVersion() {
            object[] results = this.Invoke("GetVersion", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetVersion(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersion", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetVersionAsync() {
            this.GetVersionAsync(null);
        }
        
        /// <remarks/>
        public void GetVersionAsync(object userState) {
            if ((this.GetVersionOperationCompleted == null)) {
                this.GetVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionOperationCompleted);
            }
            this.InvokeAsync("GetVersion", new object[0], this.GetVersionOperationCompleted, userState);
        }
        
        private void OnGetVersionOperationCompleted(object arg) {
            if ((this.GetVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionCompleted(this, new GetVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/CanUserCreateDocLib", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BoolFallible CanUserCreateDocLib() {
            object[] results = this.Invoke("CanUserCreateDocLib", new object[0]);
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCanUserCreateDocLib(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CanUserCreateDocLib", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public BoolFallible EndCanUserCreateDocLib(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public void CanUserCreateDocLibAsync() {
            this.CanUserCreateDocLibAsync(null);
        }
        
        /// <remarks/>
        public void CanUserCreateDocLibAsync(object userState) {
            if ((this.CanUserCreateDocLibOperationCompleted == null)) {
                this.CanUserCreateDocLibOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCanUserCreateDocLibOperationCompleted);
            }
            this.InvokeAsync("CanUserCreateDocLib", new object[0], this.CanUserCreateDocLibOperationCompleted, userState);
        }
        
        private void OnCanUserCreateDocLibOperationCompleted(object arg) {
            if ((this.CanUserCreateDocLibCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CanUserCreateDocLibCompleted(this, new CanUserCreateDocLibCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/CanUserAddItemsToDocLib", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BoolFallible CanUserAddItemsToDocLib(string docLibName) {
            object[] results = this.Invoke("CanUserAddItemsToDocLib", new object[] {
                        docLibName});
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCanUserAddItemsToDocLib(string docLibName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CanUserAddItemsToDocLib", new object[] {
                        docLibName}, callback, asyncState);
        }
        
        /// <remarks/>
        public BoolFallible EndCanUserAddItemsToDocLib(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public void CanUserAddItemsToDocLibAsync(string docLibName) {
            this.CanUserAddItemsToDocLibAsync(docLibName, null);
        }
        
        /// <remarks/>
        public void CanUserAddItemsToDocLibAsync(string docLibName, object userState) {
            if ((this.CanUserAddItemsToDocLibOperationCompleted == null)) {
                this.CanUserAddItemsToDocLibOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCanUserAddItemsToDocLibOperationCompleted);
            }
            this.InvokeAsync("CanUserAddItemsToDocLib", new object[] {
                        docLibName}, this.CanUserAddItemsToDocLibOperationCompleted, userState);
        }
        
        private void OnCanUserAddItemsToDocLibOperationCompleted(object arg) {
            if ((this.CanUserAddItemsToDocLibCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CanUserAddItemsToDocLibCompleted(this, new CanUserAddItemsToDocLibCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/CanUserEditItemsInDocLib", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BoolFallible CanUserEditItemsInDocLib(string docLibName) {
            object[] results = this.Invoke("CanUserEditItemsInDocLib", new object[] {
                        docLibName});
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCanUserEditItemsInDocLib(string docLibName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CanUserEditItemsInDocLib", new object[] {
                        docLibName}, callback, asyncState);
        }
        
        /// <remarks/>
        public BoolFallible EndCanUserEditItemsInDocLib(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public void CanUserEditItemsInDocLibAsync(string docLibName) {
            this.CanUserEditItemsInDocLibAsync(docLibName, null);
        }
        
        /// <remarks/>
        public void CanUserEditItemsInDocLibAsync(string docLibName, object userState) {
            if ((this.CanUserEditItemsInDocLibOperationCompleted == null)) {
                this.CanUserEditItemsInDocLibOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCanUserEditItemsInDocLibOperationCompleted);
            }
            this.InvokeAsync("CanUserEditItemsInDocLib", new object[] {
                        docLibName}, this.CanUserEditItemsInDocLibOperationCompleted, userState);
        }
        
        private void OnCanUserEditItemsInDocLibOperationCompleted(object arg) {
            if ((this.CanUserEditItemsInDocLibCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CanUserEditItemsInDocLibCompleted(this, new CanUserEditItemsInDocLibCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/HasRuleDocuments", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BoolFallible HasRuleDocuments(string docLibPath) {
            object[] results = this.Invoke("HasRuleDocuments", new object[] {
                        docLibPath});
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginHasRuleDocuments(string docLibPath, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HasRuleDocuments", new object[] {
                        docLibPath}, callback, asyncState);
        }
        
        /// <remarks/>
        public BoolFallible EndHasRuleDocuments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public void HasRuleDocumentsAsync(string docLibPath) {
            this.HasRuleDocumentsAsync(docLibPath, null);
        }
        
        /// <remarks/>
        public void HasRuleDocumentsAsync(string docLibPath, object userState) {
            if ((this.HasRuleDocumentsOperationCompleted == null)) {
                this.HasRuleDocumentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasRuleDocumentsOperationCompleted);
            }
            this.InvokeAsync("HasRuleDocuments", new object[] {
                        docLibPath}, this.HasRuleDocumentsOperationCompleted, userState);
        }
        
        private void OnHasRuleDocumentsOperationCompleted(object arg) {
            if ((this.HasRuleDocumentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasRuleDocumentsCompleted(this, new HasRuleDocumentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/IsValid", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BoolFallible IsValid(string docLibName) {
            object[] results = this.Invoke("IsValid", new object[] {
                        docLibName});
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsValid(string docLibName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsValid", new object[] {
                        docLibName}, callback, asyncState);
        }
        
        /// <remarks/>
        public BoolFallible EndIsValid(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public void IsValidAsync(string docLibName) {
            this.IsValidAsync(docLibName, null);
        }
        
        /// <remarks/>
        public void IsValidAsync(string docLibName, object userState) {
            if ((this.IsValidOperationCompleted == null)) {
                this.IsValidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsValidOperationCompleted);
            }
            this.InvokeAsync("IsValid", new object[] {
                        docLibName}, this.IsValidOperationCompleted, userState);
        }
        
        private void OnIsValidOperationCompleted(object arg) {
            if ((this.IsValidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsValidCompleted(this, new IsValidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/HasUserCheckedOut", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public BoolFallible HasUserCheckedOut(string docLibPath, int documentId) {
            object[] results = this.Invoke("HasUserCheckedOut", new object[] {
                        docLibPath,
                        documentId});
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginHasUserCheckedOut(string docLibPath, int documentId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HasUserCheckedOut", new object[] {
                        docLibPath,
                        documentId}, callback, asyncState);
        }
        
        /// <remarks/>
        public BoolFallible EndHasUserCheckedOut(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((BoolFallible)(results[0]));
        }
        
        /// <remarks/>
        public void HasUserCheckedOutAsync(string docLibPath, int documentId) {
            this.HasUserCheckedOutAsync(docLibPath, documentId, null);
        }
        
        /// <remarks/>
        public void HasUserCheckedOutAsync(string docLibPath, int documentId, object userState) {
            if ((this.HasUserCheckedOutOperationCompleted == null)) {
                this.HasUserCheckedOutOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasUserCheckedOutOperationCompleted);
            }
            this.InvokeAsync("HasUserCheckedOut", new object[] {
                        docLibPath,
                        documentId}, this.HasUserCheckedOutOperationCompleted, userState);
        }
        
        private void OnHasUserCheckedOutOperationCompleted(object arg) {
            if ((this.HasUserCheckedOutCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasUserCheckedOutCompleted(this, new HasUserCheckedOutCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/CreateDocumentLibrary", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StringFallible CreateDocumentLibrary(string docLibName) {
            object[] results = this.Invoke("CreateDocumentLibrary", new object[] {
                        docLibName});
            return ((StringFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateDocumentLibrary(string docLibName, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateDocumentLibrary", new object[] {
                        docLibName}, callback, asyncState);
        }
        
        /// <remarks/>
        public StringFallible EndCreateDocumentLibrary(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((StringFallible)(results[0]));
        }
        
        /// <remarks/>
        public void CreateDocumentLibraryAsync(string docLibName) {
            this.CreateDocumentLibraryAsync(docLibName, null);
        }
        
        /// <remarks/>
        public void CreateDocumentLibraryAsync(string docLibName, object userState) {
            if ((this.CreateDocumentLibraryOperationCompleted == null)) {
                this.CreateDocumentLibraryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateDocumentLibraryOperationCompleted);
            }
            this.InvokeAsync("CreateDocumentLibrary", new object[] {
                        docLibName}, this.CreateDocumentLibraryOperationCompleted, userState);
        }
        
        private void OnCreateDocumentLibraryOperationCompleted(object arg) {
            if ((this.CreateDocumentLibraryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateDocumentLibraryCompleted(this, new CreateDocumentLibraryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/AddDocument", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleArtifactDocumentWSDescriptorFallible AddDocument(string docLibPath, RuleArtifactDocumentWrapper wrapper) {
            object[] results = this.Invoke("AddDocument", new object[] {
                        docLibPath,
                        wrapper});
            return ((RuleArtifactDocumentWSDescriptorFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAddDocument(string docLibPath, RuleArtifactDocumentWrapper wrapper, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AddDocument", new object[] {
                        docLibPath,
                        wrapper}, callback, asyncState);
        }
        
        /// <remarks/>
        public RuleArtifactDocumentWSDescriptorFallible EndAddDocument(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleArtifactDocumentWSDescriptorFallible)(results[0]));
        }
        
        /// <remarks/>
        public void AddDocumentAsync(string docLibPath, RuleArtifactDocumentWrapper wrapper) {
            this.AddDocumentAsync(docLibPath, wrapper, null);
        }
        
        /// <remarks/>
        public void AddDocumentAsync(string docLibPath, RuleArtifactDocumentWrapper wrapper, object userState) {
            if ((this.AddDocumentOperationCompleted == null)) {
                this.AddDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDocumentOperationCompleted);
            }
            this.InvokeAsync("AddDocument", new object[] {
                        docLibPath,
                        wrapper}, this.AddDocumentOperationCompleted, userState);
        }
        
        private void OnAddDocumentOperationCompleted(object arg) {
            if ((this.AddDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddDocumentCompleted(this, new AddDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/CommitDocuments", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fallible CommitDocuments(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors) {
            object[] results = this.Invoke("CommitDocuments", new object[] {
                        docLibPath,
                        descriptors});
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCommitDocuments(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CommitDocuments", new object[] {
                        docLibPath,
                        descriptors}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fallible EndCommitDocuments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public void CommitDocumentsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors) {
            this.CommitDocumentsAsync(docLibPath, descriptors, null);
        }
        
        /// <remarks/>
        public void CommitDocumentsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors, object userState) {
            if ((this.CommitDocumentsOperationCompleted == null)) {
                this.CommitDocumentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCommitDocumentsOperationCompleted);
            }
            this.InvokeAsync("CommitDocuments", new object[] {
                        docLibPath,
                        descriptors}, this.CommitDocumentsOperationCompleted, userState);
        }
        
        private void OnCommitDocumentsOperationCompleted(object arg) {
            if ((this.CommitDocumentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CommitDocumentsCompleted(this, new CommitDocumentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/GetRuleArtifactDocument", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleArtifactDocumentWrapperFallible GetRuleArtifactDocument(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor) {
            object[] results = this.Invoke("GetRuleArtifactDocument", new object[] {
                        docLibPath,
                        descriptor});
            return ((RuleArtifactDocumentWrapperFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetRuleArtifactDocument(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRuleArtifactDocument", new object[] {
                        docLibPath,
                        descriptor}, callback, asyncState);
        }
        
        /// <remarks/>
        public RuleArtifactDocumentWrapperFallible EndGetRuleArtifactDocument(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleArtifactDocumentWrapperFallible)(results[0]));
        }
        
        /// <remarks/>
        public void GetRuleArtifactDocumentAsync(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor) {
            this.GetRuleArtifactDocumentAsync(docLibPath, descriptor, null);
        }
        
        /// <remarks/>
        public void GetRuleArtifactDocumentAsync(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor, object userState) {
            if ((this.GetRuleArtifactDocumentOperationCompleted == null)) {
                this.GetRuleArtifactDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRuleArtifactDocumentOperationCompleted);
            }
            this.InvokeAsync("GetRuleArtifactDocument", new object[] {
                        docLibPath,
                        descriptor}, this.GetRuleArtifactDocumentOperationCompleted, userState);
        }
        
        private void OnGetRuleArtifactDocumentOperationCompleted(object arg) {
            if ((this.GetRuleArtifactDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRuleArtifactDocumentCompleted(this, new GetRuleArtifactDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/GetRuleArtifactDocumentWSDescriptors", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleArtifactDocumentWSDescriptorArrayFallible GetRuleArtifactDocumentWSDescriptors(string docLibPath) {
            object[] results = this.Invoke("GetRuleArtifactDocumentWSDescriptors", new object[] {
                        docLibPath});
            return ((RuleArtifactDocumentWSDescriptorArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetRuleArtifactDocumentWSDescriptors(string docLibPath, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRuleArtifactDocumentWSDescriptors", new object[] {
                        docLibPath}, callback, asyncState);
        }
        
        /// <remarks/>
        public RuleArtifactDocumentWSDescriptorArrayFallible EndGetRuleArtifactDocumentWSDescriptors(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleArtifactDocumentWSDescriptorArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public void GetRuleArtifactDocumentWSDescriptorsAsync(string docLibPath) {
            this.GetRuleArtifactDocumentWSDescriptorsAsync(docLibPath, null);
        }
        
        /// <remarks/>
        public void GetRuleArtifactDocumentWSDescriptorsAsync(string docLibPath, object userState) {
            if ((this.GetRuleArtifactDocumentWSDescriptorsOperationCompleted == null)) {
                this.GetRuleArtifactDocumentWSDescriptorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRuleArtifactDocumentWSDescriptorsOperationCompleted);
            }
            this.InvokeAsync("GetRuleArtifactDocumentWSDescriptors", new object[] {
                        docLibPath}, this.GetRuleArtifactDocumentWSDescriptorsOperationCompleted, userState);
        }
        
        private void OnGetRuleArtifactDocumentWSDescriptorsOperationCompleted(object arg) {
            if ((this.GetRuleArtifactDocumentWSDescriptorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRuleArtifactDocumentWSDescriptorsCompleted(this, new GetRuleArtifactDocumentWSDescriptorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/LockDocuments", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleArtifactDocumentWSDescriptorArrayFallible LockDocuments(string docLibPath) {
            object[] results = this.Invoke("LockDocuments", new object[] {
                        docLibPath});
            return ((RuleArtifactDocumentWSDescriptorArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLockDocuments(string docLibPath, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LockDocuments", new object[] {
                        docLibPath}, callback, asyncState);
        }
        
        /// <remarks/>
        public RuleArtifactDocumentWSDescriptorArrayFallible EndLockDocuments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleArtifactDocumentWSDescriptorArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public void LockDocumentsAsync(string docLibPath) {
            this.LockDocumentsAsync(docLibPath, null);
        }
        
        /// <remarks/>
        public void LockDocumentsAsync(string docLibPath, object userState) {
            if ((this.LockDocumentsOperationCompleted == null)) {
                this.LockDocumentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLockDocumentsOperationCompleted);
            }
            this.InvokeAsync("LockDocuments", new object[] {
                        docLibPath}, this.LockDocumentsOperationCompleted, userState);
        }
        
        private void OnLockDocumentsOperationCompleted(object arg) {
            if ((this.LockDocumentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LockDocumentsCompleted(this, new LockDocumentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/LockDocumentList", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleArtifactDocumentWSDescriptorArrayFallible LockDocumentList(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors) {
            object[] results = this.Invoke("LockDocumentList", new object[] {
                        docLibPath,
                        descriptors});
            return ((RuleArtifactDocumentWSDescriptorArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLockDocumentList(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LockDocumentList", new object[] {
                        docLibPath,
                        descriptors}, callback, asyncState);
        }
        
        /// <remarks/>
        public RuleArtifactDocumentWSDescriptorArrayFallible EndLockDocumentList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleArtifactDocumentWSDescriptorArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public void LockDocumentListAsync(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors) {
            this.LockDocumentListAsync(docLibPath, descriptors, null);
        }
        
        /// <remarks/>
        public void LockDocumentListAsync(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors, object userState) {
            if ((this.LockDocumentListOperationCompleted == null)) {
                this.LockDocumentListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLockDocumentListOperationCompleted);
            }
            this.InvokeAsync("LockDocumentList", new object[] {
                        docLibPath,
                        descriptors}, this.LockDocumentListOperationCompleted, userState);
        }
        
        private void OnLockDocumentListOperationCompleted(object arg) {
            if ((this.LockDocumentListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LockDocumentListCompleted(this, new LockDocumentListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/Remove", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fallible Remove(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor) {
            object[] results = this.Invoke("Remove", new object[] {
                        docLibPath,
                        descriptor});
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRemove(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Remove", new object[] {
                        docLibPath,
                        descriptor}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fallible EndRemove(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public void RemoveAsync(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor) {
            this.RemoveAsync(docLibPath, descriptor, null);
        }
        
        /// <remarks/>
        public void RemoveAsync(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor, object userState) {
            if ((this.RemoveOperationCompleted == null)) {
                this.RemoveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveOperationCompleted);
            }
            this.InvokeAsync("Remove", new object[] {
                        docLibPath,
                        descriptor}, this.RemoveOperationCompleted, userState);
        }
        
        private void OnRemoveOperationCompleted(object arg) {
            if ((this.RemoveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveCompleted(this, new RemoveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/RollbackDocuments", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fallible RollbackDocuments(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors) {
            object[] results = this.Invoke("RollbackDocuments", new object[] {
                        docLibPath,
                        descriptors});
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRollbackDocuments(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RollbackDocuments", new object[] {
                        docLibPath,
                        descriptors}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fallible EndRollbackDocuments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public void RollbackDocumentsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors) {
            this.RollbackDocumentsAsync(docLibPath, descriptors, null);
        }
        
        /// <remarks/>
        public void RollbackDocumentsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors, object userState) {
            if ((this.RollbackDocumentsOperationCompleted == null)) {
                this.RollbackDocumentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRollbackDocumentsOperationCompleted);
            }
            this.InvokeAsync("RollbackDocuments", new object[] {
                        docLibPath,
                        descriptors}, this.RollbackDocumentsOperationCompleted, userState);
        }
        
        private void OnRollbackDocumentsOperationCompleted(object arg) {
            if ((this.RollbackDocumentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RollbackDocumentsCompleted(this, new RollbackDocumentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/UnlockDocuments", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fallible UnlockDocuments(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors) {
            object[] results = this.Invoke("UnlockDocuments", new object[] {
                        docLibPath,
                        descriptors});
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUnlockDocuments(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UnlockDocuments", new object[] {
                        docLibPath,
                        descriptors}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fallible EndUnlockDocuments(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public void UnlockDocumentsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors) {
            this.UnlockDocumentsAsync(docLibPath, descriptors, null);
        }
        
        /// <remarks/>
        public void UnlockDocumentsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor[] descriptors, object userState) {
            if ((this.UnlockDocumentsOperationCompleted == null)) {
                this.UnlockDocumentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUnlockDocumentsOperationCompleted);
            }
            this.InvokeAsync("UnlockDocuments", new object[] {
                        docLibPath,
                        descriptors}, this.UnlockDocumentsOperationCompleted, userState);
        }
        
        private void OnUnlockDocumentsOperationCompleted(object arg) {
            if ((this.UnlockDocumentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UnlockDocumentsCompleted(this, new UnlockDocumentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/Update", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fallible Update(string docLibPath, RuleArtifactDocumentWrapper wrapper) {
            object[] results = this.Invoke("Update", new object[] {
                        docLibPath,
                        wrapper});
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdate(string docLibPath, RuleArtifactDocumentWrapper wrapper, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Update", new object[] {
                        docLibPath,
                        wrapper}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fallible EndUpdate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateAsync(string docLibPath, RuleArtifactDocumentWrapper wrapper) {
            this.UpdateAsync(docLibPath, wrapper, null);
        }
        
        /// <remarks/>
        public void UpdateAsync(string docLibPath, RuleArtifactDocumentWrapper wrapper, object userState) {
            if ((this.UpdateOperationCompleted == null)) {
                this.UpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateOperationCompleted);
            }
            this.InvokeAsync("Update", new object[] {
                        docLibPath,
                        wrapper}, this.UpdateOperationCompleted, userState);
        }
        
        private void OnUpdateOperationCompleted(object arg) {
            if ((this.UpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateCompleted(this, new UpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/GetRuleArtifactCount", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public IntFallible GetRuleArtifactCount(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor) {
            object[] results = this.Invoke("GetRuleArtifactCount", new object[] {
                        docLibPath,
                        descriptor});
            return ((IntFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetRuleArtifactCount(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRuleArtifactCount", new object[] {
                        docLibPath,
                        descriptor}, callback, asyncState);
        }
        
        /// <remarks/>
        public IntFallible EndGetRuleArtifactCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((IntFallible)(results[0]));
        }
        
        /// <remarks/>
        public void GetRuleArtifactCountAsync(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor) {
            this.GetRuleArtifactCountAsync(docLibPath, descriptor, null);
        }
        
        /// <remarks/>
        public void GetRuleArtifactCountAsync(string docLibPath, RuleArtifactDocumentWSDescriptor descriptor, object userState) {
            if ((this.GetRuleArtifactCountOperationCompleted == null)) {
                this.GetRuleArtifactCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRuleArtifactCountOperationCompleted);
            }
            this.InvokeAsync("GetRuleArtifactCount", new object[] {
                        docLibPath,
                        descriptor}, this.GetRuleArtifactCountOperationCompleted, userState);
        }
        
        private void OnGetRuleArtifactCountOperationCompleted(object arg) {
            if ((this.GetRuleArtifactCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRuleArtifactCountCompleted(this, new GetRuleArtifactCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/GetTypedRuleArtifactCount", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public IntFallible GetTypedRuleArtifactCount(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, string artifactNamespace) {
            object[] results = this.Invoke("GetTypedRuleArtifactCount", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifactNamespace});
            return ((IntFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetTypedRuleArtifactCount(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, string artifactNamespace, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTypedRuleArtifactCount", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifactNamespace}, callback, asyncState);
        }
        
        /// <remarks/>
        public IntFallible EndGetTypedRuleArtifactCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((IntFallible)(results[0]));
        }
        
        /// <remarks/>
        public void GetTypedRuleArtifactCountAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, string artifactNamespace) {
            this.GetTypedRuleArtifactCountAsync(docLibPath, documentDescriptor, artifactNamespace, null);
        }
        
        /// <remarks/>
        public void GetTypedRuleArtifactCountAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, string artifactNamespace, object userState) {
            if ((this.GetTypedRuleArtifactCountOperationCompleted == null)) {
                this.GetTypedRuleArtifactCountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTypedRuleArtifactCountOperationCompleted);
            }
            this.InvokeAsync("GetTypedRuleArtifactCount", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifactNamespace}, this.GetTypedRuleArtifactCountOperationCompleted, userState);
        }
        
        private void OnGetTypedRuleArtifactCountOperationCompleted(object arg) {
            if ((this.GetTypedRuleArtifactCountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTypedRuleArtifactCountCompleted(this, new GetTypedRuleArtifactCountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/GetRuleArtifactWSDescriptors", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleArtifactWSDescriptorArrayFallible GetRuleArtifactWSDescriptors(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, int start, int count) {
            object[] results = this.Invoke("GetRuleArtifactWSDescriptors", new object[] {
                        docLibPath,
                        documentDescriptor,
                        start,
                        count});
            return ((RuleArtifactWSDescriptorArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetRuleArtifactWSDescriptors(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, int start, int count, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRuleArtifactWSDescriptors", new object[] {
                        docLibPath,
                        documentDescriptor,
                        start,
                        count}, callback, asyncState);
        }
        
        /// <remarks/>
        public RuleArtifactWSDescriptorArrayFallible EndGetRuleArtifactWSDescriptors(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleArtifactWSDescriptorArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public void GetRuleArtifactWSDescriptorsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, int start, int count) {
            this.GetRuleArtifactWSDescriptorsAsync(docLibPath, documentDescriptor, start, count, null);
        }
        
        /// <remarks/>
        public void GetRuleArtifactWSDescriptorsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, int start, int count, object userState) {
            if ((this.GetRuleArtifactWSDescriptorsOperationCompleted == null)) {
                this.GetRuleArtifactWSDescriptorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetRuleArtifactWSDescriptorsOperationCompleted);
            }
            this.InvokeAsync("GetRuleArtifactWSDescriptors", new object[] {
                        docLibPath,
                        documentDescriptor,
                        start,
                        count}, this.GetRuleArtifactWSDescriptorsOperationCompleted, userState);
        }
        
        private void OnGetRuleArtifactWSDescriptorsOperationCompleted(object arg) {
            if ((this.GetRuleArtifactWSDescriptorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetRuleArtifactWSDescriptorsCompleted(this, new GetRuleArtifactWSDescriptorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/GetTypedRuleArtifactWSDescriptors", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleArtifactWSDescriptorArrayFallible GetTypedRuleArtifactWSDescriptors(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, int start, int count, string artifactNamespace) {
            object[] results = this.Invoke("GetTypedRuleArtifactWSDescriptors", new object[] {
                        docLibPath,
                        documentDescriptor,
                        start,
                        count,
                        artifactNamespace});
            return ((RuleArtifactWSDescriptorArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetTypedRuleArtifactWSDescriptors(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, int start, int count, string artifactNamespace, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTypedRuleArtifactWSDescriptors", new object[] {
                        docLibPath,
                        documentDescriptor,
                        start,
                        count,
                        artifactNamespace}, callback, asyncState);
        }
        
        /// <remarks/>
        public RuleArtifactWSDescriptorArrayFallible EndGetTypedRuleArtifactWSDescriptors(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleArtifactWSDescriptorArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public void GetTypedRuleArtifactWSDescriptorsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, int start, int count, string artifactNamespace) {
            this.GetTypedRuleArtifactWSDescriptorsAsync(docLibPath, documentDescriptor, start, count, artifactNamespace, null);
        }
        
        /// <remarks/>
        public void GetTypedRuleArtifactWSDescriptorsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, int start, int count, string artifactNamespace, object userState) {
            if ((this.GetTypedRuleArtifactWSDescriptorsOperationCompleted == null)) {
                this.GetTypedRuleArtifactWSDescriptorsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTypedRuleArtifactWSDescriptorsOperationCompleted);
            }
            this.InvokeAsync("GetTypedRuleArtifactWSDescriptors", new object[] {
                        docLibPath,
                        documentDescriptor,
                        start,
                        count,
                        artifactNamespace}, this.GetTypedRuleArtifactWSDescriptorsOperationCompleted, userState);
        }
        
        private void OnGetTypedRuleArtifactWSDescriptorsOperationCompleted(object arg) {
            if ((this.GetTypedRuleArtifactWSDescriptorsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetTypedRuleArtifactWSDescriptorsCompleted(this, new GetTypedRuleArtifactWSDescriptorsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/GetArtifacts", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RuleArtifactWrapperArrayFallible GetArtifacts(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, System.Guid[] guids) {
            object[] results = this.Invoke("GetArtifacts", new object[] {
                        docLibPath,
                        documentDescriptor,
                        guids});
            return ((RuleArtifactWrapperArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetArtifacts(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, System.Guid[] guids, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetArtifacts", new object[] {
                        docLibPath,
                        documentDescriptor,
                        guids}, callback, asyncState);
        }
        
        /// <remarks/>
        public RuleArtifactWrapperArrayFallible EndGetArtifacts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RuleArtifactWrapperArrayFallible)(results[0]));
        }
        
        /// <remarks/>
        public void GetArtifactsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, System.Guid[] guids) {
            this.GetArtifactsAsync(docLibPath, documentDescriptor, guids, null);
        }
        
        /// <remarks/>
        public void GetArtifactsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, System.Guid[] guids, object userState) {
            if ((this.GetArtifactsOperationCompleted == null)) {
                this.GetArtifactsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetArtifactsOperationCompleted);
            }
            this.InvokeAsync("GetArtifacts", new object[] {
                        docLibPath,
                        documentDescriptor,
                        guids}, this.GetArtifactsOperationCompleted, userState);
        }
        
        private void OnGetArtifactsOperationCompleted(object arg) {
            if ((this.GetArtifactsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetArtifactsCompleted(this, new GetArtifactsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/SaveArtifacts", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fallible SaveArtifacts(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper[] artifacts) {
            object[] results = this.Invoke("SaveArtifacts", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifacts});
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveArtifacts(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper[] artifacts, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveArtifacts", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifacts}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fallible EndSaveArtifacts(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public void SaveArtifactsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper[] artifacts) {
            this.SaveArtifactsAsync(docLibPath, documentDescriptor, artifacts, null);
        }
        
        /// <remarks/>
        public void SaveArtifactsAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper[] artifacts, object userState) {
            if ((this.SaveArtifactsOperationCompleted == null)) {
                this.SaveArtifactsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveArtifactsOperationCompleted);
            }
            this.InvokeAsync("SaveArtifacts", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifacts}, this.SaveArtifactsOperationCompleted, userState);
        }
        
        private void OnSaveArtifactsOperationCompleted(object arg) {
            if ((this.SaveArtifactsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveArtifactsCompleted(this, new SaveArtifactsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/SaveArtifactProperties", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fallible SaveArtifactProperties(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact) {
            object[] results = this.Invoke("SaveArtifactProperties", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifact});
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveArtifactProperties(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveArtifactProperties", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifact}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fallible EndSaveArtifactProperties(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public void SaveArtifactPropertiesAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact) {
            this.SaveArtifactPropertiesAsync(docLibPath, documentDescriptor, artifact, null);
        }
        
        /// <remarks/>
        public void SaveArtifactPropertiesAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact, object userState) {
            if ((this.SaveArtifactPropertiesOperationCompleted == null)) {
                this.SaveArtifactPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveArtifactPropertiesOperationCompleted);
            }
            this.InvokeAsync("SaveArtifactProperties", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifact}, this.SaveArtifactPropertiesOperationCompleted, userState);
        }
        
        private void OnSaveArtifactPropertiesOperationCompleted(object arg) {
            if ((this.SaveArtifactPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveArtifactPropertiesCompleted(this, new SaveArtifactPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/SaveArtifactBody", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fallible SaveArtifactBody(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact) {
            object[] results = this.Invoke("SaveArtifactBody", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifact});
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSaveArtifactBody(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveArtifactBody", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifact}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fallible EndSaveArtifactBody(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public void SaveArtifactBodyAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact) {
            this.SaveArtifactBodyAsync(docLibPath, documentDescriptor, artifact, null);
        }
        
        /// <remarks/>
        public void SaveArtifactBodyAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact, object userState) {
            if ((this.SaveArtifactBodyOperationCompleted == null)) {
                this.SaveArtifactBodyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveArtifactBodyOperationCompleted);
            }
            this.InvokeAsync("SaveArtifactBody", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifact}, this.SaveArtifactBodyOperationCompleted, userState);
        }
        
        private void OnSaveArtifactBodyOperationCompleted(object arg) {
            if ((this.SaveArtifactBodyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveArtifactBodyCompleted(this, new SaveArtifactBodyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/CreateNewRuleArtifact", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fallible CreateNewRuleArtifact(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact) {
            object[] results = this.Invoke("CreateNewRuleArtifact", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifact});
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateNewRuleArtifact(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateNewRuleArtifact", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifact}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fallible EndCreateNewRuleArtifact(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public void CreateNewRuleArtifactAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact) {
            this.CreateNewRuleArtifactAsync(docLibPath, documentDescriptor, artifact, null);
        }
        
        /// <remarks/>
        public void CreateNewRuleArtifactAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWrapper artifact, object userState) {
            if ((this.CreateNewRuleArtifactOperationCompleted == null)) {
                this.CreateNewRuleArtifactOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateNewRuleArtifactOperationCompleted);
            }
            this.InvokeAsync("CreateNewRuleArtifact", new object[] {
                        docLibPath,
                        documentDescriptor,
                        artifact}, this.CreateNewRuleArtifactOperationCompleted, userState);
        }
        
        private void OnCreateNewRuleArtifactOperationCompleted(object arg) {
            if ((this.CreateNewRuleArtifactCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateNewRuleArtifactCompleted(this, new CreateNewRuleArtifactCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService/RemoveRuleArtifact", RequestNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", ResponseNamespace="ILOG/Rules/SharePoint/ILOGRulesTeamServerWebService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Fallible RemoveRuleArtifact(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWSDescriptor descriptor) {
            object[] results = this.Invoke("RemoveRuleArtifact", new object[] {
                        docLibPath,
                        documentDescriptor,
                        descriptor});
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRemoveRuleArtifact(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWSDescriptor descriptor, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RemoveRuleArtifact", new object[] {
                        docLibPath,
                        documentDescriptor,
                        descriptor}, callback, asyncState);
        }
        
        /// <remarks/>
        public Fallible EndRemoveRuleArtifact(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Fallible)(results[0]));
        }
        
        /// <remarks/>
        public void RemoveRuleArtifactAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWSDescriptor descriptor) {
            this.RemoveRuleArtifactAsync(docLibPath, documentDescriptor, descriptor, null);
        }
        
        /// <remarks/>
        public void RemoveRuleArtifactAsync(string docLibPath, RuleArtifactDocumentWSDescriptor documentDescriptor, RuleArtifactWSDescriptor descriptor, object userState) {
            if ((this.RemoveRuleArtifactOperationCompleted == null)) {
                this.RemoveRuleArtifactOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRemoveRuleArtifactOperationCompleted);
            }
            this.InvokeAsync("RemoveRuleArtifact", new object[] {
                        docLibPath,
                        documentDescriptor,
                        descriptor}, this.RemoveRuleArtifactOperationCompleted, userState);
        }
        
        private void OnRemoveRuleArtifactOperationCompleted(object arg) {
            if ((this.RemoveRuleArtifactCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RemoveRuleArtifactCompleted(this, new RemoveRuleArtifactCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Begins each call outside the caller's synchronization context: Mono's web request can go
        /// on through the context it was begun on, and the driver waits for the end of the call on
        /// that very thread (the wizard's), which would never run it.
        /// </summary>
        protected new System.IAsyncResult BeginInvoke(string methodName, object[] parameters, System.AsyncCallback callback, object asyncState) {
            System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            try {
                return base.BeginInvoke(methodName, parameters, callback, asyncState);
            }
            finally {
                System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            }
        }
        
        /// <summary>
        /// A login the site refuses (401) fails the call with the factory's login message.
        /// </summary>
        protected override System.Net.WebResponse GetWebResponse(System.Net.WebRequest request, System.IAsyncResult result) {
            System.Net.WebResponse response;
            try {
                response = base.GetWebResponse(request, result);
            }
            catch (System.Net.WebException e) {
                response = e.Response;
                if ((response == null)) {
                    throw;
                }
            }
            System.Net.HttpWebResponse httpResponse = response as System.Net.HttpWebResponse;
            if (((httpResponse != null) 
                        && (httpResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized))) {
                throw new System.Net.WebException(TeamServerSynchronizationResources.GetString("WindowsSharePointServicesDriverFactory.PromptNewLoginMessage"), null, System.Net.WebExceptionStatus.ProtocolError, null);
            }
            return response;
        }
    }
}
