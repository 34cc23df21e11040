using System;

namespace Rebex.Net
{
	/// <summary>
	/// Processor treats Ready as connected and Disconnected as not connected; no other state
	/// changes its flag.
	/// </summary>
	public enum FtpState
	{
		Disconnected,
		Connecting,
		Ready,
		Sending,
		Reading,
		Processing,
		Disposed
	}

	/// <summary>
	/// None must stay 0: callers test default(FtpTransferState) as "no transfer".
	/// </summary>
	public enum FtpTransferState
	{
		None = 0,
		Downloading,
		Uploading
	}

	/// <summary>
	/// Processor selects Binary after login so media and lsp files transfer byte for byte.
	/// </summary>
	public enum FtpTransferType
	{
		Ascii,
		Binary
	}

	/// <summary>
	/// Member names equal the Ftp method names: RebexAsyncResult finds the worker method from ToString().
	/// Disconnect also stands for "no asynchronous method running".
	/// </summary>
	internal enum FtpMethod
	{
		AppendFile,
		ChangeDirectory,
		Connect,
		CreateDirectory,
		DeleteFile,
		Disconnect,
		GetCurrentDirectory,
		GetFile,
		GetFileDateTime,
		GetFileLength,
		GetList,
		GetNameList,
		GetRawList,
		GetSystemName,
		KeepAlive,
		Login,
		Logoff,
		PutFile,
		PutUniqueFile,
		ReadResponse,
		Reinitialize,
		RemoveDirectory,
		Rename,
		SendCommand,
		SetTransferType,
		Site
	}

	public enum FtpProxyType
	{
		None,
		Socks4,
		Socks4a,
		Socks5,
		HttpConnect,
		FtpSite,
		FtpUser,
		FtpOpen
	}

	/// <summary>
	/// The socket-level subset of FtpProxyType, without the FTP-command proxy kinds.
	/// </summary>
	internal enum ProxyType
	{
		None,
		Socks4,
		Socks4a,
		Socks5,
		HttpConnect
	}

	public enum ProxySocketExceptionStatus
	{
		UnclassifiableError,
		SocketError,
		NotConnected,
		NameResolutionFailure,
		ProxyNameResolutionFailure,
		ConnectFailure,
		ConnectionClosed,
		ProtocolError,
		ServerProtocolViolation
	}

	public enum FtpItemType
	{
		File,
		Directory,
		Symlink
	}

	public enum FtpItemSystem
	{
		Unknown,
		Unix,
		Dos,
		Vms,
		VmsError,
		EpLf,
		Custom
	}

	public enum FtpExceptionStatus
	{
		UnclassifiableError,
		ProtocolError,
		ServerProtocolViolation,
		Timeout,
		Pending,
		OperationAborted,
		SocketError,
		ConnectFailure,
		ConnectionClosed,
		NameResolutionFailure,
		ProxyNameResolutionFailure,
		ReceiveFailure,
		SendFailure
	}

	public delegate void FtpCommandSentEventHandler(object sender, FtpCommandSentEventArgs e);
	public delegate void FtpResponseReadEventHandler(object sender, FtpResponseReadEventArgs e);
	public delegate void FtpStateChangedEventHandler(object sender, FtpStateChangedEventArgs e);
	public delegate void FtpTransferProgressEventHandler(object sender, FtpTransferProgressEventArgs e);
	public delegate void FtpItemParseEventHandler(object sender, FtpItemParseEventArgs e);

	/// <summary>
	/// Only the new state is kept. The oldState argument is accepted but dropped.
	/// </summary>
	public class FtpStateChangedEventArgs : EventArgs
	{
		private FtpState _newState;

		public FtpStateChangedEventArgs(FtpState oldState, FtpState newState)
		{
			_newState = newState;
		}

		public FtpState NewState
		{
			get
			{
				return _newState;
			}
		}
	}
}
