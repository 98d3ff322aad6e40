/*
 * Calls the remote UpdateVisualizations SOAP operation and returns its UpdateResult. A synchronous
 * call returns the result directly. An asynchronous call reports back through the
 * UpdateVisualizationsCompleted event, whose UpdateVisualizationsCompletedEventArgs.Result
 * rethrows any call error. The Url and UseDefaultCredentials overrides share the
 * useDefaultCredentialsSetExplicitly flag. That flag lets a localhost endpoint on port 1024 or
 * above get default credentials automatically, and drops them again when the URL moves elsewhere,
 * unless the caller chose credentials.
 */
namespace Lorbenia.Beldebex.DViewerXades.Utils {
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Web.Services.WebServiceBindingAttribute(Name="UpdaterSoap", Namespace="http://www.lorbenia.sk/")]
    public partial class Updater : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Created on the first asynchronous call and reused for every later one.
        /// </summary>
        private System.Threading.SendOrPostCallback UpdateVisualizationsOperationCompleted;
        
        /// <summary>
        /// True once the caller assigns UseDefaultCredentials, or when the constructor URL is not
        /// local; while true, the Url setter never changes credentials.
        /// </summary>
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public Updater(string url) {
            
            // Goes through the Url setter below, which inspects the previous base.Url before
            // replacing it.
            Url = url;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else
            {
                // For a non-local URL, marking the choice as explicit keeps later Url changes from
                // touching credentials.
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                // Credentials are only switched off when moving from a local URL to a non-local
                // one while they were set automatically; writing base.UseDefaultCredentials avoids
                // marking them explicit.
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
                // Any outside assignment, even of the current value, stops the Url setter from
                // overriding credentials.
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event UpdateVisualizationsCompletedEventHandler UpdateVisualizationsCompleted;

        /// <remarks/>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.lorbenia.sk/UpdateVisualizations", RequestNamespace="http://www.lorbenia.sk/", ResponseNamespace="http://www.lorbenia.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UpdateResult UpdateVisualizations(string version) {
            // The response holds one wrapped value, which is cast to UpdateResult.
            object[] results = this.Invoke("UpdateVisualizations", new object[] {
                        version});
            return ((UpdateResult)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateVisualizationsAsync(string version) {
            this.UpdateVisualizationsAsync(version, null);
        }
        
        /// <remarks/>
        public void UpdateVisualizationsAsync(string version, object userState) {
            if ((this.UpdateVisualizationsOperationCompleted == null)) {
                this.UpdateVisualizationsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateVisualizationsOperationCompleted);
            }
            // Returns at once; the cached callback runs when the call finishes, failed or
            // cancelled.
            this.InvokeAsync("UpdateVisualizations", new object[] {
                        version}, this.UpdateVisualizationsOperationCompleted, userState);
        }
        
        private void OnUpdateVisualizationsOperationCompleted(object arg) {
            // With no subscribers the completion, including any error, is dropped.
            if ((this.UpdateVisualizationsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateVisualizationsCompleted(this, new UpdateVisualizationsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.1")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.lorbenia.sk/")]
    public partial class UpdateResult {
        
        private int resultCodeField;
        
        private string resultMessageField;

        private string versionField;

        /// <summary>
        /// Same format as the input of VisualizationsUpdater.UpdateVisualizations: base64 text of a
        /// zip archive.
        /// </summary>
        private string visualizationsZipB64Field;
        
        /// <remarks/>
        public int ResultCode {
            get {
                return this.resultCodeField;
            }
            set {
                this.resultCodeField = value;
            }
        }
        
        /// <remarks/>
        public string ResultMessage {
            get {
                return this.resultMessageField;
            }
            set {
                this.resultMessageField = value;
            }
        }
        
        /// <remarks/>
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public string VisualizationsZipB64 {
            get {
                return this.visualizationsZipB64Field;
            }
            set {
                this.visualizationsZipB64Field = value;
            }
        }
    }

    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void UpdateVisualizationsCompletedEventHandler(object sender, UpdateVisualizationsCompletedEventArgs e);
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UpdateVisualizationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Raw results of the call; element 0 is the response.
        /// </summary>
        private object[] results;

        internal UpdateVisualizationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <remarks/>
        public UpdateResult Result {
            get {
                // Throws if the call failed or was cancelled, so Result never hands back a missing
                // response silently.
                this.RaiseExceptionIfNecessary();
                return ((UpdateResult)(this.results[0]));
            }
        }
    }
    
}
