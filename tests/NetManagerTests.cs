using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NetManager;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The player end of the TCP protocol (004's use of Processor), run in its own AppDomain:
    /// Processor.root is static, so the two ends of one test need two domains to have two roots.
    /// </summary>
    public class Player : MarshalByRefObject
    {
        Processor p;
        readonly List<string> log = new List<string>();

        public bool Start(string root, int port, string name)
        {
            Processor.SetRoot(root, false);
            p = new Processor(name, "127.0.0.1", (ushort)port);
            p.PlayHandler = o => Add("play|" + o);
            p.PauseHandler = o => Add("pause");
            p.StopHandler = o => Add("stop");
            p.StateHandler = o => p.Write("playing");
            if (!p.Connect())
                return false;
            new Thread(p.Doing) { IsBackground = true }.Start();
            return true;
        }

        void Add(string s) { lock (log) log.Add(s); }
        public string[] Log() { lock (log) return log.ToArray(); }
        public void Stop() { p.Stop(); }
    }

    public class NetManagerTests
    {
        // ---------- helpers ----------

        static string Owner() { return "o" + Guid.NewGuid().ToString("N").Substring(0, 8); }

        static string Media(string dir, string name, int size)
        {
            string f = Path.Combine(dir, name);
            File.WriteAllBytes(f, Enumerable.Range(0, size).Select(i => (byte)(i * 7 + name.Length)).ToArray());
            return f;
        }

        /// <summary>A programme file as LoadLSP reads it: a background image and one ImageFileItem on one page.</summary>
        static string Lsp(string dir, string name, string bg, string image)
        {
            string f = Path.Combine(dir, name);
            File.WriteAllText(f,
                "<?xml version=\"1.0\"?>\r\n<LED xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                "<GlobalPage><BgImage /></GlobalPage><Pages><Page Name=\"p1\"><BgImage>" + bg + "</BgImage><BgSounds />" +
                "<Items><PlayItem xsi:type=\"FileItem\"><Items><FileItemBase xsi:type=\"ImageFileItem\"><FileName>" + image +
                "</FileName></FileItemBase></Items></PlayItem></Items></Page></Pages></LED>");
            return f;
        }

        static Processor OpenFtp(string password = Servers.Password, int port = Servers.FtpPort)
        {
            return new Processor("127.0.0.1", (ushort)port, Servers.User, password, "utf-8");
        }

        /// <summary>Puts a local file into a folder of the FTP root as the FTP user, so that the jobs may replace it.</summary>
        static string FtpPut(string local, string remoteDir)
        {
            using (Rebex.Net.Ftp ftp = new Rebex.Net.Ftp())
            {
                ftp.Connect("127.0.0.1", Servers.FtpPort);
                ftp.Login(Servers.User, Servers.Password);
                ftp.SetTransferType(Rebex.Net.FtpTransferType.Binary);
                if (remoteDir != "")
                {
                    if (!ftp.DirectoryExists(remoteDir))
                        ftp.CreateDirectory(remoteDir);
                    ftp.ChangeDirectory(remoteDir);
                }
                ftp.PutFile(local, Path.GetFileName(local));
                ftp.Disconnect();
            }
            return Path.Combine(Servers.FtpRoot, remoteDir, Path.GetFileName(local));
        }

        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
                Thread.Sleep(50);
            Assert.True(done());
        }

        /// <summary>An imported programme under a new server root: returns its name in Processor.lsps.</summary>
        static string ImportProgramme(string owner, out string root, out string src)
        {
            src = Servers.NewTempDir();
            root = Servers.NewTempDir() + "/";
            string lsp = Lsp(src, owner + "prog.lsp", Media(src, "bg.png", 3000), Media(src, "a.png", 250000));
            Processor.SetOwner(owner);
            Processor.SetRoot(root, false);
            Processor.LoadLSP(lsp, true);
            return Path.GetFileName(lsp);
        }

        // ---------- statics ----------

        [Fact]
        public void LoadLspImportsMediaUnderRootAndCountsTheirUse()
        {
            string owner = Owner(), root, src;
            string name = ImportProgramme(owner, out root, out src);

            string bg = root + "Image/" + owner + "_bg.png", a = root + "ImageFileItem/" + owner + "_a.png";
            Assert.Equal(File.ReadAllBytes(Path.Combine(src, "a.png")), File.ReadAllBytes(a));
            Assert.Equal(File.ReadAllBytes(Path.Combine(src, "bg.png")), File.ReadAllBytes(bg));
            string saved = File.ReadAllText(root + name);
            Assert.Contains("<FileName>ImageFileItem\\" + owner + "_a.png</FileName>", saved);
            Assert.Contains("<BgImage>Image\\" + owner + "_bg.png</BgImage>", saved);
            Assert.Equal(new[] { bg, a }, Processor.lsps[name].Select(f => f.FullName).ToArray());
            Assert.Equal(1, Processor.mediafileuse[a]);

            Processor.SetRoot(root, true);      // loads every .lsp under root again, without import
            Assert.Equal(2, Processor.mediafileuse[a]);
            Processor.MediaFileUsed(name, false);
            Processor.MediaFileUsed(name, false);
            Assert.False(Processor.mediafileuse.ContainsKey(a));
            Assert.False(Processor.mediafileuse.ContainsKey(bg));
        }

        // ---------- FTP relay ----------

        [Fact]
        public void FtpSendLspUploadsProgrammeAndMedia()
        {
            string owner = Owner(), root, src;
            string name = ImportProgramme(owner, out root, out src);
            List<string> msgs = new List<string>();
            Processor p = OpenFtp();
            try
            {
                Assert.True(p.ftpConnected);
                p.OnTransfer = (total, value, m) => msgs.Add(m);
                p.FtpSendLSP(name, new List<string> { owner + "_g_led" });
            }
            finally { p.Stop(); }

            Assert.Equal(File.ReadAllBytes(Path.Combine(src, "a.png")), File.ReadAllBytes(Path.Combine(Servers.FtpRoot, "ImageFileItem", owner + "_a.png")));
            Assert.Equal(File.ReadAllBytes(Path.Combine(src, "bg.png")), File.ReadAllBytes(Path.Combine(Servers.FtpRoot, "Image", owner + "_bg.png")));
            Assert.Equal(File.ReadAllText(root + name), File.ReadAllText(Path.Combine(Servers.FtpRoot, owner + "_g_led.lsp")));
            Assert.False(File.Exists(root + owner + "_g_led.lsp"));     // the local copy is a temporary file
            Assert.Contains(msgs, m => m.Contains(root + "ImageFileItem/" + owner + "_a.png"));
        }

        [Fact]
        public void FtpSendLspSendsOnlyChangedMediaAndClearsStaleOnes()
        {
            string owner = Owner(), root, src;
            string name = ImportProgramme(owner, out root, out src);
            string remoteA = Path.Combine(Servers.FtpRoot, "ImageFileItem", owner + "_a.png");
            string stale = Path.Combine(Servers.FtpRoot, "ImageFileItem", owner + "_old.png");
            Processor p = OpenFtp();
            try
            {
                p.OnTransfer = (total, value, m) => { };
                p.FtpSendLSP(name, new List<string> { owner + "_g_led" });
                string refresh = File.ReadAllText(Path.Combine(Servers.FtpRoot, owner + "_refresh.lst"));
                Assert.Contains(root + "ImageFileItem/" + owner + "_a.png", refresh);
                Assert.Contains(root + "Image/" + owner + "_bg.png", refresh);

                File.WriteAllText(remoteA, "changed on the server");
                File.WriteAllText(Path.Combine(src, owner + "_old.png"), "no programme uses this");
                FtpPut(Path.Combine(src, owner + "_old.png"), "ImageFileItem");
                p.FtpSendLSP(name, new List<string> { owner + "_g_ALL" });
            }
            finally { p.Stop(); }
            Assert.Equal("changed on the server", File.ReadAllText(remoteA));   // unchanged locally: not sent again
            Assert.False(File.Exists(stale));
            Assert.True(File.Exists(Path.Combine(Servers.FtpRoot, owner + "_g_ALL.lsp")));
            Assert.False(File.Exists(Path.Combine(Servers.FtpRoot, owner + "_g_led.lsp")));   // "_g_ALL" replaces the group's programmes
        }

        [Fact]
        public void FtpGetLspFetchesTheNewestProgrammeAndItsMediaOnce()
        {
            string owner = Owner(), root = Servers.NewTempDir() + "/", src = Servers.NewTempDir();
            string a = FtpPut(Media(src, owner + "_a.png", 150000), "ImageFileItem");
            string bg = FtpPut(Media(src, owner + "_bg.png", 100), "Image");
            // only the group-wide programme exists: "<owner>_g_led" falls back to "<owner>_g_ALL"
            FtpPut(Lsp(src, owner + "_g_ALL.lsp", "Image\\" + owner + "_bg.png", "ImageFileItem\\" + owner + "_a.png"), "");
            Processor.SetRoot(root, false);
            List<string> msgs = new List<string>();
            Processor p = OpenFtp();
            try
            {
                p.OnTransfer = (total, value, m) => msgs.Add(m);
                Assert.Equal(root + owner + "_g_ALL.lsp", p.FtpGetLsp(owner + "_g_led"));
                Assert.Equal(File.ReadAllBytes(a), File.ReadAllBytes(root + "ImageFileItem/" + owner + "_a.png"));
                Assert.Equal(File.ReadAllBytes(bg), File.ReadAllBytes(root + "Image/" + owner + "_bg.png"));
                // the local programme names its media by their local paths
                Assert.Contains("<FileName>" + root + "ImageFileItem\\" + owner + "_a.png</FileName>", File.ReadAllText(root + owner + "_g_ALL.lsp"));
                Assert.Equal(3, msgs.Count(m => m.EndsWith("……")));

                Assert.Equal("", p.FtpGetLsp(owner + "_g_led"));     // nothing newer on the server
                Assert.Equal(3, msgs.Count(m => m.EndsWith("……")));
            }
            finally { p.Stop(); }
        }

        [Fact]
        public void FtpSendLedStateUploadsIntoStatusFolder()
        {
            string local = Path.Combine(Servers.NewTempDir(), Owner() + "_g_led_Status.txt");
            File.WriteAllText(local, "line 1\r\nline 2\r\n");
            Processor p = OpenFtp();
            try { Assert.True(p.FtpSendLEDState(local)); }
            finally { p.Stop(); }
            Assert.Equal("line 1\r\nline 2\r\n", File.ReadAllText(Path.Combine(Servers.FtpRoot, "Status", Path.GetFileName(local))));
        }

        [Fact]
        public void FtpGetLedStateDownloadsAllThenNewerStatusFiles()
        {
            string owner = Owner(), root = Servers.NewTempDir() + "/", src = Servers.NewTempDir();
            File.WriteAllText(Path.Combine(src, owner + "_g_led_Status.txt"), "first");
            File.WriteAllText(Path.Combine(src, owner + "_g_led2_Status.txt"), "other");
            string remote = FtpPut(Path.Combine(src, owner + "_g_led_Status.txt"), "Status");
            FtpPut(Path.Combine(src, owner + "_g_led2_Status.txt"), "Status");
            Processor.SetOwner(owner);
            Processor.SetRoot(root, false);
            Processor p = OpenFtp();
            try
            {
                List<string> leds = new List<string> { owner + "_g_led", owner + "_g_none" };
                p.FtpGetLEDState(leds);     // first run: every status file of the owner
                Assert.Equal("first", File.ReadAllText(root + "Status/" + owner + "_g_led_Status.txt"));
                Assert.Equal("other", File.ReadAllText(root + "Status/" + owner + "_g_led2_Status.txt"));
                Assert.Equal(2, Directory.GetFiles(root + "Status").Length);

                File.WriteAllText(remote, "second");
                File.SetLastWriteTimeUtc(remote, DateTime.UtcNow.AddHours(1));
                p.FtpGetLEDState(leds);     // later runs: the listed players' files that are newer
                Assert.Equal("second", File.ReadAllText(root + "Status/" + owner + "_g_led_Status.txt"));
                Assert.Equal(2, Directory.GetFiles(root + "Status").Length);
            }
            finally { p.Stop(); }
        }

        [Fact]
        public void FtpJobsFailWhenLoginIsRefusedOrProgrammeIsBroken()
        {
            Processor refused = OpenFtp("wrong");
            Assert.False(refused.ftpConnected);
            Assert.Equal("Error", refused.FtpGetLsp("a_b_c"));
            Assert.False(refused.FtpSendLEDState("/nonexistent"));
            refused.Stop();

            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int closedPort = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Assert.False(OpenFtp(Servers.Password, closedPort).ftpConnected);

            string owner = Owner();
            Processor.SetRoot(Servers.NewTempDir() + "/", false);
            Processor p = OpenFtp();
            try
            {
                p.OnTransfer = (total, value, m) => { };
                Assert.Equal("", p.FtpGetLsp(owner + "_g_led"));     // no programme on the server
                Assert.Equal("Error", p.FtpGetLsp(owner + "_led"));  // not a three-part name
                // a programme whose media file is missing on the server
                FtpPut(Lsp(Servers.NewTempDir(), owner + "_ALL.lsp", "", "ImageFileItem\\" + owner + "_gone.png"), "");
                Assert.Equal("Error", p.FtpGetLsp(owner + "_g_led"));
            }
            finally { p.Stop(); }
        }

        // ---------- TCP live mode ----------

        /// <summary>Starts a player in its own domain and accepts it with a server-end Processor.</summary>
        static Processor Accept(string playerRoot, string name, out Player player, out AppDomain domain)
        {
            domain = AppDomain.CreateDomain("player" + name, null, AppDomain.CurrentDomain.SetupInformation);
            player = (Player)domain.CreateInstanceAndUnwrap(typeof(Player).Assembly.FullName, typeof(Player).FullName);
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            try
            {
                Assert.True(player.Start(playerRoot, ((IPEndPoint)l.LocalEndpoint).Port, name));
                Processor srv = new Processor(l.AcceptTcpClient());
                Assert.Equal(name, srv.WaitLogin());
                return srv;
            }
            finally { l.Stop(); }
        }

        static void Close(Processor srv, Player player, AppDomain domain)
        {
            player.Stop();
            srv.Stop();
            AppDomain.Unload(domain);
        }

        [Fact]
        public void PlayerAnswersStateAndRunsCommands()
        {
            Player player;
            AppDomain domain;
            Processor srv = Accept(Servers.NewTempDir() + "/", "g1led1", out player, out domain);
            try
            {
                Assert.True(srv.State());
                Assert.Equal("playing", srv.state);
                srv.Write("ping");
                srv.Write("play|0");
                srv.Write("pause");
                srv.Write("stop");
                WaitFor(() => player.Log().Length == 3);
                Assert.Equal(new[] { "play|0", "pause", "stop" }, player.Log());
            }
            finally { Close(srv, player, domain); }
        }

        [Fact]
        public void SendLspDeliversProgrammeAndOnlyMissingMedia()
        {
            string owner = Owner(), root, src, proot = Servers.NewTempDir() + "/";
            string name = ImportProgramme(owner, out root, out src);
            Player player;
            AppDomain domain;
            Processor srv = Accept(proot, "g1led1", out player, out domain);
            try
            {
                srv.SendLSP(name);
                WaitFor(() => player.Log().Contains("play|" + name));
                Assert.Equal(File.ReadAllBytes(root + name), File.ReadAllBytes(proot + name));
                foreach (string f in new[] { "ImageFileItem/" + owner + "_a.png", "Image/" + owner + "_bg.png" })
                {
                    Assert.Equal(File.ReadAllBytes(root + f), File.ReadAllBytes(proot + f));
                    Assert.Equal(File.GetLastWriteTime(root + f).ToString(), File.GetLastWriteTime(proot + f).ToString());
                }
                long lspLength = new FileInfo(root + name).Length;
                Assert.Equal((ulong)(lspLength + 250000 + 3000), srv.uSendedBytes);

                srv.SendLSP(name);      // the player has the media already: only the programme goes again
                WaitFor(() => player.Log().Count(s => s == "play|" + name) == 2);
                Assert.Equal((ulong)lspLength, srv.uSendedBytes);
            }
            finally { Close(srv, player, domain); }
        }
    }
}
