/*
 * The VC TUNE slider only reports drag requests and keeps its value until the radio answers. The
 * window lays out the minus button, slider and plus button side by side at one of three widths.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	/* VC チューンのスライダー: ドラッグで動かした向きを PreCurrentChanging で知らせる (値は無線機からの応答で変わる) */
	class VCTuneSliderControl : CustomSlider
	{
		/// <summary>
		/// With Length 176 this gives one value per pixel. Lengths 132 and 88 cover more than one
		/// value per pixel.
		/// </summary>
		public const int MAX_VALUE = 176;

		/// <summary>
		/// The last value reported, so repeated moves to the same value are not sent again.
		/// </summary>
		int _Last;

		/* (sender, ドラッグ先の値, 直前の値) */
		public Action<object, int, int> PreCurrentChanging;

		/* 使用不可 (VCT オフ) */
		public bool DIS {
			get { return Dark; }
			set { Dark = value; }
		}

		public VCTuneSliderControl(string name, int length)
			: base(name, length)
		{
			MaxValue = MAX_VALUE;
		}

		public void SetLength(int length)
		{
			Length = length;
			// Equal margins on both sides. For example, X=4 and length 176 give width 184.
			Width = SliderLocation.X * 2 + length;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// _Last is seeded before the base call, because the base runs SetByMouse at once.
			_Last = Current;
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Unlike the base, this neither stores the value nor redraws. Current changes only when
		/// the caller sets it.
		/// </summary>
		protected override void SetByMouse(int x)
		{
			// While DIS is set, the Dark colours are used and drags are ignored.
			if (DIS) return;
			int v = XToValue(x);
			if (v == _Last) return;
			if (PreCurrentChanging != null) PreCurrentChanging(this, v, _Last);
			_Last = v;
		}
	}

	/* VC チューン窓: [-] スライダー [+] */
	class VCTuneWindow : WellavioBasicBox
	{
		/* レイアウト番号ごとのスライダー長 */
		static readonly int[] SLIDER_LENGTH = { 176, 132, 88 };

		public VCTuneSliderControl VCTuneSlider_G2;
		MyVctSliderButtons _Buttons;

		public VCTuneWindow(string name, int ch)
			: base(name)
		{
			// The +/- buttons come from ButtonStore for this channel and are added as child
			// controls here.
			_Buttons = ButtonStore.GetVctSliderButtons(ch);
			VCTuneSlider_G2 = new VCTuneSliderControl("VCTuneSlider_G2", SLIDER_LENGTH[0]);
			VCTuneSlider_G2.BackColor = ColorStore.AreaGray64;
			VCTuneSlider_G2.SliderLocation = new Point(4, 2);
			Controls.Add(_Buttons.minus_Button);
			Controls.Add(VCTuneSlider_G2);
			Controls.Add(_Buttons.plus_Button);
			SetLayoutIndex(0, ch);
		}

		/* 窓の幅を選ぶ (0: 広い ～ 2: 狭い) */
		public void SetLayoutIndex(int index, int ch)
		{
			var minus = _Buttons.minus_Button;
			var plus = _Buttons.plus_Button;
			// The window height is the taller of the two buttons.
			int h = Math.Max(minus.Height, plus.Height);
			minus.Location = Point.Empty;
			VCTuneSlider_G2.Location = new Point(minus.Right, 0);
			VCTuneSlider_G2.Height = h;
			// An index outside 0..2 throws from the array.
			VCTuneSlider_G2.SetLength(SLIDER_LENGTH[index]);
			plus.Location = new Point(VCTuneSlider_G2.Right, 0);
			Size = new Size(plus.Right, h);
			VCTuneSlider_G2.DoDraw();
		}
	}
}
