/*
 * Holds the application's shared colour palette as static fields and serves three of its colours
 * to ToolStrip drawing through ProfessionalColorTable overrides. Most entries are readonly and
 * grouped by use: text, areas, frames, grids, bars, splitters, indicators, buttons, shapes and
 * function bars. The three My* colours and DefaultBackColor are writable. The overrides read their
 * fields on each call, so assigning a new value changes later menu drawing. LoadDefaultBackColor
 * replaces DefaultBackColor from an ini setting, and only code that reads the field after it runs
 * sees the new colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    class ColorStore : ProfessionalColorTable
    {
        /// <summary>
        /// Alpha 255 combined with White gives an opaque copy of the named colour;
        /// MyActiveForeColor does the same with Cyan.
        /// </summary>
        public static Color MyBorderColor = System.Drawing.Color.FromArgb(255, Color.White );
        public static Color MySelectedColor = System.Drawing.Color.FromArgb(255, 96 , 96 , 96 );
        public static Color MyActiveForeColor = System.Drawing.Color.FromArgb(255, Color.Cyan );
        public static void LoadDefaultBackColor()
        {
            // Reads Debug/BackColor1 through Global.theIniFile, passing "204,204,204" as the
            // default text.
            var s = Global.theIniFile.GetPrivateProfileString("Debug","BackColor1","204,204,204");
            // Splitting into at most three parts leaves any extra commas in the last part, so
            // "10,20,30,40" fails the blue parse and changes nothing.
            var parts = s.Split(new char[]{','} , 3) ;
            Byte r=204 , g=204 , b=204 ;
            // All three parts must parse as bytes (0–255). On any failure DefaultBackColor keeps
            // its earlier value; for example, "0,15,300" is rejected.
            bool success = parts.Length == 3 && (Byte.TryParse(parts[0],out r) && Byte.TryParse(parts[1],out g) && Byte.TryParse(parts[2],out b)) ;
            if (success)
            {
                DefaultBackColor = Color.FromArgb(r,g,b) ;
            }
        }
        public static readonly Color TextWhite      = Color.White ;
        public static readonly Color TextBlack      = Color.Black ;
        public static readonly Color TextGray77     = Color.FromArgb(0x77 , 0x77 , 0x77 ) ;
        public static readonly Color TextGray102    = Color.FromArgb(0x66 , 0x66 , 0x66 ) ;
        public static readonly Color TextGray128    = Color.FromArgb(0x80 , 0x80 , 0x80 ) ;
        public static readonly Color TextGray153    = Color.FromArgb(0x99 , 0x99 , 0x99 ) ;
        public static readonly Color TextGray179    = Color.FromArgb(0xb3 , 0xb3 , 0xb3 ) ;
        /// <summary>
        /// The three-argument FromArgb takes red, green and blue with full alpha, while ShapeOrange
        /// and ShapeYellow below pass alpha first.
        /// </summary>
        public static readonly Color TextOrange     = Color.FromArgb(255, 0x66 , 0    ) ;
        public static readonly Color TextOrange2    = Color.FromArgb(0xcc , 0x33 , 0 ) ;
        public static readonly Color TextRed        = Color.Red ;
        public static readonly Color TextRed179     = Color.FromArgb(0xb3,0,0);
        public static readonly Color TextBlue1      = Color.FromArgb(0, 200,200) ;
        public static readonly Color TextBlue4      = Color.FromArgb(50, 50,128) ;
        public static readonly Color TextGreen      = Color.FromArgb(0x00, 0xff , 0x00 ) ;
        public static readonly Color TextCyan       = Color.Cyan  ;
        public static readonly Color TextYellow     = Color.Yellow  ;
        public static readonly Color TextShadowWhite= Color.White ;
        public static readonly Color TextShadowBlack= Color.Black ;

        public static readonly Color AreaBlack      = Color.Black ;
        public static readonly Color AreaGray26      = Color.FromArgb(26,26,26);
        public static readonly Color AreaGray51      = Color.FromArgb(51,51,51);
        public static readonly Color AreaGray64     = Color.FromArgb(0x40 , 0x40 , 0x40 ) ;
        public static readonly Color AreaGray77     = Color.FromArgb(0x4d , 0x4d , 0x4d ) ;
        public static readonly Color AreaGray128    = Color.FromArgb(0x80 , 0x80 , 0x80 ) ;
        public static readonly Color AreaGray204    = Color.FromArgb(0xcc , 0xcc , 0xcc ) ;
        public static readonly Color AreaDeepBlue   = Color.FromArgb(0   , 0x0f , 0x33 ) ;

        public static readonly Color FrameBlack      = Color.Black ;
        public static readonly Color FrameGray64    = Color.FromArgb(0x40,0x40,0x40);
        public static readonly Color FrameGray153   = Color.FromArgb(0x99,0x99,0x99);
        public static readonly Color FrameGray179   = Color.FromArgb(0xB3,0xB3,0xB3);
        public static readonly Color FrameCyan      = Color.Cyan ;

        public static readonly Color GridWhite      = Color.White;
        public static readonly Color GridGray179    = Color.FromArgb(0xB3,0xB3,0xB3);

        public static readonly Color BarBlue1       = Color.FromArgb(0, 200,200) ;
        public static readonly Color BarOrange1     = Color.FromArgb(255, 0x32, 0) ;

        public static readonly Color SplitterBlue2    = Color.FromArgb(0x00,0xa0,0xff);
        public static readonly Color SplitterGray128  = Color.FromArgb(0x80,0x80,0x80);

        public static readonly Color IndiRed        = Color.Red ;
        public static readonly Color IndiWhite      = Color.White ;

        public static readonly Color ButtonRed      = Color.Red ;
        public static readonly Color ButtonGray51   = Color.FromArgb(51,51,51);

        public static readonly Color ShapeRed       = Color.Red ;
        public static readonly Color ShapeOrange    = Color.FromArgb(255 , 255 , 128 , 0 ) ;
        public static readonly Color ShapeYellow    = Color.FromArgb(255 , 255 , 255 , 0 ) ;

        public static readonly Color LayoutHovColor = Color.FromArgb(0x4d , 0xcc , 0xcc ) ; //ダークシアン

        public static readonly Color FuncBarOrange  = Color.FromArgb(255, 0x64, 0) ;
        public static readonly Color FuncBarBlue    = Color.FromArgb(0x80,0,255);
        public static readonly Color FuncBarGreen   = Color.FromArgb(0x00, 0xcc , 0x00 ) ;
        public static readonly Color FuncBarRed     = Color.FromArgb(255, 0, 0) ;
        public static readonly Color FuncBarCyan    = Color.FromArgb(0, 179,255) ;
        public static readonly Color FuncBarGold    = Color.FromArgb(255,150,0);

        /// <summary>
        /// Static initializers run in textual order, so AreaGray204 must stay declared above this
        /// line. If it were declared below, this field would get Color.Empty.
        /// </summary>
        public static Color DefaultBackColor = ColorStore.AreaGray204 ;
        /// <summary>
        /// Alpha 128 gives a half-transparent black, through which whatever lies underneath stays
        /// partly visible.
        /// </summary>
        public static readonly Color MySmokeAlpha   = Color.FromArgb(128 , Color.Black );

        /// <summary>
        /// A ToolStripProfessionalRenderer built on an instance of this table takes drop-down
        /// backgrounds from here and the fill and border of a selected menu item from the two
        /// getters below.
        /// </summary>
        public override Color ToolStripDropDownBackground
        {
            get
            {
                return AreaGray64 ;
            }
        }
        public override Color MenuItemSelected
        {
            get
            {
                return MySelectedColor ;
            }
        }

        public override Color MenuItemBorder
        {
            get
            {
                return MyBorderColor ;
            }
        }
    }
}
