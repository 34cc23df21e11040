/*
 * Drives one data connection. The constructor builds a socket from the Ftp's ActiveProxy, then
 * either Connect, or Listen followed by Accept, opens the link. The caller then calls Transfer
 * repeatedly; it runs the subclass's DoTransfer and keeps a running byte total in Length. Each
 * open step begins an asynchronous socket call, blocks on the Ftp's WaitForCompletion, and closes
 * the socket if that fails. A negative DoTransfer result ends the link, and from then on Transfer
 * returns -1.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace Rebex.Net
{
    internal abstract class FtpData : IDisposable
    {
        /// <summary>
        /// DownloadBufferLength sizes the one shared buffer; uploads fill only its first
        /// UploadBufferLength bytes.
        /// </summary>
        protected const int DownloadBufferLength = 64 * 1024;
        protected const int UploadBufferLength = 4 * 1024;

        protected byte[] _array;
        bool _disposed;
        Ftp _ftp;
        protected FtpStream _ftpStream;
        long _length;
        protected ProxySocket _socket;
        FtpTransferState _state;
        protected Stream _stream;
        /// <summary>
        /// Set only when Accept or Connect succeeds and cleared when Transfer ends the link; while
        /// false, Transfer returns -1 without calling DoTransfer.
        /// </summary>
        bool _transfer;

        public FtpData(Ftp ftp, Stream stream, FtpTransferState state)
        {
            _transfer = false;
            _disposed = false;
            _length = 0;
            _state = FtpTransferState.None;
            _stream = null;
            _ftpStream = null;
            _array = new byte[DownloadBufferLength];

            _ftp = ftp;
            _stream = stream;
            _ftpStream = stream as FtpStream;
            _state = state;

            _socket = ftp.ActiveProxy.CreateSocket();
        }

        public void Accept()
        {
            IAsyncResult asyncResult = _socket.BeginAccept(null, null);

            try
            {
                _ftp.WaitForCompletion(asyncResult);
                _socket.EndAccept(asyncResult);
                _transfer = true;
            }
            catch (Exception exception)
            {
                _socket.Close();
                throw exception;
            }
        }

        public void Connect(System.Net.IPEndPoint remote)
        {
            IAsyncResult asyncResult = _socket.BeginConnect(remote, null, null);

            try
            {
                _ftp.WaitForCompletion(asyncResult);
                _socket.EndConnect(asyncResult);
                _transfer = true;
            }
            catch (ProxySocketException exception)
            {
                _socket.Close();
                // A proxy-level failure surfaces as an FtpException with ConnectFailure status,
                // and any other exception is rethrown after the socket is closed.
                throw new FtpException(exception.Message, exception, FtpExceptionStatus.ConnectFailure);
            }
            catch (Exception exception)
            {
                _socket.Close();
                throw exception;
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // Transfer may already have closed and nulled the socket, so only a socket still
            // present is closed; repeated calls return at once.
            if (_socket != null)
            {
                _socket.Close();
                _socket = null;
            }

            _disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the endpoint the listening socket reports; Listen leaves _transfer false, so
        /// Transfer does nothing until Accept succeeds.
        /// </summary>
        public System.Net.IPEndPoint Listen(ProxySocket controlSocket)
        {
            IAsyncResult asyncResult = _socket.BeginListen(controlSocket, null, null);
            try
            {
                _ftp.WaitForCompletion(asyncResult);
                return _socket.EndListen(asyncResult);
            }
            catch (ProxySocketException exception)
            {
                _socket.Close();
                throw new FtpException(exception.Message, exception, FtpExceptionStatus.ConnectFailure);
            }
            catch (Exception exception)
            {
                _socket.Close();
                throw exception;
            }
        }

        public int Transfer()
        {
            if (!_transfer)
            {
                return -1;
            }

            int count = DoTransfer();

            // Zero passes through without ending the link, and positive counts add to Length:
            // chunks of 4096 and 100 bytes leave Length at 4196.
            if (count == 0)
            {
                return 0;
            }

            if (count > 0)
            {
                _length += count;
                return count;
            }

            // Shutdown failures are swallowed so the socket is still closed and the state reset.
            try
            {
                _socket.Shutdown(SocketShutdown.Send);
            }
            catch
            {
            }
            _socket.Close();
            _socket = null;
            _transfer = false;
            return -1;
        }

        abstract protected int DoTransfer();

        public long Length
        {
            get
            {
                return _length;
            }
        }

        public FtpTransferState State
        {
            get
            {
                return _state;
            }
        }
    }
}
