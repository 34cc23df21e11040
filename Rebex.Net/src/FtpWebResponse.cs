using System;
using System.Net;
using System.IO;

namespace Rebex.Net
{
    /// <summary>
    /// FTP-specific implementation of the WebResponse.
    /// </summary>
    public class FtpWebResponse : WebResponse
    {
		private const string _contentType = "binary/octet-stream";
		private WebHeaderCollection _headers;
		private Stream _stream;
		private Uri _uri;

		/// <summary>
		/// Creates new instance of the FtpWebResponse with specified stream and Uri.
		/// </summary>
		internal FtpWebResponse(Stream stream, Uri uri)
		{
			_headers= new WebHeaderCollection();
			// Kept equal to ContentType so the header and the property never disagree.
			_headers.Add("Content-type", _contentType);
			_uri = uri;
			_stream = stream;
		}

		/// <summary>
		/// Closes the current response stream.
		/// </summary>
		public override void Close()
		{
			// Closes the same stream that GetResponseStream hands out, so it cannot be read
			// afterwards.
			_stream.Close();
		}

		/// <summary>
		/// Returns a read-only stream containing the response body.
		/// </summary>
		/// <returns>A Stream that contains the response body.</returns>
		public override Stream GetResponseStream()
		{
			// Every call returns the same instance, not a new stream.
			return _stream;
		}

		/// <summary>
		/// Gets the length of the data returned.
		/// </summary>
		public override long ContentLength
		{
			get 
			{
				// Always throws, because the length of the data is not known here; the property
				// name fills the message.
				object[] args= { "ContentLength" };
				throw new NotSupportedException(Messages.GetString(typeof(FtpStrings), "WebRequestNotSupported", args)); 
			}
		}

		/// <summary>
		/// Gets a string containing the type of data returned;
		/// always "binary/octet-stream."
		/// </summary>
		public override string ContentType
		{
            get { return _contentType; }
		}

		/// <summary>
		/// Gets the headers the server returned in association with this response to the request.
		/// This always returns a 'Content-type: binary/octet-stream' header.
		/// </summary>
		/// <returns>A <see cref="WebHeaderCollection"/> containing the headers.</returns>
		public override WebHeaderCollection Headers
		{
			get { return _headers; }
		}
		
		/// <summary>
		/// The real URI of the Internet resource that actually responded to the request.
		/// </summary>
		/// <returns>A Uri instance that contains the URI of the Internet resource that responded to the request.</returns>
		public override Uri ResponseUri
		{
			get { return _uri; }
		}
}
}
