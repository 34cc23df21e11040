using System;

namespace Rebex.Net
{
	/// <summary>
	/// Represents a file or directory entry contained in a <see cref="Ftp"/> server file system directory listing.
	/// </summary>
	public class FtpItem
	{
		private string _filename;
		private DateTime _lastModified;
		private long _size;
		private string _symlinkPath;
		private FtpItemType _type;
		private FtpItemSystem _system;

		/// <summary>
		/// Occurs when custom item listing line format has to be parsed.
		/// </summary>
		public static event FtpItemParseEventHandler ItemParse;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:FtpItem"/> class.
		/// </summary>
		/// <param name="filename">Item name.</param>
		/// <param name="size">Item size.</param>
		/// <param name="type">Item type.</param>
		public FtpItem(string filename, long size, FtpItemType type) :
			this(filename, size, type, DateTime.Now, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:FtpItem"/> class.
		/// </summary>
		/// <param name="filename">Item name.</param>
		/// <param name="size">Item size.</param>
		/// <param name="type">Item type.</param>
		/// <param name="lastModified">Last modified time.</param>
		/// <param name="symlinkPath">Path this item points to.</param>
		public FtpItem(string filename, long size, FtpItemType type, DateTime lastModified, string symlinkPath)
		{
			// Set before validation so the public constructors always leave the listing system as
			// Unknown.
			_system = FtpItemSystem.Unknown;
			if (filename == null)
			{
				throw new ArgumentNullException("filename");
			}
			if (filename.Length == 0)
			{
				throw new ArgumentException(Messages.GetString("ArgumentEmptyString"), "filename");
			}
			if (size < 0)
			{
				throw new ArgumentOutOfRangeException("size");
			}
			if (!Enum.IsDefined(typeof(FtpItemType), type))
			{
				throw new ArgumentOutOfRangeException("type");
			}
			// Symlinks require a target path; other types may pass null.
			if ((type == FtpItemType.Symlink) && (symlinkPath == null))
			{
				throw new ArgumentNullException("symlinkPath");
			}

			_filename = filename;
			_size = size;
			_type = type;
			_lastModified = lastModified;
			_symlinkPath = symlinkPath;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:FtpItem"/> class.
		/// </summary>
		/// <param name="system">Item type.</param>
		/// <param name="filename">Item name.</param>
		/// <param name="size">Item size.</param>
		/// <param name="type">Item type.</param>
		/// <param name="lastModified">Last modified time.</param>
		/// <param name="symlinkPath">Path this item points to.</param>
		internal FtpItem(FtpItemSystem system, string filename, long size, FtpItemType type, DateTime lastModified, string symlinkPath)
			: this(filename, size, type, lastModified, symlinkPath)
		{
			_system = system;
		}

		/// <summary>
		/// Parses specifed line.
		/// </summary>
		/// <param name="rawLine">A line received from a server.</param>
		/// <returns>Parsed <see cref="T:FtpItem"/> or <b>null</b> if unknown.</returns>
		public static FtpItem Parse(string rawLine)
		{
			// The built-in parser runs first, and its result, which may be null, goes to the
			// ItemParse handlers.
			FtpItem item = FtpListParse.ParseListLine(rawLine);

			if (ItemParse != null)
			{
				FtpItemParseEventArgs e = new FtpItemParseEventArgs(rawLine, item);
				ItemParse(null, e);
				// A handler that replaces the item marks the new one as Custom. If a handler sets
				// the item to null, null is returned.
				if (!ReferenceEquals(e.Item, item) && e.Item != null)
				{
					e.Item.ItemType = FtpItemSystem.Custom;
				}
				return e.Item;
			}

			return item;
		}

		// Properties

		/// <summary>
		/// Gets value indicating whether item is a directory.
		/// </summary>
		public bool IsDirectory
		{
			get { return _type == FtpItemType.Directory; }
		}

		/// <summary>
		/// Gets value indicating whether item is a file.
		/// </summary>
		public bool IsFile
		{
			get { return _type == FtpItemType.File; }
		}

		/// <summary>
		/// Gets value indicating whether item is a symbolic link.
		/// </summary>
		public bool IsSymlink
		{
			get { return _type == FtpItemType.Symlink; }
		}

		/// <summary>
		/// Gets or sets value representing type of the directory listing.
		/// </summary>
		internal FtpItemSystem ItemType
		{
			get { return _system; }
			set { _system = value; }
		}

		/// <summary>
		/// Gets the time that this item was last written to.
		/// </summary>
		public DateTime Modified
		{
			get { return _lastModified; }
		}

		/// <summary>
		/// Gets this item's name.
		/// </summary>
		public string Name
		{
			get { return _filename; }
		}

		/// <summary>
		/// Gets this item's size.
		/// </summary>
		public long Size
		{
			get { return _size; }
		}

		/// <summary>
		/// Gets path the item points to - only for symbolic links.
		/// </summary>
		public string SymlinkPath
		{
			get { return _symlinkPath; }
		}

		/// <summary>
		/// Gets this item's type.
		/// </summary>
		public FtpItemType Type
		{
			get { return _type; }
		}
	}
}
