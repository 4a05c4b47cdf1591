/*
 * Wraps a native logging handle so that many threads can write to it while it is opened, split or
 * closed. LogCreateMB and LogSplit store the settings and assign Handle, and Dispose clears it,
 * all under the exclusive admin hold of the nested KameSemaphore. Every other method reads Handle
 * under a shared guest hold, so a write never sees the handle change part-way through. The
 * timestamped variants give native code an unmanaged buffer to fill, copy it back as SYSTEMTIME
 * and format it. Each native write call is skipped unless Resource.theLog is true, and the static
 * FN helpers log through App.theKameLog, which must already exist.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;

namespace LanUnitSetting {
	public partial class KameLog : IDisposable {

		#region P/Invoke

		[DllImport("KameLog.dll")]
		private static extern IntPtr KameLogCreate(
			string pszPath,		// ログパス
			string pszFilePrefix,
			int FileSize,
			int MaxLine,
			int TotalSize
			);

		[DllImport("KameLog.dll")]
		private static extern IntPtr KameLogCreateMB(
			string pszPath,		// ログパス
			string pszFilePrefix,
			int FileSize,
			int MaxLine,
			int TotalSize
			);

		[DllImport("KameLog.dll")]
		private static extern IntPtr KameLogGetPath(
			IntPtr hLog
			);

		[DllImport("KameLog.dll")]
		private static extern void KameLogText(
			IntPtr hLog,
			string pszText
			);

		/// <summary>
		/// The native side writes the time of the entry into the SYSTEMTIME-sized block that
		/// lpSystemTime points to; the managed caller allocates and frees that block.
		/// </summary>
		[DllImport("KameLog.dll")]
		private static extern void KameLogTextST(
			IntPtr hLog,
			string pszText,
			IntPtr lpSystemTime
			);

		[DllImport("KameLog.dll")]
		private static extern void KameLogTerminate(
			IntPtr hLog
			);

		[DllImport("KameLog.dll")]
		private static extern void KameLogExplorer(
			IntPtr hLog
			);

		/// <summary>
		/// The delegate cb is called back by native code with src1, src2 and the buffer, and len
		/// must equal buff.Length because the array is passed without its length.
		/// </summary>
		[DllImport("KameLog.dll")]
		extern private static void KameLogTextCB1(
			IntPtr hLog,
			PutTextCB1Handler cb,
			string src1,
			string src2,
			byte[] buff,
			Int32 len
			);

		[DllImport("KameLog.dll")]
		extern private static void KameLogTextCB1ST(
			IntPtr hLog,
			PutTextCB1Handler cb,
			string src1,
			string src2,
			byte[] buff,
			Int32 len,
			IntPtr lpSystemTime
			);

		#endregion

		/// <summary>
		/// Native log handle: zero until LogCreateMB, replaced by LogSplit and reset to zero by
		/// Dispose; it is assigned only under AdminLock and read under VisitGuest.
		/// </summary>
		IntPtr Handle = IntPtr.Zero;
		string m_FilePrefix = "";
		int m_FileSizeMB = 1;
		int m_MaxLine = 65535;
		int m_TotalSizeMB = 10;
		/// <summary>
		/// When false, the CB1 methods send an empty buffer in place of the caller's bytes.
		/// </summary>
		bool m_PutDetail = true;

		/// <summary>
		/// Guests are the many readers of Handle and m_PutDetail; admin is the single party that
		/// replaces Handle and must wait until no guest holds it.
		/// </summary>
		KameSemaphore kameSema = new KameSemaphore();

		/// <summary>
		/// The admin hold keeps guests out while Handle and the cached settings are assigned
		/// together.
		/// </summary>
		public void LogCreateMB(string pszPath, string pszFilePrefix, int FileSizeMB, int MaxLine, int TotalSizeMB, bool putDetail) {
			using (kameSema.AdminLock()) {
				m_FilePrefix = pszFilePrefix;
				m_FileSizeMB = FileSizeMB;
				m_MaxLine = MaxLine;
				m_TotalSizeMB = TotalSizeMB;
				m_PutDetail = putDetail;
				Handle = KameLogCreateMB(pszPath, m_FilePrefix, m_FileSizeMB, m_MaxLine, m_TotalSizeMB);
			}
		}

		/// <summary>
		/// PutTextCB1 記録の有無
		/// </summary>
		public bool PutDetailMode {
			get {
				using (kameSema.VisitGuest()) {
					return m_PutDetail;
				}
			}
			set {
				using (kameSema.VisitGuest()) {
					m_PutDetail = value;
				}
			}
		}

		/// <summary>
		/// Handle is swapped to zero inside the hold, and the old value is terminated only after
		/// the hold ends, so waiting guests resume without waiting for native teardown.
		/// </summary>
		public void Dispose() {
			IntPtr deleteHandle;
			using (kameSema.AdminLock()) {
				deleteHandle = Handle;
				Handle = IntPtr.Zero;
			}
			KameLogTerminate(deleteHandle);
		}

		/// <summary>
		/// The marker line goes into the old log before the swap, so it is the last entry of that
		/// file; later writes go to the new handle.
		/// </summary>
		public void LogSplit(string pszPath, string pszFilePrefix, int FileSizeMB, int MaxLine, int TotalSizeMB, bool putDetail) {
			IntPtr oldHandle;
			using (kameSema.AdminLock()) {
				if (Resource.theLog) { KameLogText(Handle, "Log Force Splitted!"); }
				oldHandle = Handle;
				m_FilePrefix = pszFilePrefix;
				m_FileSizeMB = FileSizeMB;
				m_MaxLine = MaxLine;
				m_TotalSizeMB = TotalSizeMB;
				m_PutDetail = putDetail;
				Handle = KameLogCreateMB(pszPath, m_FilePrefix, m_FileSizeMB, m_MaxLine, m_TotalSizeMB);
			}
			// The closure keeps oldHandle, which no guest can reach any more because Handle
			// already holds the new log; teardown runs on its own below-normal thread so the
			// caller does not wait for it.
			new Thread(() => {
				// クリティカルセクション抜けるまで古いログに対する操作はブロックされている
				if (Resource.theLog) { KameLogTerminate(oldHandle); }
			}) { Name = "KameLog.LogSplit.TerminateThread", Priority = ThreadPriority.BelowNormal }.Start();
		}

		/// <summary>
		/// Writes the text and then keeps the admin hold for blocktime milliseconds, so every guest
		/// call on other threads waits that long in VisitGuest.
		/// </summary>
		public void SemaphoreTest(string text, int blocktime) {
			using (kameSema.AdminLock()) {
				if (Resource.theLog) { KameLogText(Handle, text); }
				Thread.Sleep(blocktime);
			}
		}

		/// <summary>
		/// The pointer is fetched under the guest hold, but it is converted to an ANSI string only
		/// after the hold ends.
		/// </summary>
		public string GetPath() {
			IntPtr lpString;
			using (kameSema.VisitGuest()) {
				lpString = KameLogGetPath(Handle);
			}

			return Marshal.PtrToStringAnsi(lpString);
		}

		public void GoExplorer() {
			using (kameSema.VisitGuest()) {
				if (Resource.theLog) { KameLogExplorer(Handle); }
			}
		}

		/// <summary>
		/// With no args the text goes out unchanged, so braces such as "{x}" are written as they
		/// are instead of making string.Format throw.
		/// </summary>
		public void PutText(string text, params object[] args) {
			using (kameSema.VisitGuest()) {
				if (args.Length == 0) {
					if (Resource.theLog) { KameLogText(Handle, text); }
				}
				else {
					if (Resource.theLog) { KameLogText(Handle, string.Format(text, args)); }
				}
			}
		}

		/// <summary>
		/// Eight 16-bit fields in this order give the 16-byte Win32 SYSTEMTIME layout, which
		/// Marshal.SizeOf and PtrToStructure rely on.
		/// </summary>
		public struct SYSTEMTIME {
			public short wYear;
			public short wMonth;
			public short wDayOfWeek;
			public short wDay;
			public short wHour;
			public short wMinute;
			public short wSecond;
			public short wMilliseconds;
		}

		public SYSTEMTIME PutTextGetSystemTime(string text, params object[] args) {
			SYSTEMTIME msgSYST = new SYSTEMTIME();
			
			// The block is allocated before the write and freed by the EnterLeaveAction after the
			// copy-back, so the struct is read while the memory is still valid.
			IntPtr lpST = Marshal.AllocCoTaskMem(Marshal.SizeOf(msgSYST));
			using (new EnterLeaveAction(() => Marshal.FreeCoTaskMem(lpST))) {
				using (kameSema.VisitGuest()) {
					if (args.Length == 0) {
						if (Resource.theLog) { KameLogTextST(Handle, text, lpST); }
					}
					else {
						if (Resource.theLog) { KameLogTextST(Handle, string.Format(text, args), lpST); }
					}
				}
				// Copied back after the guest hold is released, because only the native log handle
				// needs protecting.
				msgSYST = (SYSTEMTIME)Marshal.PtrToStructure(lpST, msgSYST.GetType());
			}
			return msgSYST;
		}

		/// <summary>
		/// Zero-padded "yyyy/MM/dd HH:mm:ss" built from the native timestamp; milliseconds are
		/// dropped.
		/// </summary>
		public string PutTextGetDT(string text, params object[] args) {
			SYSTEMTIME msgSYST = PutTextGetSystemTime(text, args);
			return string.Format("{0:0000}/{1:00}/{2:00} {3:00}:{4:00}:{5:00}",
				msgSYST.wYear,
				msgSYST.wMonth,
				msgSYST.wDay,
				msgSYST.wHour,
				msgSYST.wMinute,
				msgSYST.wSecond
				);
		}

		/// <summary>
		/// Same as PutTextGetDT with three milliseconds digits appended after a dot.
		/// </summary>
		public string PutTextGetDTM(string text, params object[] args) {
			SYSTEMTIME msgSYST = PutTextGetSystemTime(text, args);
			return string.Format("{0:0000}/{1:00}/{2:00} {3:00}:{4:00}:{5:00}.{6:000}",
				msgSYST.wYear,
				msgSYST.wMonth,
				msgSYST.wDay,
				msgSYST.wHour,
				msgSYST.wMinute,
				msgSYST.wSecond,
				msgSYST.wMilliseconds
				);
		}

		/// <summary>
		/// Time of day only: hour 9, minute 5, second 3, millisecond 7 give "09:05:03.007".
		/// </summary>
		public string PutTextGetTime(string text, params object[] args) {
			SYSTEMTIME msgSYST = PutTextGetSystemTime(text, args);
			return string.Format("{0:00}:{1:00}:{2:00}.{3:000}",
				msgSYST.wHour,
				msgSYST.wMinute,
				msgSYST.wSecond,
				msgSYST.wMilliseconds
				);
		}

		//-------------
		// Debug用ログ
		//-------------
		public static void FN(string text) {
			// Frame 1 is the method that called FN; the line reads "[ Full.Class.Name.Void
			// Method() - Thread:N ] text", and the time returned by PutTextGetTime is discarded.
			StackFrame sf = new StackFrame(1);
			System.Reflection.MethodBase info = sf.GetMethod();
			string strClassName = sf.GetMethod().ReflectedType.FullName;
			App.theKameLog.PutTextGetTime("[ "
				+ strClassName + "." + info
				+ " - Thread:" + Thread.CurrentThread.ManagedThreadId
				+ " ] " + text);
		}
		public static void FN(object obj) {
			string strText = "";
			// Switches on the short runtime type name; only these three control types give their
			// Text, and any other object logs an empty text.
			switch (obj.GetType().Name) {
				case "Button":
					strText = ((System.Windows.Forms.Button)obj).Text;
					break;
				case "ToolStripButton":
					strText = ((System.Windows.Forms.ToolStripButton)obj).Text;
					break;
				case "ToolStripMenuItem":
					strText = ((System.Windows.Forms.ToolStripMenuItem)obj).Text;
					break;
			}

			StackFrame sf = new StackFrame(1);
			System.Reflection.MethodBase info = sf.GetMethod();
			string strClassName = sf.GetMethod().ReflectedType.FullName;
			App.theKameLog.PutTextGetTime("[ "
				+ strClassName + "." + info
				+ " - Thread:" + Thread.CurrentThread.ManagedThreadId
				+ " ] " + strText);
		}
		public static void FN() {
			StackFrame sf = new StackFrame(1);
			System.Reflection.MethodBase info = sf.GetMethod();
			string strClassName = sf.GetMethod().ReflectedType.FullName;
			App.theKameLog.PutTextGetTime("[ "
				+ strClassName + "." + info
				+ " - Thread:" + Thread.CurrentThread.ManagedThreadId
				+ " ]");
		}
		/// <summary>
		/// Builds the same header as FN without writing it, so callers can put it into their own
		/// messages.
		/// </summary>
		public static string FNS() {
			StackFrame sf = new StackFrame(1);
			System.Reflection.MethodBase info = sf.GetMethod();
			string strClassName = sf.GetMethod().ReflectedType.FullName;
			return "[ "
				+ strClassName + "." + info
				+ " - Thread:" + Thread.CurrentThread.ManagedThreadId
				+ " ]";
		}
		/// <summary>
		/// Starts at frame 1 to skip CALLSTACK itself and writes one line per frame, from the
		/// nearest caller outward.
		/// </summary>
		public static void CALLSTACK() {
			StackTrace st = new StackTrace();
			int nFrameCount = st.FrameCount;
			for (int i = 1; i < nFrameCount; i++) {
				StackFrame sf = new StackFrame(i);
				System.Reflection.MethodBase info = sf.GetMethod();
				string strClassName = sf.GetMethod().ReflectedType.FullName;
				App.theKameLog.PutTextGetTime("Called by [ "
					+ strClassName + "." + info
					+ " - Thread:" + Thread.CurrentThread.ManagedThreadId
					+ " ] ");
			}
		}

		/// <summary>
		/// Called back from native code with the two source strings and a pointer and length for
		/// the bytes; the string it returns is handed back to the native side.
		/// </summary>
		public delegate string PutTextCB1Handler(
			string src1,
			string src2,
			IntPtr buff,
			Int32 len);

		public void PutTextCB1(
		string src1,
		string src2,
		byte[] buff,
		PutTextCB1Handler cb) {
			using (kameSema.VisitGuest()) {
				// An empty array makes the native call receive len 0, which is what happens both
				// in non-detail mode and for a null buffer.
				byte[] buf = (m_PutDetail == false || buff == null) ? (new byte[] { }) : (buff);
				if (Resource.theLog) { KameLogTextCB1(Handle, cb, src1, src2, buf, buf.Length); }
			}
		}

		public SYSTEMTIME PutTextCB1GetSystemTime(
			string src1,
			string src2,
			byte[] buff,
			PutTextCB1Handler cb) {
			SYSTEMTIME msgSYST = new SYSTEMTIME();

			// Same allocate, write, copy-back and free sequence as PutTextGetSystemTime, with the
			// CB1 buffer rules.
			IntPtr lpST = Marshal.AllocCoTaskMem(Marshal.SizeOf(msgSYST));
			using (new EnterLeaveAction(() => Marshal.FreeCoTaskMem(lpST))) {
				using (kameSema.VisitGuest()) {
					byte[] buf = (m_PutDetail == false || buff == null) ? (new byte[] { }) : (buff);
					if (Resource.theLog) { KameLogTextCB1ST(Handle, cb, src1, src2, buf, buf.Length, lpST); }
				}
				msgSYST = (SYSTEMTIME)Marshal.PtrToStructure(lpST, msgSYST.GetType());
			}
			return msgSYST;
		}

		public string PutTextCB1GetTime(
			string src1,
			string src2,
			byte[] buff,
			PutTextCB1Handler cb) {
			SYSTEMTIME msgSYST = PutTextCB1GetSystemTime(src1, src2, buff, cb);
			// Formats the CB1 entry time as "HH:mm:ss.fff", the same way as PutTextGetTime.
			return string.Format("{0:00}:{1:00}:{2:00}.{3:000}",
				msgSYST.wHour,
				msgSYST.wMinute,
				msgSYST.wSecond,
				msgSYST.wMilliseconds
				);
		}
	}
}
