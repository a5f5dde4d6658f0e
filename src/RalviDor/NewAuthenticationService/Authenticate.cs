namespace RalviDor.NewAuthenticationService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="AuthenticateSoap", Namespace="http://tempuri.org/")]
    public class Authenticate : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback UpdateSignUpStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateAccountV4OperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateAccountOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthenticateProductOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthenticateProductV4OperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthenticateProductLiteOperationCompleted;
        
        private System.Threading.SendOrPostCallback AuthenticateProductLiteV4OperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckSessionV4OperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckSessionOperationCompleted;
        
        private System.Threading.SendOrPostCallback PingTestOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegisterOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSubscriptionTokenOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public Authenticate() {
            this.Url = "https://www.auth-service.example/ProductAuthenticationV3/AuthenticateV3.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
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
        public event UpdateSignUpStatusCompletedEventHandler UpdateSignUpStatusCompleted;
        
        /// <remarks/>
        public event CreateAccountV4CompletedEventHandler CreateAccountV4Completed;
        
        /// <remarks/>
        public event CreateAccountCompletedEventHandler CreateAccountCompleted;
        
        /// <remarks/>
        public event AuthenticateProductCompletedEventHandler AuthenticateProductCompleted;
        
        /// <remarks/>
        public event AuthenticateProductV4CompletedEventHandler AuthenticateProductV4Completed;
        
        /// <remarks/>
        public event AuthenticateProductLiteCompletedEventHandler AuthenticateProductLiteCompleted;
        
        /// <remarks/>
        public event AuthenticateProductLiteV4CompletedEventHandler AuthenticateProductLiteV4Completed;
        
        /// <remarks/>
        public event CheckSessionV4CompletedEventHandler CheckSessionV4Completed;
        
        /// <remarks/>
        public event CheckSessionCompletedEventHandler CheckSessionCompleted;
        
        /// <remarks/>
        public event PingTestCompletedEventHandler PingTestCompleted;
        
        /// <remarks/>
        public event RegisterCompletedEventHandler RegisterCompleted;
        
        /// <remarks/>
        public event GetSubscriptionTokenCompletedEventHandler GetSubscriptionTokenCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateSignUpStatus", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SignUpStatusResult UpdateSignUpStatus(SignUpStatusRequest request) {
            object[] results = this.Invoke("UpdateSignUpStatus", new object[] {
                        request});
            return ((SignUpStatusResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateSignUpStatus(SignUpStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateSignUpStatus", new object[] {
                        request}, callback, asyncState);
        }
        
        /// <remarks/>
        public SignUpStatusResult EndUpdateSignUpStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SignUpStatusResult)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateSignUpStatusAsync(SignUpStatusRequest request) {
            this.UpdateSignUpStatusAsync(request, null);
        }
        
        /// <remarks/>
        public void UpdateSignUpStatusAsync(SignUpStatusRequest request, object userState) {
            if ((this.UpdateSignUpStatusOperationCompleted == null)) {
                this.UpdateSignUpStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateSignUpStatusOperationCompleted);
            }
            this.InvokeAsync("UpdateSignUpStatus", new object[] {
                        request}, this.UpdateSignUpStatusOperationCompleted, userState);
        }
        
        private void OnUpdateSignUpStatusOperationCompleted(object arg) {
            if ((this.UpdateSignUpStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateSignUpStatusCompleted(this, new UpdateSignUpStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CreateAccountV4", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CreateAccountResultV4 CreateAccountV4(CreateAccountRequestV4 request) {
            object[] results = this.Invoke("CreateAccountV4", new object[] {
                        request});
            return ((CreateAccountResultV4)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateAccountV4(CreateAccountRequestV4 request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateAccountV4", new object[] {
                        request}, callback, asyncState);
        }
        
        /// <remarks/>
        public CreateAccountResultV4 EndCreateAccountV4(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CreateAccountResultV4)(results[0]));
        }
        
        /// <remarks/>
        public void CreateAccountV4Async(CreateAccountRequestV4 request) {
            this.CreateAccountV4Async(request, null);
        }
        
        /// <remarks/>
        public void CreateAccountV4Async(CreateAccountRequestV4 request, object userState) {
            if ((this.CreateAccountV4OperationCompleted == null)) {
                this.CreateAccountV4OperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateAccountV4OperationCompleted);
            }
            this.InvokeAsync("CreateAccountV4", new object[] {
                        request}, this.CreateAccountV4OperationCompleted, userState);
        }
        
        private void OnCreateAccountV4OperationCompleted(object arg) {
            if ((this.CreateAccountV4Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateAccountV4Completed(this, new CreateAccountV4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CreateAccount", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CreateAccountResult CreateAccount(CreateAccountRequest request) {
            object[] results = this.Invoke("CreateAccount", new object[] {
                        request});
            return ((CreateAccountResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateAccount(CreateAccountRequest request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateAccount", new object[] {
                        request}, callback, asyncState);
        }
        
        /// <remarks/>
        public CreateAccountResult EndCreateAccount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CreateAccountResult)(results[0]));
        }
        
        /// <remarks/>
        public void CreateAccountAsync(CreateAccountRequest request) {
            this.CreateAccountAsync(request, null);
        }
        
        /// <remarks/>
        public void CreateAccountAsync(CreateAccountRequest request, object userState) {
            if ((this.CreateAccountOperationCompleted == null)) {
                this.CreateAccountOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateAccountOperationCompleted);
            }
            this.InvokeAsync("CreateAccount", new object[] {
                        request}, this.CreateAccountOperationCompleted, userState);
        }
        
        private void OnCreateAccountOperationCompleted(object arg) {
            if ((this.CreateAccountCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateAccountCompleted(this, new CreateAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AuthenticateProduct", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AuthenticationResult AuthenticateProduct(AuthenticationRequest request) {
            object[] results = this.Invoke("AuthenticateProduct", new object[] {
                        request});
            return ((AuthenticationResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAuthenticateProduct(AuthenticationRequest request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthenticateProduct", new object[] {
                        request}, callback, asyncState);
        }
        
        /// <remarks/>
        public AuthenticationResult EndAuthenticateProduct(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AuthenticationResult)(results[0]));
        }
        
        /// <remarks/>
        public void AuthenticateProductAsync(AuthenticationRequest request) {
            this.AuthenticateProductAsync(request, null);
        }
        
        /// <remarks/>
        public void AuthenticateProductAsync(AuthenticationRequest request, object userState) {
            if ((this.AuthenticateProductOperationCompleted == null)) {
                this.AuthenticateProductOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthenticateProductOperationCompleted);
            }
            this.InvokeAsync("AuthenticateProduct", new object[] {
                        request}, this.AuthenticateProductOperationCompleted, userState);
        }
        
        private void OnAuthenticateProductOperationCompleted(object arg) {
            if ((this.AuthenticateProductCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthenticateProductCompleted(this, new AuthenticateProductCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AuthenticateProductV4", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AuthenticationResultV4 AuthenticateProductV4(AuthenticationRequestV4 request) {
            object[] results = this.Invoke("AuthenticateProductV4", new object[] {
                        request});
            return ((AuthenticationResultV4)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAuthenticateProductV4(AuthenticationRequestV4 request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthenticateProductV4", new object[] {
                        request}, callback, asyncState);
        }
        
        /// <remarks/>
        public AuthenticationResultV4 EndAuthenticateProductV4(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AuthenticationResultV4)(results[0]));
        }
        
        /// <remarks/>
        public void AuthenticateProductV4Async(AuthenticationRequestV4 request) {
            this.AuthenticateProductV4Async(request, null);
        }
        
        /// <remarks/>
        public void AuthenticateProductV4Async(AuthenticationRequestV4 request, object userState) {
            if ((this.AuthenticateProductV4OperationCompleted == null)) {
                this.AuthenticateProductV4OperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthenticateProductV4OperationCompleted);
            }
            this.InvokeAsync("AuthenticateProductV4", new object[] {
                        request}, this.AuthenticateProductV4OperationCompleted, userState);
        }
        
        private void OnAuthenticateProductV4OperationCompleted(object arg) {
            if ((this.AuthenticateProductV4Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthenticateProductV4Completed(this, new AuthenticateProductV4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AuthenticateProductLite", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AuthenticationResultLite AuthenticateProductLite(AuthenticationRequestLite request) {
            object[] results = this.Invoke("AuthenticateProductLite", new object[] {
                        request});
            return ((AuthenticationResultLite)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAuthenticateProductLite(AuthenticationRequestLite request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthenticateProductLite", new object[] {
                        request}, callback, asyncState);
        }
        
        /// <remarks/>
        public AuthenticationResultLite EndAuthenticateProductLite(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AuthenticationResultLite)(results[0]));
        }
        
        /// <remarks/>
        public void AuthenticateProductLiteAsync(AuthenticationRequestLite request) {
            this.AuthenticateProductLiteAsync(request, null);
        }
        
        /// <remarks/>
        public void AuthenticateProductLiteAsync(AuthenticationRequestLite request, object userState) {
            if ((this.AuthenticateProductLiteOperationCompleted == null)) {
                this.AuthenticateProductLiteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthenticateProductLiteOperationCompleted);
            }
            this.InvokeAsync("AuthenticateProductLite", new object[] {
                        request}, this.AuthenticateProductLiteOperationCompleted, userState);
        }
        
        private void OnAuthenticateProductLiteOperationCompleted(object arg) {
            if ((this.AuthenticateProductLiteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthenticateProductLiteCompleted(this, new AuthenticateProductLiteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AuthenticateProductLiteV4", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AuthenticationResultLiteV4 AuthenticateProductLiteV4(AuthenticationRequestLiteV4 request) {
            object[] results = this.Invoke("AuthenticateProductLiteV4", new object[] {
                        request});
            return ((AuthenticationResultLiteV4)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAuthenticateProductLiteV4(AuthenticationRequestLiteV4 request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthenticateProductLiteV4", new object[] {
                        request}, callback, asyncState);
        }
        
        /// <remarks/>
        public AuthenticationResultLiteV4 EndAuthenticateProductLiteV4(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AuthenticationResultLiteV4)(results[0]));
        }
        
        /// <remarks/>
        public void AuthenticateProductLiteV4Async(AuthenticationRequestLiteV4 request) {
            this.AuthenticateProductLiteV4Async(request, null);
        }
        
        /// <remarks/>
        public void AuthenticateProductLiteV4Async(AuthenticationRequestLiteV4 request, object userState) {
            if ((this.AuthenticateProductLiteV4OperationCompleted == null)) {
                this.AuthenticateProductLiteV4OperationCompleted = new System.Threading.SendOrPostCallback(this.OnAuthenticateProductLiteV4OperationCompleted);
            }
            this.InvokeAsync("AuthenticateProductLiteV4", new object[] {
                        request}, this.AuthenticateProductLiteV4OperationCompleted, userState);
        }
        
        private void OnAuthenticateProductLiteV4OperationCompleted(object arg) {
            if ((this.AuthenticateProductLiteV4Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AuthenticateProductLiteV4Completed(this, new AuthenticateProductLiteV4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CheckSessionV4", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AuthenticationResultV4 CheckSessionV4(CheckSessionRequestV4 request) {
            object[] results = this.Invoke("CheckSessionV4", new object[] {
                        request});
            return ((AuthenticationResultV4)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCheckSessionV4(CheckSessionRequestV4 request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckSessionV4", new object[] {
                        request}, callback, asyncState);
        }
        
        /// <remarks/>
        public AuthenticationResultV4 EndCheckSessionV4(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AuthenticationResultV4)(results[0]));
        }
        
        /// <remarks/>
        public void CheckSessionV4Async(CheckSessionRequestV4 request) {
            this.CheckSessionV4Async(request, null);
        }
        
        /// <remarks/>
        public void CheckSessionV4Async(CheckSessionRequestV4 request, object userState) {
            if ((this.CheckSessionV4OperationCompleted == null)) {
                this.CheckSessionV4OperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckSessionV4OperationCompleted);
            }
            this.InvokeAsync("CheckSessionV4", new object[] {
                        request}, this.CheckSessionV4OperationCompleted, userState);
        }
        
        private void OnCheckSessionV4OperationCompleted(object arg) {
            if ((this.CheckSessionV4Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckSessionV4Completed(this, new CheckSessionV4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CheckSession", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AuthenticationResult CheckSession(CheckSessionRequest request) {
            object[] results = this.Invoke("CheckSession", new object[] {
                        request});
            return ((AuthenticationResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCheckSession(CheckSessionRequest request, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckSession", new object[] {
                        request}, callback, asyncState);
        }
        
        /// <remarks/>
        public AuthenticationResult EndCheckSession(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((AuthenticationResult)(results[0]));
        }
        
        /// <remarks/>
        public void CheckSessionAsync(CheckSessionRequest request) {
            this.CheckSessionAsync(request, null);
        }
        
        /// <remarks/>
        public void CheckSessionAsync(CheckSessionRequest request, object userState) {
            if ((this.CheckSessionOperationCompleted == null)) {
                this.CheckSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckSessionOperationCompleted);
            }
            this.InvokeAsync("CheckSession", new object[] {
                        request}, this.CheckSessionOperationCompleted, userState);
        }
        
        private void OnCheckSessionOperationCompleted(object arg) {
            if ((this.CheckSessionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckSessionCompleted(this, new CheckSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/PingTest", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool PingTest(string userId) {
            object[] results = this.Invoke("PingTest", new object[] {
                        userId});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginPingTest(string userId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("PingTest", new object[] {
                        userId}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndPingTest(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void PingTestAsync(string userId) {
            this.PingTestAsync(userId, null);
        }
        
        /// <remarks/>
        public void PingTestAsync(string userId, object userState) {
            if ((this.PingTestOperationCompleted == null)) {
                this.PingTestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPingTestOperationCompleted);
            }
            this.InvokeAsync("PingTest", new object[] {
                        userId}, this.PingTestOperationCompleted, userState);
        }
        
        private void OnPingTestOperationCompleted(object arg) {
            if ((this.PingTestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PingTestCompleted(this, new PingTestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Register", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Register(string userId, string details) {
            object[] results = this.Invoke("Register", new object[] {
                        userId,
                        details});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginRegister(string userId, string details, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Register", new object[] {
                        userId,
                        details}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndRegister(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void RegisterAsync(string userId, string details) {
            this.RegisterAsync(userId, details, null);
        }
        
        /// <remarks/>
        public void RegisterAsync(string userId, string details, object userState) {
            if ((this.RegisterOperationCompleted == null)) {
                this.RegisterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterOperationCompleted);
            }
            this.InvokeAsync("Register", new object[] {
                        userId,
                        details}, this.RegisterOperationCompleted, userState);
        }
        
        private void OnRegisterOperationCompleted(object arg) {
            if ((this.RegisterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RegisterCompleted(this, new RegisterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetSubscriptionToken", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSubscriptionToken(string clientId, string productId, bool delayed) {
            object[] results = this.Invoke("GetSubscriptionToken", new object[] {
                        clientId,
                        productId,
                        delayed});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetSubscriptionToken(string clientId, string productId, bool delayed, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubscriptionToken", new object[] {
                        clientId,
                        productId,
                        delayed}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetSubscriptionToken(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void GetSubscriptionTokenAsync(string clientId, string productId, bool delayed) {
            this.GetSubscriptionTokenAsync(clientId, productId, delayed, null);
        }
        
        /// <remarks/>
        public void GetSubscriptionTokenAsync(string clientId, string productId, bool delayed, object userState) {
            if ((this.GetSubscriptionTokenOperationCompleted == null)) {
                this.GetSubscriptionTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubscriptionTokenOperationCompleted);
            }
            this.InvokeAsync("GetSubscriptionToken", new object[] {
                        clientId,
                        productId,
                        delayed}, this.GetSubscriptionTokenOperationCompleted, userState);
        }
        
        private void OnGetSubscriptionTokenOperationCompleted(object arg) {
            if ((this.GetSubscriptionTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSubscriptionTokenCompleted(this, new GetSubscriptionTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
