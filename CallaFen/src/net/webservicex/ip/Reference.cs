namespace CallaFen.net.webservicex.ip {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void GetGeoIPCompletedEventHandler(object sender, GetGeoIPCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void GetGeoIPContextCompletedEventHandler(object sender, GetGeoIPContextCompletedEventArgs e);

    /// <remarks>
    /// 服务地址取自配置 appSettings["CallaFen_net_webservicex_ip_GeoIPService"] (LSPPro6.exe.config), 未配置时用服务的公开地址.
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GeoIPServiceSoap", Namespace="http://www.webservicex.net/")]
    public partial class GeoIPService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        public GeoIPService() {
            string url = System.Configuration.ConfigurationSettings.AppSettings["CallaFen_net_webservicex_ip_GeoIPService"];
            this.Url = string.IsNullOrEmpty(url) ? "http://www.webservicex.net/geoipservice.asmx" : url;
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.webservicex.net/GetGeoIPContext", RequestNamespace="http://www.webservicex.net/", ResponseNamespace="http://www.webservicex.net/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public GeoIP GetGeoIPContext() {
            object[] results = this.Invoke("GetGeoIPContext", new object[] {});
            return ((GeoIP)(results[0]));
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetGeoIPCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetGeoIPCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GeoIP Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GeoIP)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetGeoIPContextCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        internal GetGeoIPContextCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public GeoIP Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((GeoIP)(this.results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservicex.net/")]
    public partial class GeoIP {

        private string iPField;

        private string countryNameField;

        public string IP {
            get { return this.iPField; }
            set { this.iPField = value; }
        }

        public string CountryName {
            get { return this.countryNameField; }
            set { this.countryNameField = value; }
        }
    }
}
