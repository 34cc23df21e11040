using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using CallaFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 004's start and close (issue 6) through the player's own MainForm: first run without config files,
    /// MainForm_Load builds one screen window, closing writes leds.cfg and lspcfg.cfg beside the program.
    /// </summary>
    public class PlayerStartTests : IDisposable
    {
        // MainForm names its files as ApplicationBase + name; the test runner's ApplicationBase has no
        // trailing separator, so they land beside the test folder with its name as prefix.
        readonly string baseDir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();
        readonly string dataDir = Application.StartupPath + "\\data";
        readonly bool hadData;

        public PlayerStartTests()
        {
            hadData = Directory.Exists(dataDir);
            foreach (string f in new[] { "leds.cfg", "lspcfg.cfg", "Timming.cfg" })
            {
                string p = baseDir + f;
                saved[p] = File.Exists(p) ? File.ReadAllBytes(p) : null;
                File.Delete(p);
            }
        }

        public void Dispose()
        {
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

        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        [Fact]
        public void Start_FirstRunOpensOneScreen_CloseWritesLedsAndSettings()
        {
            MainForm mf = new MainForm();
            try
            {
                mf.Show();                                  // MainForm_Load
                Application.DoEvents();
                Assert.Single(mf.LEDs);
                Assert.Equal(1, Get<TabControl>(mf, "LEDTab").TabPages.Count);
                foreach (ToolStripItem it in Get<MenuStrip>(mf, "MainMenu").Items)
                    Assert.False(string.IsNullOrEmpty(it.Text), it.Name);
                mf.Close();                                 // FormClosing -> CloseAll
                for (int i = 0; i < 50 && mf.Visible; i++)
                    Application.DoEvents();
            }
            finally
            {
                mf.Dispose();
            }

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
    }
}
