using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// The servers that tests/servers.sh started on 127.0.0.1 (folder in TEST_SERVERS).
    /// </summary>
    static class Servers
    {
        public const int FtpPort = 2221;
        public const string User = "ftptest", Password = "test";
        public static string Dir { get { return Environment.GetEnvironmentVariable("TEST_SERVERS") ?? "/tmp/srvt"; } }
        public static string FtpRoot { get { return Path.Combine(Dir, "ftp"); } }

        /// <summary>
        /// A name of 127.0.0.1 that is not "localhost" (servers.sh adds it to /etc/hosts): proxies skip loopback names.
        /// </summary>
        public const string HostName = "ftp.lsp.test";

        /// <summary>
        /// Closes the player windows a test opened, as the player does on exit: each PlayForm takes its
        /// application-wide message filter away when it closes, which a disposed one would otherwise keep.
        /// </summary>
        public static void ClosePlayers()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is CallaFen.PlayForm).ToList())
                f.Close();
        }

        public static string NewTempDir()
        {
            string d = Path.Combine(Path.GetTempPath(), "t" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            return d;
        }

        public static string NewFtpDir()
        {
            string name = "d" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(Path.Combine(FtpRoot, name));
            return name;
        }
    }
}
