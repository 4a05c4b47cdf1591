/*
 * A Label that can take focus on mouse down and runs OnPaintBlend, which calls YM.AppBlend, after
 * its normal paint.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
	/// <summary>
	/// Label は既に Blend を使ってItemを実現しているのでここでは明るさの項目は使用しない。
	/// </summary>
	class FocusLabel : Label, ICustomControl	{

		#region property -------------------

		public bool Blend { get; set; }
		#endregion property ----------------




		#region methods --------------------
		public  virtual void OnPaintBlend(PaintEventArgs e) {
			YM.AppBlend(e);
		}
		#endregion methods --------------




		protected override void OnPaint(PaintEventArgs e) {
			// Base paint comes first so that the blend step runs over the drawn label.
			base.OnPaint(e);
			OnPaintBlend(e);
		}

		public FocusLabel() {
			// Focus on click defaults to on.
			AllowFocus = true;
		}

		public bool AllowFocus { get; set; }

		protected override void OnMouseDown(MouseEventArgs e) {
			if(AllowFocus) {
				Focus();
			}
			base.OnMouseDown(e);
		}
	}


}
