/*
 * Draws a row of single characters at fixed x positions and lets the mouse wheel adjust one field
 * of that row at a time. The constructor derives eight hit rectangles (FieldRect) from the slot
 * layout once. OnMouseWheel maps the pointer to a FiledID and passes it with the wheel delta to
 * FreqWheel, but only between OnMouseEnter and OnMouseLeave. OnMouseMove turns the field under the
 * pointer into a highlighted prefix in Hilight_list and calls Draw; the repaint reaches
 * BuildImage, which draws each character in white or cyan.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace ZalsaRen {
	class AFreqCtrl : APaintTextCtrl {
		/// <summary>
		/// Field ids passed to FreqWheel: MHZ_2 is reported for both FieldRect[0] and FieldRect[1],
		/// and the rest map one to one onto FieldRect[2] through FieldRect[7].
		/// </summary>
		public enum FiledID {
			MHZ_2 = 0,
			KHZ1 = 1, KHZ2, KHZ3,
			HZ1,HZ2, HZ3,
		}

		/// <summary>
		/// Set on mouse enter and cleared on leave; OnMouseWheel ignores the wheel while it is
		/// false.
		/// </summary>
		bool IsMouseEntered;
		// ----------------
		public Action<AFreqCtrl, FiledID,  int> FreqWheel;
		/// <summary>
		/// Left x of each of the ten character slots. BuildImage indexes this array and
		/// Hilight_list by character position, so the text is expected to have at most ten
		/// characters.
		/// </summary>
		int[] x_list = new int[10];
		int y_pos = 22;
		int height = 39;
		Rectangle[] rect_list = new Rectangle[10];
		Rectangle[] FieldRect = new Rectangle[8];
		Brush[] brush_list = new SolidBrush[10];
		/// <summary>
		/// Slots drawn in cyan. OnMouseMove sets entries 0 through last_hilight, so the highlight
		/// always starts at the left edge.
		/// </summary>
		bool[] Hilight_list = new bool[10];
		Brush NormalColorBrush = new SolidBrush(Color.White);
		Brush SelectColorBrush = new SolidBrush(Color.Cyan);
		StringFormat sf = new StringFormat();
		/// <summary>
		/// -1 means nothing is highlighted; any other value is the rightmost highlighted slot.
		/// </summary>
		public int last_hilight = -1;

		public AFreqCtrl(string name): base(name) {

			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;

			x_list[0] = 0;
			x_list[1] = 36;
			// Slots 2 and 6 start only 16 px before the next slot instead of 36, which matches the
			// 10 px width given to their rectangles below.
			x_list[2] = 72;		x_list[3] = 88;
			x_list[4] = 124;
			x_list[5] = 160;
			x_list[6] = 196;	x_list[7] = 212;
			x_list[8] = 248;
			x_list[9] = 284;

			for(int i = 0; i <x_list.Length; i++) {
				// Each slot rectangle starts 7 px right of its x. For example, slot 3 gets X 95,
				// width 36 and height 38.
				rect_list[i] = new Rectangle(x_list[i]+7, 0, 36, height-1);
			}
			rect_list[2].Width = 10;
			rect_list[6].Width = 10;

			FieldRect[0] = new Rectangle(0, 0, rect_list[0].Width+rect_list[0].X, height); // 0
			FieldRect[1] = new Rectangle(rect_list[1].X, 0, rect_list[1].Width+rect_list[2].Width, height); // 1- 2
			// The fields tile x 0 to 327 without gaps. This one runs from rect_list[2].Right (89)
			// to rect_list[3].Right (131), giving width 42.
			FieldRect[2] = new Rectangle(rect_list[2].Right, 0, rect_list[3].Right-rect_list[2].Right, height);	// 3

			FieldRect[3] = new Rectangle(rect_list[4].X, 0, rect_list[4].Width, height);	// 4

			FieldRect[4] = new Rectangle(rect_list[5].X, 0, rect_list[4].Width+rect_list[6].Width, height);	// 5-6
			FieldRect[5] = new Rectangle(rect_list[6].Right, 0, rect_list[7].Right-rect_list[6].Right, height); // 7

			FieldRect[6] = new Rectangle(rect_list[8].X, 0, rect_list[8].Width, height);	// 8
			FieldRect[7] = new Rectangle(rect_list[9].X, 0, rect_list[9].Width, height);	// 9

		}

		//====================================


		protected override void OnMouseWheel(MouseEventArgs e) {
			base.OnMouseWheel(e);
			if(IsMouseEntered == false) return;
			
			if( FieldRect[0].Contains(e.Location) || FieldRect[1].Contains(e.Location)) {
				if(FreqWheel != null) {
					FreqWheel.Invoke(this, FiledID.MHZ_2, e.Delta);
				}
			}
			else if(FieldRect[2].Contains(e.Location)) {
				if(FreqWheel != null) {
					FreqWheel.Invoke(this, FiledID.KHZ1, e.Delta);
				}
			}
			else if(FieldRect[3].Contains(e.Location)) {
				if(FreqWheel != null) {
					FreqWheel.Invoke(this, FiledID.KHZ2, e.Delta);
				}
			}
			else if(FieldRect[4].Contains(e.Location)) {
				if(FreqWheel != null) {
					FreqWheel.Invoke(this, FiledID.KHZ3, e.Delta);
				}
			}
			else if(FieldRect[5].Contains(e.Location)) {
				if(FreqWheel != null) {
					FreqWheel.Invoke(this,FiledID.HZ1, e.Delta);
				}
			}
			else if(FieldRect[6].Contains(e.Location)) {
				if(FreqWheel != null) {
					FreqWheel.Invoke(this, FiledID.HZ2, e.Delta);
				}
			}
			else if(FieldRect[7].Contains(e.Location)) {
				if(FreqWheel != null) {
					FreqWheel.Invoke(this, FiledID.HZ3, e.Delta);
				}
			}

		}

		//====================================

		protected override void OnMouseEnter(EventArgs e) {
			base.OnMouseEnter(e);
			IsMouseEntered = true;
		}



		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			// Starts from the current value, so a pointer outside every field leaves the highlight
			// unchanged. Each field highlights up to its rightmost slot; for example, FieldRect[4]
			// gives 6.
			int tmp = last_hilight;

			if(FieldRect[0].Contains(e.Location) || FieldRect[1].Contains(e.Location)) {
				if(last_hilight != 2) {
					tmp = 2;
				}

			}
			else if(FieldRect[2].Contains(e.Location)) {
				if(last_hilight != 3) {
					tmp = 3;
				}
			}
			else if(FieldRect[3].Contains(e.Location)) {
				if(last_hilight != 4) {
					tmp = 4;
				}
			}
			else if(FieldRect[4].Contains(e.Location)) {
				if(last_hilight != 6) {
					tmp = 6;
				}
			}
			else if(FieldRect[5].Contains(e.Location)) {
				if(last_hilight != 7) {
					tmp = 7;
				}
			}
			else if(FieldRect[6].Contains(e.Location)) {
				if(last_hilight != 8) {
					tmp = 8;
				}
			}
			else if(FieldRect[7].Contains(e.Location)) {
				if(last_hilight != 9) {
					tmp = 9;
				}
			}

			// Repaints only when the index changes. Hovering FieldRect[3] lights slots 0 to 4.
			if(last_hilight != tmp) {
				for(int i = 0; i < Hilight_list.Length; i++) {
					Hilight_list[i] = false;
				}
				for(int i = 0; i <= tmp; i++) {
					Hilight_list[i] = true;
				}
				last_hilight = tmp;
				Draw();
			}


		}

		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);

			IsMouseEntered = false;
			last_hilight = -1;
			for(int i = 0; i <Hilight_list.Length; i++) {
				Hilight_list[i] = false;
			}
			Draw();
		}

		public override void BuildImage(Graphics g) {
			g.Clear(this.BackColor);

			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			g.TextRenderingHint = this._RenderingHint;

				using(Font fnt = new Font(TextInfo.Font.FontFamily,
					TextInfo.Height, TextInfo.Font.Style, GraphicsUnit.World)) {
					for(int i = 0; i<TextInfo.Text.Length; i++) {
						string v = TextInfo.Text[i].ToString();
						if(Hilight_list[i] ) {
							g.DrawString(v, fnt, SelectColorBrush, x_list[i], y_pos, sf);
						}
						else {
							g.DrawString(v, fnt, NormalColorBrush, x_list[i], y_pos, sf);
						}
					}
				}
		}
	}
}
