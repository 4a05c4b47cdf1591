/*
 * Forwards data-arrival notifications from a shared async socket to DataRecvEvent subscribers,
 * whose ref Cancel flag ends a blocking wait when left true. GetDataBlocking pumps Windows
 * messages while polling the received flag, exiting on BlockingRelease or Dispose. While blocking,
 * the push path is skipped and arrivals are handled by polling instead.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Windows.Forms;

namespace ZalsaRen
{
	class clsNetworking : IDisposable
	{
		public delegate void DataRecvEventHandlerT(ref bool Cancel);
		public event DataRecvEventHandlerT DataRecvEvent;

		public Shared<WS2.VSockAsync> share_Dgram { get; private set; }

		private bool m_Blocking;

		private bool m_Release;

		private bool m_bUnloading;

		public clsNetworking()
		{
		}

		public clsNetworking(Shared<WS2.VSockAsync> share_Async)
		{
			Attach(share_Async);
		}
		
		public void Attach(Shared<WS2.VSockAsync> share_Async)
		{
			share_Dgram = share_Async.Q;

			share_Dgram.T.DataArrivalEvent += m_Stream_DataRecvEvent;
		}

		public void Dispose()
		{
			share_Dgram.T.DataArrivalEvent -= m_Stream_DataRecvEvent;

			share_Dgram.Dispose();
			share_Dgram = null;

			m_bUnloading = true;
		}

		private void m_Stream_DataRecvEvent()
		{
			// During GetDataBlocking the loop polls IsRecved itself, so arrivals are ignored here.
			if (m_Blocking) return;

			bool Cancel = true;

			if (this.DataRecvEvent != null)
			{
				this.DataRecvEvent(ref Cancel);

				if (Cancel == true) BlockingRelease();
			}
		}

		public void GetDataBlocking()
		{
			m_Release = false;
			m_Blocking = true;

			// Cancel is not reset between iterations, so a handler's last value carries into the
			// next call.
			bool Cancel = true;

			while (true)
			{
				// DoEvents lets queued messages run on this thread, including any that set
				// m_Release or m_bUnloading.
				Application.DoEvents();

				if (m_bUnloading || m_Release) break;

				if (this.share_Dgram.T.IsRecved)
				{
					this.share_Dgram.T.IsRecved = false;

					if (this.DataRecvEvent != null)
					{
						this.DataRecvEvent(ref Cancel);

						if (Cancel == true) BlockingRelease();
					}
				}
			}

			m_Blocking = false;
		}

		public void BlockingRelease()
		{
			m_Release = true;
		}
	}
}
