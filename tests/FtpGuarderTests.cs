using System;
using System.IO;
using System.Reflection;
using FtpGuarder;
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
                form.config = new FGCfg();
                form.config.LocalPath = Servers.NewTempDir() + "/";
                form.config.FtpPort = Servers.FtpPort.ToString();
                form.config.FtpUsr = Servers.User;
                form.config.FtpPsw = Servers.Password;
                form.config.grpName1 = "S" + Guid.NewGuid().ToString("N").Substring(0, 6);
                Call(form, "ShowMyMessage", "player running", 3);
                Assert.True((bool)Call(form, "SendStatusToFtp"));
                string uploaded = Path.Combine(Servers.FtpRoot, "Status", form.config.grpName1 + "_01_Status.txt");
                Assert.Contains("player running", File.ReadAllText(uploaded));

                form.config.FtpPsw = "wrong";
                Assert.False((bool)Call(form, "SendStatusToFtp"));
            }
        }
    }
}
