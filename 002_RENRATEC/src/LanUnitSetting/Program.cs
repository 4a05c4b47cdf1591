/*
 * Starts the application. It creates the log file before showing the connect form and writes a
 * closing log line once the form exits. Any exception that escapes, from the UI thread or
 * elsewhere, ends the process with exit code 1.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace LanUnitSetting
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // With ThrowException, UI-thread exceptions are not routed to a ThreadException
            // handler. They propagate to the catch below or to the AppDomain handler.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            AppDomain.CurrentDomain.UnhandledException += (so, e) =>
            {
                LogAndExit((Exception)e.ExceptionObject);
            };

            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                App.theWellavioLog = new WellavioLog();
                App.theWellavioLog.LogCreateMB(VBX.App.DocPath, "LanUnitSetting_", 10, 65535, 10240, true);
                // Run blocks until the connect form closes. Only then is the end line written and
                // the log disposed.
                Application.Run(new frmConnect());
                App.theWellavioLog.PutText("App End");
                App.theWellavioLog.Dispose();
            }
            catch (Exception ex)
            {
                LogAndExit(ex);
            }
        }

        [HandleProcessCorruptedStateExceptions]
        public static void LogAndExit(Exception ex)
        {
            Environment.Exit(1);
        }
    }
}
