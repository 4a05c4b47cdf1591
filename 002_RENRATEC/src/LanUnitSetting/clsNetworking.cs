/*
 * Turns a VSock connection into string events and a blocking wait. Each arrival is read whole,
 * decoded as ASCII and passed to DataRecvEvent. The handler ends the wait in GetDataBlocking by
 * leaving Cancel true. The wait pumps window messages, so arrivals are handled while it loops.
 * Dispose unhooks the socket and ends any wait.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WS2;

namespace LanUnitSetting
{
    // ユニットのシェルとの TCP 通信 (VSock の上)
    public class clsNetworking : IDisposable
    {
        public delegate void DataRecvEventHandlerT(string strData, ref bool Cancel);
        public event DataRecvEventHandlerT DataRecvEvent;

        private VSock m_Sock;
        private bool m_Release;
        private bool m_bUnloading;

        public clsNetworking(VSock sock)
        {
            m_Sock = sock;
            m_Sock.DataArrivalEvent += m_Sock_DataArrivalEvent;
        }

        public void Dispose()
        {
            m_Sock.DataArrivalEvent -= m_Sock_DataArrivalEvent;
            m_bUnloading = true;
        }

        public void SendData(string data)
        {
            m_Sock.SendData(data, true);
        }

        private void m_Sock_DataArrivalEvent(int bytesTotal)
        {
            byte[] data;
            m_Sock.GetData(out data);

            // Cancel starts true, so a handler that doesn't clear it releases the waiter; with no
            // handler subscribed, nothing is released.
            bool Cancel = true;
            if (this.DataRecvEvent != null)
            {
                this.DataRecvEvent(Encoding.ASCII.GetString(data), ref Cancel);

                if (Cancel == true) BlockingRelease();
            }
        }

        // 受信側が BlockingRelease するか、接続が切れるまで待つ (その間もメッセージを処理する)
        public void GetDataBlocking()
        {
            // Cleared on entry, so a release from before this call doesn't end the wait.
            m_Release = false;

            while (true)
            {
                Application.DoEvents();

                if (m_bUnloading || m_Release || m_Sock.State != VSockState.sckConnected) break;

                Thread.Sleep(1);
            }
        }

        public void BlockingRelease()
        {
            m_Release = true;
        }
    }
}
