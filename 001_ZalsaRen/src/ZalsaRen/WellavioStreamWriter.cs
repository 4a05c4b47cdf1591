/*
 * Redirects Console output either into a KameLog or into a timestamped plain file under the user's
 * Documents YAESU\SCU-LAN10\Log folder. SetRedirect picks the target. By default it builds a
 * writer, opens the log through Start, then installs the writer with Console.SetOut. Each
 * WriteLine overload turns its argument into a string and passes it through InnerWriteLine to the
 * log. The single writer is held in a static field so SetRedirectClose can restore standard output
 * first and then dispose that log. Call SetRedirect before output should be captured and
 * SetRedirectClose at shutdown.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace ZalsaRen
{
    class WellavioStreamWriter : TextWriter
    {
        /// <summary>
        /// Kept statically so SetRedirectClose can reach the writer installed by SetRedirect and
        /// stop its log.
        /// </summary>
        static WellavioStreamWriter _kswriter;

        KameLog _WellavioLog;
        private Encoding _Encoding;

        public WellavioStreamWriter()
        {
            // Only reported through the Encoding override; the text itself reaches KameLog as
            // strings.
            _Encoding = Encoding.GetEncoding("shift_jis"); 
        }

        public static void SetRedirect(bool wellavio = true)
        {
            TextReader sr = Console.In;
            // Redirection happens only when Console.In is a StreamReader; otherwise console output
            // is left unchanged in both modes.
            if (!(sr is System.IO.StreamReader))
            {
                return;
            }

            if (wellavio)
            {
                // 移管
                _kswriter = new WellavioStreamWriter();
                // Start runs before SetOut so the log exists before the first WriteLine reaches
                // InnerWriteLine.
                _kswriter.Start();
                Console.SetOut(_kswriter);

                return;
            }

            /*
             * Console.WriteLine() の出力をリダイレクトする
             * **/
            System.DateTime dt = System.DateTime.Now;
            string writepath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\YAESU\SCU-LAN10" + @"\Log";
            if (!System.IO.Directory.Exists(writepath))
            {
                System.IO.Directory.CreateDirectory(writepath);
            }

            // A timestamp to the second, formatted yyyyMMdd_HHmmss, gives each run its own file;
            // two redirects within the same second would open the same path.
            string logname = "Console_" + dt.ToString("yyyyMMdd_HHmmss") + ".log";
            string path = writepath + "\\" + logname;
            StreamWriter sw = new StreamWriter(path);

            // Flushes after every write, so output reaches disk without an explicit Flush or
            // Close.
            sw.AutoFlush = true;
            Console.SetOut(sw);
        }

        public static void SetRedirectClose()
        {
            // Standard output is reinstalled before the log is disposed, so later Console writes
            // go to the real stdout instead of the closed log.
            StreamWriter stdout = new StreamWriter(Console.OpenStandardOutput());
            stdout.AutoFlush = true;
            Console.SetOut(stdout);
            if (_kswriter != null)
            {
                _kswriter.StopAndClose();
            }
        }

        void Start()
        {
            string writepath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\YAESU\SCU-LAN10";

            // ログファイル出力
            _WellavioLog = new KameLog();
            _WellavioLog.LogCreateMB(writepath + "\\Log", "Console_", 10, 100000, 100, false);

            string version = string.Format("{0}.{1}.{2}", Assembly.GetExecutingAssembly().GetName().Version.Major, Assembly.GetExecutingAssembly().GetName().Version.Minor, Assembly.GetExecutingAssembly().GetName().Version.Build);
            _WellavioLog.PutText("{0} {1}", VersionUtil.AssemblyTitle, version);
            _WellavioLog.PutText(Environment.OSVersion.VersionString);
        }

        /// <summary>
        /// The null check and reset make a second call do nothing.
        /// </summary>
        void StopAndClose()
        {
            if (_WellavioLog != null)
            {
                _WellavioLog.Dispose();
                _WellavioLog = null;
            }
        }
        /// <summary>
        /// Every WriteLine overload below funnels here, and each call becomes one PutText entry.
        /// </summary>
        void InnerWriteLine(string text)
        {
            _WellavioLog.PutText(text);
        }

        #region オーバーライド
        /// <summary>
        /// Disposes the log and clears the reference, as StopAndClose does.
        /// </summary>
        public override void Close()
        {
            _WellavioLog.Dispose();
            _WellavioLog = null;
        }
        public override Encoding Encoding
        {
            get { return _Encoding; }
        }
        public override void WriteLine()
        {
            InnerWriteLine("");
        }
        public override void WriteLine(bool value)
        {
            InnerWriteLine(value.ToString());
        }
        public override void WriteLine(char value)
        {
            InnerWriteLine(value.ToString());
        }
        public override void WriteLine(char[] buffer)
        {
            InnerWriteLine(new string(buffer));
        }
        public override void WriteLine(char[] buffer, int index, int count)
        {
            InnerWriteLine(new string(buffer, index, count));
        }
        public override void WriteLine(decimal value)
        {
            InnerWriteLine(value.ToString());
        }
        public override void WriteLine(double value)
        {
            InnerWriteLine(value.ToString());
        }
        public override void WriteLine(float value)
        {
            InnerWriteLine(value.ToString());
        }
        public override void WriteLine(int value)
        {
            InnerWriteLine(value.ToString());
        }
        public override void WriteLine(long value)
        {
            InnerWriteLine(value.ToString());
        }
        /// <summary>
        /// A null object is logged as an empty line rather than throwing.
        /// </summary>
        public override void WriteLine(object value)
        {
            InnerWriteLine(value == null ? "" : value.ToString());
        }
        public override void WriteLine(string format, object arg0)
        {
            InnerWriteLine(string.Format(format, arg0));
        }
        public override void WriteLine(string format, object arg0, object arg1)
        {
            InnerWriteLine(string.Format(format, arg0, arg1));
        }
        public override void WriteLine(string format, object arg0, object arg1, object arg2)
        {
            InnerWriteLine(string.Format(format, arg0, arg1, arg2));
        }
        /// <summary>
        /// Formatting is done here, so the log always receives finished text.
        /// </summary>
        public override void WriteLine(string format, params object[] arg)
        {
            InnerWriteLine(string.Format(format, arg));
        }
        public override void WriteLine(string value)
        {
            InnerWriteLine(value);
        }
        public override void WriteLine(uint value)
        {
            InnerWriteLine(value.ToString());
        }
        public override void WriteLine(ulong value)
        {
            InnerWriteLine(value.ToString());
        }
        #endregion

    }
}
