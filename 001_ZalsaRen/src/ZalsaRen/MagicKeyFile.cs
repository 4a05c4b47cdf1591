/*
 * Loads an INI file and marks it valid only when its "auth" section's "yama" key equals "kawa".
 */
namespace ZalsaRen
{
	class MagicKeyFile : IniFile
	{	
		public string FullName;
		public bool Valid = false;

		public bool DoLoad(string file)
		{
			this.FullName = file;
			base.LoadFile(file, null);
			this.Valid = (base.GetPrivateProfileString("auth", "yama", "") == "kawa");
			return (this.Valid);
		}
	}
}
