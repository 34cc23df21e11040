// Stand-in for the old SharpPcap 2.x API names (PcapDeviceList, PcapDevice, PcapSendQueue) the code uses:
// an adapter handing on to NuGet SharpPcap 6.3.1 (SharpPcap.LibPcap), which needs a native libpcap at run
// time (Debian package libpcap0.8; SharpPcap.dll.config maps "wpcap" to it under Mono).
using System;
using System.Collections.Generic;

namespace SharpPcap
{
    /// <summary>本机的网络设备列表。</summary>
    public class PcapDeviceList : List<PcapDevice>
    {
        public PcapDeviceList()
        {
            foreach (SharpPcap.LibPcap.LibPcapLiveDevice dev in SharpPcap.LibPcap.LibPcapLiveDeviceList.New()) {
                Add(new PcapDevice(dev));
            }
        }

        /// <summary>按设备名(或描述)查找;找不到时抛出异常。</summary>
        public PcapDevice this[string name]
        {
            get
            {
                PcapDevice d = Find(x => x.Name == name) ?? Find(x => x.Description == name);
                if (d == null) {
                    throw new ArgumentException("No such device: " + name);
                }
                return d;
            }
        }
    }

    public class PcapDevice
    {
        readonly SharpPcap.LibPcap.LibPcapLiveDevice dev;

        internal PcapDevice(SharpPcap.LibPcap.LibPcapLiveDevice d)
        {
            dev = d;
        }

        public string Name
        {
            get { return dev.Name; }
        }

        /// <summary>libpcap 在 Linux 上常不给描述,此时用设备名。</summary>
        public string Description
        {
            get { return string.IsNullOrEmpty(dev.Description) ? dev.Name : dev.Description; }
        }

        public bool PcapOpened
        {
            get { return dev.Opened; }
        }

        public void PcapOpen(bool promiscuous, int readTimeout)
        {
            dev.Open(promiscuous ? DeviceModes.Promiscuous : DeviceModes.None, readTimeout);
        }

        public void PcapClose()
        {
            dev.Close();
        }

        public void PcapSendPacket(byte[] packet)
        {
            dev.SendPacket(packet, packet.Length);
        }

        /// <summary>发送整个队列;sync 为真时按各包的时间戳间隔发送。返回发出的字节数。</summary>
        public int PcapSendQueue(PcapSendQueue queue, bool sync)
        {
            return queue.queue.Transmit(dev, sync ? SharpPcap.LibPcap.SendQueueTransmitModes.Synchronized
                : SharpPcap.LibPcap.SendQueueTransmitModes.Normal);
        }
    }

    public class PcapSendQueue : IDisposable
    {
        internal readonly SharpPcap.LibPcap.SendQueue queue;

        public PcapSendQueue(int memSize)
        {
            queue = new SharpPcap.LibPcap.SendQueue(memSize);
        }

        /// <summary>加入一个包,时间戳为 seconds 秒 + microseconds 微秒。</summary>
        public bool Add(byte[] packet, int seconds, int microseconds)
        {
            return SharpPcap.LibPcap.SendQueueExtensions.Add(queue, packet, seconds, microseconds);
        }

        public void Dispose()
        {
            queue.Dispose();
        }
    }
}
