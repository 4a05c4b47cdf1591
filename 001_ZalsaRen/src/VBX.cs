using System;
using System.IO;
using System.Windows.Forms;

/* VB 風の文字列関数とアプリケーションのパス */
public static class VBX
{
	public static class App
	{
		/* 実行ファイルのあるフォルダ */
		public static string Path { get { return System.IO.Path.GetDirectoryName(Application.ExecutablePath); } }

		/* 設定・ログを置くフォルダ (なければ作る) */
		public static string DocPath
		{
			get
			{
				// CreateDirectory does nothing when the folder already exists, so DocPath can be
				// read repeatedly.
				string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\YAESU\SCU-LAN10";
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public static string Left(string str, int len)
	{
		return str.Substring(0, Math.Min(len, str.Length));
	}

	public static string Right(string str, int len)
	{
		return str.Substring(Math.Max(0, str.Length - len));
	}

	/* start は 1 から */
	public static string Mid(string str, int start)
	{
		return Mid(str, start, str.Length);
	}

	/// <summary>
	/// start is 1-based and len is clamped to the end. Mid("abcd", 2, 2) is "bc" and Mid("abcd", 5,
	/// 1) is "", while a start of 0 or less throws.
	/// </summary>
	public static string Mid(string str, int start, int len)
	{
		if (start > str.Length) return "";
		return str.Substring(start - 1, Math.Min(len, str.Length - start + 1));
	}
}
