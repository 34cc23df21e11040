using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Rebex.Net;
using Xunit;

namespace Tests
{
    public class FtpTests
    {
        static Ftp Open(bool passive = true, FtpProxy proxy = null, string host = "127.0.0.1")
        {
            Ftp ftp = new Ftp();
            ftp.Passive = passive;
            if (proxy != null) ftp.Proxy = proxy;
            ftp.Connect(host, Servers.FtpPort);
            ftp.Login(Servers.User, Servers.Password);
            ftp.SetTransferType(FtpTransferType.Binary);
            return ftp;
        }

        [Fact]
        public void ListingLinesOfEachFormatParse()
        {
            FtpItem unix = FtpItem.Parse("-rw-r--r--   1 owner group    1234 Jan 02 2020 a file.txt");
            Assert.Equal("a file.txt", unix.Name);
            Assert.Equal(1234, unix.Size);
            Assert.True(unix.IsFile);
            Assert.True(FtpItem.Parse("drwxr-xr-x   2 owner group    4096 Mar 03 10:11 sub").IsDirectory);
            Assert.True(FtpItem.Parse("lrwxrwxrwx   1 owner group       3 Mar 03 10:11 ln -> sub").IsSymlink);
            FtpItem dos = FtpItem.Parse("01-02-20  10:11AM                 5678 dos.bin");
            Assert.Equal("dos.bin", dos.Name);
            Assert.Equal(5678, dos.Size);
            Assert.True(FtpItem.Parse("01-02-20  10:11PM       <DIR>          dosdir").IsDirectory);
            FtpItem eplf = FtpItem.Parse("+i8388621.48594,m825718503,r,s280,\teplf.txt");
            Assert.Equal("eplf.txt", eplf.Name);
            Assert.Equal(280, eplf.Size);
            Assert.Equal(3000000000L, FtpItem.Parse("+i8388621.48595,m825718503,r,s3000000000,\tdisk.iso").Size);
            Assert.True(FtpItem.Parse("+i8388621.50690,m824255907,/,\tepdir").IsDirectory);
            Assert.Equal("VMSFILE.TXT", FtpItem.Parse("VMSFILE.TXT;1    2/3    9-JAN-2020 10:11:12 [GRP,OWNER] (RWED,RWED,RE,)").Name);

            List<FtpItem> list = new FtpList(new[] { "total 8", "-rw-r--r--   1 o g 1 Jan 02 2020 x" }).ToList();
            Assert.Single(list);
            Assert.Equal("x", list[0].Name);
        }

        [Fact]
        public void PassiveSessionRunsEveryCommand()
        {
            string dir = Servers.NewFtpDir();
            string local = Path.Combine(Servers.NewTempDir(), "up.bin");
            byte[] data = Encoding.ASCII.GetBytes(new string('x', 100000));
            File.WriteAllBytes(local, data);
            List<FtpState> states = new List<FtpState>();
            long progressed = 0;
            using (Ftp ftp = new Ftp())
            {
                ftp.StateChanged += (s, e) => states.Add(e.NewState);
                ftp.TransferProgress += (s, e) => progressed = Math.Max(progressed, e.BytesTransfered);
                ftp.Connect("127.0.0.1", Servers.FtpPort);
                ftp.Login(Servers.User, Servers.Password);
                Assert.Contains(FtpState.Ready, states);
                Assert.Equal("/", ftp.GetCurrentDirectory());
                Assert.Contains("UNIX", ftp.GetSystemName());
                ftp.KeepAlive();
                ftp.SetTransferType(FtpTransferType.Binary);
                ftp.ChangeDirectory(dir);
                ftp.CreateDirectory("sub");
                Assert.True(ftp.DirectoryExists("sub"));
                Assert.Equal(data.Length, ftp.PutFile(local, "f.bin"));
                Assert.Equal(data.Length, progressed);
                FtpItem item = ftp.GetList().Single(i => i.Name == "f.bin");
                Assert.Equal(data.Length, item.Size);
                Assert.True(ftp.FileExists("f.bin"));
                Assert.Equal(data.Length, ftp.GetFileLength("f.bin"));
                Assert.Equal(File.GetLastWriteTimeUtc(Path.Combine(Servers.FtpRoot, dir, "f.bin")).Date, ftp.GetFileDateTime("f.bin").Date);
                ftp.Rename("f.bin", "g.bin");
                Assert.Equal(new[] { "g.bin", "sub" }, ftp.GetNameList().OrderBy(n => n).ToArray());
                string all = Servers.NewTempDir();
                ftp.GetFiles("*", all);     // the folder "sub" is passed over
                Assert.Equal(data, File.ReadAllBytes(Path.Combine(all, "g.bin")));
                Assert.Throws<ArgumentException>(() => ftp.DeleteFile("g.bin\r\nsub"));   // a line break can't end the command early
                string back = local + ".down";
                Assert.Equal(data.Length, ftp.GetFile("g.bin", back));
                Assert.Equal(data, File.ReadAllBytes(back));
                ftp.DeleteFile("g.bin");
                ftp.RemoveDirectory("sub");
                Assert.Empty(ftp.GetList());
                ftp.Disconnect();
            }
        }

