/*
 * Imitates transparency by painting, under its own BackgroundImage, the matching parts of ancestor
 * background images, up to _deep levels up, outermost first.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen {
	class LayerBox : WellavioBasicBox {
		int _deep = 1;


		//================================================================
		#region constructor

		public LayerBox(string name, int deep)
			: base(name) {
			_deep = deep;
			_Brush = new SolidBrush(Color.White);
		}


		protected override void OnPaintBackground(PaintEventArgs e) {
			MyCounter();
			Graphics g = e.Graphics;

			// Mono はコントロールごとの裏画面を前回の描画のまま渡す (Windows は親が直前に描いた共有の裏画面): 背景色で消してから重ねる
			g.Clear(BackColor);


			if(Parent != null) {
				parentImageDraw(g, Left, Top, Parent, 0);
			} 

			if(BackgroundImage != null) {
				g.DrawImage(BackgroundImage, ClientRectangle.Location);
			}

		}


		/// <summary>
		/// Each level adds pa's offset so srcX/srcY stay this control's position in pa.Parent.
		/// Because drawing happens after the recursion, nearer ancestors land on top.
		/// </summary>
		int parentImageDraw(Graphics g, int srcX, int srcY, Control pa, int d) {
			int D = d+1;
			if(D <= _deep) {
				if(pa.Parent!=null) {
					D = parentImageDraw(g, pa.Left+srcX, pa.Top+srcY, pa.Parent, D);
				}
				if(pa.BackgroundImage!=null) {
						g.DrawImage(pa.BackgroundImage, ClientRectangle, srcX, srcY, Width, Height, GraphicsUnit.Pixel);
				}
			}
			return D;
		}

		#endregion constructor
	}
}
