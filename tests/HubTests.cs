using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CallaFen;
using Microsoft.Win32;
using SharpPcap;
using SharpPcap.LibPcap;
using Xunit;

namespace Tests
{
    /// <summary>
    /// LED hub jobs of the player: frames on a pcap device, the Txc11 tool and its shared-memory answers, hub
    /// settings the tool writes, recording frames and the ffmpeg command, test patterns, hub recording lists.
    /// Frames go out on "lo" (needs libpcap0.8 and the right to capture, as root).
    /// </summary>
    public class HubTests : PlayerTest
    {
        const string MapName = "TXLED_TXConfig_WindEye_FileMap";
        static readonly string RunnerDir = Application.StartupPath;
        readonly List<string> placed = new List<string>();

        // The player starts its tools from Application.StartupPath, which under the test runner is the runner's folder:
        // the tool stand-ins built beside Tests.dll (stubs/Txc) are put there for the test and taken away after.
        void PlaceTool(string name, string source)
        {
            string dst = Path.Combine(RunnerDir, name);
            if (!File.Exists(dst))
            {
                File.Copy(source, dst);
                placed.Add(dst);
            }
        }

        public override void Dispose()
        {
            Servers.ClosePlayers();
            foreach (string f in placed)
            {
                File.Delete(f);
            }
            foreach (string f in new[] { "Txc.log", "temp" }.Select(n => Path.Combine(RunnerDir, n)))
            {
                if (File.Exists(f)) File.Delete(f);
                if (Directory.Exists(f)) Directory.Delete(f, true);
            }
            base.Dispose();
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
        }

        static List<byte[]> Capture(ICaptureDevice cap, int count)
        {
            var got = new List<byte[]>();
            Stopwatch sw = Stopwatch.StartNew();
            while (got.Count < count && sw.ElapsedMilliseconds < 5000)
            {
                PacketCapture pc;
                if (cap.GetNextPacket(out pc) == GetPacketStatus.PacketRead)
                {
                    got.Add(pc.GetPacket().Data);
                }
            }
            return got;
        }

        [Fact]
        public unsafe void PlayerFrameGoesOutAsEthernetFramesAndControlPacketsFollow()
        {
            using (var cap = LibPcapLiveDeviceList.New().First(d => d.Name == "lo"))
            {
                cap.Open(new DeviceConfiguration { Mode = DeviceModes.None, ReadTimeout = 100, Immediate = true });
                cap.Filter = "ether proto 0x88b5";
                Net net = new Net();
                net.open("lo");
                try
                {
                    // 40×36 picture: two whole 16×16 tiles across, two down; the rest is not sent
                    GDIDC dc = new GDIDC();
                    dc.CreateBitmap(40, 36);
                    dc.Clear(Color.Navy);
                    dc.FillRect(Color.Orange, 16, 0, 24, 20);
                    Assert.True(dc.Send(net));
                    List<byte[]> pk = Capture(cap, 6);
                    Assert.Equal(6, pk.Count);
                    Assert.True(pk.All(p => p.Length == Net.PACKET_LEN));
                    Assert.Equal(net.buf.Take(16), pk[0].Take(16));
                    Assert.Equal(5, pk[0][16]);
                    Assert.Equal(net.bufHubPos, pk[1]);
                    int tile = 0;
                    for (int y = 0; y < 32; y += 16)
                    {
                        for (int x = 0; x < 32; x += 16)
                        {
                            byte[] p = pk[2 + tile++];
                            Assert.Equal(new byte[] { 4, 0, 0, (byte)(x >> 4), (byte)(y >> 4) }, p.Skip(16).Take(5));
                            byte* bits = (byte*)dc.bmp_data;
                            for (int r = 0; r < 16; r++)
                            {
                                for (int b = 0; b < 64; b++)
                                {
                                    Assert.Equal(bits[((y + r) * 40 + x) * 4 + b], p[21 + r * 64 + b]);
                                }
                            }
                        }
                    }
                    Assert.Equal(Color.Orange.B, pk[3][21]);    // tile (1,0) is orange, B first
                    ushort frame = BitConverter.ToUInt16(pk[0], 20);

                    net.LedClr(true);
                    net.LedLock(true);
                    for (int i = 0; i < 100 && !dc.Send(net); i++) System.Threading.Thread.Sleep(10);
                    pk = Capture(cap, 4);
                    Assert.Equal(new byte[] { Net.PKT_CLEAR, 1 }, pk[0].Skip(16).Take(2));
                    Assert.Equal(new byte[] { Net.PKT_LOCK, 1 }, pk[1].Skip(16).Take(2));
                    // locked: the next frame is only its header and the hub position, numbered one on
                    Assert.Equal(5, pk[2][16]);
                    Assert.Equal((ushort)(frame + 1), BitConverter.ToUInt16(pk[2], 20));
                    Assert.Equal(Net.PKT_HUBPOS, pk[3][16]);
                    Assert.Empty(Capture(cap, 1).Where(p => p[16] == 4));
                }
                finally
                {
                    net.close();
                }
            }
        }

