/*
 * Reads and writes an INI-format support file that is encrypted with a fixed key. DoSave builds
 * the INI text, encrypts it with FileEncryptor.GetCompEncrypt and writes it out. DoLoad decrypts
 * the file through LoadFile and accepts it only when key=valid is present, and only then does it
 * read the log and opt values.
 */
using System;
using System.IO;
using System.Text;

namespace ZalsaRen
{
	/* リモートサポートキーファイル (SupportForm で作成、暗号化された INI) */
	class SupportKeyFile : IniFile
	{
		/// <summary>
		/// Load and save use the same constant, so changing it makes existing files unreadable.
		/// </summary>
		private const string PASSWORD = "RemoteSupportKey";

		public string FullName = VBX.App.DocPath + @"\RemoteSupport.key";
		public bool Valid = false;
		public bool LogEnable = false;
		public string[] OptParams = new string[0];

		public bool DoLoad()
		{
			// 正しいキーで暗号化されたファイルだけが有効
			this.Valid = base.LoadFile(this.FullName, PASSWORD) && (base.GetPrivateProfileString("support", "key", "") == "valid");
			if (this.Valid)
			{
				// Any non-zero log value enables logging.
				this.LogEnable = (base.GetPrivateProfileInt("support", "log", 0) != 0);
				this.OptParams = base.GetPrivateProfileString("support", "opt", "").Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			}
			return (this.Valid);
		}

		public void DoSave()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("[support]");
			sb.AppendLine("key=valid");
			sb.AppendLine("log=" + (this.LogEnable ? 1 : 0));
			sb.AppendLine("opt=" + string.Join(",", this.OptParams));
			// The text is encoded with Encoding.Default before encryption.
			byte[] buf = FileEncryptor.GetCompEncrypt(Encoding.Default.GetBytes(sb.ToString()), PASSWORD);
			File.WriteAllBytes(this.FullName, buf);
		}
	}
}
