/*
 * Shows weather text, and optionally a weather icon, as a play item drawn into a MyTextBox
 * control. Most setters store a value and, when it changed, call ReadWeatherInfo, which rebuilds
 * the whole rich-text display from the current fields. Turning bWebWeather on picks one of two
 * data paths. The Chinese path loads a province list, finds the city from the public IP and gets
 * forecasts from WeatherWS. The other path loads a country list and gets current observations from
 * GlobalWeather. Region and city lists are cached as text files in a data folder beside the
 * executable. Setting sRegion loads that region's cities, and setting sCity fetches weather, so
 * region must come first; Open refetches when the refresh interval has passed, and Tick and
 * Process drive the effect, the stay timer and paging.
 */
using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Media;

namespace CallaFen
{
    /// <summary>
    /// Public properties without XmlIgnore are written as XML. This is why each Color property has
    /// a string twin that carries the XmlAttribute.
    /// </summary>
    public class MyWeather : PlayItem
    {
        /// <summary>
        /// Time of the last successful fetch. It starts at construction and is not serialized, so
        /// the first Open after loading waits a full refresh interval before refetching.
        /// </summary>
        DateTime tLastRefresh = DateTime.Now;

        /// <summary>
        /// Default placement is the top-left corner at 256 by 192. Weather sources stay off until
        /// bWebWeather is set.
        /// </summary>
        public MyWeather()
        {
            Name = ZjStr.str_PT_Weather;
            _Left = 0;
            _Top = 0;
            _Width = 256;
            _Height = 192;
        }

        public override void Close()
        {
            base.Close();
        }

        private string _Caption = "";
        /// <summary>
        /// Changing the caption rebuilds the display; assigning the same text does nothing.
        /// </summary>
        public string Caption
        {
            get { return _Caption; }
            set { if (value != _Caption) { _Caption = value; ReadWeatherInfo(); } }
        }
        private Color _CaptionColor = Color.YellowGreen;
        /// <summary>
        /// Kept out of XML; CaptionColorHtml carries this value when serialized.
        /// </summary>
        [XmlIgnore]
        public Color CaptionColor
        {
            get { return _CaptionColor; }
            set
            {
                if (value != _CaptionColor)
                {
                    _CaptionColor = value;
                    ReadWeatherInfo();
                }
            }
        }

        [XmlAttribute("CaptionColor")]
        public string CaptionColorHtml
        {
            get { return ColorTranslator.ToHtml(_CaptionColor); }
            set { _CaptionColor = ColorTranslator.FromHtml(value); }
        }

        private string _CaptionFont = ZjStr.str_Songti12;
        [XmlAttribute]
        public string CaptionFont
        {
            get { return _CaptionFont; }
            // A new font string also replaces the caption color with GetFontColor's result for
            // that string. Because the CaptionColor setter may already rebuild, a font change can
            // rebuild the display twice.
            set
            {
                if (_CaptionFont != value)
                {
                    _CaptionFont = value;
                    CaptionColor = GetFontColor(value);
                    ReadWeatherInfo();
                }
            }
        }

        private bool _bWebWeather = false;
        /// <summary>
        /// Acts only on a change from off to on; turning it off just clears the flag. The setup
        /// decides IsChina, fills myIP and myCountry, and loads the region list.
        /// </summary>
        public bool bWebWeather 
        {   
            get{return _bWebWeather;}
            set
            {
                if (_bWebWeather != value)
                {
                    _bWebWeather = value;
                    if (_bWebWeather)
                    {
                        try
                        {
                            // An interface language beginning with zh- selects the Chinese path at
                            // once, without any IP lookup, and leaves myIP and myCountry empty.
                            if (MainForm.lspcfg.Mylanguage.StartsWith("zh-"))
                                IsChina = true;
                            else
                                if (MainForm.lspcfg.MyLocation == "")
                                {
                                    // With no stored location, the GeoIP service reports this
                                    // machine's public IP and country name. Both are written into
                                    // the shared configuration, so later enables read them from
                                    // there instead of querying again.
                                    using (net.webservicex.ip.GeoIPService ipq = new CallaFen.net.webservicex.ip.GeoIPService())
                                    {
                                        CallaFen.net.webservicex.ip.GeoIP ipr = ipq.GetGeoIPContext();
                                        myIP = ipr.IP;
                                        MainForm.lspcfg.MyLocation = ipr.CountryName;
                                        MainForm.lspcfg.MyIP = myIP;
                                        myCountry = ipr.CountryName;
                                        // This only ever clears IsChina. A country name containing
                                        // China keeps whatever value IsChina already had, which
                                        // starts as true.
                                        if (!myCountry.Contains("China"))
                                            IsChina = false;
                                    }
                                }
                                else
                                {
                                    myCountry = MainForm.lspcfg.MyLocation;
                                    IsChina = myCountry.Contains("China");
                                    myIP = MainForm.lspcfg.MyIP;
                                }

                            // The list loads only when it is empty. Switching the flag off and on
                            // again reuses the loaded provinces or countries.
                            if (IsChina)
                            {
                                if (lstRegion == null || lstRegion.Count == 0)
                                    GetRegions();
                            }
                            else
                            {
                                if (lstRegion == null || lstRegion.Count == 0)
                                    GetCountrys();
                                // This assignment runs only after the country list loads. The
                                // sRegion setter then calls GetCitysEn, which fills lstCity and
                                // picks its first city.
                                sRegion = myCountry;
                            }
                        }
                        catch
                        {
                            // Any failure during setup leaves the flag off. IsChina, myIP and
                            // configuration values already written before the failure are kept.
                            _bWebWeather = false;
                        }
                    }
                }
            }
        }

        private string myIP = "";
        private string myCountry = "";
        /// <summary>
        /// Selects the data source for every later fetch, and also decides whether life info and
        /// the three-day forecast are shown.
        /// </summary>
        private bool IsChina = true;
        

