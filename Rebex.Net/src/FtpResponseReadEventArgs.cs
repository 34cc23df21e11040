/*
 * Event data wrapping a single string passed to the constructor, which Response returns unchanged
 * and cannot be reassigned afterward.
 */
using System;

namespace Rebex.Net
{
	public class FtpResponseReadEventArgs : EventArgs
	{
		private string _response;

		public FtpResponseReadEventArgs(string response)
		{
			_response = response;
		}

		public string Response
		{
			get
			{
				return _response;
			}
		}
	}
}
