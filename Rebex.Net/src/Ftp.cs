using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Rebex.Net
{
	/// <summary>
	/// Implements the FTP protocol.
	/// </summary>
	/// <remarks>
	/// 	<note>Note: The Ftp class is not thread safe.</note>
	/// 	<para>Due to the nature of FTP protocol, many of its commands require, that no other commands are run during their processing.
	///     To prevent impossible situations (for example, sending incompatible commands at the same time), the Ftp class makes sure the commands
	///     can be run smoothly. In case a command is running and you attempt to run another one, a <see cref="T:Rebex.Net.FtpException">FtpException</see>
	///     is thrown (with status <see cref="F:Rebex.Net.FtpExceptionStatus.Pending">Pending</see>).</para>
	/// 	</remarks>
	public class Ftp : IDisposable
	{
		/// <summary>
		/// Time to wait for the server to finish after data connection is closed. We always wait this at <see cref="M:Rebex.Net.Ftp.Abort">Abort</see>.
		/// </summary>
		/// <remarks>Time is in milliseconds.</remarks>
		private int _abortTimeout;

		/// <summary>
		/// Proxy used for the current connection (set by <see cref="M:Rebex.Net.Ftp.Connect(System.String,System.Int32)">Connect</see>).
		/// </summary>
		private FtpProxy _activeProxy;

		/// <summary>
		/// Suffix appended to the password when logging in through a proxy.
		/// </summary>
		private string _appendPassword;

		/// <summary>
		/// Suffix appended to the user name when logging in through a proxy.
		/// </summary>
		private string _appendUser;

		/// <summary>
		/// Stores current asynchronous method name UNTIL someone (BeginEnd/Unlock) checks it out of it. Do not use direclty.
		/// </summary>
		private FtpMethod _asyncMethod;

		/// <summary>
		/// Reference to thread currently running Async operation. Null if none is running.
		/// </summary>
		private Thread _asyncThread;
		/// <summary>
		/// Control connection, through which control communication passes.
		/// </summary>
		private FtpControl _control;
		/// <summary>
		/// Data object used for binary stream operations. When the operation is running, this variable is not null.
		/// </summary>
		private FtpData _data;
		/// <summary>
		/// Encoding used for file names, lists and control connection..
		/// </summary>
		private Encoding _encoding;
		/// <summary>
		/// Offset managed by the Ftp class and used in the REST command.
		/// </summary>
		private long _lastOffset;
		/// <summary>
		/// Stores value of <see cref="P:Rebex.Net.Ftp.Passive">Passive</see> property.
		/// </summary>
		private bool _passive;
		/// <summary>
		/// Stores current <see cref="P:Rebex.Net.Ftp.Proxy">Proxy</see> property value.
		/// </summary>
		private FtpProxy _proxy;

		/// <summary>
		/// Stores FtpState of the Ftp object - should be private.
		/// </summary>
		private FtpState _state;

		/// <summary>
		/// Object used for synchronization. Since several threads may change the _async variable and only one can be
		/// changed at a time, this class lets us raise an exceptions in case two threads try to access it at the same
		/// time.
		/// </summary>
		private FtpSync _sync;
		/// <summary>
		/// Timeout for each operation. Time is in milliseconds.
		/// </summary>
		private int _timeout;
		/// <summary>
		/// Timer used for aborting. Should be private.
		/// </summary>
		private Timer _timer;
		/// <summary>
		/// Starting tick of the timeout measurement.
		/// </summary>
		private long _timerStart;
		/// <summary>
		/// FtpTransferState of the Ftp object - should be private.
		/// </summary>
		private FtpTransferState _transferState;
		/// <summary>
		/// Type of transfer set via <see cref="M:Rebex.Net.Ftp.SetTransferType">SetTransferType</see>.
		/// </summary>
		private FtpTransferType _transferType;

		/// <summary>
		/// The event will be raised after a command is sent through control connection.
		/// </summary>
		public event FtpCommandSentEventHandler CommandSent;

		/// <summary>
		/// The event will be raised when a response line from the server is reported.
		/// </summary>
		public event FtpResponseReadEventHandler ResponseRead;

		/// <summary>
		/// The event will be raised each time the state of the Ftp object changes.
		/// </summary>
		public event FtpStateChangedEventHandler StateChanged;

		/// <summary>
		/// The event will be raised while data are transferred and when the transfer state changes.
		/// </summary>
		public event FtpTransferProgressEventHandler TransferProgress;

		/// <summary>
		/// Characters that could not be used in remote path.
		/// </summary>
		internal static readonly char[] InvalidPathChars = new char[] { (char)0x0000, (char)0x0008, (char)0x000A, (char)0x000D, (char)0x0010, (char)0x0011, (char)0x0012, (char)0x0014, (char)0x0015, (char)0x0016, (char)0x0017, (char)0x0018, (char)0x0019 };

		#region public methods
		/// <summary>
		/// Initializes a new instance of the <see cref="T:Rebex.Net.Ftp">Ftp</see> class.
		/// </summary>
		public Ftp()
		{
			_control = null;
			_data = null;
			_encoding = Encoding.UTF8;
			// Passive is the default. The client opens data connections to the server.
			_passive = true;
			// ASCII is assumed locally, but no TYPE command is sent until SetTransferType is
			// called.
			_transferType = FtpTransferType.Ascii;
			// The default operation timeout is 60 s.
			_timeout = 60*1000;
			// The default abort wait is 3 s. Abort doubles it during a data transfer.
			_abortTimeout = 3*1000;
			_state = FtpState.Disconnected;
			_transferState = FtpTransferState.None;
			_sync = new FtpSync();
			_asyncThread = null;
			// Disconnect serves as the "no async method" value here, as in Reset and Unlock.
			_asyncMethod = FtpMethod.Disconnect;
			_timer = null;
			_proxy = new FtpProxy();
			_activeProxy = null;
			_appendUser = null;
			_appendPassword = null;
			_lastOffset = 0;
		}


		#region public properties
		/// <summary>
		/// Gets or sets timeout of <see cref="M:Rebex.Net.Ftp.Abort">Abort</see> operation.
		/// </summary>
		/// <exception cref="T:System.ArgumentOutOfRangeException">Value is less than -1.</exception>
		/// <remarks>
		/// The value is given in milliseconds. Minimal value is 1000; smaller values are raised to 1000.
		/// This property determines how long the Abort operation will wait for the server to respond.
		/// </remarks>
		public int AbortTimeout
		{
			get
			{
				return _abortTimeout;
			}
			set
			{
				// -1 passes this check but is then raised to the 1000 ms minimum, as is any value
				// below 1000. For example, 500 becomes 1000.
				if(value < -1)
					throw new ArgumentOutOfRangeException("value");
				if(value < 1000)
					value = 1000;

				// Like every setter here, this throws Pending while an operation holds the lock.
				Lock();
				_abortTimeout = value;
				Unlock();
			}
		}

		/// <summary>
		/// Gets the proxy used for the current connection.
		/// </summary>
		internal FtpProxy ActiveProxy
		{
			get
			{
				return _activeProxy;
			}
		}

		/// <summary>
		/// Gets or sets the encoding of file names, directory names, ASCII transfers and control connection.
		/// </summary>
		/// <exception cref="T:System.ArgumentNullException">This value cannot be null.</exception>
		/// <remarks>
		/// 	<para>
		/// 	This property determines how the file names, directory names, etc. are translated between local and remote computers.
		/// 	By default, UTF-8 is used.
		/// 	</para>
		/// 	<para>
		/// 	<note>Note: Be sure to set this property as soon as possible - after connect and before issuing other commands.</note>
		/// 	</para>
		/// </remarks>
		public Encoding Encoding
		{
			get
			{
				return _encoding;
			}
			set
			{
				if(value == null)
					throw new ArgumentNullException("value");
				// A new encoding affects later commands and listings only. Replies already read
				// are not re-decoded.
				Lock();
				_encoding = value;
				Unlock();
			}
		}

		/// <summary>
		/// Gets a <see cref="T:System.Net.EndPoint">EndPoint</see> associated with the local part of the control connection.
		/// </summary>
		public EndPoint LocalEndPoint
		{
			get
			{
				return _control.LocalEndPoint;
			}
		}

		/// <summary>
		/// Gets or sets the mode used for active/passive connection setup.
		/// </summary>
		/// <remarks>
		///     <para>
		/// Passive mode means that the data connection is opened from the client to the server. By default this property is true and the mode is set to Passive.
		/// If you wish the client to listen and the server to connect to the listening client, set this property false - turn on active mode.
		///     </para>
		/// </remarks>
		public bool Passive
		{
			get
			{
				return _passive;
			}
			set
			{
				// The mode is read in Transfer for every data connection, so a change applies from
				// the next transfer. An HttpConnect proxy forces passive mode regardless.
				Lock();
				_passive = value;
				Unlock();
			}
		}

		/// <summary>
		/// Gets or sets proxy settings for the next Connect.
		/// </summary>
		/// <exception cref="T:System.ArgumentNullException">Value cannot be null.</exception>
		/// <remarks>
		/// <para>The proxy settings must be set before connect, because these settings define how connect proceeds,
		///  check <see cref="P:Rebex.Net.FtpProxy.Type">FtpProxy.Type</see> for their description.
		///  </para>
		/// </remarks>
		public FtpProxy Proxy
		{
			get
			{
				return _proxy;
			}
			set
			{
				if(value == null)
					throw new ArgumentNullException("value", Messages.GetString(typeof(FtpStrings), "ArgumentNullProxy"));

				// Connect copies or replaces this object, so a change affects only the next
				// Connect.
				Lock();
				_proxy = value;
				Unlock();
			}
		}

		/// <summary>
		/// Gets a remote <see cref="T:System.Net.EndPoint">EndPoint</see> associated with the control connection.
		/// </summary>
		public EndPoint RemoteEndPoint
		{
			get
			{
				return _control.RemoteEndPoint;
			}
		}

		/// <summary>
		/// Gets the current <see cref="T:Rebex.Net.FtpState">FtpState</see>.
		/// </summary>
		public FtpState State
		{
			get
			{
				return _state;
			}
		}

		/// <summary>
		/// Gets or sets timeout of control connection.
		/// </summary>
		/// <exception cref="T:System.ArgumentOutOfRangeException">Value is less than -1.</exception>
		/// <remarks>
		/// The value is given in milliseconds. The value is validated, but the timeout is currently always set to 120000 ms.
		/// </remarks>
		public int Timeout
		{
			get
			{
				return _timeout;
			}
			set
			{
				if(value < -1)
					throw new ArgumentOutOfRangeException("value");
				if(value < 1)
					value = -1;
				else if(value < 1000)
					value = 6000;

				Lock();
				_timeout = 120*1000;
				Unlock();
			}
		}

		/// <summary>
		/// Gets the current transfer state.
		/// </summary>
		/// <remarks>
		/// This property can be used to determine if UI should be updated. This never equals <see cref="F:Rebex.Net.FtpTransferState.None">None</see>
		/// during data transfers.
		/// </remarks>
		public FtpTransferState TransferState
		{
			get
			{
				return _transferState;
			}
		}

		/// <summary>
		/// Gets the last transfer type set via <see cref="M:Rebex.Net.Ftp.SetTransferType">SetTransferType</see>.
		/// </summary>
		/// <remarks>
		/// The property contains <see cref="T:Rebex.Net.FtpTransferType">FtpTransferType</see> - the value can be either Ascii or Binary.
		/// </remarks>
		public FtpTransferType TransferType
		{
			get
			{
				return _transferType;
			}
		}

		/// <summary>
		/// Gets the current version of the Rebex.NET Ftp assembly.
		/// </summary>
		public Version Version
		{
			get
			{
				// This reports the version of the assembly that contains this class.
				Assembly assembly = Assembly.GetExecutingAssembly();
				AssemblyName assemblyName = assembly.GetName();
				return assemblyName.Version;
			}
		}
		#endregion


		#region Asynchonous operations

		/// <summary>
		/// Aborts an asynchronous operation.
		/// </summary>
		/// <remarks>
		/// <para>If there is an asynchronous operation in progress, the operation is terminated. This applies for all <c>BeginMETHOD</c>
		/// methods. If there is no operation in progress, the method simply returns, doing nothing.</para>
		/// </remarks>
		public void Abort()
		{
			bool abort;
			Thread thread = null;
            // The FtpSync monitor is held only for these checks. The timer is created outside it.
            FtpSync tempLock = _sync;
            lock(tempLock)
            {
                // With no worker thread there is nothing to stop, and the call returns without a
                // timer or a flag left set.
                if(_asyncThread == null)
					return; // there is no async operation running
                // A second Abort while one is pending returns at once and does not start a second
                // timer.
                if(_sync._aborting)
					return; // already aborting
				_sync._aborting = true;
				// This requests a cooperative stop. ReadResponse polls the flag between replies
				// and throws FtpAbortException. The timer below is the hard stop if that does not
				// finish in time.
				_sync._abort = true;
				thread = _asyncThread;
				if((_transferState == FtpTransferState.None))
					abort = true;
				else
					abort = false;
            }


            int timeout;
			// The hard-stop delay is AbortTimeout when no data transfer runs, and twice that
			// during a transfer. For example, the default 3000 ms gives 3000 ms, or 6000 ms during
			// a transfer. The minimum setting of 1000 gives 1000 ms or 2000 ms.
			if(abort)
				timeout = _abortTimeout;
			else
				timeout = _abortTimeout * 2;

			// We always wait AbortTimeout. Since abort can cancel even the connect operation, we need to leave
			// the server some time to clean up.
			_timer = new Timer(new TimerCallback(AbortCallback),	thread, timeout, System.Threading.Timeout.Infinite);
            
		}

		/// <summary>
		/// Performs the abort operation. See delegate type <see cref="T:System.Threading.TimerCallback">TimerCallback</see> for details.
		/// </summary>
		/// <param name="state">Thread object to be terminated along with the Timer.</param>
		private void AbortCallback(object state)
		{
			Thread thread = (Thread)state;
			// Only the exact values Stopped and Aborted count as finished. Any other value,
			// including combined flag values, leads to Thread.Abort.
			switch(thread.ThreadState)
			{
				case System.Threading.ThreadState.Stopped:
					break;
				case System.Threading.ThreadState.Aborted:
					break;
				default:
					// Thread.Abort raises ThreadAbortException in the worker. EndAsync turns that
					// into FtpAbortException for the caller.
					thread.Abort();
					break;
			}
		}

		/// <summary>
		/// Sends the appropriate FTP commands to the server so that the content of the stream
		/// gets appended to the end of remote file. If remote file doesn't exists, it is created.
		/// </summary>
		/// <param name="sourceStream">A <see cref="T:System.IO.Stream">Stream</see> with data that will get to remote file. The stream also defines how much data will be transferred.</param>
		/// <param name="remotePath">
		/// Path to the remote file. This parameter can be either a valid, fully qualified path, or a relative
		/// path name. If the destination is not qualified, it is relative to the current directory.
		///  </param>
		/// <returns>Returns the number of bytes that were actually moved to the remote file.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		/// <exception cref="T:System.ArgumentNullException">The argument was invalid - null argument passed as <t>remotePath</t> or <t>sourceStream</t>.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
		/// <remarks>	
		/// 	<para><note>Note: The positon of the stream must be already set to the correct value. This method uploads
		/// 	whatever is in the stream, from the current position to the end.</note></para>
		/// 	<para>This method will raise the <see cref="E:Rebex.Net.Ftp.TransferProgress">TransferProgress</see> event.</para>
		/// 	<para>See also <see cref="M:Rebex.Net.Ftp.BeginAppendFile">BeginAppendFile</see> - Asynchronous version of AppendFile.</para>
		/// </remarks>
		public long AppendFile(Stream sourceStream, string remotePath)
		{
			return UploadFile("APPE", remotePath, sourceStream, 0, -1).Length;			 		
		}

		/// <summary>
		/// Appends a locally stored file to the remote file. If the remote file doesn't exist, it is created.
		/// </summary>
		/// <param name="localPath">Local path to the source file. This parameter can be either a valid, fully qualified path, or a relative path name.</param>
		/// <param name="remotePath">
		/// Path to the remote file. This parameter can be either a valid, fully qualified path, or a relative
		/// path name. If the destination is not qualified, it is relative to the current directory.
		///  </param>
		/// <returns>Returns the number of actually transferred bytes.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
		/// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
		/// <exception cref="T:System.IO.DirectoryNotFoundException">The path is invalid.</exception>
		/// <exception cref="T:System.IO.FileNotFoundException">The source file was not found.</exception>
		/// <remarks>
		/// 	<para>The local file is closed in all cases, even if the transfer fails.</para>
		/// 	<para>See also <see cref="M:Rebex.Net.Ftp.BeginAppendFile">BeginAppendFile</see> - Asynchronous version of AppendFile.</para>
		/// 	</remarks>
		public long AppendFile(string localPath, string remotePath)
		{
			return UploadFile("APPE", remotePath, localPath, 0, 0, -1).Length;
		}

		/// <summary>
		/// Sends the appropriate FTP commands to the server so that the content of the stream
		/// gets appended to the end of remote file. If remote file doesn't exists, it is created.
		/// </summary>
		/// <param name="sourceStream">A <see cref="T:System.IO.Stream">Stream</see> with data that will get to remote file.</param>
		/// <param name="remotePath">
		/// Path to the remote file. This parameter can be either a valid, fully qualified path, or a relative
		/// path name. If the destination is not qualified, it is relative to the current directory.
		///  </param>
		/// <param name="length">Number of bytes to be transferred. Use -1 to transfer until the end of the stream is reached.</param>
		/// <returns>Returns the number of bytes that were actually moved to the remote file.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		/// <exception cref="T:System.ArgumentNullException">The argument was invalid - null argument passed as <t>remotePath</t> or <t>sourceStream</t>.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">The length is less than -1.</exception>
		/// <remarks>	
		/// 	<para><note>Note: The positon of the stream must be already set to the correct value. This method uploads
		/// 	whatever is in the stream, from the current position to the end (if no length is specified) or as much bytes as specified
		/// 	by the length parameter.</note></para>
		/// 	<para>This method will raise the <see cref="E:Rebex.Net.Ftp.TransferProgress">TransferProgress</see> event.</para>
		/// 	<para>See also <see cref="M:Rebex.Net.Ftp.BeginAppendFile">BeginAppendFile</see> - Asynchronous version of AppendFile.</para>
		/// </remarks>
		public long AppendFile(Stream sourceStream, string remotePath, long length)
		{
			return UploadFile("APPE", remotePath, sourceStream, 0, length).Length;	
		}

		/// <summary>
		/// Uploads a locally stored file to the end of the remote file.
		/// </summary>
		/// <param name="localPath">Local path to the source file. This parameter can be either a valid, fully qualified path, or a relative path name.</param>
		/// <param name="remotePath">
		/// Path to the remote file. This parameter can be either a valid, fully qualified path, or a relative
		/// path name. If the destination is not qualified, it is relative to the current directory.
		///  </param>
		/// <param name="length">Number of bytes to be transferred. Use -1 to transfer until the end of the stream is reached.</param>
		/// <param name="localOffset">Local offset to start transfer from</param>
		/// <returns>Returns the number of actually transferred bytes.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
		/// <exception cref="T:System.ArgumentNullException">The argument is null</exception>
		/// <exception cref="T:System.IO.DirectoryNotFoundException">The path is invalid.</exception>
		/// <exception cref="T:System.IO.FileNotFoundException">The source file was not found.</exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">An argument is out of range (length or the offset is invalid).</exception>
		/// <remarks>
		/// 	<para>The local file is closed in all cases, even if the transfer fails.</para>
		/// 	<para>See also <see cref="M:Rebex.Net.Ftp.BeginAppendFile">BeginAppendFile</see> - Asynchronous version of AppendFile.</para>
		/// 	</remarks>
		public long AppendFile(string localPath, string remotePath, long localOffset, long length)
		{
			return UploadFile("APPE", remotePath, localPath, 0, localOffset, length).Length;			
		}
	
		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.AppendFile(System.IO.Stream,System.String)">AppendFile(Stream, string)</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para>Note: Argument validity is tested before the asynchronous function is raised.</para>
		/// </remarks>
		public IAsyncResult BeginAppendFile(Stream sourceStream, string remotePath, AsyncCallback callback, object state)
		{
			// The source stream is not checked here. A null stream fails in the worker, and the
			// error surfaces from EndAppendFile.
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			object[] parameters = { sourceStream, remotePath };
			return BeginAsync(callback, state, FtpMethod.AppendFile, parameters);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.AppendFile(System.String,System.String)">AppendFile(string, string)</see> method.
		/// 	</summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para>Note: Argument validity is tested before the asynchronous function is raised.</para>
		/// </remarks>
		public IAsyncResult BeginAppendFile(string localPath, string remotePath, AsyncCallback callback, object state)
		{
			if(localPath == null)
				throw new ArgumentNullException("localPath", Messages.GetString("ArgumentNullPath"));

			if(localPath.IndexOfAny(Path.InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "localPath");

			if(localPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "localPath");

			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			object[] parameters = { localPath, remotePath };
			return BeginAsync(callback, state, FtpMethod.AppendFile, parameters);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.AppendFile(System.IO.Stream,System.String,System.Int64)">AppendFile(Stream, string, long)</see> method.
		/// </summary>
		/// <remarks>
		/// <para>In case of uploading, the <paramref name="length"/> parameter also determines how much data will be transferred.</para>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para>Note: Argument validity is tested before the asynchronous function is raised.</para>
		/// </remarks>
		public IAsyncResult BeginAppendFile(Stream sourceStream, string remotePath, long length, AsyncCallback callback, object state)
		{

			if(sourceStream == null)
				throw new ArgumentNullException("sourceStream", Messages.GetString("ArgumentNullStream"));

			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			if(length < -1)
				throw new ArgumentOutOfRangeException("length");

			object[] parameters = { sourceStream, remotePath, length };
			return BeginAsync(callback, state, FtpMethod.AppendFile, parameters);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.AppendFile(System.String,System.String,System.Int64,System.Int64)">AppendFile(string, string, long, long)</see> method.
		/// </summary>
		/// <remarks>
		/// 	<para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para>Note: Argument validity is tested before the asynchronous function is raised.</para>
		/// </remarks>
		public IAsyncResult BeginAppendFile(string localPath, string remotePath, long localOffset, long length, AsyncCallback callback, object state)
		{
			if(localPath == null)
				throw new ArgumentNullException("localPath", Messages.GetString("ArgumentNullPath"));

			if(localPath.IndexOfAny(Path.InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "localPath");

			if(localPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "localPath");

			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			if(localOffset < 0)
				throw new ArgumentOutOfRangeException("localOffset");

			if(length < -1)
				throw new ArgumentOutOfRangeException("length");

			object[] parameters = { localPath, remotePath, localOffset, length };
			return BeginAsync(callback, state, FtpMethod.AppendFile, parameters);
		}

		/// <summary>
		/// The common version of BeginMethod which takes a FtpMethod that identifies the method.
		/// </summary>
		/// <param name="callback"></param>
		/// <param name="state"></param>
		/// <param name="method">A parameter that uniquely identifies the running method.</param>
		/// <param name="parameters">A list of parameters that will be passed to the asynchronous method.</param>
		/// <returns>An IAsyncResult interface representing the result of the method.</returns>
		private IAsyncResult BeginAsync(AsyncCallback callback, object state, FtpMethod method, params object[] parameters)
		{
			// The lock is taken on the caller's thread and held for the whole asynchronous
			// operation. It is released here only if creating the async result fails, so the
			// object does not stay locked with no operation to unlock it.
			Lock();
			RebexAsyncResult asyncResult = null;
			try
			{
				asyncResult = new RebexAsyncResult(this, method.ToString(), callback, state, parameters);
			}
			finally
			{
				// When the result is created, the lock stays held and passes to the worker through
				// the flags below. It is released for good by the End method.
				if(asyncResult == null)
					Unlock();
			}

			FtpSync tempLock = _sync;
            lock (tempLock)
            {
                // These flags are set before the thread starts. The worker's first Lock must
                // already see _asyncCanLock and its own thread in _asyncThread, or it would fail
                // with Pending.
                _sync._async = true;
				_sync._asyncCanLock = true;
				// A stale abort request left from an earlier operation must not cancel this one.
				_sync._abort = false;
				// _asyncThread lets Lock recognise the worker and lets Abort and Dispose reach it.
				_asyncThread = asyncResult.Thread;
				_asyncMethod = method;
            }


            // The thread starts last, only after all shared state is in place.
            asyncResult.Thread.Start();
			return asyncResult;
		}
		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.ChangeDirectory">ChangeDirectory</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginChangeDirectory(string remotePath, AsyncCallback callback, object state)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));
			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");
			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			object[] parameters = { remotePath };
			return BeginAsync(callback, state, FtpMethod.ChangeDirectory, parameters);			
		}

		/// <summary>
		/// Asynchronous versions of <see cref="M:Rebex.Net.Ftp.Connect(System.String)">Connect</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginConnect(string serverName, AsyncCallback callback, object state)
		{
			if(serverName == null)
				throw new ArgumentNullException("serverName", Messages.GetString("ArgumentNullHostname"));

			// The default FTP port 21 is passed explicitly, so this runs the same code as
			// Connect(string, int).
			object[] parameters = { serverName, (int)21 };
			return BeginAsync(callback, state, FtpMethod.Connect, parameters);
		}

		/// <summary>
		/// Asynchronous versions of <see cref="M:Rebex.Net.Ftp.Connect(System.String,System.Int32)">Connect</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginConnect(string serverName, int serverPort, AsyncCallback callback, object state)
		{
			if(serverName == null)
				throw new ArgumentNullException("serverName", Messages.GetString("ArgumentNullHostname"));

			if(serverPort < 1 || serverPort > 65535)
				throw new ArgumentOutOfRangeException("serverPort");

			object[] parameters = { serverName, serverPort };
			return BeginAsync(callback, state, FtpMethod.Connect, parameters);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.CreateDirectory">CreateDirectory</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginCreateDirectory(string remotePath, AsyncCallback callback, object state)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			object[] parameters = { remotePath };
			return BeginAsync(callback, state, FtpMethod.CreateDirectory, parameters);		
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.DeleteFile">DeleteFile</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginDeleteFile(string remotePath, AsyncCallback callback, object state)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			object[] parameters = { remotePath };
			return BeginAsync(callback, state, FtpMethod.DeleteFile, parameters);				
		}

		/// <summary>
		/// Asynchronous version of the <see cref="M:Rebex.Net.Ftp.Disconnect">Disconnect</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginDisconnect(AsyncCallback callback, object state)
		{
			return BeginAsync(callback, state, FtpMethod.Disconnect);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetCurrentDirectory">GetCurrentDirectory</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginGetCurrentDirectory(AsyncCallback callback, object state)
		{
			return BeginAsync(callback, state, FtpMethod.GetCurrentDirectory);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetFile(System.String,System.IO.Stream)">GetFile(string, Stream)</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginGetFile(string remotePath, Stream outputStream, AsyncCallback callback, object state)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));
			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");
			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");
			if(outputStream == null)
				throw new ArgumentNullException("outputStream", Messages.GetString("ArgumentNullStream"));

			object[] parameters = { remotePath, outputStream };
			return BeginAsync(callback, state, FtpMethod.GetFile, parameters);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetFile(System.String,System.String)">GetFile(string, string)</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginGetFile(string remotePath, string localPath, AsyncCallback callback, object state)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			if(localPath == null)
				throw new ArgumentNullException("localPath", Messages.GetString("ArgumentNullPath"));

			if(localPath.IndexOfAny(Path.InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "localPath");

			if(localPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "localPath");

			object[] parameters = { remotePath, localPath, 0, 0 };
			return BeginAsync(callback, state, FtpMethod.GetFile, parameters);
		}

        /// <summary>
        /// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetFile(System.String,System.IO.Stream,System.Int64)">GetFile(string, Stream, long)</see> method.
        /// </summary>
        /// <remarks>
        /// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
        /// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
        /// </remarks>
        public IAsyncResult BeginGetFile(string remotePath, Stream outputStream, long remoteOffset, AsyncCallback callback, object state)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			if(outputStream == null)
				throw new ArgumentNullException("outputStream", Messages.GetString("ArgumentNullStream"));

			if(remoteOffset < 0)
				throw new ArgumentOutOfRangeException("remoteOffset");

			object[] parameters = { remotePath, outputStream, remoteOffset };
			return BeginAsync(callback, state, FtpMethod.GetFile, parameters);
		}

        /// <summary>
        /// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetFile(System.String,System.String,System.Int64,System.Int64)">GetFile(string, string, long, long)</see> method.
        /// </summary>
        /// <remarks>
        /// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
        /// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
        /// </remarks>
        public IAsyncResult BeginGetFile(string remotePath, string localPath, long remoteOffset, long localOffset, AsyncCallback callback, object state)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			if(localPath == null)
				throw new ArgumentNullException("localPath", Messages.GetString("ArgumentNullPath"));

			if(localPath.IndexOfAny(Path.InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "localPath");

			if(localPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "localPath");

			if(remoteOffset < 0)
				throw new ArgumentOutOfRangeException("remoteOffset");

			if(localOffset < 0)
				throw new ArgumentOutOfRangeException("localOffset");

			object[] parameters = { remotePath, localPath, remoteOffset, localOffset };
			return BeginAsync(callback, state, FtpMethod.GetFile, parameters);			
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetFileDateTime">GetFileDateTime</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginGetFileDateTime(string remotePath, AsyncCallback callback, object state)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			object[] parameters = { remotePath };
			return BeginAsync(callback, state, FtpMethod.GetFileDateTime, parameters);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetFileLength">GetFileLength</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginGetFileLength(string remotePath, AsyncCallback callback, object state)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			object[] parameters = { remotePath };
			return BeginAsync(callback, state, FtpMethod.GetFileLength, parameters);		
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetList">GetList</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginGetList(AsyncCallback callback, object state)
		{
			return BeginAsync(callback, state, FtpMethod.GetList);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetList(System.String)">GetList(string)</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginGetList(string arguments, AsyncCallback callback, object state)
		{
			object[] parameters = { arguments };
			return BeginAsync(callback, state, FtpMethod.GetList, parameters);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetNameList">GetNameList</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginGetNameList(AsyncCallback callback, object state)
		{
			return BeginAsync(callback, state, FtpMethod.GetNameList);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetNameList(System.String)">GetNameList(string)</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginGetNameList(string arguments, AsyncCallback callback, object state)
		{
			object[] parameters = { arguments };
			return BeginAsync(callback, state, FtpMethod.GetNameList, parameters);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetRawList">GetRawList</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginGetRawList(AsyncCallback callback, object state)
		{
			return BeginAsync(callback, state, FtpMethod.GetRawList);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetRawList(System.String)">GetRawList(string)</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginGetRawList(string arguments, AsyncCallback callback, object state)
		{
			object[] parameters = { arguments };
			return BeginAsync(callback, state, FtpMethod.GetRawList, parameters);
		}

		
		
		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.GetSystemName">GetSystemName</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginGetSystemName(AsyncCallback callback, object state)
		{
			return BeginAsync(callback, state, FtpMethod.GetSystemName);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.KeepAlive">KeepAlive</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginKeepAlive(AsyncCallback callback, object state)
		{
			return BeginAsync(callback, state, FtpMethod.KeepAlive);
		}

		/// <summary>
		/// Asynchronous version of the <see cref="M:Rebex.Net.Ftp.Login(System.String,System.String)">Login</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginLogin(string userName, string password, AsyncCallback callback, object state)
		{
			// Login arguments are not checked. Null values mean an anonymous login, as in Login.
			object[] parameters = { userName, password };
			return BeginAsync(callback, state, FtpMethod.Login, parameters);
		}

        /// <summary>
        /// This method is deprecated and has no effect. Use
        /// <see cref="M:Rebex.Net.Ftp.Reinitialize">Reinitialize</see> method instead.
        /// </summary>
        [Obsolete("The Logoff method is obsolete and does not do anything. There is no need to use it. Its original functionality was moved to Reinitialize method.", false)]
        public IAsyncResult BeginLogoff(AsyncCallback callback, object state)
		{
			return BeginAsync(callback, state, FtpMethod.Logoff);
		}

		/// <summary>
		/// Asynchronous vesion of the <see cref="M:Rebex.Net.Ftp.PutFile(System.IO.Stream,System.String)">PutFile</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginPutFile(Stream sourceStream, string remotePath, AsyncCallback callback, object state)
		{

			if(sourceStream == null)
				throw new ArgumentNullException("sourceStream", Messages.GetString("ArgumentNullStream"));

			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			object[] parameters = { sourceStream, remotePath };
			return BeginAsync(callback, state, FtpMethod.PutFile, parameters);			
		}

		/// <summary>
		/// Asynchronous vesion of the <see cref="M:Rebex.Net.Ftp.PutFile(System.String,System.String)">PutFile</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginPutFile(string localPath, string remotePath, AsyncCallback callback, object state)
		{
			if(localPath == null)
				throw new ArgumentNullException("localPath", Messages.GetString("ArgumentNullPath"));

			if(localPath.IndexOfAny(Path.InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "localPath");

			if(localPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "localPath");

			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			object[] parameters = { localPath, remotePath };
			return BeginAsync(callback, state, FtpMethod.PutFile, parameters);			
		}

		/// <summary>
		/// Asynchronous vesion of the <see cref="M:Rebex.Net.Ftp.PutFile(System.IO.Stream,System.String,System.Int64,System.Int64)">PutFile</see> method.	
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginPutFile(Stream sourceStream, string remotePath, long remoteOffset, long length, AsyncCallback callback, object state)
		{
			if(sourceStream == null)
				throw new ArgumentNullException("sourceStream", Messages.GetString("ArgumentNullStream"));

			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			if(remoteOffset < 0)
				throw new ArgumentOutOfRangeException("remoteOffset");

			if(length < -1)
				throw new ArgumentOutOfRangeException("length");

			object[] parameters = { sourceStream, remotePath, remoteOffset, length };
			return BeginAsync(callback, state, FtpMethod.PutFile, parameters);			
		}

        /// <summary>
        /// Asynchronous vesion of the <see cref="M:Rebex.Net.Ftp.PutFile(System.String,System.String,System.Int64,System.Int64,System.Int64)">PutFile</see> method.
        /// 	</summary>
        /// <remarks>
        /// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
        /// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
        /// </remarks>
        public IAsyncResult BeginPutFile(string localPath, string remotePath, long localOffset, long remoteOffset, long length, AsyncCallback callback, object state)
		{
			if(localPath == null)
				throw new ArgumentNullException("localPath", Messages.GetString("ArgumentNullPath"));

			if(localPath.IndexOfAny(Path.InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "localPath");

			if(localPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "localPath");

			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			if(localOffset < 0)
				throw new ArgumentOutOfRangeException("localOffset");

			if(remoteOffset < 0)
				throw new ArgumentOutOfRangeException("remoteOffset");

			if(length < -1)
				throw new ArgumentOutOfRangeException("length");

			object[] parameters = { localPath, remotePath, localOffset, remoteOffset, length };
			return BeginAsync(callback, state, FtpMethod.PutFile, parameters);			
		}

        /// <summary>
        /// Asynchronous version of the <see cref="M:Rebex.Net.Ftp.PutUniqueFile(System.IO.Stream)">PutUniqueFile</see> method.
        /// </summary>
        /// <remarks>
        /// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
        /// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
        /// </remarks>
        public IAsyncResult BeginPutUniqueFile(Stream sourceStream, AsyncCallback callback, object state)
		{
			if(sourceStream == null)
				throw new ArgumentNullException("sourceStream", Messages.GetString("ArgumentNullStream"));

			object[] parameters = { sourceStream };
			return BeginAsync(callback, state, FtpMethod.PutUniqueFile, parameters);			
		}

		/// <summary>
		/// Asynchronous version of the <see cref="M:Rebex.Net.Ftp.PutUniqueFile(System.String)">PutUniqueFile</see> method.
		/// 	</summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginPutUniqueFile(string localPath, AsyncCallback callback, object state)
		{
			if(localPath == null)
				throw new ArgumentNullException("localPath", Messages.GetString("ArgumentNullPath"));
			if(localPath.IndexOfAny(Path.InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "localPath");
			if(localPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "localPath");

			object[] parameters = { localPath };
			return BeginAsync(callback, state, FtpMethod.PutUniqueFile, parameters);
		}

		/// <summary>
		/// Asynchronous version of the <see cref="M:Rebex.Net.Ftp.ReadResponse">ReadResponse</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// </remarks>
		public IAsyncResult BeginReadResponse(AsyncCallback callback, object state)
		{
			return BeginAsync(callback, state, FtpMethod.ReadResponse);
		}

        /// <summary>
        /// Asynchronous version of the <see cref="M:Rebex.Net.Ftp.Reinitialize">Reinitialize</see> method.
        /// </summary>
        /// <remarks>
        /// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
        /// </remarks>
        public IAsyncResult BeginReinitialize(AsyncCallback callback, object state)
		{
			return BeginAsync(callback, state, FtpMethod.Reinitialize);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.RemoveDirectory">RemoveDirectory</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginRemoveDirectory(string remotePath, AsyncCallback callback, object state)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			object[] parameters = { remotePath };
			return BeginAsync(callback, state, FtpMethod.RemoveDirectory, parameters);			
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.Rename">Rename</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginRename(string fromPath, string toPath, AsyncCallback callback, object state)
		{
			if(fromPath == null)
				throw new ArgumentNullException("fromPath", Messages.GetString("ArgumentNullPath"));

			if(fromPath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "fromPath");

			if(fromPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "fromPath");

			if(toPath == null)
				throw new ArgumentNullException("toPath", Messages.GetString("ArgumentNullPath"));

			if(toPath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "toPath");

			if(toPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "toPath");

			object[] parameters = { fromPath, toPath };
			return BeginAsync(callback, state, FtpMethod.Rename, parameters);			
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.SendCommand">SendCommand</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginSendCommand(string command, AsyncCallback callback, object state)
		{
			if(command == null)
				throw new ArgumentNullException("command");

			// An empty command is refused before the worker starts.
			if(command.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentZeroLengthCommand"), "command");

			object[] parameters = { command };
			return BeginAsync(callback, state, FtpMethod.SendCommand, parameters);			
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.SetTransferType">SetTransferType</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginSetTransferType(FtpTransferType transferType, AsyncCallback callback, object state)
		{
			// Only defined enum values are accepted. Any other cast integer is rejected before the
			// worker starts.
			if(!Enum.IsDefined(typeof(FtpTransferType), transferType))
				throw new ArgumentOutOfRangeException("transferType");

			object[] parameters = { transferType };
			return BeginAsync(callback, state, FtpMethod.SetTransferType, parameters);
		}

		/// <summary>
		/// Asynchronous version of <see cref="M:Rebex.Net.Ftp.Site">Site</see> method.
		/// </summary>
		/// <remarks>
		/// <para>This function runs on a single thread and can be aborted at any moment with <c>Abort()</c> call.</para>
		/// <para><note>Note: Argument validity is tested before the asynchronous function is raised.</note></para>
		/// </remarks>
		public IAsyncResult BeginSite(string command, AsyncCallback callback, object state)
		{
			if(command == null)
				throw new ArgumentNullException("command");

			if(command.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentZeroLengthCommand"), "command");

			object[] parameters = { command };
			return BeginAsync(callback, state, FtpMethod.Site, parameters);		
		}

		/// <summary>
		/// Changes working directory of remote server.
		/// </summary>
		/// <param name="remotePath">
		/// Destination path. This parameter can be either a valid, fully qualified path, or a relative
		/// path name.
		/// </param>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>	
		/// <exception cref="T:System.ArgumentNullException">The argument is invalid - null.</exception>
		/// <exception cref="T:System.ArgumentException">The argument is invalid - empty or contains invalid characters.</exception>
		public void ChangeDirectory(string remotePath)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));
			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");
			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			// "." needs no round trip. ".." maps to CDUP. Every other string, including "../x", is
			// sent as CWD.
			if(remotePath == ".")
				return;

			if(remotePath == "..")
			{
				Execute("CDUP");
			}
			else
				Execute("CWD " + remotePath);			
		}

		/// <summary>
		/// Makes sure the object is in the expected state.
		/// </summary>
		/// <param name="state">The expected state.</param>
		/// <exception cref="T:System.InvalidOperationException">The object is in a different state.</exception>
		private void CheckState(FtpState state)
		{
			if(_state != state)
			{
				object[] args = { _state };
				throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "InvalidState", args));
			}
		}

		/// <summary>
		/// Checks whether the current operation or the abort has run out of time.
		/// </summary>
		/// <exception cref="T:Rebex.Net.FtpException">The operation timed out.</exception>
		private void CheckTimeout()
		{
			lock(_sync)
			{
				// The ordinary timeout applies only to synchronous calls. Asynchronous operations
				// are bounded only by the abort timeout once Abort has been called. A _timeout of
				// zero or less disables this check.
				if(!_sync._async && _timeout > 0)
				{
					// The time counts from the last ResetTimeout. With _timeout 120000, a read
					// throws once more than 120 s pass without a command being sent or data
					// moving.
					if(Environment.TickCount - _timerStart > _timeout)
						throw new FtpException(Messages.GetString(typeof(FtpStrings), "Timeout"), FtpExceptionStatus.Timeout);
					return;
				}

				// The abort limit uses the same start tick. Because ReadResponse stops resetting
				// it on data progress while aborting, the time counts from the last reset before
				// or during the abort.
				if(_sync._aborting && _abortTimeout > 0 && Environment.TickCount - _timerStart > _abortTimeout)
					throw new FtpException(Messages.GetString(typeof(FtpStrings), "AbortTimeout"), FtpExceptionStatus.Timeout);
			}
		}

		/// <summary>
		/// Connects to a remote server.
		/// </summary>
		/// <param name="serverName">The name or the IP address of the remote server.</param>
		/// <returns>
		/// Returns the server's banner - initial response after conenct is established.
		/// </returns>
		/// <remarks>
		/// <para>
		/// This is a shorthand version of the Connect method - it uses port 21 as a remote port
		/// (the standard FTP port).
		/// </para>
		/// <para>
		/// <note>Warning: Please be sure to set proxy settings before connecting to the FTP server, because it is influenced by those setting.</note></para>
		/// </remarks>
		public string Connect(string serverName)
		{
			return Connect(serverName, 21);
		}

		/// <summary>
		/// Connects to a remote server.
		/// </summary>
		/// <param name="serverName">The name or the IP address of the remote server.</param>
		/// <param name="serverPort">The port number of remote server to connect to.</param>
		/// <returns>
		/// Returns the server's banner - initial response from the server.
		/// </returns>
		/// <exception cref="T:System.ArgumentNullException">The argument was invalid - serverName is null.</exception>
		/// <exception cref="T:System.ArgumentException">Hostname is an empty string (only white space characters).</exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">The argument was invalid - serverPort is out of range.</exception>
		/// <exception cref="T:Rebex.Net.FtpException">The connection process failed - status code specifies the reason.</exception>
		/// <remarks>
		/// <para><note>Warning: Please be sure to set proxy settings before connecting to the FTP server, because it is influenced by those setting.</note></para>
		/// </remarks>
		public string Connect(string serverName, int serverPort)
		{
			if(serverName == null)
				throw new ArgumentNullException("serverName", Messages.GetString("ArgumentNullHostname"));
			// A host made only of white space is rejected. BeginConnect does not check this, so
			// there the error comes from the End call.
			if(serverName.Trim().Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyHostname"), "serverName");
			// The port is checked before the lock is taken, so invalid arguments never change the
			// state.
			if(serverPort < 1 || serverPort > 65535)
				throw new ArgumentOutOfRangeException("serverPort");

			Lock();
			FtpResponse response;

			try
			{
				// This throws AlreadyConnected unless the state is Disconnected, so Connect cannot
				// be repeated on a live connection without Disconnect first.
				SetState(FtpState.Connecting);

				// decide if to use proxy (if the domain matches the bypass list)
                object[] objArray2 = { "ftp://", serverName, ":", serverPort };
                if (_proxy.IsBypassed(new Uri(string.Concat(objArray2))))
				{
					// A bypassed host gets a new default FtpProxy instead of the configured Proxy.
					_activeProxy = new FtpProxy();
				}
				else
				{
					// This is the configured object itself. The default case below replaces it
					// with a clone.
					_activeProxy = _proxy;
				}

				// The timeout starts before the TCP connection is opened, so the connect time and
				// the banner wait count against the same limit.
				ResetTimeout();
				// get user connection
				_control = new FtpControl(this, serverName, serverPort);

				// A new connection must go through Reading before ReadResponse will accept the
				// banner.
				SetState(FtpState.Reading);
				// The banner must be 2xx. Any other group, including a 1xx delay notice, fails the
				// connect, and finally then resets the connection.
				response = ReadResponse(2);

				// The suffixes become empty and non-null on every connect. Login appends nothing
				// unless the FtpUser case below fills them in, and a non-null suffix turns on
				// Login's retry of unreadable replies.
				_appendUser = "";
				_appendPassword = "";
				// The type is taken before the switch because the proxy cases replace
				// _activeProxy.
				FtpProxyType proxyType = _activeProxy.Type;
				// The port is added only when it is not 21. For example, host "srv" on port 2121
				// becomes "srv:2121" in the SITE, OPEN and USER forms below.
				if(serverPort != 21)
					serverName = serverName + ":" + serverPort;

				switch(proxyType)
				{
					case FtpProxyType.FtpSite:
						// The proxy is told the target host by SITE and must answer 2xx.
						WriteCommand("SITE " + serverName);
						response = ReadResponse(2);

						// no proxying after this point
						_activeProxy = new FtpProxy();
						// Once the proxy has relayed the login target, later data connections must
						// not use the proxy again. Only the type is kept, because Transfer and the
						// ABOR handling still read it.
						_activeProxy.Type = proxyType;
						break;
					case FtpProxyType.FtpUser:
						// With host "srv", proxy user "pu" and proxy password "pp", the user
						// suffix becomes "@pu@srv" and the password suffix "@pp". Login then sends
						// "USER name@pu@srv" and "PASS secret@pp".
						_appendUser = "@" + serverName;
						if(_activeProxy.UserName != null && _activeProxy.UserName.Length > 0)
						{
							_appendUser = "@" + _activeProxy.UserName + _appendUser;
							// The proxy password is appended only when a proxy user name is set as
							// well.
							if(_activeProxy.Password != null && _activeProxy.Password.Length > 0)
								_appendPassword = "@" + _activeProxy.Password;
						}

						// no proxying after this point
						_activeProxy = new FtpProxy();
						// Nothing is sent here. The proxy learns the target only from the USER
						// command in Login.
						_activeProxy.Type = proxyType;
						break;
					case FtpProxyType.FtpOpen:
						// The proxy is told the target host by OPEN and must answer 2xx.
						WriteCommand("OPEN " + serverName);
						response = ReadResponse(2);

						// no proxying after this point
						_activeProxy = new FtpProxy();
						// As with FtpSite, only the type survives the handshake.
						_activeProxy.Type = proxyType;
						break;
					// Other proxy types work on a clone, so later changes to the object behind the
					// Proxy property do not affect this connection.
					default:
						// work with clone because we might change that later
						_activeProxy = _activeProxy.Clone();
						break;
				}

				// For FtpSite and FtpOpen this is the reply to SITE or OPEN, not the banner,
				// because response was overwritten above.
				return response.Raw;
			}
			catch(SocketException se)
			{
				// Socket errors while connecting or reading the banner become FtpException with
				// SocketError status.
				throw new FtpException(se.Message, se, FtpExceptionStatus.SocketError);
			}
			catch(ProxySocketException ps)
			{
				// Proxy statuses without a direct counterpart fall back to SocketError.
				FtpExceptionStatus status;
                ProxySocketExceptionStatus status1 = ps.Status;
                switch (status1)
                {
                    case ProxySocketExceptionStatus.NameResolutionFailure:
                        status = FtpExceptionStatus.NameResolutionFailure;
                        break;
                    case ProxySocketExceptionStatus.ConnectFailure:
                        status = FtpExceptionStatus.ConnectFailure;
                        break;
                    case ProxySocketExceptionStatus.ConnectionClosed:
                        status = FtpExceptionStatus.ConnectionClosed;
                        break;
                    case ProxySocketExceptionStatus.ProxyNameResolutionFailure:
                        status = FtpExceptionStatus.ProxyNameResolutionFailure;
                        break;
                    default:
                        status = FtpExceptionStatus.SocketError;
                        break;
                }
				throw new FtpException(ps.Message, ps, status);
			}
			finally
			{
				// Any connect that did not reach Ready, through exception or a refused banner,
				// closes whatever sockets were opened and returns the object to Disconnected.
				if(State != FtpState.Ready)
				{
					// Close any sockets left opened
					Reset();
				}
				// Unlock runs after Reset, and with no control connection left it also confirms
				// the Disconnected state.
				Unlock();
			}
		}
		/// <summary>
		/// Creates the new directory on the remote server.
		/// </summary>
		/// <param name="remotePath">
		/// Name of the directory to be created. This parameter can be either a valid, fully qualified path, or a relative
		/// path name.
		/// </param>
		/// <returns>Returns the name of the directory that we've just created.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - directory path contains invalid characters.</exception>
		public string CreateDirectory(string remotePath)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			string response = Execute("MKD " + remotePath).Raw;
			// Unlike GetCurrentDirectory, an unparsable MKD reply is returned as it is, and the
			// result may be null.
			return FtpParse.ParseReplyDirectory(response);
		}
		
		
		/// <summary>
		/// Deletes the specified file from remote server.
		/// </summary>
		/// <param name="remotePath">
		/// The path to the file to be deleted. This parameter can be either a valid, fully qualified path,
		/// or a relative path name.
		/// </param>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server. Possible failure reason: file doesn't exists or missing sufficient premsissions.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
		/// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
		public void DeleteFile(string remotePath)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			Execute("DELE " + remotePath);
		}

		/// <summary>
		/// Disconnects from a remote server.
		/// </summary>
		/// <returns>
		/// Returns the Goodbye message returned by the remote server. This method returns an empty string if the
		/// connection was not established.
		/// </returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		public string Disconnect()
		{
			FtpResponse partialResponse = null;
			Lock();
			// Disconnect on a disconnected object is a no-op and returns an empty string.
			if(State == FtpState.Disconnected)
			{
				Unlock();
				return "";
			}

			// Disconnect also returns "" in any state other than Ready or Processing, for example
			// while a reply is still owed, and leaves the connection as it is.
			if(State != FtpState.Ready && State != FtpState.Processing)
			{
				Unlock();
				return "";
			}

			try
			{
				// QUIT must be answered with 2xx. Any other reply takes the catch path below.
				WriteCommand("QUIT");
				partialResponse = ReadResponse(2);
			}
			catch(FtpException)
			{
				// On failure the reply text received so far is returned in place of the goodbye
				// message.
				if(_control != null)
					partialResponse = _control.GetPartialResponse();
			}
			finally
			{
				// The connection is always reset after QUIT, whether the reply was good or not.
				Reset();
				Unlock();
			}
			// Whatever happens, the caller gets a string, never null.
			if(partialResponse == null)
				return "";
			if(partialResponse.Raw == null)
				return "";
			return partialResponse.Raw;
		}

        /// <summary>
        /// Releases all resources used by the object.
        /// </summary>
        /// <remarks>Please call <see cref="M:Rebex.Net.Ftp.Disconnect">Disconnect</see> before calling Dispose to close the connection gracefully.</remarks>
        public void Dispose()
		{
			FtpState oldState;
			Thread thread = null;

            FtpSync tempLock = _sync;
            lock(tempLock)
            {
                // A second Dispose returns at once.
                if(_state == FtpState.Disposed)
					return;
				else if(_sync._locked)
					thread = _asyncThread;
				else
					_sync._locked = true;
            }

            if(thread != null)
				thread.Abort();

			try
			{
				// The state is set directly instead of through SetState, because the transition
				// table would reject leaving some states for Disposed mid-operation.
				oldState = _state;
				_state = FtpState.Disposed;
				// Handler exceptions are swallowed, so a faulty StateChanged handler cannot stop
				// the sockets from being closed.
				OnStateChanged(new FtpStateChangedEventArgs(oldState, FtpState.Disposed));
			}
			catch
			{
				// ignoring all exceptions - if someone registers to it wrongly
			}
			// Dispose(true) runs Reset, which closes the sockets and, since the state is already
			// Disposed, leaves it Disposed.
			Dispose(true);		
			// The finalizer is suppressed because the sockets were already closed by Reset.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Cleans up resources used by the object.
		/// </summary>
		/// <param name="disposing">
		/// True when called from <see cref="M:Rebex.Net.Ftp.Dispose">Dispose</see>; the connections are then closed.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			// Only an explicit Dispose touches the sockets. The finalizer path clears the async
			// fields only.
			if(disposing)
				Reset();
			_asyncThread = null;
			_asyncMethod = FtpMethod.Disconnect;
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginAppendFile.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns the number of bytes that were actually moved to the remote file.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.AppendFile(System.IO.Stream,System.String)">AppendFile</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public long EndAppendFile(IAsyncResult asyncResult)
		{
			return (long)EndAsync(asyncResult, FtpMethod.AppendFile);
		}

		/// <summary>
		/// Receives all arguments and checks them out. This function is used from all End* methods and must not be called
		/// from anywhere else.
		/// </summary>
		/// <param name="asyncResult"></param>
		/// <param name="method"></param>
		private object EndAsync(IAsyncResult asyncResult, FtpMethod method)
		{
			// Any IAsyncResult that is not a RebexAsyncResult is rejected before the lock is
			// touched.
			RebexAsyncResult rebexAsyncResult = asyncResult as RebexAsyncResult;
			if(rebexAsyncResult == null)
			{
				object[] args = { method };
				throw new ArgumentException(Messages.GetString("InvalidEndCall", args));
			}

			// Finish returns either the worker's return value or the exception it ended with. The
			// cases are told apart below by type.
			object result = rebexAsyncResult.Finish(this, method.ToString());
			try
			{
				// This releases the lock BeginAsync took on the caller's thread. If the worker's
				// failure path had already released it, Unlock throws, and that is swallowed here.
				Unlock();
			}
			catch
			{
				// ignore all exceptions - it may have been already unlocked
			}

			Exception e = result as Exception;
			if(e == null)
				return result;

			// A worker stopped by AbortCallback's Thread.Abort ends with ThreadAbortException.
			// Callers receive it as FtpAbortException.
			if(e is ThreadAbortException)
				throw new FtpAbortException(e);

			// The worker's exception is rethrown on the calling thread, so an End method throws
			// the same exception the synchronous method would have thrown.
			throw e;
		}

		/// <summary>
		/// Ends the asynchronous method that was begin by calling BeginChangeDirectory.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.ChangeDirectory(System.String)">ChangeDirectory</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public void EndChangeDirectory(IAsyncResult asyncResult)
		{
			EndAsync(asyncResult, FtpMethod.ChangeDirectory);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginConnect.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns the server's banner.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.Connect(System.String)">Connect</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public string EndConnect(IAsyncResult asyncResult)
		{
			return (string)EndAsync(asyncResult, FtpMethod.Connect);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginCreateDirectory.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns the name of the directory that we've just created.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.CreateDirectory(System.String)">CreateDirectory</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public string EndCreateDirectory(IAsyncResult asyncResult)
		{
			return (string)EndAsync(asyncResult, FtpMethod.CreateDirectory);
		}

		/// <summary>
		/// Ends the asynchronous method that was begin by calling BeginDeleteFile.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.DeleteFile(System.String)">DeleteFile</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public void EndDeleteFile(IAsyncResult asyncResult)
		{
			EndAsync(asyncResult, FtpMethod.DeleteFile);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginDisconnect.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns the Goodbye message returned by the remote server, if any.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.Disconnect">Disconnect</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public string EndDisconnect(IAsyncResult asyncResult)
		{
			return (string)EndAsync(asyncResult, FtpMethod.Disconnect);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginGetCurrentDirectory.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns the current working directory.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.GetCurrentDirectory">GetCurrentDirectory</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public string EndGetCurrentDirectory(IAsyncResult asyncResult)
		{
			return (string)EndAsync(asyncResult, FtpMethod.GetCurrentDirectory);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginGetFile.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns the number of bytes that were actually transferred.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.GetFile(System.String,System.String)">GetFile</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public long EndGetFile(IAsyncResult asyncResult)
		{
			return (long)EndAsync(asyncResult, FtpMethod.GetFile);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginGetFileDateTime.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns the file's modifcation date.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.GetFileDateTime">GetFileDateTime</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only. The EndMethod methods can be called once for each corresponding BeginMethod call.</para>
		/// </remarks>
		public DateTime EndGetFileDateTime(IAsyncResult asyncResult)
		{
			return (DateTime)EndAsync(asyncResult, FtpMethod.GetFileDateTime);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginGetFileLength.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns the remote file length.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.GetFileLength">GetFileLength</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only. The EndMethod methods can be called once for each corresponding BeginMethod call.</para>
		/// </remarks>
		public long EndGetFileLength(IAsyncResult asyncResult)
		{
			return (long)EndAsync(asyncResult, FtpMethod.GetFileLength);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginGetList.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>A parsed remote directory listing.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.GetList">GetList</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public FtpList EndGetList(IAsyncResult asyncResult)
		{
			return (FtpList)EndAsync(asyncResult, FtpMethod.GetList);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginGetNameList.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>A string array of file names.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.GetNameList">GetNameList</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public string[] EndGetNameList(IAsyncResult asyncResult)
		{
			return (string[])EndAsync(asyncResult, FtpMethod.GetNameList);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginGetRawList.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>A string array of file/directory descriptions.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.GetRawList">GetRawList</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public string[] EndGetRawList(IAsyncResult asyncResult)
		{
			return (string[])EndAsync(asyncResult, FtpMethod.GetRawList);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginGetSystemName.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns a string where the information about the remote system is stored.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.GetSystemName">GetSystemName</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public string EndGetSystemName(IAsyncResult asyncResult)
		{
			return (string)EndAsync(asyncResult, FtpMethod.GetSystemName);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginKeepAlive.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.KeepAlive">KeepAlive</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public void EndKeepAlive(IAsyncResult asyncResult)
		{
			EndAsync(asyncResult, FtpMethod.KeepAlive);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginLogin.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns the latest response read from the server.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.Login(System.String,System.String)">Login</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public string EndLogin(IAsyncResult asyncResult)
		{
			return (string)EndAsync(asyncResult, FtpMethod.Login);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginLogoff.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.Logoff">Logoff</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public void EndLogoff(IAsyncResult asyncResult)
		{
			EndAsync(asyncResult, FtpMethod.Logoff);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginPutFile.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns the number of bytes that were actually transferred.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.PutFile(System.IO.Stream,System.String)">PutFile</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public long EndPutFile(IAsyncResult asyncResult)
		{
			return (long)EndAsync(asyncResult, FtpMethod.PutFile);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginPutUniqueFile.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns the unique remote path parsed from the server's reply.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.PutUniqueFile(System.IO.Stream)">PutUniqueFile</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public string EndPutUniqueFile(IAsyncResult asyncResult)
		{
			return (string)EndAsync(asyncResult, FtpMethod.PutUniqueFile);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginReadResponse.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <returns>Returns an <see cref="T:Rebex.Net.FtpResponse">FtpResponse</see> that was read.</returns>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.ReadResponse">ReadResponse</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public FtpResponse EndReadResponse(IAsyncResult asyncResult)
		{
			return (FtpResponse)EndAsync(asyncResult, FtpMethod.ReadResponse);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginReinitialize.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.Reinitialize">Reinitialize</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public void EndReinitialize(IAsyncResult asyncResult)
		{
			EndAsync(asyncResult, FtpMethod.Reinitialize);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginRemoveDirectory.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.RemoveDirectory">RemoveDirectory</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public void EndRemoveDirectory(IAsyncResult asyncResult)
		{
			EndAsync(asyncResult, FtpMethod.RemoveDirectory);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginRename.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.Rename">Rename</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public void EndRename(IAsyncResult asyncResult)
		{
			EndAsync(asyncResult, FtpMethod.Rename);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginSendCommand.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.SendCommand">SendCommand</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public void EndSendCommand(IAsyncResult asyncResult)
		{
			EndAsync(asyncResult, FtpMethod.SendCommand);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginSetTransferType.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.SetTransferType">SetTransferType</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public void EndSetTransferType(IAsyncResult asyncResult)
		{
			EndAsync(asyncResult, FtpMethod.SetTransferType);
		}

		/// <summary>
		/// Ends a pending asynchronous method that was begin by calling BeginSite.
		/// </summary>
		/// <param name="asyncResult">An IAsyncResult that stores state information and represents a result for the method. This object must be the one that was returned when the matching Begin method was called.</param>
		/// <remarks>
		/// <para>
		/// For more information about the method's function and parameters, see <see cref="M:Rebex.Net.Ftp.Site">Site</see>.
		/// </para>
		/// <para>The Rebex.NET components use <see cref="T:Rebex.Net.RebexAsyncResult">RebexAsyncResult</see> to represent results of asynchronous operation.</para>
		/// <para>The EndMethod methods should be called from this method owner's thread only.</para>
		/// </remarks>
		public string EndSite(IAsyncResult asyncResult)
		{
			return (string)EndAsync(asyncResult, FtpMethod.Site);
		}

		/// <summary>
		/// Sends one command to server, reads response and checks it.
		/// </summary>
		/// <param name="command"></param>
		/// <returns>Returns last response.</returns>
		/// <exception cref="T:System.InvalidOperationException">Object is not in ready state.</exception>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		private FtpResponse Execute(string command)
		{
			Lock();
			try
			{
				WriteCommand(command);
				// Only 2xx succeeds. A 3xx reply throws and leaves the state Processing.
				return ReadResponse(2);
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Guard against object that has been forgotten (no Close() called).
		/// </summary>
		~Ftp()
		{
			// Finalizer path: no socket objects are touched here.
			Dispose(false);
		}

		/// <summary>
		/// Reads incoming data from control connection until timeLimit milliseconds has passed.
		/// </summary>
		/// <param name="timeLimit">Timeout for the operation. On LANs it should suffice to make it as little as 100 ms.</param>
		/// <returns>The last control connection response or null if none was read.</returns>
		/// <exception cref="T:System.InvalidOperationException">The object state was invalid.</exception>
		/// <exception cref="T:Rebex.Net.FtpException">Connection was closed.</exception>
		public FtpResponse Flush(int timeLimit)
		{
			FtpResponse response;

			// Flush takes the lock like any public call, so it fails with Pending while another
			// operation runs.
			Lock();

			try
			{
				ProxySocket socket = _control.ControlSocket;
				long tickLimit;
				// The state is read once. The switch below decides whether the connection is idle,
				// mid-command or unusable.
				FtpState state = _state;

				// handle old state before trying reading;
				switch(state)
				{
						// give it up if we're ready and there's no data to read
					case FtpState.Ready:
						// Bytes already waiting while Ready mean an unrequested reply, which is
						// read as if a reply were due.
						if(socket.Available != 0)
						{
							SetState(FtpState.Reading);
							goto case FtpState.Reading;
						}
						// Poll waits up to 1000 microseconds, so about 1 ms. No readable signal
						// means no data and an open connection, so there is nothing to flush.
						if(!socket.Socket.Poll(1000, SelectMode.SelectRead))
							return null;
						break;
					case FtpState.Sending:
						// Sending and Processing move to Reading first, because ReadResponse
						// refuses any other state.
						SetState(FtpState.Reading);
						goto case FtpState.Reading;
					case FtpState.Processing:
						SetState(FtpState.Reading);
						goto case FtpState.Reading;
					default:
						// Disconnected, Connecting and Disposed cannot be flushed.
						object[] arg = { _state };
						throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "InvalidState", arg));
					case FtpState.Reading:
						// The deadline is in ticks. With timeLimit 100 the wait gives up about 100
						// ms after this line. Each pass waits about 1 ms in Poll.
						tickLimit = Environment.TickCount + timeLimit;
						// we are reading, so let's try to get
						while(socket.Available == 0)
						{
							// this returns when there is some data there or the connection is closed
							if(socket.Socket.Poll(1000, SelectMode.SelectRead) && socket.Available == 0)
								// we don't have any data? the connection if closed
								throw new FtpException(Messages.GetString(typeof(FtpStrings), "ConnectionClosed"), FtpExceptionStatus.ConnectionClosed);
				
							// we're already out of time - do not block the connection any longer
							if(Environment.TickCount > tickLimit)
							{
								// Giving up without data returns the object to Ready so normal
								// commands can follow.
								SetState(FtpState.Ready);
								return null;
							}

							// This sleep is a 1 ms pause between polls so the wait does not spin.
							Thread.Sleep(1);
						}
						// we have some data, read them
						response = ReadResponse(0);

						// if the group is preliminary or intermediate, read the next response as well
						if(response.Group != 1 && response.Group != 3)
							return response;
						else
							return ReadResponse(0);
				}

				// just check if we have any data and possibly raise exception
				if(socket.Available == 0)
					throw new FtpException(Messages.GetString(typeof(FtpStrings), "ConnectionClosed"), FtpExceptionStatus.ConnectionClosed);
				else
					return null;
		
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Gets the current working directory from the remote server.
		/// </summary>
		/// <returns>The current working directory on remote server.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server or the reply could not be parsed.</exception>
		public string GetCurrentDirectory()
		{
			FtpResponse response = Execute("PWD");
			string res = FtpParse.ParseReplyDirectory(response.Raw);
			// An unparsable PWD reply is a protocol violation.
			if(res == null)
			{
				object[] args = { "PWD" };
				throw new FtpException(Messages.GetString(typeof(FtpStrings), "CannotParse", args), FtpExceptionStatus.ServerProtocolViolation);
			}

			return res;
		}

        /// <summary>
        /// Returns a stream used to read the contents of a remote file.
        /// </summary>
        /// <param name="remotePath">
        /// Path to the source file. This parameter can be either a valid, fully qualified path, or a relative
        /// path name.
        /// </param>
        /// <returns>A stream used to access the remote file's contents.</returns>
        /// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters or is an empty string.</exception>
        /// <exception cref="T:System.ArgumentNullException">The argument was invalid - null argument passed as remotePath.</exception>
        /// <remarks>
        /// 	<note>Note: Please make sure you close the stream as soon as you don't need it to avoid blocking the connection.</note>
        /// </remarks>
		public Stream GetDownloadStream(string remotePath)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));
			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");
			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			return new FtpDownloadStream(this, false, remotePath);
		}

        /// <summary>
        /// Transfers a file from the remote server to the given stream.
        /// This method is a shorthand of the <see cref="M:Rebex.Net.Ftp.GetFile(System.String,System.IO.Stream,System.Int64)">GetFile(string,Stream,long)</see>,
        /// which uses zero offset on remote host.
        /// 	</summary>
        /// <param name="remotePath">
        /// Path to the source file. This parameter can be either a valid, fully qualified path, or a relative
        /// path name.
        /// </param>
        /// <param name="outputStream">
        /// The destination <see cref="T:System.IO.Stream">Stream</see> which receives remote file contents.
        /// </param>
        /// <returns>Returns the number of bytes downloaded.</returns>
        /// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
        /// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
        /// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
        /// <remarks>
        /// 	<para>
        /// 	This method will raise the <see cref="E:Rebex.Net.Ftp.TransferProgress">TransferProgress</see> event.
        /// 	</para>
        /// </remarks>
        public long GetFile(string remotePath, Stream outputStream)
		{
			return GetFile(remotePath, outputStream, 0);
		}

		/// <summary>
		/// Downloads the remote file to the destination path. If the file exists, it
		/// gets overwritten. This method is a shorthand of the <see cref="M:Rebex.Net.Ftp.GetFile(System.String,System.String,System.Int64,System.Int64)">GetFile(string,string,long,long)</see>,
		/// which uses zero offsets on both sides.
		/// </summary>
		/// <param name="remotePath">
		/// Path to the source file. This parameter can be either a valid, fully qualified path, or a relative
		/// path name.
		/// </param>
		/// <param name="localPath">
		/// The destination file. This parameter cannot be null. It can be either a valid, fully qualified path,
		/// or a relative path name.
		/// </param>
		/// <returns>Returns the number of bytes downloaded.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - either file name contains invalid characters.</exception>
		/// <exception cref="T:System.ArgumentNullException">The argument is null</exception>
		/// <exception cref="T:System.IO.DirectoryNotFoundException">The local path is invalid.</exception>
		/// <exception cref="T:System.UnauthorizedAccessException">Caller doesn't have sufficient permissions to access the file.</exception>
		/// <remarks>The local file is closed in all cases, even if the download fails.
		/// </remarks>
		public long GetFile(string remotePath, string localPath)
		{
			return GetFile(remotePath, localPath, 0, 0);
		}


        /// <summary>
        /// Downloads the remote file to the destination stream.
        /// </summary>
        /// <param name="remotePath">
        /// Path to the source file. This parameter can be either a valid, fully qualified path, or a relative
        /// path name.
        /// </param>
        /// <param name="outputStream">
        /// Stream to download the file to.
        /// </param>
        /// <param name="remoteOffset">Remote offset in bytes from the beginning of remote file.</param>
        /// <returns>Returns the number of bytes actually downloaded.</returns>
        /// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
        /// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters</exception>
        /// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">The offset is less than zero.</exception>
        /// <remarks>
        /// 	<para>This method will raise the <see cref="E:Rebex.Net.Ftp.TransferProgress">TransferProgress</see> event.</para>
        /// </remarks>
		public long GetFile(string remotePath, Stream outputStream, long remoteOffset)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));
			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");
			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");
			if(outputStream == null)
				throw new ArgumentNullException("outputStream", Messages.GetString("ArgumentNullStream"));
			if(remoteOffset < 0)
				throw new ArgumentOutOfRangeException("remoteOffset");

			// The lock is taken only after validation, so bad arguments never affect a running
			// operation.
			Lock();
			try
			{
				// The caller's stream is written from its current position and is not closed here.
				FtpDataDownload connection = new FtpDataDownload(this, outputStream);
				TransferInfo stats = Transfer("RETR " + remotePath, connection, remoteOffset);
				return stats.Length;
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Downloads a file from remote host to destination path.
		/// </summary>
		/// <param name="remotePath">
		/// Path to the source file. This parameter can be either a valid, fully qualified path, or a relative
		/// path name.
		/// </param>
		/// <param name="localPath">
		/// The destination file. This parameter cannot be null. It can be either a valid, fully qualified path,
		/// or a relative path name.
		/// </param>
		/// <param name="remoteOffset">Remote offset in bytes from the beginning of remote file.</param>
		/// <param name="localOffset">Local offset in bytes from the beginning of the local file.</param>
		/// <returns>The number of bytes transferred.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - either file name contains invalid characters.</exception>
		/// <exception cref="T:System.ArgumentNullException">The argument is null</exception>
		/// <exception cref="T:System.IO.DirectoryNotFoundException">The local path is invalid.</exception>
		/// <exception cref="T:System.UnauthorizedAccessException">Caller doesn't have sufficient permissions to access the file.</exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">One of the offsets is less than zero.</exception>
		/// <remarks>
		/// 	<para>This method is like <see cref="M:Rebex.Net.Ftp.GetFile(System.String,System.IO.Stream,System.Int64)">GetFile(string, Stream, long)</see> but with the effect of a local file.</para>
		/// 		<para>
		/// 		The local file is opened for writing if the localOffset is greater than zero, otherwise it is created.
		/// 		The local file is closed in all cases, even if the download fails.
		/// 		</para>
		/// 	</remarks>
		public long GetFile(string remotePath, string localPath, long remoteOffset, long localOffset)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));
			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");
			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");
			if(localPath == null)
				throw new ArgumentNullException("localPath", Messages.GetString("ArgumentNullPath"));
			if(localPath.IndexOfAny(Path.InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "localPath");
			if(localPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "localPath");
			if(remoteOffset < 0)
				throw new ArgumentOutOfRangeException("remoteOffset");
			if(localOffset < 0)
				throw new ArgumentOutOfRangeException("localOffset");

			FileStream file = null;
			Lock();
			try
			{
				// A positive local offset opens the existing file without truncating it, so bytes
				// beyond the written range survive. An offset of 0 creates or truncates the file.
				if(localOffset > 0)
				{
					file = File.OpenWrite(localPath);
					// A freshly opened file is at position 0, so seeking from Current equals
					// seeking from the start. An offset of 1024 writes the first downloaded byte
					// at position 1024.
					file.Seek(localOffset, SeekOrigin.Current);
				}
				else
					file = File.Create(localPath);

				FtpDataDownload connection = new FtpDataDownload(this, file);
				TransferInfo stats = Transfer("RETR " + remotePath, connection, remoteOffset);
				return stats.Length;
			}
			finally
			{
				// The local file is closed even after a failed download, and the partly written
				// file is left on disk.
				if(file != null)
					file.Close();
				Unlock();
			}
		}

		/// <summary>
		/// Downloads all files in given directory to local path.
		/// </summary>
		/// <param name="remotePath">The path relative to the current working directory on remote server.</param>
		/// <param name="localPath">The local path.</param>
		public void GetFiles(string remotePath, string localPath)
		{
			FtpList list = new FtpList();
			list = GetList(remotePath);
			foreach(FtpItem item in list)
			{
				// Names that are empty, ".", "..", or contain a directory or volume separator are
				// skipped, so a listing entry cannot write outside localPath. Directories are skipped
				// too, as RETR cannot fetch them.
				if(!IsPlainFileName(item.Name) || item.IsDirectory)
					continue;
				// The local name is the listing name joined to localPath with a backslash.
				GetFile(item.Name, localPath + "\\" + item.Name);
			}
		}

		/// <summary>
		/// Determines whether the name is a single file name that stays inside the folder it is combined with.
		/// </summary>
		/// <param name="name">The file name from a remote listing.</param>
		/// <returns>True if the name contains no folder parts, false otherwise.</returns>
		private static bool IsPlainFileName(string name)
		{
			// "." and ".." would name the folder itself or its parent.
			if(name == null || name.Length == 0 || name == "." || name == "..")
				return false;
			if(name.IndexOfAny(Path.InvalidPathChars) >= 0)
				return false;
			// For example, "a/b", "..\x" and "C:x" are all rejected.
			if(name.IndexOf(Path.DirectorySeparatorChar) >= 0 || name.IndexOf(Path.AltDirectorySeparatorChar) >= 0 || name.IndexOf(Path.VolumeSeparatorChar) >= 0)
				return false;
			return true;
		}

		/// <summary>
		/// Retrieves the file date and time from the remote server.
		/// </summary>
		/// <param name="remotePath">
		/// Remote file path. This parameter can be either a valid, fully qualified path, or a relative
		/// path name.
		/// </param>
		/// <returns>Returns a <see cref="T:System.DateTime">DateTime</see> value containing the date of last modification of the given file.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - the remote file name contains invalid characters.</exception>
		/// <exception cref="T:System.ArgumentNullException">The argument was invalid - null argument passed as remotePath.</exception>
		public DateTime GetFileDateTime(string remotePath)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));
			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");
			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			string reply = Execute("MDTM " + remotePath).Raw;
			return FtpParse.ParseMdtm(reply);
		}

		/// <summary>
		/// Retrieves the remote file length.
		/// </summary>
		/// <param name="remotePath">
		/// Remote file path. This parameter can be either a valid, fully qualified path, or a relative
		/// path name.
		/// </param>
		/// <returns>
		/// Returns a long value indicating the size of the requested remote file.
		/// </returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - the remote file name contains invalid characters.</exception>
		/// <exception cref="T:System.ArgumentNullException">The argument was invalid - null argument passed as remotePath.</exception>
		public long GetFileLength(string remotePath)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));
			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");
			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			string reply = Execute("SIZE " + remotePath).Raw;
			return FtpParse.ParseFileLength(reply);
		}

        /// <summary>
        /// Downloads a listing of remote current working directory.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="T:Rebex.Net.FtpList">FtpList</see> object which is a collection of <see cref="T:Rebex.Net.FtpItem">FtpItem</see>
        /// objects.
        /// </returns>
        /// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
        /// 	<example>
        /// 	<code lang="CS">FtpList list = Ftp.GetList();
        /// 	foreach(FtpItem item in list)
        /// 	{
        /// 		if(item.IsFile)
        /// 		{
        /// 			// it is a file
        /// 		}
        /// 	}</code>
        /// 	</example>
		public FtpList GetList()
		{
			// GetList() always passes "-al", while GetRawList() sends a bare LIST, so the two can
			// list different entries.
			return new FtpList(GetRawList("-al"));
		}

		/// <summary>
		/// Downloads a list of files and directories from the remote server.
		/// </summary>
		/// <param name="arguments">
		/// The arguments to be passed to the LIST command (affects format of the listing). See
		/// <see cref="M:Rebex.Net.Ftp.GetRawList(System.String)">GetRawList</see> for more information on this parameter.
		/// </param>
		/// <returns>
		/// Returns a <see cref="T:Rebex.Net.FtpList">FtpList</see> object which is a collection of <see cref="T:Rebex.Net.FtpItem">FtpItem</see>
		/// objects.
		/// </returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		public FtpList GetList(string arguments)
		{
			return new FtpList(GetRawList(arguments));
		}

		/// <summary>
		/// Downloads a name-only listing of current working directory.
		/// </summary>
		/// <returns>Returns a string array of files.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		public string[] GetNameList()
		{
			return GetNameList(null);
		}

		/// <summary>
		/// Downloads a name-only listing of remote directory.
		/// </summary>
		/// <param name="arguments">
		/// The arguments passed to the NLST command. The command
		/// is passed raw-mode to the server, so you can use arguments specific to the server.
		/// </param>
		/// <returns>Returns a string array of files.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		public string[] GetNameList(string arguments)
		{
			Lock();
			try
			{
				// The whole listing is buffered in memory before it is split into lines.
				MemoryStream dataArray = new MemoryStream();
				FtpDataDownload data = new FtpDataDownload(this, dataArray);
				string command = "NLST";
				// A null argument sends a bare NLST. Arguments are passed to the server unchecked.
				if(arguments != null)
					command += " "  + arguments;

				TransferInfo info = Transfer(command, data, 0);
				// Lines are decoded with the current Encoding, so that property must match the
				// server's file name encoding.
				return (string[])FtpParse.SplitRawList(_encoding, dataArray);
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Gets the raw output from the server of current working directory.
		/// </summary>
		/// <returns>String array containing items in current working directory.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		public string[] GetRawList()
		{
			return GetRawList(null);
		}

		/// <summary>
		/// Gets the raw output from the server of current directory.
		/// </summary>
		/// <param name="arguments">
		/// In the LIST command, you may need to add some command line options, working with
		/// different servers may need also different options. To use more arguments, separate them by a single space,
		/// ("-al notes.log" for example).
		/// </param>
		/// <returns>String array containing items in current working directory.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		public string[] GetRawList(string arguments)
		{
			Lock();
			try
			{
				MemoryStream dataArray = new MemoryStream();
				FtpDataDownload data = new FtpDataDownload(this, dataArray);

				string command = "LIST";
				// A null argument sends a bare LIST. Arguments are passed to the server unchecked.
				if(arguments != null)
					command += " "  + arguments;

				TransferInfo info = Transfer(command, data, 0);

				// Lines are decoded with the current Encoding.
				return FtpParse.SplitRawList(_encoding, dataArray);
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Obtains remote host OS information.
		/// </summary>
		/// <returns>Returns a string where the information about the remote system is stored. Refer to RFC 959, 4.1.3 for details.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		public string GetSystemName()
		{
			string response = Execute("SYST").Raw;
			return FtpParse.ParseDescription(response);
		}

        /// <summary>
        /// Returns a stream used to write data to a remote file.
        /// </summary>
        /// <param name="remotePath">
        /// Path to the destination file. This parameter can be either a valid, fully qualified path, or a relative
        /// path name.
        /// </param>
        /// <returns>Returns the stream to uplaod data.</returns>
        /// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters or is an empty string.</exception>
        /// <exception cref="T:System.ArgumentNullException">The argument was invalid - null argument passed as <t>remotePath</t>.</exception>
        /// <remarks>
        /// 	<note>Note: Please make sure you close the stream as soon as you don't need it to avoid blocking the connection.</note>
        /// </remarks>
		public Stream GetUploadStream(string remotePath)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));
			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");
			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");
			return new FtpUploadStream(this, false, remotePath);
		}

		/// <summary>
		/// Sends the NOOP command.
		/// </summary>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		public void KeepAlive()
		{
			Execute("NOOP");
		}

		/// <summary>
		/// Locks transfer operations and gives the class owner (one thread) permission to call the methods.
		/// </summary>
		private void Lock()
		{
            FtpSync tempLock = _sync;
            lock(tempLock)
            {
                // Lock does not nest for ordinary callers. A second Lock while one is held throws
                // Pending, even on the same thread. That is why public methods call private
                // helpers such as ReadResponse and WriteCommand, which do not lock.
                if(_sync._locked)
				{
					// The one exception is the worker thread started by BeginAsync. BeginAsync
					// already took the lock on the caller's thread, and the worker may take it
					// once more. The handover flag is cleared, so a second Lock on the worker
					// fails like any other.
					if(_sync._asyncCanLock && (_asyncThread == Thread.CurrentThread))
						_sync._asyncCanLock = false;
					else
						throw new FtpException(Messages.GetString(typeof(FtpStrings), "OperationPending"), FtpExceptionStatus.Pending);
				}

				// _locked is shared by all threads. The FtpSync monitor only guards the check and
				// the set; it is not held for the operation itself.
				_sync._locked = true;
            }
		}

		/// <summary>
		/// Sends login information.
		/// </summary>
		/// <param name="userName">
		/// The username that is known to the remote server. If null is passed, name anonymous is used.
		/// </param>
		/// <param name="password">
		/// The password to be used for logging to remote server. If both userName and password are null, password guest is used.
		/// </param>
		/// <returns>
		/// Returns the response sent by the remote server - typically: 230 - user logged in, proceed.
		/// </returns>
		/// <exception cref="T:Rebex.Net.FtpException">
		/// The server responded with different response code than expected or the object is not in ready state.
		/// </exception>
		/// <remarks>
		/// <para>
		/// <note>Note: This function will automatically attempt to login as an anonymous user if you omit the
		/// userName and password parameters.</note></para>
		/// </remarks>
		public string Login(string userName, string password)
		{
			Lock();
			try
			{
				// A null user name logs in as anonymous. The password defaults to "guest" only
				// when both are null; a null user with a password keeps that password.
				if(userName == null)
				{
					userName = "anonymous";
					if(password == null)
						password = "guest";
				}

				FtpResponse response = null;
				// The suffixes come from Connect. Before any Connect they are null, and C#
				// concatenation treats null as empty.
				WriteCommand("USER " + userName + _appendUser);
				// Whenever a suffix is set, replies that fail as protocol violations are thrown
				// away: the control reader is reset and reading starts again until a usable reply
				// arrives. Any other failure ends the login.
				if(_appendUser != null)
				{
					do
					{
						try
						{
							// ReadResponse(0) accepts any group here. The group is judged below,
							// after the retry loop.
							response = ReadResponse(0);
							string x = response.Raw;
							break;
						}
						catch(FtpException fe)
						{
							// Only ServerProtocolViolation is retried. Every other failure is
							// rethrown wrapped in a new FtpException.
							if(fe.Status != FtpExceptionStatus.ServerProtocolViolation)
								throw new FtpException(fe);
							// The partly read reply is dropped before the next attempt.
							_control.Reset();
						}
					}
					while(response == null);
				}
				else
					response = ReadResponse(0);
				
				// A 2xx right after USER means no password is needed. The suffixes are cleared on
				// every successful exit, so a later Login on the same connection appends nothing.
				if(response.Group == 2)
				{
					_appendUser = "";
					_appendPassword = "";
					return response.Raw;
				}
				else if(response.Group != 3)
					throw new FtpException(response.Clone());

				// PASS is sent only after a 3xx reply to USER. The password suffix set by the
				// FtpUser proxy form is appended.
				WriteCommand("PASS " + password + _appendPassword);
				response = ReadResponse(0);
				string y = response.Raw;
				// On a failed login the suffixes are kept, so a retried Login on the same
				// connection still routes through the proxy.
				if(response.Group == 2)
				{
					_appendUser = "";
					_appendPassword = "";
					return response.Raw;
				}
				else if(response.Group != 3)
					throw new FtpException(response.Clone());

				// A 3xx reply to PASS asks for an account. The literal "unknown" is sent, and only
				// a 2xx reply counts as logged in.
				WriteCommand("ACCT unknown");
				response = ReadResponse(0);
				if(response.Group == 2)
				{
					_appendUser = "";
					_appendPassword = "";
					return response.Raw;
				}

				// A 1xx, 3xx, 4xx or 5xx reply to ACCT fails the login with a copy of that reply.
				throw new FtpException(response.Clone());
			}
			finally
			{
				Unlock();
			}
		}

        /// <summary>
        /// This method is deprecated and has no effect. Use
        /// <see cref="M:Rebex.Net.Ftp.Reinitialize">Reinitialize</see> method instead.
        /// </summary>
        [Obsolete("The Logoff method is obsolete and does not do anything. There is no need to use it.", false)]
        public void Logoff()
		{
		}

		/// <summary>
		/// Raises the <see cref="E:Rebex.Net.Ftp.CommandSent">CommandSent</see> event with given FtpCommandSentEventArgs argument.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnCommandSent(FtpCommandSentEventArgs e)
		{
			if(CommandSent != null)
				CommandSent(this, e);
		}

		/// <summary>
		/// Raises the <see cref="E:Rebex.Net.Ftp.ResponseRead">ResponseRead</see> event with given <see cref="T:Rebex.Net.FtpResponseReadEventArgs">FtpResponseReadEventArgs</see> argument.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnResponseRead(FtpResponseReadEventArgs e)
		{
			if(ResponseRead != null)
				ResponseRead(this, e);
		}

		/// <summary>
		/// Raises the <see cref="E:Rebex.Net.Ftp.StateChanged">StateChanged</see> event with given <see cref="T:Rebex.Net.FtpStateChangedEventArgs">FtpStateChangedEventArgs</see> argument.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnStateChanged(FtpStateChangedEventArgs e)
		{
			if(StateChanged != null)
				StateChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="E:Rebex.Net.Ftp.TransferProgress">TransferProgress</see> event with given <see cref="T:Rebex.Net.FtpTransferProgressEventArgs">FtpTransferProgressEventArgs</see> argument.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnTransferProgress(FtpTransferProgressEventArgs e)
		{
			if(TransferProgress != null)
				TransferProgress(this, e);
		}

		private void OnTransferProgress(long bytesTransferred, int bytesSinceLastEvent)
		{
			if(TransferProgress == null)
				return;
			// The event carries the transfer state current at the moment of raising.
			TransferProgress(this, new FtpTransferProgressEventArgs(_transferState, bytesTransferred, bytesSinceLastEvent));
		}	

		/// <summary>
		/// Sends the PORT command to the remote server to instruct the server to connect here.
		/// </summary>
		/// <param name="endPoint">The <see cref="T:System.Net.IPEndPoint">IPEndPoint</see> that points to the port we're listening to.</param>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		private void Port(IPEndPoint endPoint)
		{
			// PORT must get 2xx before REST and the transfer command can follow.
			string arguments = FtpParse.EndPointToString(endPoint);
			WriteCommand("PORT " + arguments);
			ReadResponse(2);
        }



        /// <summary>
        /// Uploads a stream to remote server, creates a file if it doesn't exist and overwrites it otherwise.
        /// </summary>
        /// <param name="sourceStream">Source stream to be uploaded.</param>
        /// <param name="remotePath">
        /// Path to the destination file. This parameter can be either a valid, fully qualified path, or a relative
        /// path name.
        ///  </param>
        /// <returns>Returns the number of actually transferred bytes.</returns>
        /// <exception cref="T:Rebex.Net.FtpException">
        /// 	<para>Ftp object supports only one simultaneous communication on control channel.</para>
        /// 	<para>An error occured while communicating with the server.</para>
        /// </exception>
        /// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
        /// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
        /// <remarks>
        /// 	<para>
        /// 	This method will raise the <see cref="E:Rebex.Net.Ftp.TransferProgress">TransferProgress</see> event.
        /// 	</para>
        /// </remarks>
        public long PutFile(Stream sourceStream, string remotePath)
		{
			return UploadFile("STOR", remotePath, sourceStream, 0, -1).Length;
		}

        /// <summary>
        /// Uploads a file from local path to remote server, creates a file if it doesn't exist and overwrites it otherwise. This method is a shortcut
        /// to <see cref="M:Rebex.Net.Ftp.PutFile(System.String,System.String,System.Int64,System.Int64,System.Int64)">PutFile(string, string, long, long, long)</see> when no offsets are used, the entire file is uploaded.
        /// </summary>
        /// <param name="localPath">Local path to the source file. This parameter can be either a valid, fully qualified path, or a relative path name.</param>
        /// <param name="remotePath">
        /// Path to the remote file. This parameter can be either a valid, fully qualified path, or a relative
        /// path name.
        /// </param>
        /// <returns>Returns the number of actually transferred bytes. This number will be equal to the size of the local file.</returns>
        /// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
        /// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
        /// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
        /// <exception cref="T:System.IO.DirectoryNotFoundException">The path is invalid.</exception>
        /// <exception cref="T:System.IO.FileNotFoundException">The source file was not found.</exception>
        /// <remarks>
        /// 	<para>See also <see cref="M:Rebex.Net.Ftp.PutUniqueFile(System.String)">PutUniqueFile</see> - this method will upload file with unique name created by the server.</para>
        /// 	<para>See also <see cref="M:Rebex.Net.Ftp.BeginPutFile">BeginPutFile</see> - Asynchronous version of PutFile.</para>
        /// 	<para>The local file is closed in all cases, even if the transfer fails.</para>
        /// 	</remarks>
        public long PutFile(string localPath, string remotePath)
		{
			return UploadFile("STOR", remotePath, localPath, 0, 0, -1).Length;
		}

        /// <summary>
        /// Uploads a file to remote server, creates a file if it doesn't exist and overwrites it otherwise.
        /// </summary>
        /// <param name="sourceStream">Stream containing data to send to server.</param>
        /// <param name="remotePath">
        /// Path to the destination file. This parameter can be either a valid, fully qualified path, or a relative
        /// path name.
        ///  </param>
        /// <param name="remoteOffset">Remote offset to begin writing at.</param>
        /// <param name="length">Number of bytes to be transferred. Use -1 to transfer until the end of the stream is reached.</param>
        /// <returns>Returns the number of actually transferred bytes.</returns>
        /// <exception cref="T:Rebex.Net.FtpException">
        /// 	<para>Ftp object supports only one simultaneous communication on control channel.</para>
        /// 	<para>An error occured while communicating with the server.</para>
        /// </exception>
        /// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<para>The argument is null</para>
        /// </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">An argument is out of range (length or the offset is invalid).</exception>
        /// <remarks>
        /// 	<para>The source stream position indicates where to begin upload the data from. You can use the
        /// 	length parameter to define how much data to upload.
        /// 	</para>
        /// 	<para>
        /// 	This method will raise the <see cref="E:Rebex.Net.Ftp.TransferProgress">TransferProgress</see> event.
        /// 	</para>
        /// 	<para>See also <see cref="M:Rebex.Net.Ftp.BeginPutFile">BeginPutFile</see> - Asynchronous version of PutFile.</para>
        /// 	<para>If PutFile throws an exception, the connection is not automatically <see cref="M:Rebex.Net.Ftp.Reinitialize">Reinitialized</see>.</para>
        /// 	</remarks>
        public long PutFile(Stream sourceStream, string remotePath, long remoteOffset, long length)
		{
			return UploadFile("STOR", remotePath, sourceStream, remoteOffset, length).Length;
		}

        /// <summary>
        /// Uploads a file to remote server, creates a file if it doesn't exist and overwrites it otherwise.
        /// </summary>
        /// <param name="localPath">Local path to the source file. This parameter can be either a valid, fully qualified path, or a relative path name.</param>
        /// <param name="remotePath">
        /// Path to the remote file. This parameter can be either a valid, fully qualified path, or a relative
        /// path name.
        /// </param>
        /// <param name="localOffset">Local offset in bytes from the beginning of the input file.</param>
        /// <param name="remoteOffset">Remote offset in bytes from destination file beginning.</param>
        /// <param name="length">Number of bytes to be transferred. Use -1 to transfer until the end of the stream is reached.</param>
        /// <returns>Returns the number of actually transferred bytes.</returns>
        /// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
        /// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
        /// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
        /// <exception cref="T:System.IO.DirectoryNotFoundException">The path is invalid.</exception>
        /// <exception cref="T:System.IO.FileNotFoundException">The source file was not found.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">An argument is out of range (length or one of the offsets is invalid).</exception>
        /// <remarks>
        /// 	<para>See also <see cref="M:Rebex.Net.Ftp.BeginPutFile">BeginPutFile</see> - Asynchronous version of PutFile.</para>
        /// 	<para>The local file is closed in all cases, even if the transfer fails.</para>
        /// 	</remarks>
        public long PutFile(string localPath, string remotePath, long localOffset, long remoteOffset, long length)
		{
			return UploadFile("STOR", remotePath, localPath, remoteOffset, localOffset, length).Length;
		}

        /// <summary>
        /// Uploads a file to the remote server, created by the server with unique name.
        /// </summary>
        /// <param name="sourceStream">A <see cref="T:System.IO.Stream">Stream</see> with data that will get to remote file. The stream also defines how much data will be transferred.</param>
        /// <returns>Returns unique name of created file on remote host, parsed from the server's reply.</returns>
        /// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
        /// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
        /// <remarks>
        /// 	<para><note>Note: The positon of the stream must be already set to the correct value. This method uploads
        /// 	whatever is in the stream, from the current position to the end.</note></para>
        /// 	<para>This method will raise the <see cref="E:Rebex.Net.Ftp.TransferProgress">TransferProgress</see> event.</para>
        /// 	<para>See also <see cref="M:Rebex.Net.Ftp.BeginPutUniqueFile(System.IO.Stream,System.AsyncCallback,System.Object)">BeginPutUniqueFile</see> - Asynchronous version of PutUniqueFile.</para>
        /// </remarks>
        public string PutUniqueFile(Stream sourceStream)
		{
			if(sourceStream == null)
				throw new ArgumentNullException("sourceStream", Messages.GetString("ArgumentNullStream"));

			// Both the name and the byte count come from the final reply. After a 1xx reply,
			// Transfer replaced that reply with the 2xx that followed it.
			TransferInfo info = UploadFile("STOU", null, sourceStream, 0, -1);
			FtpResponse completeResponse = info.Response;
			return FtpParse.ParseStoreUniqueFile(completeResponse.Description);
		}

        /// <summary>
        /// Uploads a file to the remote server, created by the server with unique name.
        /// </summary>
        /// <param name="localPath">Local path to the source file. This parameter can be either a valid, fully qualified path, or a relative path name.</param>
        /// <returns>Returns unique name of created file on remote host, parsed from the server's reply.</returns>
        /// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
        /// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters</exception>
        /// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
        /// <exception cref="T:System.IO.DirectoryNotFoundException">The path is invalid.</exception>
        /// <exception cref="T:System.IO.FileNotFoundException">The source file was not found.</exception>
        /// <remarks>
        /// 	<para>See also <see cref="M:Rebex.Net.Ftp.BeginPutUniqueFile(System.String,System.AsyncCallback,System.Object)">BeginPutUniqueFile</see> - Asynchronous version of PutUniqueFile.</para>
        /// 	<para>The local file is closed in all cases, even if the transfer fails.</para>
        /// 	</remarks>
		public string PutUniqueFile(string localPath)
		{
			if(localPath == null)
				throw new ArgumentNullException("localPath", Messages.GetString("ArgumentNullPath"));

			if(localPath.IndexOfAny(Path.InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "localPath");

			if(localPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "localPath");

			// The server picks the name, so no remote path is passed.
			TransferInfo info = UploadFile("STOU", null, localPath, 0, 0, -1);
			FtpResponse completeResponse = info.Response;
			return FtpParse.ParseStoreUniqueFile(completeResponse.Description);
		}

		/// <summary>
		/// Reads a response from the remote server.
		/// </summary>
		/// <returns>The most recently received response from server.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">Ftp object supports only one simultaneous communication on control channel.</exception>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		public FtpResponse ReadResponse()
		{
			Lock();
			try
			{
				return ReadResponse(0);
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// This methods continously reads a response from control connection until a new response is received, transferring
		/// pending data meanwhile.
		/// </summary>
		/// <param name="success">Expected response group, or zero to accept any response.</param>
		/// <returns>Returns a complete response received from server.</returns>
		/// <exception cref="T:System.InvalidOperationException">Ftp object is not ready to read (it is closed or in a wrong state).</exception>
		/// <exception cref="T:Rebex.Net.FtpException">Reading timeout, connection was closed or the response was unexpected.</exception>
		/// <remarks>
		/// Method can change State to Ready or to Processing. It changes the state to
		/// processing if the reply code is 3xx, so we expect next response to follow.
		/// </remarks>
		private FtpResponse ReadResponse(int success)
		{
			// Reads are only legal in state Reading, which WriteCommand leaves behind. Calling
			// this in any other state throws InvalidOperationException before anything is read.
			CheckState(FtpState.Reading);

			try
			{
				FtpResponse response = null;
				int downloaded;

				// basic cycle - receive data from the server until response is read or the object state says to interrupt
				ResetTimeout();
				// The loop ends only on a complete reply or an exception. Each pass checks for an
				// abort, pumps any data connection, tries the control connection, and then checks
				// the timeout.
				while(true)
				{
					// see if the user doesn't really want to end this
					lock (_sync)
					{
						// An abort is honoured only between replies (_control.Step == 0). A reply
						// half read would leave the control stream out of step. The flag is only
						// acted on for asynchronous operations.
						if(_sync._abort && _sync._async && (_control.Step == 0)) // abort only inbetween responses!!!
						{
							// The flag is cleared before throwing, so one Abort call interrupts at
							// most one read.
							_sync._abort = false;
							throw new FtpAbortException();
						}
					}

					// if anyone is transferring data, give him count to go on
					if(_data != null)
					{
						try
						{
							// The data connection is driven from here. This is how uploads and
							// downloads progress while the client waits for the server's reply.
							downloaded = _data.Transfer();
						}
						catch(SocketException se)
						{
							// if any network transfer fails, disable the connection completely, we'll need to restart it
							Reset();
							// Reset has closed both connections and set Disconnected, so the
							// caller must Connect again before any further command.
							throw new FtpException(se.Message, se, FtpExceptionStatus.ReceiveFailure);
						}
						catch(ProxySocketException ps)
						{
							// if any network transfer fails, disable the connection completely, we'll need to restart it
							Reset();
							FtpExceptionStatus status;
							if(ps.Status == ProxySocketExceptionStatus.ConnectionClosed)
								status = FtpExceptionStatus.ConnectionClosed;
							else
								status = FtpExceptionStatus.ReceiveFailure;
							throw new FtpException(ps.Message, ps, status);
						}

						// Progress events are raised only for a non-zero count, with _data.Length
						// as the running total.
						if(downloaded > 0)
						{
							lock (_sync)
							{
								// While an abort is pending, arriving data does not push back the
								// deadline, so a server that keeps sending cannot extend the abort
								// window.
								if(!_sync._aborting)
									ResetTimeout();
							}
							// TransferProgress handlers run on the thread reading the reply, which
							// for Begin methods is the worker thread.
							OnTransferProgress(_data.Length, downloaded);
						}
					}

					// try to read a response
					response = _control.Read();
					// A null reply means no complete reply yet; a partial multi-line reply also
					// reads as null.
					if(response != null)
						break;
					// The timeout is checked only when no reply arrived on this pass.
					CheckTimeout();

					// if no transfer is in progress, sleep a while
					if(_data == null)
					{
						// The sleep is skipped while a transfer runs so that data pumping is not
						// slowed. Without a transfer, a 1 ms sleep keeps the loop from spinning.
						Thread.Sleep(1);
					}
				}

				// check state and validity of response received
				if(response.Group != 1)
				{
					// A 1xx reply leaves the state at Reading so the final reply can be read
					// without another command. A 3xx reply means the server expects another
					// command, as PASS after USER or RNTO after RNFR, so the state becomes
					// Processing. Any other group makes it Ready.
					if(response.Group == 3) SetState(FtpState.Processing); else SetState(FtpState.Ready);
				}

				// success 0 accepts any group. Otherwise the group must match exactly, so
				// ReadResponse(2) rejects a 1xx as well as a 4xx.
				if(response.Group == success || success == 0)
					return response;

				// The state was already updated above, so a rejected reply leaves the object Ready
				// or Processing, not stuck in Reading. The connection can take the next command.
				throw new FtpException(response.Clone());
			}
			catch(SocketException se)
			{
				// Any socket failure on the control connection drops both connections and the
				// state becomes Disconnected.
				Reset();
				throw new FtpException(se.Message, se, FtpExceptionStatus.SocketError);
			}
			catch(ProxySocketException ps)
			{
				// if any network transfer fails, disable the connection completely, we'll need to restart it
				Reset();
				FtpExceptionStatus status;
				if(ps.Status == ProxySocketExceptionStatus.ConnectionClosed)
					status = FtpExceptionStatus.ConnectionClosed;
				else
					status = FtpExceptionStatus.SocketError;
				throw new FtpException(ps.Message, ps, status);
			}
		}

        /// <summary>
        /// Uses the REIN command to reinitialize the connection. According to RFC 959, REIN command reinitializes the connection and logs
        /// the user off. Note: the connection remains connected.
        /// </summary>
        /// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
        public void Reinitialize()
		{
			Lock();
			try
			{
				WriteCommand("REIN");
				FtpResponse response = ReadResponse(0);
				// REIN may be answered first with a 1xx and then a final reply. Only a 2xx counts
				// as success.
				if(response.Group == 1) // the server may reply with a preliminary 1xx response first - we're handling this fact here
					response = ReadResponse(0);

				if(response.Group == 2)
					return;
				throw new FtpException(response.Clone());
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Deletes an existing directory on the remote server.
		/// </summary>
		/// <param name="remotePath">
		/// The name of the directory to be deleted. This parameter can be either a valid, fully qualified path,
		/// or a relative path name.
		/// </param>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - directory path contains invalid characters.</exception>
		/// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
		public void RemoveDirectory(string remotePath)
		{
			if(remotePath == null)
				throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));

			if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");

			if(remotePath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");

			Execute("RMD " + remotePath);
		}

		/// <summary>
		/// Renames a file on the remote server.
		/// </summary>
		/// <param name="fromPath">
		/// Path to the file to be renamed. This parameter can be either a valid, fully qualified path, or a relative
		/// path name.
		/// </param>
		/// <param name="toPath">
		/// New path of the file. This parameter can be either a valid, fully qualified path, or a relative
		/// path name. This may also move the file from one directory to another.
		/// </param>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server. Possible failure reason: file doesn't exists or missing sufficient premsissions.</exception>
		/// <exception cref="T:System.ArgumentException">The argument was invalid - either file name contains invalid characters.</exception>
		/// <exception cref="T:System.ArgumentNullException">
		/// 	<para>The argument is null.</para>
		/// </exception>
		public void Rename(string fromPath, string toPath)
		{
			if(fromPath == null)
				throw new ArgumentNullException("fromPath", Messages.GetString("ArgumentNullPath"));
			if(fromPath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "fromPath");
			if(fromPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "fromPath");

			if(toPath == null)
				throw new ArgumentNullException("toPath", Messages.GetString("ArgumentNullPath"));
			if(toPath.IndexOfAny(InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "toPath");
			if(toPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "toPath");
			
			Lock();
			try
			{
				WriteCommand("RNFR " + fromPath);
				// RNFR must get 3xx, which leaves the state Processing, and RNTO must follow at
				// once. A failed RNFR stops before RNTO.
				ReadResponse(3);
				WriteCommand("RNTO " + toPath);
				ReadResponse(2);
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Raises the ResponseRead event with the given response line.
		/// </summary>
		/// <param name="line"></param>
		internal void ReportResponseRead(string line)
		{
			if(ResponseRead == null)
				return;
			ResponseRead(this, new FtpResponseReadEventArgs(line));
		}

		/// <summary>
		/// Resets the Ftp class to initial state, freeing any network connections used. This method is usually called if we keep
		/// failing with current communication and want to abort it.
		/// </summary>
		private void Reset()
		{

			// close the sockets
			if(_control != null)
			{
				// Both sockets are closed before the state changes, so StateChanged handlers never
				// see a live connection after a reset.
				_control.Dispose();
				_control = null;
			}

			if(_data != null)
			{
				_data.Dispose();
				_data = null;
			}

			// Transfer state goes back to None before the state becomes Disconnected. A Disposed
			// object keeps Disposed because the Disconnected step is skipped for it.
			SetTransferState(FtpTransferState.None);

			// set the object to initial state
			if(State != FtpState.Disposed)
				SetState(FtpState.Disconnected);

			// All async and abort flags are cleared, but _locked is left alone. An operation that
			// hits Reset while holding the lock still releases it through its own Unlock.
			lock(_sync)
			{
				_sync._async = false;
				_sync._abort = false;
				_sync._aborting = false;
				_asyncThread = null;
				_asyncMethod = FtpMethod.Disconnect;
				_sync._asyncCanLock = false;
			}
		}

		/// <summary>
		/// Resets the timeout timer. This calculates only constant time values, no need to lock too much.
		/// </summary>
		private void ResetTimeout()
		{
			_timerStart = Environment.TickCount;
		}

		/// <summary>
		/// Sends the restart command to the remote server to signal the new offset for the destination file.
		/// </summary>
		/// <param name="offset">The new restart position.</param>
		/// <exception cref="T:Rebex.Net.FtpException">
		/// 	The server's response after the REST command is different from 3xx, which is expected.
		/// </exception>
		private void Restart(long offset)
		{
			// A negative offset is treated as 0.
			if(offset < 0)
				offset = 0;

			// no need to change, we're not appending to anything, the offset is zero
			if(_lastOffset == offset && offset == 0)
				return;

			// REST is skipped only when both the last offset and the new one are 0. For example,
			// after a resumed transfer at offset 500, the next transfer at offset 0 still sends
			// "REST 0" to clear the server's marker.
			WriteCommand("REST " + offset);
			ReadResponse(3);
			// The offset is recorded only after the server accepted it with 3xx. A rejected REST
			// leaves the old value, so the next call sends REST again.
			_lastOffset = offset;
		}

		/// <summary>
		/// Sends user's command to the remote server. This method does not read the response; use <see cref="M:Rebex.Net.Ftp.ReadResponse">ReadResponse</see> for this purpose.
		/// </summary>
		/// <param name="command">The command to be written to the control connection.</param>
		/// <exception cref="T:System.ArgumentNullException">The command is null.</exception>
		/// <exception cref="T:System.ArgumentException">The command is empty string.</exception> 
		/// <exception cref="T:System.InvalidOperationException">Object is not ready (you should login first).</exception>
		public void SendCommand(string command)
		{
			if(command == null)
				throw new ArgumentNullException("command");
			if(command.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentZeroLengthCommand"), "command");

			// ReadResponse should always be called after this
			Lock();
			try
			{
				// SendCommand leaves the state Reading, so the next call must be ReadResponse. Any
				// other command throws until the reply is read.
				WriteCommand(command);
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Sets new object state. Raises StateChanged event.
		/// </summary>
		/// <param name="newState">The new state we're changing to.</param>
		private void SetState(FtpState newState)
		{
			// This is the transition table. Disconnected and Disposed are always allowed.
			// Connecting is allowed only from Disconnected. Otherwise: Connecting to Reading,
			// Ready to Sending or Reading, Sending to Reading, Reading to Processing or Ready, and
			// Processing to Sending, Ready or Reading.
			bool valid = false;
			switch(newState)
			{
				case FtpState.Disconnected:
					valid = true;
					break;
				// Connect relies on this to refuse a second connect on a live object.
				case FtpState.Connecting:
					if(State != FtpState.Disconnected)
						throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "AlreadyConnected"));
					valid = true;
					break;
				default:
					switch(newState)
					{
						case FtpState.Disposed:
							valid = true;
							break;
						default:
							// Any target other than Disconnected, Connecting and Disposed is
							// judged by the current state.
							switch(_state)
							{
								case FtpState.Connecting:
									if(newState == FtpState.Reading)
										valid = true;
									break;
								case FtpState.Ready:
									if(newState == FtpState.Sending ||
										newState == FtpState.Reading)
										valid = true;
									break;
								case FtpState.Sending:
									if(newState == FtpState.Reading)
										valid = true;
									break;
								case FtpState.Reading:
									if(newState == FtpState.Processing || newState == FtpState.Ready)
										valid = true;
									break;
								case FtpState.Processing:
									if(newState == FtpState.Sending || 
										newState == FtpState.Ready || 
										newState == FtpState.Reading)
										valid = true;
									break;
								// Once disposed, any transition other than to Disconnected or
								// Disposed throws ObjectDisposedException.
								case FtpState.Disposed:
									throw new ObjectDisposedException("Ftp");
								default:
									break;
							}
							break;
					}
					break;
			}

			// Same-state requests not listed above, such as Reading to Reading, are rejected like
			// any other invalid change.
			if(!valid)
			{
				object[] args = { _state.ToString(), newState.ToString() };
				throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "InvalidStateChange", args));
			}

			// StateChanged is raised only when the value actually changes, so allowed repeats of
			// Disconnected or Disposed raise nothing.
			if(_state != newState)
			{
				FtpState oldState = _state;
				_state = newState;
				// Handlers run on the thread making the change. That can be the worker thread, or
				// a thread holding the FtpSync monitor when called from Unlock.
				OnStateChanged(new FtpStateChangedEventArgs(oldState, newState));
			}
		}

		/// <summary>
		/// Sets the TransferState and raises the TransferProgress event.
		/// </summary>
		/// <param name="newState">The new state we're changing to.</param>
		private void SetTransferState(FtpTransferState newState)
		{
			// Setting the same transfer state again raises no event.
			if(_transferState == newState)
				return;

			// The FtpSync monitor is used because Abort reads _transferState under it from another
			// thread.
			lock(_sync)
			{
				_transferState = newState;
			}

			// A zero-count event marks a transfer state change, not data progress.
			OnTransferProgress(0, 0);
		}

		/// <summary>
		/// Sets the transfer type of the following transfers.
		/// </summary>
		/// <param name="transferType">
		/// The type of transfer - <see cref="F:Rebex.Net.FtpTransferType.Ascii">Ascii</see>
		/// or <see cref="F:Rebex.Net.FtpTransferType.Binary">Binary</see>.
		/// </param>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server or reading the reply failed.</exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException">The argument was invalid - transferType holds invalid value.</exception>
		public void SetTransferType(FtpTransferType transferType)
		{
			if(!Enum.IsDefined(typeof(FtpTransferType), transferType))
				throw new ArgumentOutOfRangeException("transferType");

			char type;
			if(transferType == FtpTransferType.Ascii)
				type = 'A';
			else
				type = 'I';

			Lock();
			try
			{
				WriteCommand("TYPE " + type);
				ReadResponse(2);
				// The property changes only after the server accepted the TYPE command.
				_transferType = transferType;
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Executes a server specific command using the SITE command.
		/// </summary>
		/// <param name="command">The command to be run.</param>
		/// <returns>The last response read from the control connection.</returns>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server or the response returned was invalid.</exception>
		/// <exception cref="T:System.ArgumentNullException">The argument cannot be null.</exception>
		/// <exception cref="T:System.ArgumentException">Argument cannot be empty - the message would not be sent.</exception>
		/// <remarks><note>Note: Not all servers support this command.</note></remarks>
		public string Site(string command)
		{
			if(command == null)
				throw new ArgumentNullException("command");
			if(command.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentZeroLengthCommand"), "command");

			string res = Execute("SITE " + command).Raw;
			return res;
		}

		/// <summary>
		/// This methods sends the PASV command and parses its response.
		/// </summary>
		/// <returns>New endpoint to transfer data to/from.</returns>
		private IPEndPoint StartPassive()
		{
			WriteCommand("PASV");
			FtpResponse response = ReadResponse(2);
			// The control connection's remote endpoint is passed to the parser, so this needs a
			// live control connection.
			return FtpParse.ParseResponseEndPoint(response.Raw, (IPEndPoint)RemoteEndPoint);
        }



        /// <summary>
        /// Sets up a data connection in <see cref="P:Rebex.Net.Ftp.Passive">active or passive</see> mode, issues the command and transfers
        /// the data using the <paramref name="data">data</paramref> object.
        /// </summary>
        /// <exception cref="T:Rebex.Net.FtpException">The server didn't respond with expected response, communication failed or the transfer was aborted.</exception>
        /// <exception cref="T:System.InvalidOperationException">The transfer state is invalid.</exception>
        private TransferInfo Transfer(string command, FtpData data, long serverOffset)
		{
			// _data is set before any command goes out, because ReadResponse calls
			// _data.Transfer() on every pass of its wait loop. Data therefore moves while this
			// method waits for the PASV, PORT, REST and transfer replies. The finally block always
			// clears it again.
			_data = data;
			TransferInfo info;
			try
			{
				// TransferInfo is a struct local, so both fields must be assigned before the abort
				// handling below can read them. Length stays 0 and Response stays null unless a
				// later step fills them in.
				info.Length = 0;
				info.Response = null;

				// passive means client contacting server
				if(_passive || _activeProxy.Type == FtpProxyType.HttpConnect)
				{
					// get passive endpoint - the IP and port to connect
					IPEndPoint endPoint = StartPassive();
				
					// This branch runs in passive mode and also whenever the connection's proxy
					// type is HttpConnect, whatever the Passive property says. REST is sent after
					// PASV, so REST is still the last command before the transfer command.
					Restart(serverOffset);

					// prepare data connection
					data.Connect(endPoint);
					// In passive mode the transfer state is raised as soon as the data socket is
					// connected. This is before the server has even accepted the command, so a
					// rejected command still produces an Uploading or Downloading event followed
					// by None from finally.
					SetTransferState(data.State);

					WriteCommand(command);
					info.Response = ReadResponse(0);

					// A 1xx reply means the server started and a final reply will follow. A 2xx
					// reply means the server already finished. Any other group fails here before
					// the data loop runs, and finally disposes the open data connection.
					if(info.Response.Group != 1 && info.Response.Group != 2)
						throw new FtpException(info.Response.Clone());
				}
				else
				{
					// active mode - server contacting us
					IPEndPoint localEndPoint = data.Listen(_control.ControlSocket);
				
					// The listener already exists when PORT is sent. Accept is called only after
					// the command has drawn a 1xx or 2xx reply, so after an error reply finally
					// disposes the listener without waiting for a connection. PORT comes before
					// REST so that REST stays directly in front of the transfer command.
					Port(localEndPoint);
					Restart(serverOffset);

					WriteCommand(command);
					info.Response = ReadResponse(0);

					// check if everything went ok
					if(info.Response.Group != 1 && info.Response.Group != 2)
						throw new FtpException(info.Response.Clone());

					// accept the server's connection
					data.Accept();
					// In active mode Uploading or Downloading is raised only after Accept, so
					// listeners never see a transfer state while no data socket exists.
					SetTransferState(data.State);
				}

				// transfer data, call event handlers to handle incoming and outgoing data
				FtpAbortException exception = null;
				int transferred;
				try
				{
					// ReadResponse(2) keeps pumping data.Transfer() while it waits, so the data
					// can move during this wait for the final reply. The loop below only drains
					// what is still buffered once the reply has arrived.
					if(info.Response.Group == 1)
					{
						// the transfer has started, wait for its completion (2xx)
						info.Response = null;
						// Response was cleared just above. If an FtpAbortException leaves this
						// read, info.Response stays null, and the abort handling treats the
						// transfer as unfinished and interrupts it. A leftover 1xx reply would
						// make it look completed.
						info.Response = ReadResponse(2);
					}
					
					// now transfer all remaining data
					while(true)
					{
						// A negative result ends the loop. A positive one is a byte count. Zero
						// means nothing moved on this pass, and only then is the timeout checked.
						transferred = data.Transfer();
						if(transferred < 0)
							break;
						else if(transferred > 0)
						{
							// Any progress restarts the timeout, so _timeout limits idle time, not
							// the total length of the transfer. For example, a 10-minute download
							// at a steady rate never times out with the 120 s limit.
							ResetTimeout();
							OnTransferProgress(_data.Length, transferred);
						}
						else
							CheckTimeout();
					}

					// The byte count comes from the data object, not from the reply. It is the
					// value that AppendFile, PutFile and GetFile return.
					info.Length = data.Length;
					return info;
				}
				catch(FtpAbortException fa)
				{
					// Only the abort exception is caught here. Protocol failures and timeouts from
					// the reads above propagate unchanged through the outer handlers.
					exception = fa;
				}

				// at this point we're in middle of a transfer and the user wants to interrupt us
				if(info.Response != null)	// if we've got a reply from the server, then the server has already finished the operation
					throw new FtpException(exception, data.Length);
						
				// An abort reached this point before any final reply. How the transfer is
				// interrupted depends on its direction. Every branch ends by throwing, so Transfer
				// never returns normally after an abort.
				switch(_transferState)
				{
					// ABOR cannot be sent on an upload. Closing the data connection ends the file
					// on the server, which then sends its final 2xx reply. The caller still gets
					// an abort exception carrying the bytes sent so far.
					case FtpTransferState.Uploading:
						// we cannot abort by issuing ABOR, because it would be processed as a part of the data; we must close down the connection
						data.Dispose();
						// _data is cleared before the read below, so ReadResponse does not pump
						// the connection that was just disposed.
						_data = null;

						ReadResponse(2);
						throw new FtpException(exception, data.Length);
					// Only Uploading and Downloading can be interrupted. Any other transfer state
					// at this point is reported as an invalid transfer.
					default:
						throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "InvalidTransfer"));
					case FtpTransferState.Downloading:
						// send abort
						_control.Abort(!(_activeProxy.Type == FtpProxyType.None));
						// ABOR goes out through _control.Abort, not WriteCommand, so CommandSent
						// is raised here by hand to keep listeners' command logs complete. The
						// flag passed to Abort is true whenever the connection's proxy type is
						// anything but None.
						OnCommandSent(new FtpCommandSentEventArgs("ABOR"));

						// timeout records that the first reply after ABOR did not arrive in time.
						// aborted records that a non-4xx reply came first, so one more reply is
						// still owed before giving up.
						bool timeout = false;		// reading the reply to abort timed out
						bool aborted = false;		// the abort actually ocurred, so we must wait for the operation to complete
						FtpException ex = null;
						FtpResponse response = null;
						try
						{
							// Any reply group is accepted here. A 4xx is taken as the reply to the
							// interrupted transfer, which leaves the ABOR reply itself to be read
							// at the end of this branch.
							response = ReadResponse(0);
							if(response.Group != 4)
							{
								// A non-4xx first reply, for example a 2xx for a transfer that
								// completed anyway, means another reply follows. The state is put
								// back to Reading so that ReadResponse accepts the next read.
								aborted = true;
								// The read above left the state at Ready or Processing.
								// ReadResponse requires Reading, and both of those states may move
								// to Reading.
								SetState(FtpState.Reading);
							}
						}
						catch(FtpException t)
						{
							response = null;
							ex = t;
						}

						// handle transfer errors
						if(ex != null)
						{
							// Only a timeout is tolerated on this first read. Any other failure is
							// rethrown with the byte count received so far.
							if(ex.Status != FtpExceptionStatus.Timeout)
								throw new FtpException(ex, data.Length);
							// After a timeout the connection is kept. The data channel is dropped
							// below and the server is given another chance to answer.
							timeout = true;
						}

						// In both cases the received data is no longer wanted, and one more reply
						// is read before deciding how to finish.
						if(timeout || aborted)
						{
							// discard the current data connection, we're not interested in anything that it could have received
							data.Dispose();
							// As in the upload branch, _data is cleared so the next ReadResponse
							// does not pump a disposed connection.
							_data = null;

							// wait for the operation to complete, ignoring timeouts
							try
							{
								// A timeout on this read is ignored. Any other failure is thrown
								// to the caller as it is.
								response = ReadResponse(0);
							}
							catch(FtpException t)
							{
								if(t.Status != FtpExceptionStatus.Timeout)
									throw t;
							}

							// On the aborted path the two replies read so far are all that is
							// read, and the abort is reported. On the timeout-only path the code
							// goes on to read the ABOR reply.
							if(aborted)
								throw new FtpException(exception, data.Length);
						}

						// read the reply to the abort command
						ex = null;
						// After a 4xx first reply the state is Ready. ReadResponse refuses to read
						// unless the state is Reading.
						SetState(FtpState.Reading);
						try
						{
							ReadResponse(2);
						}
						catch(FtpException x)
						{
							ex = x;
						}

						// the exception is suppressed when the remote host does not support ABOR
						// or when a partial positive reply was received after a timeout
						if(ex != null)
						{
							// A protocol error is tolerated only when it is a 500 whose text
							// contains "BOR". That is taken as the server rejecting the ABOR
							// command itself, and the abort then goes on without a reply to ABOR.
							if(ex.Status == FtpExceptionStatus.ProtocolError)
							{
								// Any code other than 500, for example 550, is a real failure and
								// is rethrown with the byte count.
								if(ex.Response.Code != 500)
									throw new FtpException(ex, data.Length);

								// This is an ordinal, case-sensitive substring test, so "ABOR" in
								// the reply text matches and "abor" does not.
								if(ex.Response.Description.IndexOf("BOR") < 0)
									throw new FtpException(ex, data.Length);
							}
							else
							{
								// Apart from protocol errors, only a timeout is tolerated. Socket
								// failures have already run Reset, and they are rethrown.
								if(ex.Status != FtpExceptionStatus.Timeout)
									throw new FtpException(ex, data.Length);

								// _control can be null here when an earlier failed read ran
								// Reset(), which leaves nothing to take a partial reply from.
								if(_control == null)
									throw new FtpException(ex, data.Length);

								// After a timeout, whatever part of the ABOR reply did arrive is
								// inspected. Groups 0 and 2 count as the server still being alive;
								// anything else is rethrown.
								info.Response = _control.GetPartialResponse();
								if(info.Response.Group != 0 && info.Response.Group != 2)
									throw new FtpException(ex, data.Length);

								// the server is alive, so we can go on without resetting
								_control.Reset();
								// The partial reply is discarded and the state forced to Ready, so
								// the same control connection can take the next command without
								// reconnecting.
								SetState(FtpState.Ready);
							}
						}

						// close our data channel - discard everything received
						data.Dispose();
						// Everything the data channel still holds is discarded. The abort
						// exception below reports only data.Length, the bytes that were counted
						// before the abort.
						_data = null;

						// A successful ABOR is still reported as an exception. The caller learns
						// of the abort only from this throw.
						throw new FtpException(exception, data.Length);
				}
			}
			catch(SocketException se)
			{
				// Socket errors raised here come from the data connection: connecting, listening
				// or accepting. Failures inside ReadResponse and WriteCommand have already been
				// turned into FtpException and pass through untouched.
				throw new FtpException(se.Message, se, FtpExceptionStatus.SocketError);
			}
			catch(ProxySocketException ps)
			{
				// This is the same proxy-status mapping as in Connect, so data-connection failures
				// carry the same statuses as control-connection failures.
				FtpExceptionStatus status;
                ProxySocketExceptionStatus status1 = ps.Status;
                switch (status1)
                {
                    case ProxySocketExceptionStatus.NameResolutionFailure:
                        status = FtpExceptionStatus.NameResolutionFailure;
                        break;
                    case ProxySocketExceptionStatus.ConnectFailure:
                        status = FtpExceptionStatus.ConnectFailure;
                        break;
                    case ProxySocketExceptionStatus.ConnectionClosed:
                        status = FtpExceptionStatus.ConnectionClosed;
                        break;
                    case ProxySocketExceptionStatus.ProxyNameResolutionFailure:
                        status = FtpExceptionStatus.ProxyNameResolutionFailure;
                        break;
                    default:
                        status = FtpExceptionStatus.SocketError;
                        break;
                }
				throw new FtpException(ps.Message, ps, status);
			}
			finally
			{
				// _data is cleared before Dispose, so no later ReadResponse pumps this object. On
				// the abort paths the data object may already have been disposed at this point.
				_data = null;
				data.Dispose();
				// The transfer always ends in state None, which raises one TransferProgress event
				// with zero counts even when the transfer failed.
				SetTransferState(FtpTransferState.None);
			}
		}

		/// <summary>
		/// Unlocks the Ftp class and makes it synchronously availble to other operations.
		/// </summary>
		private void Unlock()
		{
            FtpSync tempLock = _sync;
            lock(tempLock)
            {
                // Unlock without a matching Lock throws. EndAsync relies on catching this when the
                // lock has already been released.
                if(!_sync._locked)
					throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "NotLocked"));
				// The reference to the abort timer is dropped whenever any operation unlocks.
				_timer = null;
				// for asynchronous use
				if(_sync._async && !_sync._asyncCanLock)
				{
					// This is the worker thread finishing an operation after it took over the
					// lock. The async bookkeeping is cleared, but _locked stays true. The object
					// remains locked, and other calls keep failing with Pending, until the End
					// method's Unlock releases it.
					_sync._aborting = false;
					_sync._async = false;
					_asyncThread = null;
					_asyncMethod = FtpMethod.Disconnect;
					return;
				}
				// Reached when the handover was never used. This happens when the worker failed
				// before its own Lock, or on the End call that follows a normal finish. The lock
				// is fully released here.
				if(_sync._asyncCanLock)
				{
					_sync._async = false;
					_asyncThread = null;
					_asyncMethod = FtpMethod.Disconnect;
					_sync._asyncCanLock = false;
				}

				// From here on other callers can lock again.
				_sync._locked = false;
				
				// when disconnecting -
				if(_control != null)
					return;

				// Unlock reached with no control connection, for example after a failed Connect or
				// after Reset, forces the state to Disconnected. StateChanged is raised while the
				// FtpSync monitor is held.
				SetState(FtpState.Disconnected);
            }
		}

        /// <summary>
        /// Uploads a file to the remote server.
        /// </summary>
        /// <param name="command">The command name to send to the remote server. This is usully one of "STOR", "APPE" or "STOU".</param>
        /// <param name="remotePath">
        /// Path to the destination file. This parameter can be either a valid, fully qualified path, or a relative
        /// path name. It may be null for "STOU".
        ///  </param>
        /// <param name="sourceStream">
        /// Source <see cref="T:System.IO.Stream">Stream</see> posseses data that gets to the remote file. This parameter
        /// cannot be a null reference.
        /// </param>
        /// <param name="remoteOffset">Remote offset in bytes from beginning of the remote file.</param>
        /// <param name="length">Number. of bytes to be transferred. Use -1 to transfer until the end of the stream is reached.</param>
        /// <returns>Returns the information about the transfer.</returns>
        /// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
        /// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
        /// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">An argument is out of range (length or the offset is invalid).</exception>
        private TransferInfo UploadFile(string command, string remotePath, Stream sourceStream, long remoteOffset, long length)
		{
			if(command == null)
				throw new ArgumentNullException("command");
			if(command.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentZeroLengthCommand"), "command");

			// Only STOU may omit the remote path, because the server picks the name.
			if(remotePath == null)
			{
				if(command != "STOU")
					throw new ArgumentNullException("remotePath", Messages.GetString("ArgumentNullPath"));
			}
			else
			{
				if(remotePath.IndexOfAny(InvalidPathChars) >= 0)
					throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "remotePath");
				if(remotePath.Length == 0)
					throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "remotePath");
			}

			if(sourceStream == null)
				throw new ArgumentNullException("sourceStream", Messages.GetString("ArgumentNullStream"));
			if(remoteOffset < 0)
				throw new ArgumentOutOfRangeException("remoteOffset");
			if(length < -1)
				throw new ArgumentOutOfRangeException("length");

			// STOU is sent bare. Every other command gets the remote path appended after one
			// space.
			if(command != "STOU")
				command += " " + remotePath;

			// The lock is taken only after all checks pass.
			Lock();
			try
			{
				// perform the file transfer
				FtpData data;
				// A length of 0 or more selects the bounded upload, so 0 uses the bounded form
				// too. -1 uploads until the stream ends.
				if(length >= 0)
				{
					data = new FtpDataUploadLength(this, sourceStream, length);
				}
				else
				{
					data = new FtpDataUpload(this, sourceStream);
				}

				// Data is read from the stream's current position. The stream is not closed here.
				return Transfer(command, data, remoteOffset);
			}
			finally
			{
				Unlock();
			}
		}

        /// <summary>
        /// Uploads a local file to the remote server.
        /// </summary>
        /// <param name="command">The command name to send to the remote server. This is usully one of "STOR", "APPE" or "STOU".</param>
        /// <param name="remotePath">Path to the destination file. This parameter can be either a valid, fully qualified path, or a relative
        /// path name. It may be null for "STOU".
        ///  </param>
        /// <param name="localPath">
        /// The source file. This parameter cannot be null. It can be either a valid, fully qualified path,
        /// or a relative path name.
        /// </param>
        /// <param name="remoteOffset">Remote offset in bytes from beginning of the remote file.</param>
        /// <param name="localOffset">Local offset in bytes from beginning of the local file.</param>
        /// <param name="length">Number of bytes to be transferred. Use -1 to transfer until the end of the stream is reached.</param>
        /// <returns>Returns the information about the transfer.</returns>
        /// <exception cref="T:Rebex.Net.FtpException">An error occured while communicating with the server.</exception>
        /// <exception cref="T:System.ArgumentException">The argument was invalid - file name contains invalid characters.</exception>
        /// <exception cref="T:System.ArgumentNullException">The argument is null.</exception>
        /// <exception cref="T:System.IO.DirectoryNotFoundException">The path is invalid.</exception>
        /// <exception cref="T:System.IO.FileNotFoundException">The source file was not found.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">An argument is out of range (length or one of the offsets is invalid).</exception>
		private TransferInfo UploadFile(string command, string remotePath, string localPath, long remoteOffset, long localOffset, long length)
		{
			if(localPath == null)
				throw new ArgumentNullException("localPath", Messages.GetString("ArgumentNullPath"));
			if(localPath.IndexOfAny(Path.InvalidPathChars) >= 0)
				throw new ArgumentException(Messages.GetString("ArgumentIllegalPath"), "localPath");
			if(localPath.Length == 0)
				throw new ArgumentException(Messages.GetString("ArgumentEmptyPath"), "localPath");
			if(localOffset < 0)
				throw new ArgumentOutOfRangeException("localOffset");

			FileStream dataArray = null;
			try
			{
				// The local file is opened before the remote path is checked, so a missing local
				// file is reported even when the remote path is also invalid.
				dataArray = File.OpenRead(localPath);
				// The seek is from the file start. An offset of 0 sends the whole file.
				if(localOffset > 0)
					dataArray.Seek(localOffset, SeekOrigin.Begin);

				return UploadFile(command, remotePath, dataArray, remoteOffset, length);
			}
			finally
			{
				// The file is closed on every path, including failed transfers.
				if(dataArray != null)
					dataArray.Close();
			}
		}

		/*
         * Helpers
         */

		public bool FileExists(string RemoteFileName)
		{
			FtpList objlistDir = null;
			objlistDir = GetList();

			// The comparison is ordinal and case-sensitive, against bare names from the current
			// directory's listing, so a path containing a folder never matches.
			foreach (FtpItem objDirItem in objlistDir)
				if (objDirItem.IsFile && RemoteFileName == objDirItem.Name)
					return true;
			return false;
		} // Function FileExists


		public bool DirectoryExists(string RemoteDirectoryName)
		{
			FtpList objlistDir = null;
			objlistDir = GetList();

			// The comparison is ordinal and case-sensitive, against bare names from the current
			// directory's listing.
			foreach (FtpItem objDirItem in objlistDir)
				if (objDirItem.IsDirectory && RemoteDirectoryName == objDirItem.Name)
					return true;
			return false;
		} // Function DirectoryExists

		/// <summary>
		/// Waits for the result to be ready. This function periodically checks the timeout condition, so it is properly handled.
		/// </summary>
		/// <param name="result">Async state that identifies async operation.</param>
		internal void WaitForCompletion(IAsyncResult result)
		{
			// This waits in 10 ms steps. For asynchronous operations CheckTimeout applies only the
			// abort limit, so the wait can last as long as the operation does.
			while(!result.IsCompleted)
			{
				CheckTimeout();
				Thread.Sleep(10);
			}
		}

		/// <summary>
		/// Writes a command to the control connection.
		/// </summary>
		/// <param name="command">The FTP command to be sent to the server.</param>
		/// <exception cref="T:Rebex.Net.FtpException">An error occured while writing to the network stream.</exception>
		/// <exception cref="T:System.InvalidOperationException">Object is not available to write.</exception>
		/// <remarks>This method should always be followed by reading the response.</remarks>
		private void WriteCommand(string command)
		{
			try
			{
				// Commands may start only from Ready or Processing. While a reply is still owed,
				// in state Reading, this throws InvalidOperationException.
				SetState(FtpState.Sending);
				// The timeout for the reply counts from the moment the command is sent.
				ResetTimeout();

				// Commands end with CR LF and are encoded with the Encoding property. Non-ASCII
				// path names are sent as UTF-8 unless that property was changed.
				byte[] buffer = Encoding.GetBytes(command + "\r\n");

				_control.Write(buffer);

				// CommandSent is raised only after the bytes were written, and never for a command
				// that failed to send.
				OnCommandSent(new FtpCommandSentEventArgs(command));
				// Every command leaves the object waiting for a reply. The next step must be a
				// ReadResponse call, or the next WriteCommand throws.
				SetState(FtpState.Reading);
			}
			catch(SocketException se)
			{
				// A send failure drops both connections, and the object must be connected again.
				Reset();
				throw new FtpException(se.Message, se, FtpExceptionStatus.SendFailure);
			}
			catch(ProxySocketException ps)
			{
				// if any network transfer fails, disable the connection completely, we'll need to restart it
				Reset();
				// A proxy-closed connection is reported as ConnectionClosed, and every other proxy
				// failure as SendFailure.
				FtpExceptionStatus status;
				if(ps.Status == ProxySocketExceptionStatus.ConnectionClosed)
					status = FtpExceptionStatus.ConnectionClosed;
				else
					status = FtpExceptionStatus.SendFailure;
				throw new FtpException(ps.Message, ps, status);
			}
		}
		#endregion
		#endregion
		#region nested class FtpSync
		/// <summary>
		/// All flags are read and written only while this object's monitor is held.
		/// </summary>
		private class FtpSync
		{
			/// <summary>
			/// Determines if the running asynchronous operation should be aborted.
			/// </summary>
			public bool _abort;
			
			/// <summary>
			/// If we call Abort - this is to verify two consecutive Aborts do not cause invalid state
			/// </summary>
			public bool _aborting;

			/// <summary>
			/// This is true when an asynchronous method is running.
			/// </summary>
			public bool _async;

			/// <summary>
			/// Determines if the asynchronous thread may take over the lock.
			/// </summary>
			public bool _asyncCanLock;

			/// <summary>
			/// This is true when a method owns the class.
			/// </summary>
			public bool _locked;

			public FtpSync()
			{
				_locked = false;
				_async = false;
				_asyncCanLock = false;
				_abort = false;
				_aborting = false;
			}
		}
		#endregion

		/// <summary>
		/// Length is the number of bytes moved. Response is the last reply read, usually the final
		/// 2xx.
		/// </summary>
		private struct TransferInfo
		{
			public long Length;
			public FtpResponse Response;
		}
	}
}
