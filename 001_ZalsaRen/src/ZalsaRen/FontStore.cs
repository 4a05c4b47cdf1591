/*
 * Loads a set of TrueType fonts embedded as resources in this assembly and turns them into
 * ready-made Font objects for drawing. Each font's bytes go both to GDI through
 * AddFontMemResourceEx and to a PrivateFontCollection. Init creates the shared instance in Table
 * and runs MyFontLoad, so callers must call Init before reading Table. MyFontLoad then puts every
 * loaded family into fontList at 36 points and fills the named fields by family name through
 * FindMyFont. FromIndex and NameList let other code pick a font by position or list the family
 * names.
 */
namespace ZalsaRen
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Text;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;

    internal class FontStore
    {
        /// <summary>
        /// Shared instance set by Init; it stays null until Init runs.
        /// </summary>
        public static FontStore Table;
        /// <summary>
        /// Created in MyFontLoad, so AddFont and EmbedAddFont can only be called after MyFontLoad
        /// has started.
        /// </summary>
        private PrivateFontCollection my_pfc;
        /// <summary>
        /// Named fonts filled by MyFontLoad. Sizes are in points (the Font constructor's default
        /// unit): 20 for the 015/016 faces, 10 for the 045 to 067 faces, 36 for the rest.
        /// </summary>
        public Font font015Text;
        public Font font016Text;
        public Font font025Text;
        public Font font03Text;
        public Font font03SubText;
        public Font font045Text;
        public Font font045SubText;
        public Font font055Text;
        public Font font055SubText;
        public Font font065_YM_TEXT;
        public Font font065_YS_TEXT;
        public Font font066_YM_TEXT;
        public Font font066p1_YS_TEXT;
        public Font font066Bp1_YS_TEXT;
        public Font font067Bp2_YM_TEXT;
        public Font font067Bp2_YS_TEXT;
        public Font font11;
        public Font font12;
        public Font font13;
        public Font font14;
        public Font font15;
        public Font font16;
        public Font fontFreq;
        public Font fontMemTagItalic;
        public Font fontMemTagItalic_Sla0;
        public Font fontSubFreq;
        public Font fontSubMemTagItalic_Sla0;
        [DllImport("gdi32.dll", ExactSpelling=true)]
        private static extern IntPtr AddFontMemResourceEx(byte[] pbFont, int cbFont, IntPtr pdv, ref uint pcFonts);
        [DllImport("gdi32.dll", ExactSpelling=true)]
        internal static extern bool RemoveFontMemResourceEx(IntPtr fh);

        public static void Init()
        {
            // Construction and loading are separate steps; Table is assigned before loading, so it
            // already refers to this instance while MyFontLoad runs.
            Table = new FontStore();
            Table.MyFontLoad();
        }
        public FontStore()
        {
        }
        public void MyFontLoad()
        {
            this.my_pfc = new PrivateFontCollection();
            this.EmbedAddFont(@"\Font\015_YM_TEXT_V1_hf_200610.ttf");
            this.EmbedAddFont(@"\Font\016_YM_TEXT_V1_hf_200612.ttf");
            this.EmbedAddFont(@"\Font\025_YM_TEXT_V1_hf_200310pixel.ttf");
            this.EmbedAddFont(@"\Font\02_YM_TEXT_V1_190408.ttf");
            this.EmbedAddFont(@"\Font\03_YM_TEXT_V1_220906.ttf");
            this.EmbedAddFont(@"\Font\03SUB_YM_TEXT_200706.ttf");
            this.EmbedAddFont(@"\Font\045_YM_TEXT_V1_hf_190603.ttf");
            this.EmbedAddFont(@"\Font\045SUB_YM_TEXT_hf_200706.ttf");
            this.EmbedAddFont(@"\Font\055_YM_TEXT_hf_200817.ttf");
            this.EmbedAddFont(@"\Font\055SUB_YM_TEXT_hf_200817.ttf");
            this.EmbedAddFont(@"\Font\065_YS_TEXT_11x13+a1d4_Sla0_191001.ttf");
            this.EmbedAddFont(@"\Font\065_YM_TEXT_11x13+a1d4_191001.ttf");
            this.EmbedAddFont(@"\Font\066_YM_TEXT_11x13+a1d4_Space1_191107.ttf");
            this.EmbedAddFont(@"\Font\066_YS_TEXT_11x13+a1d4_Sla0Space1_191107.ttf");
            this.EmbedAddFont(@"\Font\067_YM_TEXT_11x13+a1d4_Space2_191107.ttf");
            this.EmbedAddFont(@"\Font\067_YS_TEXT_11x13+a1d4_Sla0Space2_191107.ttf");
            this.EmbedAddFont(@"\Font\065B_YM_TEXT_11x13+a1d4_191128.ttf");
            this.EmbedAddFont(@"\Font\065B_YS_TEXT_11x13+a1d4_Sla0_191128.ttf");
            this.EmbedAddFont(@"\Font\066B_YM_TEXT_11x13+a1d4_Space1_191128.ttf");
            this.EmbedAddFont(@"\Font\066B_YS_TEXT_11x13+a1d4_Sla0Space1_191128.ttf");
            this.EmbedAddFont(@"\Font\067B_YM_TEXT_11x13+a1d4_Space2_191128.ttf");
            this.EmbedAddFont(@"\Font\067B_YS_TEXT_11x13+a1d4_Sla0Space2_191128.ttf");
            this.EmbedAddFont(@"\Font\0B_YM_BTN_190409pm.ttf");
            this.EmbedAddFont(@"\Font\11_YM_0610_V1_190416.ttf");
            this.EmbedAddFont(@"\Font\12_YM_0614_V1_190822.ttf");
            this.EmbedAddFont(@"\Font\13_YM_0916_V1_200205.ttf");
            this.EmbedAddFont(@"\Font\14_YM_1008_200713.ttf");
            this.EmbedAddFont(@"\Font\15_YM_0710_V1_190930.ttf");
            this.EmbedAddFont(@"\Font\15_YS_0710_V1_190930_slashed0.ttf");
            this.EmbedAddFont(@"\Font\16_YM_0912_V1_220909.ttf");
            this.EmbedAddFont(@"\Font\18_YM_1410_V1_190929.ttf");
            this.EmbedAddFont(@"\Font\KO101_Freq_Regular_T3_190805.ttf");
            this.EmbedAddFont(@"\Font\KO101_MEM-TAG_Ita_Sla0_V1_190709.ttf");
            this.EmbedAddFont(@"\Font\KO101N_MEM-TAG_Ita_Nor0_V1_191114.ttf");
            this.EmbedAddFont(@"\Font\KO101_Freq-24pxh_I_200422.ttf");
            this.EmbedAddFont(@"\Font\KO101_24pxh_MEM-TAG_Ita_Sla0_200901.ttf");
            // num is only a display counter. It matches each family's position in fontList, so the
            // printed number is the index FromIndex expects.
            int num = 0;
            foreach (FontFamily family in this.my_pfc.Families)
            {
                Console.WriteLine("[{0}] {1}", num, family.Name);
                this.fontList.Add(new Font(family, 36f));
                num++;
            }
            // The arguments are font family names, not file names. Each must match a family name
            // exactly, and an installed system family with the same name takes priority over the
            // embedded one.
            this.font015Text = new Font(this.FindMyFont("015_YM_TEXT"), 20f);
            this.font016Text = new Font(this.FindMyFont("016_YM_TEXT"), 20f);
            this.font025Text = new Font(this.FindMyFont("025_YM_TYEXT"), 36f);
            this.font03Text = new Font(this.FindMyFont("03_YM_TEXT"), 36f);
            this.font03SubText = new Font(this.FindMyFont("03SUB_YM_TEXT"), 36f);
            this.font045Text = new Font(this.FindMyFont("045_YM_TEXT"), 10f);
            this.font045SubText = new Font(this.FindMyFont("045SUB_YM_TEXT"), 10f);
            this.font055Text = new Font(this.FindMyFont("055_YM_TEXT"), 10f);
            this.font055SubText = new Font(this.FindMyFont("055SUB_YM_TEXT"), 10f);
            this.font065_YM_TEXT = new Font(this.FindMyFont("065_YM_TEXT"), 10f);
            this.font065_YS_TEXT = new Font(this.FindMyFont("065_YS_TEXT"), 10f);
            this.font066_YM_TEXT = new Font(this.FindMyFont("066_YM_TEXT"), 10f);
            this.font066p1_YS_TEXT = new Font(this.FindMyFont("066_YS_TEXT"), 10f);
            this.font066Bp1_YS_TEXT = new Font(this.FindMyFont("066B_YS_TEXT"), 10f);
            this.font067Bp2_YM_TEXT = new Font(this.FindMyFont("067B_YM_TEXT"), 10f);
            this.font067Bp2_YS_TEXT = new Font(this.FindMyFont("067B_YS_TEXT"), 10f);
            this.font11 = new Font(this.FindMyFont("11_YM_0610"), 36f);
            this.font12 = new Font(this.FindMyFont("12_YM_0614"), 36f);
            this.font13 = new Font(this.FindMyFont("13_YM_0916"), 36f);
            this.font14 = new Font(this.FindMyFont("14_YM_1008"), 36f);
            this.font15 = new Font(this.FindMyFont("15_YM_0710"), 36f);
            this.font16 = new Font(this.FindMyFont("16_YM_0912"), 36f);
            this.fontFreq = new Font(this.FindMyFont("KO101_Freq-Regu_I"), 36f);
            this.fontMemTagItalic = new Font(this.FindMyFont("KO101N_MEM-TAG_Ita_Nor0"), 36f);
            this.fontMemTagItalic_Sla0 = new Font(this.FindMyFont("KO101_MEM-TAG_Ita_Sla0"), 36f);
            this.fontSubFreq = new Font(this.FindMyFont("KO101_Freq-24pxh_I"), 36f);
            this.fontSubMemTagItalic_Sla0 = new Font(this.FindMyFont("KO101_24pxh_MEM-TAG_Ita_Sla0"), 36f);
        }

        /// <summary>
        /// Loads a font from a file on disk rather than from a resource. For example,
        /// @"\Font\a.ttf" resolves to VBX.App.Path + @"\img_res\Font\a.ttf".
        /// </summary>
        public void AddFont(string relative_path)
        {
            this.my_pfc.AddFontFile(VBX.App.Path + @"\img_res" + relative_path);
        }

        /// <summary>
        /// Searches the installed system families first and falls back to the private collection
        /// only when no system family has that name. The comparison is exact and case-sensitive,
        /// and the result is null if neither list matches.
        /// </summary>
        private FontFamily FindMyFont(string name)
        {
            FontFamily family = Array.Find<FontFamily>(FontFamily.Families, ff => ff.Name == name) ?? Array.Find<FontFamily>(this.my_pfc.Families, ff => ff.Name == name);
            return family;
        }

        /// <summary>
        /// Any index outside 0..Count-1, such as -1 or Count, falls back to the first font. If
        /// fontList is empty, the fallback indexing throws.
        /// </summary>
        public Font FromIndex(int idx)
        {
            if ((0 <= idx) && (idx < this.fontList.Count))
            {
                return this.fontList[idx];
            }
            return this.fontList[0];
        }
        /// <summary>
        /// Reads the names straight from the private collection, so this list only covers fonts
        /// added through my_pfc, not system fonts.
        /// </summary>
        public string[] NameList()
        {
            List<string> list = new List<string>();
            foreach (FontFamily family in this.my_pfc.Families)
            {
                list.Add(family.Name);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Builds the manifest resource name from the path. With namespace ZalsaRen and
        /// @"\Font\0B_YM_BTN_190409pm.ttf", every backslash becomes a dot, giving
        /// "ZalsaRen.Embed.Font.0B_YM_BTN_190409pm.ttf".
        /// </summary>
        public void EmbedAddFont(string relative_path)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string nameSpace = typeof(FontStore).Namespace;
            string name = nameSpace + ".Embed" + relative_path.Replace('\\', '.');
            // GetManifestResourceStream returns null when no resource has that name, and reading
            // Length then throws.
            using (Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(name))
            {
                byte[] pbFont = new byte[manifestResourceStream.Length];
                manifestResourceStream.Read(pbFont, 0, pbFont.Length);
                uint pcFonts = 0;
                // Registers the same bytes with GDI for this process, separately from the private
                // collection below.
                AddFontMemResourceEx(pbFont, pbFont.Length, IntPtr.Zero, ref pcFonts);
                // The collection is given its own unmanaged copy because the managed array can be
                // moved or collected. The memory passed to AddMemoryFont has to stay valid while
                // the collection uses it.
                IntPtr destination = Marshal.AllocCoTaskMem(pbFont.Length);
                Marshal.Copy(pbFont, 0, destination, pbFont.Length);
                this.my_pfc.AddMemoryFont(destination, pbFont.Length);
                // Holding the pointer here keeps a reference to each unmanaged block for as long
                // as this instance lives.
                this.fontMemory.Add(destination);
            }
        }

        /// <summary>
        /// Holds one 36-point Font per family in the private collection, in the order the
        /// collection enumerates them; FromIndex reads from it.
        /// </summary>
        public List<Font> fontList = new List<Font>();
        private List<IntPtr> fontMemory = new List<IntPtr>();
        private static IntPtr m_fh = IntPtr.Zero;
    }
}