        private Color _InfoColor = Color.White;
        [XmlIgnore]
        public Color InfoColor
        {
            get { return _InfoColor; }
            set
            {
                if (value != _InfoColor)
                {
                    _InfoColor = value;
                    ReadWeatherInfo();
                }
            }
        }

        [XmlAttribute]
        public string InfoColorHtml
        {
            get { return ColorTranslator.ToHtml(_InfoColor); }
            set { _InfoColor = ColorTranslator.FromHtml(value); }
        }

        private string _InfoFont = ZjStr.str_Songti12;
        [XmlAttribute]
        public string InfoFont
        {
            get { return _InfoFont; }
            set
            {
                if (_InfoFont != value)
                {
                    _InfoFont = value;
                    InfoColor = GetFontColor(value);
                    ReadWeatherInfo();
                }
            }
        }

        /// <summary>
        /// On the Chinese path this holds province names; otherwise it holds country names. lstCity
        /// holds the cities of the current sRegion.
        /// </summary>
        public List<string> lstRegion;
        public List<string> lstCity;

        private string _sRegion = "";
        public string sRegion
        {
            get { return _sRegion; }
            // A new region reloads lstCity from that region's cache file or from the service. On
            // the non-Chinese path this also selects the first city and fetches its weather.
            set
            {
                if (_sRegion != value)
                {
                    _sRegion = value;
                    if (IsChina)
                        GetCitys();
                    else
                        GetCitysEn();
                }
            }
        }

        private string _sCity = "";
        public string sCity
        {
            get { return _sCity; }
            // Weather is fetched only while bWebWeather is on. The display is rebuilt either way,
            // so a manually typed city still appears.
            set
            {
                if (_sCity != value)
                {
                    _sCity = value;
                    if (bWebWeather)
                    {
                        if (IsChina)
                            GetWeatherInfo();
                        else
                            GetWeatherInfoEn();
                    }
                    ReadWeatherInfo();
                }
            }
        }

        private bool _bCity = true;
        public bool bCity
        {
            get { return _bCity; }
            set { if (value != _bCity) { _bCity = value; ReadWeatherInfo(); } }
        }

        private bool _b3Day;
        public bool b3Day
        {
            get { return _b3Day; }
            set { if (value != _b3Day) { _b3Day = value; ReadWeatherInfo(); } }
        }

        private bool _b1Line;
        public bool b1Line
        {
            get { return _b1Line; }
            // Single-line mode scrolls all fields on one line with the push-right effect. With the
            // default width of 256, the effect gets 256 / 5 = 51. The stay time is zero, and the
            // height shrinks to one caption-font line plus 2. Multiline mode uses the static
            // effect with a stay time of 5. The control, if it exists, is switched to match.
            set
            {
                if (value != _b1Line)
                {
                    _b1Line = value;
                    if (_b1Line)
                    {
                        SetEffect(ZjStr.str_Eff_PushRight, Width / 5);
                        fStayTime = 0;
                        this.Height = GetFont(this.CaptionFont).Height + 2;
                        if (control != null)
                        {
                            (control as MyTextBox).bMultiline = false;
                            (control as MyTextBox).bNoSpace = false;
                        }
                    }
                    else
                    {
                        SetEffect(ZjStr.str_Eff_Jingzhi, 0);
                        fStayTime = 5f;
                        if (control != null)
                        {
                            (control as MyTextBox).bMultiline = true;
                            (control as MyTextBox).bNoSpace = false;
                        }
                    }
                    ReadWeatherInfo();
                }
            }
        }

        private bool _bImage;
        public bool bImage
        {
            get { return _bImage; }
            set { if (value != _bImage) { _bImage = value; ReadWeatherInfo(); } }
        }

        public bool bDate { get; set; }

        private bool _bTemp = true;
        public bool bTemp
        {
            get { return _bTemp; }
            set { if (value != _bTemp) { _bTemp = value; ReadWeatherInfo(); } }
        }

        private bool _bWind = true;
        public bool bWind
        {
            get { return _bWind; }
            set { if (value != _bWind) { _bWind = value; ReadWeatherInfo(); } }
        }

        private bool _bAir;
        public bool bAir
        {
            get { return _bAir; }
            set { if (value != _bAir) { _bAir = value; ReadWeatherInfo(); } }
        }

        private bool _bLifeInfo;
        public bool bLifeInfo
        {
            get { return _bLifeInfo; }
            set { if (value != _bLifeInfo) { _bLifeInfo = value; ReadWeatherInfo(); } }
        }

        private string _sLifeInfo = "";
        public string sLifeInfo
        {
            get { return _sLifeInfo; }
            set { if (value != _sLifeInfo) { _sLifeInfo = value; ReadWeatherInfo(); } }
        }

        /// <summary>
        /// Minutes between automatic refetches; 360 is six hours. RefTimes maps each allowed value
        /// to its display label, and both -1 and 0 mean no refresh.
        /// </summary>
        private int _iRefreshTime = 360;    // 分钟
        public static Dictionary<int, string> RefTimes = new Dictionary<int, string>() {
            { -1, ZjStr.strWeather_NoRefresh},
            {0, ZjStr.strWeather_NoRefresh},
            {30, ZjStr.strWeather_HalfHour},
            {60, "1 " + ZjStr.str_djs_Xiaoshi},
            {360, "6 " + ZjStr.str_djs_Xiaoshi},
            {720, "12 " + ZjStr.str_djs_Xiaoshi},
            {1440,"24 " + ZjStr.str_djs_Xiaoshi}
        };
        /// <summary>
        /// The getter looks up the label for the stored minutes. The setter searches the labels in
        /// reverse; a label that is not found stores -1, which Open treats as no refresh. The
        /// display is rebuilt even when the value did not change.
        /// </summary>
        public string sRefreshTime
        {
            get { return RefTimes[_iRefreshTime]; }
            set
            {
                try
                {
                    int i = -1;
                    foreach (var kpv in RefTimes)
                    {
                        if (kpv.Value == value)
                        {
                            i = kpv.Key;
                            break;
                        }
                    }
                    if (_iRefreshTime != i)
                    {
                        _iRefreshTime = i;
                    }
                    ReadWeatherInfo();

                }
                catch { };
            }
        }

