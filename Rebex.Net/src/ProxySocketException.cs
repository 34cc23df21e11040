/*
 * Reports proxy socket failures with a status value and, when built from a SocketException, that
 * exception's error code. Socket error 10057 is classed as NotConnected with a localized message.
 * Any other socket error is classed as SocketError, with a message holding the code and the
 * socket's own text. The constructors that take a message leave ErrorCode at 0.
 */
using System;
using System.Net.Sockets;

namespace Rebex.Net
{
    public class ProxySocketException : Exception
    {
        private const int WSAENOTCONN = 10057;
        private int _errorCode;
        private ProxySocketExceptionStatus _status;

        /// <summary>
        /// The original SocketException is kept as the inner exception, and its code is copied so
        /// callers can read it without unwrapping.
        /// </summary>
        public ProxySocketException(SocketException e) : base(GetSocketExceptionMessage(e), e)
        { 
            this._status = ProxySocketExceptionStatus.UnclassifiableError;
            this._errorCode = 0;
            this._errorCode = e.ErrorCode;
            if (e.ErrorCode == 10057)
            {
                this._status = ProxySocketExceptionStatus.NotConnected;
            }
            else
            {
                this._status = ProxySocketExceptionStatus.SocketError;
            }
        }

        /// <summary>
        /// The status comes from the caller; ErrorCode stays 0.
        /// </summary>
        public ProxySocketException(string message, ProxySocketExceptionStatus status) : base(message)
        {
            this._status = ProxySocketExceptionStatus.UnclassifiableError;
            this._errorCode = 0;
            this._status = status;
        }

        public ProxySocketException(string message, ProxySocketExceptionStatus status, Exception innerException) : base(message, innerException)
        {
            this._status = ProxySocketExceptionStatus.UnclassifiableError;
            this._errorCode = 0;
            this._status = status;
        }

        /// <summary>
        /// Example: code 10060 with text "timed out" gives "Socket error 10060: timed out".
        /// </summary>
        private static string GetSocketExceptionMessage(SocketException e)
        {
            if (e.ErrorCode == 10057)
            {
                return Messages.GetString(typeof(ProxySocketStrings), "NotConnected");
            }
            return string.Format("Socket error {0}: {1}", e.ErrorCode, e.Message);
        }

        public int ErrorCode
        {
            get
            {
                return this._errorCode;
            }
        }

        public ProxySocketExceptionStatus Status
        {
            get
            {
                return this._status;
            }
        }
    }
}
