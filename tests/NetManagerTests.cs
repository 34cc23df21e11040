using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using NetManager;
using Xunit;

namespace Tests
{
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
                File.WriteAllText(root + owner + "_g_ALL.lsp", "left by a send that failed");
                p.FtpSendLSP(name, new List<string> { owner + "_g_ALL" });
            }
            finally { p.Stop(); }
            Assert.Equal("changed on the server", File.ReadAllText(remoteA));   // unchanged locally: not sent again
            Assert.False(File.Exists(stale));
            Assert.True(File.Exists(Path.Combine(Servers.FtpRoot, owner + "_g_ALL.lsp")));
            Assert.False(File.Exists(Path.Combine(Servers.FtpRoot, owner + "_g_led.lsp")));   // "_g_ALL" replaces the group's programmes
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

            // a media folder the server refuses: nothing is marked as sent, so the next send sends it all
            string root, src, name = ImportProgramme(owner, out root, out src), image = Path.Combine(Servers.FtpRoot, "Image");
            p = OpenFtp();
            try
            {
                p.OnTransfer = (total, value, m) => { };
                Directory.CreateDirectory(image);
                Process.Start("chmod", "000 " + image).WaitForExit();
                try { p.FtpSendLSP(name, new List<string> { owner + "_g_led" }); }
                finally { Process.Start("chmod", "777 " + image).WaitForExit(); }
                Assert.False(File.Exists(Path.Combine(Servers.FtpRoot, owner + "_g_led.lsp")));
                p.FtpSendLSP(name, new List<string> { owner + "_g_led" });
                Assert.Equal(File.ReadAllBytes(Path.Combine(src, "a.png")), File.ReadAllBytes(Path.Combine(Servers.FtpRoot, "ImageFileItem", owner + "_a.png")));
            }
            finally { p.Stop(); }
        }

        // ---------- live player link ----------

        [Fact]
        public void SendLspSendsTheProgrammeAndNoFileOutsideTheRoot()
        {
            string dir = Servers.NewTempDir(), root = dir + "/root/";
            Directory.CreateDirectory(root);
            File.WriteAllText(root + "p.lsp", "programme");
            File.WriteAllText(dir + "/secret.txt", "not for the player");
            Processor.SetRoot(root, false);
            Processor.lsps["p.lsp"] = new List<FileInfo>();
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            using (TcpClient playerClient = new TcpClient("127.0.0.1", ((IPEndPoint)l.LocalEndpoint).Port))
            {
                Processor p = new Processor(l.AcceptTcpClient()), player = new Processor(playerClient);
                l.Stop();
                p.client.ReceiveTimeout = 5000;
                System.Threading.Tasks.Task send = System.Threading.Tasks.Task.Run(() => p.SendLSP("p.lsp"));
                // messages go through the player's own Read and Write; a file's blocks and their acknowledgements are raw
                BinaryReader r = new BinaryReader(playerClient.GetStream());
                BinaryWriter w = new BinaryWriter(playerClient.GetStream());
                Assert.StartsWith("lsp|p.lsp|9|", player.Read());
                Assert.Equal("programme", System.Text.Encoding.Default.GetString(r.ReadBytes(9)));
                w.Write(9);
                w.Flush();
                Assert.Equal("0", player.Read());
                File.WriteAllText(root + "p.lsp", "edited");    // the sent file is closed
                player.Write("1");
                player.Write("../secret.txt");
                Assert.Throws<AggregateException>(() => send.Wait());
                Assert.Equal(0, playerClient.Available);
                p.Stop();
            }
        }
    }
}

