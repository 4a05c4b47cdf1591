/*
 * Loads images either from the img_res folder under VBX.App.Path or from resources embedded in
 * this assembly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Drawing;

namespace ZalsaRen
{
    class ResourceData
    {
        public static Image Load(string relative_path)
        {
            // The file is read fully into memory, so the file on disk is not held open.
            // relative_path must start with a backslash, as every caller's path does.
            var image = Image.FromStream(new MemoryStream(File.ReadAllBytes(VBX.App.Path + @"\img_res" + relative_path)));
            return image;
        }

        public static Image EmbedLoad(string relative_path)
        {
            var assm = System.Reflection.Assembly.GetExecutingAssembly();

            var base_space = typeof(ResourceData).Namespace;

            // For example, "\a\b.png" becomes "ZalsaRen.Embed.a.b.png".
            var embed_path = base_space + @".Embed" + relative_path.Replace('\\', '.');

            var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(embed_path);

            return new Bitmap(stream);
        }
    }
}
