using System;
using System.Text;
using System.Threading;

namespace Rebex.Net
{
	/// <summary>
	/// Represents a stream that provides uploading functionality.
	/// </summary>
	internal class FtpUploadStream : FtpStream
	{
		/// <summary>
		/// Holds one Write call's data until the transfer side drains it through ReadInternal; null
		/// when empty.
		/// </summary>
		private byte[] _buffer;
		private int _count;
		private int _offset;

		/// <summary>
		/// Initializes a new instance of the <see cref="FtpUploadStream"/> class.
		/// </summary>
		/// <param name="ftp"></param>
		/// <param name="disconnectOnClose"></param>
		/// <param name="remotePath"></param>
		public FtpUploadStream(Ftp ftp, bool disconnectOnClose, string remotePath):base(ftp, disconnectOnClose)
		{
			_buffer = null;
			_offset = 0;
			_count = 0;

			// The stream itself is the upload source: the transfer pulls data through
			// ReadInternal. The constructor blocks until the transfer starts or times out.
			_ftp.BeginPutFile(this, remotePath, new AsyncCallback(Finish), null);
			WaitForTransfer(FtpTransferState.Uploading);
		}

		/// <summary>
		/// Closes the current stream and releases any resources (such as sockets and file handles) associated with the current stream.
		/// </summary>
		public override void Close()
		{
			lock (_sync)
			{
				if (_closed)
					return;

				_closed = true;
			}
			// The timeout restarts at close, so the wait below gets the full _timeout for the
			// server to finish.
			ResetTimeout();

			// wait for transfer to finish
			while (true)
			{
				lock(_sync)
				{
					if (_finished)
						break;
				}

				// Unlike CheckTimeout, this path throws without calling Close again, because
				// _closed is already set.
				if (_timeout > 0)
				{
					if (Environment.TickCount - _timerStart > _timeout)
					{
						throw new FtpException(Messages.GetString(typeof(FtpStrings), "Timeout"), FtpExceptionStatus.Timeout);
					}
				}
				System.Threading.Thread.Sleep(1);
			}

			// Disconnect runs only after the transfer has finished, so the final server reply is
			// not cut off.
			if (_disconnectOnClose)
			{
				_ftp.Disconnect();
				_ftp.Dispose();
			}

			// no finalization needed any more
			GC.SuppressFinalize(this);

			// throw exception if any happened
			if (_exception != null)
				if ((object)_exception is FtpException)
					throw new FtpException((FtpException)_exception);
				else
					throw new FtpException(_exception.Message, _exception);
		}

		/// <summary>
		/// Called when async result is finished.
		/// </summary>
		/// <param name="ar"></param>
		private void Finish(IAsyncResult ar)
		{
			try
			{
				// Runs on the transfer's callback thread; the error is stored so writer threads
				// can raise it.
				_ftp.EndPutFile(ar);
			}
			catch (Exception ex)
			{
				_exception = ex;
			}
			lock(_sync)
			{
				_finished = true;
				// TransferStarted is also set here so WaitForTransfer is released even if the
				// transfer fails before any progress event.
				TransferStarted = true;
			}
		}

		/// <summary>
		/// NOTE: This method is for internal use only.
		/// </summary>
		public override int ReadInternal(byte[] buffer, int offset, int count)
		{
			while (true)
			{
				lock (_sync)
				{
					// Returning 0 after Close signals end of data to the uploader.
					if (_closed)
					{
						return 0;
					}

					if (_count > 0)
						break;

				}

				System.Threading.Thread.Sleep(1);
			}

			// read bytes
			lock (_sync)
			{
				// Partial reads leave the rest in _buffer; _offset moves on, and Write waits until
				// _count reaches 0.
				if (count > _count)
				{
					count = _count;
				}

				Array.Copy(_buffer, _offset, buffer, offset, count);
				_offset += count;
				_count -= count;
				if (_count == 0)
				{
					_buffer = null;
				}
			}

			return count;
		}

		// Methods

		/// <summary>
		/// Writes a block of bytes to the current stream using data read from a buffer.
		/// </summary>
		/// <param name="buffer">The buffer to write data from.</param>
		/// <param name="offset">The byte offset in <i>buffer</i> at which to begin writing from.</param>
		/// <param name="count">The maximum number of bytes to read.</param>
		public override void Write(byte[] buffer, int offset, int count)
		{
			if (buffer == null)
			{
				throw new ArgumentNullException("buffer", Messages.GetString("ArgumentNullBuffer"));
			}
			if (offset < 0)
			{
				throw new ArgumentOutOfRangeException("offset");
			}
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException("count");
			}
			if ((buffer.Length - offset) < count)
			{
				throw new ArgumentException(Messages.GetString("ArgumentInvalidOffset"));
			}

			// A finished transfer still rejects writes; ThrowException only throws if an error was
			// stored.
			lock (_sync)
			{
				if (_closed)
				{
					throw new InvalidOperationException(Messages.GetString(typeof(FtpStrings), "StreamClosed"));
				}
				if (_finished)
				{
					ThrowException();
				}

				// send nothing
				if (count == 0)
				{
					return;
				}

				// initialize new buffer
				_buffer = new byte[count];
				Array.Copy(buffer, offset, _buffer, 0, count);
				_count = count;
				_offset = 0;
			}

			// The timeout counts from when the data is handed over, not from the last successful
			// read.
			ResetTimeout();

			// wait for Ftp to send all data
			while (true)
			{
				lock(_sync)
				{
					if (_count == 0)
						break;

					if (_finished)
						ThrowException();
				}

				CheckTimeout();
				System.Threading.Thread.Sleep(1);
			}
		}

		// Properties

		/// <summary>
		/// Gets a value indicating whether the current stream supports writing.
		/// </summary>
		public override bool CanWrite
		{
			get { return true; }
		}
	}
}
