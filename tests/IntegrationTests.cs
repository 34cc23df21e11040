using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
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
    /// The three programs together: LspRCServer's MainForm with LSPPro6's MainForm over TCP, and with
    /// FtpGuarder's form through the FTP server. Files the forms keep beside the test runner are saved
    /// first and put back at the end.
    /// </summary>
    public class IntegrationTests : IDisposable
    {
        static readonly string Start = Application.StartupPath + "/";
        static readonly string Base = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        readonly string owner = "i" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();

        public IntegrationTests()
        {
            foreach (string f in new[] { Base + "leds.cfg", Base + "lspcfg.cfg", Base + "Timming.cfg", Base + "fg.cfg", Start + "servernet.cfg", Start + "remoteleds.cfg" })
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

        // The player's MainForm connects to the server's Listener and is listed with its state; a programme
        // dragged onto it arrives with its media in data\ and plays; a send to the checked players sends
        // only what the player lacks; pause, play and stop from the server act on it.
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
                Assert.Contains("(1 台计算机已连接)", Get<ToolStripStatusLabel>(server, "lblStatus2").Text);

                TreeNode node = list(server).Nodes[0];
                Rectangle b = node.Bounds;
                Point at = list(server).PointToScreen(new Point(b.X + b.Width / 2, b.Y + b.Height / 2));
                Call(server, "LEDList_DragDrop", list(server), new DragEventArgs(new DataObject(DataFormats.Text, name), 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.Copy));
                Pump(() => player.Playing(), player);
                Assert.Equal(File.ReadAllBytes(Start + "data/root/Sound/" + owner + "_tone.wav"), File.ReadAllBytes(Start + "data/Sound/" + owner + "_tone.wav"));
                Assert.EndsWith(name, player.Title());
                Assert.Equal("g1[" + name + "] - 正在播放", poll());

                Click(server, "button1_Click");     // check all
                bool sent = false;
                LspRCServerTests.Answer(f => sent = true);           // "发送完成。"
                Click(server, "btnSend_Click");
                Pump(() => sent, player);
                Processor p = ((LED)node.Tag).GetProcessor();
                Assert.Equal((ulong)new FileInfo(Start + "data/root/" + name).Length, p.uSendedBytes);     // the media were there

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

        // A programme made in the player as a user makes it (a page from the menu, a file window given two
        // images and a file of a type it doesn't play, File > Save) lists only the files the window took,
        // and the server imports it with its media.
        [Fact]
        public void ProgrammeMadeInPlayerIsImportedByServer()
        {
            string src = Servers.NewTempDir(), lsp = src + "/" + owner + "made.lsp";
            foreach (string f in new[] { "a.jpg", "b.jpg", "c.png" })
                using (Bitmap b = new Bitmap(16, 16))
                    b.Save(src + "/" + f, f.EndsWith("png") ? ImageFormat.Png : ImageFormat.Jpeg);
            CallaFen.MainForm player = new CallaFen.MainForm();
            try
            {
                player.Show();
                CallaFen.MainForm.lspcfg.NoSaveNotify = true;
                Click(player, "NormalPageClick");
                ToolStripItem fileWindow = Get<ContextMenuStrip>(player, "AddPlayMenu").Items.Cast<ToolStripItem>()
                    .First(i => player.PlayTypes[i.Text] == typeof(CallaFen.FileItem));
                Call(player, "AddItemClick", fileWindow, EventArgs.Empty);
                PlayerTest.Answer("\"" + src + "/a.jpg\" \"" + src + "/b.jpg\" \"" + src + "/c.png\"");
                Click(player, "AddButton_Click");
                Assert.Equal(new[] { "a.jpg", "b.jpg" }, Get<ListBox>(player, "FileList").Items.Cast<string>());
                PlayerTest.Answer(lsp);
                Click(player, "SaveMenu_Click");
            }
            finally
            {
                player.Close();
                Servers.ClosePlayers();
            }
            MainForm server = OpenServer(1);
            try
            {
                PlayerTest.Answer(lsp);
                Click(server, "Import_Click_1");
                Assert.Contains(Path.GetFileName(lsp), Get<ListBox>(server, "LSPList").Items.Cast<string>());
                Assert.Equal(File.ReadAllBytes(src + "/b.jpg"), File.ReadAllBytes(Start + "data/root/ImageFileItem/" + owner + "_b.jpg"));
            }
            finally { server.Close(); }
        }

        static TreeView list(MainForm f) { return Get<TreeView>(f, "LEDList"); }

        // The server sends a programme by FTP to the players ticked in its tree; FtpGuarder, set up in its
        // settings dialog, fetches the one meant for its player with the media into its LocalPath and
        // restarts the player with it; its status file turns that player green in the server's tree, and
        // a stale status file or none red.
        [Fact]
        public void FtpProgrammeReachesGuarderAndItsStatusColoursServerTree()
        {
            MainForm server = OpenServer(1);
            try
            {
                string name = Import(server), ftp = Servers.FtpRoot + "/";
                TreeView tv = Get<TreeView>(server, "tvLEDList");
                TreeNode g1 = tv.Nodes[0].Nodes.Add("G1"), g2 = tv.Nodes[0].Nodes.Add("G2");
                TreeNode p1 = g1.Nodes.Add("P1"), p2 = g1.Nodes.Add("P2"), q1 = g2.Nodes.Add("Q1");
                tv.Nodes[0].Checked = true;
                p2.Checked = false;                 // P1 alone in G1, all of G2
                Click(server, "btnSendFtp_Click");
                Assert.Equal(File.ReadAllText(Start + "data/root/" + name), File.ReadAllText(ftp + owner + "_G1_P1.lsp"));
                Assert.True(File.Exists(ftp + owner + "_G2_ALL.lsp"));
                Assert.False(File.Exists(ftp + owner + "_ALL.lsp") || File.Exists(ftp + owner + "_G1_P2.lsp"));

                using (frmFtpGMain guarder = new frmFtpGMain())
                {
                    string local = Servers.NewTempDir() + "/", player = Servers.NewTempDir() + "/player.sh";
                    File.WriteAllText(player, "#!/bin/sh\necho \"$@\" > \"$0.args\"\n");
                    Process.Start("chmod", "+x " + player).WaitForExit();
                    LspRCServerTests.Answer(f =>
                    {
                        string[] boxes = { "txtGrp1", "txtGrp2", "txtLed", "txtLocal", "txtLsp", "txtPort", "txtUsr", "txtPsw" };
                        string[] values = { owner, "G2", "Q1", local, player, Servers.FtpPort.ToString(), Servers.User, Servers.Password };
                        for (int i = 0; i < boxes.Length; i++)
                            Get<TextBox>(f, boxes[i]).Text = values[i];
                        Get<ComboBox>(f, "cbbEncoding").Text = "UTF-8";
                        Click(f, "btnOK_Click");
                    });
                    Click(guarder, "miConfig_Click");
                    // ReStartLspPro kills every process named LSPPro6 on the machine: go on only when none runs
                    Pump(() => Process.GetProcessesByName("LSPPro6").Length == 0);
                    Assert.True((bool)Call(guarder, "CheckNewPrg"));     // Q1 has none of its own: G2's
                    Pump(() => File.Exists(player + ".args") && File.ReadAllText(player + ".args").EndsWith("\n"));
                    Assert.Equal(local + owner + "_G2_ALL.lsp", File.ReadAllText(player + ".args").Trim());
                    Assert.Equal(File.ReadAllBytes(Start + "data/root/Sound/" + owner + "_tone.wav"), File.ReadAllBytes(local + "Sound/" + owner + "_tone.wav"));
                    Assert.True((bool)Call(guarder, "CheckNewPrg"));     // nothing newer: the player is left alone
                    Assert.Contains("没有更新的节目文件", (string)Get<ListBox>(guarder, "lstbMsg").Items.Cast<object>().Last());
                    Assert.True((bool)Call(guarder, "SendStatusToFtp"));
                    guarder.config.FtpPsw = "wrong";
                    Assert.False((bool)Call(guarder, "CheckNewPrg"));
                }
                // the two programs share Processor's statics only in this test process: the server's root again
                Processor.SetRoot(Application.StartupPath + "\\data\\root\\", false);
                File.WriteAllText(ftp + "Status/" + owner + "_G1_P2_Status.txt", "P2 was playing");
                File.SetLastWriteTimeUtc(ftp + "Status/" + owner + "_G1_P2_Status.txt", DateTime.UtcNow.AddMinutes(-30));
                Click(server, "PingTimer_Tick");
                Assert.Equal(new[] { 2, 2, 1 }, new[] { p1.ImageIndex, p2.ImageIndex, q1.ImageIndex });
                tv.SelectedNode = q1;
                Assert.Contains("成功下载了新节目文件", Get<TextBox>(server, "txtInfo").Text);
            }
            finally { server.Close(); }
        }
    }
}
