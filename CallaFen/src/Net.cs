using System;
using System.Net.NetworkInformation;
using System.Threading;
using Microsoft.Win32;
using SharpPcap;

namespace CallaFen
{
    /// <summary>
    /// 通过网卡向 LED 接收卡发送原始以太网帧。
    /// 每个包的前 16 字节由这里填写: 目的 MAC(广播), 源 MAC(网卡), 以太类型 ETHER_TYPE, 2 字节保留;
    /// 第 16 字节起为包类型和内容 (画面包由 GDIDC.Send 填写: 0x5 帧头, 0x4 16×16 点块, 0x10 填充)。
    /// 本类自己的包: PKT_HUBPOS 接收卡位置, PKT_CLEAR 清屏, PKT_LOCK 锁屏。
    /// </summary>
    public class Net
    {
        public const int HEADER_LEN = 16;
        /// <summary>帧头 16 + 类型等 5 + 一块 16×16×4 字节</summary>
        public const int PACKET_LEN = HEADER_LEN + 5 + 1024;
        public const ushort ETHER_TYPE = 0x88B5;
        public const byte PKT_HUBPOS = 0x06;
        public const byte PKT_CLEAR = 0x07;
        public const byte PKT_LOCK = 0x08;

        public bool Active = false;
        public bool sending = false;
        public bool LockDisplay = false;
        public byte[] buf = new byte[PACKET_LEN];
        public byte[] bufHubPos = new byte[PACKET_LEN];
        public PcapDeviceList devices = null;

        //接收卡带载大小
        public int HubWidth = 256;
        public int HubHeight = 128;
        //接收卡给出的显示屏窗口
        public int LedX = 0;
        public int LedY = 0;
        public int LedWidth = 0;
        public int LedHeight = 0;
        //亮度、Gamma 和三色
        public byte txBright = 255;
        public byte txGamma = 22;
        public byte txRed = 255;
        public byte txGreen = 255;
        public byte txBlue = 255;

        private PcapDevice device = null;
        private byte[] srcMac = new byte[6];

        public Net()
        {
            BuildHeader(buf);
            BuildHubPos();
        }

        /// <summary>
        /// 打开网卡 (设备名或描述)。打不开时抛出异常, 调用方提示 WinPcap 错误。
        /// </summary>
        public void open(string deviceName)
        {
            // Closing first releases any device already open. An empty name then leaves Net
            // inactive.
            close();
            if (string.IsNullOrEmpty(deviceName))
            {
                return;
            }
            if (devices == null || devices.Count == 0)
            {
                devices = new PcapDeviceList();
            }
            PcapDevice dev = devices[deviceName];
            if (!dev.PcapOpened)
            {
                dev.PcapOpen(false, 1000);
            }
            device = dev;
            srcMac = GetMac(dev.Name);
            // Both buffers carry the source MAC, so they are rebuilt once the MAC is known.
            BuildHeader(buf);
            BuildHubPos();
            // Only the local flag is reset; no unlock packet is sent.
            LockDisplay = false;
            Active = true;
        }

        public void close()
        {
            // Active is cleared first so send() drops new frames. The loop then waits up to 100 ×
            // 10 ms for the caller's sending flag.
            Active = false;
            // 等正在发送的队列发完 (最多 1 秒)
            for (int i = 0; i < 100 && sending; i++)
            {
                Thread.Sleep(10);
            }
            if (device != null)
            {
                try
                {
                    if (device.PcapOpened)
                    {
                        device.PcapClose();
                    }
                }
                catch
                {
                }
                // The field is cleared even if PcapClose threw.
                device = null;
            }
        }

        /// <summary>
        /// 发出整个队列 (在线程池线程上调用)
        /// </summary>
        public void send(PcapSendQueue queue)
        {
            // The field is read into a local, so a concurrent close() that nulls it does not
            // affect this call.
            PcapDevice dev = device;
            if (!Active || dev == null)
            {
                return;
            }
            try
            {
                dev.PcapSendQueue(queue, false);
            }
            catch
            {
                // 网卡被拔出或已关闭时丢弃本帧
            }
        }

