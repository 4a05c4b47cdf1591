/*
 * Horizontal slider drawn entirely in OnPaintBackground. The value range 0..MaxValue is mapped
 * linearly onto Length pixels starting at SliderLocation.X. A left-button drag under mouse capture
 * converts the pointer x into a value, stores it, redraws and then raises CurrentChanged. Setting
 * Current from code only clamps the value; it neither redraws nor raises the callback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	/* スライダー: SliderLocation から length ピクセルのバーに 0～MaxValue を割り当てる */
	class CustomSlider : WellavioPanel
	{
		const int BAR_HEIGHT = 14;
		const int KNOB_WIDTH = 4;

		int _Length;
		int _MaxValue = 100;
		int _Current;

		public Image BackImage;
		public Point SliderLocation;
		public bool Dark;

		/* マウスで値が変わった時 (sender, 新しい値) */
		public Action<object, int> CurrentChanged;

		public CustomSlider(string name, int length)
			: base(name)
		{
			_Length = length;
		}

		/* バーの長さ (ピクセル) */
		public int Length {
			get { return _Length; }
			// The minimum of 1 keeps XToValue from dividing by zero.
			set { _Length = Math.Max(1, value); }
		}

		public int MaxValue {
			get { return _MaxValue; }
			// Re-assigning Current clamps the existing value into the new range. For example, 80
			// becomes 60 when MaxValue drops to 60.
			set { _MaxValue = Math.Max(1, value); Current = _Current; }
		}

		/* 現在値 (プログラムからの設定では CurrentChanged を呼ばない) */
		public int Current {
			get { return _Current; }
			set { _Current = Math.Max(0, Math.Min(_MaxValue, value)); }
		}

		public void DoDraw()
		{
			Invalidate();
			Update();
		}

		/* 値 → つまみの X 座標 */
		public int ValueToX(int value)
		{
			// Example: with X=34, Length=216 and MaxValue=100, value 50 gives 34 + round(108) =
			// 142.
			return SliderLocation.X + (int)Math.Round((double)value * _Length / _MaxValue);
		}

		/* X 座標 → 値 (範囲外は端の値) */
		public int XToValue(int x)
		{
			int v = (int)Math.Round((double)(x - SliderLocation.X) * _MaxValue / _Length);
			// Example: x=142 with the same settings gives round(108*100/216) = 50. Any x left of X
			// gives 0.
			return Math.Max(0, Math.Min(_MaxValue, v));
		}

		protected virtual void SetByMouse(int x)
		{
			int v = XToValue(x);
			// Moving within the same value does nothing, so the callback fires only on a real
			// change, after the redraw.
			if (v == _Current) return;
			_Current = v;
			DoDraw();
			if (CurrentChanged != null) CurrentChanged(this, v);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left) return;
			// Capture keeps move events arriving when the pointer leaves the control, so
			// OnMouseMove can clamp drags to the ends.
			Capture = true;
			SetByMouse(e.X);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (Capture && (e.Button & MouseButtons.Left) != 0) SetByMouse(e.X);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			MyCounter();
			Graphics g = e.Graphics;
			g.FillRectangle(_Brush, ClientRectangle);
			if (BackImage != null) g.DrawImage(BackImage, new Rectangle(Point.Empty, BackImage.Size));

			// The bar height is the space below SliderLocation.Y, limited to 1..14. A height of 16
			// with Y=2 gives 14.
			int h = Math.Max(1, Math.Min(BAR_HEIGHT, Height - SliderLocation.Y));
			int x = ValueToX(_Current);
			using (var bar = new SolidBrush(ColorStore.AreaGray26))
			using (var fill = new SolidBrush(Dark ? ColorStore.TextGray102 : ColorStore.TextCyan))
			using (var knob = new SolidBrush(Dark ? ColorStore.TextGray153 : ColorStore.TextWhite)) {
				g.FillRectangle(bar, SliderLocation.X, SliderLocation.Y, _Length, h);
				// The fill runs from the bar start to the knob. The 4 px knob is centred on the
				// value's x.
				g.FillRectangle(fill, SliderLocation.X, SliderLocation.Y, x - SliderLocation.X, h);
				g.FillRectangle(knob, x - KNOB_WIDTH / 2, SliderLocation.Y, KNOB_WIDTH, h);
			}
		}
	}
}
