/*
 * SOAP client proxy built on SoapHttpClientProtocol, with four remote operations: login,
 * startSlideshow, nextSlide and previousSlide. Each operation has a blocking method that calls
 * Invoke, plus a Begin/End pair that calls BeginInvoke and EndInvoke with the same operation name
 * and arguments. Only login returns a value, taken from the first element of the result array; the
 * slide operations send no arguments and return nothing. Calls go to whatever Url holds at call
 * time, and RFID_scanner overwrites it with text read from a tag.
 */
namespace RemoteLogin.WebReference {
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="loginServiceSoapBinding", Namespace="http://localhost:8080/axis/services/loginService")]
    public class LoginImplService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public LoginImplService() {
            // Default endpoint; callers can replace it through Url before invoking.
            this.Url = "http://203.0.113.10:8080/axis/services/loginService";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://osgi.selvitor.no", ResponseNamespace="http://localhost:8080/axis/services/loginService")]
        [return: System.Xml.Serialization.SoapElementAttribute("loginReturn")]
        public string login(string username, string password) {
            // Arguments are passed by position, in parameter order. The SoapRpcMethod attribute
            // selects RPC-style messages, and the reply element is mapped through the loginReturn
            // name.
            object[] results = this.Invoke("login", new object[] {
                        username,
                        password});
            // The cast expects a string reply. A SOAP fault surfaces from Invoke as a
            // SoapException and never reaches this line.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult Beginlogin(string username, string password, System.AsyncCallback callback, object asyncState) {
            // Returns at once. The IAsyncResult must later be passed to Endlogin, which returns
            // the reply or rethrows the failure.
            return this.BeginInvoke("login", new object[] {
                        username,
                        password}, callback, asyncState);
        }
        
        /// <remarks/>
        public string Endlogin(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://osgi.selvitor.no", ResponseNamespace="http://localhost:8080/axis/services/loginService")]
        public void startSlideshow() {
            // Uses an empty argument array because the operation takes no parameters. nextSlide
            // and previousSlide below follow the same pattern, each with matching Begin and End
            // methods.
            this.Invoke("startSlideshow", new object[0]);
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginstartSlideshow(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("startSlideshow", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public void EndstartSlideshow(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://osgi.selvitor.no", ResponseNamespace="http://localhost:8080/axis/services/loginService")]
        public void nextSlide() {
            this.Invoke("nextSlide", new object[0]);
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginnextSlide(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("nextSlide", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public void EndnextSlide(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://osgi.selvitor.no", ResponseNamespace="http://localhost:8080/axis/services/loginService")]
        public void previousSlide() {
            this.Invoke("previousSlide", new object[0]);
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginpreviousSlide(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("previousSlide", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public void EndpreviousSlide(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
    }
}
