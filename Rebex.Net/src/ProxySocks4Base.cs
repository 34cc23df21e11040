/*
 * Acts as a SOCKS4 or SOCKS4a client. It connects to the proxy, resolving the proxy host first if
 * needed, and for plain SOCKS4 also resolves the target name locally. It then sends one request
 * and reads the 8-byte reply asynchronously, completing _asyncResult with the endpoint taken from
 * that reply. The callback chain runs Connect0 (proxy name lookup), then Connect1 (target name
 * lookup), then Connect2 (send request), then ReadReplyCallback. Each failure calls SetError and
 * then Finish. The Begin methods fill the command, address, port and name fields before the chain
 * runs, and Command reads them.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Rebex.Net
{
    internal abstract class ProxySocks4Base : ProxyBase
    {
        private long _address;
        private byte _command; // 1=Connect, 2=Listen
        private int _port;
        /// <summary>
        /// Endpoint from the last successful reply; BeginListen reads it from the control
        /// connection's instance.
        /// </summary>
        private IPEndPoint _remoteEndPoint;
        /// <summary>
        /// When not null, the name is sent in the request; Connect1 clears it after resolving the
        /// name locally.
        /// </summary>
        private string _serverName;
        private bool _socks4a;

        public ProxySocks4Base(Socket socket, bool socks4a) : base(socket)
        {
            _socks4a = false;
            _command = 0;
            _address = 0x1000000L;
            _port = 0;
            _serverName = null;
            _socks4a = socks4a;
        }

        /// <summary>
        /// No request is sent: it reads another 8-byte reply on the already connected socket, and
        /// that reply's endpoint completes the operation.
        /// </summary>
        public override IAsyncResult BeginAccept(AsyncCallback callback, object state)
        {
            Begin("Accept", callback, state);
            try
            {
                this.BeginReadReply();
                return this._asyncResult;
            }
            catch (Exception exception)
            {
                throw this.CancelBegin(exception);
            }
        }

        public override IAsyncResult BeginConnect(IPEndPoint endPoint, AsyncCallback callback, object state)
        {
            this._command = 1;
            // With an IP endpoint, the address goes into the request as is and no target lookup is
            // needed.
            this._address = ProxySocket.GetAddressLong(endPoint.Address);
            this._port = endPoint.Port;
            this._serverName = null;
            this.Begin("Connect", callback, state);
            try
            {
                IPEndPoint endpoint = ProxySocket.ToEndPoint(this._proxyHost, this._proxyPort);
                // A null result from ToEndPoint means the proxy host must first be looked up
                // through DNS in Connect0.
                if (endpoint != null)
                {
                    this.Socket.BeginConnect(endpoint, new AsyncCallback(this.Connect2), null);
                    return this._asyncResult;
                }
                Dns.BeginResolve(this._proxyHost, new AsyncCallback(this.Connect0), null);
                return this._asyncResult;
            }
            catch (Exception exception)
            {
                throw this.CancelBegin(exception);
            }
        }

        public override IAsyncResult BeginConnect(string serverName, int serverPort, AsyncCallback callback, object state)
        {
            this._command = 1;
            this._address = 0x1000000L;
            this._port = serverPort;
            this._serverName = serverName;
            this.Begin("Connect", callback, state);
            try
            {
                IPEndPoint endpoint = ProxySocket.ToEndPoint(this._proxyHost, this._proxyPort);
                if (endpoint != null)
                {
                    // Plain SOCKS4 cannot carry a host name, so the name is resolved here before
                    // connecting; SOCKS4a sends it to the proxy instead.
                    if ((!this._socks4a && (this._serverName != null)))
                        Dns.BeginResolve(this._serverName, new AsyncCallback(this.Connect1), endpoint);
                    else
                        Socket.BeginConnect(endpoint, new AsyncCallback(this.Connect2), null);
                    return this._asyncResult;
                }
                Dns.BeginResolve(this._proxyHost, new AsyncCallback(this.Connect0), null);
                return this._asyncResult;
            }
            catch (Exception exception)
            {
                throw this.CancelBegin(exception);
            }
        }

        public override IAsyncResult BeginListen(ProxyBase controlSocket, AsyncCallback callback, object state)
        {
            ProxySocks4Base base2 = (ProxySocks4Base)controlSocket;
            long addressLong = ProxySocket.GetAddressLong(base2._remoteEndPoint.Address);
            if ((addressLong & 0xffffffL) != 0L)
            {
                this._command = 2;
                this._address = addressLong;
                this._port = base2._remoteEndPoint.Port;
                this._serverName = null;
            }
            else
            {
                this._command = 2;
                this._address = 0x1000000L;
                this._port = base2._remoteEndPoint.Port;
                this._serverName = base2._serverName;
            }
            this.Begin("Listen", callback, state);
            try
            {
                this.Socket.BeginConnect(controlSocket.Socket.RemoteEndPoint, new AsyncCallback(this.Connect2), null);
                return this._asyncResult;
            }
            catch (Exception exception)
            {
                throw this.CancelBegin(exception);
            }
        }

        private void BeginReadReply()
        {
            // The buffer travels as the callback state so ReadReplyCallback can finish filling it.
            byte[] destinationArray = new byte[8];
            this.Socket.BeginReceive(destinationArray, 0, 8, SocketFlags.None, new AsyncCallback(this.ReadReplyCallback), destinationArray);
        }

        /// <summary>
        /// Layout: version 4, command, port with the high byte first, four address bytes, the ASCII
        /// user name, a zero byte, then optionally the host name and another zero byte. The zero
        /// bytes come from the array starting zero-filled. Example: user "bob" with no name gives
        /// 12 bytes, with the zero at index 11; adding the name "host" gives 17 bytes, with the
        /// name at 12 to 15 and a zero at 16.
        /// </summary>
        private void Command()
        {
            int length = 9 + this._proxyUserName.Length;
            if (this._serverName != null)
                length += this._serverName.Length + 1;
            byte[] buffer = new byte[length];
            buffer[0] = 4;
            buffer[1] = this._command;
            // The port goes out high byte first: 21 becomes 0x00, 0x15.
            buffer[2] = (byte)(this._port >> 8);
            buffer[3] = (byte)(this._port & 0xff);
            buffer[4] = (byte)(this._address & 0xffL);
            buffer[5] = (byte)((this._address >> 8) & 0xffL);
            buffer[6] = (byte)((this._address >> 0x10) & 0xffL);
            buffer[7] = (byte)((this._address >> 0x18) & 0xffL);
            Encoding.ASCII.GetBytes(this._proxyUserName, 0, this._proxyUserName.Length, buffer, 8);
            if (this._serverName != null)
                Encoding.ASCII.GetBytes(this._serverName, 0, this._serverName.Length, buffer, this._proxyUserName.Length + 9);
            this.Socket.Send(buffer);
        }

        private void Connect0(IAsyncResult result)
        {
            try
            {
                IPHostEntry entry;
                try
                {
                    entry = Dns.EndResolve(result);
                }
                catch (SocketException e)
                {
                    SetError(new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "ResolveFailed"), ProxySocketExceptionStatus.ProxyNameResolutionFailure, e));
                    Finish();
                    return;
                }

                // Only the first address returned for the proxy host is tried.
                IPEndPoint endpoint = new IPEndPoint(entry.AddressList[0], this._proxyPort);
                if ((!this._socks4a && (this._serverName != null)))
                {
                    try
                    {
                        Dns.BeginResolve(this._serverName, new AsyncCallback(this.Connect1), endpoint);
                        return;
                    }
                    catch (SocketException e)
                    {
                        SetError(new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "ResolveFailed"), ProxySocketExceptionStatus.NameResolutionFailure, e));
                        Finish();
                        return;
                    }
                }
                Socket.BeginConnect(endpoint, new AsyncCallback(this.Connect2), null);
            }
            catch (Exception exception)
            {
                SetError(exception);
                this.Finish();
            }
        }

        private void Connect1(IAsyncResult result)
        {
            try
            {
                IPEndPoint asyncState = (IPEndPoint)result.AsyncState;
                IPHostEntry entry;
                try
                {
                    entry = Dns.EndResolve(result);
                }
                catch (SocketException e)
                {
                    SetError(new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "ResolveFailed"), ProxySocketExceptionStatus.NameResolutionFailure, e));
                    Finish();
                    return;
                }
                // The resolved address replaces the name, and the name is cleared, so Command
                // builds a plain SOCKS4 request.
                this._address = ProxySocket.GetAddressLong(entry.AddressList[0]);
                this._serverName = null;
                Socket.BeginConnect(asyncState, new AsyncCallback(this.Connect2), null);
            }
            catch (Exception exception)
            {
                SetError(exception);
                this.Finish();
            }
        }

        private void Connect2(IAsyncResult result)
        {
            try
            {
                // A failed TCP connect to the proxy is reported with ConnectFailure status and
                // ends the operation without sending anything.
                Socket.EndConnect(result);
            }
            catch (Exception exception)
            {
                this.SetError(new ProxySocketException(exception.Message, ProxySocketExceptionStatus.ConnectFailure, exception));
                this.Finish();
                return;
            }
            try
            {
                // The request is sent synchronously; only the reply is read asynchronously.
                this.Command();
                this.BeginReadReply();
            }
            catch (Exception exception2)
            {
                this.SetError(exception2);
                this.Finish();
            }
        }

        /// <summary>
        /// Reads a reply's port (two bytes, high byte first) and address (four bytes, with the
        /// first at offset + 2 as the lowest). For example, port bytes 0x1F, 0x90 give 8080. A zero
        /// address or port is replaced by the value from the request.
        /// </summary>
        private IPEndPoint GetEndPoint(byte[] buffer, int offset)
        {
            int port = (buffer[offset] << 8) + buffer[offset + 1];
            long address = ((((long)buffer[offset + 5] << 0x18) + (buffer[offset + 4] << 0x10)) + (buffer[offset + 3] << 8)) + buffer[offset + 2];
            if (address == 0L)
                address = this._address;
            if (port == 0)
                port = this._port;
            return new IPEndPoint(address, port);
        }

        /// <summary>
        /// Completes the operation from the reply, and Finish runs in the finally block so it is
        /// called once on both success and failure.
        /// </summary>
        private void ReadReplyCallback(IAsyncResult result)
        {
            try
            {
                byte[] asyncState = (byte[])result.AsyncState;
                int bytesTransferred = Socket.EndReceive(result);
                // If the first receive returns fewer than 8 bytes, the rest is read synchronously,
                // polling Available every millisecond until data or a close shows up.
                while (bytesTransferred < 8)
                {
                    while (this.Available == 0)
                        Thread.Sleep(1);
                    // Available is -1 once the proxy has closed the connection.
                    if (this.Available < 0)
                        throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "ConnectionClosed"), ProxySocketExceptionStatus.ConnectionClosed);
                    bytesTransferred += Socket.Receive(asyncState, bytesTransferred, 8 - bytesTransferred, SocketFlags.None);
                }
                // Byte 1 of the reply must be 90, the SOCKS4 "request granted" code; any other
                // value fails with ProtocolError and includes that code in the message.
                if (asyncState[1] != 90)
                    throw new ProxySocketException(Messages.GetString(typeof(ProxySocketStrings), "Socks4RequestFailed", new object[] { (byte)asyncState[1] }), ProxySocketExceptionStatus.ProtocolError);
                this._remoteEndPoint = this.GetEndPoint(asyncState, 2);
                this._asyncResult.SetResult(this._remoteEndPoint);
            }
            catch (Exception exception)
            {
                this.SetError(exception);
            }
            finally
            {
                this.Finish();
            }
        }
    }

    /// <summary>
    /// Fixes the SOCKS4a flag, so host names are sent to the proxy rather than resolved locally.
    /// </summary>
    internal class ProxySocks4a : ProxySocks4Base
    {
        public ProxySocks4a(Socket socket) : base(socket, true)
        {
        }
    }

    /// <summary>
    /// Fixes plain SOCKS4, so a target host name is always resolved locally before the request is
    /// sent.
    /// </summary>
    internal class ProxySocks4 : ProxySocks4Base
    {
        public ProxySocks4(Socket socket) : base(socket, false)
        {
        }
    }
}
