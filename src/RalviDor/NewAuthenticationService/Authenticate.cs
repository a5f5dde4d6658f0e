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

        private UpdateSignUpStatusCompletedEventHandler updateSignUpStatusCompletedHandler;

        private CreateAccountV4CompletedEventHandler createAccountV4CompletedHandler;

        private CreateAccountCompletedEventHandler createAccountCompletedHandler;

        private AuthenticateProductCompletedEventHandler authenticateProductCompletedHandler;

        private AuthenticateProductV4CompletedEventHandler authenticateProductV4CompletedHandler;

        private AuthenticateProductLiteCompletedEventHandler authenticateProductLiteCompletedHandler;

        private AuthenticateProductLiteV4CompletedEventHandler authenticateProductLiteV4CompletedHandler;

        private CheckSessionV4CompletedEventHandler checkSessionV4CompletedHandler;

        private CheckSessionCompletedEventHandler checkSessionCompletedHandler;

        private PingTestCompletedEventHandler pingTestCompletedHandler;

        private RegisterCompletedEventHandler registerCompletedHandler;

        private GetSubscriptionTokenCompletedEventHandler getSubscriptionTokenCompletedHandler;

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
        public event UpdateSignUpStatusCompletedEventHandler UpdateSignUpStatusCompleted {
            add {
                UpdateSignUpStatusCompletedEventHandler h = updateSignUpStatusCompletedHandler;
                UpdateSignUpStatusCompletedEventHandler h2;
                do {
                    h2 = h;
                    UpdateSignUpStatusCompletedEventHandler value2 = (UpdateSignUpStatusCompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref updateSignUpStatusCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                UpdateSignUpStatusCompletedEventHandler h = updateSignUpStatusCompletedHandler;
                UpdateSignUpStatusCompletedEventHandler h2;
                do {
                    h2 = h;
                    UpdateSignUpStatusCompletedEventHandler value2 = (UpdateSignUpStatusCompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref updateSignUpStatusCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
        /// <remarks/>
        public event CreateAccountV4CompletedEventHandler CreateAccountV4Completed {
            add {
                CreateAccountV4CompletedEventHandler h = createAccountV4CompletedHandler;
                CreateAccountV4CompletedEventHandler h2;
                do {
                    h2 = h;
                    CreateAccountV4CompletedEventHandler value2 = (CreateAccountV4CompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref createAccountV4CompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                CreateAccountV4CompletedEventHandler h = createAccountV4CompletedHandler;
                CreateAccountV4CompletedEventHandler h2;
                do {
                    h2 = h;
                    CreateAccountV4CompletedEventHandler value2 = (CreateAccountV4CompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref createAccountV4CompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
        /// <remarks/>
        public event CreateAccountCompletedEventHandler CreateAccountCompleted {
            add {
                CreateAccountCompletedEventHandler h = createAccountCompletedHandler;
                CreateAccountCompletedEventHandler h2;
                do {
                    h2 = h;
                    CreateAccountCompletedEventHandler value2 = (CreateAccountCompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref createAccountCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                CreateAccountCompletedEventHandler h = createAccountCompletedHandler;
                CreateAccountCompletedEventHandler h2;
                do {
                    h2 = h;
                    CreateAccountCompletedEventHandler value2 = (CreateAccountCompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref createAccountCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
        /// <remarks/>
        public event AuthenticateProductCompletedEventHandler AuthenticateProductCompleted {
            add {
                AuthenticateProductCompletedEventHandler h = authenticateProductCompletedHandler;
                AuthenticateProductCompletedEventHandler h2;
                do {
                    h2 = h;
                    AuthenticateProductCompletedEventHandler value2 = (AuthenticateProductCompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref authenticateProductCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                AuthenticateProductCompletedEventHandler h = authenticateProductCompletedHandler;
                AuthenticateProductCompletedEventHandler h2;
                do {
                    h2 = h;
                    AuthenticateProductCompletedEventHandler value2 = (AuthenticateProductCompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref authenticateProductCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
        /// <remarks/>
        public event AuthenticateProductV4CompletedEventHandler AuthenticateProductV4Completed {
            add {
                AuthenticateProductV4CompletedEventHandler h = authenticateProductV4CompletedHandler;
                AuthenticateProductV4CompletedEventHandler h2;
                do {
                    h2 = h;
                    AuthenticateProductV4CompletedEventHandler value2 = (AuthenticateProductV4CompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref authenticateProductV4CompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                AuthenticateProductV4CompletedEventHandler h = authenticateProductV4CompletedHandler;
                AuthenticateProductV4CompletedEventHandler h2;
                do {
                    h2 = h;
                    AuthenticateProductV4CompletedEventHandler value2 = (AuthenticateProductV4CompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref authenticateProductV4CompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
        /// <remarks/>
        public event AuthenticateProductLiteCompletedEventHandler AuthenticateProductLiteCompleted {
            add {
                AuthenticateProductLiteCompletedEventHandler h = authenticateProductLiteCompletedHandler;
                AuthenticateProductLiteCompletedEventHandler h2;
                do {
                    h2 = h;
                    AuthenticateProductLiteCompletedEventHandler value2 = (AuthenticateProductLiteCompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref authenticateProductLiteCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                AuthenticateProductLiteCompletedEventHandler h = authenticateProductLiteCompletedHandler;
                AuthenticateProductLiteCompletedEventHandler h2;
                do {
                    h2 = h;
                    AuthenticateProductLiteCompletedEventHandler value2 = (AuthenticateProductLiteCompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref authenticateProductLiteCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
        /// <remarks/>
        public event AuthenticateProductLiteV4CompletedEventHandler AuthenticateProductLiteV4Completed {
            add {
                AuthenticateProductLiteV4CompletedEventHandler h = authenticateProductLiteV4CompletedHandler;
                AuthenticateProductLiteV4CompletedEventHandler h2;
                do {
                    h2 = h;
                    AuthenticateProductLiteV4CompletedEventHandler value2 = (AuthenticateProductLiteV4CompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref authenticateProductLiteV4CompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                AuthenticateProductLiteV4CompletedEventHandler h = authenticateProductLiteV4CompletedHandler;
                AuthenticateProductLiteV4CompletedEventHandler h2;
                do {
                    h2 = h;
                    AuthenticateProductLiteV4CompletedEventHandler value2 = (AuthenticateProductLiteV4CompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref authenticateProductLiteV4CompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
        /// <remarks/>
        public event CheckSessionV4CompletedEventHandler CheckSessionV4Completed {
            add {
                CheckSessionV4CompletedEventHandler h = checkSessionV4CompletedHandler;
                CheckSessionV4CompletedEventHandler h2;
                do {
                    h2 = h;
                    CheckSessionV4CompletedEventHandler value2 = (CheckSessionV4CompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref checkSessionV4CompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                CheckSessionV4CompletedEventHandler h = checkSessionV4CompletedHandler;
                CheckSessionV4CompletedEventHandler h2;
                do {
                    h2 = h;
                    CheckSessionV4CompletedEventHandler value2 = (CheckSessionV4CompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref checkSessionV4CompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
        /// <remarks/>
        public event CheckSessionCompletedEventHandler CheckSessionCompleted {
            add {
                CheckSessionCompletedEventHandler h = checkSessionCompletedHandler;
                CheckSessionCompletedEventHandler h2;
                do {
                    h2 = h;
                    CheckSessionCompletedEventHandler value2 = (CheckSessionCompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref checkSessionCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                CheckSessionCompletedEventHandler h = checkSessionCompletedHandler;
                CheckSessionCompletedEventHandler h2;
                do {
                    h2 = h;
                    CheckSessionCompletedEventHandler value2 = (CheckSessionCompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref checkSessionCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
        /// <remarks/>
        public event PingTestCompletedEventHandler PingTestCompleted {
            add {
                PingTestCompletedEventHandler h = pingTestCompletedHandler;
                PingTestCompletedEventHandler h2;
                do {
                    h2 = h;
                    PingTestCompletedEventHandler value2 = (PingTestCompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref pingTestCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                PingTestCompletedEventHandler h = pingTestCompletedHandler;
                PingTestCompletedEventHandler h2;
                do {
                    h2 = h;
                    PingTestCompletedEventHandler value2 = (PingTestCompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref pingTestCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
        /// <remarks/>
        public event RegisterCompletedEventHandler RegisterCompleted {
            add {
                RegisterCompletedEventHandler h = registerCompletedHandler;
                RegisterCompletedEventHandler h2;
                do {
                    h2 = h;
                    RegisterCompletedEventHandler value2 = (RegisterCompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref registerCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                RegisterCompletedEventHandler h = registerCompletedHandler;
                RegisterCompletedEventHandler h2;
                do {
                    h2 = h;
                    RegisterCompletedEventHandler value2 = (RegisterCompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref registerCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
        /// <remarks/>
        public event GetSubscriptionTokenCompletedEventHandler GetSubscriptionTokenCompleted {
            add {
                GetSubscriptionTokenCompletedEventHandler h = getSubscriptionTokenCompletedHandler;
                GetSubscriptionTokenCompletedEventHandler h2;
                do {
                    h2 = h;
                    GetSubscriptionTokenCompletedEventHandler value2 = (GetSubscriptionTokenCompletedEventHandler)System.Delegate.Combine(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref getSubscriptionTokenCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
            remove {
                GetSubscriptionTokenCompletedEventHandler h = getSubscriptionTokenCompletedHandler;
                GetSubscriptionTokenCompletedEventHandler h2;
                do {
                    h2 = h;
                    GetSubscriptionTokenCompletedEventHandler value2 = (GetSubscriptionTokenCompletedEventHandler)System.Delegate.Remove(h2, value);
                    h = System.Threading.Interlocked.CompareExchange(ref getSubscriptionTokenCompletedHandler, value2, h2);
                }
                while ((object)h != h2);
            }
        }
        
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
            if ((this.updateSignUpStatusCompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.updateSignUpStatusCompletedHandler(this, new UpdateSignUpStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
            if ((this.createAccountV4CompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createAccountV4CompletedHandler(this, new CreateAccountV4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
            if ((this.createAccountCompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.createAccountCompletedHandler(this, new CreateAccountCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
            if ((this.authenticateProductCompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.authenticateProductCompletedHandler(this, new AuthenticateProductCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
            if ((this.authenticateProductV4CompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.authenticateProductV4CompletedHandler(this, new AuthenticateProductV4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
            if ((this.authenticateProductLiteCompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.authenticateProductLiteCompletedHandler(this, new AuthenticateProductLiteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
            if ((this.authenticateProductLiteV4CompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.authenticateProductLiteV4CompletedHandler(this, new AuthenticateProductLiteV4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
            if ((this.checkSessionV4CompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.checkSessionV4CompletedHandler(this, new CheckSessionV4CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
            if ((this.checkSessionCompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.checkSessionCompletedHandler(this, new CheckSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
            if ((this.pingTestCompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.pingTestCompletedHandler(this, new PingTestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
            if ((this.registerCompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.registerCompletedHandler(this, new RegisterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
            if ((this.getSubscriptionTokenCompletedHandler != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSubscriptionTokenCompletedHandler(this, new GetSubscriptionTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
