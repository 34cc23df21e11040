using System;
using System.Net;

namespace Rebex.Net
{
	public class FtpException : Exception
	{
		private FtpExceptionStatus _status;
		private FtpResponse _response;

		public FtpException(string message, FtpExceptionStatus status) : base(message)
		{
			_status = status;
		}

		public FtpException(string message, Exception innerException, FtpExceptionStatus status) : base(message, innerException)
		{
			_status = status;
		}

		/// <summary>
		/// Takes the status of an inner FtpException; any other inner exception gives
		/// UnclassifiableError.
		/// </summary>
		public FtpException(string message, Exception innerException) : base(message, innerException)
		{
			FtpException inner = innerException as FtpException;
			_status = inner != null ? inner.Status : FtpExceptionStatus.UnclassifiableError;
		}

		/// <summary>
		/// A negative reply of the server.
		/// </summary>
		public FtpException(FtpResponse response) : base(response.Description)
		{
			_status = FtpExceptionStatus.ProtocolError;
			_response = response;
		}

		/// <summary>
		/// Copies the status and server reply of e, and makes e the InnerException.
		/// </summary>
		public FtpException(FtpException e) : base(e.Message, e)
		{
			_status = e.Status;
			_response = e.Response;
		}

		/// <summary>
		/// An interrupted transfer after the given number of bytes.
		/// </summary>
		public FtpException(FtpException e, long transferred) : this(e)
		{
		}

		public FtpExceptionStatus Status
		{
			get
			{
				return _status;
			}
		}

		public FtpResponse Response
		{
			get
			{
				return _response;
			}
		}

		/// <summary>
		/// OperationAborted maps to RequestCanceled, and any unmatched status maps to UnknownError.
		/// The WebException has no response object and carries this exception as its inner
		/// exception.
		/// </summary>
		public WebException ToWebException()
		{
			WebExceptionStatus status;
			switch (_status)
			{
				case FtpExceptionStatus.ConnectFailure: status = WebExceptionStatus.ConnectFailure; break;
				case FtpExceptionStatus.NameResolutionFailure: status = WebExceptionStatus.NameResolutionFailure; break;
				case FtpExceptionStatus.ProxyNameResolutionFailure: status = WebExceptionStatus.ProxyNameResolutionFailure; break;
				case FtpExceptionStatus.ConnectionClosed: status = WebExceptionStatus.ConnectionClosed; break;
				case FtpExceptionStatus.ReceiveFailure: status = WebExceptionStatus.ReceiveFailure; break;
				case FtpExceptionStatus.SendFailure: status = WebExceptionStatus.SendFailure; break;
				case FtpExceptionStatus.Timeout: status = WebExceptionStatus.Timeout; break;
				case FtpExceptionStatus.ProtocolError: status = WebExceptionStatus.ProtocolError; break;
				case FtpExceptionStatus.ServerProtocolViolation: status = WebExceptionStatus.ServerProtocolViolation; break;
				case FtpExceptionStatus.Pending: status = WebExceptionStatus.Pending; break;
				case FtpExceptionStatus.OperationAborted: status = WebExceptionStatus.RequestCanceled; break;
				default: status = WebExceptionStatus.UnknownError; break;
			}
			return new WebException(Message, this, status, null);
		}
	}

	/// <summary>
	/// Status is always OperationAborted, with the message taken from the OperationAborted resource
	/// string.
	/// </summary>
	public class FtpAbortException : FtpException
	{
		public FtpAbortException() : base(Messages.GetString(typeof(FtpStrings), "OperationAborted"), FtpExceptionStatus.OperationAborted)
		{
		}

		public FtpAbortException(Exception innerException) : base(Messages.GetString(typeof(FtpStrings), "OperationAborted"), innerException, FtpExceptionStatus.OperationAborted)
		{
		}
	}
}
