using System;
using System.Collections;
using System.Collections.Generic;

namespace Rebex.Net
{
	/// <summary>
	/// The items of a directory listing; raw lines that do not parse (such as "total 12") are skipped.
	/// </summary>
	public class FtpList : IEnumerable<FtpItem>
	{
		private List<FtpItem> _items = new List<FtpItem>();

		public FtpList()
		{
		}

		public FtpList(string[] rawLines)
		{
			foreach (string line in rawLines)
			{
				FtpItem item = FtpItem.Parse(line);
				if (item != null)
				{
					_items.Add(item);
				}
			}
		}

		public int Count
		{
			get
			{
				return _items.Count;
			}
		}

		public FtpItem this[int index]
		{
			get
			{
				return _items[index];
			}
		}

		public IEnumerator<FtpItem> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}
	}
}
