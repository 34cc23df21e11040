using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Rebex.Net
{
	/// <summary>
	/// A tunnel opened with the HTTP CONNECT method; listening is not possible through it.
	/// </summary>
	internal class ProxyHttpConnect : ProxyBase
	{
		private string _serverName;
		private int _serverPort;

		public ProxyHttpConnect(Socket socket) : base(socket)
		{
		}

		public override IAsyncResult BeginAccept(AsyncCallback callback, object state)
		{
			throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "HttpNotSupported"), ProxySocketExceptionStatus.ProtocolError);
		}

		public override IAsyncResult BeginListen(ProxyBase controlSocket, AsyncCallback callback, object state)
		{
			throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "HttpNotSupported"), ProxySocketExceptionStatus.ProtocolError);
		}

		public override IAsyncResult BeginConnect(IPEndPoint endPoint, AsyncCallback callback, object state)
		{
			// The target goes to the proxy as address text, so the CONNECT line names an IP rather
			// than a host name.
			return BeginConnect(endPoint.Address.ToString(), endPoint.Port, callback, state);
		}

		public override IAsyncResult BeginConnect(string serverName, int serverPort, AsyncCallback callback, object state)
		{
			_serverName = serverName;
			_serverPort = serverPort;
			// Begin must set up _asyncResult before the worker is queued, because Connect always
			// ends by calling Finish on it.
			Begin("Connect", callback, state);
			ThreadPool.QueueUserWorkItem(new WaitCallback(Connect));
			return _asyncResult;
		}

		private void Connect(object unused)
		{
			try
			{
				IPEndPoint ep = ProxySocket.ToEndPoint(_proxyHost, _proxyPort);
				if (ep == null)
				{
					try
					{
						// Only the first address that DNS returns is tried.
						ep = new IPEndPoint(Dns.GetHostAddresses(_proxyHost)[0], _proxyPort);
					}
					catch (SocketException ex)
					{
						throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "ResolveFailed"), ProxySocketExceptionStatus.ProxyNameResolutionFailure, ex);
					}
				}
				try
				{
					Socket.Connect(ep);
				}
				catch (SocketException ex)
				{
					throw new ProxySocketException(ex.Message, ProxySocketExceptionStatus.ConnectFailure, ex);
				}

				// The request header is closed by the empty line appended when it is sent.
				string request = string.Format("CONNECT {0}:{1} HTTP/1.0\r\nHost: {0}:{1}\r\n", _serverName, _serverPort);
				if (!string.IsNullOrEmpty(_proxyUserName))
				{
					// Basic credentials are the Base64 of UTF-8 "user:password"; a null password
					// still leaves "user:".
					string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(_proxyUserName + ":" + _proxyPassword));
					request += "Proxy-Authorization: Basic " + credentials + "\r\n";
				}
				Socket.Send(Encoding.ASCII.GetBytes(request + "\r\n"));

				// The reply header ends with an empty line; read it byte by byte so no tunnelled data is taken.
				StringBuilder reply = new StringBuilder();
				byte[] b = new byte[1];
				while (!reply.ToString().EndsWith("\r\n\r\n"))
				{
					// Zero bytes means the proxy closed the connection before the reply header
					// ended.
					if (Socket.Receive(b) == 0)
						throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "HttpInvalidResponse"), ProxySocketExceptionStatus.ServerProtocolViolation);
					reply.Append((char)b[0]);
				}
				string status = reply.ToString().Split('\r')[0];
				string[] parts = status.Split(' ');
				if (parts.Length < 2 || !parts[0].StartsWith("HTTP/1."))
					throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "HttpInvalidResponse"), ProxySocketExceptionStatus.ServerProtocolViolation);
				// Any status but 200, other 2xx codes included, fails; "HTTP/1.1 407 Proxy
				// Authentication Required" gives parts[1] "407".
				if (parts[1] != "200")
					throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "HttpError", new object[] { status, parts[1] }), ProxySocketExceptionStatus.ProtocolError);
			}
			catch (Exception ex)
			{
				// Errors are stored for the caller instead of escaping the pool thread, and Finish
				// runs in both cases.
				SetError(ex);
			}
			Finish();
		}
	}
}
