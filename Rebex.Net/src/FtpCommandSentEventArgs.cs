/*
 * Event data holding one string, fixed by the constructor and exposed read-only through Command;
 * null is stored unchanged.
 */
using System;

namespace Rebex.Net
{
	public class FtpCommandSentEventArgs : EventArgs
	{
		private string _command;
		public FtpCommandSentEventArgs(string command)
		{
			_command = command;
		}

		public string Command
		{
			get
			{
				return _command;
			}
		}
	}
}
