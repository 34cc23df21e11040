/*
 * Reads and writes string keys of one INI file through the Win32 private-profile calls; the path
 * is fixed at construction and every call passes it straight through.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
namespace CallaFen
{
	public class IniFile
	{
		public string inipath;
		[DllImport("kernel32", CharSet = CharSet.None, ExactSpelling = false)]
		private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
		[DllImport("kernel32", CharSet = CharSet.None, ExactSpelling = false)]
		private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
		public IniFile(string INIPath)
		{
			this.inipath = INIPath;
		}
		public void WriteString(string Section, string Key, string Value)
		{
			IniFile.WritePrivateProfileString(Section, Key, Value, this.inipath);
		}
		public string ReadString(string Section, string Key)
		{
			// Values longer than the 500-character buffer come back cut short, and a missing
			// section or key returns the empty default.
			StringBuilder stringBuilder = new StringBuilder(500);
			IniFile.GetPrivateProfileString(Section, Key, "", stringBuilder, 500, this.inipath);
			return stringBuilder.ToString();
		}
		public bool ExistsFile()
		{
			return System.IO.File.Exists(this.inipath);
		}
	}
}
