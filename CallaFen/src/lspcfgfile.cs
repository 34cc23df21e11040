/*
 * Holds application settings as public fields with defaults set by initializers. Fields without an
 * initializer start at false, zero or null, so Mylanguage and PlayFileName are null until
 * assigned. LEDWindow.CreatePlayer reads TopMostPlayWnd from this record through MainForm.lspcfg.
 */
using System.Collections.Generic;
namespace CallaFen
{
	public class lspcfgfile
	{
		public int left;
		public int top;
		public string Mylanguage;
		public string MyLocation = "";
		public string MyIP = "";
		public string NetDevice = "";
		public bool EnableNetSend;
		public bool NoDisplayOnNetSend;
		public bool EnableRemoteCtrl;
		public bool EnableAutoRun;
		public bool EnableAutoLoad;
		public bool EnableAutoPlay_Auto;
		public bool EnableAutoPlay_Normal;
		/// <summary>
		/// Null by default, so code that adds names must create the list first.
		/// </summary>
		public List<string> PlayFileName;
		public bool EnabledSchedule;
		public string RebootTime = "";
		public bool AutoReboot;
		public bool RestartDay;
		public bool RestartOnTime;
		public string RestartTime = "";
		public int RestartMin = 180;
		public bool EnableFtp;
		public string ServerIP = "127.0.0.1";
		/// <summary>
		/// The port is stored as text, not as a number.
		/// </summary>
		public string ServerPort = "6060";
		public string LedName = "01";
		public string LedGroup = "A";
		public int FtpRefreshMin = 4;
		public bool TopMostPlayWnd;
		/// <summary>
		/// A relative path, resolved against the process's current directory when used.
		/// </summary>
		public string VRPath = ".\\data\\";
		public string VRFileName = "LspVR";
		public bool VRSamePrgName = true;
		public bool VRAudioCapture = true;
		public bool HubRecEnabled;
		public bool VREnabled;
		public bool NoSaveNotify;
		public bool FixExcel;
		public bool FixWord;
		public bool ShowCtrlDot = true;
		public bool HideMouse = true;
		public bool ShowBackImg = true;
		public byte HubRAM = 3;
		public bool AutoAdjLedWindow = true;
	}
}
