using System;
using System.Diagnostics;

namespace Rebex.Net
{
	/// <summary>
	/// This class represents response received from FTP server during FTP communication.
	/// </summary>
	/// <remarks>
	/// General description of response inside the FTP server is divided to three layers:
	///		<list type="number">
	///			<item>
	///				<p>
	///					Response code composed from three digits. All FTP response codes are described
	///					in tables 1 to 4 of the RFC 959 (Request for Comments).
	///				</p>
	///				<p>
	///					First digit defines response level: 
	///					1xx = Preliminary response,
	///					2xx = Successful response, 
	///					3xx = Preliminary for command sequence,
	///					4xx = Transient error,
	///					5xx = Definite error.
	///					FtpResponse.Group property provides this layer for your program.
	///				</p>
	///			</item>
	///			<item>
	///				String description the server may send us as a comment to response code.
	///				Toe right place for displaying the response to user is the status bar.
	///			</item>
	///			<item>
	///				Raw text of response the server has sent.
	///			</item>
	///		</list>
	/// </remarks>
	public class FtpResponse
	{
		/// <summary>
		/// Zero marks an invalid response until a message is set.
		/// </summary>
		int _code = 0;
		string _description = null;
		string _raw = null;

		#region constructors

		/// <summary>
		/// Constructs the invalid response.
		/// </summary>
		internal FtpResponse()
		{
		}

		/// <summary>
		/// Constructs the FTP response.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public FtpResponse(int code, string description, string raw)
		{
			if (code < 100 || code >= 600) throw new ArgumentOutOfRangeException("code");
			_code = code;
			_description = description;
			_raw = raw;
		}

		#endregion

		#region internal and private methods

		internal FtpResponse Clone()
		{
			// Goes through the public constructor, so cloning a reset or invalid response (code 0)
			// throws.
			return new FtpResponse(_code, _description, _raw);
		}

		internal void Reset()
		{
			_code = 0;
			_description = null;
			_raw = null;
		}

		internal void SetMessage(string firstLine, int endOfLine)
		{
			Debug.Assert(firstLine.Length > 3);
			try
			{
				_code = Int32.Parse(firstLine.Substring(0, 3));
				// Skips the code and the one character after it; e.g. "220 Ready" with endOfLine 9
				// gives "Ready". Any Parse or Substring failure surfaces as a protocol violation.
				_description = firstLine.Substring(4, endOfLine - 4).Trim();
				// Cleared so that Raw is rebuilt from the new code and description.
				_raw = null;
			}
			catch
			{
				throw new FtpException(Messages.GetString(typeof(FtpStrings), "InvalidResponseCode"),
				  FtpExceptionStatus.ServerProtocolViolation);
			}
			// The range check sits outside the try so that its InvalidResponse exception is not
			// caught and replaced by InvalidResponseCode.
			if (100 <= _code && _code < 600) return;

			throw new FtpException(Messages.GetString(typeof(FtpStrings), "InvalidResponse"),
			  FtpExceptionStatus.ServerProtocolViolation);
		}

		internal void SetRaw(string raw, int offset)
		{
			Debug.Assert(raw.Length - offset > 5);
			// Takes the text after the code and separator, minus the last two characters; e.g.
			// "220 Hi\r\n" at offset 0 gives "Hi". The code is left unchanged.
			_description = raw.Substring(offset + 4, raw.Length - offset - 6);
			_raw = raw;
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets numerical value representing type of response.
		/// </summary>
		public int Code
		{
			get { return _code; }
		}


		/// <summary>
		/// Gets string (short) description of response.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

		/// <summary>
		/// Returns the first digit of code - the group of this response.
		/// </summary>
		public int Group
		{
			// E.g. 550 gives 5; an invalid response gives 0.
			get { return _code / 100; }
		}

		/// <summary>
		/// Gets a raw text received from server (multiline). When no raw text was received, it is constructed from the Code and Description properties.
		/// </summary>
		public string Raw
		{
			get
			{
				// Built once and cached; code 226 with "Done" gives "226 Done\r\n".
				if (null == _raw) _raw = _code + " " + _description + "\r\n";
				return _raw;
			}
		}

		#endregion
	}
}
