namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.EkrCisService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Web.Services.WebServiceBindingAttribute(Name="PortalServiceSoap", Namespace="http://ekr.colnasprava.sk/")]
    public class PortalService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback LoginUPOperationCompleted;
        
        private System.Threading.SendOrPostCallback LoginCOperationCompleted;
        
        private System.Threading.SendOrPostCallback SendRegistrationOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegistrationListOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegistrationGetOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegistrationDocumentListOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegistrationDocumentGetOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegistrationObjectListOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegistrationObjectGetOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegistrationObjectSimpleGetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsignmentListOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsignmentGetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsignmentNextGetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsignmentLastGetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsignmentDocumentListOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsignmentDocumentGetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsignmentObjectListOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsignmentObjectGetOperationCompleted;
        
        private System.Threading.SendOrPostCallback ConsignmentObjectSimpleListOperationCompleted;
        
        private System.Threading.SendOrPostCallback DialsGetOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public PortalService() {
            this.Url = global::Lorbenia.eGOV.BackEnd.DBulkSigner.Bll.Properties.Settings.Default.Lorbenia_eGOV_BackEnd_DBulkSigner_Bll_EkrCisService_PortalService;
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
        public event LoginUPCompletedEventHandler LoginUPCompleted;
        
        /// <remarks/>
        public event LoginCCompletedEventHandler LoginCCompleted;
        
        /// <remarks/>
        public event SendRegistrationCompletedEventHandler SendRegistrationCompleted;
        
        /// <remarks/>
        public event RegistrationListCompletedEventHandler RegistrationListCompleted;
        
        /// <remarks/>
        public event RegistrationGetCompletedEventHandler RegistrationGetCompleted;
        
        /// <remarks/>
        public event RegistrationDocumentListCompletedEventHandler RegistrationDocumentListCompleted;
        
        /// <remarks/>
        public event RegistrationDocumentGetCompletedEventHandler RegistrationDocumentGetCompleted;
        
        /// <remarks/>
        public event RegistrationObjectListCompletedEventHandler RegistrationObjectListCompleted;
        
        /// <remarks/>
        public event RegistrationObjectGetCompletedEventHandler RegistrationObjectGetCompleted;
        
        /// <remarks/>
        public event RegistrationObjectSimpleGetCompletedEventHandler RegistrationObjectSimpleGetCompleted;
        
        /// <remarks/>
        public event ConsignmentListCompletedEventHandler ConsignmentListCompleted;
        
        /// <remarks/>
        public event ConsignmentGetCompletedEventHandler ConsignmentGetCompleted;
        
        /// <remarks/>
        public event ConsignmentNextGetCompletedEventHandler ConsignmentNextGetCompleted;
        
        /// <remarks/>
        public event ConsignmentLastGetCompletedEventHandler ConsignmentLastGetCompleted;
        
        /// <remarks/>
        public event ConsignmentDocumentListCompletedEventHandler ConsignmentDocumentListCompleted;
        
        /// <remarks/>
        public event ConsignmentDocumentGetCompletedEventHandler ConsignmentDocumentGetCompleted;
        
        /// <remarks/>
        public event ConsignmentObjectListCompletedEventHandler ConsignmentObjectListCompleted;
        
        /// <remarks/>
        public event ConsignmentObjectGetCompletedEventHandler ConsignmentObjectGetCompleted;
        
        /// <remarks/>
        public event ConsignmentObjectSimpleListCompletedEventHandler ConsignmentObjectSimpleListCompleted;
        
        /// <remarks/>
        public event DialsGetCompletedEventHandler DialsGetCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/LoginUP", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LoginResult LoginUP(string identifier, string password) {
            object[] results = this.Invoke("LoginUP", new object[] {
                        identifier,
                        password});
            return ((LoginResult)(results[0]));
        }
        
        /// <remarks/>
        public void LoginUPAsync(string identifier, string password) {
            this.LoginUPAsync(identifier, password, null);
        }
        
        /// <remarks/>
        public void LoginUPAsync(string identifier, string password, object userState) {
            if ((this.LoginUPOperationCompleted == null)) {
                this.LoginUPOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginUPOperationCompleted);
            }
            this.InvokeAsync("LoginUP", new object[] {
                        identifier,
                        password}, this.LoginUPOperationCompleted, userState);
        }
        
        private void OnLoginUPOperationCompleted(object arg) {
            if ((this.LoginUPCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoginUPCompleted(this, new LoginUPCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/LoginC", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public LoginResult LoginC(string signedDocument) {
            object[] results = this.Invoke("LoginC", new object[] {
                        signedDocument});
            return ((LoginResult)(results[0]));
        }
        
        /// <remarks/>
        public void LoginCAsync(string signedDocument) {
            this.LoginCAsync(signedDocument, null);
        }
        
        /// <remarks/>
        public void LoginCAsync(string signedDocument, object userState) {
            if ((this.LoginCOperationCompleted == null)) {
                this.LoginCOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLoginCOperationCompleted);
            }
            this.InvokeAsync("LoginC", new object[] {
                        signedDocument}, this.LoginCOperationCompleted, userState);
        }
        
        private void OnLoginCOperationCompleted(object arg) {
            if ((this.LoginCCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LoginCCompleted(this, new LoginCCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/SendRegistration", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SendRegistrationResult SendRegistration(string licenceNumber, string modulExternalCode, string registrationExternalCode, string registration, string token) {
            object[] results = this.Invoke("SendRegistration", new object[] {
                        licenceNumber,
                        modulExternalCode,
                        registrationExternalCode,
                        registration,
                        token});
            return ((SendRegistrationResult)(results[0]));
        }
        
        /// <remarks/>
        public void SendRegistrationAsync(string licenceNumber, string modulExternalCode, string registrationExternalCode, string registration, string token) {
            this.SendRegistrationAsync(licenceNumber, modulExternalCode, registrationExternalCode, registration, token, null);
        }
        
        /// <remarks/>
        public void SendRegistrationAsync(string licenceNumber, string modulExternalCode, string registrationExternalCode, string registration, string token, object userState) {
            if ((this.SendRegistrationOperationCompleted == null)) {
                this.SendRegistrationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSendRegistrationOperationCompleted);
            }
            this.InvokeAsync("SendRegistration", new object[] {
                        licenceNumber,
                        modulExternalCode,
                        registrationExternalCode,
                        registration,
                        token}, this.SendRegistrationOperationCompleted, userState);
        }
        
        private void OnSendRegistrationOperationCompleted(object arg) {
            if ((this.SendRegistrationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SendRegistrationCompleted(this, new SendRegistrationCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/RegistrationList", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RegistrationListResult RegistrationList(
                    string licenceNumber, 
                    string businessIdentifier, 
                    string description, 
                    string registrationExternalCode, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> dateFrom, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> dateTo, 
                    string modulExternalCode, 
                    string consignmentIdentifier, 
                    int pageSize, 
                    int currentPage, 
                    string token) {
            object[] results = this.Invoke("RegistrationList", new object[] {
                        licenceNumber,
                        businessIdentifier,
                        description,
                        registrationExternalCode,
                        dateFrom,
                        dateTo,
                        modulExternalCode,
                        consignmentIdentifier,
                        pageSize,
                        currentPage,
                        token});
            return ((RegistrationListResult)(results[0]));
        }
        
        /// <remarks/>
        public void RegistrationListAsync(
                    string licenceNumber, 
                    string businessIdentifier, 
                    string description, 
                    string registrationExternalCode, 
                    System.Nullable<System.DateTime> dateFrom, 
                    System.Nullable<System.DateTime> dateTo, 
                    string modulExternalCode, 
                    string consignmentIdentifier, 
                    int pageSize, 
                    int currentPage, 
                    string token) {
            this.RegistrationListAsync(licenceNumber, businessIdentifier, description, registrationExternalCode, dateFrom, dateTo, modulExternalCode, consignmentIdentifier, pageSize, currentPage, token, null);
        }
        
        /// <remarks/>
        public void RegistrationListAsync(string licenceNumber, string businessIdentifier, string description, string registrationExternalCode, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo, string modulExternalCode, string consignmentIdentifier, int pageSize, int currentPage, string token, object userState) {
            if ((this.RegistrationListOperationCompleted == null)) {
                this.RegistrationListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegistrationListOperationCompleted);
            }
            this.InvokeAsync("RegistrationList", new object[] {
                        licenceNumber,
                        businessIdentifier,
                        description,
                        registrationExternalCode,
                        dateFrom,
                        dateTo,
                        modulExternalCode,
                        consignmentIdentifier,
                        pageSize,
                        currentPage,
                        token}, this.RegistrationListOperationCompleted, userState);
        }
        
        private void OnRegistrationListOperationCompleted(object arg) {
            if ((this.RegistrationListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegistrationListCompleted(this, new RegistrationListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/RegistrationGet", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RegistrationDetailResult RegistrationGet(string registrationIdentifier, string token) {
            object[] results = this.Invoke("RegistrationGet", new object[] {
                        registrationIdentifier,
                        token});
            return ((RegistrationDetailResult)(results[0]));
        }
        
        /// <remarks/>
        public void RegistrationGetAsync(string registrationIdentifier, string token) {
            this.RegistrationGetAsync(registrationIdentifier, token, null);
        }
        
        /// <remarks/>
        public void RegistrationGetAsync(string registrationIdentifier, string token, object userState) {
            if ((this.RegistrationGetOperationCompleted == null)) {
                this.RegistrationGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegistrationGetOperationCompleted);
            }
            this.InvokeAsync("RegistrationGet", new object[] {
                        registrationIdentifier,
                        token}, this.RegistrationGetOperationCompleted, userState);
        }
        
        private void OnRegistrationGetOperationCompleted(object arg) {
            if ((this.RegistrationGetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegistrationGetCompleted(this, new RegistrationGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/RegistrationDocumentList", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentListResult RegistrationDocumentList(string registrationIdentifier, string token) {
            object[] results = this.Invoke("RegistrationDocumentList", new object[] {
                        registrationIdentifier,
                        token});
            return ((DocumentListResult)(results[0]));
        }
        
        /// <remarks/>
        public void RegistrationDocumentListAsync(string registrationIdentifier, string token) {
            this.RegistrationDocumentListAsync(registrationIdentifier, token, null);
        }
        
        /// <remarks/>
        public void RegistrationDocumentListAsync(string registrationIdentifier, string token, object userState) {
            if ((this.RegistrationDocumentListOperationCompleted == null)) {
                this.RegistrationDocumentListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegistrationDocumentListOperationCompleted);
            }
            this.InvokeAsync("RegistrationDocumentList", new object[] {
                        registrationIdentifier,
                        token}, this.RegistrationDocumentListOperationCompleted, userState);
        }
        
        private void OnRegistrationDocumentListOperationCompleted(object arg) {
            if ((this.RegistrationDocumentListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegistrationDocumentListCompleted(this, new RegistrationDocumentListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/RegistrationDocumentGet", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentDetailResult RegistrationDocumentGet(string documentIdentifier, string token) {
            object[] results = this.Invoke("RegistrationDocumentGet", new object[] {
                        documentIdentifier,
                        token});
            return ((DocumentDetailResult)(results[0]));
        }
        
        /// <remarks/>
        public void RegistrationDocumentGetAsync(string documentIdentifier, string token) {
            this.RegistrationDocumentGetAsync(documentIdentifier, token, null);
        }
        
        /// <remarks/>
        public void RegistrationDocumentGetAsync(string documentIdentifier, string token, object userState) {
            if ((this.RegistrationDocumentGetOperationCompleted == null)) {
                this.RegistrationDocumentGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegistrationDocumentGetOperationCompleted);
            }
            this.InvokeAsync("RegistrationDocumentGet", new object[] {
                        documentIdentifier,
                        token}, this.RegistrationDocumentGetOperationCompleted, userState);
        }
        
        private void OnRegistrationDocumentGetOperationCompleted(object arg) {
            if ((this.RegistrationDocumentGetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegistrationDocumentGetCompleted(this, new RegistrationDocumentGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/RegistrationObjectList", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ObjectListResult RegistrationObjectList(string documentIdentifier, string token) {
            object[] results = this.Invoke("RegistrationObjectList", new object[] {
                        documentIdentifier,
                        token});
            return ((ObjectListResult)(results[0]));
        }
        
        /// <remarks/>
        public void RegistrationObjectListAsync(string documentIdentifier, string token) {
            this.RegistrationObjectListAsync(documentIdentifier, token, null);
        }
        
        /// <remarks/>
        public void RegistrationObjectListAsync(string documentIdentifier, string token, object userState) {
            if ((this.RegistrationObjectListOperationCompleted == null)) {
                this.RegistrationObjectListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegistrationObjectListOperationCompleted);
            }
            this.InvokeAsync("RegistrationObjectList", new object[] {
                        documentIdentifier,
                        token}, this.RegistrationObjectListOperationCompleted, userState);
        }
        
        private void OnRegistrationObjectListOperationCompleted(object arg) {
            if ((this.RegistrationObjectListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegistrationObjectListCompleted(this, new RegistrationObjectListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/RegistrationObjectGet", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ObjectDetailResult RegistrationObjectGet(string objectIdentifier, string token) {
            object[] results = this.Invoke("RegistrationObjectGet", new object[] {
                        objectIdentifier,
                        token});
            return ((ObjectDetailResult)(results[0]));
        }
        
        /// <remarks/>
        public void RegistrationObjectGetAsync(string objectIdentifier, string token) {
            this.RegistrationObjectGetAsync(objectIdentifier, token, null);
        }
        
        /// <remarks/>
        public void RegistrationObjectGetAsync(string objectIdentifier, string token, object userState) {
            if ((this.RegistrationObjectGetOperationCompleted == null)) {
                this.RegistrationObjectGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegistrationObjectGetOperationCompleted);
            }
            this.InvokeAsync("RegistrationObjectGet", new object[] {
                        objectIdentifier,
                        token}, this.RegistrationObjectGetOperationCompleted, userState);
        }
        
        private void OnRegistrationObjectGetOperationCompleted(object arg) {
            if ((this.RegistrationObjectGetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegistrationObjectGetCompleted(this, new RegistrationObjectGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/RegistrationObjectSimpleGet", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RegistrationObjectDetailSimpleResult RegistrationObjectSimpleGet(string registrationIdentifier, string token) {
            object[] results = this.Invoke("RegistrationObjectSimpleGet", new object[] {
                        registrationIdentifier,
                        token});
            return ((RegistrationObjectDetailSimpleResult)(results[0]));
        }
        
        /// <remarks/>
        public void RegistrationObjectSimpleGetAsync(string registrationIdentifier, string token) {
            this.RegistrationObjectSimpleGetAsync(registrationIdentifier, token, null);
        }
        
        /// <remarks/>
        public void RegistrationObjectSimpleGetAsync(string registrationIdentifier, string token, object userState) {
            if ((this.RegistrationObjectSimpleGetOperationCompleted == null)) {
                this.RegistrationObjectSimpleGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegistrationObjectSimpleGetOperationCompleted);
            }
            this.InvokeAsync("RegistrationObjectSimpleGet", new object[] {
                        registrationIdentifier,
                        token}, this.RegistrationObjectSimpleGetOperationCompleted, userState);
        }
        
        private void OnRegistrationObjectSimpleGetOperationCompleted(object arg) {
            if ((this.RegistrationObjectSimpleGetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegistrationObjectSimpleGetCompleted(this, new RegistrationObjectSimpleGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/ConsignmentList", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ConsignmentListResult ConsignmentList(
                    string licenceNumber, 
                    string businessIdentifier, 
                    string description, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> isRead, 
                    string consignmentExternalCode, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> dateFrom, 
                    [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> dateTo, 
                    string modulExternalCode, 
                    string registrationIdentifier, 
                    int pageSize, 
                    int currentPage, 
                    string token) {
            object[] results = this.Invoke("ConsignmentList", new object[] {
                        licenceNumber,
                        businessIdentifier,
                        description,
                        isRead,
                        consignmentExternalCode,
                        dateFrom,
                        dateTo,
                        modulExternalCode,
                        registrationIdentifier,
                        pageSize,
                        currentPage,
                        token});
            return ((ConsignmentListResult)(results[0]));
        }
        
        /// <remarks/>
        public void ConsignmentListAsync(
                    string licenceNumber, 
                    string businessIdentifier, 
                    string description, 
                    System.Nullable<bool> isRead, string consignmentExternalCode, 
                    System.Nullable<System.DateTime> dateFrom, 
                    System.Nullable<System.DateTime> dateTo, 
                    string modulExternalCode, 
                    string registrationIdentifier, 
                    int pageSize, 
                    int currentPage, 
                    string token) {
            this.ConsignmentListAsync(licenceNumber, businessIdentifier, description, isRead, consignmentExternalCode, dateFrom, dateTo, modulExternalCode, registrationIdentifier, pageSize, currentPage, token, null);
        }
        
        /// <remarks/>
        public void ConsignmentListAsync(string licenceNumber, string businessIdentifier, string description, System.Nullable<bool> isRead, string consignmentExternalCode, System.Nullable<System.DateTime> dateFrom, System.Nullable<System.DateTime> dateTo, string modulExternalCode, string registrationIdentifier, int pageSize, int currentPage, string token, object userState) {
            if ((this.ConsignmentListOperationCompleted == null)) {
                this.ConsignmentListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsignmentListOperationCompleted);
            }
            this.InvokeAsync("ConsignmentList", new object[] {
                        licenceNumber,
                        businessIdentifier,
                        description,
                        isRead,
                        consignmentExternalCode,
                        dateFrom,
                        dateTo,
                        modulExternalCode,
                        registrationIdentifier,
                        pageSize,
                        currentPage,
                        token}, this.ConsignmentListOperationCompleted, userState);
        }
        
        private void OnConsignmentListOperationCompleted(object arg) {
            if ((this.ConsignmentListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsignmentListCompleted(this, new ConsignmentListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/ConsignmentGet", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ConsignmentDetailResult ConsignmentGet(string consignmentIdentifier, string token) {
            object[] results = this.Invoke("ConsignmentGet", new object[] {
                        consignmentIdentifier,
                        token});
            return ((ConsignmentDetailResult)(results[0]));
        }
        
        /// <remarks/>
        public void ConsignmentGetAsync(string consignmentIdentifier, string token) {
            this.ConsignmentGetAsync(consignmentIdentifier, token, null);
        }
        
        /// <remarks/>
        public void ConsignmentGetAsync(string consignmentIdentifier, string token, object userState) {
            if ((this.ConsignmentGetOperationCompleted == null)) {
                this.ConsignmentGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsignmentGetOperationCompleted);
            }
            this.InvokeAsync("ConsignmentGet", new object[] {
                        consignmentIdentifier,
                        token}, this.ConsignmentGetOperationCompleted, userState);
        }
        
        private void OnConsignmentGetOperationCompleted(object arg) {
            if ((this.ConsignmentGetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsignmentGetCompleted(this, new ConsignmentGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/ConsignmentNextGet", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ConsignmentDetailResult ConsignmentNextGet(string previousConsignmentIdentifier, string token) {
            object[] results = this.Invoke("ConsignmentNextGet", new object[] {
                        previousConsignmentIdentifier,
                        token});
            return ((ConsignmentDetailResult)(results[0]));
        }
        
        /// <remarks/>
        public void ConsignmentNextGetAsync(string previousConsignmentIdentifier, string token) {
            this.ConsignmentNextGetAsync(previousConsignmentIdentifier, token, null);
        }
        
        /// <remarks/>
        public void ConsignmentNextGetAsync(string previousConsignmentIdentifier, string token, object userState) {
            if ((this.ConsignmentNextGetOperationCompleted == null)) {
                this.ConsignmentNextGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsignmentNextGetOperationCompleted);
            }
            this.InvokeAsync("ConsignmentNextGet", new object[] {
                        previousConsignmentIdentifier,
                        token}, this.ConsignmentNextGetOperationCompleted, userState);
        }
        
        private void OnConsignmentNextGetOperationCompleted(object arg) {
            if ((this.ConsignmentNextGetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsignmentNextGetCompleted(this, new ConsignmentNextGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/ConsignmentLastGet", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ConsignmentDetailResult ConsignmentLastGet(string licenceNumber, string token) {
            object[] results = this.Invoke("ConsignmentLastGet", new object[] {
                        licenceNumber,
                        token});
            return ((ConsignmentDetailResult)(results[0]));
        }
        
        /// <remarks/>
        public void ConsignmentLastGetAsync(string licenceNumber, string token) {
            this.ConsignmentLastGetAsync(licenceNumber, token, null);
        }
        
        /// <remarks/>
        public void ConsignmentLastGetAsync(string licenceNumber, string token, object userState) {
            if ((this.ConsignmentLastGetOperationCompleted == null)) {
                this.ConsignmentLastGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsignmentLastGetOperationCompleted);
            }
            this.InvokeAsync("ConsignmentLastGet", new object[] {
                        licenceNumber,
                        token}, this.ConsignmentLastGetOperationCompleted, userState);
        }
        
        private void OnConsignmentLastGetOperationCompleted(object arg) {
            if ((this.ConsignmentLastGetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsignmentLastGetCompleted(this, new ConsignmentLastGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/ConsignmentDocumentList", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentListResult ConsignmentDocumentList(string identifier, string token) {
            object[] results = this.Invoke("ConsignmentDocumentList", new object[] {
                        identifier,
                        token});
            return ((DocumentListResult)(results[0]));
        }
        
        /// <remarks/>
        public void ConsignmentDocumentListAsync(string identifier, string token) {
            this.ConsignmentDocumentListAsync(identifier, token, null);
        }
        
        /// <remarks/>
        public void ConsignmentDocumentListAsync(string identifier, string token, object userState) {
            if ((this.ConsignmentDocumentListOperationCompleted == null)) {
                this.ConsignmentDocumentListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsignmentDocumentListOperationCompleted);
            }
            this.InvokeAsync("ConsignmentDocumentList", new object[] {
                        identifier,
                        token}, this.ConsignmentDocumentListOperationCompleted, userState);
        }
        
        private void OnConsignmentDocumentListOperationCompleted(object arg) {
            if ((this.ConsignmentDocumentListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsignmentDocumentListCompleted(this, new ConsignmentDocumentListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/ConsignmentDocumentGet", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DocumentDetailResult ConsignmentDocumentGet(string documentIdentifier, string token) {
            object[] results = this.Invoke("ConsignmentDocumentGet", new object[] {
                        documentIdentifier,
                        token});
            return ((DocumentDetailResult)(results[0]));
        }
        
        /// <remarks/>
        public void ConsignmentDocumentGetAsync(string documentIdentifier, string token) {
            this.ConsignmentDocumentGetAsync(documentIdentifier, token, null);
        }
        
        /// <remarks/>
        public void ConsignmentDocumentGetAsync(string documentIdentifier, string token, object userState) {
            if ((this.ConsignmentDocumentGetOperationCompleted == null)) {
                this.ConsignmentDocumentGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsignmentDocumentGetOperationCompleted);
            }
            this.InvokeAsync("ConsignmentDocumentGet", new object[] {
                        documentIdentifier,
                        token}, this.ConsignmentDocumentGetOperationCompleted, userState);
        }
        
        private void OnConsignmentDocumentGetOperationCompleted(object arg) {
            if ((this.ConsignmentDocumentGetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsignmentDocumentGetCompleted(this, new ConsignmentDocumentGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/ConsignmentObjectList", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ObjectListResult ConsignmentObjectList(string documentIdentifier, string token) {
            object[] results = this.Invoke("ConsignmentObjectList", new object[] {
                        documentIdentifier,
                        token});
            return ((ObjectListResult)(results[0]));
        }
        
        /// <remarks/>
        public void ConsignmentObjectListAsync(string documentIdentifier, string token) {
            this.ConsignmentObjectListAsync(documentIdentifier, token, null);
        }
        
        /// <remarks/>
        public void ConsignmentObjectListAsync(string documentIdentifier, string token, object userState) {
            if ((this.ConsignmentObjectListOperationCompleted == null)) {
                this.ConsignmentObjectListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsignmentObjectListOperationCompleted);
            }
            this.InvokeAsync("ConsignmentObjectList", new object[] {
                        documentIdentifier,
                        token}, this.ConsignmentObjectListOperationCompleted, userState);
        }
        
        private void OnConsignmentObjectListOperationCompleted(object arg) {
            if ((this.ConsignmentObjectListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsignmentObjectListCompleted(this, new ConsignmentObjectListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/ConsignmentObjectGet", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ObjectDetailResult ConsignmentObjectGet(string objectIdentifier, string token) {
            object[] results = this.Invoke("ConsignmentObjectGet", new object[] {
                        objectIdentifier,
                        token});
            return ((ObjectDetailResult)(results[0]));
        }
        
        /// <remarks/>
        public void ConsignmentObjectGetAsync(string objectIdentifier, string token) {
            this.ConsignmentObjectGetAsync(objectIdentifier, token, null);
        }
        
        /// <remarks/>
        public void ConsignmentObjectGetAsync(string objectIdentifier, string token, object userState) {
            if ((this.ConsignmentObjectGetOperationCompleted == null)) {
                this.ConsignmentObjectGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsignmentObjectGetOperationCompleted);
            }
            this.InvokeAsync("ConsignmentObjectGet", new object[] {
                        objectIdentifier,
                        token}, this.ConsignmentObjectGetOperationCompleted, userState);
        }
        
        private void OnConsignmentObjectGetOperationCompleted(object arg) {
            if ((this.ConsignmentObjectGetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsignmentObjectGetCompleted(this, new ConsignmentObjectGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/ConsignmentObjectSimpleList", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ConsignmentObjectSimpleListResult ConsignmentObjectSimpleList(string consignmentIdentifier, string token) {
            object[] results = this.Invoke("ConsignmentObjectSimpleList", new object[] {
                        consignmentIdentifier,
                        token});
            return ((ConsignmentObjectSimpleListResult)(results[0]));
        }
        
        /// <remarks/>
        public void ConsignmentObjectSimpleListAsync(string consignmentIdentifier, string token) {
            this.ConsignmentObjectSimpleListAsync(consignmentIdentifier, token, null);
        }
        
        /// <remarks/>
        public void ConsignmentObjectSimpleListAsync(string consignmentIdentifier, string token, object userState) {
            if ((this.ConsignmentObjectSimpleListOperationCompleted == null)) {
                this.ConsignmentObjectSimpleListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsignmentObjectSimpleListOperationCompleted);
            }
            this.InvokeAsync("ConsignmentObjectSimpleList", new object[] {
                        consignmentIdentifier,
                        token}, this.ConsignmentObjectSimpleListOperationCompleted, userState);
        }
        
        private void OnConsignmentObjectSimpleListOperationCompleted(object arg) {
            if ((this.ConsignmentObjectSimpleListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsignmentObjectSimpleListCompleted(this, new ConsignmentObjectSimpleListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ekr.colnasprava.sk/DialsGet", RequestNamespace="http://ekr.colnasprava.sk/", ResponseNamespace="http://ekr.colnasprava.sk/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DialsGet(string digestValue) {
            object[] results = this.Invoke("DialsGet", new object[] {
                        digestValue});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void DialsGetAsync(string digestValue) {
            this.DialsGetAsync(digestValue, null);
        }
        
        /// <remarks/>
        public void DialsGetAsync(string digestValue, object userState) {
            if ((this.DialsGetOperationCompleted == null)) {
                this.DialsGetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDialsGetOperationCompleted);
            }
            this.InvokeAsync("DialsGet", new object[] {
                        digestValue}, this.DialsGetOperationCompleted, userState);
        }
        
        private void OnDialsGetOperationCompleted(object arg) {
            if ((this.DialsGetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DialsGetCompleted(this, new DialsGetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
}