        [Fact]
        public void ActiveModeUploadsAndDownloads()
        {
            string dir = Servers.NewFtpDir();
            using (Ftp ftp = Open(passive: false))
            {
                ftp.PutFile(new MemoryStream(Encoding.ASCII.GetBytes("active")), dir + "/a.txt");
                MemoryStream ms = new MemoryStream();
                ftp.GetFile(dir + "/a.txt", ms);
                Assert.Equal("active", Encoding.ASCII.GetString(ms.ToArray()));
                Assert.Single(ftp.GetList(dir));
            }
        }

        [Fact]
        public void ResumeAndAppend()
        {
            string dir = Servers.NewFtpDir();
            string tmp = Servers.NewTempDir();
            string local = Path.Combine(tmp, "src.txt");
            File.WriteAllText(local, "0123456789");
            using (Ftp ftp = Open())
            {
                ftp.PutFile(local, dir + "/r.txt", 0, 0, 4);
                ftp.PutFile(local, dir + "/r.txt", 4, 4, 6);
                Assert.Equal("0123456789", File.ReadAllText(Path.Combine(Servers.FtpRoot, dir, "r.txt")));
                ftp.AppendFile(local, dir + "/r.txt");
                Assert.Equal(20, ftp.GetFileLength(dir + "/r.txt"));
                string part = Path.Combine(tmp, "part.txt");
                File.WriteAllText(part, "01234");
                ftp.GetFile(dir + "/r.txt", part, 5, 5);
                Assert.Equal("01234567890123456789", File.ReadAllText(part));
            }
        }

        [Fact]
        public void StreamsUploadAndDownload()
        {
            string dir = Servers.NewFtpDir();
            using (Ftp ftp = Open())
            {
                using (Stream up = ftp.GetUploadStream(dir + "/s.txt"))
                {
                    byte[] b = Encoding.ASCII.GetBytes("streamed");
                    up.Write(b, 0, b.Length);
                }
                using (Stream down = ftp.GetDownloadStream(dir + "/s.txt"))
                {
                    Assert.Equal("streamed", new StreamReader(down).ReadToEnd());
                }
                Assert.Equal(8, ftp.GetFileLength(dir + "/s.txt"));
            }
        }

