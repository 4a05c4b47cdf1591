/*
 * Splits an audio-frequency scope area into two child frames, either side by side with a 7-pixel
 * splitter or stacked with thin spacer strips. The FrameLayout setter switches the docking and
 * which separators show. Each resize gives PairWindow[0] half of the space.
 */
namespace ZalsaRen {
	class ScopeWindow_AF_Frame : WellavioFrame {
		WellavioFrame VSplitter;
		WellavioFrame HSpacer;
		WellavioFrame VSpacer;

		AF_FrameLayout _FrameLayout;

		public WellavioFrame[] PairWindow = new WellavioFrame[2];

		public ScopeWindow_AF_Frame(string name) : base(name) {
			VSplitter = new WellavioFrame("VSplitter");
			VSplitter.Dock = System.Windows.Forms.DockStyle.Left;
			VSplitter.FramePadding = new System.Windows.Forms.Padding(2, 0, 2, 0);
			VSplitter.FrameColor = ColorStore.AreaGray64;
			VSplitter.BackColor = ColorStore.FrameBlack;
			VSplitter.Fill = true;
			VSplitter.Width = 7;

			HSpacer = new WellavioFrame("HSpacer");
			HSpacer.Dock = System.Windows.Forms.DockStyle.Top;
			HSpacer.FrameColor = ColorStore.AreaGray64;
			HSpacer.BackColor = ColorStore.AreaGray64;
			HSpacer.Fill = true;
			HSpacer.Height = 2;

			VSpacer = new WellavioFrame("VSpacer");
			VSpacer.Dock = System.Windows.Forms.DockStyle.Left;
			VSpacer.FrameColor = ColorStore.AreaGray64;
			VSpacer.BackColor = ColorStore.AreaGray64;
			VSpacer.Fill = true;
			VSpacer.Width = 2;

			VSplitter.Dock = System.Windows.Forms.DockStyle.Left;
			PairWindow[0] = new WellavioFrame("PairWindow[0]");
			PairWindow[1] = new WellavioFrame("PairWindow[1]");

			PairWindow[0].Width = 400;
			PairWindow[0].Dock = System.Windows.Forms.DockStyle.Left;
			PairWindow[1].Dock = System.Windows.Forms.DockStyle.Fill;

			// Controls added later are docked first. VSpacer and HSpacer therefore take the left
			// and top edges, then PairWindow[0] and VSplitter dock left and PairWindow[1] fills
			// what remains.
			Controls.Add(PairWindow[1]);
			Controls.Add(VSplitter);
			Controls.Add(PairWindow[0]);
			Controls.Add(HSpacer);
			Controls.Add(VSpacer);
		}

		protected override void OnClientSizeChanged(System.EventArgs e) {
			if (ClientSize.Width > VSplitter.Width + 2) {
				// Gives PairWindow[0] half of the width left after the splitter: a width of 807
				// gives (807 - 7) / 2 = 400. Widths of 9 or less keep the old value.
				PairWindow[0].Width = (ClientSize.Width - VSplitter.Width) / 2;
			}
			if (_FrameLayout == AF_FrameLayout.UD) {
				PairWindow[0].Height = ClientSize.Height / 2;
			}
			base.OnClientSizeChanged(e);
		}

		/// <summary>
		/// Setting the layout changes the docking at once, but the UD height split is applied only
		/// at the next client size change.
		/// </summary>
		public AF_FrameLayout FrameLayout {
			get {
				return _FrameLayout;
			}
			set {
				_FrameLayout = value;
				if (_FrameLayout == AF_FrameLayout.UD) {
					PairWindow[0].Dock = System.Windows.Forms.DockStyle.Top;
					VSplitter.Visible = false;
					HSpacer.Visible = true;
					VSpacer.Visible = true;
				}
				else {
					PairWindow[0].Dock = System.Windows.Forms.DockStyle.Left;
					VSplitter.Visible = true;
					HSpacer.Visible = false;
					VSpacer.Visible = false;
				}
			}
		}
	}
}
