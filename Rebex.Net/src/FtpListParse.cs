/*
 * Turns one line of an FTP directory listing into an FtpItem by trying these formats in order:
 * EPLF, Unix, VMS, DOS, and finally a bare file name. Each parser returns null when the line does
 * not fit, and the next one is then tried. The parsers share a whitespace tokenizer that advances
 * an index cursor, and number helpers that return -1 for text that is not a number. A month helper
 * returns 1 to 12, or 0 for text that is not a month. Dates that cannot be built fall back to the
 * current local time.
 */
using System;

namespace Rebex.Net
{
    /// <summary>
    /// Provides a FTP LIST directory listing parser.
    /// </summary>
    internal sealed class FtpListParse
    {
        /// <summary>
        /// Only static members are used, so construction is blocked.
        /// </summary>
        private FtpListParse()
        {
        }

        /// <summary>
        /// Negative sizes are stored as 0, and an empty name yields null, which makes ParseListLine
        /// move on to the next format.
        /// </summary>
        private static FtpItem CreateFtpItem(FtpItemSystem system, string filename, long size, FtpItemType type, DateTime lastModified, string symlinkPath)
        {
            if (size < 0) size = 0;

            if (filename == null || filename.Length == 0)
                return null;

            return new FtpItem(system, filename, size, type, lastModified, symlinkPath);
        }

        /// <summary>
        /// -1 doubles as the failure marker, so listing text that really reads "-1" cannot be told
        /// apart from text that is not a number.
        /// </summary>
        private static int GetInt(string buf)
        {
            try
            {
                return int.Parse(buf);
            }
            catch
            {
                return -1;
            }
        }