        [Fact]
        public void AsyncCallsComplete()
        {
            string dir = Servers.NewFtpDir();
            using (Ftp ftp = new Ftp())
            {
                ftp.EndConnect(ftp.BeginConnect("127.0.0.1", Servers.FtpPort, null, null));
                ftp.EndLogin(ftp.BeginLogin(Servers.User, Servers.Password, null, null));
                IAsyncResult ar = ftp.BeginPutFile(new MemoryStream(new byte[3000]), dir + "/async.bin", null, null);
                Assert.Equal(3000, ftp.EndPutFile(ar));
                FtpList list = ftp.EndGetList(ftp.BeginGetList(dir, null, null));
                Assert.Equal("async.bin", list.Single().Name);
                string local = Path.Combine(Servers.NewTempDir(), "a.txt");
                File.WriteAllText(local, "0123456789");
                Assert.Equal(4, ftp.EndAppendFile(ftp.BeginAppendFile(local, dir + "/async.bin", 2, 4, null, null)));
                Assert.Equal(3004, ftp.GetFileLength(dir + "/async.bin"));

                // an Abort with nothing running leaves no abort pending: a later upload longer than AbortTimeout completes
                ftp.AbortTimeout = 1000;
                ftp.Abort();
                Assert.Equal(20000, ftp.EndPutFile(ftp.BeginPutFile(new SlowStream(20), dir + "/slow.bin", null, null)));
            }

            // a reply that nothing asked for is read by Flush
            System.Net.Sockets.TcpListener server = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            server.Start();
            System.Threading.ManualResetEvent loggedIn = new System.Threading.ManualResetEvent(false);
            System.Threading.Tasks.Task.Run(() =>
            {
                using (System.Net.Sockets.TcpClient c = server.AcceptTcpClient())
                {
                    StreamReader r = new StreamReader(c.GetStream());
                    StreamWriter w = new StreamWriter(c.GetStream()) { AutoFlush = true };
                    w.Write("220 ready\r\n");
                    r.ReadLine();
                    w.Write("230 logged in\r\n");
                    loggedIn.WaitOne();
                    w.Write("226 done\r\n");
                    r.ReadLine();
                }
            });
            using (Ftp ftp = new Ftp())
            {
                ftp.Connect("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
                ftp.Login("u", "p");
                loggedIn.Set();
                FtpResponse stray = null;
                for (DateTime end = DateTime.Now.AddSeconds(30); stray == null && DateTime.Now < end; System.Threading.Thread.Sleep(10))
                    stray = ftp.Flush(1000);
                Assert.Equal(226, stray.Code);
            }
            server.Stop();
        }

        /// <summary>Gives 1000 bytes a read, 100 ms apart, the given number of times.</summary>
        class SlowStream : Stream
        {
            int reads;
            public SlowStream(int reads) { this.reads = reads; }
            public override int Read(byte[] buffer, int offset, int count)
            {
                if (reads-- <= 0) return 0;
                System.Threading.Thread.Sleep(100);
                return Math.Min(count, 1000);
            }
            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return false; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        }

        [Fact]
        public void WebRequestDownloadsAndUploads()
        {
            string dir = Servers.NewFtpDir();
            Uri uri = new Uri(string.Format("ftp://127.0.0.1:{0}/{1}/w.txt", Servers.FtpPort, dir));
            WebRequest put = Rebex.Net.FtpWebRequest.Creator.Create(uri);
            put.Method = "PUT";
            put.Credentials = new NetworkCredential(Servers.User, Servers.Password);
            using (Stream s = put.GetRequestStream())
            {
                byte[] b = Encoding.ASCII.GetBytes("web");
                s.Write(b, 0, b.Length);
            }
            WebRequest get = Rebex.Net.FtpWebRequest.Creator.Create(uri);
            get.Credentials = new NetworkCredential(Servers.User, Servers.Password);
            using (WebResponse r = get.GetResponse())
                Assert.Equal("web", new StreamReader(r.GetResponseStream()).ReadToEnd());

            WebRequest missing = Rebex.Net.FtpWebRequest.Creator.Create(new Uri(uri, "none.txt"));
            missing.Credentials = new NetworkCredential(Servers.User, Servers.Password);
            WebException e = Assert.Throws<WebException>(() => new StreamReader(missing.GetResponse().GetResponseStream()).ReadToEnd());
            Assert.Equal(WebExceptionStatus.ProtocolError, e.Status);
        }

        [Fact]
        public void ServerErrorsBecomeFtpExceptions()
        {
            using (Ftp ftp = new Ftp())
            {
                ftp.Connect("127.0.0.1", Servers.FtpPort);
                FtpException e = Assert.Throws<FtpException>(() => ftp.Login(Servers.User, "wrong"));
                Assert.Equal(FtpExceptionStatus.ProtocolError, e.Status);
                Assert.Equal(530, e.Response.Code);
            }
            using (Ftp ftp = Open())
            {
                FtpException e = Assert.Throws<FtpException>(() => ftp.GetFile("/no/such.file", new MemoryStream()));
                Assert.Equal(550, e.Response.Code);
            }
            FtpException refused = Assert.Throws<FtpException>(() => new Ftp().Connect("127.0.0.1", 1));
            Assert.Equal(FtpExceptionStatus.ConnectFailure, refused.Status);
        }

        public static IEnumerable<object[]> Proxies()
        {
            yield return new object[] { FtpProxyType.Socks4, 1080, null, null };
            yield return new object[] { FtpProxyType.Socks4a, 1082, null, null };
            yield return new object[] { FtpProxyType.Socks5, 1080, null, null };
            yield return new object[] { FtpProxyType.Socks5, 1081, "socksuser", "sockspass" };
            yield return new object[] { FtpProxyType.HttpConnect, 8888, null, null };
            yield return new object[] { FtpProxyType.HttpConnect, 8889, "proxyuser", "proxypass" };
        }

        [Theory]
        [MemberData(nameof(Proxies))]
        public void ProxiesCarryControlAndPassiveData(FtpProxyType type, int port, string user, string password)
        {
            string dir = Servers.NewFtpDir();
            FtpProxy proxy = user == null ? new FtpProxy(type, "127.0.0.1", port)
                : new FtpProxy(type, "127.0.0.1", port, new NetworkCredential(user, password));
            using (Ftp ftp = Open(true, proxy, Servers.HostName))
            {
                ftp.PutFile(new MemoryStream(Encoding.ASCII.GetBytes("proxied")), dir + "/p.txt");
                Assert.Equal("p.txt", ftp.GetList(dir).Single().Name);
                MemoryStream ms = new MemoryStream();
                ftp.GetFile(dir + "/p.txt", ms);
                Assert.Equal("proxied", Encoding.ASCII.GetString(ms.ToArray()));
            }
            if (port != 1082)
            {
                string log = File.ReadAllText(Path.Combine(Servers.Dir, (port >= 8888 ? "tinyproxy" : "danted") + port + ".log"));
                Assert.Contains(port >= 8888 ? "CONNECT ftp.lsp.test:2221" : "127.0.0.1.2221", log);
            }
        }

        [Fact]
        public void ProxiesThatRefuseFail()
        {
            FtpProxy socks = new FtpProxy(FtpProxyType.Socks5, "127.0.0.1", 1081, new NetworkCredential("socksuser", "wrong"));
            FtpException e = Assert.Throws<FtpException>(() => Open(true, socks, Servers.HostName));
            Assert.Equal("Authentication failed.", e.Message);
            // dante answers a SOCKS4a request (host name) with code 91
            e = Assert.Throws<FtpException>(() => Open(true, new FtpProxy(FtpProxyType.Socks4a, "127.0.0.1", 1080), Servers.HostName));
            Assert.Contains("91", e.Message);
            FtpProxy http = new FtpProxy(FtpProxyType.HttpConnect, "127.0.0.1", 8889);
            e = Assert.Throws<FtpException>(() => Open(true, http, Servers.HostName));
            Assert.Contains("407", e.Message);

            // a proxy that sends less of its reply than the client reads and then closes the connection
            System.Net.Sockets.TcpListener proxy = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            int port = ((IPEndPoint)proxy.LocalEndpoint).Port;
            System.Threading.Tasks.Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                    using (System.Net.Sockets.TcpClient c = proxy.AcceptTcpClient())
                    {
                        c.GetStream().Read(new byte[512], 0, 512);
                        c.GetStream().Write(new byte[] { 0 }, 0, 1);
                    }
            });
            foreach (FtpProxyType type in new[] { FtpProxyType.Socks4, FtpProxyType.Socks5 })
            {
                e = Assert.Throws<FtpException>(() => Open(true, new FtpProxy(type, "127.0.0.1", port), Servers.HostName));
                Assert.Equal(FtpExceptionStatus.ConnectionClosed, e.Status);
            }
            proxy.Stop();
        }
    }
}
