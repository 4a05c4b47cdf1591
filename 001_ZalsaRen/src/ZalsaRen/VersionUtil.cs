/*
 * Supplies the program's display title from the running assembly's AssemblyTitle attribute,
 * falling back to the assembly's simple name when the attribute is missing or its title is empty.
 */
using System.Reflection;

namespace ZalsaRen
{
    /* 実行ファイルのバージョン情報 */
    static class VersionUtil
    {
        public static string AssemblyTitle
        {
            get
            {
                Assembly asm = Assembly.GetExecutingAssembly();
                var title = (AssemblyTitleAttribute)System.Attribute.GetCustomAttribute(asm, typeof(AssemblyTitleAttribute));
                if (title != null && title.Title != "")
                {
                    return title.Title;
                }
                return asm.GetName().Name;
            }
        }
    }
}