        private static long GetLong(string buf)
        {
            try
            {
                return long.Parse(buf);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Lower-case names; the month number is the index plus one.
        /// </summary>
        private static readonly string[] months = new string[] {
				  "jan", // 0
				  "feb", // 1
				  "mar", // 2
				  "apr", // 3
				  "may", // 4
				  "jun", // 5
				  "jul", // 6
				  "aug", // 7
				  "sep", // 8
				  "oct", // 9
				  "nov", // 10
				  "dec"  // 11
			  };

        /// <summary>
        /// Only exactly three letters match, ignoring case: "Jul" gives 7, while "July" or "7" give
        /// 0.
        /// </summary>
        private static int GetMonth(string buf)
        {
            if (buf.Length == 3)
            {
                buf = buf.ToLower();
                for (int i = 0; i < 12; i++)
                {
                    if (buf == months[i])
                        return i + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Skips spaces and tabs from i and returns the following run of other characters, leaving
        /// i on the character after it. Example: for "a  bc" starting at 0 it returns "a" with i at
        /// 1, then "bc" with i at 5. Past the last token it returns null and sets i to -1, and any
        /// later call with -1 also returns null.
        /// </summary>
        private static string GetNextBlock(string buf, ref int i)
        {
            if (i < 0 || i > buf.Length)
            {
                i = -1;
                return null;
            }
            if (i == buf.Length)
            {
                i = -1;
                return null;
            }
            while (i != buf.Length && (buf[i] == ' ' || buf[i] == '\t')) i++;

            if (i == buf.Length)
            {
                i = -1;
                return null;
            }

            int j = i;
            while (i != buf.Length && buf[i] != ' ' && buf[i] != '\t') i++;

            return buf.Substring(j, i - j);
        }

        /// <summary>
        /// A date that falls 15 days or more after today (so less than 350 days back in the
        /// previous year) gets the previous year; anything else gets the current year. A month/day
        /// pair that is not valid in the previous year, such as February 29, or month 0, falls to
        /// the catch and gets the current year.
        /// </summary>
        private static int GuessYear(int month, int day)
        {
            int current;

            // Listing without a year: use the previous year if that date lies
            // less than 350 days back, otherwise use the current year
            try
            {
                current = DateTime.Now.Year - 1;
                TimeSpan diff = DateTime.Now.Subtract(new DateTime(current, month, day));
                if (diff.TotalDays < 350)
                    return current;
                else
                    return current + 1;
            }
            catch
            {
                return DateTime.Now.Year;
            }
        }

        /// <summary>
        /// Expects a date token of three dash-separated numbers, then a time, then a size or
        /// non-numeric marker, then the name. The three parts go to year, day and mouse, and the
        /// DateTime is built as (mouse, year, day), so the first part is used as the month and the
        /// third as the year.
        /// </summary>
        private static FtpItem ParseDos(string buf)
        {
            FtpItemType type;
            int i = 0;

            string mon = GetNextBlock(buf, ref i);
            if (mon == null)
                return null;

            string[] d1 = mon.Split('-');
            if (d1.Length != 3)
                return null;

            int year = GetInt(d1[0]);
            int day = GetInt(d1[1]);
            int mouse = GetInt(d1[2]);
            // A two-digit third part is widened: "07" becomes 2007 and "98" becomes 1998. Values
            // of 100 or more are kept as they are.
            if (mouse < 50) mouse += 2000;
            else if (mouse < 100) mouse += 1900;

            mon = GetNextBlock(buf, ref i);
            if (mon == null)
                return null;

            bool pm = false;
            // Hour 12 is first reset to 0 and PM then adds 12, so "12:30PM" gives 12, "12:30AM"
            // gives 0, and "01:15PM" gives 13.
            if (mon.EndsWith("M"))
            {
                pm = mon.EndsWith("PM");
                mon = mon.Substring(0, mon.Length - 2);
            }

            // Appending ":00" makes seconds optional: "10:15" splits into 10, 15, 00, while
            // "10:15:30" gives four parts, of which the third, 30, is used.
            string[] d2 = (mon + ":00").Split(':');
            if (d2.Length < 3 || d2.Length > 4)
                return null;

            int hour = GetInt(d2[0]);
            int min = GetInt(d2[1]);
            int sec = GetInt(d2[2]);
            if (hour == 12) hour = 0;
            if (pm) hour += 12;

            mon = GetNextBlock(buf, ref i);
            if (mon == null)
                return null;

            // A size field that is not a number, such as a directory marker, makes GetLong return
            // -1, and the entry is then treated as a directory of size 0.
            long size = GetLong(mon);
            if (size < 0)
            {
                size = 0;
                type = FtpItemType.Directory;
            }
            else
                type = FtpItemType.File;

            DateTime lastModifiedTime;
            try
            {
                lastModifiedTime = new DateTime(mouse, year, day, hour, min, sec);
            }
            catch
            {
                lastModifiedTime = DateTime.Now;
            }

            // The name is the rest of the line after the size token, trimmed, so names with inner
            // spaces stay whole.
            string filename = buf.Substring(i + 1).Trim();

            return CreateFtpItem(FtpItemSystem.Dos, filename, size, type, lastModifiedTime, null);
        }

        /// <summary>
        /// Expects "+" followed by facts, each ending in a comma and made of a letter and its
        /// value, then a tab and the name. i marks the start of the current fact. Example:
        /// "+/,m1000000000,\tpub" gives the directory "pub" with a modification time. A line with
        /// no tab gives null.
        /// </summary>
        private static FtpItem ParseEpLf(string buf)
        {
            if (buf[0] != '+')
                return null;

            FtpItemType type = FtpItemType.File;
            long size = 0;
            DateTime lastModifiedTime = DateTime.Now;

            int i = 1;
            for (int j = 1; j < buf.Length; j++)
            {
                if (buf[j] == '\t')
                {
                    // the file name follows the tab
                    string filename = buf.Substring(j + 1, buf.Length - j - 1);
                    // The first tab ends parsing, so any fact after it is part of the name.
                    return CreateFtpItem(FtpItemSystem.EpLf, filename, size, type, lastModifiedTime, null);
                }

                if (buf[j] == ',')
                {
                    // processing 1 fact (format: letter followed by value)
                    switch (buf[i])
                    {
                        case '/': // this is directory
                            type = FtpItemType.Directory;
                            break;
                        case 'i':	// identifier, ignored
                            break;
                        case 'm':	// last modified 
                            try
                            {
                                // convert from Unix time to .NET ticks
                                long uni = Int64.Parse(buf.Substring(i + 1, j - i - 1));
                                // Adding the seconds to the .NET epoch and multiplying by
                                // 10,000,000 turns Unix seconds into 100-nanosecond ticks; a value
                                // that does not parse leaves the time as now.
                                const long minDiff = 62135596800L; // seconds from 0001-01-01 to 1970-01-01
                                uni = (uni + minDiff) * 10000000L;
                                DateTime utc = new DateTime(uni);
                                lastModifiedTime = utc.ToLocalTime();
                            }
                            catch { }
                            break;
                        case 'r':	// retrievable, so this is file
                            type = FtpItemType.File;
                            break;
                        case 's':	// file size
                            size = GetLong(buf.Substring(i + 1, j - i - 1));
                            break;
                        default:
                            break;
                    }

                    i = j + 1;
                }
            }
            return null;
        }

        /// <summary>
        /// The order matters: EPLF needs a leading "+", Unix needs a file-type letter first, VMS
        /// needs ";" in the first token, and DOS needs a three-part dash date. The bare-name
        /// fallback comes last because it accepts almost any single word. Lines shorter than two
        /// characters after trimming are rejected.
        /// </summary>
        public static FtpItem ParseListLine(string line)
        {
            if (line == null) return null;

            line = line.Trim();
            if (line.Length < 2) return null;

            FtpItem item = ParseEpLf(line);
            if (item != null) return item;

            item = ParseUnix(line);
            if (item != null) return item;

            item = ParseVms(line);
            if (item != null) return item;

            item = ParseDos(line);
            if (item != null) return item;

            item = ParseOther(line);
            if (item != null) return item;

            return null;
        }

        private static FtpItem ParseOther(string line)
        {
            // A line that contains none of these characters is taken as a plain file name:
            // "readme.txt" is accepted, but "total 12" is rejected because it contains a space.
            char[] me = new char[] { ' ', '$', ':', '[', ']', '<', '>' };

            if (line.IndexOfAny(me) < 0)
                return CreateFtpItem(FtpItemSystem.Unknown, line, 0, FtpItemType.File, DateTime.Now, null);
            else
                return null;
        }

        /// <summary>
        /// Reads permissions, link count, owner, group, size, month, day, and time or year, then
        /// takes the rest as the name. The first character sets the type: 'd' gives a directory,
        /// 'l' a symlink, and the other accepted letters a file.
        /// </summary>
        private static FtpItem ParseUnix(string buf)
        {
            int i = 0;
            if ("-bcdlps".IndexOf(buf[0]) < 0)
                return null;

            i = 0;
            long size = 0, size1 = 0, size2 = 0;
            int mes = 0;
            int year = 0, day = 0;
            int hour = 0, min = 0;

            string s;

            FtpItemType type;
            switch (buf[0])
            {
                case 'd':
                    type = FtpItemType.Directory;     // folder
                    break;
                case 'l':
                    type = FtpItemType.Symlink;     // sym. link
                    break;
                default:
                    type = FtpItemType.File;      // normal file etc
                    break;
            }

            // rights (3)
            s = GetNextBlock(buf, ref i);
            // Each token read returns null at the end of the line, so truncated lines are
            // rejected.
            if (s == null) return null;

            // links (1)
            s = GetNextBlock(buf, ref i);
            if (s == null) return null;

            // For this layout the token after "folder" is skipped, no owner, group or size is
            // read, and the month search below starts from there.
            if (s == "folder")		// UNIX_styled_Emulator
            {
                s = GetNextBlock(buf, ref i);
                if (s == null)
                    return null;
            }
            else
            {
                // owner (1)
                string owner = GetNextBlock(buf, ref i);
                if (owner == null) return null;

                // group (1)
                string grp = GetNextBlock(buf, ref i);
                if (grp == null) return null;

                // size (1)
                string size3 = GetNextBlock(buf, ref i);
                if (size3 == null) return null;

                // Handles listings with fewer columns: if the token expected to be the size is
                // already a month, the size comes from the owner token if numeric, otherwise from
                // the group token. Example: "-rw-r--r-- 1 user 1024 Mar 5 12:00 a.txt" gives the
                // month Mar (3) and the size 1024, taken from the group position.
                size1 = GetLong(owner);
                size2 = GetLong(grp);
                size = GetLong(size3);

                // size (n) or month (1)
                mes = GetMonth(size3);
                if (mes != 0)
                {
                    if (size1 == -1)
                        size = size2;
                    else
                        size = size1;

                    s = size3;
                }
            }

            // Scans forward one token at a time until a month name appears, skipping any extra
            // columns. If the line ends first, it returns null.
            while (mes == 0)
            {
                // month
                s = GetNextBlock(buf, ref i);
                if (s == null)
                    return null;
                mes = GetMonth(s);
            }

            // day (1)
            s = GetNextBlock(buf, ref i);
            if (s == null) return null;
            day = GetInt(s);

            // time/year (1)
            s = GetNextBlock(buf, ref i);
            if (s == null) return null;

            // "9:05" and "12:05" set the hour and minute; any other token of four or more
            // characters, such as "1999", is taken as a year. Shorter tokens reject the line.
            if (s.Length == 4 && s[1] == ':')
            {
                hour = GetInt(s.Substring(0, 1));
                min = GetInt(s.Substring(2, 2));
            }
            else if (s.Length == 5 && s[2] == ':')
            {
                hour = GetInt(s.Substring(0, 2));
                min = GetInt(s.Substring(3, 2));
            }
            else if (s.Length >= 4)
            {
                year = GetInt(s);
            }
            else
            {
                return null;
            }

            // A time token leaves the year at 0, and a year token that is not a number gives -1.
            // Both cases fall back to GuessYear.
            if (year <= 0)
            {
                year = GuessYear(mes, day);
            }

            DateTime accessed;
            try
            {
                accessed = new DateTime(year, mes, day, hour, min, 0);
            }
            catch
            {
                accessed = DateTime.Now;
            }

            // i sits just after the time or year token, so the name keeps any inner spaces;
            // leading and trailing spaces are removed below.
            string filename = buf.Substring(i);
            string symLinkPath = null;
            if (type == FtpItemType.Symlink)
            {
                // A link written as "name -> target" is split at the last " -> ", so the name
                // keeps everything before it.
                i = filename.LastIndexOf(" -> ");
                if (i > 0)
                {
                    symLinkPath = filename.Substring(i + 4).Trim();
                    filename = filename.Substring(0, i);
                }
            }
            filename = filename.Trim();
            if (filename.Length == 0) return null;

            // skip dot-dirs
            if (filename == "." || filename == "..") return null;

            return CreateFtpItem(FtpItemSystem.Unix, filename, (size < 0 ? 0 : size), type, accessed, symLinkPath);
        }

        /// <summary>
        /// Expects "NAME.EXT;version", then a size, a day-month-year date and a time. A name ending
        /// in ".DIR" becomes a directory with that suffix removed.
        /// </summary>
        private static FtpItem ParseVms(string buf)
        {
            DateTime dt;
            int i = 0;
            string nm;
            nm = GetNextBlock(buf, ref i);
            if (nm == null)
                return null;
            int dot = nm.IndexOf(";");
            if (dot < 0)
                return null;

            FtpItemType type = FtpItemType.File;
            string filename = nm.Substring(0, dot);
            if (filename.EndsWith(".DIR"))
            {
                type = FtpItemType.Directory;
                filename = filename.Substring(0, filename.Length - 4);
            }

            nm = GetNextBlock(buf, ref i);
            if (nm == null)
                return null;
            long size = 0;
            // A plain number counts 512-byte blocks, so "12" gives 6144. A "used/allocated" pair
            // takes the number after the slash as the size directly, so "3/10" gives 10.
            long size2 = GetLong(nm);
            if (size2 >= 0)
                size = size2 * 512;
            else
            {
                dot = nm.LastIndexOf('/');
                if (dot > 0)
                {
                    size2 = GetLong(nm.Substring(dot + 1));
                    if (size2 > 0)
                        size = size2;
                }
            }

            // A second token that starts with '%' and gives no size is reported as a VmsError item
            // instead of a normal entry.
            if (size == 0 && nm[0] == '%')
                return CreateFtpItem(FtpItemSystem.VmsError, filename, 0, type, DateTime.Now, null);

            nm = GetNextBlock(buf, ref i);
            if (nm == null)
                return null;
            // The month is a three-letter name, matched through GetMonth, so "JUL" becomes 7.
            string[] d1 = nm.Split('-');	// 27-JUL-2001
            if (d1.Length != 3)
                return null;
            int day = GetInt(d1[0]);
            int mon = GetMonth(d1[1]);
            int year = GetInt(d1[2]);

            nm = GetNextBlock(buf, ref i);
            if (nm == null)
                return null;

            // As in the DOS parser, appending ":00" makes the seconds part optional.
            string[] d2 = (nm + ":00").Split(':');
            if (d2.Length < 3 || d2.Length > 4)
                return null;

            int hour = GetInt(d2[0]);
            int minute = GetInt(d2[1]);
            int sec = GetInt(d2[2]);

            try
            {
                dt = new DateTime(year, mon, day, hour, minute, sec);
            }
            catch
            {
                dt = DateTime.Now;
            }

            return CreateFtpItem(FtpItemSystem.Vms, filename, size, type, dt, null);
        }

    }

}
