/*
 * Starts the application by passing the command-line arguments to PublicEntry.MainProc. It also
 * offers a last-chance error handler that writes an exception report to a log file and then ends
 * the process with exit code 1. The report holds a readable header plus a full dump that is passed
 * through FileEncryptor.GetCompEncrypt and stored as Base64.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Runtime.ExceptionServices;

namespace ZalsaRen
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            PublicEntry.MainProc(args);
        }
        //--------------------------------------------------------------------
        [HandleProcessCorruptedStateExceptions]
        public static void LogAndExit(Exception ex)
        {
            // The finally block ends the process with exit code 1 whether or not the report was
            // written, so a failure while building or saving it never returns control to the
            // caller.
            try
            {
                DateTime dtnow = DateTime.Now;

                string logstr = dtnow.ToString("yyyy/MM/dd HH:mm:ss.fff");

                // リポート文字列領域を確保する
                StringBuilder report = new StringBuilder();

                // リポートのヘッダーを書き込む
                string version = string.Format(@"{0}.{1}.{2}",
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major,
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor,
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build);
                report.AppendLine(logstr);
                report.AppendFormat(@"{0} {1}", VersionUtil.AssemblyTitle, version);
                report.AppendLine();
                report.AppendLine(Environment.OSVersion.VersionString);

                // 簡易ダンプをリポートに書き込む
                report.AppendLine(ex.Source);
                report.AppendLine(ex.GetType().ToString());
                report.AppendLine(ex.Message);

                // フルダンプをリポートに書き込む
                StringBuilder dump = new StringBuilder();
                // The full dump starts with a copy of the readable header and adds ex.ToString(),
                // which also carries the stack trace and inner exceptions; only this copy is
                // transformed, and the header stays plain text.
                dump.Append(report);
                dump.AppendLine(ex.ToString());
                byte[] buf = Encoding.UTF8.GetBytes(dump.ToString());
                buf = FileEncryptor.GetCompEncrypt(buf, "fulldump");
                report.AppendLine("[Dump]");
                report.Append("Report1=");
                report.AppendLine(Convert.ToBase64String(buf));
                report.AppendLine("[EOF]");

                // リポート出力フォルダ
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\YAESU\SCU-LAN10\Log";
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                // The name has one-second resolution, and File.WriteAllText overwrites, so a
                // second report within the same second replaces the first.
                string logfilename = @"Error_" + dtnow.ToString("yyyyMMdd_HHmmss") + @".log";
                string logfullpath = folder + @"\" + logfilename;
                File.WriteAllText(logfullpath, report.ToString());
            }
            finally
            {
                Environment.Exit(1);
            }
        }
    }
}
