using System;
using System.Net;
using System.Net.Sockets;

namespace Rebex.Net
{
	/// <summary>
	/// The socket every FTP connection goes through: it creates a TCP socket and hands Connect,
	/// Listen and Accept to the proxy class that the ProxyType names (ProxyNone for a direct one).
	/// </summary>
	internal class ProxySocket
	{
		private ProxyBase _proxy;
		private ProxyType _type;
		private IPEndPoint _remote;
		private string _remoteHost;
		private int _remotePort;

		public ProxySocket(ProxyType type, string proxyHost, int proxyPort, string userName, string password)
		{
			_type = type;
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			_proxy = ProxyBase.Create(socket, type, proxyHost, proxyPort, userName, password);
		}

		/// <summary>
		/// The current socket of the proxy (ProxyNone swaps in the accepted one).
		/// </summary>
		public Socket Socket
		{
			get
			{
				return _proxy.Socket;
			}
		}

		public IAsyncResult BeginConnect(string host, int port, AsyncCallback callback, object state)
		{
			_remoteHost = host;
			_remotePort = port;
			_remote = ToEndPoint(host, port);
			if (_remote != null)
				return _proxy.BeginConnect(_remote, callback, state);
			return _proxy.BeginConnect(host, port, callback, state);
		}

		public IAsyncResult BeginConnect(IPEndPoint endPoint, AsyncCallback callback, object state)
		{
			_remote = endPoint;
			return _proxy.BeginConnect(endPoint, callback, state);
		}

		public void EndConnect(IAsyncResult asyncResult)
		{
			_proxy.End(asyncResult, "Connect");
		}

		public IAsyncResult BeginListen(ProxySocket controlSocket, AsyncCallback callback, object state)
		{
			return _proxy.BeginListen(controlSocket._proxy, callback, state);
		}

		public IPEndPoint EndListen(IAsyncResult asyncResult)
		{
			return (IPEndPoint)_proxy.End(asyncResult, "Listen");
		}

		public IAsyncResult BeginAccept(AsyncCallback callback, object state)
		{
			return _proxy.BeginAccept(callback, state);
		}

		public void EndAccept(IAsyncResult asyncResult)
		{
			_proxy.End(asyncResult, "Accept");
		}

		/// <summary>
		/// Bytes ready to read as Socket.Available gives them: 0 also when the peer closed.
		/// </summary>
		public int Available
		{
			get
			{
				try
				{
					return Socket.Available;
				}
				catch (SocketException e)
				{
					throw new ProxySocketException(e);
				}
			}
		}

		public int Send(byte[] buffer)
		{
			return Send(buffer, 0, buffer.Length, SocketFlags.None);
		}

		public int Send(byte[] buffer, int size, SocketFlags flags)
		{
			return Send(buffer, 0, size, flags);
		}

		public int Send(byte[] buffer, int offset, int size, SocketFlags flags)
		{
			try
			{
				int sent = 0;
				while (sent < size)
				{
					sent += Socket.Send(buffer, offset + sent, size - sent, flags);
				}
				return sent;
			}
			catch (SocketException e)
			{
				throw new ProxySocketException(e);
			}
		}

		public int Receive(byte[] buffer)
		{
			try
			{
				return Socket.Receive(buffer);
			}
			catch (SocketException e)
			{
				throw new ProxySocketException(e);
			}
		}

		public void Shutdown(SocketShutdown how)
		{
			Socket.Shutdown(how);
		}

		public void Close()
		{
			Socket.Close();
		}

		public IPEndPoint LocalEndPoint
		{
			get
			{
				return (IPEndPoint)Socket.LocalEndPoint;
			}
		}

		/// <summary>
		/// The server's end point; through a proxy this is the target, not the proxy, so that
		/// passive data connections reach the FTP server.
		/// </summary>
		public IPEndPoint RemoteEndPoint
		{
			get
			{
				if (_type == ProxyType.None)
					return (IPEndPoint)Socket.RemoteEndPoint;
				if (_remote == null && _remoteHost != null)
					_remote = new IPEndPoint(Dns.GetHostAddresses(_remoteHost)[0], _remotePort);
				return _remote;
			}
		}

		public static byte[] GetAddressBytes(IPAddress address)
		{
			return address.GetAddressBytes();
		}

		/// <summary>
		/// The address with its first octet in the low byte, as new IPEndPoint(long, port) takes it.
		/// </summary>
		public static long GetAddressLong(IPAddress address)
		{
			byte[] b = address.GetAddressBytes();
			return b[0] | (b[1] << 8) | (b[2] << 16) | ((long)b[3] << 24);
		}

		/// <summary>
		/// An end point when the host is an IP address, else null (the caller resolves the name).
		/// </summary>
		public static IPEndPoint ToEndPoint(string host, int port)
		{
			IPAddress address;
			if (host != null && IPAddress.TryParse(host, out address))
				return new IPEndPoint(address, port);
			return null;
		}
	}
}
