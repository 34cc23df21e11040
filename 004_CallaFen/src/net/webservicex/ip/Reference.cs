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
}
