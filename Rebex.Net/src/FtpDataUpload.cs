/*
 * Upload side of the data link: each call reads up to 4096 bytes from the source stream, through
 * ReadInternal when it is an FtpStream, and sends them on the socket.
 */
using System.IO;

namespace Rebex.Net
{
    internal class FtpDataUpload : FtpData
    {
        public FtpDataUpload(Ftp ftp, Stream stream)
            : base(ftp, stream, FtpTransferState.Uploading)
        {
        }

        override protected int DoTransfer()
        {
            int count;

            if (_ftpStream == null)
            {
                count = _stream.Read(_array, 0, UploadBufferLength);
            }
            else 
            {
                count = _ftpStream.ReadInternal(_array, 0, UploadBufferLength);
            }

            // End of the source becomes -1, so the base Transfer shuts the link down.
            if (count == 0)
            {
                return -1;
            }

            _socket.Send(_array, count, System.Net.Sockets.SocketFlags.None);
            
            return count;
        }
    }
}
