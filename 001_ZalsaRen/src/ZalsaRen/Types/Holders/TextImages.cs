/*
 * Renders numbers as LCD-style bitmaps. Each LcdTextImage formats an int with its own delegate,
 * left-pads the text with spaces to a minimum width, and lays cached per-character cell bitmaps
 * side by side. A character cell is drawn once per character and colour index and then reused from
 * a dictionary, while each GetTextImage call returns a new composite bitmap. TextImages.Init must
 * run before any of its static fields are used; it builds every renderer with one shared font and
 * a 9x16 cell, choosing a palette and a format per kind of value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;

namespace ZalsaRen
{
    /// <summary>
    /// LCD 表示の数値画像: 数値を書式で文字列にし、1 文字ずつの文字画像を右詰めで並べる
    /// </summary>
    class LcdTextImage
    {
        readonly Font _Font;
        readonly Size _Cell;
        readonly int _Chars;
        readonly Color[] _Colors;
        readonly Func<int, string> _Format;
        /// <summary>
        /// Cache key is the character followed by the clamped colour index, e.g. '5' with colour 1
        /// gives "51"; entries stay for the life of the instance.
        /// </summary>
        readonly Dictionary<string, Image> _CharImages = new Dictionary<string, Image>();

        public LcdTextImage(Font font, Size cell, int chars, Color[] colors, Func<int, string> format)
        {
            _Font = font;
            _Cell = cell;
            _Chars = chars;
            _Colors = colors;
            _Format = format;
        }

        /// <summary>
        /// 1 文字の画像 (色番号 color)。作った画像は使い回す
        /// </summary>
        public Image GetCharImage(char c, int color)
        {
            // Colour indexes are clamped into the palette, so with the two-colour def palette an
            // index of 6 (1 plus a hover offset of 5) draws as index 1, and a negative index draws
            // as 0.
            color = Math.Max(0, Math.Min(color, _Colors.Length - 1));
            string key = c.ToString() + color;
            Image img;
            if (!_CharImages.TryGetValue(key, out img))
            {
                img = new Bitmap(_Cell.Width, _Cell.Height);
                using (Graphics g = Graphics.FromImage(img))
                using (SolidBrush brush = new SolidBrush(_Colors[color]))
                {
                    g.Clear(ColorStore.AreaBlack);
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    // GenericTypographic measures the glyph without GDI+ padding, so the centring
                    // is exact: a glyph 7 pixels wide in the 9-pixel cell starts at x = 1, and
                    // every glyph starts at the top edge.
                    SizeF size = g.MeasureString(c.ToString(), _Font, PointF.Empty, StringFormat.GenericTypographic);
                    g.DrawString(c.ToString(), _Font, brush, new PointF((_Cell.Width - size.Width) / 2, 0), StringFormat.GenericTypographic);
                }
                _CharImages[key] = img;
            }
            return img;
        }

        /// <summary>
        /// 数値の画像 (新しい画像を返す)。color と color_add の和が色番号 (既定値, ミュート, ホバーなど)
        /// </summary>
        public Image GetTextImage(int value, int color = 0, int color_add = 0)
        {
            string s = _Format(value);
            // Padding only widens: text longer than _Chars, such as "1000" in a 3-character
            // renderer, is kept whole and gives a wider bitmap.
            if (s.Length < _Chars) s = s.PadLeft(_Chars);
            // Width follows the padded string: 5 through SNumValue becomes " +5", so the bitmap is
            // 3 x 9 = 27 pixels wide and 16 high.
            Image img = new Bitmap(_Cell.Width * s.Length, _Cell.Height);
            using (Graphics g = Graphics.FromImage(img))
            {
                g.Clear(ColorStore.AreaBlack);
                for (int i = 0; i < s.Length; i++)
                {
                    // Padding spaces are drawn through the cache too, all in the combined colour
                    // index color + color_add.
                    g.DrawImage(GetCharImage(s[i], color + color_add), i * _Cell.Width, 0);
                }
            }
            // The composite is not cached here, so disposing it is left to the caller; the
            // character images it was drawn from stay in the cache.
            return img;
        }
    }

    /// <summary>
    /// LCD 表示の数値画像の一覧
    /// </summary>
    static class TextImages
    {
        public static LcdTextImage NumValue;     // 0..255 (1: 既定値)
        public static LcdTextImage SNumValue;    // 符号付き (1: 既定値)
        public static LcdTextImage QSFreqValue;  // クイックスプリット kHz (1: 既定値 +5)
        public static LcdTextImage VolumeValue;  // 音量 (1: ミュート)
        public static LcdTextImage SpeedValue;   // CW wpm
        public static LcdTextImage PitchValue;   // CW Hz
        public static LcdTextImage DelayValue;   // VOX ms
        public static LcdTextImage LevelValue;   // スコープレベル (ScopeLevelConverter の番号)
        public static LcdTextImage ClarValue;    // クラリファイア Hz → kHz (0 OFF, 1 ON, 2 ON FT-710, +5 ホバー)

        public static void Init()
        {
            // A 14-pixel font taken from the family of font045Text, shared with the 9x16 cell by
            // every renderer below.
            Font font = new Font(FontStore.Table.font045Text.FontFamily, 14, FontStyle.Regular, GraphicsUnit.Pixel);
            Size cell = new Size(9, 16);
            Color[] def = { ColorStore.TextWhite, ColorStore.TextYellow };
            Color[] mute = { ColorStore.TextWhite, ColorStore.TextGray102 };
            // Indexes 5 to 7 are the hover colours reached by adding 5 to the clarifier states 0
            // to 2.
            Color[] clar = { ColorStore.TextGray102, ColorStore.TextWhite, ColorStore.TextCyan, ColorStore.TextGray102, ColorStore.TextGray102,
                             ColorStore.TextGray153, ColorStore.TextYellow, ColorStore.TextBlue1 };

            NumValue = new LcdTextImage(font, cell, 3, def, v => v.ToString());
            // Three-section format: positives get a plus sign, negatives a minus, and zero prints
            // as plain "0", e.g. 12 gives "+12".
            SNumValue = new LcdTextImage(font, cell, 3, def, v => v.ToString("+0;-0;0"));
            QSFreqValue = new LcdTextImage(font, cell, 3, def, v => v.ToString("+0;-0;0"));
            VolumeValue = new LcdTextImage(font, cell, 3, mute, v => v.ToString());
            SpeedValue = new LcdTextImage(font, cell, 2, def, v => v.ToString());
            PitchValue = new LcdTextImage(font, cell, 4, def, v => v.ToString());
            DelayValue = new LcdTextImage(font, cell, 4, def, v => v.ToString());
            // The value is not printed; it is used as an index into
            // ScopeLevelConverter.Table.TextList and the text found there is drawn.
            LevelValue = new LcdTextImage(font, cell, 5, def, v => ScopeLevelConverter.Table.TextList[v]);
            // Hz are divided by 1000 and formatted with the invariant culture so the separator is
            // always '.', e.g. -1250 gives "-1.250"; zero takes the third section and shows
            // "+0.000".
            ClarValue = new LcdTextImage(font, cell, 6, clar, v => (v / 1000.0).ToString("+0.000;-0.000;+0.000", System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
