/*
 * Base for proxy-aware sockets: it wraps a Socket together with the proxy host, port and
 * credentials, and tracks at most one pending asynchronous operation in _asyncResult. Begin
 * records a new ProxyAsyncResult and refuses a second one while the first is pending. CancelBegin
 * drops it when starting fails, and the subclass completes it through Finish or SetError. End
 * waits for it and clears the slot so the next Begin is allowed. The two Create factories pick the
 * concrete proxy class, either from a ProxyType or by copying an existing control connection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Net;
using System.Net.Sockets;
using System.Reflection;

namespace Rebex.Net
{
    internal abstract class ProxyBase
    {
        /// <summary>
        /// Non-null from Begin until End or CancelBegin; a second Begin in that window throws
        /// InvalidOperationException.
        /// </summary>
        protected ProxyAsyncResult _asyncResult;
        protected string _proxyHost;
        protected string _proxyPassword;
        protected int _proxyPort;
        protected string _proxyUserName;
        Socket _socket;

        public ProxyBase(Socket socket)
        {
            _proxyUserName = null;
            _proxyPassword = null;
            _proxyHost = null;
            _proxyPort = -1;
            _asyncResult = null;

            _socket = socket;
        }

        protected void Begin(string method, AsyncCallback callback, object state)
        {
            if (_asyncResult != null)
            {
                throw new InvalidOperationException(Messages.GetString("AsyncCallPending"));
            }

            _asyncResult = new ProxyAsyncResult(this, method, callback, state);
        }

        /// <summary>
        /// Clears the pending slot and returns the exception for the caller to throw, turning a
        /// SocketException into a ProxySocketException.
        /// </summary>
        protected Exception CancelBegin(Exception e)
        {
            _asyncResult = null;
            if (e is SocketException)
            {
                return new ProxySocketException((SocketException)e);
            }

            return e;
        }

        /// <summary>
        /// Builds a data socket of the same runtime class as controlSocket by invoking its
        /// constructor that takes a Socket. It then copies the proxy host, port and credentials so
        /// both connections use the same proxy. A ProxyNone control socket yields a plain ProxyNone
        /// with nothing copied.
        /// </summary>
        public static ProxyBase Create(Socket socket, ProxyBase controlSocket)
        {
            if (controlSocket is ProxyNone)
            {
                return new ProxyNone(socket);
            }

            Type type = controlSocket.GetType();
            Object[] args = { socket };

            ProxyBase result = (ProxyBase)type.InvokeMember(null, BindingFlags.CreateInstance, null, null, args);
            result._proxyHost = controlSocket._proxyHost;
            result._proxyPort = controlSocket._proxyPort;
            result._proxyUserName = controlSocket._proxyUserName;
            result._proxyPassword = controlSocket._proxyPassword;
            return result;
        }

        public static ProxyBase Create(Socket socket, ProxyType type, string host, int port, string userName, string password)
        {
            // Only a real proxy type needs a host: null, empty or whitespace-only hosts throw with
            // ProxyNameResolutionFailure, while ProxyType.None accepts any host.
            if (type != ProxyType.None)
            {
                if (host == null)
                {
                    throw new ProxySocketException(Messages.GetString("ArgumentNullHostname"), ProxySocketExceptionStatus.ProxyNameResolutionFailure);
                }
                else if (host.Trim().Length == 0)
                {
                    throw new ProxySocketException(Messages.GetString("ArgumentEmptyHostname"), ProxySocketExceptionStatus.ProxyNameResolutionFailure);
                }
            }

            ProxyBase proxy;
            switch (type)
            {
                case ProxyType.Socks4:
                    proxy = new ProxySocks4(socket);
                    break;
                case ProxyType.Socks4a:
                    proxy = new ProxySocks4a(socket);
                    break;
                case ProxyType.Socks5:
                    proxy = new ProxySocks5(socket);
                    break;
                case ProxyType.HttpConnect:
                    proxy = new ProxyHttpConnect(socket);
                    break;
                // Any type value without its own case, None included, gets the direct ProxyNone.
                default:
                    proxy = new ProxyNone(socket);
                    break;
            }

            proxy._proxyHost = host;
            proxy._proxyPort = port;
            // Null credentials are stored as empty strings, so subclasses never see a null user
            // name or password from this factory.
            if (userName != null)
            {
                proxy._proxyUserName = userName;
            }
            else {
                proxy._proxyUserName = string.Empty;
            }

            if (password != null)
            {
                proxy._proxyPassword = password;
            }
            else {
                proxy._proxyPassword = string.Empty;
            }

            return proxy;
        }

        public abstract IAsyncResult BeginAccept(AsyncCallback callback, object state);

        public abstract IAsyncResult BeginConnect(IPEndPoint endPoint, AsyncCallback callback, object state);

        public abstract IAsyncResult BeginConnect(string serverName, int serverPort, AsyncCallback callback, object state);

        public abstract IAsyncResult BeginListen(ProxyBase controlSocket, AsyncCallback callback, object state);

        public object End(IAsyncResult asyncResult, string method)
        {
            if (asyncResult == null)
            {
                throw new ArgumentNullException("asyncResult");
            }

            ProxyAsyncResult result = asyncResult as ProxyAsyncResult;
            if (result == null || result.AsyncObject != this || result.Method != method)
            {
                object[] args = { method };
                throw new ArgumentException(Messages.GetString("InvalidEndCall", args));
            }

            // Blocks until the operation completes, then frees the slot before result.End runs, so
            // the slot is cleared even if End throws.
            result.Wait();
            _asyncResult = null;
            return result.End(method);
        }

        protected void Finish()
        {
            // Copied to a local so a concurrent End that nulls the field cannot cause a null
            // dereference between the check and the call.
            ProxyAsyncResult asyncResult = _asyncResult;
            if (asyncResult != null)
            {
                asyncResult.Finish();
            }
        }

        protected int Available
        {
            // Returns the count of bytes waiting to be read. If there are none, it polls for up to
            // 1000 microseconds (1 ms) and returns 0 when nothing became readable. Readable with
            // still zero bytes means the peer closed the connection, which is reported as -1.
            get
            {
                try
                {
                    int result = _socket.Available;

                    if (result > 0)
                    {
                        return result;
                    }

                    if (!_socket.Poll(1000, SelectMode.SelectRead))
                    {
                        return 0;
                    }

                    result = _socket.Available;

                    if (result > 0)
                    {
                        return result;
                    }

                    return -1;
                }
                catch (SocketException socketException)
                {
                    throw new ProxySocketException(socketException);
                }
            }
        }

        protected void SetError(Exception e)
        {
            ProxyAsyncResult asyncResult = _asyncResult;
            if (asyncResult == null)
            {
                return;
            }

            // Socket errors are wrapped as ProxySocketException and other errors are stored as
            // they are; with no pending operation the error is dropped.
            SocketException socketException = e as SocketException;
            if (socketException == null)
            {
                asyncResult.SetError(e);
            }
            else {
                asyncResult.SetError(new ProxySocketException(socketException));
            }
        }

        public Socket Socket
        {
            get
            {
                return _socket;
            }
        }

        internal void SetSocket(Socket socket)
        {
            _socket = socket;
        }
    }
}
