using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using LspRCServer;
using NetManager;
using Xunit;

namespace Tests
{
    /// <summary>
    /// LspRCServer's jobs through its own MainForm. The form keeps its files under Application.StartupPath
    /// (the test runner's folder): each test starts without them and removes them at the end.
    /// </summary>
    public class LspRCServerTests : IDisposable
    {
        static readonly string Start = Application.StartupPath + "/";
        readonly string owner = "r" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public LspRCServerTests() { Dispose(); }

        public void Dispose()
        {
            File.Delete(Start + "servernet.cfg");
            File.Delete(Start + "remoteleds.cfg");
            if (Directory.Exists(Start + "data/root"))
                Directory.Delete(Start + "data/root", true);
        }

        // ---------- helpers ----------

        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static void Call(object o, string method, params object[] args)
        {
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        static void Click(object o, string handler) { Call(o, handler, null, EventArgs.Empty); }

        /// <summary>Runs the form's message loop until done() holds (at most 10 s).</summary>
        static void Pump(Func<bool> done)
        {
            bool ok = false;
            for (int i = 0; i < 200 && !(ok = done()); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(ok);
        }

        /// <summary>The next modal dialog (input box, settings, message box) gets fill(dialog) and then OK.</summary>
        static void Answer(Action<Form> fill)
        {
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += delegate
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible);
                if (f == null) return;
                t.Dispose();
                fill(f);
                f.DialogResult = DialogResult.OK;
            };
            t.Start();
        }

        MainForm Open(int mode, int serverPort = 0)
        {
            return Open(owner, mode, serverPort);
        }

        /// <summary>Starts the server's form with its settings file written for the test servers.</summary>
        internal static MainForm Open(string owner, int mode, int serverPort)
        {
            MyNetConfig c = new MyNetConfig();
            c.ServerMode = mode;
            c.ServerPort = (ushort)serverPort;
            c.LedOwner = owner;
            c.FtpPort = Servers.FtpPort;
            c.FtpUser = Servers.User;
            c.FtpPwd = Servers.Password;
            c.FtpEncoding = "UTF-8";
            using (FileStream fs = File.Create(Start + "servernet.cfg"))
                new XmlSerializer(typeof(MyNetConfig)).Serialize(fs, c);
            MainForm form = new MainForm();
            form.Show();    // MainForm_Load
            return form;
        }

        /// <summary>Imports a programme of one page with a background image, as the import button does.</summary>
        string Import(MainForm form)
        {
            string src = Servers.NewTempDir();
            File.WriteAllBytes(Path.Combine(src, "bg.png"), Enumerable.Range(0, 150000).Select(i => (byte)i).ToArray());
            string lsp = Path.Combine(src, owner + "prog.lsp");
            File.WriteAllText(lsp, "<LED><GlobalPage /><Pages><Page Name=\"p1\"><BgImage>" + src + "/bg.png</BgImage></Page></Pages></LED>");
            Processor.LoadLSP(lsp, true);
            Call(form, "RefreshLSPList");
            Get<ListBox>(form, "LSPList").SelectedItem = Path.GetFileName(lsp);
            return Path.GetFileName(lsp);
        }

        static TreeNode Add(TreeNode parent, string text, int image)
        {
            TreeNode n = parent.Nodes.Add(text);
            n.ImageIndex = n.SelectedImageIndex = image;
            return n;
        }

        // ---------- start, settings, tree (FTP mode) ----------