        private string _sWeather = "";
        /// <summary>
        /// Values ending in 1 are today's and rebuild the display when set. The plain fields ending
        /// in 2 and 3 hold the next two days; only GetWeatherInfo fills them and they appear only
        /// in the three-day view.
        /// </summary>
        public string sWeather1
        {
            get { return _sWeather; }
            set { if (value != _sWeather) { _sWeather = value; ReadWeatherInfo(); } }
        }
        public string sWeather2;
        public string sWeather3;

        private string _sTemp = "";
        public string sTemp1
        {
            get { return _sTemp; }
            set { if (value != _sTemp) { _sTemp = value; ReadWeatherInfo(); } }
        }
        public string sTemp2;
        public string sTemp3;

        private string _sWind = "";
        public string sWind1
        {
            get { return _sWind; }
            set { if (value != _sWind) { _sWind = value; ReadWeatherInfo(); } }
        }
        public string sWind2;
        public string sWind3;

        private string _sAir = "";
        public string sAir1
        {
            get { return _sAir; }
            set { if (value != _sAir) { _sAir = value; ReadWeatherInfo(); } }
        }
        public string sAir2;
        public string sAir3;

        private string _sHum = "";
        /// <summary>
        /// Only GetWeatherInfoEn sets this, and only from a non-empty RelativeHumidity element.
        /// </summary>
        public string humidity
        {
            get { return _sHum; }
            set { if (value != _sHum) { _sHum = value; ReadWeatherInfo(); } }
        }

        /// <summary>
        /// Rewinds the text position and rebuilds from the stored fields without fetching anything
        /// new; it does nothing before Open has created the control.
        /// </summary>
        public override void RefreshWeather()
        {
            if(control != null)
            {
                (control as MyTextBox).ResetPos();
                ReadWeatherInfo();
            }
        }

        private string _TextAlign = ZjStr.str_AlignedCenter;
        /// <summary>
        /// The trimmed value must be one of the keys in Aligns, because ReadWeatherInfo looks it up
        /// there directly.
        /// </summary>
        public string TextAlign
        {
            get { return _TextAlign; }
            set
            {
                if (value.Trim() != _TextAlign)
                {
                    _TextAlign = value.Trim();
                    ReadWeatherInfo();
                }
            }
        }

        public static Dictionary<string, HorizontalAlignment> Aligns = new Dictionary<string, HorizontalAlignment>()
        { { ZjStr.str_AlignedLeft, HorizontalAlignment.Left}, 
          { ZjStr.str_AlignedCenter, HorizontalAlignment.Center},
          { ZjStr.str_AlignedRight, HorizontalAlignment.Right} };

