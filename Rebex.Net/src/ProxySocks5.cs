using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Rebex.Net
{
	/// <summary>
	/// Socks5 implementation.
	/// </summary>
	internal class ProxySocks5: ProxyBase
	{
		private long _address;
		private byte _command;
		private int _port;
		private string _serverName;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ProxySocks5"/> class.
		/// </summary>
		public ProxySocks5(Socket socket) : base(socket)
		{
			// defaults
			_command = 0;
			// Address is stored with the first octet in the low byte, so 0x1000000 puts 1 in the
			// last octet and gives 0.0.0.1.
			_address = 0x1000000; // equals 0.0.0.1
			_port = 0;
			_serverName = null;
		}

		/// <summary>
		/// Authenticates against the Socks5 server.
		/// </summary>
		private void Authenticate()
		{
			// Greeting: version 5, two methods offered, "no authentication" (0x00) and
			// "username/password" (0x02).
			byte[] authMethods = new byte[]{0x05, (byte)2, 0x00, 0x02};
			this.Socket.Send(authMethods);

			byte[] response = new byte[2];
			ReceiveAll(response, 0, 2);

			// A first byte of 0x00 is read as a non-Socks5 server, for example a Socks4 server
			// answering the greeting.
			switch (response[0])
			{
				case 0x00:
					// not a Socks5 server
					throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5NotSupported"), ProxySocketExceptionStatus.ProtocolError);
				case 0x05:
					// authentication negotiation ahead
					break;
				default:
					throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5InvalidResponse"), ProxySocketExceptionStatus.ServerProtocolViolation);
			}

			// Only the two offered methods, or 0xFF for none, are accepted; any other choice is a
			// protocol violation.
			switch (response[1])
			{
				case 0x00:
					// no authentication required
					return;
				case 0x02:
					// user/password authentication required
					break;
				case 0xFF:
					// no acceptable methods
					throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5NoAcceptableMethods"), ProxySocketExceptionStatus.ProtocolError);
				default:
					throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5InvalidResponse"), ProxySocketExceptionStatus.ServerProtocolViolation);
			}

			// assemble password authentication request
			byte[] request = new byte[3 + _proxyUserName.Length + _proxyPassword.Length];
			Encoding.ASCII.GetBytes(_proxyUserName, 0, _proxyUserName.Length, request, 2);
			Encoding.ASCII.GetBytes(_proxyPassword, 0, _proxyPassword.Length, request, 3 + _proxyUserName.Length);
			// The username/password sub-negotiation has its own version, 0x01 (RFC 1929), written here
			// and checked in the reply below.
			request[0] = 0x01;
			request[1] = (byte)_proxyUserName.Length;
			request[2 + _proxyUserName.Length] = (byte)_proxyPassword.Length;

			this.Socket.Send(request);
			response = new byte[2];
			ReceiveAll(response, 0, 2);

			if (response[0] != 0x01)
			{
				throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5InvalidResponse"), ProxySocketExceptionStatus.ServerProtocolViolation);
			}
			// Any non-zero status from the sub-negotiation means the credentials were refused.
			if (response[1] != 0x00)
			{
				throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5AuthenticationFailed"), ProxySocketExceptionStatus.ProtocolError);
			}
		}

		/// <summary>
		/// Begins an asynchronous request for an incoming connection attempt.
		/// </summary>
		/// <param name="callback">An optional asynchronous callback, to be called when a connection is available.</param>
		/// <param name="state">A user-defined object containing information about the accept operation. This object is passed to the callback delegate when the operation is complete.</param>
		/// <returns>An <see cref="T:System.IAsyncResult"/> object that references the asynchronous creation.</returns>
		public override IAsyncResult BeginAccept(AsyncCallback callback, object state)
		{
			// Accept sends nothing; it only waits for the second reply that the server sends on
			// the listening socket once a peer connects.
			base.Begin("Accept", callback, state);

			// open transparent tunnel
			try
			{
				BeginReadReply();
				return _asyncResult;
			}
			catch (Exception ex)
			{
				throw CancelBegin(ex);
			}
		}

		/// <summary>
		/// Begins an asynchronous request for a remote host connection.
		/// </summary>
		/// <param name="endPoint">An <see cref="T:System.Net.IPEndPoint"/> that represents the remote host.</param>
		/// <param name="callback">An optional asynchronous callback, to be called when the connection is established.</param>
		/// <param name="state">A user-defined object containing information about the connect operation. This object is passed to the callback delegate when the operation is complete.</param>
		/// <returns>An <see cref="T:System.IAsyncResult"/> object that references the asynchronous connect.</returns>
		public override IAsyncResult BeginConnect(IPEndPoint endPoint, AsyncCallback callback, object state)
		{
			_command = 0x01;
			// The IP form clears _serverName, so Command sends address type 0x01 rather than a
			// domain name.
			_address = ProxySocket.GetAddressLong(endPoint.Address);
			_port = endPoint.Port;
			_serverName = null;

			base.Begin("Connect", callback, state);
			// open transparent tunnel
			try
			{
				// A proxy host that is already an address skips DNS; otherwise resolution runs
				// first and Connect0 then continues to Connect1.
				IPEndPoint ep = ProxySocket.ToEndPoint(_proxyHost, _proxyPort);
				if (ep != null)
				{
					Socket.BeginConnect(ep, new AsyncCallback(Connect1), null);
				}
				else
				{
					Dns.BeginResolve(_proxyHost, new AsyncCallback(Connect0), null);
				}
				return _asyncResult;
			}
			catch (Exception ex)
			{
				throw CancelBegin(ex);
			}
		}

		/// <summary>
		/// Begins an asynchronous request for a remote host connection.
		/// </summary>
		/// <param name="serverName">The DNS name of the remote host to which you intend to connect.</param>
		/// <param name="serverPort">The port to which you intend to connect.</param>
		/// <param name="callback">An optional asynchronous callback, to be called when the connection is established.</param>
		/// <param name="state">A user-defined object containing information about the connect operation. This object is passed to the callback delegate when the operation is complete.</param>
		/// <returns>An <see cref="T:System.IAsyncResult"/> object that references the asynchronous connect.</returns>
		public override IAsyncResult BeginConnect(string serverName, int serverPort, AsyncCallback callback, object state)
		{
			_command = 0x01;
			_address = 0x1000000;
			_port = serverPort;
			_serverName = serverName;

			base.Begin("Connect", callback, state);
			// open transparent tunnel
			try
			{
				IPEndPoint ep = ProxySocket.ToEndPoint(_proxyHost, _proxyPort);
				if (ep != null)
				{
					Socket.BeginConnect(ep, new AsyncCallback(Connect1), null);
				}
				else
				{
					Dns.BeginResolve(_proxyHost, new AsyncCallback(Connect0), null);
				}
				return _asyncResult;
			}
			catch (Exception ex)
			{
				throw CancelBegin(ex);
			}
		}

		/// <summary>
		/// Listens for incoming connections.
		/// </summary>
		/// <param name="controlSocket">The control socket.</param>
		/// <param name="callback">The async callback.</param>
		/// <param name="state">The async state.</param>
		/// <returns>An <see cref="T:System.IAsyncResult"/> object that references the asynchronous operation.</returns>
		public override IAsyncResult BeginListen(ProxyBase controlSocket, AsyncCallback callback, object state)
		{
			// The listening request copies the target of an existing control connection and opens
			// a second tunnel to the same proxy endpoint.
			ProxySocks5 s = (ProxySocks5)controlSocket;
			_command = 0x02;
			_address = s._address;
			_port = s._port;
			_serverName = s._serverName;

			base.Begin("Listen", callback, state);
			try
			{
				// The same proxy endpoint is reused as the control socket's, so DNS is not
				// repeated.
				Socket.BeginConnect(s.Socket.RemoteEndPoint, new AsyncCallback(Connect1), null);
				return _asyncResult;
			}
			catch (Exception ex)
			{
				throw CancelBegin(ex);
			}
		}

		/// <summary>
		/// Starts asynchronous reading of BIND/CONNECT reply.
		/// </summary>
		private void BeginReadReply()
		{
			// Only the fixed 4-byte reply header is read here; the callback reads the 6-byte IPv4
			// address and port that follow.
			byte[] buffer = new byte[4];
			Socket.BeginReceive(buffer, 0, 4, SocketFlags.None, new AsyncCallback(ReadReplyCallback), buffer);
		}

		/// <summary>
		/// Sends request to server.
		/// </summary>
		private void Command()
		{
			byte[] request;

			// With no name the request is 10 bytes: 4-byte header, 4 address bytes, 2 port bytes.
			// The address goes out low byte first, which is network order for this storage.
			if (_serverName == null)
			{
				request = new byte[10];
				request[3] = 0x01;
				request[4] = (byte)(_address & 0xFF);
				request[5] = (byte)((_address >> 8) & 0xFF);
				request[6] = (byte)((_address >> 16) & 0xFF);
				request[7] = (byte)((_address >> 24) & 0xFF);
			}
			else
			{
				// A domain request is 7 bytes plus the name: header, length byte, name, port. For
				// "example.org" that is 7 + 11 = 18 bytes.
				request = new byte[7 + _serverName.Length];
				request[3] = 0x03;
				request[4] = (byte)_serverName.Length;
				Encoding.ASCII.GetBytes(_serverName, 0, _serverName.Length, request, 5);
			}

			request[0] = 0x05;
			request[1] = _command;
			request[2] = 0x00; //reserved

			// The port is big-endian; 8080 (0x1F90) is sent as 0x1F, 0x90.
			request[request.Length - 2] = (byte)((_port >> 8) & 0xFF);
			request[request.Length - 1] = (byte)((_port >> 0) & 0xFF);

			Socket.Send(request);
		}

		/// <summary>
		/// Method is launched when hostname is finished resolving.
		/// </summary>
		/// <param name="result"></param>
		private void Connect0(IAsyncResult result)
		{
			try
			{
				IPHostEntry entry;
				try
				{
					// stop DNS resolution
					entry = Dns.EndResolve(result);
				}
				catch (SocketException ex)
				{
					// unable to resolve hostname
					base.SetError(new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "ResolveFailed"), ProxySocketExceptionStatus.ProxyNameResolutionFailure, ex));
					base.Finish();
					return;
				}

				// setup end point
				IPEndPoint ep = new IPEndPoint(entry.AddressList[0], _proxyPort);

				// start connect
				Socket.BeginConnect(ep, new AsyncCallback(Connect1), null);
			}
			catch (Exception ex)
			{
				base.SetError(ex);
				base.Finish();
			}
		}

		/// <summary>
		/// Method is launched when connection is finished.
		/// </summary>
		/// <param name="result"></param>
		private void Connect1(IAsyncResult result)
		{
			// TCP connect
			try
			{
				// TCP failures are reported as ConnectFailure, separate from Socks protocol errors
				// raised after the connection is up.
				Socket.EndConnect(result);
			}
			catch (Exception ex)
			{
				base.SetError(new ProxySocketException(ex.Message, ProxySocketExceptionStatus.ConnectFailure, ex));
				base.Finish();
				return;
			}

			// Socks connect
			try
			{
				// The order is required by the protocol: method negotiation and login, then the
				// request, then the reply.
				Authenticate();
				Command();
				BeginReadReply();
			}
			catch (Exception ex)
			{
				base.SetError(ex);
				base.Finish();
			}
		}

		/// <summary>
		/// Returns local server IP and port.
		/// </summary>
		/// <param name="buffer">Socks5 reply buffer.</param>
		/// <param name="offset">Buffer offset.</param>
		/// <returns>An <see cref="T:System.Net.IPEndPoint"/> object, containing end point information.</returns>
		private IPEndPoint GetEndPoint(byte[] buffer, int offset)
		{
			// The port is big-endian and the address is rebuilt with the first octet in the low
			// byte, matching how IPEndPoint(long) reads it.
			int port = (buffer[offset + 4] << 8) + buffer[offset + 5];
			long address = ((long)buffer[offset + 3] << 24) + (buffer[offset + 2] << 16) + (buffer[offset + 1] << 8) + buffer[offset];

			// server often returns invalid IP, so return the same IP as specified in sever endpoint
			if (address == 0)
			{
				// use remote host
				return new IPEndPoint(((IPEndPoint)Socket.RemoteEndPoint).Address, port);
			}

			// use returned address
			return new IPEndPoint(address, port);
		}

		/// <summary>
		/// Method is launched when reply is received.
		/// </summary>
		/// <param name="result"></param>
		private void ReadReplyCallback(IAsyncResult result)
		{
			try
			{
				try
				{
					// get Socks reply
					byte[] buffer = (byte[])result.AsyncState;
					// EndReceive can return fewer than 4 bytes; the rest are read synchronously
					// into the same buffer.
					int count = Socket.EndReceive(result);

					// read all
					if (count < 4)
					{
						// read exact count of bytes, but note that this might hang!
						ReceiveAll(buffer, count, 4 - count);
					}

					// check response
					if (buffer[0] != 0x05)
					{
						throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5InvalidResponse"), ProxySocketExceptionStatus.ServerProtocolViolation);
					}
					// Reply codes 0x01 to 0x08 map to specific messages; any other non-zero code
					// is reported as an unknown error.
					switch (buffer[1])
					{
						case 0x00:
							break;
						case 0x01:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5GeneralFailure"), ProxySocketExceptionStatus.ProtocolError);
						case 0x02:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5ConnectionNotAllowed"), ProxySocketExceptionStatus.ProtocolError);
						case 0x03:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5NetworkUnreachable"), ProxySocketExceptionStatus.ProtocolError);
						case 0x04:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5HostUnreachable"), ProxySocketExceptionStatus.ProtocolError);
						case 0x05:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5ConnectionRefused"), ProxySocketExceptionStatus.ProtocolError);
						case 0x06:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5TtlExpired"), ProxySocketExceptionStatus.ProtocolError);
						case 0x07:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5CommandNotSupported"), ProxySocketExceptionStatus.ProtocolError);
						case 0x08:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5AddressTypeNotSupported"), ProxySocketExceptionStatus.ProtocolError);
						default:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5UnknownError"), ProxySocketExceptionStatus.ProtocolError);
					}
					// Only IPv4 replies are handled, because exactly 6 more bytes (4 address and 2
					// port) are read after the header.
					switch (buffer[3])
					{
						case 0x01:
							break;
						case 0x03:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5DomainResponseInsteadIp"), ProxySocketExceptionStatus.ProtocolError);
						case 0x04:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5NewIpResponse"), ProxySocketExceptionStatus.ProtocolError);
						default:
							throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks5UnknownAddressType"), ProxySocketExceptionStatus.ProtocolError);
					}

					// save local end point
					byte[] lebuf = new byte[6];
					ReceiveAll(lebuf, 0, 6);
					IPEndPoint ep = GetEndPoint(lebuf, 0);
					_asyncResult.SetResult(ep);
				}
				catch (Exception ex)
				{
					base.SetError(ex);
				}
			}
			finally
			{
				// Finish runs on every path, including errors, so callers waiting on the async
				// result are always released.
				Finish();
			}
		}

		/// <summary>
		/// Receives all bytes.
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="count"></param>
		private void ReceiveAll(byte[] buffer, int offset, int count)
		{
			while (count > 0)
			{
				// Polls Available before Receive. If the peer closes, this throws; if it never
				// sends, this loop waits with no timeout.
				while (this.Available == 0)
				{
					Thread.Sleep(1);
				}
				// Available is -1 once the proxy has closed the connection.
				if (this.Available < 0)
					throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "ConnectionClosed"), ProxySocketExceptionStatus.ConnectionClosed);
				// Receive may return fewer bytes than asked, so offset and count move on until the
				// range is filled.
				int read = Socket.Receive(buffer, offset, count, SocketFlags.None);
				offset += read;
				count -= read;
			}
		}
	}
}
