/*
 * Blocks until network data has been fully received or the wait is cancelled. WaitRecv hooks the
 * dialog's unloading event and the receive event, then GetDataBlocking holds until BlockingRelease
 * is called. That call comes from m_Networking_DataRecv or from the unloading handler. Afterwards
 * WaitRecv unhooks both handlers, disposes the value taken from shareNetworking.Q, and returns
 * whether the dialog was not cancelled.
 */
using System.Windows.Forms;

namespace ZalsaRen
{
    partial class tclsBase
    {
        public bool WaitRecv(IWaitDlg WaitDlg, Shared<clsNetworking> shareNetworking)
        {
            m_WaitDlg = WaitDlg;
            m_WaitDlg.OnUnloadingEvent += new OnUnloadingEventHandlerT(m_WaitDlg_OnUnloadingEvent);

            this.m_shareNetworking = shareNetworking.Q;
            this.m_shareNetworking.T.DataRecvEvent += new clsNetworking.DataRecvEventHandlerT(this.m_Networking_DataRecv);

            // Failure is the default; only a receive that ends the exchange sets success.
            m_WaitDlg.Success(false);
            this.m_shareNetworking.T.GetDataBlocking();

            bool ret = !m_WaitDlg.Cancelled;

            m_WaitDlg.OnUnloadingEvent -= m_WaitDlg_OnUnloadingEvent;
            this.m_shareNetworking.T.DataRecvEvent -= this.m_Networking_DataRecv;
            m_shareNetworking.Dispose();
            this.m_shareNetworking = null;
            m_WaitDlg = null;
            return ret;
        }

        // イベント通知関数
        // -------------------------
        public event RecvEventHandlerT RecvEvent;
        private void m_Networking_DataRecv(ref bool Cancel)
        {
            Cancel = false;
            bool result = true;

            m_WaitDlg.Beat();
            if (RecvEvent != null)
            {
                // A subscriber sets end_flg to say whether this message ends the exchange. With no
                // subscriber, the first receive ends it.
                var rb = new tagRecvMessage(m_shareNetworking.T.share_Dgram.T.Sock);
                RecvEvent(this, rb);
                result = rb.end_flg;
            }
            if (result)
            {
                m_WaitDlg.Success(true);
                m_shareNetworking.T.BlockingRelease();
            }
        }
        private void m_WaitDlg_OnUnloadingEvent()
        {
            if(m_shareNetworking!=null)
            { 
                m_shareNetworking.T.BlockingRelease();
            }
        }
        public delegate void RecvEventHandlerT(object sender, tagRecvMessage rb);

        private Shared<clsNetworking> m_shareNetworking;
        private IWaitDlg m_WaitDlg;
    }
}
