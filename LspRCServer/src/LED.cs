using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using NetManager;

namespace LspRCServer
{
    /// <summary>
    /// 实时模式下一台已登录的播放计算机
    /// </summary>
    public class LED
    {
        public string name;     //播放机登录名(login|name)
        public string lsp;      //要发送的节目包名
        [XmlIgnore]
        public NetHandler OnSendOk;     //发送结束（成功或失败）时回调

        private Processor processor;    //null表示已断开

        public Processor GetProcessor()
        {
            return processor;
        }

        public void SetProcessor(Processor p)
        {
            processor = p;
        }

        //在单独线程中发送节目包，结束时总是调用OnSendOk
        public void SendLSP()
        {
            // Local copy, so a concurrent SetProcessor(null) cannot swap the processor during the
            // send.
            Processor p = processor;
            try
            {
                if (p != null && lsp != null && Processor.lsps.ContainsKey(lsp))
                {
                    p.uSumSendBytes = 0;    //总字节数每次发送重新累计
                    //发送时界面不读应答，按慢速网络放宽超时，结束后恢复
                    p.client.ReceiveTimeout = p.client.SendTimeout = 60000;
                    p.SendLSP(lsp);
                    // Skipped when the send throws; the catch closes the connection instead.
                    p.client.ReceiveTimeout = p.client.SendTimeout = Listener.PollTimeout;
                }
            }
            catch (Exception e)
            {
                //传输中断后数据流已错位，关闭连接，播放机会重新连接
                p.bUsed = false;
                p.Stop();
            }
            finally
            {
                NetHandler h = OnSendOk;
                if (h != null)
                {
                    //回调属于窗体时转到界面线程执行
                    Control c = h.Target as Control;
                    // A form whose handle is not yet created or already destroyed gets no
                    // callback, because BeginInvoke would throw.
                    if (c != null && c.IsHandleCreated)
                        c.BeginInvoke(h, this);
                    else if (c == null)
                        h(this);
                }
            }
        }
    }
}
