/*
 * Declares the message types of an XML authentication service together with the event plumbing for
 * its asynchronous calls. The request and result classes have no members and carry only an XmlType
 * attribute, so XmlSerializer writes each one as an empty element in that namespace. Each
 * asynchronous operation pairs a handler delegate with an AsyncCompletedEventArgs subclass that
 * keeps the raw results array given at completion. Reading Result first calls
 * RaiseExceptionIfNecessary, which throws if the call failed or was cancelled, and otherwise casts
 * the first array element to the operation's return type.
 */
namespace RalviDor.NewAuthenticationService {
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class SignUpStatusRequest {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class SignUpStatusResult {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class CreateAccountRequest {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class CreateAccountResult {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class CreateAccountRequestV4 {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class CreateAccountResultV4 {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AuthenticationRequest {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AuthenticationResult {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AuthenticationRequestV4 {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AuthenticationResultV4 {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AuthenticationRequestLite {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AuthenticationResultLite {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AuthenticationRequestLiteV4 {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AuthenticationResultLiteV4 {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class CheckSessionRequest {
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class CheckSessionRequestV4 {
    }
    
    /// <remarks/>
    public delegate void UpdateSignUpStatusCompletedEventHandler(object sender, UpdateSignUpStatusCompletedEventArgs e);
    
    /// <remarks/>
    public class UpdateSignUpStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// The call's raw return values; the operation's value sits at index 0 and any further
        /// elements are never read here.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal, so only code in this assembly builds these; exception, cancelled and userState
        /// go to the base class, which exposes them as Error, Cancelled and UserState.
        /// </summary>
        internal UpdateSignUpStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Keeps the caller's array itself, not a copy, so later changes to that array show
            // through Result.
            this.results = results;
        }
        
        /// <remarks/>
        public SignUpStatusResult Result {
            // The check and the cast run on every read; nothing is cached between reads.
            get {
                // Throws before the array is touched, so after a failure or a cancel a null or
                // empty results array is never indexed.
                this.RaiseExceptionIfNecessary();
                // A direct cast: an element of another type throws InvalidCastException, an empty
                // array throws IndexOutOfRangeException, and a null element is returned as null.
                return ((SignUpStatusResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void CreateAccountV4CompletedEventHandler(object sender, CreateAccountV4CompletedEventArgs e);
    
    /// <remarks/>
    public class CreateAccountV4CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CreateAccountV4CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            // Same layout as the sign-up status args; here element 0 must be a
            // CreateAccountResultV4.
            this.results = results;
        }
        
        /// <remarks/>
        public CreateAccountResultV4 Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Example: results = { r } returns r, while results = { null } returns null
                // because the target is a reference type.
                return ((CreateAccountResultV4)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void CreateAccountCompletedEventHandler(object sender, CreateAccountCompletedEventArgs e);
    
    /// <remarks/>
    public class CreateAccountCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CreateAccountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CreateAccountResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                // The non-V4 create call reads its own result type, so the two create handlers
                // cannot share one Result cast.
                return ((CreateAccountResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void AuthenticateProductCompletedEventHandler(object sender, AuthenticateProductCompletedEventArgs e);
    
    /// <remarks/>
    public class AuthenticateProductCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AuthenticateProductCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AuthenticationResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                // AuthenticateProduct and CheckSession both yield AuthenticationResult, so their
                // handlers read the same fields.
                return ((AuthenticationResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void AuthenticateProductV4CompletedEventHandler(object sender, AuthenticateProductV4CompletedEventArgs e);
    
    /// <remarks/>
    public class AuthenticateProductV4CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AuthenticateProductV4CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AuthenticationResultV4 Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Shares AuthenticationResultV4 with CheckSessionV4, so code reading one reply can
                // read the other.
                return ((AuthenticationResultV4)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void AuthenticateProductLiteCompletedEventHandler(object sender, AuthenticateProductLiteCompletedEventArgs e);
    
    /// <remarks/>
    public class AuthenticateProductLiteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AuthenticateProductLiteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AuthenticationResultLite Result {
            get {
                this.RaiseExceptionIfNecessary();
                // The Lite operation has its own result type, distinct from AuthenticationResult.
                return ((AuthenticationResultLite)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void AuthenticateProductLiteV4CompletedEventHandler(object sender, AuthenticateProductLiteV4CompletedEventArgs e);
    
    /// <remarks/>
    public class AuthenticateProductLiteV4CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AuthenticateProductLiteV4CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AuthenticationResultLiteV4 Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Element 0 must be an AuthenticationResultLiteV4; an AuthenticationResultLite
                // there throws InvalidCastException since the types are unrelated.
                return ((AuthenticationResultLiteV4)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void CheckSessionV4CompletedEventHandler(object sender, CheckSessionV4CompletedEventArgs e);
    
    /// <remarks/>
    public class CheckSessionV4CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CheckSessionV4CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AuthenticationResultV4 Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Returns AuthenticationResultV4, the same type as AuthenticateProductV4, rather
                // than a check-session type of its own.
                return ((AuthenticationResultV4)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void CheckSessionCompletedEventHandler(object sender, CheckSessionCompletedEventArgs e);
    
    /// <remarks/>
    public class CheckSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CheckSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AuthenticationResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Returns AuthenticationResult, the same type as AuthenticateProduct.
                return ((AuthenticationResult)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void PingTestCompletedEventHandler(object sender, PingTestCompletedEventArgs e);
    
    /// <remarks/>
    public class PingTestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal PingTestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Unboxing to bool: a null element throws NullReferenceException instead of giving
                // false, and a boxed value of another type throws InvalidCastException.
                return ((bool)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void RegisterCompletedEventHandler(object sender, RegisterCompletedEventArgs e);
    
    /// <remarks/>
    public class RegisterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RegisterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Same unboxing rule as PingTest: element 0 must be a boxed bool.
                return ((bool)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    public delegate void GetSubscriptionTokenCompletedEventHandler(object sender, GetSubscriptionTokenCompletedEventArgs e);
    
    /// <remarks/>
    public class GetSubscriptionTokenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetSubscriptionTokenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                // A string cast lets a null element through as null, not as an empty string, and
                // any non-string element throws InvalidCastException.
                return ((string)(this.results[0]));
            }
        }
    }
}
