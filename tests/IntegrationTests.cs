using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using FtpGuarder;
using LspRCServer;
using NetManager;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The player's own MainForm in an AppDomain of its own (Processor.root is static, and the server's
    /// root is another folder): its remote-control settings, StartConnet, and its message loop.
    /// </summary>
    public class PlayerApp : MarshalByRefObject
    {
        CallaFen.MainForm form;

        object Field(string name)
        {
            return typeof(CallaFen.MainForm).GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        public void Start(int port)
        {
            form = new CallaFen.MainForm();
            form.Show();    // MainForm_Load
            CallaFen.lspcfgfile c = (CallaFen.lspcfgfile)Field("lspcfg");
            c.ServerIP = "127.0.0.1";
            c.ServerPort = port.ToString();
            c.LedGroup = "g";
            c.LedName = "1";
            c.NoSaveNotify = true;
            typeof(CallaFen.MainForm).GetMethod("StartConnet", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
        }

        /// <summary>Runs the player's messages (the network handlers BeginInvoke onto its thread).</summary>
        public void Pump() { Application.DoEvents(); }

        public bool Playing() { CallaFen.LEDWindow w = (CallaFen.LEDWindow)Field("_led"); return w.Playing && !w.Pauseing; }

        public string Title() { return form.Text; }

        public void Close() { form.Close(); }
    }

    /// <summary>
    /// The three programs together (issue 14): LspRCServer's MainForm with LSPPro6's MainForm over TCP, and
    /// with FtpGuarder's form through the FTP server. Files the forms keep beside the test runner are
    /// saved first and put back at the end.
    /// </summary>
    public class IntegrationTests : IDisposable
    {
        static readonly string Start = Application.StartupPath + "/";
        static readonly string Base = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        readonly string owner = "i" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();

        public IntegrationTests()
        {
            foreach (string f in new[] { Base + "leds.cfg", Base + "lspcfg.cfg", Base + "Timming.cfg", Start + "servernet.cfg", Start + "remoteleds.cfg" })
            {
                saved[f] = File.Exists(f) ? File.ReadAllBytes(f) : null;
                File.Delete(f);
            }
        }

        public void Dispose()
        {
            foreach (KeyValuePair<string, byte[]> kv in saved)
            {
                if (kv.Value == null) File.Delete(kv.Key);
                else File.WriteAllBytes(kv.Key, kv.Value);
            }
            if (Directory.Exists(Start + "data/root"))
                Directory.Delete(Start + "data/root", true);
            if (Directory.Exists(Start + "data"))
                foreach (string f in Directory.GetFiles(Start + "data", owner + "*", SearchOption.AllDirectories))
                    File.Delete(f);
            foreach (string f in Directory.GetFiles(Servers.FtpRoot, owner + "_*", SearchOption.AllDirectories))
                File.Delete(f);
        }

        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        static void Click(object o, string handler) { Call(o, handler, null, EventArgs.Empty); }

        /// <summary>Runs the message loops until done() holds (at most 10 s).</summary>
        static void Pump(Func<bool> done, PlayerApp player = null)
        {
            bool ok = false;
            for (int i = 0; i < 200 && !(ok = done()); i++)
            {
                Application.DoEvents();
                if (player != null) player.Pump();
                Thread.Sleep(50);
            }
            Assert.True(ok);
        }

        MainForm OpenServer(int mode, int port = 0)
        {
            return LspRCServerTests.Open(owner, mode, port);
        }

        /// <summary>Imports a programme of one red page with a background sound, as the import button does.</summary>
        string Import(MainForm form)
        {
            string src = Servers.NewTempDir();
            File.WriteAllBytes(Path.Combine(src, "tone.wav"), Enumerable.Range(0, 120000).Select(i => (byte)i).ToArray());
            string lsp = Path.Combine(src, owner + "show.lsp");
            File.WriteAllText(lsp, "<LED><GlobalPage Name=\"G\" /><Pages><Page Name=\"p1\" BgColor=\"#C00000\"><BgImage /><BgSounds><string>" +
                src + "/tone.wav</string></BgSounds><Items /></Page></Pages></LED>");
            Processor.LoadLSP(lsp, true);
            Call(form, "RefreshLSPList");
            Get<ListBox>(form, "LSPList").SelectedItem = Path.GetFileName(lsp);
            return Path.GetFileName(lsp);
        }

        // Job 1: the player's MainForm connects to the server's Listener, is listed with its state, gets a
        // programme with its media into data\ and plays it; pause and stop from the server act on it.
        [Fact]
        public void LivePlayerConnectsGetsProgrammePlaysAndObeysServer()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            MainForm server = OpenServer(0, port);
            AppDomain domain = AppDomain.CreateDomain("player", null, AppDomain.CurrentDomain.SetupInformation);
            PlayerApp player = (PlayerApp)domain.CreateInstanceAndUnwrap(typeof(PlayerApp).Assembly.FullName, typeof(PlayerApp).FullName);
            try
            {
                System.Windows.Forms.Timer ping = Get<System.Windows.Forms.Timer>(server, "PingTimer");
                ping.Enabled = false;       // polled by hand: a poll meeting a starting send would mix their frames
                Func<string> poll = () => { Click(server, "PingTimer_Tick"); ping.Enabled = false; return list(server).Nodes[0].Text; };
                string name = Import(server);
                player.Start(port);
                Pump(() => list(server).Nodes.Count == 1, player);
                Assert.Equal("g1[] - 停止播放", poll());

                TreeNode node = list(server).Nodes[0];
                node.Checked = true;
                System.Windows.Forms.Timer ok = new System.Windows.Forms.Timer { Interval = 50 };
                bool sent = false;
                ok.Tick += delegate     // "发送完成。" comes as a message box
                {
                    Form box = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                    if (box != null) { ok.Dispose(); sent = true; box.DialogResult = DialogResult.OK; }
                };
                ok.Start();
                Click(server, "btnSend_Click");
                Pump(() => sent, player);
                Pump(() => player.Playing(), player);
                Assert.Equal(File.ReadAllBytes(Start + "data/root/Sound/" + owner + "_tone.wav"), File.ReadAllBytes(Start + "data/Sound/" + owner + "_tone.wav"));
                Assert.EndsWith(name, player.Title());
                Assert.Equal("g1[" + name + "] - 正在播放", poll());

                list(server).SelectedNode = node;
                Click(server, "Pause_Click");
                Pump(() => !player.Playing(), player);
                Assert.Equal("g1[" + name + "] - 暂停", poll());
                Click(server, "Play_Click");
                Pump(() => player.Playing(), player);
                Click(server, "Stop_Click");
                Pump(() => poll().EndsWith("停止播放"), player);
            }
            finally
            {
                server.Close();
                player.Close();
                AppDomain.Unload(domain);
            }
        }

        static TreeView list(MainForm f) { return Get<TreeView>(f, "LEDList"); }

        // Job 2: the server sends a programme by FTP to a player in its tree; the player's FtpGuarder fetches
        // it with its media and restarts the player with it; the guarder's status file turns the player green.
        [Fact]
        public void FtpProgrammeReachesGuarderAndItsStatusColoursServerTree()
        {
            MainForm server = OpenServer(1);
            try
            {
                string name = Import(server);
                TreeNode root = Get<TreeView>(server, "tvLEDList").Nodes[0];
                TreeNode g = root.Nodes.Add("G"), p = g.Nodes.Add("P");
                p.Checked = true;
                Click(server, "btnSendFtp_Click");

                using (frmFtpGMain guarder = new frmFtpGMain())
                {
                    FGCfg c = guarder.config = new FGCfg();
                    c.FtpPort = Servers.FtpPort.ToString();
                    c.FtpUsr = Servers.User;
                    c.FtpPsw = Servers.Password;
                    c.ftpEncoding = "UTF-8";
                    c.grpName1 = owner;
                    c.grpName2 = "G";
                    c.LedName = "P";
                    c.LocalPath = Servers.NewTempDir() + "/";
                    c.LspPath = Servers.NewTempDir() + "/player.sh";
                    File.WriteAllText(c.LspPath, "#!/bin/sh\necho \"$@\" > \"$0.args\"\n");
                    Process.Start("chmod", "+x " + c.LspPath).WaitForExit();
                    // ReStartLspPro kills every process named LSPPro6 on the machine: go on only when none runs
                    Pump(() => Process.GetProcessesByName("LSPPro6").Length == 0);
                    Processor.SetRoot(c.LocalPath, false);
                    Assert.True((bool)Call(guarder, "CheckNewPrg"));
                    Pump(() => File.Exists(c.LspPath + ".args"));
                    Assert.Equal(c.LocalPath + owner + "_G_ALL.lsp", File.ReadAllText(c.LspPath + ".args").Trim());
                    Assert.Equal(File.ReadAllBytes(Start + "data/root/Sound/" + owner + "_tone.wav"), File.ReadAllBytes(c.LocalPath + "Sound/" + owner + "_tone.wav"));
                    Assert.True((bool)Call(guarder, "SendStatusToFtp"));
                }
                Processor.SetRoot(Application.StartupPath + "\\data\\root\\", false);
                Click(server, "PingTimer_Tick");
                Assert.Equal(1, p.ImageIndex);
            }
            finally { server.Close(); }
        }
    }
}
