/*
 * Moves LED program files (XML documents rooted at LED) and the media they reference between
 * machines, either over a direct TCP link or through an FTP server. Static members hold state
 * shared by all instances: the root folder, the loaded programs, their page names and a use count
 * per media file. LoadLSP and LoadPage fill that state and rewrite media paths inside the XML.
 * Over TCP one side calls SendLSP while the other runs Doing, using length-prefixed text messages
 * and acknowledged raw chunks for file bodies. Over FTP, FtpSendLSP uploads a program with its
 * changed media and prunes unused ones, and FtpGetLsp downloads newer content. SetRoot, and
 * SetOwner where prefixes matter, must run first, since every path is root joined to a relative
 * name.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Xml;
using System.Threading;
using System.Xml.Serialization;

namespace NetManager
{
    /// <summary>
    /// One instance serves one link: a TCP peer, created from host and port or from an accepted
    /// TcpClient, or an FTP session created from credentials; the static members are shared by all
    /// of them.
    /// </summary>
    public class Processor
    {
        /// <summary>
        /// Chunk size of 102400 bytes; _SendFile and ReceiveFile both cut file bodies at this size,
        /// so both peers must use the same value for the receiver's reads to line up with the
        /// sender's chunks.
        /// </summary>
        const int BUF_SIZE = 1024 * 100;        //100K

        /// <summary>
        /// Socket of the TCP peer; Stop closes it so that a Read blocked in Doing throws and the
        /// loop can end.
        /// </summary>
        public TcpClient client;
        /// <summary>
        /// reader and writer wrap the same NetworkStream, set up in Init; every message and file
        /// chunk in both directions passes through them, so only one exchange can run on a link at
        /// a time.
        /// </summary>
        BinaryReader reader;
        BinaryWriter writer;
        /// <summary>
        /// Set by Stop; Doing checks it before each read and before reconnecting.
        /// </summary>
        public bool bStop = false;
        /// <summary>
        /// Folder prefix joined to relative names by plain concatenation (root + name), so it needs
        /// a trailing separator, e.g. C:\led\ plus Image\a.jpg gives C:\led\Image\a.jpg.
        /// </summary>
        public static string root;
        /// <summary>
        /// Loaded programs keyed by the LSP file name without its folder, each mapping to the media
        /// files its pages reference, in the order LoadPage found them.
        /// </summary>
        public static Dictionary<string, List<FileInfo>> lsps = new Dictionary<string, List<FileInfo>>();
        /// <summary>
        /// Page Name attributes of each loaded program, keyed the same way as lsps.
        /// </summary>
        public static Dictionary<string, List<string>> lsp_pages = new Dictionary<string, List<string>>();
        /// <summary>
        /// Reference count per media file full path across all loaded programs, kept by
        /// MediaFileUsed.
        /// </summary>
        public static Dictionary<string, int> mediafileuse = new Dictionary<string, int>();

        /// <summary>
        /// strOwner is the bare owner name used in FTP file patterns; sOwner adds an underscore and
        /// is prefixed to copied media file names. Both are set by SetOwner.
        /// </summary>
        static string strOwner = "";
        static string sOwner = "";

        /// <summary>
        /// Serializer for the refresh list, which records the media already on the FTP server
        /// together with their size and time.
        /// </summary>
        private XmlSerializer XML_FILTLIST = new XmlSerializer(typeof(List<MyFileInfo>));

        /// <summary>
        /// Copies file_name into root\type\ under the owner prefix, overwriting any earlier copy
        /// and creating the folder first. Example: root C:\led\, type Image, sOwner ab_ and file
        /// D:\p\x.jpg give C:\led\Image\ab_x.jpg.
        /// </summary>
        private static void CopyFile(string type, string file_name)
        {
            if (!Directory.Exists(root + type))
                Directory.CreateDirectory(root + type);
            File.Copy(file_name, root + type + "\\" + sOwner + System.IO.Path.GetFileName(file_name), true);
        }

        /// <summary>
        /// Collects the media referenced by one page node into files as FileInfo under root:
        /// BgImage, each child of BgSounds, and the FileName of each FileItemBase under FileItem
        /// play items. With bImport each file is first copied into root and its XML node rewritten
        /// to the relative, owner-prefixed path, so the saved program points at the copies. Without
        /// bImport the node text is taken as already relative to root.
        /// </summary>
        public static void LoadPage(List<FileInfo> files, XmlNode page, bool bImport)
        {
            XmlNode node = page.SelectSingleNode("BgImage");
            string strfile;
            if (node != null)
            {
                strfile = node.InnerText;
                if (strfile != "")
                {
                    // Only the background image copy is guarded: if it fails, the node is cleared
                    // and the image is left out of files. Copy failures for sounds or file items
                    // propagate to the caller.
                    if (bImport)
                    {
                        try
                        {
                            CopyFile("Image", strfile);
                            // Example: with sOwner ab_, D:\p\bg.jpg becomes Image\ab_bg.jpg, and
                            // files gets root plus that path.
                            node.InnerText = strfile = "Image\\" + sOwner + System.IO.Path.GetFileName(strfile);
                            files.Add(new FileInfo(root + strfile));
                        }
                        catch (Exception e)
                        {
                            node.InnerText = "";    //原文件不存在，则播放器把此字段设空
                        }
                    }
                    else
                        files.Add(new FileInfo(root + strfile));
                }
            }

            node = page.SelectSingleNode("BgSounds");
            if (node != null)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    strfile = child.InnerText;
                    if (strfile != "")
                    {
                        if (bImport)
                        {
                            CopyFile("Sound", strfile);
                            child.InnerText = strfile = "Sound\\" + sOwner + System.IO.Path.GetFileName(strfile);
                        }
                        files.Add(new FileInfo(root + strfile));
                    }
                }
            }

            node = page.SelectSingleNode("Items");
            if (node != null)
            {
                XmlNodeList nodelist = node.SelectNodes("PlayItem");
                foreach (XmlNode playitem in nodelist)
                {
                    // Only play items whose xsi:type is FileItem carry files; the attribute is
                    // required on every PlayItem here.
                    if (playitem.Attributes["xsi:type"].Value == "FileItem")
                    {
                        XmlNodeList nodelist2 = playitem.SelectSingleNode("Items").SelectNodes("FileItemBase");
                        foreach (XmlNode fileitem in nodelist2)
                        {
                            // The item's xsi:type names the subfolder, so an ImageFileItem lands
                            // in root\ImageFileItem\.
                            string strType = fileitem.Attributes["xsi:type"].Value;
                            XmlNode node_filename = fileitem.SelectSingleNode("FileName");
                            strfile = node_filename.InnerText;
                            if (strfile != "")
                            {
                                if (bImport)
                                {
                                    CopyFile(strType, strfile);
                                    node_filename.InnerText = strfile = strType + "\\" + sOwner + System.IO.Path.GetFileName(strfile);
                                }
                                files.Add(new FileInfo(root + strfile));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Variant used when reading programs rather than importing them. It collects each
        /// referenced media file as a relative path TypeFolder\name, listing each path once, and
        /// rewrites the XML node to root plus that path so a saved copy points at local files. The
        /// folder part comes from the node kind (Image, Sound or the item's xsi:type); only the
        /// file name is kept from the path in the XML.
        /// </summary>
        public static void LoadPage(List<string> files, XmlNode page)
        {
            XmlNode node = page.SelectSingleNode("BgImage");
            string strfile;
            if (node != null)
            {
                strfile = node.InnerText;
                if (strfile != "")
                {
                    // Example: Image\ab_bg.jpg and D:\x\ab_bg.jpg both give Image\ab_bg.jpg, and
                    // the node becomes root + Image\ab_bg.jpg.
                    strfile = "Image\\" + System.IO.Path.GetFileName(strfile);
                    node.InnerText = root + strfile;
                    // The check keeps a file used on several pages, or by several programs parsed
                    // into the same list, listed once.
                    if (!files.Contains(strfile))
                        files.Add(strfile);
                }
            }

            node = page.SelectSingleNode("BgSounds");
            if (node != null)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    strfile = child.InnerText;
                    if (strfile != "")
                    {
                        strfile = "Sound\\" + System.IO.Path.GetFileName(strfile);
                        child.InnerText = root + strfile;
                        if (!files.Contains(strfile))
                            files.Add(strfile);
                    }
                }
            }

            node = page.SelectSingleNode("Items");
            if (node != null)
            {
                XmlNodeList nodelist = node.SelectNodes("PlayItem");
                foreach (XmlNode playitem in nodelist)
                {
                    if (playitem.Attributes["xsi:type"].Value == "FileItem")
                    {
                        XmlNodeList nodelist2 = playitem.SelectSingleNode("Items").SelectNodes("FileItemBase");
                        foreach (XmlNode fileitem in nodelist2)
                        {
                            string strType = fileitem.Attributes["xsi:type"].Value;
                            XmlNode node_filename = fileitem.SelectSingleNode("FileName");
                            strfile = node_filename.InnerText;
                            if (strfile != "")
                            {
                                // Same relative-path rule as above, with the item's xsi:type as
                                // the folder.
                                strfile = strType + "\\" + System.IO.Path.GetFileName(strfile);
                                node_filename.InnerText = root + strfile;
                                if (!files.Contains(strfile))
                                    files.Add(strfile);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads an LSP file and registers it. Media from the optional GlobalPage and from every
        /// child of LED/Pages go into one list, and page names into another. With bImport the
        /// rewritten XML is saved into root under the same file name. The program is then stored in
        /// lsps and lsp_pages under its bare file name, and its media use counts are raised.
        /// LED/Pages must exist and each page needs a Name attribute.
        /// </summary>
        public static void LoadLSP(string name, bool bImport)
        {
            List<FileInfo> files = new List<FileInfo>();
            List<string> pages = new List<string>();

            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(name);

            // GlobalPage media come first in the list when that node is present.
            XmlNode node = xdoc.SelectSingleNode("LED/GlobalPage");
            if (node != null)
                LoadPage(files, node, bImport);

            XmlNode pagesNode = xdoc.SelectSingleNode("LED/Pages");
            foreach (XmlNode page in pagesNode.ChildNodes)
            {
                LoadPage(files, page, bImport);
                pages.Add(page.Attributes["Name"].Value);
            }

            // Saving happens only after all pages are rewritten, so a copy failure part way
            // through leaves nothing saved in root.
            if (bImport)
                xdoc.Save(root + System.IO.Path.GetFileName(name));
            // Indexing by file name replaces any earlier entry with the same name.
            lsps[System.IO.Path.GetFileName(name)] = files;
            MediaFileUsed(System.IO.Path.GetFileName(name), true);
            lsp_pages[System.IO.Path.GetFileName(name)] = pages;
        }

        /// <summary>
        /// Adds or removes one reference for each media file of a loaded program, keyed by full
        /// path. Example: two programs both using Image\a.jpg raise its count to 2; releasing one
        /// leaves 1, releasing the other drops it to 0 and removes the key. Releasing a path with
        /// no entry does nothing. name must be a key of lsps, or the lookup throws.
        /// </summary>
        public static void MediaFileUsed(string name, bool bAdd)
        {
            List<FileInfo> files = lsps[name];
            foreach (FileInfo file in files)
            {
                if (mediafileuse.ContainsKey(file.FullName))
                {
                    if (bAdd)
                        mediafileuse[file.FullName]++;
                    else
                    {
                        mediafileuse[file.FullName]--;
                        if (mediafileuse[file.FullName] <= 0)
                            mediafileuse.Remove(file.FullName);
                    }
                }
                else if (bAdd)
                    mediafileuse[file.FullName] = 1;
            }
        }

        /// <summary>
        /// Reading variant: appends the program's media to files as relative TypeFolder\name paths
        /// (see the second LoadPage) and, with bSave, writes the path-rewritten XML into root under
        /// its file name. It does not touch lsps or the use counts, so it can parse programs
        /// fetched only for inspection, as ClearFTPFiles does with bSave false.
        /// </summary>
        public static void LoadLSP(string name, List<string> files, bool bSave)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(name);

            XmlNode node = xdoc.SelectSingleNode("LED/GlobalPage");
            if (node != null)
                LoadPage(files, node);

            XmlNode pagesNode = xdoc.SelectSingleNode("LED/Pages");
            foreach (XmlNode page in pagesNode.ChildNodes)
            {
                LoadPage(files, page);
            }

            // When name already lies in root, this overwrites the source with the rewritten copy.
            if (bSave)
                xdoc.Save(root + System.IO.Path.GetFileName(name));
        }

        /// <summary>
        /// Rewrites a program's media paths to root-based ones and saves it into root; the
        /// collected list is discarded.
        /// </summary>
        public static void LoadLSP(string lspfilename)
        {
            List<string> files = new List<string>();
            LoadLSP(lspfilename, files, true);
        }

        /// <summary>
        /// Registers each *.lsp directly in root without importing, so their nodes must already
        /// hold paths relative to root.
        /// </summary>
        public static void LoadLSPs()
        {
            string[] files = System.IO.Directory.GetFiles(root, "*.lsp");
            foreach (string file in files)
                LoadLSP(file, false); 
        }

        /// <summary>
        /// Sets the prefix that all path-building calls use; with bLoadlsp it also loads the
        /// programs found there.
        /// </summary>
        public static void SetRoot(string the_root, bool bLoadlsp)
        {
            root = the_root;
            if(bLoadlsp)
                LoadLSPs();
        }

        /// <summary>
        /// TCP client side: stores the peer's address and the login name; nothing connects until
        /// Connect.
        /// </summary>
        public Processor(string the_name, string the_host, ushort the_port)
        {
            name = the_name;
            host = the_host;
            port = the_port;
        }
        string name;
        string host;
        UInt16 port;

        string FtpIp;
        UInt16 FtpPort;
        string FtpUser;
        string FtpPwd;

        public bool bConnected = false;
        /// <summary>
        /// 是否正在传输数据
        /// </summary>
        public bool bUsed = false;

        /// <summary>
        /// 外部查询时保留缓存信息
        /// </summary>
        public String state = "";

        /// <summary>
        /// FTP session; its StateChanged events keep ftpConnected current.
        /// </summary>
        public Rebex.Net.Ftp _ftp;
        /// <summary>
        /// Set true on Ready and false on Disconnected by StateChanged, and cleared by the
        /// constructor's failure paths; each FTP method tests it first.
        /// </summary>
        public bool ftpConnected = false;

        private long nTranTotal = 0;    // the total bytes count need to be transferred
        private long nTranValue = 0;    // those bytes already transferred

        /// <summary>
        /// Progress callback taking a total, a done count and a message. FTP transfers report
        /// through it via TransferProgressProxy, and the FTP methods post status text with it.
        /// </summary>
        public MyProgress OnTransfer = null;

        /// <summary>
        /// Callbacks that Doing invokes for the matching received command; play passes the program
        /// name, the others pass null.
        /// </summary>
        public NetHandler PlayHandler = null;
        public NetHandler PauseHandler = null;
        public NetHandler StopHandler = null;
        public NetHandler StateHandler = null;

        /// <summary>
        /// Progress of the current SendLSP: total bytes it will send and bytes sent so far,
        /// reported by State while bUsed is set.
        /// </summary>
        public ulong uSumSendBytes;
        public ulong uSendedBytes;

        /// <summary>
        /// FTP side: connects, and only if the session reached Ready (ftpConnected set by
        /// StateChanged) logs in, selects binary transfers and applies the encoding named by
        /// ftpEncoding. Failures leave ftpConnected false instead of throwing, so callers test it
        /// after construction.
        /// </summary>
        public Processor(string ftpip, UInt16 ftpport, string ftpuser, string ftppwd, string ftpEncoding)
        {
            this.FtpIp = ftpip;
            this.FtpPort = ftpport;
            this.FtpUser = ftpuser;
            this.FtpPwd = ftppwd;

            this._ftp = new Rebex.Net.Ftp();
            // Handlers are attached before Connect so that the state change raised while
            // connecting is seen.
            this._ftp.StateChanged += new Rebex.Net.FtpStateChangedEventHandler(this.StateChanged);
            this._ftp.TransferProgress += new Rebex.Net.FtpTransferProgressEventHandler(this.TransferProgressProxy);
            try
            {
                this._ftp.Connect(ftpip, ftpport);
            }
            catch (Exception e)
            {
                ftpConnected = false;
            }

            if (ftpConnected)
            {
                try
                {
                    this._ftp.Login(ftpuser, ftppwd);
                    this._ftp.SetTransferType(Rebex.Net.FtpTransferType.Binary);
                    this._ftp.Encoding = System.Text.Encoding.GetEncoding(ftpEncoding);
                }
                catch (Exception e)
                {
                    ftpConnected = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Ends both kinds of link. bStop stops Doing's loop and its reconnects, closing the client
        /// unblocks a pending Read, and an open FTP transfer is aborted before disconnecting.
        /// </summary>
        public void Stop()
        {
            bStop = true;
            if (client != null)
                client.Close();
            if (ftpConnected)
            {
                _ftp.Abort();
                _ftp.Disconnect();
            }
        }

        /// <summary>
        /// Forwards FTP progress to OnTransfer, using the nTranTotal the caller set before the
        /// transfer began. A state equal to the enum's default value is reported with the message
        /// finish.
        /// </summary>
        private void TransferProgressProxy(object sender, Rebex.Net.FtpTransferProgressEventArgs e)
        {
            nTranValue = e.BytesTransfered;
            string s;
            if (e.State == default(Rebex.Net.FtpTransferState))
                s = "finish";
            else
                s = "";
            if (OnTransfer != null)
                OnTransfer(nTranTotal, nTranValue, s);
        }

        /// <summary>
        /// Other states leave the flag as it was.
        /// </summary>
        private void StateChanged(object sender, Rebex.Net.FtpStateChangedEventArgs e)
        {
            if (e.NewState == Rebex.Net.FtpState.Disconnected)
                ftpConnected = false;
            else if (e.NewState == Rebex.Net.FtpState.Ready)
                ftpConnected = true;
        }


        /// <summary>
        /// Server side: wraps an accepted connection; the peer's first message is read with
        /// WaitLogin.
        /// </summary>
        public Processor(TcpClient the_client)
        {
            Init(the_client);
        }

        /// <summary>
        /// Binds reader and writer to the client's stream; Connect calls it again for each new
        /// socket.
        /// </summary>
        protected void Init(TcpClient the_client)
        {
            client = the_client;
            bConnected = client.Connected;
            NetworkStream ns = client.GetStream();
            reader = new BinaryReader(ns);
            writer = new BinaryWriter(ns);
        }

        /// <summary>
        /// Reconnects the TCP client: the old socket is closed first, a new one is opened to host
        /// and port, and the login message is sent. If opening the socket throws, it returns false.
        /// </summary>
        public bool Connect()
        {
            try
            {
                if (client != null) client.Close();     //重连前关闭原连接
                Init(new TcpClient(host, port));
                Login(name);
            }
            catch (Exception ex)
            {
                return false;
            }
            bConnected = client.Connected;
            return client.Connected;
        }

        /// <summary>
        /// Sends one message: a 4-byte little-endian length from BinaryWriter, then the text in the
        /// system default encoding; Read reverses this. Example: ping goes out as 04 00 00 00
        /// followed by its 4 bytes. Write errors are not thrown; they only clear bConnected.
        /// </summary>
        public void Write(string line)
        {
            try
            {
                byte[] bytes = Encoding.Default.GetBytes(line);
                writer.Write(bytes.Length);
                writer.Write(bytes);
                writer.Flush();
            }
            catch (Exception ex)
            {
                bConnected = false;
            }
        }

        /// <summary>
        /// Skipped while a transfer is running (bUsed), since a message written then would land
        /// amid file data on the same stream. The result is whatever Write last left in bConnected.
        /// </summary>
        public bool Ping()
        {
            try
            {
                if (!bUsed)
                    Write("ping");
            }
            catch (Exception ex)
            {
                bConnected = false;
            }
            return bConnected;
        }

        /// <summary>
        /// When idle it queries the peer by sending state and waiting for the reply. During a
        /// transfer it reports local progress instead of using the socket, e.g. with 300 of 1000
        /// bytes sent, state holds the progress text ending 300/1000. It returns false only when
        /// the exchange throws.
        /// </summary>
        public bool State()
        {
            try
            {
                if (!bUsed)
                {
                    Write("state");
                    state = Read();
                    return true;
                }
                else
                {
                    state = String.Format("正在传输...{0}/{1}", uSendedBytes, uSumSendBytes);
                    return true;  //正处于传输状态，可以ping成功
                }
            }
            catch (Exception ex)
            {
                bConnected = false;
            }
            return false;
        }

        /// <summary>
        /// Reads one length-prefixed message; blocks until it arrives and throws if the stream
        /// ends.
        /// </summary>
        public string Read()
        {
            int len = reader.ReadInt32();
            byte[] bytes = reader.ReadBytes(len);
            return Encoding.Default.GetString(bytes);
        }

        /// <summary>
        /// Expects login|name as the first message and returns name; any other first message gives
        /// null.
        /// </summary>
        public string WaitLogin()
        {
            string line = Read();
            string[] cmd = line.Split('|');
            if (cmd[0] == "login")
                return cmd[1];
            return null;
        }

        public void Login(string name)
        {
            Write("login|" + name);
        }

        /// <summary>
        /// Peer loop that reads commands until Stop, splitting each at |. For file and lsp the body
        /// follows in the same stream, so they are handled inline before the next read. Any
        /// exception, such as a dropped link or a bad field, waits 5 seconds and reconnects through
        /// Connect unless stopped in the meantime. Unknown commands are ignored.
        /// </summary>
        public void Doing()
        {
            while (!bStop)
            {
                try
                {
                    string line = Read();
                    if (line != null)
                    {
                        string[] cmd = line.Split('|');
                        switch (cmd[0])
                        {
                            case "ping":
                                break;
                            case "file":
                                // Fields: cmd[1] is the name, cmd[2] the length in bytes and
                                // cmd[3] the time text, parsed with Convert.ToDateTime in the
                                // current culture.
                                ReceiveFile(cmd[1], int.Parse(cmd[2]), Convert.ToDateTime(cmd[3]));
                                break;
                            case "lsp":
                                ReceiveLSP(cmd[1], int.Parse(cmd[2]), Convert.ToDateTime(cmd[3]));
                                break;
                            case "state":
                                if (StateHandler != null)
                                    StateHandler.Invoke(null); 
                                break;
                            case "play":
                                if (PlayHandler != null)
                                    PlayHandler.Invoke(cmd[1]); 
                                break;
                            case "pause":
                                if (PauseHandler != null)
                                    PauseHandler.Invoke(null); 
                                break;
                            case "stop":
                                if (StopHandler != null)
                                    StopHandler.Invoke(null); 
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (!bStop)
                        Thread.Sleep(new TimeSpan(0, 0, 5));
                    if (!bStop)
                        Connect();
                }
            }
        }

        /// <summary>
        /// Sends the body of root + name as raw chunks of up to BUF_SIZE with no length prefix.
        /// After each chunk it waits for the Int32 the receiver returns, which keeps both sides in
        /// step. Example: a 256000-byte file goes as 102400, 102400 and 51200 bytes. uSendedBytes
        /// grows by each chunk for State to report.
        /// </summary>
        void _SendFile(string name)
        {
            FileStream fs = File.OpenRead(root + name);
            BinaryReader br = new BinaryReader(fs);
            int file_length = (int)fs.Length;
            while (file_length > 0)
            {
                byte[] bytes = br.ReadBytes(BUF_SIZE);
                writer.Write(bytes);
                writer.Flush();
                reader.ReadInt32();

                file_length -= bytes.Length;

                uSendedBytes += (ulong)(bytes.Length);
            }
            fs.Close();
        }

        /// <summary>
        /// Announces the file with its name, byte length and last-write time as text, then streams
        /// the body; the peer's Doing routes it to ReceiveFile.
        /// </summary>
        public void SendFile(string name)
        {
            FileInfo fi = new FileInfo(root + name);
            // The time is written with DateTime.ToString in the sender's culture and parsed back
            // with Convert.ToDateTime, so both peers need compatible date formats.
            Write(String.Format("file|{0}|{1}|{2}", name, fi.Length, fi.LastWriteTime.ToString()));
            _SendFile(name);
        }

        /// <summary>
        /// Throws unless root + name resolves to a path strictly below root, compared without
        /// regard to case. Example: with root C:\led\, Image\a.jpg gives C:\led\Image\a.jpg and
        /// passes, while ..\x.jpg resolves to C:\x.jpg and throws. An empty root is taken as the
        /// current directory.
        /// </summary>
        private static void CheckInsideRoot(string name)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(root + name);
            // The length test rejects a target equal to root itself, such as an empty name.
            if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || target.Length <= baseDir.Length)
                throw new IOException("File name is outside the root folder: " + name);
        }

        /// <summary>
        /// Receives a file announced by SendFile into root + name, reading chunks the same way
        /// _SendFile cut them. After each chunk it replies with the bytes that were still remaining
        /// before it; for 256000 bytes the replies are 256000, 153600 and 51200. Finally the file
        /// takes the sender's time, so a later ReceiveLSP comparison finds it current.
        /// </summary>
        public void ReceiveFile(string name, int length, DateTime dt)
        {
            CheckInsideRoot(name);
            FileStream fs;
            try
            {
                fs = new FileStream(root + name, FileMode.Create);
            }
            catch(Exception e)
            {
                // Only the first path part is created, so name may hold one folder level, e.g.
                // Image\a.jpg.
                string[] diraa = name.Split('\\');
                Directory.CreateDirectory(root + diraa[0]);
                fs = new FileStream(root + name, FileMode.Create);
            }
            BinaryWriter bw = new BinaryWriter(fs);
            while (length > 0)
            {
                byte[] bytes = null;
                if (length > BUF_SIZE)
                    bytes = reader.ReadBytes(BUF_SIZE);
                else
                    bytes = reader.ReadBytes(length);
                bw.Write(bytes);
                writer.Write(length);
                writer.Flush();

                length -= bytes.Length;
            }
            bw.Flush();
            fs.Close();

            FileInfo fi = new FileInfo(root + name);
            fi.LastWriteTime = dt;
        }

        /// <summary>
        /// Sends a program and the media the peer lacks: the lsp header and body, a media count,
        /// then one line per file as folder\name|time|length. The peer (ReceiveLSP) replies with a
        /// count and the names it needs. Each name is checked against root, added to uSumSendBytes
        /// and sent with SendFile, and a final play|name starts playback. bUsed is held meanwhile
        /// so Ping and State leave the socket alone. name must be a key of lsps.
        /// </summary>
        public void SendLSP(String name)
        {
            bUsed = true;
            uSendedBytes = uSumSendBytes = 0;
            List<string> files = new List<string>();
            List<FileInfo> fifiles = lsps[name];
            if (fifiles != null)
            {
                FileInfo fi = new FileInfo(root + name);
                uSumSendBytes += (ulong)fi.Length;
                Write(String.Format("lsp|{0}|{1}|{2}", name, fi.Length, fi.LastWriteTime.ToString()));
                _SendFile(name);
                // The count goes as its own message so the peer knows how many lines follow.
                Write(fifiles.Count.ToString());
                foreach (FileInfo file in fifiles)
                {
                    // Only the last folder of each media path is sent, so names are relative to
                    // root, e.g. C:\led\Image\a.jpg becomes Image\a.jpg.
                    string[] dir = file.DirectoryName.Split(new char[] { '\\', '/' });
                    Write(dir[dir.Length - 1] + "\\" + file.Name + "|" + file.LastWriteTime.ToString() + "|" + file.Length.ToString());
                }
                // The whole reply list is read before any file is sent, because the peer writes
                // its list completely before Doing returns to reading.
                int cnt = int.Parse(Read());
                while (cnt-- > 0)
                {
                    string line = Read();
                    CheckInsideRoot(line);
                    uSumSendBytes += (ulong)(new FileInfo(root + line).Length);
                    files.Add(line);
                }
                foreach (string file in files)
                    SendFile(file);
                Write(String.Format("play|{0}", name));
            }
            bUsed = false;
        }

        /// <summary>
        /// Appends the entries of a serialized MyFileInfo list to myinfolst. A missing file adds
        /// nothing, and content that fails to deserialize is ignored.
        /// </summary>
        private void LoadFileInfosFromFile(string fn, List<MyFileInfo> myinfolst)
        {
            if (File.Exists(fn))
            {
                FileStream fs = new FileStream(fn, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
                try
                {
                    List<MyFileInfo> myfileinfos = XML_FILTLIST.Deserialize(fs) as List<MyFileInfo>;
                    foreach (MyFileInfo fi in myfileinfos)
                    {
                        myinfolst.Add(fi);
                    }
                }
                catch (Exception e)
                {
                }
                finally
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Overwrites fn with the serialized list.
        /// </summary>
        private void SaveFileInfosToFile(string fn, List<MyFileInfo> myinfolst)
        {
            FileStream fs = new FileStream(fn, FileMode.Create, FileAccess.Write, FileShare.Read);
            XML_FILTLIST.Serialize(fs, myinfolst);
            fs.Close();
        }

        /// <summary>
        /// Rebuilds des from src through MyFileInfo.GetFileInfo, one entry per file in the same
        /// order.
        /// </summary>
        private void ConvertFileInfos(List<FileInfo> src, List<MyFileInfo> des)
        {
            des.Clear();
            foreach (FileInfo fi in src)
            {
                MyFileInfo myinfo = new MyFileInfo();
                myinfo.GetFileInfo(fi);
                des.Add(myinfo);
            }
        }

        private void GetFileInfosFromLsp(string lsp, List<MyFileInfo> myinfolst)
        {
            ConvertFileInfos(lsps[lsp], myinfolst);
        }

        /// <summary>
        /// Replaces fnlst with the paths of flst in the same order, so an index in one addresses
        /// the same file in the other.
        /// </summary>
        private void GetFileNameList(List<MyFileInfo> flst, List<string> fnlst)
        {
            fnlst.Clear();
            foreach (MyFileInfo f in flst)
            {
                fnlst.Add(f.path);
            }
        }

        /// <summary>
        /// Picks which of the program's media need uploading by comparing with the server-side list
        /// by file name only. A file goes to newlst if it is absent from lstD, or if its size
        /// differs or it is newer than recorded; lstD is updated to match so it can be saved as the
        /// new list. Example: recorded a.jpg is 100 bytes and local a.jpg is 120, so its full path
        /// goes to newlst and the record becomes 120 bytes with the local time.
        /// </summary>
        private void CompFileInfos(List<FileInfo> lstS, List<MyFileInfo> lstD, List<string> newlst)
        {
            string fn; 
            MyFileInfo mfi;

            // Names are gathered before any entries are appended, so files added during this call
            // are not matched by later ones.
            List<string> fnLstD = new List<string>();
            foreach (MyFileInfo f in lstD)
                fnLstD.Add(Path.GetFileName(f.path));

            foreach (FileInfo fs in lstS)
            {
                fn = Path.GetFileName(fs.FullName);
                int i = fnLstD.IndexOf(fn);

                if (i >= 0) // 已存在
                {
                    mfi = lstD[i];
                    if(fs.Length != mfi.size || fs.LastWriteTime > mfi.modifytime)
                    {
                        newlst.Add(fs.FullName);

                        lstD[i].path = fs.FullName;
                        lstD[i].size = fs.Length;
                        lstD[i].modifytime = fs.LastWriteTime;
                    }
                }
                else
                {
                    newlst.Add(fs.FullName);
                    mfi = new MyFileInfo();
                    mfi.path = fs.FullName;
                    mfi.modifytime = fs.LastWriteTime;
                    mfi.size = fs.Length;
                    lstD.Add(mfi);
                }
            }
        }

        /// <summary>
        /// Downloads the program for a player named P_H_X (exactly three parts) together with its
        /// media, choosing P_H_X.lsp, then P_H_ALL.lsp, then P_ALL.lsp from the server root.
        /// Returns the local path when a new program was fetched, an empty string when none exists
        /// or the local copy is not older, and Error for a bad name, no session or any failure.
        /// </summary>
        public string FtpGetLsp(string name)
        {
            //查看channel是否OK
            if (!ftpConnected)
                return "Error";

            try
            {
                string pn, hn, lspfn;

                string[] cs = name.Split('_');
                if (cs.Length == 3)
                {
                    pn = cs[0];
                    hn = cs[1];
                    
                }
                else
                    return "Error";

                DateTime lastDT = DateTime.Now;
                lspfn = "";

                _ftp.ChangeDirectory("/");

                if (_ftp.FileExists(name + ".lsp"))
                    lspfn = name + ".lsp";
                else if (_ftp.FileExists(String.Format("{0}_{1}_ALL.lsp", pn, hn)))
                    lspfn = String.Format("{0}_{1}_ALL.lsp", pn, hn);
                else if (_ftp.FileExists(String.Format("{0}_ALL.lsp", pn)))
                    lspfn = String.Format("{0}_ALL.lsp", pn);

                if(!lspfn.Equals(String.Empty))
                {
                    lastDT = _ftp.GetFileDateTime(lspfn);

                    // Compares in UTC against the server's time. The local copy is later stamped
                    // with that same value, so an unchanged program is not fetched again.
                    if (!File.Exists(root + lspfn) || File.GetLastWriteTimeUtc(root + lspfn) < lastDT)
                    {
                        nTranTotal = _ftp.GetFileLength(lspfn);
                        OnTransfer(nTranTotal, 0, String.Format("正在下载新节目文件{0}……", lspfn));

                        _ftp.GetFile(lspfn, root + lspfn);
                    }
                    else
                        return "";
                }
                else
                    return lspfn;

                lspfn = root + lspfn;

                //本地文件时间设置为远程时间
                File.SetLastWriteTimeUtc(lspfn, lastDT);

                //载入节目文件，获取相关图媒体文件名列表
                List<string> mediafns = new List<string>();

                // Saving rewrites the program's media paths to root-based ones and lists them as
                // folder\name.
                LoadLSP(lspfn, mediafns, true);

                //获取远程图媒体文件（判断是否已经存在且时间是否一致，决定是否下载）
                string[] subDir;

                string subDirName;
                foreach (string mediafn in mediafns)
                {
                    // Each name has the form folder\file, e.g. ImageFileItem\a.jpg: the folder is
                    // created locally and entered on the server, then left again with the
                    // parent-folder change.
                    CheckInsideRoot(mediafn);
                    subDir = mediafn.Split('\\');
                    subDirName = subDir[0];

                    //下载子目录 Images，Sounds
                    if (!Directory.Exists(root + subDirName))
                    {
                        Directory.CreateDirectory(root + subDirName);
                    }
                    //下载图媒体文件.
                    _ftp.ChangeDirectory(subDirName);
                    lastDT = _ftp.GetFileDateTime(subDir[1]);
                    if (!File.Exists(root + mediafn) || File.GetLastWriteTimeUtc(root + mediafn) < lastDT)
                    {
                        nTranTotal = _ftp.GetFileLength(subDir[1]);
                        OnTransfer(nTranTotal, 0, String.Format("正在下载播放内容文件{0}……", subDir[1]));

                        _ftp.GetFile(subDir[1], root + mediafn);

                        // Media are stamped with the current time rather than the server's, which
                        // still compares as not older on the next run unless the server copy
                        // changes later.
                        File.SetLastWriteTimeUtc(root + mediafn, System.DateTime.Now.ToUniversalTime());
                    }
                    _ftp.ChangeDirectory("..");
                }

                return lspfn;
            }
            catch (Exception e)
            {
            }

            return "Error";
        }

        /// <summary>
        /// Example: owner ab gives strOwner ab and sOwner ab_. Set it before imports and before FTP
        /// calls that build owner patterns.
        /// </summary>
        public static void SetOwner(string owner)
        {
            strOwner = owner;
            sOwner = strOwner + "_";
        }

        /// <summary>
        /// 字符编码由默认编码转换为GB18030
        /// </summary>
        /// <param name="sValue">原编码的字符串</param>
        /// <returns></returns>
        public string UnicodeConvert(string sValue)
        {
            // Encodes sValue with the system default encoding, converts those bytes to GB18030 and
            // decodes them as GB18030 characters.
            Encoding Default = Encoding.Default;
            Encoding GB18030 = Encoding.GetEncoding("GB18030");

            byte[] srcBytes = Default.GetBytes(sValue);
            byte[] desBytes = Encoding.Convert(Default, GB18030, srcBytes);
            char[] desChars = new char[GB18030.GetCharCount(desBytes, 0, desBytes.Length)];
            GB18030.GetChars(desBytes, 0, desBytes.Length, desChars, 0);

            string ss = new string(desChars);
            return ss;
        }

        /// <summary>
        /// Publishes a loaded program through FTP. It reads the server's owner refresh list to
        /// learn which media are already there, then uploads new or changed media into folders
        /// named after their local parent folder. For each target in ledlsps it uploads the program
        /// as target.lsp, first deleting the older programs an ALL target replaces. Last it prunes
        /// unused media with ClearFTPFiles and uploads the updated list. A failing stage reports
        /// through OnTransfer and returns, and the later stages are not run.
        /// </summary>
        public void FtpSendLSP(String name, List<string> ledlsps)
        {
            if (!ftpConnected)
                return;
            bUsed = true;

            List<string> subFiles = new List<string>();

            List<MyFileInfo> newMyFileInfos = new List<MyFileInfo>();

            List<FileInfo> fifiles = lsps[name];
            bool b = false;

            nTranTotal = 100;
            nTranValue = 0;
            if (OnTransfer != null)
                OnTransfer(nTranTotal, nTranValue, "开始发送节目文件（" + name + "）");

            // Example: owner ab gives ab_refresh.lst, kept in the server's current folder and
            // staged in root.
            string strRefreshFile = strOwner + "_refresh.lst";
            try
            {
                if (_ftp.FileExists(strRefreshFile))
                {
                    nTranTotal = _ftp.GetFileLength(strRefreshFile);
                    _ftp.GetFile(strRefreshFile, root + strRefreshFile);
                    if (File.Exists(root + strRefreshFile))
                    {
                        LoadFileInfosFromFile(root + strRefreshFile, newMyFileInfos);
                        // An empty list is treated like a missing one.
                        if (newMyFileInfos.Count != 0)
                        {
                            CompFileInfos(fifiles, newMyFileInfos, subFiles);
                        }
                        else
                            b = true;
                    }
                    else
                        b = true;
                }
                else
                    b = true;
            }
            catch (Exception e)
            {
                OnTransfer(nTranTotal, nTranValue, "获取文件更新列表失败。");
                return; 
            }

            // Without a usable list, each media file of the program is uploaded and recorded.
            if (b)
            {
                foreach (FileInfo file in fifiles)
                {
                    MyFileInfo myFileInfo = new MyFileInfo();
                    myFileInfo.GetFileInfo(file);
                    newMyFileInfos.Add(myFileInfo);
                    subFiles.Add(file.FullName);
                }
            }

            foreach (string file in subFiles)
            {
                string[] subDir;

                string subDirName;
                string pathED;

                subDir = file.Split(new char[] { '\\', '/' });
                // The local parent folder becomes the server folder, e.g.
                // C:\led\ImageFileItem\ab_a.jpg goes to ImageFileItem/ab_a.jpg; the session
                // returns to the parent folder after each file.
                subDirName = subDir[subDir.Length - 2];

                try
                {
                    if (!_ftp.DirectoryExists(subDirName))
                    {
                        _ftp.CreateDirectory(subDirName);
                    }
                    _ftp.ChangeDirectory(subDirName);
                }
                catch (Exception e)
                {
                    OnTransfer(nTranTotal, nTranValue, "创建或打开目录(" + subDirName + ")失败。");
                    return;
                }

                nTranTotal = new FileInfo(file).Length;
                if (OnTransfer != null)
                    OnTransfer(nTranTotal, nTranValue, "发送文件 " + file + " ...");
                try
                {
                    pathED = subDir[subDir.Length - 1];
                    _ftp.PutFile(file, pathED);
                }
                catch (Exception e)
                {
                    OnTransfer(nTranTotal, nTranValue, "发送文件 " + file + " 失败。");
                    return;
                }

                try
                {
                    _ftp.ChangeDirectory("..");
                }
                catch (Exception e)
                {
                    OnTransfer(nTranTotal, nTranValue, "返回根目录失败。");
                    return;
                }
            }

            try
            {
                foreach (string item in ledlsps)
                {
                    string[] pp = item.Split('_');

                    #region 分发到全部或某工程
                    // Example: target x_ALL removes each <strOwner>_*.lsp on the server, and
                    // x_h1_ALL removes <strOwner>_h1_*.lsp; other targets remove nothing. A
                    // listing failure skips deletion, and the new program is uploaded after the
                    // deletion so it stays.
                    if (pp.Length == 2 && pp[1].Equals("ALL"))
                    {
                        string[] backupFiles;
                        try
                        {
                            backupFiles = _ftp.GetNameList(strOwner + "_*.lsp");
                        }
                        catch { backupFiles = null; }
                        if (backupFiles != null)
                        {
                            foreach (string backFile in backupFiles)
                            {
                                _ftp.DeleteFile(backFile);
                            }
                        }
                    }
                    else if (pp.Length == 3 && pp[2].Equals("ALL"))
                    {
                        string[] backupFiles;
                        try
                        {
                            backupFiles = _ftp.GetNameList(strOwner + "_" + pp[1] + "_*.lsp");
                        }
                        catch { backupFiles = null; }
                        if (backupFiles != null)
                        {
                            foreach (string backFile in backupFiles)
                            {
                                _ftp.DeleteFile(backFile);
                            }
                        }
                    }
                    #endregion

                    File.Copy(root + name, root + item + ".lsp", true);   // 拷贝节目，恢复原名

                    _ftp.PutFile(root + item + ".lsp", item + ".lsp");
                    File.Delete(root + item + ".lsp");    // 删除临时文件
                }

                // Pruning runs after all targets are uploaded, so the new programs are among those
                // read when deciding which media are still referenced.
                ClearFTPFiles(ref newMyFileInfos);

                SaveFileInfosToFile(root + strRefreshFile, newMyFileInfos);
                _ftp.PutFile(root + strRefreshFile, strRefreshFile);
                File.Delete(root + strRefreshFile);    // 删除临时文件
            }
            catch{
                OnTransfer(nTranTotal, nTranValue, "发送节目表文件失败。");
                return;
            }
            if (OnTransfer != null)
                OnTransfer(nTranTotal, nTranValue, "发送文件 " + name + " 完成。");
        }

        /// <summary>
        /// Deletes owner media on the server that no owner program references, and drops the
        /// records in oldfiles that were deleted or are unreferenced. It downloads each
        /// &lt;strOwner&gt;_*.lsp into root\temp (emptied first), collects their media as
        /// folder\name and checks five item folders. If no references are found, no server file is
        /// deleted.
        /// </summary>
        public void ClearFTPFiles(ref List<MyFileInfo> oldfiles)
        {
            nTranTotal = 100;
            nTranValue = 0;
            if (OnTransfer != null)
                OnTransfer(nTranTotal, nTranValue, "开始清理FTP服务器上不再需要的文件...");

            // Only these folders are scanned; media in the Image and Sound folders that LoadPage
            // uses for backgrounds are not pruned here.
            string[] subdirs = new string[] { "TextFileItem", "ImageFileItem", "FlashFileItem", "MediaFileItem", "WordFileItem" };
            if (!ftpConnected)
                return;

            string rootTempDir = root + "temp";
            if (!Directory.Exists(rootTempDir))
            {
                Directory.CreateDirectory(rootTempDir);
            }
            else
            {
                string[] files = Directory.GetFiles(rootTempDir, "*.*");
                foreach (string f in files)
                {
                    File.Delete(rootTempDir + "\\" + Path.GetFileName(f) );
                }
            }

            if(OnTransfer != null)
                OnTransfer(nTranTotal, nTranValue, "获取服务器中所有LSP文件...");
            // Programs go to temp so that parsing them does not replace programs in root.
            _ftp.GetFiles(strOwner + "_*.lsp", rootTempDir);
            string[] files2 = Directory.GetFiles(rootTempDir, "*.lsp");

            List<string> ftpFileLst = new List<string>();
            List<string> newlfileslst = new List<string>();

            GetFileNameList(oldfiles, newlfileslst);
            if (OnTransfer != null)
                OnTransfer(nTranTotal, nTranValue, "分析不再需要的文件...");
            foreach (string fs in files2)
            {
                LoadLSP(fs, ftpFileLst, false);
            }

            if (ftpFileLst.Count > 0)
            {
                foreach (string subdir in subdirs)
                {
                    _ftp.ChangeDirectory("/");
                    if (_ftp.DirectoryExists(subdir))
                    {
                        _ftp.ChangeDirectory(subdir);
                        try
                        {
                            // A listing failure is treated as an empty folder.
                            files2 = _ftp.GetNameList(strOwner + "_*.*");
                        }
                        catch { files2 = null; }
                        if (files2 != null)
                        {
                            foreach (string foldFile in files2)
                            {
                                if (!ftpFileLst.Contains(subdir + "\\" + foldFile))
                                {
                                    if (_ftp.FileExists(foldFile))
                                    {
                                        if(OnTransfer != null)
                                            OnTransfer(nTranTotal, nTranValue, "删除文件 " + subdir + "\\" + foldFile);
                                        _ftp.DeleteFile(foldFile);
                                    }
                                    // oldfiles and newlfileslst are parallel lists. After a
                                    // removal the name list is rebuilt so later indexes still
                                    // match. The lookup uses root + folder\name because the
                                    // records hold full local paths.
                                    int idx = newlfileslst.IndexOf(root + subdir + "\\" + foldFile);
                                    if (idx >= 0)
                                    {
                                        oldfiles.RemoveAt(idx);
                                        GetFileNameList(oldfiles, newlfileslst);
                                    }
                                }// if
                            }// foreach
                        }
                        _ftp.ChangeDirectory("..");
                    }
                }

                // Indexes are gathered first and removed from the highest down, so each removal
                // leaves the remaining indexes valid; e.g. indexes 1 and 3 are removed as 3, then
                // 1.
                List<int> newlist = new List<int>();

                foreach (MyFileInfo fi in oldfiles)
                {
                    // Records are compared as parent\name, the same form LoadPage produces.
                    string[] dir = fi.path.Split(new char[] { '\\', '/' });
                    string p = dir[dir.Length - 2] + "\\" + dir[dir.Length - 1];
                    if (!ftpFileLst.Contains(p))
                    {
                        newlist.Add(oldfiles.IndexOf(fi));
                    }
                }

                for (int i=newlist.Count-1; i>= 0; i--)
                {
                    oldfiles.RemoveAt(newlist[i]);
                }
            }
        }

        /// <summary>
        /// Receiver side of SendLSP: stores the program, then reads the media list and replies with
        /// the entries missing locally or differing in length or last-write time. Time equality
        /// works because ReceiveFile stamps each file with the time the sender reported in the same
        /// text form.
        /// </summary>
        public void ReceiveLSP(string name, int length, DateTime dt)
        {
            ReceiveFile(name, length, dt);
            int cnt = int.Parse(Read());
            List<string> files = new List<string>();
            while (cnt-- > 0)
            {
                string line = Read();
                string[] cmd = line.Split('|');
                FileInfo fi = new FileInfo(root + cmd[0]);
                if (!fi.Exists || fi.Length != int.Parse(cmd[2]) ||
                    !(fi.LastWriteTime.Equals(Convert.ToDateTime(cmd[1]))))
                    files.Add(cmd[0]);
            }
            Write(files.Count.ToString());
            foreach (string file in files)
            {
                Write(file);
            }
        }

        /// <summary>
        /// Refreshes local copies of player status files from the server's Status folder. On the
        /// first run, when there is no local Status folder, it fetches all
        /// &lt;strOwner&gt;_*_Status.txt. Later runs check only the players in leds and fetch a
        /// file when it is missing locally or older than the server copy. Errors are swallowed.
        /// </summary>
        public void FtpGetLEDState(List<string> leds)
        {
            if (!ftpConnected)
                return;

            try
            {
                if (!_ftp.DirectoryExists("Status"))
                {
                    return;
                }
                else
                {
                    _ftp.ChangeDirectory("Status");

                    try
                    {
                        string rootStatus = root + "Status";
                        string localfn;
                        DateTime lastDT;

                        if (!Directory.Exists(rootStatus))
                        {
                            Directory.CreateDirectory(rootStatus);

                            nTranTotal = 100;
                            nTranValue = 0;
                            if (OnTransfer != null)
                                OnTransfer(nTranTotal, nTranValue, "正在下载状态文件...");

                            _ftp.GetFiles(strOwner + "_*_Status.txt", rootStatus);
                            foreach (string f in Directory.GetFiles(rootStatus))    //本地文件时间设为服务器上的时间，过时的状态才显示为断开
                                File.SetLastWriteTimeUtc(f, _ftp.GetFileDateTime(Path.GetFileName(f)));
                        }
                        else
                        {
                            foreach (string led in leds)
                            {
                                if (_ftp.FileExists(led + "_Status.txt"))
                                {
                                    lastDT = _ftp.GetFileDateTime(led + "_Status.txt");
                                    localfn = rootStatus + "\\" + led + "_Status.txt";

                                    if (File.Exists(localfn))
                                    {
                                        if (File.GetLastWriteTimeUtc(localfn) < lastDT)
                                        {
                                            File.Delete(localfn);

                                            nTranTotal = _ftp.GetFileLength(led + "_Status.txt");
                                            nTranValue = 0;
                                            if (OnTransfer != null)
                                                OnTransfer(nTranTotal, nTranValue, "正在下载状态文件 " + led + "_Status.txt ...");
                                            _ftp.GetFile(led + "_Status.txt", localfn);
                                            File.SetLastWriteTimeUtc(localfn, lastDT);
                                        }
                                        else
                                            continue;
                                    }
                                    else
                                    {
                                        nTranTotal = _ftp.GetFileLength(led + "_Status.txt");
                                        nTranValue = 0;
                                        if (OnTransfer != null)
                                            OnTransfer(nTranTotal, nTranValue, "正在下载状态文件 " + led + "_Status.txt ...");
                                        _ftp.GetFile(led + "_Status.txt", localfn);
                                        File.SetLastWriteTimeUtc(localfn, lastDT);
                                    }
                                }
                                else
                                    continue;
                            }
                        }
                    }
                    finally
                    {
                        // Returning to the parent folder in finally keeps later FTP calls relative
                        // to the starting folder even when a download fails.
                        _ftp.ChangeDirectory("..");
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Uploads the local file ledname into the server's Status folder under its own file name,
        /// creating /Status if it is absent. Returns false with no session or on any FTP error.
        /// </summary>
        public bool FtpSendLEDState(string ledname)
        {
            if (!ftpConnected)
                return false;
            try
            {
                if (!_ftp.DirectoryExists("Status"))
                {
                    _ftp.CreateDirectory("/Status");
                }
                try
                {
                    _ftp.ChangeDirectory("Status");
                    _ftp.PutFile(ledname, Path.GetFileName(ledname));
                }
                finally
                {
                    _ftp.ChangeDirectory("..");
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
