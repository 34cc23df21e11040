using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FtpGuarder;
using NetManager;
using Xunit;

namespace Tests
{
    public class FtpGuarderTests
    {
        static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        static T WaitFor<T>(Func<T> get) where T : class
        {
            for (int i = 0; i < 200 && get() == null; i++)
                Thread.Sleep(50);
            Assert.NotNull(get());
            return get();
        }

        /// <summary>
        /// A player stand-in in a new folder: records its arguments in "args" and leaves a process named
        /// LSPPro6 (a copy of sleep) running on its own, its id in "pid". Mono lists the processes it started
        /// itself under their full path, so only a process it did not start is found by GetProcessesByName;
        /// a shell in between waits for it, so that it goes away once killed.
        /// </summary>
        static string PlayerStandIn()
        {
            string dir = Servers.NewTempDir();
            string script = Path.Combine(dir, "player.sh");
            File.Copy("/bin/sleep", Path.Combine(dir, "LSPPro6"));
            File.WriteAllText(script, "#!/bin/bash\necho \"$@\" > \"$0.args\"\n" +
                "((exec -a LSPPro6 \"${0%/*}/LSPPro6\" 60) & echo $! > \"$0.pid\"; wait) 2>/dev/null &\n");
            Process.Start("chmod", "+x " + script + " " + Path.Combine(dir, "LSPPro6")).WaitForExit();
            return script;
        }

        /// <summary>Waits for the stand-in's process to run and returns its id.</summary>
        static string PlayerPid(string script)
        {
            string pid = WaitFor(() => File.Exists(script + ".pid") && File.ReadAllText(script + ".pid").EndsWith("\n") ? File.ReadAllText(script + ".pid").Trim() : null);
            WaitFor(() => Process.GetProcessesByName("LSPPro6").FirstOrDefault(p => p.Id.ToString() == pid));
            return pid;
        }

        /// <summary>Waits for the stand-in to have started and returns what it was given; ends its process.</summary>
        static string PlayerArgs(string script)
        {
            string pid = PlayerPid(script);
            Process.GetProcessById(int.Parse(pid)).Kill();
            WaitFor(() => Process.GetProcessesByName("LSPPro6").Any(p => p.Id.ToString() == pid) ? null : pid);
            string args = File.ReadAllText(script + ".args").Trim();
            File.Delete(script + ".pid");
            return args;
        }

        static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        // The settings dialog's values are saved in fg.cfg and are there at the next start.
        [Fact]
        public void SettingsDialogSavesFgCfgForTheNextStart()
        {
            string file = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "fg.cfg";     // as the form names it
            File.Delete(file);
            try
            {
                using (frmFtpGMain form = new frmFtpGMain())
                {
                    Call(form, "frmFtpGMain_Load", form, EventArgs.Empty);
                    Assert.Equal(form.config.LocalPath, Processor.root);    // no fg.cfg: the defaults apply
                    LspRCServerTests.Answer(f =>
                    {
                        Get<TextBox>(f, "txtLed").Text = "L9";
                        Get<TextBox>(f, "txtPort").Text = "2221";
                        Get<ComboBox>(f, "cbbUpd").SelectedIndex = 2;       // on some days of the week
                        for (int d = 1; d <= 5; d++)
                            Get<CheckBox[]>(f, "chkUpdWeek")[d].Checked = true;
                        Get<TextBox>(f, "txtUpdTime").Text = "9:05";
                        Call(f, "btnOK_Click", null, EventArgs.Empty);
                    });
                    Call(form, "miConfig_Click", null, EventArgs.Empty);
                }
                using (frmFtpGMain form = new frmFtpGMain())
                {
                    Call(form, "frmFtpGMain_Load", form, EventArgs.Empty);
                    Assert.Equal(new[] { "L9", "2221", "updDay|62|9:05:00" }, new[] { form.config.LedName, form.config.FtpPort, form.config.JhUpdate });
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The junk clean-up runs on its day of the week, once that day.
        [Fact]
        public void CleanUpRunsOnItsDayOnce()
        {
            using (frmFtpGMain form = new frmFtpGMain())
            {
                int today = (int)DateTime.Now.DayOfWeek;
                form.config = new FGCfg { bJhStatus = false, nJhUpdate = 0, nJhClear = 2, JhClear = "clrWeek|" + (today + 1) % 7 };
                Func<int> cleanups = () => Get<ListBox>(form, "lstbMsg").Items.Cast<string>().Count(m => m.Contains("清除垃圾文件成功"));
                Call(form, "timer1_Tick", null, EventArgs.Empty);
                Assert.Equal(0, cleanups());
                form.config.JhClear = "clrWeek|" + today;
                Call(form, "timer1_Tick", null, EventArgs.Empty);
                Assert.Equal(1, cleanups());
                Call(form, "timer1_Tick", null, EventArgs.Empty);
                Assert.Equal(1, cleanups());
            }
        }

        [Fact]
        public void UpdateAndCleanUpSchedulesFollowTheirRules()
        {
            using (frmFtpGMain form = new frmFtpGMain())
            {
                DateTime now = DateTime.Now;
                Func<string, bool> check = s => (bool)Call(form, "CheckUpdateTime", s);
                Set(form, "TmUpdate", now.AddMinutes(-4));
                Assert.False(check("updMin|5|0"));
                Set(form, "TmUpdate", now.AddMinutes(-6));
                Assert.True(check("updMin|5|0"));
                Assert.False(check("updMin|5|0"));            // the last check time moved on
                Set(form, "TmUpdate", now.AddMinutes(-6));
                Assert.False(check("updMin|1|1"));            // a non-zero third field counts hours
                uint today = 1U << (int)now.DayOfWeek;
                Assert.False(check("updDay|" + (127 & ~today) + "|" + DateTime.Now.ToString("H:mm:ss")));
                Assert.True(check("clrDay|" + today));
                Assert.True(check("clrWeek|" + (int)now.DayOfWeek));
                Assert.False(check("clrMon|" + (now.Day % 28 + 1)));
                Assert.False(check("none|1|1"));
                Assert.ThrowsAny<Exception>(() => check("updMin"));
            }
        }

        [Fact]
        public void WatchdogStartsThePlayerOnlyWhenNoneRuns()
        {
            using (frmFtpGMain form = new frmFtpGMain())
            {
                form.config = new FGCfg();
                form.config.LspPath = Path.Combine(Servers.NewTempDir(), "none");
                Assert.Equal(-1, (int)Call(form, "Heartbeat"));

                form.config.LspPath = PlayerStandIn();
                Assert.Equal(1, (int)Call(form, "Heartbeat"));
                PlayerPid(form.config.LspPath);
                int second = (int)Call(form, "Heartbeat");
                Assert.Equal("", PlayerArgs(form.config.LspPath));    // started with no programme
                Assert.Equal(3, second);                                // found running: not started again
            }
        }
    }
}
