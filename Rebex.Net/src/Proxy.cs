/*
 * Opens and drives FTP connections and parses server replies, either directly or through a proxy
 * that FtpProxy describes. FtpControl asks the active FtpProxy for a ProxySocket and connects it,
 * blocking until the asynchronous connect completes. It then reads the control channel in small
 * non-blocking steps: Read returns null until a full reply has arrived and keeps its partial state
 * between calls. Helpers in FtpParse take the reply text apart to get sizes, times, directories,
 * passive endpoints and file names. ProxyNone carries out accept, connect and listen on a plain
 * socket and reports through a ProxyAsyncResult, which stores one result or error, signals
 * completion once and allows End to run only once.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;

namespace Rebex.Net
{
    /// <summary>
    /// Performs socket operations with no proxy in between. Each Begin method reports through
    /// _asyncResult, and every path ends in a single Finish call, so the caller's callback and the
    /// completion flag fire exactly once.
    /// </summary>
    internal class ProxyNone : ProxyBase
    {
        public ProxyNone(Socket s)
            : base(s)
        {
        }

        /// <summary>
        /// Blocks on Accept, so the whole accept, including Finish and the callback, completes on
        /// the calling thread before the handle is returned. The accepted socket replaces the
        /// listening one, which is then closed; from then on this object represents the data
        /// connection.
        /// </summary>
        public override IAsyncResult BeginAccept(AsyncCallback callback, object state)
        {
            this.Begin("Accept", callback, state);
            try
            {
                Socket listener = this.Socket;
                this.SetSocket(listener.Accept());
                listener.Close();
            }
            catch (Exception error)
            {
                this.SetError(error);
            }
            finally
            {
                this.Finish();
            }
            return this._asyncResult;
        }

        /// <summary>
        /// Connects asynchronously; Connect1 completes the operation, turning any failure into a
        /// ConnectFailure error.
        /// </summary>
        public override IAsyncResult BeginConnect(IPEndPoint endPoint, AsyncCallback callback, object state)
        {
            this.Begin("Connect", callback, state);
            this.Socket.BeginConnect(endPoint, new AsyncCallback(this.Connect1), null);
            return this._asyncResult;
        }

        /// <summary>
        /// Resolves the name asynchronously and passes the port as the async state, so Connect0 can
        /// build the endpoint without another field. The chain runs BeginResolve, then Connect0,
        /// then BeginConnect, then Connect1, and Connect1 calls Finish.
        /// </summary>
        public override IAsyncResult BeginConnect(string serverName, int serverPort, AsyncCallback callback, object state)
        {
            this.Begin("Connect", callback, state);
            Dns.BeginResolve(serverName, new AsyncCallback(this.Connect0), serverPort);
            return this._asyncResult;
        }

        /// <summary>
        /// Binds to the same local address the control connection uses, with port 0 so the system
        /// picks a free port. The resulting endpoint, with its real port, is the operation's
        /// result. The method completes synchronously, like BeginAccept.
        /// </summary>
        public override IAsyncResult BeginListen(ProxyBase controlSocket, AsyncCallback callback, object state)
        {
            this.Begin("Listen", callback, state);
            try
            {
                // Binding to the control socket's address keeps the listener on the interface the
                // server can already reach.
                IPEndPoint localEndPoint = new IPEndPoint(((IPEndPoint)controlSocket.Socket.LocalEndPoint).Address, 0);
                this.Socket.Bind(localEndPoint);
                // Backlog 0 is enough because the socket only expects one incoming data connection
                // before BeginAccept replaces it.
                this.Socket.Listen(0);
                this._asyncResult.SetResult((IPEndPoint)this.Socket.LocalEndPoint);
            }
            catch (Exception error)
            {
                this.SetError(error);
            }
            finally
            {
                this.Finish();
            }
            return this._asyncResult;
        }

        /// <summary>
        /// Second step of a connect by name. Every exit path calls Finish exactly once: a resolve
        /// failure, any other exception, or a successful hand-off to Connect1, which finishes
        /// later.
        /// </summary>
        private void Connect0(IAsyncResult result)
        {
            try
            {
                int port = (int)result.AsyncState;
                IPHostEntry hostEntry;
                IPEndPoint remoteEndPoint;
                try
                {
                    hostEntry = Dns.EndResolve(result);
                }
                catch (SocketException resolveError)
                {
                    // A SocketException thrown while resolving is wrapped with
                    // NameResolutionFailure status, so callers can tell DNS failures apart from
                    // connect failures.
                    this.SetError(new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "ResolveFailed"), ProxySocketExceptionStatus.NameResolutionFailure, resolveError));
                    this.Finish();
                    return;
                }
                // Only the first resolved address is tried. If the list is empty, indexing throws
                // and the outer catch reports that raw exception.
                remoteEndPoint = new IPEndPoint(hostEntry.AddressList[0], port);
                this.Socket.BeginConnect(remoteEndPoint, new AsyncCallback(this.Connect1), null);
            }
            catch (Exception error)
            {
                this.SetError(error);
                this.Finish();
            }
        }

        /// <summary>
        /// Final step of both connect paths. Finish runs in finally, so the completion flag and
        /// callback fire whether or not EndConnect threw.
        /// </summary>
        private void Connect1(IAsyncResult asyncResult)
        {
            try
            {
                this.Socket.EndConnect(asyncResult);
            }
            catch (Exception error)
            {
                this.SetError(new ProxySocketException(error.Message, ProxySocketExceptionStatus.ConnectFailure, error));
            }
            finally
            {
                this.Finish();
            }
        }
     }
}


namespace Rebex.Net
{
    /// <summary>
    /// Completion record for one proxy operation. The worker sets a result or an error, then calls
    /// Finish once. The consumer calls End once, which either returns the result or rethrows the
    /// stored error.
    /// </summary>
    internal class ProxyAsyncResult : IAsyncResult
    {
        private object _asyncObject;
        private AsyncCallback _callback;
        private bool _completed;
        private bool _endCalled;
        private Exception _error;
        private string _method;
        private ManualResetEvent _resetEvent;
        private object _result;
        private object _stateObject;

        public ProxyAsyncResult(object asyncObject, string method, AsyncCallback callback, object state)
        {
            this._result = null;
            this._error = null;
            this._completed = false;
            this._endCalled = false;
            this._resetEvent = new ManualResetEvent(false);
            this._asyncObject = asyncObject;
            this._callback = callback;
            this._stateObject = state;
            this._method = method;
        }

        /// <summary>
        /// A second call throws InvalidOperationException naming the method, even when the first
        /// call had thrown the stored error, because the flag is set before that throw.
        /// </summary>
        public object End(string method)
        {
            if (this._endCalled)
            {
                object[] args = new object[] { method };
                throw new InvalidOperationException(Messages.GetString("EndAlreadyCalled", args));
            }
            this._endCalled = true;
            if (this._error != null)
            {
                throw this._error;
            }
            return this._result;
        }

        /// <summary>
        /// Sets the flag before signalling and before the callback, so a callback that calls End or
        /// reads IsCompleted sees the operation as done.
        /// </summary>
        public void Finish()
        {
            this._completed = true;
            this._resetEvent.Set();
            if (this._callback != null)
            {
                this._callback(this);
            }
        }

        /// <summary>
        /// SetError and SetResult each clear the other, so whichever was called last decides what
        /// End returns or throws.
        /// </summary>
        public void SetError(Exception error)
        {
            this._result = null;
            this._error = error;
        }

        public void SetResult(object result)
        {
            this._result = result;
            this._error = null;
        }

        public void Wait()
        {
            Wait(this);
        }

        /// <summary>
        /// Spins on IsCompleted with 1 ms sleeps instead of blocking on AsyncWaitHandle, so it
        /// works for any IAsyncResult, including ones whose handle is never signalled.
        /// </summary>
        public static void Wait(IAsyncResult result)
        {
            while (!result.IsCompleted)
            {
                Thread.Sleep(1);
            }
        }

        public bool Wait(int timeout)
        {
            return Wait(this, timeout);
        }

        /// <summary>
        /// Returns true once the operation completes, or false when the deadline passes. Timeout is
        /// in milliseconds and a DateTime tick is 100 ns, so 10,000 ticks make a millisecond: a
        /// timeout of 500 gives a deadline 5,000,000 ticks ahead. A timeout of 0 sets the deadline
        /// to long.MaxValue and a negative one skips the check, so both wait until completion.
        /// </summary>
        public static bool Wait(IAsyncResult result, int timeout)
        {
            long deadline;
            if (timeout > 0)
            {
                deadline = DateTime.Now.Ticks + (timeout * 0x2710L);
            }
            else
            {
                deadline = 0x7fffffffffffffffL;
            }
            while (!result.IsCompleted)
            {
                if (timeout >= 0)
                {
                    long now = DateTime.Now.Ticks;
                    if (now > deadline)
                    {
                        return false;
                    }
                }
                Thread.Sleep(1);
            }
            return true;
        }

        public object AsyncObject
        {
            get
            {
                return this._asyncObject;
            }
        }

        public object AsyncState
        {
            get
            {
                return this._stateObject;
            }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                return this._resetEvent;
            }
        }

        public AsyncCallback Callback
        {
            get
            {
                return this._callback;
            }
        }

        /// <summary>
        /// Always reports false, including for the operations that BeginAccept and BeginListen
        /// finish before returning.
        /// </summary>
        public bool CompletedSynchronously
        {
            get
            {
                return false;
            }
        }

        public bool IsCompleted
        {
            get
            {
                return this._completed;
            }
        }

        public string Method
        {
            get
            {
                return this._method;
            }
        }

    }
}

namespace Rebex.Net
{
    using System;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;

    /// <summary>
    /// Download step of a data transfer: each call moves at most one buffer from the data socket
    /// into the destination stream.
    /// </summary>
    internal class FtpDataDownload : FtpData
    {
        public FtpDataDownload(Ftp ftp, Stream stream) : base(ftp, stream, FtpTransferState.Downloading)
        {
        }

        /// <summary>
        /// Return values: 0 means nothing arrived during the 100-microsecond poll or Receive read
        /// nothing; -1 means the socket polled readable but had no bytes, which on a socket means
        /// the peer closed the connection; a positive value is the number of bytes written.
        /// </summary>
        protected override int DoTransfer()
        {
            if (this._socket.Available == 0)
            {
                if (!this._socket.Socket.Poll(100, SelectMode.SelectRead))
                {
                    return 0;
                }
                if (this._socket.Available == 0)
                {
                    return -1;
                }
            }
            int received = this._socket.Receive(this._array);
            if (received == 0)
            {
                return 0;
            }
            // When _ftpStream is set, data goes through its WriteInternal instead of straight to
            // _stream.
            if (this._ftpStream == null)
            {
                this._stream.Write(this._array, 0, received);
                return received;
            }
            this._ftpStream.WriteInternal(this._array, 0, received);
            return received;
        }
    }
}

namespace Rebex.Net
{
    using System;
    using System.Collections;
    using System.Net;

    /// <summary>
    /// Proxy settings for FTP. Type, host, port and credentials feed CreateSocket, and bypass rules
    /// live in the wrapped WebProxy. This is how the object implements IWebProxy.
    /// </summary>
    public class FtpProxy : IWebProxy
    {
        private NetworkCredential _credentials;
        private string _host;
        private int _port;
        private WebProxy _proxy;
        private FtpProxyType _type;

        /// <summary>
        /// Defaults are no proxy, no host, port 21 (the standard FTP port) and no credentials. The
        /// other constructors set the same defaults first, then go through the property setters, so
        /// their arguments get the same checks.
        /// </summary>
        public FtpProxy()
        {
            this._credentials = null;
            this._type = FtpProxyType.None;
            this._host = null;
            this._port = 0x15;
            this._proxy = new WebProxy();
        }

        public FtpProxy(FtpProxyType proxyType, string host, int port)
        {
            this._credentials = null;
            this._type = FtpProxyType.None;
            this._host = null;
            this._port = 0x15;
            this._proxy = new WebProxy();
            this.Type = proxyType;
            this.Host = host;
            this.Port = port;
        }

        public FtpProxy(FtpProxyType proxyType, string host, int port, NetworkCredential credentials)
        {
            this._credentials = null;
            this._type = FtpProxyType.None;
            this._host = null;
            this._port = 0x15;
            this._proxy = new WebProxy();
            this.Type = proxyType;
            this.Host = host;
            this.Port = port;
            this.Credentials = credentials;
        }

        public FtpProxy(FtpProxyType proxyType, string host, int port, string username)
        {
            this._credentials = null;
            this._type = FtpProxyType.None;
            this._host = null;
            this._port = 0x15;
            this._proxy = new WebProxy();
            this.Type = proxyType;
            this.Host = host;
            this.Port = port;
            // A user name alone gets an empty password, never a null one.
            this.Credentials = new NetworkCredential(username, "");
        }

        public FtpProxy(FtpProxyType proxyType, string host, int port, bool bypassOnLocal, NetworkCredential credentials)
        {
            this._credentials = null;
            this._type = FtpProxyType.None;
            this._host = null;
            this._port = 0x15;
            this._proxy = new WebProxy();
            this.Type = proxyType;
            this.Host = host;
            this.Port = port;
            this.BypassProxyOnLocal = bypassOnLocal;
            this.Credentials = credentials;
        }

        public FtpProxy(FtpProxyType proxyType, string host, int port, bool bypassOnLocal, string[] bypassList, NetworkCredential credentials)
        {
            this._credentials = null;
            this._type = FtpProxyType.None;
            this._host = null;
            this._port = 0x15;
            this._proxy = new WebProxy();
            this.Type = proxyType;
            this.Host = host;
            this.Port = port;
            this.BypassProxyOnLocal = bypassOnLocal;
            this.BypassList = bypassList;
            this.Credentials = credentials;
        }

        /// <summary>
        /// Shallow copy: the clone gets the same NetworkCredential reference, so changing UserName
        /// or Password on one changes the other.
        /// </summary>
        internal FtpProxy Clone()
        {
            return new FtpProxy { Type = this.Type, Host = this.Host, Port = this.Port, BypassProxyOnLocal = this.BypassProxyOnLocal, BypassList = this.BypassList, Credentials = this.Credentials };
        }

        /// <summary>
        /// Maps the proxy type onto the socket layer's proxy type. FTP-level proxy types fall to
        /// ProxyType.None, and the socket then connects to _host and _port directly, where the FTP
        /// proxy itself is reached. Credentials are passed only for SOCKS and HTTP CONNECT.
        /// </summary>
        internal ProxySocket CreateSocket()
        {
            ProxyType proxyType;
            switch (this._type)
            {
                case FtpProxyType.Socks4:
                    proxyType = ProxyType.Socks4;
                    break;

                case FtpProxyType.Socks4a:
                    proxyType = ProxyType.Socks4a;
                    break;

                case FtpProxyType.Socks5:
                    proxyType = ProxyType.Socks5;
                    break;

                case FtpProxyType.HttpConnect:
                    proxyType = ProxyType.HttpConnect;
                    break;

                default:
                    proxyType = ProxyType.None;
                    break;
            }
            string userName = null;
            string password = null;
            if ((proxyType != ProxyType.None) && (this._credentials != null))
            {
                userName = this._credentials.UserName;
                password = this._credentials.Password;
            }
            return new ProxySocket(proxyType, this._host, this._port, userName, password);
        }

        /// <summary>
        /// A bypassed destination is returned unchanged; otherwise the result is the proxy URI that
        /// SetAddress builds from the current type, host and port.
        /// </summary>
        public Uri GetProxy(Uri destination)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }
            if (this._proxy.IsBypassed(destination))
            {
                return destination;
            }
            this.SetAddress();
            return this._proxy.Address;
        }

        /// <summary>
        /// SetAddress runs first so the check uses the current settings. WebProxy treats a null
        /// Address as bypassed, so type None reports every host as bypassed.
        /// </summary>
        public bool IsBypassed(Uri host)
        {
            if (host == null)
            {
                throw new ArgumentNullException("host");
            }
            this.SetAddress();
            return this._proxy.IsBypassed(host);
        }

        private void SetAddress()
        {
            string scheme;
            switch (this._type)
            {
                case FtpProxyType.None:
                    this._proxy.Address = null;
                    return;

                case FtpProxyType.Socks4:
                    scheme = "socks4";
                    break;

                case FtpProxyType.Socks4a:
                    scheme = "socks4a";
                    break;

                case FtpProxyType.Socks5:
                    scheme = "socks5";
                    break;

                case FtpProxyType.HttpConnect:
                    scheme = "http";
                    break;

                default:
                    scheme = "ftp";
                    break;
            }
            this._proxy.Address = new Uri(scheme + "://" + this._host + ":" + this._port);
        }

        public ArrayList BypassArrayList
        {
            get
            {
                return this._proxy.BypassArrayList;
            }
        }

        /// <summary>
        /// Stored in the wrapped WebProxy, which interprets the entries. Null is rejected, so an
        /// empty array is the way to clear the list.
        /// </summary>
        public string[] BypassList
        {
            get
            {
                return this._proxy.BypassList;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                this._proxy.BypassList = value;
            }
        }

        public bool BypassProxyOnLocal
        {
            get
            {
                return this._proxy.BypassProxyOnLocal;
            }
            set
            {
                this._proxy.BypassProxyOnLocal = value;
            }
        }

        /// <summary>
        /// Only NetworkCredential, or null, is accepted, because CreateSocket and the UserName and
        /// Password properties read the user name and password from it directly.
        /// </summary>
        public ICredentials Credentials
        {
            get
            {
                return this._credentials;
            }
            set
            {
                if ((value != null) && !(value is NetworkCredential))
                {
                    throw new NotSupportedException(Messages.GetString("ArgumentUnsupportedCredential"));
                }
                this._credentials = (NetworkCredential) value;
            }
        }

        public string Host
        {
            get
            {
                return this._host;
            }
            set
            {
                this._host = value;
            }
        }

        /// <summary>
        /// Setting a password when no credentials exist yet creates an empty NetworkCredential
        /// first; UserName does the same.
        /// </summary>
        public string Password
        {
            get
            {
                if (this._credentials == null)
                {
                    return null;
                }
                return this._credentials.Password;
            }
            set
            {
                if (this._credentials == null)
                {
                    this._credentials = new NetworkCredential();
                }
                this._credentials.Password = value;
            }
        }

        /// <summary>
        /// Accepts the TCP port range 1 to 65535.
        /// </summary>
        public int Port
        {
            get
            {
                return this._port;
            }
            set
            {
                if ((value < 1) || (value > 0xffff))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this._port = value;
            }
        }

        /// <summary>
        /// Enum.IsDefined rejects integers cast to FtpProxyType that match no named member.
        /// </summary>
        public FtpProxyType Type
        {
            get
            {
                return this._type;
            }
            set
            {
                if (!Enum.IsDefined(typeof(FtpProxyType), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this._type = value;
            }
        }

        public string UserName
        {
            get
            {
                if (this._credentials == null)
                {
                    return null;
                }
                return this._credentials.UserName;
            }
            set
            {
                if (this._credentials == null)
                {
                    this._credentials = new NetworkCredential();
                }
                this._credentials.UserName = value;
            }
        }
    }
}

namespace Rebex.Net
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;

    /// <summary>
    /// Static helpers that take the text of FTP replies apart. Most expect a full reply line: a
    /// three-character code, a separator, text, then a line break. Any parse failure becomes an
    /// FtpException with ServerProtocolViolation status that names the command.
    /// </summary>
    internal sealed class FtpParse
    {
        private FtpParse()
        {
        }

        /// <summary>
        /// Formats an endpoint as six comma-separated numbers: four address bytes, then the port
        /// split into high and low bytes. Port 1025 gives 4,1, because 4 × 256 + 1 = 1025.
        /// </summary>
        public static string EndPointToString(IPEndPoint endPoint)
        {
            byte[] addressBytes = ProxySocket.GetAddressBytes(endPoint.Address);
            int port = endPoint.Port;
            object[] args = new object[] { addressBytes[0], addressBytes[1], addressBytes[2], addressBytes[3], (port >> 8) & 0xff, port & 0xff };
            return string.Format("{0},{1},{2},{3},{4},{5}", args);
        }

        /// <summary>
        /// Returns the text between index 4 and the first CR or LF, trimmed, which drops the reply
        /// code and separator. The text must contain a line break at or after index 4; otherwise
        /// Substring throws.
        /// </summary>
        public static string ParseDescription(string text)
        {
            char[] lineBreaks = new char[] { '\n', '\r' };
            return text.Substring(4, text.IndexOfAny(lineBreaks) - 4).Trim();
        }

        /// <summary>
        /// Any failure, including a malformed reply or a number that does not fit in a long, is
        /// reported as a SIZE parse error.
        /// </summary>
        public static long ParseFileLength(string text)
        {
            try
            {
                return long.Parse(ParseDescription(text));
            }
            catch
            {
                object[] args = new object[] { "SIZE" };
                throw new FtpException(Messages.GetString(typeof(FtpStrings), "CannotParse", args), FtpExceptionStatus.ServerProtocolViolation);
            }
        }

        /// <summary>
        /// Expects 14 digits in the form yyyyMMddHHmmss, optionally followed by a character and one
        /// to three fraction digits, so only lengths 14, 16, 17 and 18 get through. A 14-character
        /// value gets ".0" added, and every value is then padded with zeros to 18 characters.
        /// Milliseconds are read from index 15, so a 14-character value yields 000 and a
        /// 17-character value ending "1" then "2" yields 120. The character at index 14 is skipped
        /// without being checked.
        /// </summary>
        public static DateTime ParseMdtm(string res)
        {
            object[] args;
            string value = ParseDescription(res);
            if (value.Length < 14)
            {
                args = new object[] { "MDTM" };
                throw new FtpException(Messages.GetString(typeof(FtpStrings), "CannotParse", args), FtpExceptionStatus.ServerProtocolViolation);
            }
            if (value.Length > 0x12)
            {
                args = new object[] { "MDTM" };
                throw new FtpException(Messages.GetString(typeof(FtpStrings), "CannotParse", args), FtpExceptionStatus.ServerProtocolViolation);
            }
            if (value.Length == 15)
            {
                args = new object[] { "MDTM" };
                throw new FtpException(Messages.GetString(typeof(FtpStrings), "CannotParse", args), FtpExceptionStatus.ServerProtocolViolation);
            }
            if (value.Length == 14)
            {
                value = value + ".0";
            }
            value = value.PadRight(0x12, '0');
            try
            {
                // The DateTime constructor throws on out-of-range fields, such as month 13; the
                // catch below turns that into an MDTM parse error.
                return new DateTime(int.Parse(value.Substring(0, 4)), int.Parse(value.Substring(4, 2)), int.Parse(value.Substring(6, 2)), int.Parse(value.Substring(8, 2)), int.Parse(value.Substring(10, 2)), int.Parse(value.Substring(12, 2)), int.Parse(value.Substring(15, 3)));
            }
            catch
            {
                args = new object[] { "MDTM" };
                throw new FtpException(Messages.GetString(typeof(FtpStrings), "CannotParse", args), FtpExceptionStatus.ServerProtocolViolation);
            }
        }

        /// <summary>
        /// Extracts a quoted path from the reply text. A doubled quote counts as part of the name
        /// and the scan goes past it, but the doubled quotes are returned as they are, not
        /// collapsed. For a reply text starting "/a""b" followed by a space, the quote at index 3
        /// is doubled, so the scan resumes at 5, stops at the quote at 6 and returns the five
        /// characters /a""b. It returns null if the text does not start with a quote or has no
        /// closing quote.
        /// </summary>
        public static string ParseReplyDirectory(string description)
        {
            description = ParseDescription(description);
            if (description[0] != '"')
            {
                return null;
            }
            int start = 1;
            while (true)
            {
                int quote = description.IndexOf('"', start);
                if (quote < start)
                {
                    return null;
                }
                if (quote == (description.Length - 1))
                {
                    return description.Substring(1, quote - 1);
                }
                if (description[quote + 1] != '"')
                {
                    return description.Substring(1, quote - 1);
                }
                start = quote + 2;
            }
        }

        /// <summary>
        /// Finds six comma-separated numbers in a passive-mode reply and returns an endpoint built
        /// from the port they encode and the address of remoteHost. The four address numbers are
        /// only checked to be bytes; their value is ignored.
        /// </summary>
        public static IPEndPoint ParseResponseEndPoint(string text, IPEndPoint remoteHost)
        {
            string description = ParseDescription(text);
            string digits = "";
            // Cleans the text: digits are kept, commas and dots become dots, other characters are
            // dropped, and a space is kept only after a kept non-space character. Words and
            // brackets therefore vanish, and runs of spaces collapse to one.
            for (int i = 0; i < description.Length; i++)
            {
                char ch = description[i];
                if ((ch != ' ') || ((digits.Length != 0) && (digits[digits.Length - 1] != ' ')))
                {
                    if ((ch >= '0') && (ch <= '9'))
                    {
                        digits = digits + ch;
                        continue;
                    }
                    if ((ch == '.') || (ch == ','))
                    {
                        digits = digits + '.';
                        continue;
                    }
                    if (ch == ' ')
                    {
                        digits = digits + ' ';
                    }
                }
            }
            char[] separators = new char[] { ' ', '.' };
            digits = digits.Trim(separators);
            separators = new char[] { ' ' };
            string[] tokens = digits.Split(separators);
            for (int j = 0; j < tokens.Length; j++)
            {
                separators = new char[] { ' ', '.' };
                digits = tokens[j].Trim(separators);
                // Six groups of 1 to 3 digits joined by five dots are between 11 and 23 characters
                // long, so other tokens are skipped cheaply.
                if ((digits.Length >= 11) && (digits.Length <= 0x17))
                {
                    separators = new char[] { '.' };
                    string[] parts = digits.Split(separators);
                    if (parts.Length == 6)
                    {
                        try
                        {
                            byte.Parse(parts[0]);
                            byte.Parse(parts[1]);
                            byte.Parse(parts[2]);
                            byte.Parse(parts[3]);
                            // Port is the fifth number times 256 plus the sixth: 4 and 1 give
                            // 1025. A number over 255 makes byte.Parse throw, and the token is
                            // skipped.
                            int port = ((byte.Parse(parts[4]) << 8) + byte.Parse(parts[5]));
                            return new IPEndPoint(remoteHost.Address, port);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            object[] args = new object[] { "PASV" };
            throw new FtpException(Messages.GetString(typeof(FtpStrings), "CannotParse", args), FtpExceptionStatus.ServerProtocolViolation);
        }

        /// <summary>
        /// Gets the file name from a store-unique reply. A "FILE:" prefix wins; otherwise the name
        /// is taken after the last " for ", then after the last space. Trailing dots and spaces are
        /// trimmed, so "Opening data connection for abc.txt." gives abc.txt. A match at index 0, or
        /// no match at all, is an STOU parse error.
        /// </summary>
        public static string ParseStoreUniqueFile(string description)
        {
            if (description.StartsWith("FILE:"))
            {
                return description.Substring(5).Trim();
            }
            int start = description.LastIndexOf(" for ");
            if (start > 0)
            {
                start += 5;
            }
            else
            {
                start = description.LastIndexOf(" ");
                if (start > 0)
                {
                    start++;
                }
            }
            if (start > 0)
            {
                char[] trimChars = new char[] { '.', ' ' };
                return description.Substring(start).Trim(trimChars);
            }
            object[] args = new object[] { "STOU" };
            throw new FtpException(Messages.GetString(typeof(FtpStrings), "CannotParse", args), FtpExceptionStatus.ServerProtocolViolation);
        }

        /// <summary>
        /// Decodes only the first Length bytes of the stream's backing array, because GetBuffer can
        /// return unused capacity past that point. Trailing CR and LF are removed and CRLF becomes
        /// LF before splitting on LF, so a lone CR stays inside a line. Empty input gives a
        /// zero-length array.
        /// </summary>
        public static string[] SplitRawList(System.Text.Encoding encoding, MemoryStream buffer)
        {
            string text = encoding.GetString(buffer.GetBuffer(), 0, (int)buffer.Length);
            char[] lineBreaks = new char[] { '\n', '\r' };
            text = text.TrimEnd(lineBreaks).Replace("\r\n", "\n");
            if (text.Length == 0)
            {
                return new string[0];
            }
            lineBreaks = new char[] { '\n' };
            return text.Split(lineBreaks);
        }
    }
}

namespace Rebex.Net
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Reads and writes the FTP control connection. Received text is buffered in _buffer, and each
    /// reply is assembled in _raw and _response across calls. _step records progress, so Read can
    /// be polled and can return null without losing partial data.
    /// </summary>
    internal class FtpControl : IDisposable
    {
        /// <summary>
        /// Limit, in characters, on buffered reply text; ReadLine throws ReplyTooLong once the
        /// buffer grows past it.
        /// </summary>
        private const int MaxResponseLength = 0x10000;
        private const int ResponseBufferLength = 0x1000;
        private byte[] _array;
        /// <summary>
        /// Command bytes sent by Abort: the first four as urgent data and the remaining six as
        /// normal data.
        /// </summary>
        private static readonly byte[] _abort = new byte[] { 0xff, 0xf4, 0xff, 0xf2, 0x41, 0x42, 0x4f, 0x52, 13, 10 };
        private string _buffer;
        private string _codeText;
        private Ftp _ftp;
        /// <summary>
        /// TickCount of the last socket poll, used to limit polling to once every 1000 ms while no
        /// data is pending.
        /// </summary>
        private int _lastPoll;
        private int _offset;
        private string _raw;
        private FtpResponse _response;
        private ProxySocket _socket;
        /// <summary>
        /// 0 means no reply has started, 1 means the first line has been read, and 2 means a
        /// multi-line reply is waiting for its final line.
        /// </summary>
        private int _step;

        /// <summary>
        /// Connects to the proxy itself for the FTP-level proxy types and to the real server for
        /// every other type. The socket from CreateSocket is expected to handle any SOCKS or HTTP
        /// tunnelling.
        /// </summary>
        public FtpControl(Ftp ftp, string serverName, int serverPort)
        {
            this._ftp = null;
            this._socket = null;
            this._raw = null;
            this._offset = 0;
            this._codeText = null;
            this._step = 0;
            this._array = new byte[0x1000];
            this._buffer = "";
            this._response = new FtpResponse();
            this._lastPoll = 0;
            this._socket = ftp.ActiveProxy.CreateSocket();
            this._ftp = ftp;
            IAsyncResult result;
            string host = ftp.ActiveProxy.Host;
            int port = ftp.ActiveProxy.Port;
            switch (ftp.ActiveProxy.Type)
            {
                case FtpProxyType.FtpSite:
                case FtpProxyType.FtpUser:
                case FtpProxyType.FtpOpen:
                    break;

                default:
                    host = serverName;
                    port = serverPort;
                    break;
            }
            // The connect is asynchronous, but ftp.WaitForCompletion blocks here, so the
            // constructor returns only once the connection is up, or it closes the socket and
            // rethrows.
            result = this._socket.BeginConnect(host, port, null, null);
            try
            {
                ftp.WaitForCompletion(result);
                this._socket.EndConnect(result);
            }
            catch (Exception error)
            {
                this._socket.Close();
                throw error;
            }
        }

        /// <summary>
        /// Without a proxy, the first four bytes go as out-of-band data before the six command
        /// bytes. Through a proxy, only the six command bytes are sent.
        /// </summary>
        public void Abort(bool proxy)
        {
            if (!proxy)
            {
                this._socket.Send(_abort, 0, 4, SocketFlags.OutOfBand);
                this._socket.Send(_abort, 4, 6, SocketFlags.None);
            }
            else
            {
                this._socket.Send(_abort, 4, 6, SocketFlags.None);
            }
        }

        public void Dispose()
        {
            if (this._socket != null)
            {
                this._socket.Close();
                this._socket = null;
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Drains and reports whatever bytes are waiting, without adding them to _buffer. Write
        /// calls this before each command so leftover unread data is not taken as part of the next
        /// reply.
        /// </summary>
        public void Flush()
        {
            while (this._socket.Available > 0)
            {
                int count = this._socket.Receive(this._array);
                this._ftp.ReportResponseRead(this._ftp.Encoding.GetString(this._array, 0, count));
            }
        }

        public FtpResponse GetPartialResponse()
        {
            return this._response;
        }

        /// <summary>
        /// Returns the complete reply, or null if no full reply has arrived yet. On a later call,
        /// reading resumes from the saved _raw, _offset and _step. State is reset only when _step
        /// is 0, so a half-read reply is never thrown away.
        /// </summary>
        public FtpResponse Read()
        {
            if (this._step == 0)
            {
                this._raw = "";
                this._offset = 0;
                this._codeText = null;
                this._response.Reset();
            }
            while (true)
            {
                // ReadLine appends one CRLF-terminated line to _raw and moves _step from 0 to 1 on
                // the first line of a reply.
                if (!this.ReadLine(ref this._raw))
                {
                    return null;
                }
                if (this._step == 1)
                {
                    this._offset = this._raw.IndexOf("\r\n");
                    // The first line needs at least a three-character code and a separator before
                    // its CRLF; shorter lines are invalid.
                    if (this._offset < 4)
                    {
                        throw new FtpException(Messages.GetString(typeof(FtpStrings), "InvalidResponse"), FtpExceptionStatus.ServerProtocolViolation);
                    }
                    this._response.SetMessage(this._raw, this._offset);
                    switch (this._raw[3])
                    {
                        case '-':
                            // A dash after the code marks a multi-line reply. The reply ends at a
                            // line that starts with the same code followed by a space, so the
                            // search text includes the preceding CRLF to match only at the start
                            // of a line. For code 220, the search text is CRLF followed by "220 ".
                            this._codeText = "\r\n" + this._response.Code + " ";
                            this._step = 2;
                            break;

                        case ' ':
                            this._step = 0;
                            return this._response;

                        default:
                            throw new FtpException(Messages.GetString(typeof(FtpStrings), "InvalidResponse"), FtpExceptionStatus.ServerProtocolViolation);
                    }
                }
                if (this._step == 2)
                {
                    // The search starts at the first line's CRLF, so the terminator is found only
                    // after ReadLine has appended it. end + 2 is where the final line begins.
                    int end = this._raw.IndexOf(this._codeText, this._offset);
                    if (end >= 0)
                    {
                        this._step = 0;
                        this._response.SetRaw(this._raw, end + 2);
                        return this._response;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true after moving one complete line from _buffer into response. Returns false
        /// when no line is complete and no data can be read now. Throws when the peer has closed
        /// the connection or when the buffer grows past the limit.
        /// </summary>
        private bool ReadLine(ref string response)
        {
            do
            {
                if (this._buffer.Length > 0)
                {
                    int index = this._buffer.IndexOf("\r\n");
                    if (index >= 0)
                    {
                        string line = this._buffer.Substring(0, index);
                        this._ftp.ReportResponseRead(line);
                        response = response + line + "\r\n";
                        this._buffer = this._buffer.Substring(index + 2);
                        if (this._step == 0)
                        {
                            this._step = 1;
                        }
                        return true;
                    }
                }
                int count = this._socket.Available;
                if (count == 0)
                {
                    int now = Environment.TickCount;
                    // Within 1000 ms of the last poll, the method reports no data without touching
                    // the socket, so tight polling loops do not probe the connection every time.
                    if ((now - this._lastPoll) < 0x3e8)
                    {
                        return false;
                    }
                    this._lastPoll = now;
                    if (!this._socket.Socket.Poll(100, SelectMode.SelectRead))
                    {
                        return false;
                    }
                    count = this._socket.Available;
                    // A socket that polls readable but has no bytes available has been closed by
                    // the peer.
                    if (count == 0)
                    {
                        throw new FtpException(Messages.GetString(typeof(FtpStrings), "ConnectionClosed"), FtpExceptionStatus.ConnectionClosed);
                    }
                }
                count = this._socket.Receive(this._array);
                this._buffer = this._buffer + this._ftp.Encoding.GetString(this._array, 0, count);
            }
            while (this._buffer.Length <= 0x10000);
            throw new FtpException(Messages.GetString(typeof(FtpStrings), "ReplyTooLong"), FtpExceptionStatus.ServerProtocolViolation);
        }

        /// <summary>
        /// Discards a reply in progress. Bytes already buffered in _buffer are kept.
        /// </summary>
        public void Reset()
        {
            this._step = 0;
            this._response.Reset();
        }

        public void Write(byte[] command)
        {
            this.Flush();
            this._socket.Send(command);
        }

        public ProxySocket ControlSocket
        {
            get
            {
                return this._socket;
            }
        }

        public IPEndPoint LocalEndPoint
        {
            get
            {
                return this._socket.LocalEndPoint;
            }
        }

        public IPEndPoint RemoteEndPoint
        {
            get
            {
                return this._socket.RemoteEndPoint;
            }
        }

        public int Step
        {
            get
            {
                return this._step;
            }
        }
    }
}

namespace Rebex.Net
{
    using System;

    /// <summary>
    /// Transfer progress for an event. State None forces both byte counts to zero, whatever the
    /// caller passed.
    /// </summary>
    public class FtpTransferProgressEventArgs : EventArgs
    {
        private int _bytesSinceLastEvent;
        private long _bytesTransfered;
        private FtpTransferState _state;

        public FtpTransferProgressEventArgs(FtpTransferState state, long bytesTransfered)
        {
            this._state = state;
            if (state == FtpTransferState.None)
            {
                this._bytesTransfered = 0L;
                this._bytesSinceLastEvent = 0;
            }
            else
            {
                this._bytesTransfered = bytesTransfered;
                this._bytesSinceLastEvent = 0;
            }
        }

        public FtpTransferProgressEventArgs(FtpTransferState state, long bytesTransfered, int bytesSinceLastEvent)
        {
            this._state = state;
            if (state == FtpTransferState.None)
            {
                this._bytesTransfered = 0L;
                this._bytesSinceLastEvent = 0;
            }
            else
            {
                this._bytesTransfered = bytesTransfered;
                this._bytesSinceLastEvent = bytesSinceLastEvent;
            }
        }

        public long BytesSinceLastEvent
        {
            get
            {
                // Stored as an int and widened to long here, to match BytesTransfered.
                return (long) this._bytesSinceLastEvent;
            }
        }

        public long BytesTransfered
        {
            get
            {
                return this._bytesTransfered;
            }
        }

        public FtpTransferState State
        {
            get
            {
                return this._state;
            }
        }
    }
}

namespace Rebex.Net
{
    using System;

    /// <summary>
    /// Passes one raw listing line and its parsed item to a handler. Item is writable, so a handler
    /// can replace the parsed item or set it to null.
    /// </summary>
    public class FtpItemParseEventArgs : EventArgs
    {
        private FtpItem _item;
        private string _rawLine;

        public FtpItemParseEventArgs(string rawLine, FtpItem item)
        {
            this._rawLine = rawLine;
            this._item = item;
        }

        public FtpItem Item
        {
            get
            {
                return this._item;
            }
            set
            {
                this._item = value;
            }
        }

        public string RawLine
        {
            get
            {
                return this._rawLine;
            }
        }
    }
}

namespace Rebex.Net
{
    using System;
    using System.Resources;

    /// <summary>
    /// Message texts. Messages.GetString is called with this type and a key such as "CannotParse",
    /// and the keys match these field names. Placeholders such as {0} are filled from the argument
    /// array, for example with the name of the command that failed.
    /// </summary>
    internal class FtpStrings
    {
        public static readonly string AbortTimeout = "Abort timeout exceeded.";
        public static readonly string AlreadyConnected = "Already connected.";
        public static readonly string ArgumentFileNotInList = "FtpList does not contain file '{0}'.";
        public static readonly string ArgumentIllegalMask = "Illegal characters in mask.";
        public static readonly string ArgumentItemAlreadyInList = "FtpList already contains file '{0}'.";
        public static readonly string ArgumentItemNotInList = "FtpList does not contain the item.";
        public static readonly string ArgumentNullProxy = "Cannot set null proxy.";
        public static readonly string CannotDispose = "Unable to dispose Ftp object while operation is pending.";
        public static readonly string CannotParse = "Unable to parse server response to {0} command.";
        public static readonly string ConnectionClosed = "The server has closed the connection.";
        public static readonly string DemoExpired = "Trial version of Rebex FTP for .NET has expired. Please consider registering at http://www.vendor.example/.";
        public static readonly string InvalidItemType = "Invalid item type.";
        public static readonly string InvalidProxyType = "Invalid proxy type.";
        public static readonly string InvalidResponse = "Invalid FTP response.";
        public static readonly string InvalidResponseCode = "Invalid FTP code.";
        public static readonly string InvalidState = "Unable to perform operation in current state '{0}'.";
        public static readonly string InvalidStateChange = "Cannot change state from '{0}' to '{1}'.";
        public static readonly string InvalidTransfer = "Invalid transfer type.";
        public static readonly string InvalidTransferType = "Invalid transfer type.";
        public static readonly string NotConnected = "Not connected.";
        public static readonly string NotLocked = "Ftp object is not locked.";
        public static readonly string OperationAborted = "The operation was aborted.";
        public static readonly string OperationPending = "Another operation is pending.";
        public static readonly string ReceiveFailure = "Error while receiving response from the server.";
        public static readonly string ReplyTooLong = "FTP response is too long.";
        public static readonly string SendFailure = "Error while sending request to the server.";
        public static readonly string StreamClosed = "Stream is closed.";
        public static readonly string StreamReadNotSupported = "This stream does not support reading.";
        public static readonly string StreamSeekNotSupported = "This stream does not support seek operations.";
        public static readonly string StreamWriteNotSupported = "This stream does not support writing.";
        public static readonly string Timeout = "Timeout exceeded.";
        public static readonly string TransferFailure = "Error while transferring data.";
        public static readonly string UnclassifiableError = "Unclassifiable FTP error.";
        public static readonly string WebRequestInvalidMethod = "Unsupported verb-type.";
        public static readonly string WebRequestInvalidVerbForUpload = "Cannot send data with this verb-type.";
        public static readonly string WebRequestNotSupported = "FtpWebRequest does not support {0}.";
        public static readonly string WebRequestOperationPending = "Cannot set the property while operation is pending.";

        public FtpStrings()
        {
        }
    }
}
