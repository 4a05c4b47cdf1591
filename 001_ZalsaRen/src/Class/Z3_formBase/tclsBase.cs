using System.Windows.Forms;

namespace ZalsaRen
{
    class tclsBase
    {
        public bool WaitRecv(IWaitDlg WaitDlg, Shared<clsNetworking> shareNetworking)
        {
            m_WaitDlg = WaitDlg;
            m_WaitDlg.OnUnloadingEvent += new OnUnloadingEventHandlerT(m_WaitDlg_OnUnloadingEvent);

            this.m_shareNetworking = shareNetworking.Q;
            this.m_shareNetworking.T.DataRecvEvent += new clsNetworking.DataRecvEventHandlerT(this.m_Networking_DataRecv);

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
                result = RecvEvent();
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
        public delegate bool RecvEventHandlerT();

        private Shared<clsNetworking> m_shareNetworking;
        private IWaitDlg m_WaitDlg;
    }
}
