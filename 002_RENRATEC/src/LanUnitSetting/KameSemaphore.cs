/*
 * A spin-based reader/writer gate for KameLog: any number of guests may share it, while AdminLock
 * first takes the single admin flag, which stops new guests from entering, and then waits for the
 * guests already inside to leave. Each call returns an EnterLeaveAction whose lambda undoes its
 * claim.
 */
using System;
using System.Threading;

namespace LanUnitSetting {
	public partial class KameLog : IDisposable {
		public class KameSemaphore {
			public EnterLeaveAction AdminLock() {
				bool f_bAdminWait = false;
				
				while (true) {	// 管理者競争排除
					lock (ロックの解除はお早めに) {
						if (m_adminEnable) {
							m_adminEnable = false;
							// Guests that entered before the flag fell are still counted, so the
							// admin polls every 10 ms until the count reaches zero.
							f_bAdminWait = (m_guestCount > 0);
							break;
						}
					}
					Thread.Sleep(10);
				}

				while (f_bAdminWait) {
					Thread.Sleep(10);
					lock (ロックの解除はお早めに) {
						f_bAdminWait = (m_guestCount > 0);
					}
				}

				return new EnterLeaveAction(() => {
					lock (ロックの解除はお早めに) {
						m_adminEnable = true;
					}
				});
			}

			public EnterLeaveAction VisitGuest() {
				while (true) {	// ゲスト競争排除
					lock (ロックの解除はお早めに) {
						if (m_adminEnable) {
							m_guestCount++;
							break;
						}
					}
				}

				return new EnterLeaveAction(() => {
					lock (ロックの解除はお早めに) {
						m_guestCount--;
					}
				});
			}

			private object ロックの解除はお早めに = new object();
			private int m_guestCount = 0;
			private bool m_adminEnable = true;
		}
	}
}
