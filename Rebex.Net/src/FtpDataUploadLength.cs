/*
 * Uploads at most a fixed number of bytes from a source stream to the data socket, sending one
 * block per DoTransfer call. It stops when that count is used up or the source has no more data.
 */
using System.Net.Sockets;
using System.IO;

namespace Rebex.Net
{
	internal class FtpDataUploadLength : FtpData
	{
		private long _length;

		public FtpDataUploadLength(Ftp ftp, Stream stream, long length) : base(ftp, stream, FtpTransferState.Uploading)
		{
            _length = length;
		}

		// tries to transfer one block of data.
		// returns number of bytes transfered or -1 on EOF
		protected override int DoTransfer()
		{
            // Returning -1 when the remaining count reaches zero ends the upload, even if the
            // source stream still holds more data.
            if (_length == 0) 
                return -1;

            int read;
            if (_length > 4096)
                read = UploadBufferLength;
            else read = (int)_length;

            // When _ftpStream is set, the read goes through its ReadInternal instead of the plain
            // source stream.
            if (_ftpStream == null)
                read = _stream.Read(_array, 0, (int)read);
            else
                read = _ftpStream.ReadInternal(_array, 0, (int)read);

            if (read == 0) 
                return -1;

            // Only the bytes actually read are subtracted, so after a short read the rest of the
            // count is left for later calls.
            _length -= read;
			
			_socket.Send(_array, read, SocketFlags.None);
			
			return read;
		}
	}
}
