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

        static string LastMessage(frmFtpGMain form)
        {
            ListBox l = (ListBox)form.GetType().GetField("lstbMsg", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            return (string)l.Items[l.Items.Count - 1];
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

        static FGCfg FtpConfig(string password = Servers.Password)
        {
            FGCfg c = new FGCfg();
            c.LocalPath = Servers.NewTempDir() + "/";
            c.FtpPort = Servers.FtpPort.ToString();
            c.FtpUsr = Servers.User;
            c.FtpPsw = password;
            c.grpName1 = "u" + Guid.NewGuid().ToString("N").Substring(0, 6);
            return c;
        }

        [Fact]
        public void ConfigSurvivesSaveAndLoad()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "fg.cfg");
            File.Delete(file);
            using (frmFtpGMain form = new frmFtpGMain())
            {
                Call(form, "frmFtpGMain_Load", form, EventArgs.Empty);
                Assert.Equal("127.0.0.1", form.config.FtpHost);
                form.config.LedName = "L9";
                form.config.FtpPort = "2221";
                form.config.JhUpdate = "updDay|62|9:05:00";
                Call(form, "SaveCfg");
            }
            try
            {
                using (frmFtpGMain form = new frmFtpGMain())
                {
                    Call(form, "frmFtpGMain_Load", form, EventArgs.Empty);
                    Assert.Equal("L9", form.config.LedName);
                    Assert.Equal("2221", form.config.FtpPort);
                    Assert.Equal("updDay|62|9:05:00", form.config.JhUpdate);
                }
            }
            finally
            {
                File.Delete(file);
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
        public void StatusFileIsUploaded()
        {
            using (frmFtpGMain form = new frmFtpGMain())
            {
                form.config = FtpConfig();
                Call(form, "ShowMyMessage", "player running", 3);
                Assert.True((bool)Call(form, "SendStatusToFtp"));
                string uploaded = Path.Combine(Servers.FtpRoot, "Status", form.config.grpName1 + "_01_Status.txt");
                Assert.Contains("player running", File.ReadAllText(uploaded));

                form.config.FtpPsw = "wrong";
                Assert.False((bool)Call(form, "SendStatusToFtp"));
            }
        }

        [Fact]
        public void NewProgrammeIsDownloadedAndPlayerRestartedWithIt()
        {
            using (frmFtpGMain form = new frmFtpGMain())
            {
                form.config = FtpConfig();
                form.config.grpName2 = "g";
                form.config.LedName = "led";
                string owner = form.config.grpName1;
                form.config.LspPath = PlayerStandIn();

                // the server side (001) lays a programme with one image out for this player
                string src = Servers.NewTempDir(), name = owner + "prog.lsp";
                byte[] image = Enumerable.Range(0, 200000).Select(i => (byte)(i * 7)).ToArray();
                File.WriteAllBytes(Path.Combine(src, "a.png"), image);
                File.WriteAllText(Path.Combine(src, name),
                    "<?xml version=\"1.0\"?>\r\n<LED xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><GlobalPage><BgImage /></GlobalPage>" +
                    "<Pages><Page Name=\"p1\"><BgImage /><BgSounds /><Items><PlayItem xsi:type=\"FileItem\"><Items><FileItemBase xsi:type=\"ImageFileItem\">" +
                    "<FileName>" + Path.Combine(src, "a.png") + "</FileName></FileItemBase></Items></PlayItem></Items></Page></Pages></LED>");
                Processor.SetOwner(owner);
                Processor.SetRoot(Servers.NewTempDir() + "/", false);
                Processor.LoadLSP(Path.Combine(src, name), true);
                Processor server = new Processor("127.0.0.1", Servers.FtpPort, Servers.User, Servers.Password, "utf-8");
                server.OnTransfer = (total, value, m) => { };
                server.FtpSendLSP(name, new List<string> { owner + "_g_led" });
                server.Stop();

                Processor.SetRoot(form.config.LocalPath, false);     // as frmFtpGMain_Load does with a loaded fg.cfg
                Assert.True((bool)Call(form, "CheckNewPrg"));
                string lsp = form.config.LocalPath + owner + "_g_led.lsp";
                Assert.Equal(lsp, PlayerArgs(form.config.LspPath));
                Assert.Equal(image, File.ReadAllBytes(form.config.LocalPath + "ImageFileItem/" + owner + "_a.png"));
                Assert.Contains("LspPro6", LastMessage(form));

                Assert.True((bool)Call(form, "CheckNewPrg"));       // nothing newer: the player is left alone
                Assert.Contains("没有更新的节目文件", LastMessage(form));

                form.config.FtpPsw = "wrong";
                Assert.False((bool)Call(form, "CheckNewPrg"));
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