        [Fact]
        public void CommandsWrittenIntoTheSharedMemoryAreCarriedOut()
        {
            using (MainForm f = new MainForm())
            {
                ShareMem mem = new ShareMem();
                Assert.Equal(0, mem.Open(MapName, 256));
                try
                {
                    // 8: the configuration tool hands over the network device
                    byte[] b = new byte[256];
                    b[0] = 8; b[1] = 1; b[2] = 2; b[3] = (byte)'l'; b[4] = (byte)'o';
                    Assert.Equal(0, mem.Write(b, 0, 5));
                    Call(f, "CheckTxcStatus");
                    object cfg = Field(f, "lspcfg");
                    Assert.Equal("lo", cfg.GetType().GetField("NetDevice").GetValue(cfg));
                    Assert.False((bool)Field(f, "TxcComm"));
                    Assert.Equal(0, mem.Read(ref b, 0, 2));
                    Assert.Equal(0, b[0]);

                    // 255: hub error; an empty block leaves the flag cleared
                    b[0] = 255;
                    mem.Write(b, 0, 1);
                    Call(f, "CheckTxcStatus");
                    Assert.True((bool)Field(f, "bHubErr"));
                    Call(f, "CheckTxcStatus");
                    Assert.False((bool)Field(f, "bHubErr"));
                }
                finally
                {
                    mem.Close();
                }
            }
        }

