using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using NetManager;

namespace LspRCServer
{
    /// <summary>
    /// 实时模式：侦听播放计算机的连接，登录后交给MainForm.AddLED
    /// </summary>
    public class Listener
    {
        private MainForm form;
        private TcpListener tcpListener;
        /// <summary>
        /// volatile: written by Stop on the caller's thread and read by the accept and login
        /// threads.
        /// </summary>
        private volatile bool bStop = false;
        /// <summary>
        /// 登录和状态查询的收发超时（毫秒）。State()在界面线程上等待应答，无应答的播放机最多卡住界面这么久
        /// </summary>
        public const int PollTimeout = 5000;

        public Listener(MainForm the_form)
        {
            form = the_form;
        }

        public void Doing()
        {
            try
            {
                try
                {
                    // Shares the lock with Stop, so a Stop that arrives before the listener starts
                    // cannot leave a port open.
                    lock (this)
                    {
                        if (bStop) return;
                        tcpListener = new TcpListener(IPAddress.Any, form.netcfg.ServerPort);
                        tcpListener.Start();
                    }
                }
                catch (SocketException e)
                {
                    //端口被占用等情况告诉用户，否则界面一直显示在等待连接
                    string msg = "侦听端口" + form.netcfg.ServerPort + "失败：" + e.Message;
                    // Runs on the listener thread, so the message box is marshalled to the form's
                    // thread.
                    form.BeginInvoke((MethodInvoker)delegate { MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); });
                    return;
                }
                while (!bStop)
                {
                    TcpClient client = tcpListener.AcceptTcpClient();
                    //登录在单独线程中等待，不发送登录的客户端不会阻塞侦听
                    Thread th = new Thread(Login);
                    th.IsBackground = true;
                    th.Start(client);
                }
            }
            catch (Exception e)
            {
                //Stop()关闭侦听后AcceptTcpClient抛出异常，线程结束
            }
            finally
            {
                lock (this)
                {
                    if (tcpListener != null) tcpListener.Stop();
                }
            }
        }

        private void Login(object obj)
        {
            TcpClient client = (TcpClient)obj;
            try
            {
                client.ReceiveTimeout = PollTimeout;
                client.SendTimeout = PollTimeout;
                Processor p = new Processor(client);
                // A null name means no valid login; the client is closed without being registered.
                string name = p.WaitLogin();
                if (name == null || bStop)
                {
                    client.Close();
                    return;
                }
                LED led = new LED();
                led.name = name;
                led.SetProcessor(p);
                // AddLED must run on the UI thread. bStop is checked again there because Stop may
                // run after the check above.
                form.BeginInvoke((MethodInvoker)delegate
                {
                    if (bStop) p.Stop();
                    else form.AddLED(led);
                });
            }
            catch (Exception e)
            {
                client.Close();
            }
        }

        /// <summary>
        /// Closing the listener makes the blocked AcceptTcpClient throw, which ends Doing.
        /// </summary>
        public void Stop()
        {
            lock (this)
            {
                bStop = true;
                if (tcpListener != null) tcpListener.Stop();
            }
        }
    }
}
