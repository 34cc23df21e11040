/*
 * Wraps another stream and forwards each member to it. Read, Write and Close turn an FtpException
 * into the result of its ToWebException, while other exceptions, and any exception from the
 * remaining members, pass through unchanged.
 */
using System.IO;

namespace Rebex.Net
{
	// wrapper stream for the web classes: translates FtpExceptions to WebExceptions
	internal class FtpWebStream : System.IO.Stream
	{
		System.IO.Stream _stream;

		public FtpWebStream(System.IO.Stream stream)
		{
			_stream = stream;
		}

		public override void Close()
		{
			try
			{
				_stream.Close();
			}
			catch (FtpException ex)
			{
				// The converted exception is thrown in place of the original, so callers catching
				// FtpException will not see it here.
				throw ex.ToWebException();
			}
		}

		/// <summary>
		/// Flush, Seek, SetLength and the properties have no translation, so an FtpException from
		/// them reaches the caller as is.
		/// </summary>
		public override void Flush()
		{
			_stream.Flush();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			try
			{
				return _stream.Read(buffer, offset, count);
			}
			catch (FtpException ex)
			{
				throw ex.ToWebException();
			}
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			return _stream.Seek(offset, origin);
		}

		public override void SetLength(long length)
		{
			_stream.SetLength(length);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			try
			{
				_stream.Write(buffer, offset, count);
			}
			catch (FtpException ex)
			{
				throw ex.ToWebException();
			}
		}

		public override bool CanRead
		{
			get
			{
				return _stream.CanRead;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return _stream.CanSeek;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return _stream.CanWrite;
			}
		}

		public override long Length
		{
			get
			{
				return _stream.Length;
			}
		}

		public override long Position
		{
			get
			{
				return _stream.Position;
			}
			set
			{
				_stream.Position = value;
			}
		}
	}
}
