/*
 * Keeps the radio's function popups and their sub-popups in step with the radio for the two
 * channels, 0 and 1. Slider moves are sent as CAT requests and mirrored onto the popup buttons.
 * Radio replies come back through the Change*_FuncSubPopup callbacks, which range-check the value
 * and then redraw the sliders and button texts through the *_Local helpers. RF power is shifted by
 * 5 between slider and watts, and AESS uses a fifth of its value on the slider. setup_funcPopup
 * builds the popup frame for one channel and wires how it opens, closes, drags and hides its
 * callout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Irc = System.Drawing.Icon;
using System.Management;
namespace ZalsaRen
{
	partial class frmTopMain
	{
		#region サポートメソッド
		//--------------------------------------------------
		//							btn:Remode	btn:Local	prm: Remote		prm: Local
		//--------------------------------------------------
		// RF Power					set			set			val+5			pow
		//
		// Power Control		會_Local -> Remote	set

		/// <summary>
		/// デジタルRF出力ツマミをRemote操作制御にする
		/// </summary>
		void SetRfPower_Remote( int val )
		{
			// The slider value plus 5 gives watts, so slider 45 requests 50 W. The read request
			// that follows makes the radio report the power, and the reply reaches
			// ChangeRfPower_FuncSubPopup.
			int power = val + 5;

			//送信
			_catWriteParam.Request( CatDataPowerControl.CreateVal( power ) ) ;

			//[RCV][PC][PWC]
			//該当メソッド＝OnReceived_Power( CatDataPowerControl cat_pctrl )
			//	└ C# -> Local
			_catWriteParam.Request(CatDataPowerControl.CreateRead());

			// Either FuncPopup may not be built yet, so each is null-checked. The button text
			// shows the requested wattage before the radio confirms it.
			if( FuncPopup[ 0 ] != null ) {
				FuncPopup[0].FuncButtons.RfPower_Button.ValueText = power.ToString() + "W" ;
			}
			if( FuncPopup[ 1 ] != null ) {
				FuncPopup[1].FuncButtons.RfPower_Button.ValueText = power.ToString() + "W" ;
			}
		}

		/// <summary>
		/// デジタルRF出力ツマミをLocal操作制御にする
		/// </summary>
		void SetRfPower_Local( int pow )
		{
			// This is the inverse of the remote offset, so 50 W puts the slider at 45. Both
			// FuncSubPopup entries are indexed without a null check, so they must exist before a
			// power reply arrives.
			int value = pow - 5 ;

			FuncSubPopup[ 0 ].RfPowerSlider.Current =
			FuncSubPopup[ 1 ].RfPowerSlider.Current = value ;
			FuncSubPopup[ 0 ].RfPowerSlider.DoDraw();
			FuncSubPopup[ 1 ].RfPowerSlider.DoDraw();

			// The button shows the radio's wattage, not the slider value.
			if( FuncPopup[ 0 ] != null ) {
				FuncPopup[0].FuncButtons.RfPower_Button.ValueText = pow.ToString() + "W" ;
			}
			if( FuncPopup[ 1 ] != null ) {
				FuncPopup[1].FuncButtons.RfPower_Button.ValueText = pow.ToString() + "W" ;
			}
		}

		/// <summary>
		/// コールバック:[PC]
		/// </summary>
		void ChangeRfPower_FuncSubPopup( CatDataPowerControl cat_pctrl )
		{
			// Values outside 5–100 W, or 5–200 W on a 200 W model, are dropped with no UI change.
			// For example, 150 on a 100 W model returns here.
			int val = cat_pctrl.Power;

			// 100W機
			if ( modelParam.is_200W == false ) {
				// val
				if ( val < 5 || 100 < val ) {
					return ;
				}
			}
			// 200W機
			else {
				// val
				if ( val < 5 || 200 < val ) {
					return ;
				}
			}
			this.SetRfPower_Local( val ) ;
		}
		void ChangeID_FuncSubPopup( CatDataID cat_id )
		{
			// Both channels' sub-popups switch their power range to the model's 100 W or 200 W
			// setting.
			FuncSubPopup[ 0 ].Change100W_200W( modelParam.is_200W );
			FuncSubPopup[ 1 ].Change100W_200W( modelParam.is_200W );
		}
		void ChangeTxFreq_FuncSubPopup( int ch )
		{
			// The transmit frequency includes the clarifier offset only while tx_clar is nonzero.
			int freq = theFreq[ ch ].DataValue;
			if( chParam[ ch ].tx_clar != 0 ) {
				freq += chParam[ ch ].offset_clar;
			}

			bool isFM = false;
			// Modes 4 and 5 are the ones passed as FM to the RF power range logic.
			if( chParam[ ch ].select_mode == 4 || chParam[ ch ].select_mode == 5 ) {
				isFM = true;
			}
			FuncSubPopup[ ch ].ChangeRfPow_FreqType( modelParam.is_200W, isFM, freq );
		}
		#endregion
		
		#region グループボタン
		/// <summary>
		/// グループボタン操作イベント
		/// </summary>
		void Group_Buttons_MouseDown( int ch, object sender, MouseEventArgs e )
		{
			// Only a left-button press changes the group.
			if( e.Button != MouseButtons.Left ) {
				return;
			}
			MyFuncSubPopupButtons myChb = ButtonStore.GetFuncSubPopupButtons( ch );
			Y6Button source = (Y6Button)sender;
			// The buttons act as radio buttons: only the pressed one stays ON. Pressing index 1
			// turns group mode on, and index 0 turns it off.
			for( int i = 0; i < myChb.Group_Buttons.Length; i++ ) {
				Y6Button btn = (Y6Button)myChb.Group_Buttons[ i ];
				btn.ON = source.Equals( btn );
				if( btn.ON ) {
					PlaySoundAsync( Beep.Normal );
					ChangeGroup( ch, ( i == 1 ) );
				}
			}
		}
		/// <summary>
		/// グループモード初期化
		/// </summary>
		void InitGroup( bool groupOn )
		{
			// Both channels get the same state. Button 0 is the inverse of button 1, and each
			// channel's group label is refreshed.
			for( int i = 0; i < 2; i++ ) {
				MyFuncSubPopupButtons myChb = ButtonStore.GetFuncSubPopupButtons( i );
				myChb.Group_Buttons[ 0 ].ON = !( groupOn );
				myChb.Group_Buttons[ 1 ].ON = groupOn;
				SetGroupNo( i, groupOn, this.GetGroupStr( i ) );
			}
			SetGroup( groupOn );
		}
		/// <summary>
		/// グループ変更要求：無線器に送予
		/// </summary>
		void ChangeGroup( int ch, bool groupOn )
		{
			// Any open memory-channel edit is closed before the group changes. Both channels'
			// memory channels are then re-applied, whichever channel started the change.
			memchShareStyle.CloseEdit( true );
			SetGroup( groupOn );
			SetFunctionMemoryChannel( 0 );
			SetFunctionMemoryChannel( 1 );
		}
		#endregion

		#region AESS
		/// <summary>
		/// Parameter 1 selects AESS, and the value is sent as given. The button shows it as a
		/// percent.
		/// </summary>
		void SetAess_Remote( int aess )
		{
			// 0-99 -> 0-20
			_catWriteParam.Request( CatDataAess.CreateVal( 1, aess ) );

			if( FuncPopup[ 0 ] != null ) {
				FuncPopup[0].FuncButtons.Aess_Button.ValueText = aess.ToString() + "%" ;
			}
			if( FuncPopup[ 1 ] != null ) {
				FuncPopup[1].FuncButtons.Aess_Button.ValueText = aess.ToString() + "%" ;
			}
		}
		void SetAess_Local( int aess )
		{
			// 0-99
			if( FuncSubPopup[ 0 ] != null ) {
				// The slider gets a fifth of the value by integer division: 47 → 9, 99 → 19, 100 →
				// 20.
				FuncSubPopup[0].AessSlider.Current = ( aess / 5 ) ;
				FuncSubPopup[0].AessSlider.DoDraw();
			}
			if( FuncSubPopup[ 1 ] != null ) {
				FuncSubPopup[1].AessSlider.Current = ( aess / 5 ) ;
				FuncSubPopup[1].AessSlider.DoDraw();
			}

			if( FuncPopup[ 0 ] != null ) {
				FuncPopup[0].FuncButtons.Aess_Button.ValueText = aess.ToString() + "%" ;
			}
			if( FuncPopup[ 1 ] != null ) {
				FuncPopup[1].FuncButtons.Aess_Button.ValueText = aess.ToString() + "%" ;
			}
		}
		/// <summary>
		/// コールバック:[PC]
		/// </summary>
		void ChangeAess_FuncSubPopup( CatDataAess cat_aess )
		{
			int paramter = cat_aess.Parameter;

			//AESS
			if( paramter == 1 ) {
				int val = cat_aess.Value;		// 0-20（要求値0-99）
				// Values from 0 to 100 are accepted, and anything else is ignored.
				if( val < 0 || 100 < val ) {
					return ;
				}
				this.SetAess_Local( val ) ;
			}
		}
		#endregion
		
		#region AESSCF
		/// <summary>
		/// AESSCFボタン操作イベント[PC]
		/// </summary>
		void Aesscf_Buttons_MouseDown( int ch, object sender, MouseEventArgs e )
		{
			// newIdx stays -1 only if the sender is not one of this channel's AESSCF buttons. In
			// that case nothing is sent.
			int newIdx = -1 ;
			if( e.Button != MouseButtons.Left ) {
				return;
			}
			MyFuncSubPopupButtons myChb = ButtonStore.GetFuncSubPopupButtons( ch );
			Y6Button source = (Y6Button)sender;
			// The pressed button is turned ON and the loop turns every other button OFF.
			source.ON = true;
			PlaySoundAsync( Beep.Normal );
			for( int i = 0 ; i < myChb.Aesscf_Buttons.Length ; i++ ) {
				Y6Button btn = myChb.Aesscf_Buttons[ i ];
				if( !(source).Equals( btn ) ) {
					btn.ON = false;
				} else {
					newIdx = i ;
				}
			}
			if( newIdx < 0 ) {
				return ;
			}

			// 700Hz / 1000Hz
			_catWriteParam.Request( CatDataAess.CreateVal( 2, newIdx + 1 ) );
			//[RCV][PC][AESS]
			//該当メソッド＝OnReveced_Aesscf()
			//	└ C# -> Local
			SetFuncButtonVal_Aesscf( 0, newIdx + 1 ) ;
			// Both channels' AESSCF button texts are updated at once.
			SetFuncButtonVal_Aesscf( 1, newIdx + 1 ) ;
		}
		/// <summary>
		/// コールバック:[PC]
		/// </summary>
		void ChangeAesscf_FuncSubPopup( CatDataAess cat_aess )
		{
			int paramter = cat_aess.Parameter;

			//AESSCF
			if( paramter == 2 ) {
				// A value of 0 passes this check but matches no button, since j would have to be
				// -1. So all buttons turn OFF and the texts become empty.
				int val = cat_aess.Value;		//1:700Hz 2:1KHz
				if( val < 0 || 2 < val) {
					return ;
				}
				
				for( int i = 0 ; i < 2 ; i++ ) {
					MyFuncSubPopupButtons myChb = ButtonStore.GetFuncSubPopupButtons( i );
					for( int j = 0 ; j < myChb.Aesscf_Buttons.Length; j++ ) {
						Y6Button btn = (Y6Button)myChb.Aesscf_Buttons[ j ];
						// Value 1 lights button 0 and value 2 lights button 1. This is the reverse
						// of the +1 used when sending.
						btn.ON = (j == val - 1);
					}
					SetFuncButtonVal_Aesscf( i, val ) ;
				}
			}
		}
		void SetFuncButtonVal_Aesscf( int ch, int idx )
		{
			// Any idx other than 1 or 2 leaves the text empty. Nothing happens when that channel's
			// FuncPopup is null.
			string newBtnValText = "";
			if( FuncPopup[ ch ] != null ) {
				switch( idx ) {
					case 1:
					{
						newBtnValText = "700Hz";
						break;
					}
					case 2:
					{
						newBtnValText = "1000Hz";
						break;
					}
				}
				FuncPopup[ch].FuncButtons.Aesscf_Button.ValueText = newBtnValText ;
			}
		}
		#endregion
		
		#region ファンクション
		void setup_funcPopup( int ch )
		{
			// The frame wraps the FuncWindow, and its client size is popup size plus padding, kept
			// in step on every SizeChanged.
			container_Func[ ch ] = new KameFrame( "container_Func" );
			FuncPopup[ ch ] = new FuncWindow( "FuncPopup", ch );
			container_Func[ ch ].FramePadding = new Padding( 1 );
			container_Func[ ch ].FrameColor = ColorStore.FrameCyan;
			FuncPopup[ ch ].Dock = DockStyle.Fill;
			FuncPopup[ ch ].MinimumSize = FuncPopup[ ch ].Size;
			container_Func[ ch ].Controls.Add( FuncPopup[ ch ] );
			container_Func[ ch ].StripFocusChildren();
			container_Func[ ch ].Anchor = AnchorStyles.Top | AnchorStyles.Right;
			container_Func[ ch ].ClientSize = Size.Add( FuncPopup[ ch ].Size, container_Func[ ch ].Padding.Size );
			FuncPopup[ ch ].SizeChanged += delegate( object so, EventArgs ea ) {
				container_Func[ ch ].ClientSize = Size.Add( FuncPopup[ ch ].Size, container_Func[ ch ].Padding.Size );
			};
			// Closing means detaching from the parent. The close button, lost focus and Escape all
			// also detach the sub-popup callout.
			FuncPopup[ ch ].Close_Button.MouseClick += delegate( object so, MouseEventArgs ea ) {
				container_Func[ ch ].Parent = null;
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			container_Func[ ch ].LostFocus += delegate( object so, EventArgs ea ) {
				container_Func[ ch ].Parent = null;
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			container_Func[ ch ].KeyDown += delegate( object so, KeyEventArgs ea ) {
				if( ea.KeyCode == Keys.Escape ) {
					container_Func[ ch ].Parent = null;
					FuncSubPopupWindow[ ch ].Parent = null;
				}
			};
			// Once the frame is detached, the FUNC button may take focus again, so its next press
			// opens the popup instead of closing it.
			container_Func[ ch ].ParentChanged += delegate( object so, EventArgs ea ) {
				if( container_Func[ ch ].Parent == null ) {
					ButtonStore.GetChButtons( ch ).FUNC_Button.AllowFocus = true;
				}
			};
			// Pressing any other area of the popup hides the open sub-popup callout.
			FuncPopup[ ch ].HeaderContent.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			FuncPopup[ ch ].FuncContent1.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			FuncPopup[ ch ].FuncContent2.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			FuncPopup[ ch ].FuncContent3.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};

			MyFuncButtons myFb = ButtonStore.GetFuncButtons( ch );
			myFb.Function_bar_Orange.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			myFb.Function_bar_Blue_l.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			myFb.Function_bar_Blue_s.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			myFb.Function_bar_Green.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			myFb.Function_bar_Red.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			myFb.Function_bar_Cyan_s.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			myFb.Function_bar_Cyan_l.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			myFb.Function_bar_Gold.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};

			MyChButtons myChb = ButtonStore.GetChButtons( ch );
			myChb.FUNC_Button.MouseDown += delegate( object so, MouseEventArgs ea ) {
				Y6Button y6b = so as Y6Button;
				// While the popup is open, AllowFocus is false, so pressing FUNC closes it
				// instead.
				if( !y6b.AllowFocus ) {
					container_Func[ ch ].Parent = null;
					return;
				}
				if( ea.Button != MouseButtons.Left ) {
					return;
				}
				Console.WriteLine( "FUNC_Button_MouseDown" );
				if( container_Func[ ch ].Parent == null ) {
					// The channel header's screen point is made relative to the top-level layer,
					// then moved to the header's right edge.
					KamePanel tl = TopLevel_Ground.GetTopLevelLayer();
					Point lp = tl.PointToScreen( Point.Empty );
					KameFrame mmLv1 = ChWindow_G2_3[ ch ].ChHeader1_G3_1;
					Point pt = ChWindow_G2_3[ ch ].ChHeader1_G3_1.PointToScreen( new Point(-lp.X, -lp.Y ) );
					pt.X += mmLv1.Width;
					tl.Controls.Add( container_Func[ ch ] );
					container_Func[ ch ].BringToFront();
					Global.ActivePopup = container_Func[ ch ];
					// The popup is right-aligned to the header's right edge and placed just below
					// it, with its left edge clamped to 4. For example, edge 300 and width 400
					// give -100, which becomes 4.
					int left = pt.X - container_Func[ ch ].Width;
					if( left < 4 ) {
						left = 4;
					}
					container_Func[ ch ].Location = new Point( left, pt.Y + mmLv1.Height );
					container_Func[ ch ].Focus();
					// Blocking focus here makes the next FUNC press take the close branch.
					y6b.AllowFocus = false;
					this.chgPopup_FuncPopup( ch );
					PlaySoundAsync( Beep.Normal );
				}
			};

			// Local copies of the arrays are captured by the handlers below, which are shared per
			// channel index.
			bool[] _Func_isDrugging = this._Func_isDrugging;
			Point[] _Func_startMouseOffset = this._Func_startMouseOffset;
			// Losing mouse capture ends a drag, even without a MouseUp.
			FuncPopup[ ch ].FuncTtile.MouseCaptureChanged += delegate( object so, EventArgs ea ) {
				_Func_isDrugging[ ch ] = false;
			};
			// The frame moves by the mouse offset from the press point. A press at (10,5) and a
			// move to (30,8) shift it by (20,3).
			FuncPopup[ ch ].FuncTtile.MouseMove += delegate( object so, MouseEventArgs ea ) {
				if( _Func_isDrugging[ ch ] ) {
					Point moved = ea.Location;
					moved.X -= _Func_startMouseOffset[ ch ].X;
					moved.Y -= _Func_startMouseOffset[ ch ].Y;
					Point p = container_Func[ ch ].Location;
					p.Offset( moved );
					container_Func[ ch ].Location = p;
				}
			};
			FuncPopup[ ch ].FuncTtile.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
				if( ea.Button != MouseButtons.Left ) {
					return;
				}
				_Func_startMouseOffset[ ch ] = ea.Location ;
				(so as Control).Capture = true;
				_Func_isDrugging[ ch ] = true;
			};
			// The sub-popup is hidden first, then the S-menu window opens for this channel.
			myFb.SMenuTitle_Button.MouseDown += delegate( object so, MouseEventArgs ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
				if( ea.Button != MouseButtons.Left ) {
					return;
				}
				this.show_smenuWindow( ch, true, default(Point), ch );
				PlaySoundAsync( Beep.Normal );
			};

			// The 500 ms timer hides the sub-popup callout and stops on its first tick, so it
			// fires once per start.
			FuncSubPopup_local_Timer[ ch ] = new Timer();
			FuncSubPopup_local_Timer[ ch ].Interval = 500;
			FuncSubPopup_layout_box[ ch ] = new KameBasicBox("FuncSubPopup_layout_box");
			FuncSubPopup_layout_box[ ch ].BackColor = ColorStore.DefaultBackColor;
			FuncSubPopup_layout_box[ ch ].Size = new Size( 284, 42 );
			// FuncSubPopupSizeBackup is one field shared by both channels, and the layout box is
			// reset to it whenever the callout closes.
			FuncSubPopupSizeBackup = FuncSubPopup_layout_box[ ch ].Size;
			// The callout arrow points up and sits at (284 + 2) / 2 − 5 = 138 px.
			FuncSubPopupWindow[ ch ] = CalloutHelper.GenNew( FuncSubPopup_layout_box[ ch ], ( FuncSubPopup_layout_box[ ch ].Width + 2 ) / 2 - 5, ArrowDirection.Up );
			FuncSubPopup_local_Timer[ ch ].Tick += delegate( object m_so, EventArgs m_ea ) {
				FuncSubPopupWindow[ ch ].Parent = null;
				FuncSubPopup_local_Timer[ ch ].Stop();
			};
			// 2.3.0	FuncSubPopup[ x ] 表示 -> T:NB -> B ->FuncPopup 閉じると
			//			FuncSubPopü 閉じない。
			FuncSubPopupWindow[ ch ].ParentChanged += delegate( object m_so, EventArgs m_ea ) {
				// Detaching the callout returns its content, stops the auto-hide timer and
				// restores the box size, whatever path closed it.
				if( FuncSubPopupWindow[ ch ].Parent == null ) {
					this.ReturnFuncSubPopup( ch );
					FuncSubPopup_local_Timer[ ch ].Stop();
					FuncSubPopup_layout_box[ ch ].Size = FuncSubPopupSizeBackup ;
				}
			};
			FuncSubPopupWindow[ ch ].LostFocus += delegate( object m_so, EventArgs m_ea) {
				FuncSubPopupWindow[ ch ].Parent = null;
			};
			FuncSubPopupWindow[ ch ].KeyDown += delegate( object m_so, KeyEventArgs m_ea ) {
				if( m_ea.KeyCode == Keys.Escape ) {
					FuncSubPopupWindow[ ch ].Parent = null;
				}
			};

			// Each call replaces the shared delegate, but it closes by the _ch it is given, so it
			// works for either channel.
			CloseFuncPopup = delegate( int _ch ) {
				container_Func[ _ch ].Parent = null;
			};

			// The remaining function events for this channel are wired in setup_functionEvent.
			this.setup_functionEvent( ch );
		}
		#endregion

		#region サブファンクション
		void setup_FunctionSubPopupMouseEvents( int ch )
		{
			// The Moni and Vox popups are not indexed by channel, so they receive these
			// registrations on each channel's call.
			setup_MouseEvents( ch, this.MoniPopup.MoniLevelContent );
			setup_MouseEvents( ch, this.DnrPopup[ ch ].DnrLevelContent );
			setup_MouseEvents( ch, this.NbPopup[ ch ].NbLevelContent );
			setup_MouseEvents( ch, this.VoxPopup.VoxGainContent );
			setup_MouseEvents( ch, this.VoxPopup.VoxDelayContent );
			setup_MouseEvents( ch, this.VoxPopup.AntiVoxContent );
			setup_MouseEvents( ch, this.FuncSubPopup[ ch ].RptContent );
			setup_MouseEvents( ch, this.FuncSubPopup[ ch ].EncDecContent );
			setup_MouseEvents( ch, this.FuncSubPopup[ ch ].RFilContent );
			setup_MouseEvents( ch, this.FuncSubPopup[ ch ].ToneFreqContent );
			setup_MouseEvents( ch, this.FuncSubPopup[ ch ].RfPowerContent );
			setup_MouseEvents( ch, this.FuncSubPopup[ ch ].GroupContent );
			setup_MouseEvents( ch, this.FuncSubPopup[ ch ].AessContent );
			setup_MouseEvents( ch, this.FuncSubPopup[ ch ].AesscfContent );
		}
		#endregion
	}
}