        /// <summary>
        /// Finds the province and city of this machine and, when both are found, applies them
        /// through sRegion and then sCity. That order lets sRegion load the city list before sCity
        /// triggers the fetch. It needs lstRegion already filled, since every match is a prefix
        /// test against it.
        /// </summary>
        public void GetCityFromIP()
        {
            string sProvince = "";
            string sCity = "";

            if (this.lstRegion == null || this.lstRegion.Count == 0)
                return;

            // The city JSON endpoint is queried only when no IP is known yet. Its address can be
            // overridden by the CallaFen_cityjson app setting.
            if (myIP.Trim() == "")
            {
                // 地址可由配置 appSettings["CallaFen_cityjson"] 指定 (本机替身服务)
                string sCityJson = System.Configuration.ConfigurationSettings.AppSettings["CallaFen_cityjson"];
                Uri url = new Uri(string.IsNullOrEmpty(sCityJson) ? "http://pv.sohu.com/cityjson" : sCityJson);
                HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse HttpWResp = (HttpWebResponse)myReq.GetResponse();
                Stream myStream = HttpWResp.GetResponseStream();

                // The reply is decoded with the charset named in Content-Type, if any. For
                // text/html; charset=GBK, everything after charset= (GBK) is used. An unknown name
                // falls back to the system default encoding.
                Encoding encode = System.Text.Encoding.Default;
                int i = HttpWResp.ContentType.ToLower().IndexOf("charset=");
                if (i != -1)
                {
                    try
                    {
                        encode = System.Text.Encoding.GetEncoding(HttpWResp.ContentType.Substring(i + "charset".Length + 1));
                    }
                    catch
                    {
                        encode = System.Text.Encoding.Default;
                    }
                }
                StreamReader sr = new StreamReader(myStream, encode);

                String strHTML = sr.ReadToEnd();
                if (!string.IsNullOrEmpty(strHTML.Trim()))
                {
                    // "cip": is six characters long, so pos + 6 skips the key. The next quote
                    // opens the IP and the following quote closes it. The remaining text is then
                    // searched for cname, so cname is found only if it comes after cip.
                    int pos = strHTML.IndexOf("\"cip\":");
                    if (pos > 0)
                    {
                        strHTML = strHTML.Substring(pos + 6).Trim();
                        pos = strHTML.IndexOf('"');
                        if (pos >= 0)
                        {
                            strHTML = strHTML.Substring(pos + 1).Trim();
                            pos = strHTML.IndexOf('"');
                            myIP = strHTML.Substring(0, pos);
                        }
                    }
                    pos = strHTML.IndexOf("\"cname\":");
                    if (pos >= 0)
                    {
                        // "cname": is eight characters long. Its quoted value becomes the place
                        // name; with no cname key, the name is empty and the fallback lookup below
                        // runs.
                        strHTML = strHTML.Substring(pos + 8).Trim();
                        pos = strHTML.IndexOf('"');
                        if (pos >= 0)
                        {
                            strHTML = strHTML.Substring(pos + 1).Trim();
                            pos = strHTML.IndexOf('"');
                            strHTML = strHTML.Substring(0, pos);
                        }
                    }
                    else
                        strHTML = "";
                }

                if (!string.IsNullOrEmpty(strHTML))
                {
                    sProvince = "";
                    string sWeather = strHTML;
                    // The first list entry that prefixes the place name becomes the province.
                    foreach (string reg in lstRegion)
                    {
                        if (sWeather.StartsWith(reg))
                        {
                            sProvince = reg;
                            break;
                        }
                    }

                    if (!string.IsNullOrEmpty(sProvince.Trim()))
                    {
                        // With 广东 in lstRegion, the name 广东省广州市 leaves 省广州市. Dropping the leading
                        // 省 gives 广州市, and dropping the trailing 市 gives 广州. A one-character
                        // result gets its 市 back, matching how the service names such cities.
                        sCity = sWeather.Substring(sProvince.Length);
                        if (sCity.StartsWith("省"))
                            sCity = sCity.Substring(1);
                        if (sCity.EndsWith("市"))
                            sCity = sCity.Substring(0, sCity.Length - 1);
                        if (sCity.Length == 1)
                            sCity += "市";
                    }
                }
            } 

            //只要获取到城市，则终止
            if(string.IsNullOrEmpty(myIP) || string.IsNullOrEmpty(sCity))
            {
                // Fallback: the IP search service is asked about myIP. The second element of its
                // reply, cut at the first space, goes through the same province matching and city
                // trimming. Any exception here goes to the caller; when the call comes through
                // bWebWeather, that switches the flag back off.
                using (cn.com.webxml.ip.IpAddressSearchWebService ips = new cn.com.webxml.ip.IpAddressSearchWebService())
                {
                    try
                    {
                        string[] sCountryCity = ips.getCountryCityByIp(myIP);
                        string sICity = sCountryCity[1];
                        sICity = (sICity.IndexOf(' ') >= 0 ? sICity.Substring(0, sICity.IndexOf(' ')) : sICity).Trim();

                        sProvince = "";
                        foreach (string reg in lstRegion)
                        {
                            if (sICity.StartsWith(reg))
                            {
                                sProvince = reg;
                                break;
                            }
                        }

                        if (sProvince.Trim() != "")
                        {
                            sCity = sICity.Substring(sProvince.Length);
                            if (sCity.StartsWith("省"))
                                sCity = sCity.Substring(1);
                            if (sCity.EndsWith("市"))
                                sCity = sCity.Substring(0, sCity.Length - 1);
                            if (sCity.Length == 1)
                                sCity += "市";
                        }
                    }
                    finally
                    {
                    }
                }
            }

            // Nothing changes unless both parts were found, so a failed lookup keeps the
            // previously chosen region and city.
            if (sProvince != "" && sCity != "")
            {
                this.sRegion = sProvince;
                this.sCity = sCity;
            }
        }

