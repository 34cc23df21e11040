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
        internal static void Answer(Action<Form> fill)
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

        /// <summary>Imports a programme of a page for each background image, as the import button does.</summary>
        string Import(MainForm form, string prog, params string[] images)
        {
            string src = Servers.NewTempDir(), pages = "";
            foreach (string image in images)
            {
                File.WriteAllBytes(Path.Combine(src, image), Enumerable.Range(0, 150000).Select(i => (byte)i).ToArray());
                pages += "<Page Name=\"" + image + "\"><BgImage>" + src + "/" + image + "</BgImage></Page>";
            }
            string lsp = Path.Combine(src, owner + prog + ".lsp");
            File.WriteAllText(lsp, "<LED><GlobalPage /><Pages>" + pages + "</Pages></LED>");
            Processor.LoadLSP(lsp, true);
            Call(form, "RefreshLSPList");
            Get<ListBox>(form, "LSPList").SelectedItem = Path.GetFileName(lsp);
            return Path.GetFileName(lsp);
        }

        // ---------- start, settings, tree (FTP mode) ----------

        [Fact]
        public void SettingsAndTreeAreSavedOnCloseAndLoadedAtStart()
        {
            MainForm form = Open(1);
            TreeView tv = Get<TreeView>(form, "tvLEDList");
            TreeNode root = tv.Nodes[0];
            Answer(f => { ((frmNetCfg)f).nudBreakTime.Value = 7; ((frmNetCfg)f).edtOwner.Text = owner + "b"; Click(f, "btnOK_Click"); });
            Click(form, "btnConfig_Click");
            Assert.Equal(7, form.netcfg.BreakLinkTime);
            Import(form, "prog", "bg.png");     // media are named after the new owner
            Assert.True(File.Exists(Start + "data/root/Image/" + owner + "b_bg.png"));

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

            root.Checked = true;                // cascades down through every level
            Assert.True(g1.Checked && g1.Nodes.Cast<TreeNode>().All(n => n.Checked));
            g1.Nodes[1].Checked = false;        // a mixed group is unchecked, and so is every node above it
            Assert.Equal(new[] { false, false, true }, new[] { root.Checked, g1.Checked, g1.Nodes[0].Checked });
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

        // ---------- programmes, status bar ----------

        // A deleted programme leaves the list and the disk with the media that no other programme uses.
        [Fact]
        public void DeletedProgrammeTakesMediaUsedByNoOtherWithIt()
        {
            MainForm form = Open(1);
            try
            {
                string kept = Import(form, "kept", "bg.png"), gone = Import(form, "gone", "bg.png", "own.png");
                Click(form, "btnDelFile_Click");
                Assert.False(File.Exists(Start + "data/root/" + gone));
                Assert.False(File.Exists(Start + "data/root/Image/" + owner + "_own.png"));
                Assert.True(File.Exists(Start + "data/root/Image/" + owner + "_bg.png"));
                Call(form, "RefreshLSPList");
                Assert.DoesNotContain(gone, Get<ListBox>(form, "LSPList").Items.Cast<string>());

                Get<ListBox>(form, "LSPList").SelectedItem = kept;
                Click(form, "btnDelFile_Click");
                Assert.False(File.Exists(Start + "data/root/Image/" + owner + "_bg.png"));
            }
            finally { form.Close(); }
        }

        // The status bar shows the mode and how long the server has run, the days only from one full day on.
        [Fact]
        public void StatusBarShowsModeAndUptime()
        {
            MainForm form = Open(1);
            try
            {
                form.GetType().GetField("timeRun", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, DateTime.Now - new TimeSpan(1, 2, 3, 4));
                Click(form, "InfoTimer_Tick");
                Assert.Matches("^中转模式  已运行: 1天2小时3分钟[45]秒$", Get<ToolStripStatusLabel>(form, "lblStatus1").Text);
            }
            finally { form.Close(); }
        }

        // The send progress bar, hidden in live mode, is back in FTP mode.
        [Fact]
        public void SwitchToFtpModeShowsSendProgressBar()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            MainForm form = Open(0, port);
            try
            {
                Assert.False(Get<ToolStripProgressBar>(form, "progressBar1").Visible);
                Get<RadioButton>(form, "rbtnFtp").Checked = true;
                Assert.True(Get<ToolStripProgressBar>(form, "progressBar1").Visible);
            }
            finally { form.Close(); }
        }
    }
}
