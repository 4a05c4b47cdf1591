/*
 * Implements IWaitDlg over an existing control that acts as the cancel trigger. Clicking the
 * control sets UserCancelled and raises OnUnloadingEvent, which the waiting loops subscribe to in
 * order to stop. The success state is set through Success and read through Cancelled, with every
 * access guarded by m_Sync. Dispose unhooks the click handler.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen
{
    class WaitCancel : IWaitDlg, IDisposable
    {

        // イベント
        // -------
        public event OnUnloadingEventHandlerT OnUnloadingEvent;

        // コンストラクタ

        public WaitCancel(Control cancel)
        {
            this.m_cancelTrig = cancel;
            this.m_cancelTrig.Click += new EventHandler(m_cancelTrig_Click);
            this.m_orgColor = this.m_cancelTrig.BackColor;
            return;
        }

        public void Start()
        {
            // Requires the trigger to have a parent; if Parent is null this throws.
            m_cancelTrig.Parent.Focus();
        }
        public void Finish()
        {
        }

        // トリガボタン制御ハンドラ
        // -------
        private void m_cancelTrig_Click(object sender, EventArgs e)
        {
            m_UserCancelled = true;
            if (OnUnloadingEvent != null)
            {
                OnUnloadingEvent();
            }
        }

        // Accesase
        // ---------
        public void Success(bool bSuccess)
        {
            // Success and Cancelled are opposites after this call. Cancelled stays false until
            // something sets it.
            lock (m_Sync)
            {
                m_Success = bSuccess;
                m_Cancelled = !bSuccess;
            }
        }
        public bool Cancelled
        {
            get { lock (m_Sync) { return m_Cancelled; } }
            set { lock (m_Sync) { m_Cancelled = value; } }
        }
        public bool UserCancelled
        {
            get { lock (m_Sync) { return m_UserCancelled; } }
            set { lock (m_Sync) { m_UserCancelled = value; } }
        }

        public void Abort()
        {
            if (OnUnloadingEvent != null)
            {
                OnUnloadingEvent();
            }
        }
        public void Beat()
        {
            return;
        }

        public void Dispose()
        {
            // A new delegate for the same instance method compares equal, so this removes the
            // handler added in the constructor.
            m_cancelTrig.Click -= new EventHandler(m_cancelTrig_Click);
        }
        // Local variables
        // ------------------
        private object m_Sync = new object();
        private Control m_cancelTrig;                // キャンセルトリガ
        private bool m_Success;                    // 処理成功
        private bool m_Cancelled;                  // ユーザによるキャンセル発生
        private bool m_UserCancelled;              // processed by user
        private Color m_orgColor;                // オリジナルのボタン背景色
    }
}
