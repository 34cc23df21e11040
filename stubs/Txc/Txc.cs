// Stand-in for the LED hub tools the player starts beside its exe: Txc11.exe (command tool and configuration tool of
// the receiving hub), Txc09.exe (older controller configuration tool) and TxLEDServer.exe (remote LED server).
// One program, built as Txc11.exe and copied to the other two names; it acts by the name it was started under.
// Every start is logged as "<name> <arguments>" in Txc.log beside the exe. Txc11 keeps the hub's state where the
// player reads it back: values in HKLM\SOFTWARE\TXLED\TXC, answers in the shared memory
// TXLED_TXConfig_WindEye_FileMap (256 bytes; byte 0 command, byte 1.. argument), a file under /dev/shm off Windows.
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using System.Threading;
using Microsoft.Win32;

namespace TxcStub
{
    static class Txc
    {
        const string MapName = "TXLED_TXConfig_WindEye_FileMap";
        const int MapSize = 256;

        static int Main(string[] args)
        {
            string exe = System.Reflection.Assembly.GetEntryAssembly().Location;
            string name = Path.GetFileNameWithoutExtension(exe);
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(exe), "Txc.log"),
                (name + " " + string.Join(" ", args)).Trim() + Environment.NewLine);
            if (!name.Equals("Txc11", StringComparison.OrdinalIgnoreCase))
            {
                return 0;
            }
            RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\TXLED\\TXC");
            try
            {
                if (args.Length == 0)
                {
                    // 配置工具启动: 把接收卡 "x y w h hubw hubh,型号" 告诉播放器 (命令 9)
                    string s = string.Format("{0} {1} {2} {3} {4} {5},{6}", key.GetValue("xled00", 0), key.GetValue("yled00", 0),
                        key.GetValue("wled00", 0), key.GetValue("hled00", 0), key.GetValue("hubw00", 256),
                        key.GetValue("hubh00", 128), key.GetValue("HubModel", "TX-R11M-16G"));
                    byte[] b = Encoding.Default.GetBytes(s);
                    byte[] mem = new byte[2 + b.Length];
                    mem[0] = 9;
                    mem[1] = (byte)b.Length;
                    b.CopyTo(mem, 2);
                    Answer(mem);
                    return 0;
                }
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "-on":
                        case "-off":
                            key.SetValue("Power", args[i] == "-on" ? "1" : "0");
                            break;
                        case "-clr":
                        case "-lock":
                            key.SetValue(args[i] == "-clr" ? "LedClr" : "LedLock", args[++i] == "on" ? "1" : "0");
                            break;
                        case "-fan":
                            key.SetValue("LedFan" + args[i + 1], args[i + 2] == "on" ? "1" : "0");
                            i += 2;
                            break;
                        case "-bri":
                        case "-gamma":
                        case "-red":
                        case "-green":
                        case "-blue":
                            key.SetValue(args[i] == "-bri" ? "bright" : args[i].Substring(1), int.Parse(args[++i]));
                            break;
                        case "-recs":
                        case "-rece":
                            // 接收卡确认开始/结束录像 (命令 5)
                            i += args[i] == "-recs" ? 3 : 4;
                            if (i >= args.Length)
                            {
                                throw new ArgumentException();
                            }
                            Answer(new byte[] { 5, 0 });
                            break;
                        default:
                            throw new ArgumentException(args[i]);
                    }
                }
                return 0;
            }
            catch (Exception)
            {
                // 参数错误: 接收卡出错 (命令 255)
                Answer(new byte[] { 255, 0 });
                return 1;
            }
            finally
            {
                key.Close();
            }
        }

        /// <summary>
        /// Writes an answer at the start of the shared memory; byte 0 last, so the player never sees half a command.
        /// On Windows the mapping lives only while a handle is open: wait (at most 10 s) for the player to take it.
        /// </summary>
        static void Answer(byte[] mem)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                using (MemoryMappedFile mmf = MemoryMappedFile.CreateOrOpen(MapName, MapSize))
                using (MemoryMappedViewAccessor view = mmf.CreateViewAccessor())
                {
                    view.WriteArray<byte>(1, mem, 1, mem.Length - 1);
                    view.Write(0, mem[0]);
                    for (int i = 0; i < 1000 && view.ReadByte(0) != 0; i++)
                    {
                        Thread.Sleep(10);
                    }
                }
                return;
            }
            string dir = Directory.Exists("/dev/shm") ? "/dev/shm" : Path.GetTempPath();
            using (FileStream fs = new FileStream(Path.Combine(dir, MapName), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                if (fs.Length < MapSize)
                {
                    fs.SetLength(MapSize);
                }
                fs.Position = 1;
                fs.Write(mem, 1, mem.Length - 1);
                fs.Flush();
                fs.Position = 0;
                fs.WriteByte(mem[0]);
            }
        }
    }
}
