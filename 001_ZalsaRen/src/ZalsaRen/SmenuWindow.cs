/*
 * Wraps controls in bordered callout frames and builds a fixed-layout scope settings panel.
 * CalloutHelper sizes a ShapeRectangularCallout around a control, places the control inside the
 * border, and uses the rendered image and Region as the container's background and clip shape.
 * SmenuWindow's constructor lays out a title bar, four side-by-side setting sections with sliders,
 * extra buttons, and two overlapping colour panels, using buttons taken from ButtonStore for the
 * given channel. The static MySmenuButtons.shareColorPanelVisible flag is shared by every window:
 * the colour-title button toggles it and applies it through FullWindow. IsAH076H chooses which
 * colour panel is visible, and it needs ColorPanel_2, which is only created at the end of the
 * constructor.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen {
	/// <summary>
	/// Each method sizes the shape's box to the control plus a 1 px border on every side, places
	/// the control inside that border, and sets the container's Region so that only the callout
	/// outline is drawn and hit-tested.
	/// </summary>
	class CalloutHelper {
		/// <summary>
		/// Builds a new container whose callout has a 10x5 pointer at horizontal offset tri_x on
		/// the side given by arrow. Any direction other than Down is laid out with the pointer
		/// above the box.
		/// </summary>
		public static KameBasicBox GenNew(Control box, int tri_x, ArrowDirection arrow = ArrowDirection.Up) {
			ShapeRectangularCallout shape = new ShapeRectangularCallout(arrow);

			shape.BorderWidth = 1;
			shape.BorderColor = ColorStore.FrameCyan;
			shape.BackColor = box.BackColor;

			shape.Tri.X           = tri_x;
			shape.Tri.Size        = new Size(10, 5);

			// The border is added on both sides. For example, a 100x40 control gives a 102x42 box.
			shape.Box.Width  = box.Width  + (shape.BorderWidth * 2);
			shape.Box.Height = box.Height + (shape.BorderWidth * 2);

			// With Down, the pointer starts at the box's bottom edge. Otherwise the box moves down
			// by the pointer height (5), leaving room for the pointer above it.
			if (arrow == ArrowDirection.Down) {
				shape.Tri.Y = shape.Box.Height;
			} else {
				shape.Box.Y = shape.Tri.Height;
			}

			// The Region comes from the same shape as ShapeImage, so the clip outline matches the
			// drawn background exactly.
			Region r = shape.CreateShapeImage(0);

			// This runs after the box has been shifted for an upward pointer, so the control lands
			// one border width inside the box. With Up, its Top is 5 + 1 = 6.
			box.Top  = shape.Box.Top  + shape.BorderWidth;
			box.Left = shape.BorderWidth;

			KameBasicBox container = new KameBasicBox("container");
			container.StripFocusChildren();
			container.Controls.Add(box);
			container.StripFocusChildren();
			container.BackgroundImage = shape.ShapeImage;
			container.Size = shape.ShapeImage.Size;
			container.Region = r;

			return container;
		}

		/// <summary>
		/// Same framing as GenNew, but the callout keeps its default construction and no pointer
		/// position or size is set.
		/// </summary>
		public static KameBasicBox GenNewNon(Control box, int tri_x) {
			ShapeRectangularCallout shape = new ShapeRectangularCallout();

			shape.BorderWidth = 1;
			shape.BorderColor = ColorStore.FrameCyan;
			shape.BackColor = box.BackColor;

			shape.Box.Width  = box.Width  + (shape.BorderWidth * 2);
			shape.Box.Height = box.Height + (shape.BorderWidth * 2);

			Region r = shape.CreateShapeImage(0);

			box.Top  = shape.Box.Top  + shape.BorderWidth;
			box.Left = shape.BorderWidth;

			KameBasicBox container = new KameBasicBox("container");
			container.StripFocusChildren();
			container.Controls.Add(box);
			container.StripFocusChildren();
			container.BackgroundImage = shape.ShapeImage;
			container.Size = shape.ShapeImage.Size;
			container.Region = r;

			return container;
		}

		/// <summary>
		/// Reshapes an existing container instead of creating one. It adds box to it, resets its
		/// background, size and Region to the new callout, and returns the same instance.
		/// </summary>
		public static KameBasicBox GenChange(KameBasicBox container, Control box, int tri_x,
																				 ArrowDirection arrow = ArrowDirection.Up) {
			ShapeRectangularCallout shape = new ShapeRectangularCallout(arrow);

			shape.BorderWidth = 1;
			shape.BorderColor = ColorStore.FrameCyan;
			shape.BackColor = box.BackColor;

			shape.Tri.X           = tri_x;
			shape.Tri.Size        = new Size(10, 5);

			shape.Box.Width  = box.Width  + (shape.BorderWidth * 2);
			shape.Box.Height = box.Height + (shape.BorderWidth * 2);

			if (arrow == ArrowDirection.Down) {
				shape.Tri.Y = shape.Box.Height;
			} else {
				shape.Box.Y = shape.Tri.Height;
			}

			Region r = shape.CreateShapeImage(0);

			box.Top  = shape.Box.Top  + shape.BorderWidth;
			box.Left = shape.BorderWidth;

			container.StripFocusChildren();
			container.Controls.Add(box);
			container.StripFocusChildren();
			container.BackgroundImage = shape.ShapeImage;
			container.Size = shape.ShapeImage.Size;
			container.Region = r;

			return container;
		}

	}

	/// <summary>
	/// A scope menu panel built entirely in the constructor. Its height changes with the
	/// colour-title toggle and with IsAH076H.
	/// </summary>
	class SmenuWindow : KameBasicBox {
		MySmenuButtons SmenuButtons;

		public Y6Button MainSub_Button;
		public KamePanel	TitleBar;

		KamePanel			 MarkerTitle;
		KameBasicBox	 MarkerContent;

		KamePanel			 PeakTtile;
		KamePanel			 PeakContent;
		KamePanel			 LevelTtile;
		public KamePanel	 LevelValue;
		KameBasicBox	 LevelContent;
		KamePanel			 AveragingTtile;
		KamePanel			 AveragingContent;

		public CustomSlider PeakSlider;
		public CustomSlider LevelSlider;
		public CustomSlider AveragingSlider;

		KameBasicBox ColorPanel;
		KameBasicBox ColorPanel_2;
		KamePanel DirectSamplingTitle;
		KamePanel DirectSamplingLine;
		KamePanel Separator;
		KamePanel NarrowBandTitle;
		KamePanel NarrowBandLine;

		public Y6Button Close_Button;

		/// <summary>
		/// Opening applies the current IsAH076H value again, which picks a height of 204 or 283
		/// because the button is now ON. Closing cuts the window off just below the colour-title
		/// button, which hides the colour panels by clipping. The minimum and maximum sizes are
		/// then pinned together so the window cannot be resized.
		/// </summary>
		public bool FullWindow {
			set {
				Y6Button cButton = SmenuButtons.ColorTitle_Button;
				cButton.ON = value;
				if (cButton.ON) {
					IsAH076H = _IsAH076H;
				} else {
					// Only the height changes. The width stays at the current maximum (462 after
					// construction).
					this.MaximumSize = new Size(this.MaximumSize.Width, SmenuButtons.ColorTitle_Button.Bottom + 3);
				}
				this.MinimumSize = this.MaximumSize;
				this.Size = this.MinimumSize;
			}
		}

		/// <summary>
		/// Backing value for IsAH076H. Setting this field alone does not change visibility or size;
		/// only the property setter does.
		/// </summary>
		bool _IsAH076H = true;

		/// <summary>
		/// The order matters: each section's position is taken from controls placed earlier, so
		/// moving a block can shift everything after it. ch picks the button set, and channel 0
		/// starts with MainSub_Button ON.
		/// </summary>
		public SmenuWindow(string name, int ch) : base(name) {
			this.SmenuButtons = ButtonStore.GetSmenuButtons(ch);

			const int TtlInterval = 3;
			this.BackColor = ColorStore.DefaultBackColor;

			// -----------------------------------------------------------------------
			Rectangle lsc;

			// new Bitmap(image) draws on a copy, so the title text does not alter the shared image
			// held by SmenuButtons.
			Image TtlBg = new Bitmap(SmenuButtons.TitleBar_Gray77_458x14_R3);
			using (Graphics g = Graphics.FromImage(TtlBg))
			using (Image txt = ResourceData.Load(@"\S_MENU\Text\T_SCOPE_MENU_161x10.png")) {
				g.DrawImage(txt, 150, 2); // 150位置調整
			}
			TitleBar = new KamePanel("TitleBar");
			TitleBar.Location = new Point(2, 4);
			TitleBar.Size     = TtlBg.Size;
			TitleBar.BackgroundImage = TtlBg;
			MainSub_Button = SmenuButtons.MainSub_Button;
			// The button is ON only for channel 0.
			SmenuButtons.MainSub_Button.ON = (ch == 0);
			SmenuButtons.MainSub_Button.DoDraw();
			SmenuButtons.MainSub_Button.Location = new Point(5, 0);
			TitleBar.Controls.Add(SmenuButtons.MainSub_Button);

			this.Controls.Add(TitleBar);

			Close_Button = SmenuButtons.Close_Button;
			// Right-aligns the close button, leaving a 1 px gap at the title bar's right edge.
			SmenuButtons.Close_Button.Location = new Point(TitleBar.Width - SmenuButtons.Close_Button.Width - 1, 0);
			SmenuButtons.Close_Button.DoDraw();
			TitleBar.Controls.Add(SmenuButtons.Close_Button);

			// -----------------------------------------------------------------------
			Image MarkerBg = new Bitmap(SmenuButtons.TitleBar_Gray77_65x16_R2);
			using (Graphics g = Graphics.FromImage(MarkerBg))
			using (Image txt = ResourceData.Load(@"\S_MENU\Text\T_MARKER.png")) {
				g.DrawImage(txt, 6, 3);
			}
			this.MarkerTitle = new KamePanel("MarkerTitle");
			this.MarkerTitle.Location = new Point(2, 23);
			this.MarkerTitle.Size     = MarkerBg.Size;
			this.MarkerTitle.BackgroundImage = MarkerBg;
			//
			MarkerContent = new KameBasicBox("MarkerContent");
			this.MarkerContent.Location  = new Point(MarkerTitle.Left,  MarkerTitle.Bottom);
			this.MarkerContent.Size = new Size(MarkerTitle.Width, 43);
			this.MarkerContent.BackColor = ColorStore.DefaultBackColor;
			this.Controls.Add(MarkerTitle);
			this.Controls.Add(MarkerContent);
			//
			SmenuButtons.Marker_Button.Location = new Point(2, 15);
			SmenuButtons.Marker_Button.DoDraw();
			MarkerContent.Controls.Add(SmenuButtons.Marker_Button);

			// Records the strip just below the marker content, 4 px tall and as wide as the title
			// bar. The Hisens and colour-title buttons are placed from its left edge and bottom.
			lsc = new Rectangle(MarkerContent.Left, MarkerContent.Bottom, TitleBar.Width, 4);

			// -----------------------------------------------------------------------
			Image PeakBg = new Bitmap(SmenuButtons.TitleBar_Gray77_90x16_R2);
			using (Graphics g = Graphics.FromImage(PeakBg))
			using (Image txt = ResourceData.Load(@"\S_MENU\Text\T_PEAK.png")) {
				g.DrawImage(txt, 29, 3);
			}
			this.PeakTtile = new KamePanel("PeakTtile");
			// Sections are laid out left to right with a 3 px gap, and each top is aligned to
			// MarkerTitle.Top.
			this.PeakTtile.Location = new Point(MarkerTitle.Right + TtlInterval, MarkerTitle.Top);
			this.PeakTtile.Size     = PeakBg.Size;
			this.PeakTtile.BackgroundImage = PeakBg;
			//
			PeakContent = new KamePanel("PeakContent");
			this.PeakContent.Location  = new Point(PeakTtile.Left,  PeakTtile.Bottom);
			// Every content panel uses MarkerContent.Height (43), so the sliders and the marker
			// button area line up as one row.
			this.PeakContent.Size = new Size(PeakTtile.Width, MarkerContent.Height);
			//
			this.Controls.Add(PeakTtile);
			this.Controls.Add(PeakContent);
			//
			Image PeakSliderBG = new Bitmap(PeakContent.Width, PeakContent.Height);
			using (Graphics g = Graphics.FromImage(PeakSliderBG))
			using (Image txt = ResourceData.Load(@"\S_MENU\Text\Memori_SMENU_PEAK_69x14.png")) {
				g.Clear(ColorStore.DefaultBackColor);
				g.DrawImage(txt, new Point(11, 27));
			}
			PeakSlider = new CustomSlider("PeakSlider", 80);
			PeakSlider.BackImage = PeakSliderBG;
			PeakSlider.SliderLocation = new Point(5, 6);
			PeakSlider.Size = PeakContent.Size;
			PeakSlider.MaxValue = 4;
			PeakSlider.Current = 2;
			PeakSlider.DoDraw();
			PeakContent.Controls.Add(PeakSlider);
			// LEVEL
			Image LevelBg = new Bitmap(SmenuButtons.TitleBar_Gray77_208x16_R2);
			using (Graphics g = Graphics.FromImage(LevelBg))
			using (Image txt = ResourceData.Load(@"\S_MENU\Text\T_LEVEL.png")) {
				g.DrawImage(txt, 33, 3);
			}
			this.LevelTtile = new KameFillImageBox("LevelTtile");
			this.LevelTtile.Location = new Point(PeakTtile.Right + TtlInterval, MarkerTitle.Top);
			this.LevelTtile.Size     = LevelBg.Size;
			this.LevelTtile.BackgroundImage = LevelBg;
			//
			LevelContent = new KameBasicBox("LevelContent");
			this.LevelContent.Location  = new Point(LevelTtile.Left,  LevelTtile.Bottom);
			this.LevelContent.Size = new Size(LevelTtile.Width, MarkerContent.Height);
			this.LevelContent.BackColor = ColorStore.DefaultBackColor;
			this.Controls.Add(LevelTtile);
			this.Controls.Add(LevelContent);
			// スライダー表示画像生成
			Image LevelSliderBG = new Bitmap(LevelContent.Width, LevelContent.Height);
			using (Graphics g = Graphics.FromImage(LevelSliderBG))
			using (Image txt = ResourceData.Load(@"\S_MENU\Text\Memori_SMENU_LEVEL_202x14.png")) {
				g.Clear(ColorStore.DefaultBackColor);
				g.DrawImage(txt, new Point(3, 27));
			}
			LevelSlider = new CustomSlider("LevelSlider", 196);
			LevelSlider.BackImage = LevelSliderBG;
			LevelSlider.SliderLocation = new Point(6, 6);
			LevelSlider.Size = LevelContent.Size;
			LevelSlider.MaxValue = 120;
			LevelSlider.Current = 60;
			LevelSlider.DoDraw();
			LevelContent.Controls.Add(LevelSlider);

			// The text image for the largest slider value (MaxValue, 120) is used only to size
			// LevelValue and is never assigned to it. The panel sits inside the level title bar.
			Image ValueBG = TextImages.LevelValue.GetTextImage(LevelSlider.MaxValue);
			LevelValue = new KamePanel("LevelValue");
			LevelValue.BackColor = ColorStore.AreaBlack;
			LevelValue.Location = new Point(128, 3);
			LevelValue.Size = ValueBG.Size;
			LevelTtile.Controls.Add(LevelValue);

			// -----------------------------------------------------------------------
			Image AveragingBG = new Bitmap(SmenuButtons.TitleBar_Gray77_86x16_R2);
			using (Graphics g = Graphics.FromImage(AveragingBG))
			using (Image txt = ResourceData.Load(@"\S_MENU\Text\T_AVERAGING_74x10.png")) {
				g.DrawImage(txt, 6, 3);
			}
			this.AveragingTtile = new KamePanel("AveragingTtile");
			this.AveragingTtile.Location = new Point(LevelTtile.Right + TtlInterval, MarkerTitle.Top);
			this.AveragingTtile.Size     = AveragingBG.Size;
			this.AveragingTtile.BackgroundImage = AveragingBG;
			//
			AveragingContent = new KamePanel("AveragingContent");
			this.AveragingContent.Location  = new Point(AveragingTtile.Left,  AveragingTtile.Bottom);
			this.AveragingContent.Size = new Size(AveragingTtile.Width, MarkerContent.Height);
			//
			this.Controls.Add(AveragingTtile);
			this.Controls.Add(AveragingContent);
			//
			Image AveragingSliderBG = new Bitmap(AveragingContent.Width, AveragingContent.Height);
			using (Graphics g = Graphics.FromImage(AveragingSliderBG))
			using (Image txt = ResourceData.Load(@"\S_MENU\Text\Memori_SMENU_AVERAGING_66x14.png")) {
				g.Clear(ColorStore.DefaultBackColor);
				g.DrawImage(txt, new Point(6, 27));
			}
			AveragingSlider = new CustomSlider("AveragingSlider", 64);
			AveragingSlider.BackImage = AveragingSliderBG;
			AveragingSlider.SliderLocation = new Point(12, 6);
			AveragingSlider.Size = AveragingContent.Size;
			AveragingSlider.MaxValue = 3;
			AveragingSlider.Current = 2;
			AveragingSlider.DoDraw();
			AveragingContent.Controls.Add(AveragingSlider);

			// -----------------------------------------------------------------------
			SmenuButtons.Hisens2D_Button.Location = new Point(lsc.Left, lsc.Bottom);
			SmenuButtons.Hisens2D_Button.DoDraw();
			this.Controls.Add(SmenuButtons.Hisens2D_Button);

      // Hisens3D follows Hisens2D on the same row with an 8 px gap.
      SmenuButtons.Hisens3D_Button.Location = new Point(SmenuButtons.Hisens2D_Button.Right + 8, SmenuButtons.Hisens2D_Button.Top);
			SmenuButtons.Hisens3D_Button.DoDraw();
			this.Controls.Add(SmenuButtons.Hisens3D_Button);

			SmenuButtons.ColorTitle_Button.Location = new Point(lsc.Left, SmenuButtons.Hisens2D_Button.Bottom + 5);
			// A new window starts with the button reflecting the shared flag, but its size is not
			// collapsed here. That only happens when FullWindow is set.
			SmenuButtons.ColorTitle_Button.ON = MySmenuButtons.shareColorPanelVisible;
			SmenuButtons.ColorTitle_Button.DoDraw();
			this.Controls.Add(SmenuButtons.ColorTitle_Button);
			SmenuButtons.ColorTitle_Button.Cursor = Cursors.Hand;
			// Only a left click toggles the flag. Because the flag is static, the new state also
			// becomes the starting state of windows created later.
			SmenuButtons.ColorTitle_Button.MouseDown += (so, ea) => {
				if (ea.Button != MouseButtons.Left) return;
				MySmenuButtons.shareColorPanelVisible = !MySmenuButtons.shareColorPanelVisible;
				FullWindow = MySmenuButtons.shareColorPanelVisible;
			};

			// Full colour panel, 161 px tall, placed directly under the colour-title button.
			// ColorPanel_2 later occupies the same spot, and IsAH076H shows one or the other.
			ColorPanel = new KameBasicBox("ColorPanel");
			ColorPanel.Location = new Point(SmenuButtons.ColorTitle_Button.Left, SmenuButtons.ColorTitle_Button.Bottom);
			ColorPanel.Size     = new Size(SmenuButtons.ColorTitle_Button.Width, 161);
			ColorPanel.BackColor = ColorStore.DefaultBackColor;
			this.Controls.Add(ColorPanel);

			DirectSamplingTitle = new KamePanel("DirectSamplingTitle");
			DirectSamplingTitle.Location = new Point(5, 5);
			DirectSamplingTitle.Width = ColorPanel.Width - 9;
			DirectSamplingTitle.Height = 12;
			DirectSamplingTitle.BackColor = ColorStore.DefaultBackColor;
			DirectSamplingTitle.BackgroundImage = (Image)ResourceData.Load(@"\S_MENU\Text\T_DSS.png");
			DirectSamplingTitle.BackgroundImageLayout = ImageLayout.Center;
			ColorPanel.Controls.Add(DirectSamplingTitle);

			DirectSamplingLine = new KamePanel("DirectSamplingLine");
			DirectSamplingLine.Location = new Point(DirectSamplingTitle.Left, DirectSamplingTitle.Bottom + 2);
			DirectSamplingLine.Width = DirectSamplingTitle.Width;
			DirectSamplingLine.Height = 1;
			DirectSamplingLine.BackColor = ColorStore.AreaBlack;
			ColorPanel.Controls.Add(DirectSamplingLine);

			{
				int left = 1;
				int top = DirectSamplingLine.Bottom + 2;
				// The buttons form one row. Each step is Width - 1, so neighbours overlap by 1 px.
				// With a width of 30, x is 1, 30, 59.
				for (int i = 0; i < SmenuButtons.M123_Buttons.Length; i++) {
					Y6Button rb = SmenuButtons.M123_Buttons[i];
					Point loc = new Point(i * (rb.Width - 1) + left, top);
					rb.Location = loc;
					rb.DoDraw();
					ColorPanel.Controls.Add(rb);
				}
			}

			{
				int left = 1;
				int top = DirectSamplingLine.Bottom + 2;
				int row = 0;
				// Starts at column 3 of the same first row as the M123 buttons and wraps after
				// column 6. Rows are Height + 6 apart. For example, i = 0 is column 3 and i = 3 is
				// column 6; i = 4 wraps to row 1, column 0.
				for (int i = 0, col = 3; i < SmenuButtons.DirectColor_Buttons.Length; i++) {
					Y6Button rb = SmenuButtons.DirectColor_Buttons[i];
					Point loc = new Point(col * (rb.Width - 1) + left, row * (rb.Height + 6) + top);
					rb.Location = loc;
					rb.DoDraw();
					ColorPanel.Controls.Add(rb);
					col++;
					if (col == 7) {
						row++;
						col = 0;
					}
				}
			}

			Separator = new KamePanel("Separator");
			// Fixed 82 px below the direct-sampling line. If more DirectColor rows are added, this
			// offset must grow too or the rows overlap the separator.
			Separator.Location = new Point(DirectSamplingLine.Left, DirectSamplingLine.Bottom + 82);
			Separator.Width = DirectSamplingLine.Width;
			Separator.Height = 2;
			Separator.BackColor = ColorStore.AreaBlack;
			ColorPanel.Controls.Add(Separator);

			NarrowBandTitle = new KamePanel("NarrowBandTitle");
			NarrowBandTitle.Location = new Point(DirectSamplingTitle.Left, Separator.Bottom + 2);
			NarrowBandTitle.Width = DirectSamplingTitle.Width;
			NarrowBandTitle.Height = DirectSamplingTitle.Height;
			NarrowBandTitle.BackColor = ColorStore.DefaultBackColor;
			NarrowBandTitle.BackgroundImage = (Image)ResourceData.Load(@"\S_MENU\Text\T_NBS.png");
			NarrowBandTitle.BackgroundImageLayout = ImageLayout.Center;
			ColorPanel.Controls.Add(NarrowBandTitle);

			NarrowBandLine = new KamePanel("NarrowBandLine");
			NarrowBandLine.Location = new Point(NarrowBandTitle.Left, NarrowBandTitle.Bottom + 2);
			NarrowBandLine.Width = NarrowBandTitle.Width;
			NarrowBandLine.Height = 1;
			NarrowBandLine.BackColor = ColorStore.AreaBlack;
			ColorPanel.Controls.Add(NarrowBandLine);
		
			{
				int left = 1;
				int top = NarrowBandLine.Bottom + 2;
				int row = 0;
				// Same grid as the direct-colour buttons, but it starts at column 0 under the
				// narrow-band line, 7 per row.
				for (int i = 0, col = 0; i < SmenuButtons.NarrowColor_Buttons.Length; i++) {
					Y6Button rb = SmenuButtons.NarrowColor_Buttons[i];
					Point loc = new Point(col * (rb.Width - 1) + left, row * (rb.Height + 6) + top);
					rb.Location = loc;
					rb.DoDraw();
					ColorPanel.Controls.Add(rb);
					col++;
					if (col == 7) {
						row++;
						col = 0;
					}
				}
			}

			// Full-height layout with ColorPanel visible. Only Size and MaximumSize are set here;
			// MinimumSize is pinned later by FullWindow or IsAH076H.
			this.MaximumSize = new Size(462, 283);
			this.Size = this.MaximumSize;

			// Must run after the colour-title button is placed, because ColorPanel_2 is positioned
			// from it. It must also run before IsAH076H is set, because that setter uses
			// ColorPanel_2.
			Smenu_AH076H_Support ();



		}

		/// <summary>
		/// True shows the compact ColorPanel_2 and hides ColorPanel and MainSub_Button; false does
		/// the reverse.
		/// </summary>
		public bool IsAH076H {
			get { return _IsAH076H; }
			set {
				_IsAH076H = value;
				Size s;
				if (_IsAH076H) {
					MainSub_Button.Visible = false;
					ColorPanel.Visible = false;
					ColorPanel_2.Visible = true;
					// The height changes only while the colour section is open. When it is closed,
					// the collapsed height set by FullWindow is kept, and only visibility changes.
					if (SmenuButtons.ColorTitle_Button.ON) {
						this.MinimumSize = s = this.MaximumSize = new Size(this.MaximumSize.Width, 204);
						this.Size = s;
					}
				} else {
					MainSub_Button.Visible = true;
					ColorPanel.Visible = true;
					ColorPanel_2.Visible = false;
					if (SmenuButtons.ColorTitle_Button.ON) {
						this.MinimumSize = s = this.MaximumSize = new Size(this.MaximumSize.Width, 283);
						this.Size = s;
					}
				}
			}
		}

		/// <summary>
		/// Builds the compact 80 px colour panel in the same place as ColorPanel. Buttons are laid
		/// out 6 per row, with rows Height + 6 apart starting at y 2.
		/// </summary>
		void Smenu_AH076H_Support() {
			ColorPanel_2 = new KameBasicBox("ColorPanel_2");
			ColorPanel_2.Location = new Point(SmenuButtons.ColorTitle_Button.Left, SmenuButtons.ColorTitle_Button.Bottom);
			ColorPanel_2.Size     = new Size(SmenuButtons.ColorTitle_Button.Width, 80);
			ColorPanel_2.BackColor = ColorStore.DefaultBackColor;
			this.Controls.Add(ColorPanel_2);

			int left = 1;
			int top  = 2;
			int row = 0;
			int col = 0;
			for (int i = 0; i < SmenuButtons.AH076H_Color_Buttons.Length; i++) {
				Y6Button rb = SmenuButtons.AH076H_Color_Buttons[i];
				// The step is Width + 2, so neighbours have a 2 px gap instead of the 1 px overlap
				// used in ColorPanel. With a width of 30, x is 1, 33, 65.
				Point loc = new Point(col * (rb.Width - 1 + 3) + left, row * (rb.Height + 6) + top);
				rb.Location = loc;
				rb.DoDraw();
				ColorPanel_2.Controls.Add(rb);
				col++;
				if (col == 6) {
					row++;
					col = 0;
				}
			}

		}
	}

}