        [Fact]
        public void RecordedFramesAreEncodedByFfmpeg()
        {
            // ffmpeg.exe beside the exe: the launcher of Debian's ffmpeg built with the tool stand-ins
            Assert.True(File.Exists("/usr/bin/ffmpeg"), "apt-get install ffmpeg");
            PlaceTool("ffmpeg.exe", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ffmpeg.exe"));
            string dir = Path.Combine(Path.GetTempPath(), "p11rec" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(RunnerDir, "temp"));
            Directory.CreateDirectory(dir);
            try
            {
                for (int i = 1; i <= 3; i++)
                {
                    using (Bitmap bmp = new Bitmap(256, 128))
                    {
                        bmp.SetPixel(i, i, Color.Red);
                        bmp.Save(Path.Combine(RunnerDir, "temp", string.Format("lsprec{0:d5}.png", i)), System.Drawing.Imaging.ImageFormat.Png);
                    }
                }
                using (MainForm f = new MainForm())
                {
                    object cfg = Field(f, "lspcfg");
                    cfg.GetType().GetField("VRPath").SetValue(cfg, dir);
                    cfg.GetType().GetField("VRFileName").SetValue(cfg, "show.avi");
                    f.GetType().GetField("_led", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f, new LEDWindow());
                    Assert.True(f.EncodeVidFile());
                }
                Assert.True(new FileInfo(Path.Combine(dir, "show.mp4")).Length > 0);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RecordTimerSavesFramesNumberedForTheEncoder()
        {
            Directory.CreateDirectory(Path.Combine(RunnerDir, "temp"));
            using (MainForm f = new MainForm())
            using (Multimedia.Timer timer = new Multimedia.Timer())
            {
                // what tsbVRRec_Click sets up for video recording, without starting the timer
                BindingFlags bf = BindingFlags.Instance | BindingFlags.NonPublic;
                LEDWindow led = new LEDWindow();
                led.CreatePlayer(f);
                GDIDC dc = new GDIDC();
                dc.CreateBitmap(led.Width, led.Height);
                f.GetType().GetField("_led", bf).SetValue(f, led);
                f.GetType().GetField("recGdiDc", bf).SetValue(f, dc);
                f.GetType().GetField("recBmp", bf).SetValue(f, new Bitmap(led.Width, led.Height));
                f.GetType().GetField("tmrRecord", bf).SetValue(f, timer);
                MainForm.bRecing = true;
                try
                {
                    Call(f, "tmrRecord_Tick", f, EventArgs.Empty);
                    Call(f, "tmrRecord_Tick", f, EventArgs.Empty);
                }
                finally
                {
                    MainForm.bRecing = false;
                    timer.Stop();
                }
                Assert.Equal(2L, Field(f, "lFrameNum"));
                // the names the encoder's "temp\lsprec%05d.png" reads
                Assert.Equal(new[] { "lsprec00001.png", "lsprec00002.png" },
                    Directory.GetFiles(Path.Combine(RunnerDir, "temp")).Select(Path.GetFileName).OrderBy(n => n));

                // stopping a network hub recording that the hub does not confirm gives up after the start's 25 s
                MainForm.lspcfg.HubRecEnabled = MainForm.lspcfg.EnableNetSend = true;
                FieldInfo confirmed = f.GetType().GetField("bHubRecEn", bf);
                ShareMem hub = new ShareMem();
                hub.Open(MapName, 256);
                hub.Write(new byte[256], 0, 256);   // no answer waits in the tool's shared memory
                Stopwatch sw = Stopwatch.StartNew();
                using (new System.Threading.Timer(o => confirmed.SetValue(f, true), null, 60000, -1))
                    try { Call(f, "tsbVRStop_Click", f, EventArgs.Empty); }
                    finally { MainForm.lspcfg.HubRecEnabled = MainForm.lspcfg.EnableNetSend = false; hub.Close(); }
                Assert.InRange(sw.ElapsedMilliseconds, 20000, 50000);
            }
        }

        [Fact]
        public void HubRecordingDialogSendsOneFramePerPictureBetweenRecsAndRece()
        {
            PlaceTool("Txc11.exe", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Txc11.exe"));
            File.Delete(ShareMem.MapFilePath(MapName));
            string dir = Servers.NewTempDir();
            Color[] colours = { Color.Red, Color.Blue };
            using (var cap = LibPcapLiveDeviceList.New().First(d => d.Name == "lo"))
            using (MainForm f = new MainForm())
            using (jcHubRecView view = new jcHubRecView { Width = 32, Height = 16 })
            using (jcHubRec dlg = new jcHubRec { frmView = view, mainform = f, RamSize = 16 })
            {
                cap.Open(new DeviceConfiguration { Mode = DeviceModes.None, ReadTimeout = 100, Immediate = true });
                cap.Filter = "ether proto 0x88b5";
                f.net.open("lo");
                try
                {
                    // as miHubRec_Click sets them up: the list is drawn at the view's size
                    dlg.myFile.Width = view.Width;
                    dlg.myFile.Height = view.Height;
                    view.myFile = dlg.myFile;
                    for (int i = 0; i < 2; i++)
                    {
                        string bmp = Path.Combine(dir, "p" + i + ".bmp");
                        using (Bitmap b = new Bitmap(32, 16))
                        {
                            using (Graphics g = Graphics.FromImage(b)) g.Clear(colours[i]);
                            b.Save(bmp, System.Drawing.Imaging.ImageFormat.Bmp);
                        }
                        dlg.myFile.Add(bmp);
                        // boxes in random order: the picture is whole only when every step was drawn
                        dlg.myFile.Items[i].EffectName = Effect.Effects.First(e => e.Value == typeof(RandEffectBox)).Key;
                    }
                    Assert.Equal(2, dlg.SendToHub());
                    string[] log = File.ReadAllLines(Path.Combine(RunnerDir, "Txc.log"));
                    Assert.Contains("Txc11 -recs 19 " + f.net.HubWidth + " " + f.net.HubHeight, log);
                    Assert.Contains("Txc11 -rece 2 3 " + f.net.HubWidth + " " + f.net.HubHeight, log);

                    // each picture, whole: a frame header holding its stay (5 s = 125 frames), the hub position, two tiles
                    List<byte[]> pk = Capture(cap, 8).Where(p => p[16] != 5 || p[18] == 125).ToList();
                    for (int i = 0; i < 2; i++)
                    {
                        Assert.Equal(new byte[] { 5, 0, 125, 0 }, pk[i * 4].Skip(16).Take(4));
                        Assert.Equal(new byte[] { 4, 1, 0 }, new[] { pk[i * 4 + 3][16], pk[i * 4 + 3][19], pk[i * 4 + 3][20] });
                        for (int k = 0; k < 512; k++)
                        {
                            Assert.Equal(new byte[] { colours[i].B, colours[i].G, colours[i].R }, pk[i * 4 + 2 + k / 256].Skip(21 + k % 256 * 4).Take(3));
                        }
                    }
                }
                finally
                {
                    f.net.close();
                    Directory.Delete(dir, true);
                }
            }
        }

        [Fact]
        public void HubRecordingDialogCountsVideoFramesAndTimeAgainstTheHubsCapacity()
        {
            string dir = Servers.NewTempDir();
            try
            {
                string clip = Path.Combine(dir, "clip.mp4"), jpg = Path.Combine(dir, "p.jpg");
                using (Process p = Process.Start("ffmpeg", "-v error -f lavfi -i color=c=red:s=32x16:d=2 -y \"" + clip + "\""))
                    Assert.True(p.WaitForExit(30000));
                using (Bitmap bmp = new Bitmap(32, 16)) bmp.Save(jpg, System.Drawing.Imaging.ImageFormat.Jpeg);
                using (jcHubRec dlg = new jcHubRec { nMaxFrames = 50 })
                {
                    dlg.myFile.Add(jpg);
                    dlg.myFile.Add(clip);
                    dlg.Show();
                    // one frame for the picture (5 s), 25 a second for the 2 s video: over the 50 the hub holds
                    Label info = (Label)Field(dlg, "lblInfo");
                    Assert.Equal("51 / 50    0:00:07", info.Text);
                    Assert.Equal(Color.Red, info.ForeColor);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void HubSettingsTheTxcToolWritesAfterStartAreSeenAndKept()
        {
            PlaceTool("Txc11.exe", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Txc11.exe"));
            string[] names = { "bright", "gamma", "red", "DeviceName" };
            RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\TXLED\\TXC");
            object[] old = names.Select(n => key.GetValue(n)).ToArray();
            key.Close();
            using (MainForm f = new MainForm())
            {
                try
                {
                    f.Show();                                   // start: the fans' menu state comes from the hub's key
                    f.TxSetLed("-bri 77", true);                // the colour dialog's commands, stored by the tool
                    f.net.GetTXHubData();
                    Assert.Equal(77, f.net.txBright);
                    Call(f, "SetLedWindowsVsReg");              // LED windows after the tool's screen list
                    f.TxSetLed("-gamma 38", true);
                    f.net.GetTXHubData();
                    Assert.Equal(38, f.net.txGamma);

                    // settings OK with network send on a device: its name goes into the hub's key
                    MainForm.lspcfg.EnableNetSend = true;
                    MainForm.lspcfg.NetDevice = "lo";
                    Answer(DialogResult.OK);
                    Call(f, "软件设置ToolStripMenuItem_Click", f, EventArgs.Empty);
                    f.TxSetLed("-red 230", true);
                    f.net.GetTXHubData();
                    Assert.Equal(new byte[] { 77, 38, 230 }, new[] { f.net.txBright, f.net.txGamma, f.net.txRed });
                }
                finally
                {
                    f.net.close();
                    MainForm.lspcfg.EnableNetSend = false;
                    key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\TXLED\\TXC");
                    for (int i = 0; i < names.Length; i++)
                    {
                        if (old[i] == null) key.DeleteValue(names[i], false); else key.SetValue(names[i], old[i]);
                    }
                    key.Close();
                }
            }
        }

        [Fact]
        public void HiddenPlayersKeepSendingFrames()
        {
            using (var cap = LibPcapLiveDeviceList.New().First(d => d.Name == "lo"))
            using (MainForm f = new MainForm())
            {
                cap.Open(new DeviceConfiguration { Mode = DeviceModes.None, ReadTimeout = 100, Immediate = true });
                cap.Filter = "ether proto 0x88b5";
                try
                {
                    MainForm.lspcfg.EnableNetSend = true;
                    MainForm.lspcfg.NetDevice = "lo";
                    f.Show();                                   // network send opened on lo
                    Call(f, "btnPlayAll_Click", f, EventArgs.Empty);
                    ((ToolStripButton)Field(f, "btnDispalyPlayWnd")).PerformClick();
                    Assert.False(f.LEDs[0].GetPlayer().Visible);
                    // frames go out from the player's message loop: what is captured without it went out before
                    PacketCapture pc;
                    while (cap.GetNextPacket(out pc) == GetPacketStatus.PacketRead) { }
                    bool tile = false;
                    for (Stopwatch sw = Stopwatch.StartNew(); !tile && sw.ElapsedMilliseconds < 10000; )
                    {
                        Application.DoEvents();
                        tile = cap.GetNextPacket(out pc) == GetPacketStatus.PacketRead && pc.GetPacket().Data[16] == 4;
                    }
                    Assert.True(tile);                          // picture tiles still go out
                }
                finally
                {
                    f.net.close();
                    MainForm.lspcfg.EnableNetSend = MainForm.lspcfg.NoDisplayOnNetSend = false;
                }
            }
        }

        [Fact]
        public void LineTestPatternRunsOverThePlayerAndStops()
        {
            using (MainForm f = new MainForm())
            {
                f.Show();
                Call(f, "测试ToolStripMenuItem_Click", f, EventArgs.Empty);
                Button line = (Button)Field(f, "btnLineTest");
                string idle = line.Text;
                line.PerformClick();
                TxTest test = (TxTest)Field(f, "txtest");
                for (Stopwatch sw = Stopwatch.StartNew(); test.CurrentValue == 0 && sw.ElapsedMilliseconds < 3000; )
                {
                    Application.DoEvents();
                }
                // white lines 8 apart on black, first drawn at row and column 0, over the player's area
                PlayForm player = f.LEDs[0].GetPlayer();
                Assert.Equal(player.Bounds, test.TestForm.Bounds);
                Assert.Equal(Color.White.ToArgb(), test.tmpBmp.GetPixel(3, 8).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), test.tmpBmp.GetPixel(3, 4).ToArgb());
                line.PerformClick();
                Assert.False(test.Testing);
                Assert.Null(test.TestForm);
                Assert.Equal(idle, line.Text);
            }
        }

        [Fact]
        public void HubIsCheckedAgainWhenANetworkAdapterAppears()
        {
            RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\TXLED\\TXC");
            object oldW = key.GetValue("hubw00");
            key.Close();
            using (MainForm f = new MainForm())
            {
                try
                {
                    MainForm.lspcfg.EnableNetSend = true;
                    MainForm.lspcfg.NetDevice = "lo";
                    key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\TXLED\\TXC");
                    key.SetValue("hubw00", "512");              // the configuration tool's new hub width
                    key.Close();
                    Process.Start("ip", "link add lsphub0 type veth peer name lsphub1").WaitForExit();
                    Process.Start("ip", "link set lsphub0 up").WaitForExit();
                    Process.Start("ip", "link set lsphub1 up").WaitForExit();
                    if (!Directory.Exists("/sys/class/net/lsphub0"))   // in a network namespace of its own, /sys shows its adapters once mounted there
                        Process.Start("mount", "-t sysfs sysfs /sys").WaitForExit();
                    Call(f, "NetworkChange_NetworkAddressChanged", f, EventArgs.Empty);
                    Assert.Equal(512, f.net.HubWidth);
                    Assert.True(f.net.Active);
                }
                finally
                {
                    Process.Start("ip", "link del lsphub0").WaitForExit();
                    f.net.close();
                    MainForm.lspcfg.EnableNetSend = false;
                    key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\TXLED\\TXC");
                    if (oldW == null) key.DeleteValue("hubw00", false); else key.SetValue("hubw00", oldW);
                    key.Close();
                }
            }
        }
    }
}
