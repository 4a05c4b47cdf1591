/*
 * Holds the settings for drawing one block of text: content, font, colours, outline, alignment,
 * height mode and offsets. Most setters call Refresh, which hands the current text to TextEvent so
 * the owner can redraw. WordWrap, Align, SpaceCharWidth, MinHeight and HighQuarity change silently
 * and take effect at the next draw. Height is either a fixed value or a ratio of the control
 * height, and setting either property selects that mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    /// <summary>
    /// 文字描画情報。
    /// </summary>
    class ATextInfo
    {
        public ATextInfo()
        {
            _Align = ContentAlignment.MiddleCenter;
        }
        /// <summary>
        /// When non-zero, unwrapped, unoutlined text that would overflow the control width is
        /// shrunk, but no smaller than this size.
        /// </summary>
        public float MinHeight { get; set; }
        public Action<string> TextEvent;
        string _Text = "";
        /// <summary>
        /// 本文。
        /// </summary>
        public String Text
        {
            get { return this._Text; }
            set
            {
                this._Text = value;
                Refresh();
            }
        }
        /// <summary>
        /// Does nothing until an owner assigns TextEvent; ABasicCtrl points it at its own redraw.
        /// </summary>
        public void Refresh()
        {
            if (TextEvent != null)
                TextEvent(_Text);
        }
        /// <summary>
        /// Ratio mode is the default, with ratio 1.0 until changed; ABasicCtrl sets 0.6 on
        /// construction.
        /// </summary>
        bool _UseRateHeight = true;
        /// <summary>
        /// 高さをコントロールの比率で制御ON/OFF
        /// </summary>
        public bool UseRateHeight { get { return this._UseRateHeight; } }
        float _RateHeight = 1.0f;   // 高さをコントロールの比率で制御ON
        float _Height = 10.0f;      // 高さを指定で制御   OFF
        /// <summary>
        /// 高さ。
        /// </summary>
        public float Height
        {
            get { return this._Height; }
            // Setting a fixed height turns ratio mode off until RateHeight is assigned again.
            set { this._UseRateHeight = false;this._Height = value; Refresh(); }
        }
        /// <summary>
        /// 比率高さ。
        /// </summary>
        public float RateHeight
        {
            get { return this._RateHeight; }
            set
            {
                this._RateHeight = value;
                // Any ratio assignment, even an unchanged value, switches back to ratio mode and
                // triggers a redraw.
                this._UseRateHeight = true;
                Refresh();
            }
        }
        PointF _AdjLocation;
        PointF _PressedAdj;
        /// <summary>
        /// 座標調整用。
        /// </summary>
        public PointF AdjLocation
        {
            get { return _AdjLocation; }
            set
            {
                _AdjLocation = value;
                // The pressed offset always follows as one pixel right and down; for example,
                // (2,3) gives (3,4). Before AdjLocation is set, both offsets are (0,0), so
                // pressing does not shift the text.
                _PressedAdj = PointF.Add(_AdjLocation, new Size(1, 1));
                Refresh();
            }
        }
        /// <summary>
        /// 押されている時の座標調整用。
        /// </summary>
        public PointF PressedAdj
        {
            get { return _PressedAdj; }
        }
        /// <summary>
        /// Only the family and style of this font are used when drawing. The size comes from Height
        /// or RateHeight instead.
        /// </summary>
        Font _Font = SystemFonts.DefaultFont;
        /// <summary>
        /// 文字描画フォント。
        /// </summary>
        public Font Font
        {
            get
            {
                return this._Font;
            }
            set
            {
                this._Font = value;
                Refresh();
            }
        }
        Color _ForeColor = SystemColors.WindowText;
        /// <summary>
        /// 描画色。
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return this._ForeColor;
            }
            set
            {
                this._ForeColor = value;
                Refresh();
            }
        }
        Color _EdgeColor = SystemColors.WindowText;
        /// <summary>
        /// 文字の枠の描画色。
        /// </summary>
        public Color EdgeColor
        {
            get
            {
                return this._EdgeColor;
            }
            set
            {
                this._EdgeColor = value;
                Refresh();
            }
        }
        bool _WordWrap;
        /// <summary>
        /// WordWrap。
        /// </summary>
        public Boolean WordWrap
        {
            get
            {
                return this._WordWrap;
            }
            set
            {
                this._WordWrap = value;
            }
        }
        ContentAlignment _Align;
        /// <summary>
        /// 配置。
        /// </summary>
        public ContentAlignment Align
        {
            get
            {
                return this._Align;
            }
            set
            {
                this._Align = value;
            }
        }
        /// <summary>
        /// 空白文字の幅。
        /// </summary>
        public float SpaceCharWidth;
        float _EdgeWidth;
        /// <summary>
        /// 枠の幅。
        /// </summary>
        public float EdgeWidth
        {
            get
            {
                return this._EdgeWidth;
            }
            set
            {
                // Zero selects plain text drawing; any other value draws the text as an outlined
                // path stroked with EdgeColor.
                _EdgeWidth = value;
                Refresh();
            }
        }
        /// <summary>
        /// ヒンティング描画。
        /// </summary>
        public bool HighQuarity = false;
    }
}
