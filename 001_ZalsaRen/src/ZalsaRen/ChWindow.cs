/*
 * Builds one channel's window: an operation panel docked to one side, and a scope area holding two
 * header rows, a separator, and a body with the main scope and a hidden audio-frequency pair. The
 * constructor creates and nests every panel, fetches the channel's tool buttons from ButtonStore,
 * and ends with SetMenulayout(0, ...), so the tool group starts in header 1 with header 2 hidden.
 * Afterwards SetMenulayout moves that tool group between the two headers. SetScopelayout moves the
 * oscilloscope and FFT views between this window's bottom frame and the operation panel's frame.
 * ResizeScopelayout, driven by the body's resize event, switches the body between docked layout
 * and a fixed 500-pixel stack.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	// ChおよびVFOウィンドウ
	class ChWindow : WellavioPanel
	{
		// メニュー幅
		const int HEADERTOOL_WIDTH_1 = 604;
		/// <summary>
		/// Width of the left tool group, 424+59 = 483, which is also the whole tool panel width
		/// while header 2 is in use.
		/// </summary>
		const int HEADERTOOL_WIDTH_2 = 424+59;
		/// <summary>
		/// Width of the FUNC/S-menu group, 60+61 = 121; SetMenulayout places this group at the tool
		/// panel width minus this value.
		/// </summary>
		const int HEADERTOOL_WIDTH_SMENU_FUNC = 60 + 61;
		
		public OpeWindow ChOpeWindow_G1;			// 操作ボタン画面
		public WellavioFrame ChWindowSepa_G2;			// 仕切り線
		public WellavioFrame ChScopeWindow_G3;			// スコープ画面
		public WellavioFrame ChHeader1_G3_1;				// →ヘッダ1（ヘッダレイアウトLayout1)
			public WellavioBasicBox ChTilte_G3_1_1;	// 　→Ch/VFO名表示
			WellavioFrame ChHeaderTool1_G3_1_2;			// 　→ツール格納Panel
		public WellavioFrame ChHeaderSepa_G3_2;			// 境界線
		public WellavioFrame ChHeader2_G3_3;				// →ヘッダ2（ヘッダレイアウトLayout2)
			WellavioFrame ChHeaderTool2_G3_3_1; 		// 　→ツール格納Panel
			WellavioFrame ChHeaderTool_G3_1_2_1;
			WellavioFrame ChHeaderTool_G3_1_2_2;
		public Y6ImageListButton ChTilte_G3_1_VFO_BUtton;
		
		public WellavioFrame ChBodyPanel_G4;				// ボディパネル
		public ScopeWindow ChScope_G4_1;     		// 　→スコープ

		public WellavioFrame ChScope_AF_Splitter;		//    スペクトラムとの境界線
		public ScopeWindow_AF_Frame ChScope_AF_Frame;  		//    →AF音声周波数スコープ画面
		public ScopeWindow_AF_OSC   ChScope_AF_OSC;
		public ScopeWindow_AF_FFT   ChScope_AF_FFT;
		
		//===========================================
		// メニューボタン
		WellavioFillImageBox ChHeaderTool_Sepa;
		/// <summary>
		/// Tool buttons for this channel, obtained from ButtonStore.GetChButtons in the
		/// constructor.
		/// </summary>
		MyChButtons ToolButtons;
		/// <summary>
		/// Spacer in front of the Mono button; its width follows that button's visibility, 3 when
		/// shown and 0 when hidden.
		/// </summary>
		Control mono_space;
		//===========================================
		
		/// <summary>
		/// ウィンドウのレイアウトを左右入れ替える
		/// </summary>
		public void WindowLayoutChange_LR()
		{
			// Any Dock value other than Right becomes Right, so two calls return the panel to
			// where it started.
			if(ChOpeWindow_G1.Dock == DockStyle.Right){
				ChOpeWindow_G1.Dock = DockStyle.Left;
			}else{
				ChOpeWindow_G1.Dock = DockStyle.Right;
			}
		}
		
		/// <summary>
		/// ch is passed to OpeWindow, ScopeWindow and both AF scopes, and it selects the title
		/// image and the tool button set; name goes to the base panel.
		/// </summary>
		public ChWindow(int ch, string name) : base(name)
		{
			// 親(右側もしくは左側)
			ChOpeWindow_G1 = new OpeWindow(ch, "ChOpeWindow_G1");
			ChOpeWindow_G1.Dock = DockStyle.Right;
			ChOpeWindow_G1.Width = 404;
			ChOpeWindow_G1.Fill = true;
			ChOpeWindow_G1.BackColor = ColorStore.AreaGray64;
			
			// VFOパネル
			ChWindowSepa_G2 = new WellavioFrame("ChWindowSepa_G2");
			ChWindowSepa_G2.Dock = DockStyle.Top;
			ChWindowSepa_G2.Height = 5;
			ChWindowSepa_G2.Fill = true;
			ChWindowSepa_G2.BackColor = ColorStore.AreaGray64;
			
			// スコープ画面Panel
			ChScopeWindow_G3 = new WellavioFrame("ChScopeWindow_G3");
			ChScopeWindow_G3.Dock = DockStyle.Fill;
			ChScopeWindow_G3.Fill = true;
			ChScopeWindow_G3.BackColor = ColorStore.AreaGray64;
				// ヘッダー1
				ChHeader1_G3_1 = new WellavioFrame("ChHeader1_G3_1");
				ChHeader1_G3_1.Dock = DockStyle.Top;
				ChHeader1_G3_1.Height  = 30;
				ChHeader1_G3_1.Fill = true;
				ChHeader1_G3_1.BackColor = ColorStore.AreaGray64;
				// 境界
				ChHeaderSepa_G3_2 = new WellavioFrame("ChHeaderSepa_G3_2");
				ChHeaderSepa_G3_2.Dock = DockStyle.Top;
				ChHeaderSepa_G3_2.Height = 2;
				ChHeaderSepa_G3_2.Fill = true;
				ChHeaderSepa_G3_2.BackColor = ColorStore.AreaBlack;
				ChHeaderSepa_G3_2.FramePadding = new Padding(2,0,2,0);
				ChHeaderSepa_G3_2.FrameColor = ColorStore.AreaGray64;
				// ヘッダー2
				ChHeader2_G3_3 = new WellavioFrame("ChHeader2_G3_3");
				ChHeader2_G3_3.Dock = DockStyle.Top;
				ChHeader2_G3_3.Height  = 30;
				ChHeader2_G3_3.Fill = true;
				ChHeader2_G3_3.BackColor = ColorStore.AreaGray64;
					// Ch/VFO名
					ChTilte_G3_1_1 = new WellavioBasicBox("ChTilte_G3_1_1");
					ChTilte_G3_1_1.BackColor = ColorStore.AreaGray64;
					// The title image uses the first string when ch is 0 and the second one
					// otherwise.
					ChTilte_G3_1_1.BackgroundImage = DrawTtile(FontStore.Table.font015Text, ch==0 ? "#":"$");
					ChTilte_G3_1_1.Location = new Point(2,2);
					ChTilte_G3_1_1.Size = ChTilte_G3_1_1.BackgroundImage.Size;
					// Ch/VFO名
					ChTilte_G3_1_VFO_BUtton = new Y6ImageListButton("ChTilte_G3_1_VFO_BUtton");
					// The button holds one image per string in the same order, so ImageIndex 0 is
					// the first string; it sits at the same (2,2) spot as the title box and starts
					// hidden.
					foreach(var chvfo in (new string[] {"#","$" })){
						Y6_Images img = new Y6_Images (DrawTtile(FontStore.Table.font016Text, chvfo));
						ChTilte_G3_1_VFO_BUtton.ImageList.Add(img);
					}
					ChTilte_G3_1_VFO_BUtton.ImageIndex = 0;
					ChTilte_G3_1_VFO_BUtton.ResetSize();
					ChTilte_G3_1_VFO_BUtton.Location = new Point(2,2);
					ChTilte_G3_1_VFO_BUtton.Visible = false;
					//==========================================
					// メニューパネル
					ChHeaderTool1_G3_1_2 = new WellavioFrame("ChHeaderTool1_G3_1_2");
					ChHeaderTool1_G3_1_2.Dock = DockStyle.Right;
					ChHeaderTool1_G3_1_2.Width = HEADERTOOL_WIDTH_1;
					ChHeaderTool1_G3_1_2.Fill = true;
					ChHeaderTool1_G3_1_2.BackColor = ColorStore.AreaGray64;
					//==========================================
					// メニューパネル
					ChHeaderTool2_G3_3_1 = new WellavioFrame("ChHeaderTool2_G3_3_1");
					ChHeaderTool2_G3_3_1.Dock = DockStyle.Right;
					ChHeaderTool2_G3_3_1.Width = HEADERTOOL_WIDTH_1;
					ChHeaderTool2_G3_3_1.Fill = true;
					ChHeaderTool2_G3_3_1.BackColor = ColorStore.AreaGray64;
					//
					ChHeaderTool_G3_1_2_1 = new WellavioFrame("ChHeaderTool_G3_1_2_1");
					ChHeaderTool_G3_1_2_1.Dock = DockStyle.Left;
					ChHeaderTool_G3_1_2_1.Width = HEADERTOOL_WIDTH_2;
					ChHeaderTool_G3_1_2_1.Fill = true;
					ChHeaderTool_G3_1_2_1.BackColor = ColorStore.AreaGray64;
					//
					ChHeaderTool_G3_1_2_2 = new WellavioFrame("ChHeaderTool_G3_1_2_2");
					// No Dock is set, so this group is placed only by its Left value, which
					// SetMenulayout computes.
					ChHeaderTool_G3_1_2_2.Width = HEADERTOOL_WIDTH_SMENU_FUNC;
					ChHeaderTool_G3_1_2_2.Fill = true;
					ChHeaderTool_G3_1_2_2.BackColor = ColorStore.AreaGray64;
				//==========================================
				ChHeader1_G3_1.Controls.Add (ChTilte_G3_1_1);
				ChHeader1_G3_1.Controls.Add(ChTilte_G3_1_VFO_BUtton);
				ChHeader1_G3_1.Controls.Add(ChHeaderTool1_G3_1_2);
				//==========================================
				ChHeader2_G3_3.Controls.Add(ChHeaderTool2_G3_3_1);
				//==========================================
				// ボディパネル
				ChBodyPanel_G4 = new WellavioFrame("ChBodyPanel_G4");
				ChBodyPanel_G4.Dock = DockStyle.Fill;
				ChBodyPanel_G4.FrameColor = ColorStore.AreaGray64;
				ChBodyPanel_G4.FramePadding = new Padding(2,0,3,1);
				ChBodyPanel_G4.Fill = true;
				ChBodyPanel_G4.BackColor = ColorStore.AreaBlack;
					// スコープ1
					ChScope_G4_1 = new ScopeWindow(ch, "ChScope_G4_1");
					ChScope_G4_1.Dock = DockStyle.Fill;
					//
					ChBodyPanel_G4.Controls.Add(ChScope_G4_1);
					//==========================================
					// AF-Fream splitter
					ChScope_AF_Splitter = new WellavioFrame ("ChAfSplitter");
					ChScope_AF_Splitter.Height = 2;
					ChScope_AF_Splitter.Dock = DockStyle.Bottom;
					ChScope_AF_Splitter.Fill = true;
					ChScope_AF_Splitter.BackColor = ColorStore.AreaGray64;
					// Stays hidden until SetScopelayout(1) shows it together with the AF frame.
					ChScope_AF_Splitter.Visible = false;
					//==========================================
					// OSC-Fream
					ChScope_AF_Frame = new ScopeWindow_AF_Frame("ChScope_AF_Frame");
					ChScope_AF_Frame.Dock = DockStyle.Bottom;
					ChScope_AF_Frame.Height = 180;
					ChScope_AF_Frame.Visible = false;
						ChScope_AF_OSC = new ScopeWindow_AF_OSC (ch,"ChScope_AF_OSC");
						ChScope_AF_OSC.Dock = DockStyle.Fill;
						// PairWindow[0] takes the oscilloscope and PairWindow[1] the FFT;
						// SetScopelayout later re-adds them here or to the operation panel's
						// frame, and adding a control to another collection moves it out of its
						// old parent.
						ChScope_AF_Frame.PairWindow[0].Controls.Add(ChScope_AF_OSC);
						// FFT-Fream
						ChScope_AF_FFT = new ScopeWindow_AF_FFT(ch,"ChScope_AF_FFT");
						ChScope_AF_FFT.Dock = DockStyle.Fill;
						ChScope_AF_Frame.PairWindow[1].Controls.Add(ChScope_AF_FFT);
					//
					ChBodyPanel_G4.Controls.Add(ChScope_AF_Splitter);
					ChBodyPanel_G4.Controls.Add(ChScope_AF_Frame);
					//==========================================
				ChScopeWindow_G3.Controls.Add(ChBodyPanel_G4);
				// ============================
				ChBodyPanel_G4.ClientSizeChanged += delegate(object so, EventArgs ea) {
					if(ChScope_AF_Frame.Visible || ChScope_G4_1.Dock != DockStyle.Fill){
						WellavioFrame bw = so as WellavioFrame;
						if(bw.Width > 500){
							ResizeScopelayout(bw.Width);
						}else{
							ResizeScopelayout(bw.Width);
						}
					}
				};
			// ============================
			ChScopeWindow_G3.Controls.Add(ChHeader2_G3_3);
			ChScopeWindow_G3.Controls.Add(ChHeaderSepa_G3_2);
			ChScopeWindow_G3.Controls.Add(ChHeader1_G3_1);
			// ============================
			ChScopeWindow_G3.Controls.Add(ChWindowSepa_G2);
			//
			this.Controls.Add(ChScopeWindow_G3);
			// Added last so that it claims its side edge at full height before the Fill scope
			// panel takes the remainder.
			this.Controls.Add(ChOpeWindow_G1); // controls.add 最後

			//==========================================
			// ツールボタン
			ToolButtons = ButtonStore.GetChButtons(ch);
			//==========================================
			// 境界
			WellavioFillImageBox work = ButtonStore.cre_Separator(2,DockStyle.Left);
			ChHeaderTool_Sepa = work;
			WellavioFillImageBox sepa2_left = ButtonStore.cre_Separator(2,DockStyle.Left);
			//==========================================
			// 表示
			ToolButtons.Center_Button.DoDraw();
			ToolButtons.Speed_Button.DoDraw();
			ToolButtons.Span_Button.DoDraw();
			ToolButtons.Scope3DSS_Button.DoDraw();
			ToolButtons.Mono_Button.DoDraw();
			ToolButtons.Multi_Button.DoDraw();
			ToolButtons.Hold_Button.DoDraw();
			ToolButtons.Zin_Button.DoDraw();
			ToolButtons.Smenu_Button.DoDraw();
			ToolButtons.FUNC_Button.DoDraw();
			//==========================================
			// ドッキング
			ToolButtons.Center_Button.Dock = DockStyle.Left;
			ToolButtons.Speed_Button.Dock = DockStyle.Left;
			ToolButtons.Span_Button.Dock = DockStyle.Left;
			ToolButtons.Scope3DSS_Button.Dock = DockStyle.Left;
			ToolButtons.Mono_Button.Dock = DockStyle.Left;
			ToolButtons.Multi_Button.Dock = DockStyle.Left;
			ToolButtons.Hold_Button.Dock = DockStyle.Left;
			ToolButtons.Zin_Button.Dock = DockStyle.Left;
			ToolButtons.Smenu_Button.Dock = DockStyle.Left;
			ToolButtons.FUNC_Button.Dock = DockStyle.Left;
			//==========================================
			// チャンネル・Ｖ版
			Y6ImageListButton[]    ctab = { ToolButtons.Center_Button,ToolButtons.Speed_Button, ToolButtons.Span_Button};
			Y6Button[]             btab = { ToolButtons.Scope3DSS_Button,  ToolButtons.Multi_Button, ToolButtons.Zin_Button   };
			Y6ActButton[]          atab = { ToolButtons.Mono_Button,  ToolButtons.Hold_Button };
			foreach(Control p in ctab){
				p.Dock = DockStyle.Left;
			}
			foreach(Control p in btab){
				p.Dock = DockStyle.Left;
			}
			foreach(Control p in atab){
				p.Dock = DockStyle.Left;
			}
			//==========================================
			ChHeaderTool_G3_1_2_1.Padding = new Padding(0,3,0,0);
			ChHeaderTool_G3_1_2_1.Controls.Add(ToolButtons.Center_Button);
			ChHeaderTool_G3_1_2_1.Controls.Add(NewSpaceR(3));
			ChHeaderTool_G3_1_2_1.Controls.Add(ToolButtons.Speed_Button);
			ChHeaderTool_G3_1_2_1.Controls.Add(NewSpaceR(3));
			ChHeaderTool_G3_1_2_1.Controls.Add(ToolButtons.Span_Button);
			ChHeaderTool_G3_1_2_1.Controls.Add(NewSpaceR(3));
			ChHeaderTool_G3_1_2_1.Controls.Add(ToolButtons.Scope3DSS_Button);
			// This spacer is kept in a field because the VisibleChanged handler at the end of the
			// constructor resizes it.
			this.mono_space = NewSpaceR(3);
			ChHeaderTool_G3_1_2_1.Controls.Add(mono_space);
			ChHeaderTool_G3_1_2_1.Controls.Add(ToolButtons.Mono_Button);
			ChHeaderTool_G3_1_2_1.Controls.Add(NewSpaceR(3));
			ChHeaderTool_G3_1_2_1.Controls.Add(ToolButtons.Multi_Button);
			ChHeaderTool_G3_1_2_1.Controls.Add(NewSpaceR(3));
			ChHeaderTool_G3_1_2_1.Controls.Add(ToolButtons.Hold_Button);
			ChHeaderTool_G3_1_2_1.Controls.Add(NewSpaceR(3));
			ChHeaderTool_G3_1_2_1.Controls.Add(ToolButtons.Zin_Button);
			ChHeaderTool_G3_1_2_1.Controls.Add(NewSpaceR(3));

			//==========================================
			ChHeaderTool_G3_1_2_2.Controls.Add(SpaceGen.NewSpace(3));
			ChHeaderTool_G3_1_2_2.Controls.Add(ToolButtons.FUNC_Button);
			ChHeaderTool_G3_1_2_2.Controls.Add(SpaceGen.NewSpace(3));
			ChHeaderTool_G3_1_2_2.Controls.Add(sepa2_left);
			ChHeaderTool_G3_1_2_2.Controls.Add(SpaceGen.NewSpace(3));
			ChHeaderTool_G3_1_2_2.Controls.Add(ToolButtons.Smenu_Button);
			ChHeaderTool_G3_1_2_2.Controls.Add(SpaceGen.NewSpace(3));
			ChHeaderTool_G3_1_2_2.Controls.Add(ChHeaderTool_Sepa);

			// Both groups start in header 1's tool panel; SetMenulayout may later move the left
			// group into header 2's panel.
			ChHeaderTool1_G3_1_2.Controls.Add(ChHeaderTool_G3_1_2_2);
			ChHeaderTool1_G3_1_2.Controls.Add(ChHeaderTool_G3_1_2_1);
			
			//
			SetMenulayout(0, ChHeader1_G3_1.Width);
			
			WellavioPanel.DockFree(ToolButtons.FUNC_Button, 3);
			WellavioPanel.DockFree(sepa2_left, 5);
			WellavioPanel.DockFree(ToolButtons.Smenu_Button, 3);
			WellavioPanel.DockFree(ChHeaderTool_Sepa, 5);
			
			SpaceGen.Clear();
			
			// atab[0] is Mono_Button; the gap before it collapses to 0 when the button is hidden,
			// so the neighbouring buttons close up.
			atab[0].VisibleChanged += delegate(object so, EventArgs ea) {
				Control c = so as Control;
				if(c.Visible == true){
					this.mono_space.Width = 3;
				}else{
					this.mono_space.Width = 0;
				}
			};
		}

		/// <summary>
		/// Creates a plain spacer control of the given width, 1 pixel high and docked right; the
		/// default is 6, but every call here passes 3.
		/// </summary>
		Control NewSpaceR(int width=6)
		{
			Control work = new Control("space");
			work.Size = new Size(width,1);
			work.Dock = DockStyle.Right;
			return work;
		}
		
		/// <summary>
		/// Renders s as a blue text path with a dark 2-pixel outline on an 80x26 bitmap that the
		/// caller owns. Only the font's family and style are used, because the em size is fixed at
		/// 40.
		/// </summary>
		public static Image DrawTtile(Font font, string s)
		{
			Image    area = new Bitmap(80,26);
			using(Graphics gr = Graphics.FromImage(area)){
			using(Brush brush =  new SolidBrush(ColorStore.TextBlue1)){
				gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Near;
				sf.LineAlignment = StringAlignment.Center;
				using(System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath() ){
					// The layout box starts at (-4,-3), pulling the glyphs up and left inside the
					// bitmap; the text is left-aligned and vertically centred in that box.
					Rectangle rect = new Rectangle(-4,-3,70,26);
					path.AddString(s, font.FontFamily, (int)font.Style,40 , rect, sf);
					using(Pen pen = new Pen(ColorStore.TextShadowBlack, 2) ){
						pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Miter;
						pen.MiterLimit = 1.5f;
						// The outline is drawn before the fill, so the fill covers the inner half
						// of the 2-pixel stroke and only the outer edge stays visible.
						gr.DrawPath(pen, path);
					}
				    gr.FillPath(brush, path);
				}
			}}
				
			return area;
		}
		
		/// <summary>
		/// 操作ボタンの位置によりスコープ画面に境界線を追加する
		/// </summary>
		public void Change_ChWindowLayout(WindowLayout layout, OpeLayout ope_layout){
			// The Small layout always hides the separator and ignores ope_layout; Top or Bottom
			// shows it on that edge, and any other ope_layout hides it.
			if(layout == WindowLayout.Small){
				this.ChWindowSepa_G2.Visible = false;
				return;
			}
			if(ope_layout == OpeLayout.Top){
				this.ChWindowSepa_G2.Visible = true;
				this.ChWindowSepa_G2.Dock = DockStyle.Top;
				return;
			}
			if(ope_layout == OpeLayout.Bottom){
				this.ChWindowSepa_G2.Visible = true;
				this.ChWindowSepa_G2.Dock = DockStyle.Bottom;
				return;
			}
			this.ChWindowSepa_G2.Visible = false;
		}

		/// <summary>
		/// Mode 0 puts the left group in header 1, hides header 2 and the border, makes both tool
		/// panels 604 wide and sets the FUNC group's Left to 604-121 = 483, right after the
		/// 483-wide left group. Any other mode moves the left group into header 2, shows header 2
		/// and the border, hides ChHeaderTool_Sepa, and sets widths of 483 with the FUNC group at
		/// 483-121 = 362.
		/// </summary>
		public void SetMenulayout(int mode, int w)
		{
			int width = HEADERTOOL_WIDTH_1;
			if(mode==0){
				this.ChHeaderTool_G3_1_2_1.Parent = ChHeaderTool1_G3_1_2;

				this.ChHeader2_G3_3.Visible = false;
				
				if(ChHeaderTool_Sepa != null){
					ChHeaderTool_Sepa.Visible = true;
				}
				
				width = HEADERTOOL_WIDTH_1;
				
				this.ChHeaderSepa_G3_2.Visible = false;
			}else{
				this.ChHeaderTool_G3_1_2_1.Parent = ChHeaderTool2_G3_3_1;
				
				this.ChHeader2_G3_3.Visible = true;

				if(ChHeaderTool_Sepa != null){
					ChHeaderTool_Sepa.Visible = false;
				}

				width = HEADERTOOL_WIDTH_2;
				
				this.ChHeaderSepa_G3_2.Visible = true;
			}
			// Both tool panels always share one width, so comparing w with
			// ChHeaderTool2_G3_3_1.Width below tests the width just set.
			ChHeaderTool1_G3_1_2.Width = ChHeaderTool2_G3_3_1.Width = width;
			ChHeaderTool_G3_1_2_2.Left = width - HEADERTOOL_WIDTH_SMENU_FUNC;
			
			// When the header is at least as wide as the tool panel, the panel sits at the right
			// edge; otherwise it docks left so its start stays visible. Example: w = 500 docks
			// left in mode 0 (604) and right in mode 1 (483).
			if(w >= ChHeaderTool2_G3_3_1.Width){
				ChHeaderTool1_G3_1_2.Dock = DockStyle.Right;
				ChHeaderTool2_G3_3_1.Dock = DockStyle.Right;
			}else{
				ChHeaderTool1_G3_1_2.Dock = DockStyle.Left;
				ChHeaderTool2_G3_3_1.Dock = DockStyle.Left;
			}
		}

		/// <summary>
		/// AFスコープの表示レイアウトを切り替える
		/// </summary>
		public void SetScopelayout(int multi){
			// multi 0 hides both AF frames; 1 shows this window's bottom frame with the two views
			// side by side; 2 stacks them in the operation panel's frame and shows Scope_Area_G6.
			// Any other value changes nothing.
			switch(multi)
			{
			case 0:// スコープのみ
				WellavioPanel.SetCursorChildlen(ChScope_AF_OSC.Header_G1, Cursors.Default);
				WellavioPanel.SetCursorChildlen(ChScope_AF_FFT.Header_G1, Cursors.Default);
				ChScope_AF_Splitter.Visible = false;
				ChScope_AF_Frame.Visible = false;
				ChOpeWindow_G1.ChScope_AF_Frame.Visible = false;
				ChOpeWindow_G1.Scope_Area_G6.Visible = false;
				break;
			case 1:// スコープ＋スペクトル-LR
				// Only in layout 1 do the view headers get a vertical resize cursor; the other
				// layouts reset it to the default.
				WellavioPanel.SetCursorChildlen(ChScope_AF_OSC.Header_G1, Cursors.SizeNS);
				WellavioPanel.SetCursorChildlen(ChScope_AF_FFT.Header_G1, Cursors.SizeNS);
				ChScope_AF_Frame.Dock = DockStyle.Bottom;
				// Re-adding moves the views back from the operation panel's frame if layout 2 was
				// active before.
				ChScope_AF_Frame.PairWindow[0].Controls.Add(ChScope_AF_OSC);
				ChScope_AF_Frame.PairWindow[1].Controls.Add(ChScope_AF_FFT);
				ChScope_AF_Frame.FrameLayout = AF_FrameLayout.LR;
				ChScope_AF_Frame.Dock = DockStyle.Bottom;
				ChOpeWindow_G1.ChScope_AF_Frame.Visible = false;
				ChOpeWindow_G1.Scope_Area_G6.Visible = false;
				ChScope_AF_Splitter.Visible = true;
				ChScope_AF_Frame.Visible = true;
				break;
			case 2:// スコープ＋スペクトル-UD
				WellavioPanel.SetCursorChildlen(ChScope_AF_OSC.Header_G1, Cursors.Default);
				WellavioPanel.SetCursorChildlen(ChScope_AF_FFT.Header_G1, Cursors.Default);
				// The frame is docked right at 398 wide while the views are added and the layout
				// is set, then it is switched to Fill.
				ChOpeWindow_G1.ChScope_AF_Frame.Dock = DockStyle.Right;
				ChOpeWindow_G1.ChScope_AF_Frame.Width = 398;
				ChOpeWindow_G1.ChScope_AF_Frame.PairWindow[0].Controls.Add(ChScope_AF_OSC);
				ChOpeWindow_G1.ChScope_AF_Frame.PairWindow[1].Controls.Add(ChScope_AF_FFT);
				ChOpeWindow_G1.ChScope_AF_Frame.FrameLayout = AF_FrameLayout.UD;
				ChOpeWindow_G1.ChScope_AF_Frame.Dock = DockStyle.Fill;
				ChScope_AF_Splitter.Visible = false;
				ChScope_AF_Frame.Visible = false;
				ChOpeWindow_G1.ChScope_AF_Frame.Visible = true;
				ChOpeWindow_G1.Scope_Area_G6.Visible = true;
				break;
			}
		}

		/// <summary>
		/// スコープ画面の横幅が変更された時点で実行
		/// </summary>
		public void ResizeScopelayout(int w){
			// At 500 or more, everything returns to docking. Below 500, the scope, splitter and AF
			// frame are undocked, fixed at 500 wide and stacked top to bottom, so the body clips
			// them instead of narrowing the scope.
			if(w >= 500){
				ChScope_G4_1.Dock = DockStyle.Fill;
				ChScope_AF_Splitter.Dock = DockStyle.Bottom;
				ChScope_AF_Frame.Dock = DockStyle.Bottom;
				return;
			}else{
				if(ChScope_AF_Frame.Visible){
					ChScope_G4_1.Dock = DockStyle.None;
					// The scope height leaves room for the splitter, the frame and one pixel: with
					// a 400-pixel parent, a 2-pixel splitter and a 180-pixel frame it is
					// 400-2-180-1 = 217.
					ChScope_G4_1.Height = ChScope_G4_1.Parent.Height - ChScope_AF_Splitter.Height - ChScope_AF_Frame.Height - 1;
					ChScope_G4_1.Width = 500;

					ChScope_AF_Splitter.Dock = DockStyle.None;
					// The splitter starts at the scope's bottom and the frame at the splitter's
					// bottom, which rebuilds the docked stack by hand.
					ChScope_AF_Splitter.Top = ChScope_G4_1.Height + ChScope_G4_1.Top;
					ChScope_AF_Splitter.Width = 500;

					ChScope_AF_Frame.Dock = DockStyle.None;
					ChScope_AF_Frame.Top = ChScope_AF_Splitter.Height + ChScope_AF_Splitter.Top;
					ChScope_AF_Frame.Width = 500;
				}else{
					ChScope_G4_1.Dock = DockStyle.None;
					// With the AF frame hidden, the scope takes the full parent height, and the
					// splitter and frame are placed below the visible area.
					ChScope_G4_1.Height = ChScope_G4_1.Parent.Height;
					ChScope_G4_1.Width = 500;

					ChScope_AF_Splitter.Dock = DockStyle.None;
					ChScope_AF_Splitter.Top = ChScope_G4_1.Height + ChScope_G4_1.Top;
					ChScope_AF_Splitter.Width = 500;

					ChScope_AF_Frame.Dock = DockStyle.None;
					ChScope_AF_Frame.Top = ChScope_AF_Splitter.Height + ChScope_AF_Splitter.Top;
					ChScope_AF_Frame.Width = 500;
				}
			}
		}

	}
}
