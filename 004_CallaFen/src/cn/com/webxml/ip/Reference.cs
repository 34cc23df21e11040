namespace CallaFen.cn.com.webxml.ip {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void getCountryCityByIpCompletedEventHandler(object sender, getCountryCityByIpCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void getVersionTimeCompletedEventHandler(object sender, getVersionTimeCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.4927")]
    public delegate void getGeoIPContextCompletedEventHandler(object sender, getGeoIPContextCompletedEventArgs e);
}
