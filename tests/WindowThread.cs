/*
 * Helpers for UI tests. Wait pumps messages until a condition holds. WindowThread runs a form on
 * its own STA thread, blocks until the form is shown, and then lets the test thread call into it
 * through Invoke.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MelreRo.FenneVex.Tests
{
    /// <summary>
    /// 等待：处理本线程的消息（窗体建在本线程时，工作线程 Invoke 回来的操作在这里执行），直到条件成立；超时则测试失败
    /// </summary>
    public static class Wait
    {
        public static void Until(Func<bool> condition, int seconds = 30)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            // The condition is checked before the deadline, so a condition that is already true
            // returns at once. Otherwise each pass pumps messages and then sleeps 50 ms.
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "等待超时");
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(50);
            }
        }
    }

    /// <summary>
    /// 在自己的 STA 线程上运行(Application.Run)的窗体：构造时等它显示出来，测试线程用 Ui(...) 经 Invoke 操作它，Dispose 时关闭
    /// </summary>
    public class WindowThread : IDisposable
    {
        private Thread _thread;
        private Form _host;

        public bool Closed
        {
            // The thread ends when Application.Run returns, which happens once the form has
            // closed.
            get { return !_thread.IsAlive; }
        }

        /// <param name="create">在窗体线程上建出要运行的窗体</param>
        public WindowThread(Func<Form> create)
        {
            Start(create);
        }

        protected WindowThread()
        {
        }

        protected void Start(Func<Form> create)
        {
            var shown = new ManualResetEvent(false);
            _thread = new Thread(() =>
            {
                _host = create();
                // The Shown handler is attached before Application.Run starts, so the signal
                // cannot be missed.
                _host.Shown += (sender, e) => shown.Set();
                System.Windows.Forms.Application.Run(_host);
            });
            _thread.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the test process alive if the form never closes.
            _thread.IsBackground = true;
            _thread.Start();
            Assert.True(shown.WaitOne(40000), "window not shown");
        }

        public T Ui<T>(Func<T> func)
        {
            return (T)_host.Invoke(func);
        }

        public void Ui(Action action)
        {
            _host.Invoke(action);
        }

        public void WaitClosed()
        {
            Assert.True(_thread.Join(60000), "window did not close");
        }

        public void Dispose()
        {
            if (!Closed)
            {
                // BeginInvoke asks the form's own thread to close it without blocking here. The
                // join then waits up to 10 s for that thread to finish.
                _host.BeginInvoke(new Action(_host.Close));
                _thread.Join(10000);
            }
        }
    }
}
