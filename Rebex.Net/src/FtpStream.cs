using System;
using System.IO;
using System.Text;
using System.Threading;

namespace Rebex.Net
{
	/// <summary>
	/// Represents a stream used for downloading and uploading.
	/// </summary>
	internal abstract class FtpStream : Stream
	{
		protected bool _closed;
		protected bool _disconnectOnClose;
		private FtpTransferProgressEventHandler _eventHandler;
		protected Exception _exception;
		protected bool _finished;
		protected Ftp _ftp;
		protected object _sync;
		protected int _timeout;
		protected long _timerStart;
		private bool _transferStarted;

		/// <summary>
		/// Initializes a new instance of the <see cref="FtpStream"/> class.
		/// </summary>
		/// <param name="ftp"></param>
		/// <param name="disconnectOnClose"></param>
		public FtpStream(Ftp ftp, bool disconnectOnClose)
		{
			_closed = false;
			_finished = false;
			_exception = null;
			_ftp = null;

			_sync = new object();
			_transferStarted = false;
			_eventHandler = null;

			_ftp = ftp;
			_eventHandler = new FtpTransferProgressEventHandler(TransferProgress);
			_ftp.TransferProgress += _eventHandler;

			_disconnectOnClose = disconnectOnClose;
			// The wait budget is the command timeout plus two abort timeouts, e.g. 60000 + 2 *
			// 5000 = 70000 ms. A value of zero or less disables the checks that test _timeout > 0.
			_timeout = _ftp.Timeout + _ftp.AbortTimeout * 2;
		}

		/// <summary>
		/// Checks timeout.
		/// </summary>
		protected void CheckTimeout()
		{
			if (_timeout > 0)
			{
				// Subtracting TickCount values still gives the elapsed time when the counter
				// wraps, as long as the interval is under about 24.8 days.
				if (Environment.TickCount - _timerStart > _timeout)
				{
					// Close runs before the throw so the transfer is stopped and resources are
					// released.
					Close();
					throw new FtpException(Messages.GetString(typeof(FtpStrings), "Timeout"), FtpExceptionStatus.Timeout);
				}
			}
		}

		/// <summary>
		/// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
		/// </summary>
		public override void Flush()
		{
		}

		/// <summary>
		/// This method is not supported because the <see cref="FtpStream"/> class cannot read data from the underlying device.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "StreamReadNotSupported"));
		}

		/// <summary>
		/// Do NOT use - for internal use only.
		/// </summary>
		public virtual int ReadInternal(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "StreamReadNotSupported"));
		}

		/// <summary>
		/// Resets timeout.
		/// </summary>
		protected void ResetTimeout()
		{
			_timerStart = Environment.TickCount;
		}

		/// <summary>
		/// This method is not supported because the <see cref="FtpStream"/> class cannot seek data.
		/// </summary>
		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "StreamSeekNotSupported"));
		}

		/// <summary>
		/// This method is not supported because the <see cref="FtpStream"/> class cannot set stream length.
		/// </summary>
		public override void SetLength(long length)
		{
			throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "StreamSeekNotSupported"));
		}

		/// <summary>
		/// Throws an exception.
		/// </summary>
		public void ThrowException()
		{
			if (_exception != null)
			{
				if ((object)_exception is FtpException)
					throw _exception;

				throw new FtpException(_exception.Message, _exception);
			}
		}

		/// <summary>
		/// Marks transfer as started.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void TransferProgress(object sender, FtpTransferProgressEventArgs e)
		{
			if (e.State != FtpTransferState.None)
			{
				// The handler detaches itself on the first event whose state is not None, so only
				// the start of the transfer is observed.
				_ftp.TransferProgress -= _eventHandler;
				TransferStarted = true;
			}
		}

		/// <summary>
		/// Waits until transfer is started.
		/// </summary>
		public void WaitForTransfer(FtpTransferState state)
		{
			// When _timeout is 0 the end is 0, and the check below is skipped.
			long end = (_timeout > 0) ? Environment.TickCount + _timeout : 0;

			// wait for connection establishment
			while (!TransferStarted)
			{
				// This tests _timeout > 0, like the checks elsewhere, so a zero timeout waits
				// without limit.
				if ((_timeout > 0) && (Environment.TickCount > end))
				{
					Close();
					throw new FtpException(Messages.GetString(typeof(FtpStrings), "Timeout"), FtpExceptionStatus.Timeout);
				}
				System.Threading.Thread.Sleep(1);
			}

			// if everything is finished, check success of BeginPutFile/BeginGetFile
			lock (_sync)
			{
				if (_finished)
				{
					// A failed upload is marked closed before the throw, so a later Close returns
					// at once.
					_closed = (state == FtpTransferState.Uploading);
					ThrowException();
				}
			}
		}

		/// <summary>
		/// This method is not supported because the <see cref="FtpStream"/> class cannot write data directly.
		/// </summary>
		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "StreamWriteNotSupported"));
		}

		/// <summary>
		/// Do NOT use - for internal use only.
		/// </summary>
		public virtual void WriteInternal(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "StreamWriteNotSupported"));
		}

		// Properties

		/// <summary>
		/// Gets a value indicating whether the current stream supports reading.
		/// </summary>
		public override bool CanRead
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the current stream supports seeking.
		/// </summary>
		public override bool CanSeek
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the current stream supports writing.
		/// </summary>
		public override bool CanWrite
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a long value representing the length of the stream in bytes.
		/// </summary>
		public override long Length
		{
			get { throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "StreamSeekNotSupported")); }
		}

		/// <summary>
		/// Gets or sets the position within the current stream.
		/// </summary>
		public override long Position
		{
			get { throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "StreamSeekNotSupported")); }
			set { throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "StreamSeekNotSupported")); }
		}

		/// <summary>
		/// Gets or sets value indicating whether the transfer has started or not.
		/// </summary>
		protected bool TransferStarted
		{
			get
			{
				lock (_sync)
				{
					return _transferStarted;
				}
			}
			set
			{
				lock (_sync)
				{
					_transferStarted = value;
				}
			}
		}
	}
}
