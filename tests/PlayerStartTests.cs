using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using CallaFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What the player's tests share: each starts from a first run (no leds.cfg, lspcfg.cfg, Timming.cfg beside the
    /// program; the ones there before come back afterwards), opens the real MainForm, presses its handlers and answers
    /// its dialogs as a user would.
    /// </summary>
    public abstract class PlayerTest : IDisposable
    {
        // MainForm names its files as ApplicationBase + name; the test runner's ApplicationBase has no
        // trailing separator, so they land beside the test folder with its name as prefix.
        protected readonly string baseDir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();
        readonly string dataDir = Application.StartupPath + "\\data";
        readonly bool hadData;
        readonly List<MainForm> forms = new List<MainForm>();

        protected PlayerTest()
        {
            hadData = Directory.Exists(dataDir);
            MainForm.lspcfg = null;                     // the settings of an earlier test's player
            foreach (string f in new[] { "leds.cfg", "lspcfg.cfg", "Timming.cfg" })
            {
                string p = baseDir + f;
                saved[p] = File.Exists(p) ? File.ReadAllBytes(p) : null;
                File.Delete(p);
            }
        }

        public virtual void Dispose()
        {
            foreach (MainForm mf in forms)
            {
                if (!mf.IsDisposed)
                {
                    MainForm.lspcfg.NoSaveNotify = true;    // a test's unsaved programme: no prompt on the way out
                    mf.Close();
                    mf.Dispose();
                }
            }
            Servers.ClosePlayers();
            foreach (KeyValuePair<string, byte[]> kv in saved)
            {
                if (kv.Value == null)
                    File.Delete(kv.Key);
                else
                    File.WriteAllBytes(kv.Key, kv.Value);
            }
            if (!hadData && Directory.Exists(dataDir) && Directory.GetFileSystemEntries(dataDir).Length == 0)
                Directory.Delete(dataDir);
        }

        /// <summary>The player's main window, shown (MainForm_Load).</summary>
        protected MainForm Open()
        {
            MainForm mf = new MainForm();
            forms.Add(mf);
            mf.Show();
            Application.DoEvents();
            return mf;
        }

        protected static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>Calls a handler of the form as its button or menu (the sender, where the handler reads it) does.</summary>
        protected static void Click(object o, string handler, object sender = null)
        {
            o.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { sender, EventArgs.Empty });
        }

        /// <summary>
        /// The next modal dialogs get these answers in turn: a DialogResult is the button pressed in a message box; a
        /// path (several in quotes) is typed into a file dialog's name box before its Open/Save button is pressed.
        /// </summary>
        internal static void Answer(params object[] answers)
        {
            // Mono's file dialog opens in the folder it remembers unless the program names one, and makes thumbnails of
            // the pictures listed there on a thread that holds a lock while it waits on the dialog's thread; Open stops
            // that thread under the same lock, so an answer given meanwhile deadlocks. The dialogs start in an empty
            // folder, as after a user's last visit to one without pictures.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue", new[] { typeof(string), typeof(string), typeof(object) })
                .Invoke(null, new object[] { "FileDialog", "LastFolder", Servers.NewTempDir() });
            Queue<object> left = new Queue<object>(answers);
            List<Form> done = new List<Form>();
            Timer t = new Timer { Interval = 50 };
            t.Tick += delegate
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible && !done.Contains(x));
                if (f == null) return;
                done.Add(f);
                object a = left.Dequeue();
                if (left.Count == 0) t.Dispose();
                if (a is DialogResult)
                {
                    f.DialogResult = (DialogResult)a;
                    return;
                }
                All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = (string)a;
                All(f).OfType<Button>().First(b => b.Visible && b.Text != "Cancel" && b.Text != "Help").PerformClick();
            };
            t.Start();
        }

        static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in All(x))
                    yield return y;
            }
        }
    }

    /// <summary>
    /// 004's main window through the player's own MainForm: first run without config files, MainForm_Load builds one
    /// screen window, closing writes leds.cfg and lspcfg.cfg beside the program, and the next start uses them.
    /// </summary>
    public class PlayerStartTests : PlayerTest
    {
        [Fact]
        public void Start_FirstRunOpensOneScreen_CloseWritesLedsAndSettings()
        {
            MainForm mf = Open();
            Assert.Single(mf.LEDs);
            Assert.Equal(1, Get<TabControl>(mf, "LEDTab").TabPages.Count);
            foreach (ToolStripItem it in Get<MenuStrip>(mf, "MainMenu").Items)
                Assert.False(string.IsNullOrEmpty(it.Text), it.Name);
            mf.Close();                                 // FormClosing -> CloseAll
            for (int i = 0; i < 50 && mf.Visible; i++)
                Application.DoEvents();

            List<LEDWindow> leds;
            using (FileStream fs = File.OpenRead(baseDir + "leds.cfg"))
                leds = (List<LEDWindow>)new XmlSerializer(typeof(List<LEDWindow>)).Deserialize(fs);
            Assert.Single(leds);
            Assert.Equal("LED1", leds[0].Name);
            lspcfgfile cfg;
            using (FileStream fs = File.OpenRead(baseDir + "lspcfg.cfg"))
                cfg = (lspcfgfile)new XmlSerializer(typeof(lspcfgfile)).Deserialize(fs);
            Assert.Single(cfg.PlayFileName);                // one programme entry per screen
            Assert.Equal(mf.Left, cfg.left);
        }

        // The main window opens where it was when the player last closed.
        [Fact]
        public void MainWindowOpensAtItsSavedPosition()
        {
            MainForm mf = Open();
            mf.Location = new Point(490, 250);
            mf.Close();
            Assert.Equal(new Point(490, 250), Open().Location);
        }

        // A screen's player window shows the whole programme: its picture is as large as the screen.
        [Fact]
        public void PlayerWindowShowsTheWholeScreen()
        {
            LEDWindow led = Open().LEDs[0];
            Application.DoEvents();
            Assert.Equal(new Size(led.Width, led.Height), led.GetPlayer().ClientSize);
        }

        // The edit button folds the main window to its toolbar and opens it again.
        [Fact]
        public void EditButtonFoldsAndUnfoldsMainWindow()
        {
            MainForm mf = Open();
            ToolStripButton edit = Get<ToolStripButton>(mf, "btnEditPrg");
            edit.PerformClick();
            Assert.Equal(new Size(328, 77), mf.Size);
            edit.PerformClick();
            Assert.Equal(new Size(505, 402), mf.Size);
        }

        // Play on the second monitor: a playing screen's window moves off the primary monitor, and back on stop.
        [Fact]
        public void BackPlayMovesPlayingWindowToSecondMonitor()
        {
            Assert.True(Screen.AllScreens.Length > 1, "the tests' X server has two monitors");
            MainForm mf = Open();
            Click(mf, "NormalPageClick");
            PlayForm player = mf.LEDs[0].GetPlayer();
            int left = player.Left;
            Get<ToolStripButton>(mf, "btnBackDisplay").PerformClick();
            Click(mf, "PlayMenu_Click");
            Assert.Equal(left + Screen.PrimaryScreen.WorkingArea.Width, player.Left);
            Click(mf, "StopMenu_Click");
            Assert.Equal(left, player.Left);
        }
    }
}