        [Fact]
        public void SettingsAndTreeAreSavedOnCloseAndLoadedAtStart()
        {
            MainForm form = Open(1);
            TreeView tv = Get<TreeView>(form, "tvLEDList");
            TreeNode root = tv.Nodes[0];
            Answer(f => { ((frmNetCfg)f).nudBreakTime.Value = 7; Click(f, "btnOK_Click"); });
            Click(form, "btnConfig_Click");
            Assert.Equal(7, form.netcfg.BreakLinkTime);

            tv.SelectedNode = root;
            Answer(f => ((frmInput)f).edtValue.Text = " G1 ");
            Click(form, "btnAddGrp_Click");
            TreeNode g1 = root.Nodes[0];
            tv.SelectedNode = g1;
            Answer(f => ((frmInput)f).edtValue.Text = "P1");
            Click(form, "btnAddLed_Click");
            tv.SelectedNode = g1.Nodes[0];      // a player selected: the next player goes into its group
            Answer(f => ((frmInput)f).edtValue.Text = "P2");
            Click(form, "btnAddLed_Click");
            Answer(f => ((frmInput)f).edtValue.Text = "P3");
            Click(form, "btnAddLed_Click");
            Assert.Equal(new[] { "P1", "P2", "P3" }, g1.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { 4, 3 }, new[] { g1.ImageIndex, g1.Nodes[0].ImageIndex });

            g1.Checked = true;                  // cascades down
            Assert.True(g1.Nodes.Cast<TreeNode>().All(n => n.Checked));
            g1.Nodes[1].Checked = false;        // a mixed group is unchecked
            Assert.False(g1.Checked);
            Assert.True(g1.Nodes[0].Checked);
            tv.SelectedNode = g1.Nodes[2];
            Click(form, "btnDelNode_Click");
            form.Close();

            form = Open(1);
            try
            {
                // Open rewrote servernet.cfg; what the form saved is checked through the tree and the mode
                g1 = Get<TreeView>(form, "tvLEDList").Nodes[0].Nodes[0];
                Assert.Equal("G1", g1.Text);
                Assert.Equal(new[] { "P1", "P2" }, g1.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { true, false, false }, new[] { g1.Nodes[0].Checked, g1.Nodes[1].Checked, g1.Checked });
                Assert.Equal(new[] { 4, 3 }, new[] { g1.ImageIndex, g1.Nodes[1].SelectedImageIndex });
                Assert.True(Get<RadioButton>(form, "rbtnFtp").Checked);
            }
            finally { form.Close(); }
        }

        // ---------- FTP relay mode ----------

        [Fact]
        public void FtpModeSendsToCheckedTargetsAndColoursTreeFromStatusFiles()
        {
            MainForm form = Open(1);
            try
            {
                string name = Import(form);
                TreeNode root = Get<TreeView>(form, "tvLEDList").Nodes[0];
                TreeNode g1 = Add(root, "G1", 4), g2 = Add(root, "G2", 4);
                TreeNode p1 = Add(g1, "P1", 3), p2 = Add(g1, "P2", 3), p3 = Add(g1, "P3", 3);
                Add(g2, "Q1", 3);
                p1.Checked = true;
                g2.Checked = true;
                Click(form, "btnSendFtp_Click");
                string ftp = Servers.FtpRoot + "/";
                Assert.Equal(File.ReadAllText(Start + "data/root/" + name), File.ReadAllText(ftp + owner + "_G1_P1.lsp"));
                Assert.True(File.Exists(ftp + owner + "_G2_ALL.lsp"));
                Assert.False(File.Exists(ftp + owner + "_G1_P2.lsp"));
                Assert.Equal(150000, new FileInfo(ftp + "Image/" + owner + "_bg.png").Length);

                // status files on the server: P1 fresh, P2 older than BreakLinkTime (10 minutes), P3 none
                string status = ftp + "Status/" + owner + "_G1_";
                Directory.CreateDirectory(ftp + "Status");
                File.WriteAllText(status + "P1_Status.txt", "P1 is playing");
                File.WriteAllText(status + "P2_Status.txt", "P2 was playing");
                File.SetLastWriteTimeUtc(status + "P2_Status.txt", DateTime.UtcNow.AddMinutes(-30));
                Click(form, "PingTimer_Tick");      // first fetch: all status files of the owner
                Assert.Equal(new[] { 1, 2, 2 }, new[] { p1.ImageIndex, p2.ImageIndex, p3.ImageIndex });
                Assert.Equal(new[] { Color.Lime, Color.Red, Color.Red }, new[] { p1.ForeColor, p2.ForeColor, p3.ForeColor });
                Get<TreeView>(form, "tvLEDList").SelectedNode = p1;
                Assert.Equal("P1 is playing", Get<TextBox>(form, "txtInfo").Text);

                // later fetches: the listed players' files that are newer, or new
                File.WriteAllText(status + "P2_Status.txt", "P2 is back");
                File.WriteAllText(status + "P3_Status.txt", "P3 was playing");
                File.SetLastWriteTimeUtc(status + "P3_Status.txt", DateTime.UtcNow.AddMinutes(-30));
                Click(form, "PingTimer_Tick");
                Assert.Equal(new[] { 1, 1, 2 }, new[] { p1.ImageIndex, p2.ImageIndex, p3.ImageIndex });
                Get<TreeView>(form, "tvLEDList").SelectedNode = p2;
                Assert.Equal("P2 is back", Get<TextBox>(form, "txtInfo").Text);
                foreach (string f in Directory.GetFiles(ftp + "Status", owner + "_*"))
                    File.Delete(f);
            }
            finally { form.Close(); }
        }

