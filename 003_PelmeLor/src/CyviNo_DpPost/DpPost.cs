/*
 * Client proxy for a SOAP service that looks up Sido names, GuGun names for a Sido, and post
 * entries by Sido and Gugun or by Dong. Each operation comes in three forms: a blocking call, plus
 * a Begin/End pair for asynchronous use. The End method must receive the IAsyncResult returned by
 * its matching Begin. Each plain operation returns string[], and its Strm twin returns the result
 * as one string. The endpoint URL is set at construction from configuration, and every call goes
 * through the base class's Invoke or BeginInvoke, which serialize the arguments in array order.
 */
using System;

namespace PelmeLor.CyviNo_DpPost
{
    // 이 소스 코드는 wsdl에 의해 Microsoft.VSDesigner에서 자동으로 생성됩니다.
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    
    /// <summary>
    /// SOAP-over-HTTP transport comes from SoapHttpClientProtocol; the binding attribute names the
    /// DpPost binding, while each method's own attribute supplies its SOAPAction and namespaces.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DpPostSoap", Namespace="http://postsvc.example/DpPost/")]
    public class DpPost : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The endpoint is resolved once per instance; Url can still be reassigned afterwards,
        /// before any call is made.
        /// </summary>
        public DpPost()
        {
            string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["PelmeLor.CyviNo_DpPost.DpPost"];
            // A missing key yields null and falls back to the built-in address; any value that is
            // present, even an empty one, is used as given.
            this.Url = (urlSetting != null) ? urlSetting : "http://websvc.example/dppost/dppost.asmx";
        }

        
        /// <summary>
        /// With Wrapped and Literal, the Sido argument is sent as a child element inside a
        /// GetGuGunBySido element in the service namespace, and this attribute also sets the
        /// SOAPAction header.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://postsvc.example/DpPost/GetGuGunBySido", RequestNamespace="http://postsvc.example/DpPost/", ResponseNamespace="http://postsvc.example/DpPost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetGuGunBySido(string Sido) {
            // Invoke locates this method by the name string, so the string must stay equal to the
            // C# method name; server faults surface as exceptions from this call.
            object[] results = this.Invoke("GetGuGunBySido", new object[] {
                        Sido});
            // The deserialized return value is the first and only element of results.
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Returns at once while the request runs; callback, if given, fires on completion, and
        /// asyncState is available on the returned result.
        /// </summary>
        public System.IAsyncResult BeginGetGuGunBySido(string Sido, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetGuGunBySido", new object[] {
                        Sido}, callback, asyncState);
        }

        public string[] EndGetGuGunBySido(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the request if it is still running and rethrows any error it
            // hit, so calling End is where failures appear.
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Takes the same Sido argument as GetGuGunBySido, but the response is read as one string
        /// instead of an array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://postsvc.example/DpPost/GetGuGunBySidoStrm", RequestNamespace="http://postsvc.example/DpPost/", ResponseNamespace="http://postsvc.example/DpPost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetGuGunBySidoStrm(string Sido) {
            object[] results = this.Invoke("GetGuGunBySidoStrm", new object[] {
                        Sido});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetGuGunBySidoStrm(string Sido, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetGuGunBySidoStrm", new object[] {
                        Sido}, callback, asyncState);
        }

        public string EndGetGuGunBySidoStrm(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://postsvc.example/DpPost/GetPostBySidoGugun", RequestNamespace="http://postsvc.example/DpPost/", ResponseNamespace="http://postsvc.example/DpPost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetPostBySidoGugun(string Sido, string Gugun) {
            // Arguments go out in this order, Sido then Gugun, matching the parameter order of the
            // signature.
            object[] results = this.Invoke("GetPostBySidoGugun", new object[] {
                        Sido,
                        Gugun});
            return ((string[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetPostBySidoGugun(string Sido, string Gugun, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPostBySidoGugun", new object[] {
                        Sido,
                        Gugun}, callback, asyncState);
        }
        
        public string[] EndGetPostBySidoGugun(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// A two-argument Strm operation with the same inputs as GetPostBySidoGugun, returning a
        /// single string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://postsvc.example/DpPost/GetPostBySidoGugunStrm", RequestNamespace="http://postsvc.example/DpPost/", ResponseNamespace="http://postsvc.example/DpPost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetPostBySidoGugunStrm(string Sido, string Gugun) {
            object[] results = this.Invoke("GetPostBySidoGugunStrm", new object[] {
                        Sido,
                        Gugun});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPostBySidoGugunStrm(string Sido, string Gugun, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPostBySidoGugunStrm", new object[] {
                        Sido,
                        Gugun}, callback, asyncState);
        }
        
        public string EndGetPostBySidoGugunStrm(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Takes one Dong value and hands the array result back to the caller unchanged.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://postsvc.example/DpPost/GetPostByDong", RequestNamespace="http://postsvc.example/DpPost/", ResponseNamespace="http://postsvc.example/DpPost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetPostByDong(string Dong) {
            object[] results = this.Invoke("GetPostByDong", new object[] {
                        Dong});
            return ((string[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetPostByDong(string Dong, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPostByDong", new object[] {
                        Dong}, callback, asyncState);
        }
        
        public string[] EndGetPostByDong(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://postsvc.example/DpPost/GetPostByDongStrm", RequestNamespace="http://postsvc.example/DpPost/", ResponseNamespace="http://postsvc.example/DpPost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetPostByDongStrm(string Dong) {
            object[] results = this.Invoke("GetPostByDongStrm", new object[] {
                        Dong});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPostByDongStrm(string Dong, System.AsyncCallback callback, object asyncState) {
            // Dong travels inside the argument array, and the outcome is read later through
            // EndGetPostByDongStrm.
            return this.BeginInvoke("GetPostByDongStrm", new object[] {
                        Dong}, callback, asyncState);
        }
        
        public string EndGetPostByDongStrm(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://postsvc.example/DpPost/GetSido", RequestNamespace="http://postsvc.example/DpPost/", ResponseNamespace="http://postsvc.example/DpPost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetSido() {
            // An empty argument array sends a request body that holds only the GetSido wrapper
            // element.
            object[] results = this.Invoke("GetSido", new object[0]);
            return ((string[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetSido(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSido", new object[0], callback, asyncState);
        }
        
        public string[] EndGetSido(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://postsvc.example/DpPost/GetSidoStrm", RequestNamespace="http://postsvc.example/DpPost/", ResponseNamespace="http://postsvc.example/DpPost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSidoStrm() {
            object[] results = this.Invoke("GetSidoStrm", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetSidoStrm(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSidoStrm", new object[0], callback, asyncState);
        }

        /// <summary>
        /// Like the other End methods, this blocks until the GetSidoStrm response arrives and then
        /// returns it as a string.
        /// </summary>
        public string EndGetSidoStrm(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}
