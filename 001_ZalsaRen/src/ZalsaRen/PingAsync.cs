/*
 * Sends one ping asynchronously and lets the caller wait for it through an IWaitDlg. SendAsync
 * starts the request. WaitStatus then pumps the message loop until PingCompleted or the dialog's
 * unloading event sets m_Release. It returns true unless the dialog ends up cancelled.
 * PingStatusChanged, if set, decides whether a reply ends the wait.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace ZalsaRen
{
    class PingAsync
    {
        public PingStatusChangedHandler PingStatusChanged;

        private IWaitDlg m_WaitDlg;
        private Ping _Ping;

        private bool m_Release;
        private bool m_bUnloading;      // 終了フラグ

        public PingAsync()
        {
            _Ping = new Ping();
            _Ping.PingCompleted += new PingCompletedEventHandler(PingCompleted);
        }
        public bool SendAsync(string addr, int timeout)
        {
            try
            {
                // TTL 64 with don't-fragment set, and a 32-byte payload of 'A' characters. Any
                // exception while starting the ping returns false instead of propagating.
                PingOptions opt = new PingOptions(64, true);
                byte[] buf = Encoding.ASCII.GetBytes(new string('A', 32));
                _Ping.SendAsync(addr, timeout, buf, opt, null);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        public bool WaitStatus(IWaitDlg WaitDlg)
        {
            m_WaitDlg = WaitDlg;
            m_WaitDlg.OnUnloadingEvent += new OnUnloadingEventHandlerT(m_WaitDlg_OnUnloadingEvent);
            // The result is marked failed up front, so only a completion that calls Success(true)
            // makes WaitStatus return true.
            m_WaitDlg.Success(false);
            m_Release = false;

            do
            {
                // DoEvents lets clicks on the dialog's cancel control be handled during the wait.
                Application.DoEvents();
            } while (!m_bUnloading && !m_Release);
            bool ret = !m_WaitDlg.Cancelled;

            m_WaitDlg.OnUnloadingEvent -= m_WaitDlg_OnUnloadingEvent;
            m_WaitDlg = null;
            return ret;
        }

        // イベント通知関数
        // -------------------------
        private void PingCompleted(object sender, PingCompletedEventArgs e)
        {
            bool result = true;

            if (m_WaitDlg != null) m_WaitDlg.Beat();

            if (e.Cancelled)
            {
                Console.WriteLine("Pingがキャンセルされました。");
                m_Release = true;
                return;
            }
            if(PingStatusChanged!=null)
            { 
                result = PingStatusChanged(sender, e);
            }
            // Without a handler, every completed reply counts as success. A handler that returns
            // false leaves the wait running.
            if (result)
            {
                if (m_WaitDlg != null) m_WaitDlg.Success(true);
                m_Release = true;
            }
        }
        private void m_WaitDlg_OnUnloadingEvent()
        {
            _Ping.SendAsyncCancel();
            m_Release = true;
        }

        public delegate bool PingStatusChangedHandler(object sender, PingCompletedEventArgs e);

    }
}