        // ---------- live mode ----------

        [Fact]
        public void LiveModeAcceptsPlayerPollsItAndSendsProgrammes()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            MainForm form = Open(0, port);
            AppDomain domain = AppDomain.CreateDomain("player", null, AppDomain.CurrentDomain.SetupInformation);
            Player player = (Player)domain.CreateInstanceAndUnwrap(typeof(Player).Assembly.FullName, typeof(Player).FullName);
            try
            {
                // the 1 s poll is run by hand: a poll that meets a starting send would mix up their frames
                System.Windows.Forms.Timer ping = Get<System.Windows.Forms.Timer>(form, "PingTimer");
                Action tick = () => { Click(form, "PingTimer_Tick"); ping.Enabled = false; };
                ping.Enabled = false;
                string name = Import(form), proot = Servers.NewTempDir() + "/";
                TreeView list = Get<TreeView>(form, "LEDList");
                Pump(() => player.Start(proot, port, "g1led1"));
                Pump(() => list.Nodes.Count == 1);
                TreeNode node = list.Nodes[0];
                tick();
                Assert.Equal("g1led1[] - 正在播放", node.Text);
                Assert.Contains("(1 台计算机已连接)", Get<ToolStripStatusLabel>(form, "lblStatus2").Text);

                list.SelectedNode = node;
                Assert.Equal(new[] { false, true, true }, new[] { "btnPlay", "btnPause", "btnStop" }.Select(n => Get<Button>(form, n).Enabled));
                Click(form, "Play_Click");
                Click(form, "Pause_Click");
                Click(form, "Stop_Click");
                Pump(() => player.Log().Length == 3);
                Assert.Equal(new[] { "play|0", "pause", "stop" }, player.Log());

                // drag the programme onto the player
                Rectangle b = node.Bounds;
                Point at = list.PointToScreen(new Point(b.X + b.Width / 2, b.Y + b.Height / 2));
                Call(form, "LEDList_DragDrop", list, new DragEventArgs(new DataObject(DataFormats.Text, name), 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.Copy));
                Pump(() => player.Log().Contains("play|" + name));
                Assert.Equal(File.ReadAllBytes(Start + "data/root/Image/" + owner + "_bg.png"), File.ReadAllBytes(proot + "Image/" + owner + "_bg.png"));
                Assert.Equal(File.ReadAllText(Start + "data/root/" + name), File.ReadAllText(proot + name));

                // check all, send, "发送完成。" once the checked player is done
                Click(form, "button1_Click");
                Assert.True(node.Checked);
                bool done = false;
                Answer(f => done = true);
                Click(form, "btnSend_Click");
                Pump(() => done);
                Assert.Equal(2, player.Log().Count(s => s == "play|" + name));
                Processor p = ((LED)node.Tag).GetProcessor();
                Assert.Equal(p.uSumSendBytes, p.uSendedBytes);     // the media were there: only the programme went
                Assert.Equal((ulong)new FileInfo(proot + name).Length, p.uSendedBytes);
                Click(form, "button2_Click");
                Assert.False(node.Checked);

                player.Stop();      // a player that does not answer is shown as disconnected
                Pump(() => { tick(); return node.Text.EndsWith("已断开连接"); });
                Assert.Equal("g1led1[" + name + "] - 已断开连接", node.Text);
                Assert.Contains("(0 台计算机已连接)", Get<ToolStripStatusLabel>(form, "lblStatus2").Text);
            }
            finally
            {
                form.Close();
                player.Stop();
                AppDomain.Unload(domain);
            }
        }
    }
}