        /// <summary>
        /// 从注册表 HKLM\SOFTWARE\TXLED\TXC 读接收卡参数 (Txc 配置工具写入的第一屏)
        /// </summary>
        public void GetTXHubData()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\TXLED\\TXC", false);
                if (key != null)
                {
                    LedX = RegInt(key, "xled00", LedX);
                    LedY = RegInt(key, "yled00", LedY);
                    LedWidth = RegInt(key, "wled00", LedWidth);
                    LedHeight = RegInt(key, "hled00", LedHeight);
                    HubWidth = RegInt(key, "hubw00", HubWidth);
                    HubHeight = RegInt(key, "hubh00", HubHeight);
                    // The byte casts keep only the low 8 bits, e.g. 300 becomes 44.
                    txBright = (byte)RegInt(key, "bright", txBright);
                    txGamma = (byte)RegInt(key, "gamma", txGamma);
                    txRed = (byte)RegInt(key, "red", txRed);
                    txGreen = (byte)RegInt(key, "green", txGreen);
                    txBlue = (byte)RegInt(key, "blue", txBlue);
                    key.Close();
                }
            }
            catch
            {
            }
            // This is rebuilt even when the key is missing or the read failed, so the packet
            // always matches the current fields.
            BuildHubPos();
        }

        /// <summary>
        /// 共享内存命令 9 送来的接收卡数据 "x y w h [hubw hubh]" (空格、分号或冒号分隔);
        /// 其余参数仍从注册表读。
        /// </summary>
        public void GetTXHubData(string data)
        {
            // The registry is read first, so the string only overrides the values it carries.
            GetTXHubData();
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            string[] parts = data.Split(new char[] { ' ', ';', ':', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            int[] v = new int[parts.Length];
            int n = 0;
            foreach (string s in parts)
            {
                int x;
                // Non-numeric tokens are skipped and later numbers move up, so "1 a 2 3 4" still
                // gives four values.
                if (int.TryParse(s, out x))
                {
                    v[n++] = x;
                }
            }
            // With fewer than four numbers the registry window stays. With four or five, the load
            // size still comes from the registry.
            if (n >= 4)
            {
                LedX = v[0];
                LedY = v[1];
                LedWidth = v[2];
                LedHeight = v[3];
            }
            if (n >= 6)
            {
                HubWidth = v[4];
                HubHeight = v[5];
            }
            BuildHubPos();
        }

        /// <summary>
        /// 清屏 (true) 或恢复显示 (false)
        /// </summary>
        public void LedClr(bool bClear)
        {
            SendControl(PKT_CLEAR, bClear);
        }

        /// <summary>
        /// 锁定 (true) 或解锁控制卡画面; 锁定时不再发送点块
        /// </summary>
        public void LedLock(bool bLock)
        {
            LockDisplay = bLock;
            SendControl(PKT_LOCK, bLock);
        }

        private void SendControl(byte type, bool on)
        {
            PcapDevice dev = device;
            if (!Active || dev == null)
            {
                return;
            }
            // Each control packet gets its own buffer, so it never shares buf or bufHubPos. It is
            // sent at once rather than queued.
            byte[] pkt = new byte[PACKET_LEN];
            BuildHeader(pkt);
            pkt[HEADER_LEN] = type;
            pkt[HEADER_LEN + 1] = (byte)(on ? 1 : 0);
            try
            {
                dev.PcapSendPacket(pkt);
            }
            catch
            {
            }
        }

        private void BuildHeader(byte[] pkt)
        {
            for (int i = 0; i < 6; i++)
            {
                pkt[i] = 0xFF;
                pkt[6 + i] = srcMac[i];
            }
            pkt[12] = (byte)(ETHER_TYPE >> 8);
            pkt[13] = (byte)(ETHER_TYPE & 0xFF);
            pkt[14] = 0;
            pkt[15] = 0;
        }

        /// <summary>
        /// 接收卡位置包: 类型, 显示屏窗口 x y w h, 带载 w h (16 位小端), 亮度、Gamma、红绿蓝
        /// </summary>
        private void BuildHubPos()
        {
            // Layout from offset 16: type, then six 16-bit little-endian values at 17–28, then
            // five bytes at 29–33. Values are cut to 16 bits, so -1 becomes FF FF.
            BuildHeader(bufHubPos);
            int p = HEADER_LEN;
            bufHubPos[p++] = PKT_HUBPOS;
            foreach (int v in new int[] { LedX, LedY, LedWidth, LedHeight, HubWidth, HubHeight })
            {
                bufHubPos[p++] = (byte)(v & 0xFF);
                bufHubPos[p++] = (byte)((v >> 8) & 0xFF);
            }
            bufHubPos[p++] = txBright;
            bufHubPos[p++] = txGamma;
            bufHubPos[p++] = txRed;
            bufHubPos[p++] = txGreen;
            bufHubPos[p++] = txBlue;
        }

        private static int RegInt(RegistryKey key, string name, int def)
        {
            object o = key.GetValue(name);
            int v;
            // ToString lets both numeric and string registry values parse. Anything else falls
            // back to def.
            if (o != null && int.TryParse(o.ToString(), out v))
            {
                return v;
            }
            return def;
        }

        /// <summary>
        /// 按设备名找网卡的 MAC 地址 (Linux 上 pcap 设备名即接口名); 找不到时为全 0
        /// </summary>
        private static byte[] GetMac(string devName)
        {
            byte[] mac = new byte[6];
            try
            {
                foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // A device matches the exact interface name, or a device name that ends with
                    // the interface Id.
                    if (devName == ni.Name || devName.EndsWith(ni.Id, StringComparison.OrdinalIgnoreCase))
                    {
                        byte[] a = ni.GetPhysicalAddress().GetAddressBytes();
                        // An address of any other length keeps the zero MAC, and the search still
                        // stops at this interface.
                        if (a.Length == 6)
                        {
                            mac = a;
                        }
                        break;
                    }
                }
            }
            catch
            {
            }
            return mac;
        }
    }
}
