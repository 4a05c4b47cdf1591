/*
 * Text panels that draw their string with GDI+ at a fixed pixel offset. The base class draws the
 * string in one call. The fixed-pitch subclass overrides DrawText to place each character on its
 * own grid.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ZalsaRen
{
	/* 文字を描くラベル: フォントの書体を size ピクセルで、(h, v) ずらして描く */
	class WellavioLabel : WellavioPanel
	{
		protected Font _TextFont;
		protected Point _Adj;
		protected bool _AntiAlias;
		protected SolidBrush _TextBrush;

		public WellavioLabel(string name, Font font, int h, int v, int size, bool anti_alias)
			: base(name)
		{
			// The font keeps the given family and style but is rebuilt at size pixels.
			_TextFont = new Font(font.FontFamily, size, font.Style, GraphicsUnit.Pixel);
			_Adj = new Point(h, v);
			_AntiAlias = anti_alias;
			_TextBrush = new SolidBrush(ForeColor);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			// A new brush is made so the next paint uses the new colour.
			_TextBrush = new SolidBrush(ForeColor);
			base.OnForeColorChanged(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// Invalidate makes the new text appear on the next paint.
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.TextRenderingHint = _AntiAlias ? TextRenderingHint.AntiAlias : TextRenderingHint.SingleBitPerPixelGridFit;
			DrawText(e.Graphics, Text ?? "");
			OnPaintBlend(e);
		}

		protected virtual void DrawText(Graphics g, string text)
		{
			// GenericTypographic drops GDI+'s default padding, so _Adj is the real text origin.
			g.DrawString(text, _TextFont, _TextBrush, _Adj, StringFormat.GenericTypographic);
		}
	}

	/* 固定ピッチのラベル: 1 文字ごとに size + pitch_adj ずつ進める */
	class WellavioLabelFixPitch : WellavioLabel
	{
		int _Pitch;

		public WellavioLabelFixPitch(string name, Font font, int h, int v, int size, int pitch_adj, bool anti_alias)
			: base(name, font, h, v, size, anti_alias)
		{
			_Pitch = size + pitch_adj;
		}

		protected override void DrawText(Graphics g, string text)
		{
			for (int i = 0; i < text.Length; i++) {
				// Example: size 12 and pitch_adj -2 give a pitch of 10, so the third character is
				// drawn at X + 20.
				g.DrawString(text[i].ToString(), _TextFont, _TextBrush, _Adj.X + i * _Pitch, _Adj.Y, StringFormat.GenericTypographic);
			}
		}
	}
}
