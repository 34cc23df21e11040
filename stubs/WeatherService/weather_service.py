#!/usr/bin/env python3
# Stand-in for the public weather and IP look-up web services that the weather item (MyWeather) calls, on 127.0.0.1:
#   /WebServices/WeatherWS.asmx                 SOAP getRegionProvince, getSupportCityString, getWeather (Chinese weather)
#   /WebServices/IpAddressSearchWebService.asmx SOAP getCountryCityByIp
#   /geoipservice.asmx                          SOAP GetGeoIPContext
#   /globalweather.asmx                         SOAP GetCitiesByCountry, GetWeather (English weather)
#   /cityjson                                   GET: the caller's IP address and city as a JavaScript object
# Every answer is computed from the request (method, parameters, caller's address, today's date) and weather_data.json.
# Unknown cities get the services' own "no result" answers. Usage: weather_service.py [port] (default 8765).
import json, os, sys, datetime
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.etree import ElementTree as ET
from xml.sax.saxutils import escape

DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "weather_data.json"), encoding="utf-8"))
NS_CN, NS_GEO, NS_GW = "http://WebXml.com.cn/", "http://www.webservicex.net/", "http://www.webserviceX.NET/"


def find_city(name):
    for r in DATA["regions"]:
        for c in r["cities"]:
            if name in (c["name"], c["code"]):
                return r, c
    return None, None


def place_of(ip):
    return DATA["ips"].get(ip, DATA["default_ip"])


def get_region_province(p, ip):
    return [r["name"] + "," + r["code"] for r in DATA["regions"]]


def get_support_city_string(p, ip):
    code = p.get("theRegionCode", "")
    for r in DATA["regions"]:
        if code in (r["name"], r["code"]):
            return [c["name"] + "," + c["code"] for c in r["cities"]]
    return []


def get_weather(p, ip):
    r, c = find_city(p.get("theCityCode", ""))
    if c is None:
        return ["查询结果为空。"]
    now = datetime.datetime.now()
    d0 = c["days"][0]
    res = [r["name"] + " " + c["name"], c["name"], c["code"], now.strftime("%Y/%m/%d %H:%M:%S"),
           "今日天气实况：气温：%d℃；风向/风力：%s；湿度：%s" % ((d0[2] + d0[3]) // 2, d0[4], c["hum"]),
           "空气质量：%s；紫外线强度：%s。" % (c["air"], c["uv"]), c["life"]]
    for i, (sky, icon, lo, hi, wind) in enumerate(c["days"]):
        day = now + datetime.timedelta(days=i)
        res += ["%d月%d日 %s" % (day.month, day.day, sky), "%d℃/%d℃" % (lo, hi), wind, "%d.gif" % icon, "%d.gif" % icon]
    return res


def get_country_city_by_ip(p, ip):
    ask = p.get("theIpAddress", "").strip() or ip
    pl = place_of(ask)
    return [ask, pl["place"] + " " + pl["isp"]]


def get_geoip_context(p, ip):
    return {"IP": ip, "CountryName": place_of(ip)["country"]}


def get_cities_by_country(p, ip):
    name = p.get("CountryName", "")
    rows = ["<Table><Country>%s</Country><City>%s</City></Table>" % (escape(co["name"]), escape(ci["name"]))
            for co in DATA["countries"] if name in ("", co["name"]) for ci in co["cities"]]
    return "<NewDataSet>" + "".join(rows) + "</NewDataSet>"


def get_weather_en(p, ip):
    for co in DATA["countries"]:
        for ci in co["cities"]:
            if co["name"] == p.get("CountryName") and ci["name"] == p.get("CityName"):
                f = lambda c: "%d F (%d C)" % (round(c * 9 / 5 + 32), c)
                now = datetime.datetime.utcnow()
                return ("<CurrentWeather><Location>%s, %s</Location><Time>%s UTC</Time><Wind> %s</Wind>"
                        "<SkyConditions> %s</SkyConditions><Temperature> %s</Temperature><DewPoint> %s</DewPoint>"
                        "<RelativeHumidity> %s</RelativeHumidity><Status>Success</Status></CurrentWeather>"
                        % (escape(ci["name"]), escape(co["name"]), now.strftime("%b %d, %Y - %I:%M %p"),
                           escape(ci["wind"]), escape(ci["sky"]), f(ci["temp"]), f(ci["dew"]), ci["hum"]))
    return "Data Not Found"


METHODS = {"getRegionProvince": (NS_CN, get_region_province), "getSupportCityString": (NS_CN, get_support_city_string),
           "getWeather": (NS_CN, get_weather), "getCountryCityByIp": (NS_CN, get_country_city_by_ip),
           "GetGeoIPContext": (NS_GEO, get_geoip_context), "GetCitiesByCountry": (NS_GW, get_cities_by_country),
           "GetWeather": (NS_GW, get_weather_en)}
PATHS = {"/webservices/weatherws.asmx": ("getRegionProvince", "getSupportCityString", "getWeather"),
         "/webservices/ipaddresssearchwebservice.asmx": ("getCountryCityByIp",),
         "/geoipservice.asmx": ("GetGeoIPContext",), "/globalweather.asmx": ("GetCitiesByCountry", "GetWeather")}


def result_xml(value):
    if isinstance(value, list):
        return "".join("<string>%s</string>" % escape(s) for s in value)
    if isinstance(value, dict):
        return "".join("<%s>%s</%s>" % (k, escape(v), k) for k, v in value.items())
    return escape(value)


def envelope(body):
    return ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/" '
            'xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema">'
            '<soap:Body>%s</soap:Body></soap:Envelope>' % body)


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def reply(self, code, ctype, text):
        data = text.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", ctype + "; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        if self.path.split("?")[0].lower() != "/cityjson":
            return self.reply(404, "text/plain", "not found")
        ip = self.client_address[0]
        self.reply(200, "text/html", 'var returnCitySN = {"cip": "%s", "cid": "000000", "cname": "%s"};'
                   % (ip, place_of(ip)["place"]))

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            call = ET.fromstring(body).find("{http://schemas.xmlsoap.org/soap/envelope/}Body")[0]
            ns, name = call.tag[1:].split("}")
            if name not in PATHS.get(self.path.split("?")[0].lower(), ()) or METHODS[name][0] != ns:
                raise ValueError("Server did not recognize the value of HTTP Header SOAPAction: " + name)
            params = {child.tag.split("}")[-1]: child.text or "" for child in call}
            value = METHODS[name][1](params, self.client_address[0])
            self.reply(200, "text/xml", envelope('<%sResponse xmlns="%s"><%sResult>%s</%sResult></%sResponse>'
                                                 % (name, ns, name, result_xml(value), name, name)))
        except Exception as e:
            self.reply(500, "text/xml", envelope("<soap:Fault><faultcode>soap:Client</faultcode><faultstring>%s"
                                                 "</faultstring></soap:Fault>" % escape(str(e))))

    def log_message(self, fmt, *args):
        sys.stderr.write("%s %s\n" % (self.address_string(), fmt % args))


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8765), Handler).serve_forever()
