using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CallaFen;
using Infralution.Localization;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 004's schedule, automatic reboot/restart, the date-set screen clear, start with Windows, settings and language switch,
    /// through the player's MainForm, LspConfig and CultureManager. Display commands go to Txc11.exe beside the
    /// program (Application.StartupPath); a script in its place writes its command line to a log.
    /// </summary>
    public class ScheduleSettingsTests : PlayerTest
    {
        /// <summary>
        /// Includes NonPublic and Static so that the form's private handlers and fields can be
        /// reached.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        readonly string tmp = Servers.NewTempDir();
        readonly string txcLog;
        readonly string txcExe = Path.Combine(Application.StartupPath, "Txc11.exe");
        readonly List<Form> forms = new List<Form>();

        public ScheduleSettingsTests()
        {
            txcLog = Path.Combine(tmp, "txc.log");
            // Each Txc11 run appends one line with its arguments, so the log has one line per
            // command sent.
            File.WriteAllText(txcExe, "#!/bin/sh\necho \"$*\" >> " + txcLog + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + txcExe).WaitForExit();
            // Every test starts in Chinese, whatever language the previous test left set.
            CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("zh-CN");
        }

        public override void Dispose()
        {
            Servers.ClosePlayers();
            foreach (Form f in forms)
                f.Dispose();
            File.Delete(txcExe);
            Directory.Delete(tmp, true);
            base.Dispose();
        }

        MainForm NewMainForm()
        {
            MainForm mf = new MainForm();
            forms.Add(mf);
            return mf;
        }

        /// <summary>
        /// Looks a method up by name alone. An overloaded name throws, and a missing one fails as a
        /// null reference.
        /// </summary>
        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, Any).Invoke(o, args);
        }

        static void Tick(MainForm mf)
        {
            // Timer handlers take a sender and EventArgs, so both are passed.
            Call(mf, "timerSchedule_Tick", null, EventArgs.Empty);
        }

        /// <summary>Txc11 command lines logged so far, after waiting (bounded) for at least n of them.</summary>
        string[] TxcLines(int n)
        {
            // Waits at most 100 × 50 ms = 5 s. After that it returns whatever lines exist, even if
            // fewer than n.
            for (int i = 0; i < 100 && (!File.Exists(txcLog) || File.ReadAllLines(txcLog).Length < n); i++)
                Thread.Sleep(50);
            return File.Exists(txcLog) ? File.ReadAllLines(txcLog) : new string[0];
        }

        /// <summary>
        /// Whether a Txc11 that this process started still runs: a child of it running Txc11.exe, or forked and not yet
        /// running it (Mono's Process.Start returns before the exec), so still a copy of this process.
        /// </summary>
        static bool TxcRunning()
        {
            // A child forked but not yet exec'd still has this process's command line, so it is
            // compared with self.
            string me = System.Diagnostics.Process.GetCurrentProcess().Id.ToString(), self = File.ReadAllText("/proc/self/cmdline");
            foreach (string d in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
            {
                try
                {
                    string stat = File.ReadAllText(d + "/stat"), cmd = File.ReadAllText(d + "/cmdline");
                    // The command name in /proc/<pid>/stat is in parentheses and may hold spaces,
                    // so fields are taken after the last ')'. The +2 skips ") ", leaving f[0] as
                    // the state and f[1] as the parent pid.
                    string[] f = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');     // state, parent, ...
                    // Zombies ("Z") have already exited, so they do not count as running.
                    if (f[1] == me && f[0] != "Z" && (cmd.Contains("Txc11.exe") || cmd == self))
                        return true;
                }
                catch (IOException) { }                                         // ended meanwhile
            }
            return false;
        }

        /// <summary>
        /// The date range runs from yesterday to tomorrow, so a date check passes unless a test
        /// changes it. tmRun uses "H:mm:ss" with no leading zero, e.g. "7:05:00".
        /// </summary>
        static MySchedule Entry(SchCommand cmd, string value, DateTime at)
        {
            MySchedule sc = new MySchedule();
            sc.cmd = cmd;
            sc.CmdName = MainForm.SchCmds[cmd];
            sc.Value = value;
            sc.tmRun = at.ToString("H:mm:ss");
            sc.dtFrom = at.AddDays(-1).ToString("yyyy-MM-dd");
            sc.dtTo = at.AddDays(1).ToString("yyyy-MM-dd");
            return sc;
        }

        [Fact]
        public void Schedule_EntriesDueNow_CarriedOutByTick_WeekAndDateRulesApply()
        {
            MainForm mf = Open();                                           // 一个屏, 播放命令用得到
            // Only the explicit Tick may run the schedule, so the form's own timer is stopped.
            Get<System.Windows.Forms.Timer>(mf, "timerSchedule").Enabled = false;
            Call(mf, "FillSchCmds");
            MainForm.lspcfg.EnabledSchedule = true;
            // Reboot and restart are off, so the tick does nothing but the schedule.
            MainForm.lspcfg.AutoReboot = MainForm.lspcfg.RestartDay = MainForm.lspcfg.RestartOnTime = false;
            List<MySchedule> sche = Get<List<MySchedule>>(mf, "SCHE");
            DateTime now = DateTime.Now;
            // 本秒和下一秒各一条, 无论 tick 落在哪一秒都只有一组到时
            string broken = Path.Combine(tmp, "broken.lsp");
            File.WriteAllText(broken, "not a programme");
            foreach (DateTime at in new[] { now, now.AddSeconds(1) })
            {
                MySchedule badDate = Entry(SchCommand.scKaiping, "", at);   // 日期写错: 跳过, 后面的照常
                badDate.bCheckDate = true;
                badDate.dtFrom = "no date";
                sche.Add(badDate);
                MySchedule board0 = Entry(SchCommand.scBofang, broken, at); // 没有 0 号屏
                board0.sLedId = "0";
                sche.Add(board0);
                MySchedule badFile = Entry(SchCommand.scBofang, broken, at); // 不是节目文件
                badFile.sLedId = "1";
                sche.Add(badFile);
                // The value "2.2" reaches Txc11 as "-gamma 22".
                sche.Add(Entry(SchCommand.scDuibidu, "2.2", at));
                MySchedule week = Entry(SchCommand.scGuanping, "", at);      // 只在明天那个星期几
                week.bCheckWeek = true;
                // One bit per DayOfWeek with Sunday as bit 0. Only tomorrow's bit is set, so today
                // never matches. 0x7f below sets all seven days.
                week.uEnabledWeek = 1u << (int)at.AddDays(1).DayOfWeek;
                sche.Add(week);
                MySchedule date = Entry(SchCommand.scQingping, "", at);      // 日期范围已过
                date.bCheckDate = true;
                date.dtTo = at.AddDays(-1).ToString("yyyy-MM-dd");
                sche.Add(date);
                MySchedule fan = Entry(SchCommand.scFanOn, "2", at);
                fan.bCheckWeek = fan.bCheckDate = true;
                fan.uEnabledWeek = 0x7f;
                sche.Add(fan);
                sche.Add(Entry(SchCommand.scLiangdu, "", at));                // 没有值: 跳过
            }
            sche.Add(Entry(SchCommand.scKaiping, "", now.AddMinutes(-1)));     // 时间未到或已过

            Tick(mf);

            // no other command: the log once every Txc11 the tick started has run
            for (int i = 0; i < 200 && TxcRunning(); i++)
                Thread.Sleep(50);
            // The Txc11 runs are concurrent, so the log order is not fixed and the lines are
            // sorted. Only the fan and gamma entries of the one due second are expected.
            string[] lines = TxcLines(2);
            Array.Sort(lines);
            Assert.Equal(new[] { "-fan 2 on", "-gamma 22" }, lines);
        }

        [Fact]
        public void AutoReboot_AtItsTime_RebootRequested()
        {
            MainForm mf = NewMainForm();
            MainForm.lspcfg.EnabledSchedule = MainForm.lspcfg.RestartOnTime = MainForm.lspcfg.RestartDay = false;
            MainForm.lspcfg.AutoReboot = true;
            // Console.Out is captured to see the reboot request. It is restored in finally so that
            // later output is not swallowed.
            TextWriter console = Console.Out;
            StringWriter said = new StringWriter();
            Console.SetOut(said);
            try
            {
                for (int i = 0; i < 2 && !said.ToString().Contains("DoExitWin(2)"); i++)    // 第二次: tick 跨过了秒
                {
                    // The reboot time is set to the current second on each try.
                    MainForm.lspcfg.RebootTime = DateTime.Now.ToString("H:mm:ss");
                    Tick(mf);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("shoutdown.DoExitWin(2)", said.ToString());     // 重启 (EWX_REBOOT) 的请求
        }

        [Fact]
        public void ScreenClearSetForToday_SentOnTheFirstTickAfterRestart()
        {
            MainForm mf = NewMainForm();
            MainForm.lspcfg.EnabledSchedule = MainForm.lspcfg.AutoReboot = MainForm.lspcfg.RestartOnTime = MainForm.lspcfg.RestartDay = false;
            // Fills the txProp dialog that the clicks open: enabled, dated today.
            LspRCServerTests.Answer(f =>
            {
                txProp d = (txProp)f;
                d.chkEnableProp.Checked = true;
                d.dtpProp.Value = DateTime.Today;
            });
            try
            {
                for (int i = 0; i < 5; i++)                                     // 五次点击 "显示器:" 标签, 打开隐藏的设置
                    Call(mf, "lblDisplay_Click", null, EventArgs.Empty);
                // A new MainForm stands for the player after a restart.
                MainForm again = NewMainForm();                                 // 重新启动后的第一个 tick
                Tick(again);
                Assert.Contains("-clr on", TxcLines(1));
            }
            finally
            {
                // Removes the values the dialog stored, so later MainForms do not clear the screen
                // on their first tick.
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\Help", true))
                    if (k != null) { k.DeleteValue("txProp", false); k.DeleteValue("date", false); }
            }
        }

        [Fact]
        public void StartWithWindows_SettingsWriteAndRemoveRunValue()
        {
            const string run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
            Registry.LocalMachine.CreateSubKey(run).Close();                  // Windows 总有此键
            MainForm mf = NewMainForm();
            LspConfig cfg = new LspConfig();
            forms.Add(cfg);
            cfg.mainform = mf;
            // A fresh lspcfgfile, so EnableAutoRun comes only from the checkbox.
            cfg.lspcfg = new lspcfgfile();
            CheckBox auto = Get<CheckBox>(cfg, "chkAuto_Run");

            auto.Checked = true;
            Call(cfg, "button2_Click", null, EventArgs.Empty);             // 确定
            Assert.True(cfg.lspcfg.EnableAutoRun);
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(run))
                Assert.Equal(Application.ExecutablePath, k.GetValue("Lsppro"));

            auto.Checked = false;
            Call(cfg, "button2_Click", null, EventArgs.Empty);             // 确定
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(run))
                Assert.Null(k.GetValue("Lsppro"));
        }

        [Fact]
        public void Settings_EveryPageSavedInLspcfg_UsedAfterReopening()
        {
            MainForm mf = NewMainForm();
            // Both forms are shown so that their Load runs before the controls are set.
            mf.Show();
            LspConfig cfg = new LspConfig();
            forms.Add(cfg);
            cfg.mainform = mf;
            cfg.lspcfg = MainForm.lspcfg;
            cfg.Show();
            Get<CheckBox>(cfg, "chkTopMost").Checked = true;                                  // 显示屏
            Get<CheckBox>(cfg, "chkAuto_Load").Checked = true;                                // 启动
            Get<CheckBox>(cfg, "chkEnRemoteSvr").Checked = true;                              // 网络
            Get<TextBox>(cfg, "edtSvrIp").Text = "127.0.0.1";
            Get<TextBox>(cfg, "edtTcpPort").Text = "6161";
            Get<CheckBox>(cfg, "chkEnVR").Checked = true;                                     // 录像
            Get<TextBox>(cfg, "edtVRFileName").Text = "Rec1";
            Get<CheckBox>(cfg, "chkNoSaveNotify").Checked = true;                             // 其它
            Get<CheckBox>(cfg, "chkReboot").Checked = true;
            Get<DateTimePicker>(cfg, "dtpReboot").Value = DateTime.Today.AddHours(7).AddMinutes(5);
            Get<CheckBox>(cfg, "chkRestartTime").Checked = true;
            Get<NumericUpDown>(cfg, "nudMin").Value = 45;
            Get<Button>(cfg, "button2").PerformClick();
            // SaveCfg writes MainForm.lspcfg, so the edited settings are put back there first.
            MainForm.lspcfg = cfg.lspcfg;
            Call(mf, "SaveCfg");

            NewMainForm();                                                                      // 读 lspcfg.cfg
            lspcfgfile c = MainForm.lspcfg;
            Assert.True(c.TopMostPlayWnd && c.EnableAutoLoad && c.EnableRemoteCtrl && c.VREnabled && c.NoSaveNotify);
            Assert.Equal("6161", c.ServerPort);
            Assert.Equal("Rec1", c.VRFileName);
            Assert.True(c.AutoReboot && c.RestartOnTime);
            // The picker's 7:05 is stored as "7:05:00".
            Assert.Equal("7:05:00", c.RebootTime);
            Assert.Equal(45, c.RestartMin);

            LspConfig again = new LspConfig();
            forms.Add(again);
            again.mainform = mf;
            again.lspcfg = c;
            // Showing runs Load, which must fill the controls from c for the checks below.
            again.Show();
            Assert.True(Get<CheckBox>(again, "chkReboot").Checked);
            Assert.Equal(new TimeSpan(7, 5, 0), Get<DateTimePicker>(again, "dtpReboot").Value.TimeOfDay);
            Assert.Equal(45m, Get<NumericUpDown>(again, "nudMin").Value);
            Assert.Equal("Rec1", Get<TextBox>(again, "edtVRFileName").Text);
        }

        [Fact]
        public void Language_SavedChoiceGivesEnglishTexts_SwitchBackGivesChinese()
        {
            MainForm mf = NewMainForm();
            MainForm.lspcfg.Mylanguage = "en";
            Call(mf, "SaveCfg");

            MainForm en = NewMainForm();                       // 重新启动时按保存的语言
            // The constructor applies the language saved by SaveCfg.
            Assert.Equal("en", CultureManager.ApplicationUICulture.Name);
            ToolStripMenuItem sch = Get<ToolStripMenuItem>(en, "miSchedule");
            Assert.Equal("Schedule...", sch.Text);
            Assert.True(Get<ToolStripMenuItem>(en, "miEN").Checked);

            // A switch relocalizes forms already open: the same menu item changes its text and the
            // checked language.
            CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("zh-CN");
            Assert.Equal("定时任务...", sch.Text);
            Assert.True(Get<ToolStripMenuItem>(en, "miCHS").Checked);
        }
    }
}
