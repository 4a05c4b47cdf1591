/*
 * Collects log lines in memory, with a timestamp for each, so that a network error report can show
 * them later. The text list and the time list are appended together under one lock, so a line and
 * its time always share the same index. The level and status variants only prefix the text before
 * calling WriteLine.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ZalsaRen
{
	enum YLOG_STATUS
	{
		OK,
		INFO,
		WARN,
		ERROR,
	}

	// ログイン経過のログ (NETWORK ERROR の報告に使う)
	class YLogClass
	{
		/// <summary>
		/// _times[n] belongs to _lines[n], and because both lists grow only inside the same lock,
		/// their counts stay equal.
		/// </summary>
		private readonly List<DateTime> _times = new List<DateTime>();
		private readonly List<string> _lines = new List<string>();

		public void WriteLine(string format, params object[] args)
		{
			lock (_lines)
			{
				_times.Add(DateTime.Now);
				// When there are no arguments the format is stored verbatim, so text containing
				// braces does not make string.Format throw.
				_lines.Add((args.Length == 0) ? format : string.Format(format, args));
			}
		}

		public void WriteLineLev(int lev, string format, params object[] args)
		{
			// Each level indents by two spaces, so level 2 produces four leading spaces.
			WriteLine(new string(' ', lev * 2) + format, args);
		}

		public void WriteLineLevStat(int lev, YLOG_STATUS stat, string format, params object[] args)
		{
			WriteLineLev(lev, "[" + stat + "] " + format, args);
		}

		public string GetLines()
		{
			var sb = new StringBuilder();
			lock (_lines)
			{
				foreach (var s in _lines)
				{
					sb.Append(s).Append("\r\n");
				}
			}
			return sb.ToString();
		}

		public string GetTimeLines()
		{
			var sb = new StringBuilder();
			lock (_lines)
			{
				for (int n = 0; n < _lines.Count; n++)
				{
					sb.Append(_times[n].ToString("HH:mm:ss.fff ")).Append(_lines[n]).Append("\r\n");
				}
			}
			return sb.ToString();
		}

		public void ConsolePut()
		{
			Console.Write(GetTimeLines());
		}
	}
}