        /// <summary>
        /// Fills lstRegion with provinces. It reads data\wRegions.txt line by line when that file
        /// exists; otherwise it asks WeatherWS, keeps each entry's text before the first comma
        /// ("A,B" becomes "A") and writes the cache. Deleting the file forces a fresh download. It
        /// then always tries to locate the machine's city.
        /// </summary>
        public void GetRegions()
        {
            if (lstRegion == null)
                lstRegion = new List<string>();
            lstRegion.Clear();

            if (!Directory.Exists(Application.StartupPath + "\\data"))
                Directory.CreateDirectory(Application.StartupPath + "\\data");

            string fn = Application.StartupPath + "\\data\\wRegions.txt";
            if (File.Exists(fn))
            {
                using (StreamReader sr = File.OpenText(fn))
                {
                    string s = "";
                    while ((s = sr.ReadLine()) != null)
                    {
                        lstRegion.Add(s);
                    }
                }
            }
            else
            {
                using (cn.com.webxml.webservice.WeatherWS ws = new cn.com.webxml.webservice.WeatherWS())
                {
                    string[] sa = ws.getRegionProvince();

                    using (StreamWriter sw = File.CreateText(fn))
                    {
                        foreach (string s in sa)
                        {
                            int pos = s.IndexOf(',');
                            string s1 = "";
                            if (pos > 0)
                                s1 = s.Substring(0, pos).Trim();
                            else
                                s1 = s;
                            lstRegion.Add(s1);
                            sw.WriteLine(s1);
                        }
                        sw.Close();
                    }
                }
            }

            GetCityFromIP();
        }
        /// <summary>
        /// Fills lstRegion with countries from data\wCountrys.txt, or else from GlobalWeather. An
        /// empty country argument returns an XML fragment listing cities with their countries.
        /// </summary>
        public void GetCountrys()
        {
            if (lstRegion == null)
                lstRegion = new List<string>();
            lstRegion.Clear();

            if (!Directory.Exists(Application.StartupPath + "\\data"))
                Directory.CreateDirectory(Application.StartupPath + "\\data");

            string fn = Application.StartupPath + "\\data\\wCountrys.txt";
            if (File.Exists(fn))
            {
                using (StreamReader sr = File.OpenText(fn))
                {
                    string s = "";
                    while ((s = sr.ReadLine()) != null)
                    {
                        lstRegion.Add(s);
                    }
                }
            }
            else
            {
                using (net.webservicex.weather.GlobalWeather gw = new net.webservicex.weather.GlobalWeather())
                {
                    String sXml = gw.GetCitiesByCountry("");
                    // The reply is parsed as an element fragment with no resolver, so no external
                    // resources are fetched. Only the first text node after a Country start tag is
                    // taken, because any text node clears the flag. Names are added once each,
                    // sorted and then cached, so the cached file reads back already in order.
                    XmlTextReader reader = new XmlTextReader(sXml, XmlNodeType.Element, null);
                    reader.XmlResolver = null;
                    bool bRegion = false;

                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element: // The node is an element.
                                if (reader.Name.ToLower() == "country")
                                    bRegion = true;
                                break;
                            case XmlNodeType.Text: //Display the text in each element.
                                if (bRegion)
                                {
                                    if (lstRegion.IndexOf(reader.Value) < 0)
                                        lstRegion.Add(reader.Value);
                                }
                                bRegion = false;
                                break;
                        }
                    }

                    using (StreamWriter sw = File.CreateText(fn))
                    {
                        lstRegion.Sort();
                        foreach (string s in lstRegion)
                        {
                            sw.WriteLine(s);
                        }
                        sw.Close();
                    }
                }
            }
        }
        /// <summary>
        /// Fills lstCity for the current country from data\wCitys plus the region name plus .txt,
        /// or else from GlobalWeather. The Chinese path uses the same file naming.
        /// </summary>
        public void GetCitysEn()
        {
            if (this.lstCity == null)
                this.lstCity = new List<string>();
            lstCity.Clear();
            string citycn;
            if (!Directory.Exists(Application.StartupPath + "\\data"))
                Directory.CreateDirectory(Application.StartupPath + "\\data");

            string fn = Application.StartupPath + "\\data\\wCitys" + _sRegion + ".txt";
            if (File.Exists(fn))
            {
                using (StreamReader sr = File.OpenText(fn))
                {
                    string s = "";
                    while ((s = sr.ReadLine()) != null)
                    {
                        lstCity.Add(s);
                    }
                }
            }
            else
            {
                try
                {
                    using (net.webservicex.weather.GlobalWeather gw = new net.webservicex.weather.GlobalWeather())
                    {
                        String sXml = gw.GetCitiesByCountry(_sRegion);
                        XmlTextReader reader = new XmlTextReader(sXml, XmlNodeType.Element, null);
                        reader.XmlResolver = null;
                        bool bCity = false;

                        while (reader.Read())
                        {
                            switch (reader.NodeType)
                            {
                                case XmlNodeType.Element: // The node is an element.
                                    if (reader.Name.ToLower() == "city")
                                        bCity = true;
                                    break;
                                case XmlNodeType.Text: //Display the text in each element.
                                    if (bCity)
                                    {
                                        citycn = reader.Value;
                                        // Station names are shortened at the first comma or slash,
                                        // so "Alpha / Beta" becomes "Alpha". Names containing the
                                        // airport or station keywords are dropped. The survivors
                                        // are added once each and sorted.
                                        if (citycn.Contains(","))
                                            citycn = citycn.Substring(0, citycn.IndexOf(',')).Trim();
                                        if (citycn.Contains("/"))
                                            citycn = citycn.Substring(0, citycn.IndexOf('/')).Trim();
                                        if (citycn.Contains("Army Air Field") || citycn.Contains("Automatic Weather") || citycn.Contains("Airport") || citycn.Contains("Army Airfield")
                                            || citycn.Contains("Air Force") || citycn.Contains("Guard Stati") || citycn.Contains("Guard Base") || citycn.Contains("Airways") || citycn.Contains("Municipal"))
                                            citycn = "";

                                        if (citycn != "")
                                        {
                                            if (lstCity.IndexOf(citycn) < 0)
                                                lstCity.Add(citycn);
                                        }
                                    }
                                    bCity = false;
                                    break;
                            }
                        }

                        using (StreamWriter sw = File.CreateText(fn))
                        {
                            lstCity.Sort();
                            foreach (string s in lstCity)
                            {
                                sw.WriteLine(s);
                            }
                            sw.Close();
                        }
                    }
                }
                catch
                { }
            }

            // Selects the first city, which fetches its weather when bWebWeather is on.
            if (lstCity.Count > 0)
                this.sCity = lstCity[0];
        }
        /// <summary>
        /// Fills lstCity for the current province from its cache file or from WeatherWS, keeping
        /// each entry's text before the first comma. Unlike GetCitysEn, it does not pick a city;
        /// sCity is left as it was.
        /// </summary>
        public void GetCitys()
        {
            if (this.lstCity == null)
                this.lstCity = new List<string>();
            lstCity.Clear();
            string citycn;
            // With no province chosen yet, the first province in lstRegion is used.
            if (this.sRegion.Equals(string.Empty) && this.lstRegion != null)
                this.sRegion = this.lstRegion[0];

            if (!Directory.Exists(Application.StartupPath + "\\data"))
                Directory.CreateDirectory(Application.StartupPath + "\\data");

            string fn = Application.StartupPath + "\\data\\wCitys" + _sRegion + ".txt";
            if (File.Exists(fn))
            {
                using (StreamReader sr = File.OpenText(fn))
                {
                    string s = "";
                    while ((s = sr.ReadLine()) != null)
                    {
                        lstCity.Add(s);
                    }
                }
            }
            else
            {
                try
                {
                    using (cn.com.webxml.webservice.WeatherWS ws = new cn.com.webxml.webservice.WeatherWS())
                    {
                        string[] sa = ws.getSupportCityString(sRegion);

                        using (StreamWriter sw = File.CreateText(fn))
                        {
                            foreach (string s in sa)
                            {
                                if (s.Contains(","))
                                    citycn = s.Substring(0, s.IndexOf(',')).Trim();
                                else
                                    citycn = s;
                                lstCity.Add(citycn);
                                sw.WriteLine(citycn);
                            }
                            sw.Close();
                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Fetches a three-day forecast for _sCity from WeatherWS and copies fixed reply positions
        /// into the fields. Positions 7, 8 and 9 are today's summary, temperature and wind, 10 is
        /// the icon file, 5 holds air quality and 6 life info. Positions 12 to 14 and 17 to 19 are
        /// the next two days. It returns false only when an exception occurs, and then tLastRefresh
        /// stays unchanged.
        /// </summary>
        public bool GetWeatherInfo()
        {
            bool bResult = true;
            string s0, s1, s2;
            // Each summary may begin with its own date in month-月-day-日 form without leading
            // zeros. These strings are stripped from the start of the matching day's summary.
            s0 = DateTime.Now.ToString("M月d日");
            s1 = DateTime.Now.AddDays(1).ToString("M月d日");
            s2 = DateTime.Now.AddDays(2).ToString("M月d日");
            string s;
            int i = -1;
            try
            {
                using (CallaFen.cn.com.webxml.webservice.WeatherWS ws = new cn.com.webxml.webservice.WeatherWS())
                {
                    string[] sa = ws.getWeather(_sCity, "");
                    // A reply with fewer than 21 entries, or whose first entry contains 为空,
                    // updates nothing. It still counts as success and resets the refresh timer.
                    if (sa.Length >= 21 && !sa[0].Contains("为空"))
                    {
                        sTemp1 = sa[8];
                        s = sa[7];
                        if (s.StartsWith(s0))
                            s = s.Remove(0, s0.Length).Trim();
                        sWeather1 = s;
                        sWind1 = sa[9];

                        // The icon file name without its extension is read as a number, so 7.gif
                        // gives w07. Values of 100 or more, or names that are not numbers, leave
                        // sImgFn unchanged. ReadWeatherInfo uses sImgFn as a resource name.
                        string a = sa[10].Trim();
                        int ia = 100;
                        if (!string.IsNullOrEmpty(a))
                        {
                            a = Path.GetFileNameWithoutExtension(a);
                            try
                            {
                                ia = int.Parse(a);
                            }
                            catch { ia = 100; }
                            if (ia < 100)
                                sImgFn = string.Format("w{0:D2}", ia);
                        }

                        sLifeInfo = sa[6];
                        sLifeInfo.Replace(' ', '\x0');

                        s = sa[5];
                        // The text after the five-character marker 空气质量： is kept up to the
                        // full-width semicolon. For 空气质量：良；其他, this gives 良. Without a semicolon,
                        // the first two characters are kept.
                        if ((i = s.IndexOf("空气质量：")) >= 0)
                        {
                            s = s.Substring(i + 5).Trim();
                            i = s.IndexOf("；");
                            if (i >= 0)
                                sAir1 = s.Substring(0, i);
                            else
                                sAir1 = s.Substring(0, 2);
                        }

                        // These plain fields do not rebuild the display. The rebuild that follows
                        // in the sCity setter or in Open shows them.
                        sTemp2 = sa[13];
                        s = sa[12];
                        if (s.StartsWith(s1))
                            s = s.Remove(0, s1.Length).Trim();
                        sWeather2 = s;
                        sWind2 = sa[14];

                        sTemp3 = sa[18];
                        s = sa[17];
                        if (s.StartsWith(s2))
                            s = s.Remove(0, s2.Length).Trim();
                        sWeather3 = s;
                        sWind3 = sa[19];
                    }
                }
            }
            catch
            {
                bResult = false;
            }

            if (bResult)
                this.tLastRefresh = DateTime.Now;

            return bResult;
        }
        /// <summary>
        /// Fetches current observations for _sCity in _sRegion from GlobalWeather. It returns
        /// false, without resetting the refresh timer, when the reply says Data Not Found or its
        /// Status text is not Success.
        /// </summary>
        public bool GetWeatherInfoEn()
        {
            bool bResult = true;
            string sc="";
            string s, s1;
            int i = -1;
            try
            {
                using (net.webservicex.weather.GlobalWeather gw = new net.webservicex.weather.GlobalWeather())
                {
                    String sXml = gw.GetWeather(_sCity, _sRegion);
                    if (sXml.Contains("Data Not Found"))
                        return false;

                    XmlTextReader reader = new XmlTextReader(sXml, XmlNodeType.Element, null);
                    reader.XmlResolver = null;
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);
                    XmlNodeList nl = doc.GetElementsByTagName("Status");
                    XmlNode n0 = null;
                    if (nl.Count != 0)
                        n0 = nl[0];
                    if(n0.HasChildNodes)
                        sc = n0.FirstChild.Value.Trim();
                    if (sc != "Success")
                        return false;

                    s = "";
                    // Wind text is cut at the first colon, "from the" is removed, and up to two
                    // parenthesised groups are removed. "from the NW (310 degrees) at 9 MPH (8
                    // KT):0" becomes "NW  at 9 MPH", keeping the inner double space.
                    nl = doc.GetElementsByTagName("Wind");
                    if (nl.Count != 0)
                    {
                        n0 = nl[0];
                        if (n0.HasChildNodes)
                            s = n0.FirstChild.Value.Trim();
                        if (s != "")
                        {
                            if (s.Contains(":"))
                                s = s.Substring(0, s.IndexOf(':')).Trim();
                            s = s.Replace("from the", "").Trim();
                            i = s.IndexOf('(');
                            if (i >= 0)
                            {
                                s1 = s.Substring(i, s.IndexOf(')') - i + 1);
                                s = s.Replace(s1, "").Trim();
                                i = s.IndexOf('(');
                                if (i >= 0)
                                {
                                    s1 = s.Substring(i, s.IndexOf(')') - i + 1);
                                    s = s.Replace(s1, "").Trim();
                                }
                            }
                        }
                    }
                    sWind1 = s;

                    s = "";
                    nl = doc.GetElementsByTagName("SkyConditions");
                    if (nl.Count != 0)
                    {
                        n0 = nl[0];
                        if (n0.HasChildNodes)
                            s = n0.FirstChild.Value.Trim();
                        if (s != "")
                            s = s.ToUpper()[0] + s.Substring(1, s.Length - 1);
                    }
                    sWeather1 = s;

                    s = "";
                    nl = doc.GetElementsByTagName("DewPoint");
                    if (nl.Count != 0)
                    {
                        n0 = nl[0];
                        if (n0.HasChildNodes)
                            s = n0.FirstChild.Value.Trim();
                        if (s != "")
                        {
                            i = s.IndexOf('(');
                            if (i >= 0)
                            {
                                // The parenthesised part becomes a space before trimming, so "62 F
                                // (17 C)" becomes "62 F".
                                s1 = s.Substring(i, s.IndexOf(')') - i + 1);
                                s = s.Replace(s1, " ").Trim();
                            }
                        }
                    }
                    sTemp1 = s;

                    s = "";
                    nl = doc.GetElementsByTagName("Temperature");
                    if (nl.Count != 0)
                    {
                        n0 = nl[0];
                        if (n0.HasChildNodes)
                            s = n0.FirstChild.Value.Trim();
                        if (s != "")
                        {
                            i = s.IndexOf('(');
                            if (i >= 0)
                            {
                                s1 = s.Substring(i, s.IndexOf(')') - i + 1);
                                s = s.Replace(s1, " ").Trim();
                            }
                        }
                    }
                    // The temperature line shows dew point first, then air temperature, for
                    // example "50 F ~ 62 F". sTemp1 is assigned twice, so the display rebuilds for
                    // each assignment.
                    sTemp1 = sTemp1 + " ~ " + s;


                    s = "";
                    nl = doc.GetElementsByTagName("RelativeHumidity");
                    if (nl.Count != 0)
                    {
                        n0 = nl[0];
                        if (n0.HasChildNodes)
                            s = n0.FirstChild.Value.Trim();
                        if (s != "")
                        {
                            humidity = s;
                        }
                    }
                }
            }
            catch
            {
                bResult = false;
            }
            if (bResult)
                this.tLastRefresh = DateTime.Now;
            return bResult;
        }

        /// <summary>
        /// Resource name of today's icon, such as w07, set only by GetWeatherInfo.
        /// </summary>
        private string sImgFn = "";

        /// <summary>
        /// Rebuilds the whole text from the stored fields. Each part sets the selection font and
        /// color and then assigns SelectedText, which inserts it at the caret, so the order of the
        /// blocks is the order on screen. Single-line mode separates parts with spaces; multiline
        /// mode puts each part on its own line. Before Open creates the control, this returns at
        /// once.
        /// </summary>
        public void ReadWeatherInfo()
        {
            if (control == null) return;

            MyTextBox mtb = control as MyTextBox;
            mtb.Clear();
            mtb.BackColor = this.color_key;
            mtb.BgColor = this.color_key; 
            // Throws if TextAlign is not a key of Aligns.
            mtb.SelectionAlignment = MyWeather.Aligns[this.TextAlign];

            if (this.Caption != "")
            {
                mtb.SelectionFont = GetFont(this.CaptionFont);
                mtb.SelectionColor = this.CaptionColor;
                if (this.b1Line)
                    mtb.SelectedText = this.Caption + " ";
                else
                    mtb.SelectedText = this.Caption + "\n";
            }

            // The icon is shown only in multiline mode. It is loaded from resources, placed on the
            // clipboard and pasted at the caret. Any error, such as an empty or unknown sImgFn,
            // just leaves the icon out.
            if (!this.b1Line && this.bImage)
            {
                try
                {
                    System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CallaFen.myweather));
                    Clipboard.SetDataObject(resources.GetObject(sImgFn), false);
                    mtb.Paste();
                }
                catch
                { }
            }

            mtb.SelectionFont = GetFont(this.InfoFont);
            mtb.SelectionColor = this.InfoColor;
            // When the city is hidden but an icon was pasted, a bare newline still ends the icon's
            // line.
            if (this.bCity && !string.IsNullOrEmpty(this.sCity))
            {
                if (this.b1Line)
                    mtb.SelectedText = this.sCity + " ";
                else
                    mtb.SelectedText = this.sCity + "\n";
            }
            else
                if (!this.b1Line && this.bImage)
                    mtb.SelectedText = "\n";

            mtb.SelectionFont = GetFont(this.InfoFont);
            mtb.SelectionColor = this.InfoColor;
            if (this.b1Line)
                mtb.SelectedText = this.sWeather1+" ";
            else
                mtb.SelectedText = this.sWeather1 + "\n";

            mtb.SelectionFont = GetFont(this.InfoFont);
            mtb.SelectionColor = this.InfoColor;
            // The labels for temperature, wind and air quality are fixed Chinese text on both data
            // paths.
            if (this.bTemp)
            {
                if (this.b1Line)
                    mtb.SelectedText = "温度:" + this.sTemp1 + " ";
                else
                    mtb.SelectedText = "温度:" + this.sTemp1 + "\n";
            }

            mtb.SelectionFont = GetFont(this.InfoFont);
            mtb.SelectionColor = this.InfoColor;
            if (this.bWind)
            {
                if (this.b1Line)
                    mtb.SelectedText = "风力:" + this.sWind1 + " ";
                else
                    mtb.SelectedText = "风力:" + this.sWind1 + "\n";
            }

            mtb.SelectionFont = GetFont(this.InfoFont);
            mtb.SelectionColor = this.InfoColor;
            if (this.bAir)
            {
                if (this.b1Line)
                    mtb.SelectedText = "空气质量:" + this.sAir1 + " ";
                else
                    mtb.SelectedText = "空气质量:" + this.sAir1 + "\n";
            }

            // Life info appears only on the Chinese path. Single-line mode turns its newlines into
            // spaces.
            if (IsChina && this.bLifeInfo)
            {
                mtb.SelectionFont = GetFont(this.InfoFont);
                mtb.SelectionColor = this.InfoColor;
                if (this.b1Line)
                {
                    string str1 = sLifeInfo.Replace('\n', ' ');
                    mtb.SelectedText = str1 + " ";
                }
                else
                    mtb.SelectedText = this.sLifeInfo + "\n";
            }

            // The next two days appear only on the Chinese path with web weather on. Each starts
            // with its day of month, for example "6日: ".
            if (IsChina && bWebWeather && this.b3Day)
            {
                string s1, s2;
                s1 = DateTime.Now.AddDays(1).ToString("d日: ");
                s2 = DateTime.Now.AddDays(2).ToString("d日: ");

                mtb.SelectionFont = GetFont(this.InfoFont);
                mtb.SelectionColor = this.InfoColor;
                if (this.b1Line)
                    mtb.SelectedText = s1 + this.sWeather2 + " " + this.sTemp2 + " " + this.sWind2 + " " + s2 + this.sWeather3 + " " + this.sTemp3 + " " + this.sWind3 + " ";
                else
                    mtb.SelectedText = s1 + this.sWeather2 + " " + this.sTemp2 + " " + this.sWind2 + "\n" + s2 + this.sWeather3 + " " + this.sTemp3 + " " + this.sWind3 + "\n";
            }

            // A trailing newline ends the single scrolling line.
            if (_b1Line)
                mtb.SelectedText = "\n";

            // After the text changes, the control is rewound and redrawn, the effect restarts on
            // the new buffer, and the stay timer is cleared. SaveImage runs last so the saved
            // picture matches the text.
            mtb.ResetPos();
            mtb.DrawBuf();
            if (this.effect != null)
                this.effect.reset(this.gdi_buf_dc);
            this.stay_time = 0;

            SaveImage();
        }

        /// <summary>
        /// Stay threshold. Process adds 0.04 per call, so 5 needs 125 calls after the effect
        /// finishes; 0 moves on as soon as the effect ends.
        /// </summary>
        private float fStayTime = 5f;

        /// <summary>
        /// Prepares the item for playback. It creates the text control if needed and sizes it to
        /// the item. It chooses the effect only when none exists yet, refetches weather when it is
        /// due, and then rebuilds the display.
        /// </summary>
        public override void Open()
        {
            // Background key color: opaque and almost black. ReadWeatherInfo copies it to the
            // control's back and background colors.
            this.color_key = Color.FromArgb(255, 1, 1, 1);
            if (control == null)
            {
                control = new MyTextBox();
            }
            control.Width = Width;
            control.Height = Height;

            if (this.effect == null)
            {
                if (this._b1Line)
                {
                    SetEffect(ZjStr.str_Eff_PushRight, Width / 5);
                    fStayTime = 0;
                }
                else
                {
                    SetEffect(ZjStr.str_Eff_Jingzhi, 0);
                    fStayTime = 5f;
                }

                stay_time = 0;
            }

            //按需刷新
            if(bWebWeather)
            {
                if(!string.IsNullOrEmpty(sCity) && !string.IsNullOrEmpty(sRegion))
                {
                    // Elapsed whole minutes are Days × 1440 + Hours × 60 + Minutes; 6 h 5 min
                    // gives 365, which meets the 360 default. A refetch needs a positive interval
                    // and both a city and a region.
                    TimeSpan ts = DateTime.Now.Subtract(this.tLastRefresh);
                    //单位为分钟
                    if (_iRefreshTime > 0 && ts.Days * 1440 + ts.Hours * 60 + ts.Minutes >= _iRefreshTime)
                    {
                        if(IsChina)
                            GetWeatherInfo();
                        else
                            GetWeatherInfoEn();
                    }
                }
            }
            if (this.b1Line)
            {
                (control as MyTextBox).bMultiline = false;
            }
            else
            {
                (control as MyTextBox).bMultiline = true;
            }
            (control as MyTextBox).bNoSpace = false;
            // Rebuilding here also shows any day-two and day-three values the refetch filled.
            ReadWeatherInfo();
        }

        /// <summary>
        /// While starting, Process runs but its result is ignored. Afterwards, a true result,
        /// meaning the last page has been shown, moves the item to Looping. Playback then restarts
        /// from the first position unless the parent reports completion.
        /// </summary>
        public override void Tick()
        {
            if (state == BindItem.State.Starting)
            {
                Process();
            }
            else
            {
                if (Process())
                {
                    state = BindItem.State.Looping;
                    if (this.Parent.IsComplete()) return;

                    if (this.effect != null)
                        this.effect.reset(this.gdi_buf_dc);
                    this.stay_time = 0;
                    (control as MyTextBox).ResetPos();
                    SaveImage();
                }
            }
        }

        /// <summary>
        /// Returns false while the effect is still running or the stay time has not been reached.
        /// When the stay ends and NextPage returns false, it restarts the effect and timer and
        /// saves the image. It returns true only when NextPage returns true; a control that is not
        /// a MyDrawControl never reaches that case.
        /// </summary>
        private bool Process()
        {
            if (this.effect != null)
            {
                if (!this.effect.tick())
                    return false;
            }

            this.stay_time += 0.04f;
            if (this.stay_time >= this.fStayTime)
            {
                MyDrawControl mdc = control as MyDrawControl;
                if (mdc != null)
                {
                    if (!mdc.NextPage())
                    {
                        if (this.effect != null)
                            this.effect.reset(this.gdi_buf_dc);
                        this.stay_time = 0;
                        SaveImage();
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
