using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CallaFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 004's weather, web-page, text and file-window items and page sounds, on a page of an LED window as the player builds it.
    /// The weather tests need the weather stand-in (stubs/WeatherService, started by tests/servers.sh on 127.0.0.1:8765).
    /// </summary>
    public class MediaTests : PlayerTest
    {
        readonly LEDWindow win;
        readonly Page page;
        readonly string tmp = Servers.NewTempDir();
        readonly string data = Path.Combine(Application.StartupPath, "data");
        readonly string[] dataBefore;

        public MediaTests()
        {
            // The form is created without running its constructor, so no main window is built.
            // Only the two fields the items use are filled in.
            MainForm mf = (MainForm)FormatterServices.GetUninitializedObject(typeof(MainForm));
            typeof(MainForm).GetField("net", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(mf, new Net());
            typeof(MainForm).GetField("lspcfg", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, new lspcfgfile());
            // The Chinese language makes the weather item use the region list of China.
            // WeatherOtherLanguage switches it to English.
            MainForm.lspcfg.Mylanguage = "zh-CN";
            win = new LEDWindow();
            win.Name = "LED1"; win.Left = 0; win.Top = 0; win.Width = 320; win.Height = 240;
            win.CreatePlayer(mf);
            page = new Page();
            page.Name = "P1";
            page.SetForm(null, win.GetPlayer());
            win.GetLED().Pages.Add(page);
            page.bindled = win.GetLED();
            win.SelectPage(page);
            // Files already in data before the test are kept by Dispose.
            dataBefore = Directory.Exists(data) ? Directory.GetFiles(data) : new string[0];
        }

        public override void Dispose()
        {
            Servers.ClosePlayers();                      // 关闭的播放窗口撤下它的消息过滤器
            win.GetPlayer().Dispose();
            Directory.Delete(tmp, true);
            // 天气项把地区/城市列表缓存在程序目录的 data 下: 只删本测试新建的
            if (Directory.Exists(data))
                foreach (string f in Directory.GetFiles(data))
                    if (Array.IndexOf(dataBefore, f) < 0)
                        File.Delete(f);
            base.Dispose();
        }

        /// <summary>
        /// 天气测试在自己的应用程序域里跑. Mono 建第一个 SOAP 代理类时换上 System.Web 的配置系统, 之后 appSettings
        /// 从域目录下的 "入口程序集名.config" 读 (程序里是 LSPPro6.exe.config); xunit 的域没有入口程序集, 名字成了
        /// System.Web.dll.config, 读不到时代理类落到代码里的公网地址. 测试时把 Tests.dll.config 放成这个名字,
        /// 在新域里跑 (配置系统和它缓存的设置是每个域一份的, 不受之前测试的影响), 跑完删掉.
        /// 新域的程序目录如程序里一样以 / 结尾, 拼在它后面的资源路径 (如颜色遮罩 res\msk*.png) 才找得到.
        /// </summary>
        public class WeatherDomain : MarshalByRefObject
        {
            public string Run(string test)
            {
                try
                {
                    // The test object is built inside the new domain, so the static settings it
                    // writes belong to that domain alone.
                    using (MediaTests t = new MediaTests())
                        typeof(MediaTests).GetMethod(test).Invoke(t, null);
                    // null means the test passed. A failure comes back as the inner exception's
                    // text, which crosses the domain boundary as a plain string.
                    return null;
                }
                catch (TargetInvocationException e) { return e.InnerException.ToString(); }
            }
        }

        static void InWeatherDomain(string test)
        {
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "System.Web.dll.config");
            // The copy overwrites one left behind by an earlier run that stopped before cleaning
            // up.
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, config, true);
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ApplicationBase += "/";
            // The new domain has the same setup as the current one, apart from the trailing slash
            // on the base directory.
            AppDomain domain = AppDomain.CreateDomain("weather", null, setup);
            try
            {
                WeatherDomain w = (WeatherDomain)domain.CreateInstanceAndUnwrap(typeof(WeatherDomain).Assembly.FullName, typeof(WeatherDomain).FullName);
                string error = w.Run(test);
                // The inner exception's text becomes the failure message.
                Assert.True(error == null, error);
            }
            finally
            {
                // The domain is unloaded even on failure, so the next weather test starts with a
                // fresh configuration system.
                AppDomain.Unload(domain);
                File.Delete(config);
            }
        }

        /// <summary>
        /// 建代理类 (换上配置系统) 后看它的地址: 不是本机就停下, 不去访问代码里写的公网地址.
        /// </summary>
        static void UseServiceAddresses()
        {
            using (CallaFen.cn.com.webxml.webservice.WeatherWS ws = new CallaFen.cn.com.webxml.webservice.WeatherWS())
                Assert.StartsWith("http://127.0.0.1:8765/", ws.Url);
        }

        T Add<T>(T item) where T : PlayItem
        {
            // The item fills 256×192 from the top left of the 320×240 window.
            item.Left = 0; item.Top = 0; item.Width = 256; item.Height = 192;
            page.AddPlayItem(item);
            return item;
        }

        static Control Ctl(PlayItem item)
        {
            // Returns the control the item shows now. A file window swaps it as the selected file
            // changes, so it is read again after each Select.
            return (Control)typeof(PlayItem).GetField("control", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
        }

        [Fact]
        public void Weather_RegionAndCityFromIP_FetchedAndShown_RefreshedWhenDue_UnknownCityKept()
        {
            InWeatherDomain(nameof(WeatherChina));
        }

        public void WeatherChina()
        {
            UseServiceAddresses();
            MyWeather mw = Add(new MyWeather());
            mw.bWebWeather = true;                       // 网络天气: 地区表, 按本机 IP 定城市, 取天气
            Assert.Contains("广东", mw.lstRegion);
            Assert.Equal("广东", mw.sRegion);
            Assert.Equal("深圳", mw.sCity);
            Assert.Equal(new[] { "深圳", "广州" }, mw.lstCity);
            Assert.Equal("多云", mw.sWeather1);
            Assert.Equal("22℃/27℃", mw.sTemp1);
            Assert.Equal("东南风3-4级", mw.sWind1);
            Assert.Equal("良", mw.sAir1);
            Assert.Equal("阵雨", mw.sWeather2);
            Assert.Equal("20℃/28℃", mw.sTemp3);
            Assert.True(File.Exists(Path.Combine(data, "wCitys广东.txt")));
            mw.Open();                                   // 播放时打开: 文字框显示取到的天气
            Assert.Contains("温度:22℃/27℃", ((MyTextBox)Ctl(mw)).Text);

            mw.sCity = "广州";                            // 选另一个城市
            Assert.Equal("晴", mw.sWeather1);
            Assert.Contains("广州", ((MyTextBox)Ctl(mw)).Text);

            // 到了刷新时间 (默认 6 小时), 播放打开时重取
            mw.sWeather1 = "";
            // Seven hours ago is past the six-hour default, so the next Open fetches again.
            typeof(MyWeather).GetField("tLastRefresh", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mw, DateTime.Now.AddHours(-7));
            mw.Open();
            Assert.Equal("晴", mw.sWeather1);

            mw.sCity = "汕头";                            // 服务不认识的城市: "查询结果为空", 原值不动
            // The call still reports success even though the service had nothing for this city.
            Assert.True(mw.GetWeatherInfo());
            Assert.Equal("晴", mw.sWeather1);
        }

        [Fact]
        public void Weather_OtherLanguage_CountryByGeoIP_CityWeatherParsed_UnknownCityFails()
        {
            InWeatherDomain(nameof(WeatherOtherLanguage));
        }

        public void WeatherOtherLanguage()
        {
            UseServiceAddresses();
            MainForm.lspcfg.Mylanguage = "en";
            MainForm.lspcfg.MyLocation = "Germany";      // 上次按 IP 查到的国家
            MyWeather mw = Add(new MyWeather());
            mw.bWebWeather = true;
            Assert.Equal(new[] { "China", "Germany", "Russian Federation" }, mw.lstRegion);

            mw.sRegion = "Germany";                      // 选国家: 城市表, 第一个城市的天气
            Assert.Equal("Berlin-Tegel", mw.sCity);
            Assert.Equal("Mostly cloudy", mw.sWeather1);
            Assert.Equal("W  at 12 MPH", mw.sWind1);           // 去掉 "from the", 括号和冒号后的部分
            Assert.Equal("39 F ~ 48 F", mw.sTemp1);             // 露点 ~ 气温, 去掉摄氏度
            Assert.Equal("71%", mw.humidity);

            mw.sCity = "Atlantis";                       // "Data Not Found"
            // On this path an unknown city makes the call return false.
            Assert.False(mw.GetWeatherInfoEn());
            Assert.Equal("Mostly cloudy", mw.sWeather1);
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        string Write(string name, string text)
        {
            string f = Path.Combine(tmp, name);
            File.WriteAllText(f, text);
            return f;
        }

        [Fact]
        public void FileWindow_TypesFromFilter_LargeImageShownScaledAsJpeg_TextAndRtfShown()
        {
            string filter = FileItem.GetFilter();
            Assert.Contains("*.bmp;*.jpg;*.jpeg;*.gif", filter);
            Assert.Contains("*.doc;*.docx;*.xls;*.xlsx", filter);
            Assert.Contains("*.ppt;*.pptx", filter);

            FileItem fi = Add(new FileItem());
            fi.Width = 160; fi.Height = 120;
            string big = Path.Combine(tmp, "big.bmp");
            // 800 × 600 × 3 bytes is 1,440,000 bytes of pixels, over the 1 MB limit.
            using (Bitmap b = new Bitmap(800, 600))                // 24 位 800x600: 1.4 MB
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Red);
                b.Save(big, ImageFormat.Bmp);
            }
            string small = Path.Combine(tmp, "small.jpg");
            using (Bitmap b = new Bitmap(40, 30)) b.Save(small, ImageFormat.Jpeg);
            long smallLen = new FileInfo(small).Length;
            long bigLen = new FileInfo(big).Length;
            fi.Add(big);                                           // 超过 1 MB: 按播放区大小缩成 JPEG 显示, 原文件不动
            fi.Select(0);
            Assert.IsType<ImageFileItem>(fi.Items[0]);
            Assert.Equal(bigLen, new FileInfo(big).Length);
            Image shown = ((MyImageBox)Ctl(fi)).Image;
            Assert.Equal(ImageFormat.Jpeg.Guid, shown.RawFormat.Guid);
            // 800×600 and 160×120 share the 4:3 ratio, so the scaled picture is exactly the area's
            // size.
            Assert.Equal(new Size(160, 120), shown.Size);
            fi.Add(small);                                         // 小图原样
            Assert.Equal(smallLen, new FileInfo(small).Length);

            fi.Add(Write("a.txt", "plain line one\nplain line two"));
            fi.Add(Write("b.rtf", @"{\rtf1\ansi{\colortbl ;\red255\green255\blue0;}\cf1 rtf words\par}"));
            // Index 2 is a.txt, because big.bmp and small.jpg take 0 and 1.
            fi.Select(2);
            Assert.Contains("plain line two", ((MyTextBox)Ctl(fi)).Text);
            fi.Select(3);
            Assert.Contains("rtf words", ((MyTextBox)Ctl(fi)).Text);
            fi.Add(Write("c.xyz", "x"));                           // 不认识的扩展名不加
            // The four items are big.bmp, small.jpg, a.txt and b.rtf.
            Assert.Equal(4, fi.Items.Count);
        }

        [Fact]
        public void WordAndExcel_ConvertedThroughOfficeToHtml_ShownInWebBox()
        {
            MainForm main = new MainForm();                        // 转换时主窗口显示等待光标
            page.SetForm(main, null);
            FileItem fi = Add(new FileItem());
            fi.Add(Write("memo.doc", "Memo first line\r\nMemo second line"));
            fi.Add(Write("prices.xls", "Apple,12\r\nPear,7"));
            // The converted HTML is written to the program directory under the source name plus
            // ".html".
            string docHtml = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "memo.doc.html";
            string xlsHtml = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "prices.xls.html";
            try
            {
                fi.Select(0);
                MyWebBox box = (MyWebBox)Ctl(fi);
                string html = File.ReadAllText(docHtml);
                Assert.Contains("Memo second line", html);
                Assert.Contains("color:#FFFFFF", html);            // 没有宏时代码把黑字改成白字
                Assert.Equal(docHtml, box.Url.LocalPath);
                Assert.True(box.Inverse);
                Assert.True(box.bDocOk);

                fi.Select(1);
                Assert.Contains("Pear", File.ReadAllText(xlsHtml));
                Assert.Equal(xlsHtml, ((MyWebBox)Ctl(fi)).Url.LocalPath);
                fi.Transparent = true;                             // 没有浏览器引擎: 只换底色
                Assert.Equal(fi.color_key, ((MyWebBox)Ctl(fi)).BgColor);
            }
            finally
            {
                // These files lie outside tmp, so they are deleted here.
                File.Delete(docHtml);
                File.Delete(xlsHtml);
                main.Dispose();
            }
        }

        [Fact]
        public void PowerPoint_SlideShowPlacedOverPlayer_KeptAfterReopen_ClosedOnStop()
        {
            FileItem fi = Add(new FileItem());
            fi.Left = 40; fi.Top = 30; fi.Width = 128; fi.Height = 96;
            fi.Add(Write("show.ppt", "old format"));
            fi.Select(0);
            fi.Open();                                             // 再打开: 上一场放映的结束事件不关新放映
            Application.DoEvents();
            PptFileItem ppt = (PptFileItem)fi.Items[0];
            Microsoft.Office.Interop.PowerPoint.SlideShowWindow wnd = Field<Microsoft.Office.Interop.PowerPoint.SlideShowWindow>(ppt, "objWnd");
            Form show = (Form)Control.FromHandle(new IntPtr(wnd.HWND));
            PlayForm player = win.GetPlayer();
            // The show is placed in screen coordinates: the player's position plus the item's
            // 40,30 offset.
            Assert.Equal(new Rectangle(player.Left + 40, player.Top + 30, 128, 96), show.Bounds);
            Assert.True(show.Visible);
            fi.Stop();
            Assert.True(show.IsDisposed);
            // Stop also drops the PowerPoint application object.
            Assert.Null(Field<object>(ppt, "app"));
        }

        [Fact]
        public void Media_RangeClampsSeek_PlaysToEndOnce_ThenFileWindowMovesOn()
        {
            // Writes a 3 s sine tone. Positions are in 100 ns units, so 1 s is 10,000,000 and 3 s
            // is 30,000,000.
            string clip = Path.Combine(tmp, "clip.mp4");
            using (System.Diagnostics.Process p = System.Diagnostics.Process.Start("ffmpeg",
                "-v error -f lavfi -i sine=f=440 -t 3 -y \"" + clip + "\""))
                Assert.True(p.WaitForExit(30000));
            FileItem fi = Add(new FileItem());
            fi.Add(clip);
            fi.Add(Write("after.txt", "next"));
            fi.Select(0);
            MediaFileItem mi = (MediaFileItem)fi.Items[0];
            Assert.InRange(mi.GetVideoLen(), 29000000L, 31000000L);    // ffprobe 的长度, 范围取整个文件
            Assert.Equal(mi.GetVideoLen(), mi.EndPos);
            mi.LCurrentPos = 10000000; mi.StartPos = mi.LCurrentPos;   // 拖到 1 s 设起点, 1.5 s 设终点
            mi.LCurrentPos = 15000000; mi.EndPos = mi.LCurrentPos;
            mi.Mute = true;
            fi.Select(0);                                              // 重新载入时用设好的范围
            MyMediaBox box = (MyMediaBox)Ctl(fi);
            Assert.True(box.isMute);
            // A loop count of 1 means the range plays once and stops.
            Assert.Equal(1, box.loop);
            fi.Pause();                                                // 选中即播放: 先暂停再拖
            box.SetCurrentPos(0);
            Assert.Equal(10000000L, box.GetCurrentPos());              // 拖到范围前: 停在起点
            mi.Play();
            DateTime until = DateTime.Now.AddSeconds(5);
            while (!box.bStop && DateTime.Now < until)                 // 播放窗口每帧取位置时推进
            {
                box.GetCurrentPos();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(box.bStop);
            // Playback stops exactly at the end point, 1.5 s, not at the end of the file.
            Assert.Equal(15000000L, box.GetCurrentPos());
            // Tick moves on to the next file only while the file window is in the Playing state.
            fi.state = BindItem.State.Playing;
            fi.Tick();                                                 // 放完: 文件窗转到下一个文件
            Assert.IsType<MyTextBox>(Ctl(fi));
        }

        [Fact]
        public void FileWindow_RemovingAFileMissingFromDisk_RemovesThatFile()
        {
            MainForm mf = Open();
            Click(mf, "NormalPageClick");
            foreach (KeyValuePair<string, Type> kv in mf.PlayTypes)
                if (kv.Value == typeof(FileItem))
                    Click(mf, "AddItemClick", new ToolStripMenuItem(kv.Key));   // 添加项目菜单: 文件窗口
            Page p = mf.LEDs[0].GetLED().Pages[0];
            FileItem fi = (FileItem)p.Items[0];
            string[] files = { Write("one.txt", "1"), Write("two.txt", "2"), Write("gone.txt", "3") };
            foreach (string f in files)
                fi.Add(f);
            File.Delete(files[2]);                                     // 已从磁盘删除
            mf.Select(p);
            mf.Select(fi);
            ListBox list = Field<ListBox>(mf, "FileList");
            // Index 2 is gone.txt, whose file no longer exists.
            list.SelectedIndex = 2;
            Click(mf, "RemoveButton_Click");
            Assert.Equal(new object[] { "one.txt", "two.txt" }, new System.Collections.ArrayList(list.Items).ToArray());
            // The item's own list drops the same file, not just the list box.
            Assert.Equal(new[] { files[0], files[1] }, fi.Items.ConvertAll(i => i.FileName));
        }

        [Fact]
        public void PageSounds_ListedWhenPageSelected_RemovedFromTheFileList()
        {
            MainForm mf = Open();
            Click(mf, "NormalPageClick");                              // 两个页面, 第一个带背景音乐 (如打开的节目)
            Click(mf, "NormalPageClick");
            Page first = mf.LEDs[0].GetLED().Pages[0];
            // The paths need not exist, because listing and removing work on the names alone.
            first.BgSounds.AddRange(new[] { Path.Combine(tmp, "a.mp3"), Path.Combine(tmp, "b.mp3") });
            mf.Select(first);
            ListBox list = Field<ListBox>(mf, "FileList");
            // The list box shows file names without their directory.
            Assert.Equal(new object[] { "a.mp3", "b.mp3" }, new System.Collections.ArrayList(list.Items).ToArray());
            list.SelectedIndex = 0;
            Click(mf, "RemoveButton_Click");
            Assert.Equal(new[] { Path.Combine(tmp, "b.mp3") }, first.BgSounds);
        }

        [Fact]
        public void SingleLineText_NoSpaceRepeatsShortText_OutlineDrawsOnlyEdges()
        {
            SLTextItem sl = Add(new SLTextItem());
            TextItemItem t = new TextItemItem();
            t.Rtf = ItemTests.EditorRtf("AB", 28);
            t.MColorMode = new List<string>(PlayItem.TextMasks.Keys)[0];   // 无遮罩 (表建在先前测试的界面语言下)
            sl.Items.Add(t);
            sl.Select(0);
            Func<int> drawn = () =>
            {
                GDIDC dc = new GDIDC();
                dc.CreateBitmap(sl.Width, sl.Height);
                ((MyTextBox)Ctl(sl)).DrawToDC(dc);
                return ItemTests.Lit(dc, new Rectangle(0, 0, sl.Width, sl.Height));
            };
            int plain = drawn();
            t.NoSpace = true;                                      // 首尾相接: 短文字后面紧接着再画一遍
            int joined = drawn();
            // Drawing the short text once more gives between 1.5 and 3 times the lit pixels of a
            // single copy.
            Assert.InRange(joined, plain * 3 / 2, plain * 3);
            t.Outline = true;                                      // 描边: 只画字的轮廓
            // At least one pixel stays lit, but fewer than three quarters of the filled text.
            Assert.InRange(drawn(), 1, joined * 3 / 4);
        }

        [Fact]
        public void SingleLineText_ColourMaskReadFromItsFile()
        {
            InWeatherDomain(nameof(ColourMask));
        }

        public void ColourMask()
        {
            SLTextItem sl = Add(new SLTextItem());
            TextItemItem t = new TextItemItem();
            t.Rtf = "MASK";
            t.MColorMode = new List<string>(PlayItem.TextMasks.Keys)[2];   // 彩虹: res\mskCaihong.png
            sl.Items.Add(t);
            sl.Select(0);
            // A non-null mask DC shows that the mask image was read.
            Assert.NotNull(typeof(PlayItem).GetField("_mask_dc", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sl));
        }

        [Fact]
        public void Flash_PlaysToItsLastFrame_ThenFileWindowMovesOn()
        {
            // swf 文件头: FWS, 版本, 长度; 舞台矩形 (0 位), 帧率 24 (8.8 定点), 12 帧 = 0.5 s
            string swf = Path.Combine(tmp, "banner.swf");
            File.WriteAllBytes(swf, new byte[] { (byte)'F', (byte)'W', (byte)'S', 6, 13, 0, 0, 0, 0, 0, 24, 12, 0 });
            FileItem fi = Add(new FileItem());
            fi.Add(swf);
            fi.Add(Write("after.txt", "next"));
            FlashFileItem flash = (FlashFileItem)fi.Items[0];
            flash.endFlag = new List<string>(FlashFileItem.dcEndFlag.Keys)[0];   // 按帧数跳出
            flash.endValue = 1;                                    // 放到最后一帧
            fi.Select(0);
            AxShockwaveFlashObjects.AxShockwaveFlash box = (AxShockwaveFlashObjects.AxShockwaveFlash)Ctl(fi);
            // The frame count comes from the file header.
            Assert.Equal(12, flash.framecount);
            fi.state = BindItem.State.Playing;
            // Loops until the file window swaps in another control, for at most 10 s.
            for (System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew(); Ctl(fi) == box && sw.ElapsedMilliseconds < 10000; )
            {
                fi.Tick();                                         // 播放窗口的每一帧
                System.Threading.Thread.Sleep(20);
            }
            Assert.IsType<MyTextBox>(Ctl(fi));
            // Frames count from 0, so 11 is the last of 12.
            Assert.Equal(11, box.CurrentFrame());                  // 换下一个文件时动画在最后一帧

            flash.endFlag = new List<string>(FlashFileItem.dcEndFlag.Keys)[1];   // 按时间跳出: 70 秒, 已放 75 秒
            flash.endValue = 70;
            typeof(FlashFileItem).GetField("tStartPlay", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(flash, DateTime.Now.AddSeconds(-75));
            Assert.True(flash.IsPlayEnd());
        }

        [Fact]
        public void WebPage_FetchedAndItsTextShownVisibly()
        {
            // 网页项的地址是代码里的; servers.sh 让这个主机名指向 127.0.0.1, 这里在 80 端口给出网页
            HttpListener http = new HttpListener();
            // Listens on port 80 for every host name, since the item's address uses a host name
            // rather than 127.0.0.1.
            http.Prefixes.Add("http://*:80/");
            http.Start();
            try
            {
                // Only one request is answered; a second fetch would get no reply.
                http.BeginGetContext(ar =>
                {
                    HttpListenerContext c = http.EndGetContext(ar);
                    byte[] page = System.Text.Encoding.UTF8.GetBytes("<html><head><title>t</title></head><body><p>今日头条 headline</p></body></html>");
                    c.Response.OutputStream.Write(page, 0, page.Length);
                    c.Response.Close();
                }, null);
                WebItem wi = Add(new WebItem());
                wi.Open();
                MyWebBox box = (MyWebBox)Ctl(wi);
                // The text comes from the page body; the title is not part of it.
                Assert.Equal("今日头条 headline", Field<string>(box, "_text"));
                GDIDC dc = new GDIDC();
                dc.CreateBitmap(wi.Width, wi.Height);
                box.DrawToDC(dc);                                      // 黑底上的字看得见
                Assert.True(ItemTests.Lit(dc, new Rectangle(0, 0, wi.Width, wi.Height)) > 0);
            }
            finally
            {
                // Closing the listener frees port 80 for other tests.
                http.Close();
            }
        }
    }
}
