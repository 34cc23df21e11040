using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace Multimedia
{
    /// <summary>
    /// 多媒体定时器: 周期(毫秒)和精度(毫秒)可设, 在自己的线程上计时;
    /// 设了 SynchronizingObject 时 Tick 通过 BeginInvoke 在其线程上触发。
    /// </summary>
    public class Timer : Component
    {
        /// <summary>
        /// Defaults are a 1 ms periodic timer with 1 ms resolution.
        /// </summary>
        private int period = 1;
        private int resolution = 1;
        private TimerMode mode = TimerMode.Periodic;
        /// <summary>
        /// volatile so the timer thread sees Stop without a lock.
        /// </summary>
        private volatile bool running = false;
        /// <summary>
        /// Every Start and Stop bumps this counter. A thread exits once its captured value differs,
        /// so Stop followed quickly by Start never leaves two threads ticking.
        /// </summary>
        private int generation = 0;
        private ISynchronizeInvoke synchronizingObject = null;

        /// <summary>定时到达</summary>
        public event EventHandler Tick;

        /// <summary>
        /// This range is fixed here and not queried from the system.
        /// </summary>
        public static readonly TimerCaps Capabilities = new TimerCaps { periodMin = 1, periodMax = 1000000 };

        public Timer()
        {
        }

        public int Period
        {
            get { return period; }
            set
            {
                if (value < Capabilities.periodMin || value > Capabilities.periodMax)
                {
                    throw new ArgumentOutOfRangeException("Period", value, "Multimedia Timer period out of range.");
                }
                period = value;
            }
        }

        public int Resolution
        {
            get { return resolution; }
            set
            {
                // Zero is allowed. A larger resolution wakes earlier and yields more, which costs
                // more CPU for tighter timing.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Resolution", value, "Multimedia timer resolution out of range.");
                }
                resolution = value;
            }
        }

        public TimerMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public bool IsRunning
        {
            get { return running; }
        }

        public ISynchronizeInvoke SynchronizingObject
        {
            get { return synchronizingObject; }
            set { synchronizingObject = value; }
        }

        public void Start()
        {
            if (running)
            {
                return;
            }
            running = true;
            int gen = Interlocked.Increment(ref generation);
            Thread t = new Thread(() => Run(gen));
            t.IsBackground = true;
            t.Name = "Multimedia.Timer";
            // Runs above normal priority to keep ticks on time.
            t.Priority = ThreadPriority.AboveNormal;
            t.Start();
        }

        /// <summary>
        /// 可在 Tick 处理中调用; 计时线程看到代号改变后自行退出。
        /// </summary>
        public void Stop()
        {
            if (!running)
            {
                return;
            }
            running = false;
            Interlocked.Increment(ref generation);
        }

        private bool Alive(int gen)
        {
            return running && gen == Volatile.Read(ref generation);
        }

        private void Run(int gen)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // next is an absolute deadline from the thread's start, so ticks do not drift. Period
            // is reread on each tick.
            long next = 0;
            while (Alive(gen))
            {
                next += period;
                // 先睡到离到期还差一个精度的时刻, 剩下的时间让出时间片等待
                while (Alive(gen))
                {
                    long left = next - sw.ElapsedMilliseconds;
                    if (left <= 0)
                    {
                        break;
                    }
                    // With period 10, resolution 1 and left 10, the thread sleeps 9 ms. At 2 ms or
                    // less, it yields until the deadline.
                    if (left > resolution + 1)
                    {
                        Thread.Sleep((int)(left - resolution));
                    }
                    else
                    {
                        Thread.Sleep(0);
                    }
                }
                if (!Alive(gen))
                {
                    break;
                }
                // 落后太多时不补发, 从现在重新计
                if (sw.ElapsedMilliseconds - next > period * 4)
                {
                    next = sw.ElapsedMilliseconds;
                }
                if (mode == TimerMode.OneShot)
                {
                    // Cleared before the tick, so IsRunning is false inside the handler and Start
                    // can be called from it.
                    running = false;
                }
                OnTick(EventArgs.Empty);
                if (mode == TimerMode.OneShot)
                {
                    break;
                }
            }
        }

        protected virtual void OnTick(EventArgs e)
        {
            // A local copy keeps the handler fixed even if it is unsubscribed during the call.
            EventHandler handler = Tick;
            if (handler == null)
            {
                return;
            }
            ISynchronizeInvoke sync = synchronizingObject;
            if (sync != null && sync.InvokeRequired)
            {
                try
                {
                    // BeginInvoke does not wait, so slow handlers let ticks queue on the target
                    // thread. Without a target, the handler runs here and delays the next tick.
                    sync.BeginInvoke(handler, new object[] { this, e });
                }
                catch (InvalidOperationException)
                {
                    // 窗口已关闭
                }
            }
            else
            {
                handler(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The thread is a background thread and exits on its next check after Stop.
                Stop();
            }
            base.Dispose(disposing);
        }
    }
}
