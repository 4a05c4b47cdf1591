/*
 * Wraps the native KameLog library. It opens a log handle with file size, line and total size
 * limits, then writes text lines to it: plain, formatted with arguments, with a captured
 * timestamp, or with a byte buffer passed to a callback. It can also swap the handle for a new one
 * or close it. Every read or change of the shared Handle and settings goes through the nested
 * KameSemaphore. Write and query methods enter as guests and may run at the same time, while
 * LogCreateMB, LogSplit, Dispose and SemaphoreTest take the exclusive admin lock. Until
 * LogCreateMB runs, every native call receives IntPtr.Zero.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;


/// <summary>
/// Dispose closes the current handle, while a handle replaced by LogSplit is closed on its own
/// thread.
/// </summary>
public class KameLog : IDisposable
{
    /// <summary>
    /// These imports declare no CharSet, so their string parameters are marshalled as ANSI, which
    /// matches the PtrToStringAnsi read in GetPath.
    /// </summary>
    [DllImport("KameLog.dll")]
    static extern IntPtr KameLogCreate(string pszPath, string pszFilePrefix, int FileSize, int MaxLine, int TotalSize);

    /// <summary>
    /// Takes its sizes in megabytes, and both LogCreateMB and LogSplit open their handles through
    /// this entry point.
    /// </summary>
    [DllImport("KameLog.dll")]
    static extern IntPtr KameLogCreateMB(string pszPath, string pszFilePrefix, int FileSize, int MaxLine, int TotalSize);
    [DllImport("KameLog.dll")]
    static extern IntPtr KameLogGetPath(IntPtr hLog);

    [DllImport("KameLog.dll")]
    static extern void KameLogText(IntPtr hLog, string pszText);

    /// <summary>
    /// Sequential layout of eight 16-bit fields in the Win32 SYSTEMTIME order, so Marshal.SizeOf
    /// gives 16 bytes and PtrToStructure can read the block passed to KameLogTextST.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME
    {
        public Int16 wYear;
        public Int16 wMonth;
        public Int16 wDayOfWeek;
        public Int16 wDay;
        public Int16 wHour;
        public Int16 wMinute;
        public Int16 wSecond;
        public Int16 wMilliseconds;
    }
    /// <summary>
    /// lpSystemTime must point to writable unmanaged memory of SYSTEMTIME size, which
    /// PutTextGetSystemTime allocates.
    /// </summary>
    [DllImport("KameLog.dll")]
    static extern void KameLogTextST(IntPtr hLog, string pszText, IntPtr lpSystemTime);

    [DllImport("KameLog.dll")]
    static extern void KameLogTerminate(IntPtr hLog);

    [DllImport("KameLog.dll")]
    static extern void KameLogExplorer(IntPtr hLog);

    // コールバック実装例
    public delegate string PutTextCB1Handler(string src1, string src2, IntPtr buff, int len);

    // CreateMB()互換
    public void LogCreateMB(string pszPath, string pszFilePrefix, int FileSizeMB, int MaxLine, int TotalSizeMB, bool putDetail)
    {
        // The admin lock waits until no guest is inside, so no write runs while the settings and
        // handle are replaced.
        using (kameSema.AdminLock())
        {
            m_FilePrefix = pszFilePrefix;
            m_FileSizeMB = FileSizeMB;
            m_MaxLine = MaxLine;
            m_TotalSizeMB = TotalSizeMB;
            m_PutDetail = putDetail;

            // Create 済みハンドルを渡すと無視される
            Handle = KameLogCreateMB(pszPath, m_FilePrefix, m_FileSizeMB, m_MaxLine, m_TotalSizeMB);
        }
    }

    /// <summary>
    /// Read by the buffer logging methods, which send an empty buffer instead of the caller's bytes
    /// when this is false.
    /// </summary>
    bool m_PutDetail = true;
    // detail 表示のオン/オフ
    public bool PutDetailMode
    {
        get
        {
            // Guest access is enough for one bool and only waits while an admin holds the lock.
            using (kameSema.VisitGuest()) { return m_PutDetail; }
        }
        set
        {
            using (kameSema.VisitGuest())
            {
                m_PutDetail = value;
            }
        }
    }

    /// <summary>
    /// Shared by every method, replaced only under the admin lock, and IntPtr.Zero until a handle
    /// is created.
    /// </summary>
    IntPtr Handle = IntPtr.Zero;
    string m_FilePrefix = "";
    int m_FileSizeMB = 1;
    int m_MaxLine = 65535;
    int m_TotalSizeMB = 10;

    // Dispose実装
    public void Dispose()
    {
        IntPtr terminateHandle = IntPtr.Zero;

        using (kameSema.AdminLock())
        {
            // 閉じるのみ
            terminateHandle = Handle;
            // From here on, guests pass IntPtr.Zero rather than the handle being terminated.
            Handle = IntPtr.Zero;
        }
        // Runs outside the lock, so waiting guests are let in without waiting for the native
        // close.
        KameLogTerminate(terminateHandle);
    }

    /// <summary>
    /// The swap happens under the admin lock, so each write goes wholly to either the old handle or
    /// the new one.
    /// </summary>
    public void LogSplit(string pszPath, string pszFilePrefix, int FileSizeMB, int MaxLine, int TotalSizeMB, bool putDetail)
    {
        IntPtr oldHandle;
        using (kameSema.AdminLock())
        {
            // 開きなおす前にログ残し
            KameLogText(Handle, "Log Force Splitted!");

            // Kept so the old log can be closed after the new handle is already in place.
            oldHandle = Handle;

            m_FilePrefix = pszFilePrefix;
            m_FileSizeMB = FileSizeMB;
            m_MaxLine = MaxLine;
            m_TotalSizeMB = TotalSizeMB;
            m_PutDetail = putDetail;

            // Create 済みハンドルを渡すと無視される
            Handle = KameLogCreateMB(pszPath, m_FilePrefix, m_FileSizeMB, m_MaxLine, m_TotalSizeMB);
        }

        // 独立スレッド
        Thread thread1 = new Thread
        (
            new ThreadStart(() =>
            {
                // oldHandle is captured by the lambda, and the caller returns without waiting for
                // this close.
                KameLogTerminate(oldHandle);
            })
        );
        thread1.Name = "KameLog.LogSplit.TerminateThread";
        thread1.Priority = ThreadPriority.BelowNormal;
        // Started after the admin lock is released, so the new handle is usable while the old one
        // is closing.
        thread1.Start();
    }

    // セマフォの動作確認用
    public void SemaphoreTest(string text, int blocktime)
    {
        // Holds the admin lock for blocktime milliseconds, so every guest call made in that time
        // waits.
        using (kameSema.AdminLock())
        {
            KameLogText(Handle, text);
            Thread.Sleep(blocktime);
        }
    }

    public string GetPath()
    {
        IntPtr retIntPtr;

        using (kameSema.VisitGuest())
        {
            retIntPtr = KameLogGetPath(Handle);
        }
        // The native string is read as ANSI after the guest lock has been released.
        return Marshal.PtrToStringAnsi(retIntPtr);
    }

    public void GoExplorer()
    {
        using (kameSema.VisitGuest())
        {
            KameLogExplorer(Handle);
        }
    }

    // ログ出力
    public void PutText(string text, params object[] args)
    {
        using (kameSema.VisitGuest())
        {
            // With no arguments the text is passed as is, so a literal such as "{x}" is logged
            // unchanged instead of being treated as a format item.
            if (args.Length == 0)
            {
                KameLogText(Handle, text);
            }
            else
            {
                KameLogText(Handle, string.Format(text, args));
            }
        }
    }

    // Get System TIme
    public SYSTEMTIME PutTextGetSystemTime(string text, params object[] args)
    {
        SYSTEMTIME systemTime = new SYSTEMTIME();
        // Unmanaged block of Marshal.SizeOf(SYSTEMTIME), 16 bytes, whose release is tied to the
        // EnterLeaveAction of the using block below.
        IntPtr lpST = Marshal.AllocCoTaskMem(Marshal.SizeOf(systemTime));
        using (new EnterLeaveAction(() => Marshal.FreeCoTaskMem(lpST)))
        {
            using (kameSema.VisitGuest())
            {
                if (args.Length == 0)
                {
                    KameLogTextST(Handle, text, lpST);
                }
                else
                {
                    KameLogTextST(Handle, string.Format(text, args), lpST);
                }
            }
            // Read after the guest lock is released but while the block is still allocated,
            // because the outer using has not ended yet.
            systemTime = (SYSTEMTIME)Marshal.PtrToStructure(lpST, systemTime.GetType());
        }
        return systemTime;
    }

    // Get YY/MM/DD HH:MM::SS
    public string PutTextGetDT(string text, params object[] args)
    {
        SYSTEMTIME systemTime = PutTextGetSystemTime(text, args);
        // Fixed widths: a four-digit year and two digits each for month, day, hour, minute and
        // second, with no milliseconds.
        return string.Format("{0:0000}/{1:00}/{2:00} {3:00}:{4:00}:{5:00}", systemTime.wYear, systemTime.wMonth, systemTime.wDay, systemTime.wHour, systemTime.wMinute, systemTime.wSecond);
    }
    // Get YY/MM/DD HH:MM::SS.mmm
    public string PutTextGetDTM(string text, params object[] args)
    {
        SYSTEMTIME systemTime = PutTextGetSystemTime(text, args);
        return string.Format("{0:0000}/{1:00}/{2:00} {3:00}:{4:00}:{5:00}.{6:000}", systemTime.wYear, systemTime.wMonth, systemTime.wDay, systemTime.wHour, systemTime.wMinute, systemTime.wSecond, systemTime.wMilliseconds);
    }
    // Get HH:MM::SS.mmm
    public string PutTextGetTime(string text, params object[] args)
    {
        SYSTEMTIME systemTime = PutTextGetSystemTime(text, args);
        // Zero-padded, so hour 9, minute 5, second 7 and millisecond 42 give "09:05:07.042".
        return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", systemTime.wHour, systemTime.wMinute, systemTime.wSecond, systemTime.wMilliseconds);
    }

    // 関数名取得
    public static void FN(string text)
    {
        // Frame 1 is the method that called FN, not FN itself.
        StackFrame sf = new StackFrame(1);
        System.Reflection.MethodBase method = sf.GetMethod();
        string classname = sf.GetMethod().ReflectedType.FullName;
    }
    public static void FN(object obj)
    {
        string name = "";
        // Matches on the runtime type's simple name, so only these three control types set name
        // and any other object leaves it empty.
        switch (obj.GetType().Name)
        {
            case "Button":
                name = ((System.Windows.Forms.Button)obj).Text;
                break;
            case "ToolStripButton":
                name = ((System.Windows.Forms.ToolStripButton)obj).Text;
                break;
            case "ToolStripMenuItem":
                name = ((System.Windows.Forms.ToolStripMenuItem)obj).Text;
                break;
        }

        StackFrame sf = new StackFrame(1);
        System.Reflection.MethodBase method = sf.GetMethod();
        string classname = sf.GetMethod().ReflectedType.FullName;
    }

    public static void FN()
    {
        StackFrame sf = new StackFrame(1);
        System.Reflection.MethodBase method = sf.GetMethod();
        string classname = sf.GetMethod().ReflectedType.FullName;
    }

// 現在は FN() で統一する
    public static string FNS()
    {
        StackFrame sf = new StackFrame(1);
        System.Reflection.MethodBase method = sf.GetMethod();
        string classname = sf.GetMethod().ReflectedType.FullName;

        // MethodBase's text is its signature, giving for example "[ MyApp.MainForm.Void Start() -
        // Thread:5 ]".
        return "[ " + classname + "." + method + " - Thread:" + global::System.Threading.Thread.CurrentThread.ManagedThreadId.ToString() + " ]";
    }

    public static void CALLSTACK()
    {
        StackTrace st = new StackTrace();
        int n = st.FrameCount;
        // Starts at 1 to skip CALLSTACK's own frame and walks out to the outermost caller.
        for ( int i = 1; i < n; i++ )
        {
            StackFrame sf = new StackFrame(i);
            System.Reflection.MethodBase method = sf.GetMethod();
            string classname = sf.GetMethod().ReflectedType.FullName;
        }
    }

    // 転送バッファ対応版 buff は記録範囲外だったら切り捨てられる
    public void PutTextCB1(string src1, string src2, byte[] buff, PutTextCB1Handler cb)
    {
        using (kameSema.VisitGuest())
        {
            // An empty array rather than null, so the native call gets a valid buffer with length
            // 0 when detail is off or no buffer was given.
            byte[] putBuff = (!m_PutDetail || buff == null) ? new byte[0] : buff;

            // cb is marshalled as a function pointer that is only kept alive for the duration of
            // this call.
            KameLogTextCB1(Handle, cb, src1, src2, putBuff, putBuff.Length);
        }
    }

    [DllImport("KameLog.dll")]
    static extern void KameLogTextCB1(IntPtr hLog, PutTextCB1Handler cb, string src1, string src2, byte[] buff, int len);

    [DllImport("KameLog.dll")]
    static extern void KameLogTextCB1ST(IntPtr hLog, PutTextCB1Handler cb, string src1, string src2, byte[] buff, int len, IntPtr lpSystemTime);

    // Get System TIme
    public SYSTEMTIME PutTextCB1GetSystemTime(string src1, string src2, byte[] buff, PutTextCB1Handler cb)
    {
        SYSTEMTIME systemTime = new SYSTEMTIME();
        IntPtr lpST = Marshal.AllocCoTaskMem(Marshal.SizeOf(systemTime));
        using (new EnterLeaveAction(() => Marshal.FreeCoTaskMem(lpST)))
        {
            using (kameSema.VisitGuest())
            {
                byte[] putBuff = (!m_PutDetail || buff == null) ? new byte[0] : buff;
                KameLogTextCB1ST(Handle, cb, src1, src2, putBuff, putBuff.Length, lpST);
            }
            // Copied out after the guest lock is released and before the block is freed.
            systemTime = (SYSTEMTIME)Marshal.PtrToStructure(lpST, systemTime.GetType());
        }
        return systemTime;
    }

    // Get HH:MM:SS.mmm
    public string PutTextCB1GetTime(string src1, string src2, byte[] buff, PutTextCB1Handler cb)
    {
        SYSTEMTIME systemTime = PutTextCB1GetSystemTime(src1, src2, buff, cb);
        // Same format as PutTextGetTime, with the timestamp taken by the callback variant.
        return string.Format("{0:00}:{1:00}:{2:00}.{3:000}", systemTime.wHour, systemTime.wMinute, systemTime.wSecond, systemTime.wMilliseconds);
    }

    // セマフォで時分割アクセスを制御
    KameSemaphore kameSema = new KameSemaphore();
    /// <summary>
    /// Guests share access and only change a counter. An admin first blocks new guests and then
    /// waits for the active ones to leave, so a steady stream of guests cannot hold it off.
    /// </summary>
    public class KameSemaphore
    {
        /// <summary>
        /// Guards both fields below, and every read and write of them happens inside a lock on this
        /// object.
        /// </summary>
        private object ロックの解除はお早めに = new object();
        /// <summary>
        /// True while no admin holds or is waiting for the lock, and new guests may enter only
        /// then.
        /// </summary>
        private bool m_adminEnable = true;
        /// <summary>
        /// Number of guests inside, and an admin proceeds only when it reaches 0.
        /// </summary>
        private int m_guestCount = 0;
        public EnterLeaveAction AdminLock()
        {
            bool isBreak = false;

            // Retries every 10 ms while another admin owns the flag.
            for ( ; ; )
            {
                lock( ロックの解除はお早めに)
                {
                    // 管理者ロック獲得の機会
                    if ( m_adminEnable )
                    {
                        // 新規アクセスを禁ず
                        m_adminEnable = false;
                        
                        // 現在アクセス中のゲストがいなくなったらロック終了
                        if ( m_guestCount == 0 )
                        {
                            isBreak = true;
                        }
                        // Leaves the retry loop once this caller owns the flag, whether or not
                        // guests remain.
                        break;
                    }
                }
                // ビジーなのでしばらく様子をみる
                Thread.Sleep(10);
            }
            // Polls every 10 ms until the guests that entered before the flag was cleared have
            // left, since no new ones can enter now.
            while (!isBreak)
            {
                Thread.Sleep(10);
                lock (ロックの解除はお早めに)
                {
                    if (m_guestCount == 0)
                    {
                        isBreak = true;
                        break;
                    }
                }
            }
            // 終了時に解除する局所変数付きアクションで返す
            return new EnterLeaveAction( () => { lock (ロックの解除はお早めに) m_adminEnable = true; } );
        }

        public EnterLeaveAction VisitGuest()
        {
            // Spins without sleeping while an admin holds the lock, taking the monitor on each
            // turn.
            for (; ; )
            {
                lock( ロックの解除はお早めに)
                {
                    if (m_adminEnable)
                    {
                        // ゲストカウントアップ
                        m_guestCount++;
                        break;
                    }
                }
            }

            // 終了時に解除する局所変数付きアクションで返す
            return new EnterLeaveAction(() => { lock (ロックの解除はお早めに) m_guestCount--; });
        }
    }
}
