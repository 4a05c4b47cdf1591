/*
 * Base for INI-backed restore files whose subclasses implement loading and saving; SavePath points
 * at a per-user Documents subfolder and creates it on first access.
 */
using System;
using System.IO;

namespace ZalsaRen
{
	abstract class RestoreFileBase : IniFile
	{
		public string SavePath { 
			get 
			{
				string path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\YAESU\SCU-LAN10";
				if (!System.IO.Directory.Exists(path))
				{
					System.IO.Directory.CreateDirectory(path);
				}
				return path;
			} 
		}

		public const string EncPw = "ENC_PASSWORD_PLACEHOLDER";

		public abstract bool DoLoad();
		public abstract bool DoSave();
	}
}
