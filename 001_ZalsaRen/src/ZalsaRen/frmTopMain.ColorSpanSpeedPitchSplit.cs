/*
 * Wires up the per-channel colour, span and speed pop-up menus and the shared CW speed/pitch and
 * quick-split pop-ups, and keeps the buttons, `chParam` and the radio in step. Button handlers
 * update local state and then either call `MUST_FAST2` or queue a CAT write through
 * `_catWriteParam`. The `Change*` methods take values read back from the radio, check their range
 * and reuse the `*_Local` setters, so sliders and labels show the radio's value without sending it
 * back. Each pop-up is a callout added to the top-level layer on demand and closed by setting its
 * `Parent` to null, which re-enables the opener's `AllowFocus`.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaRen;

namespace ZalsaRen {
	internal partial class frmTopMain : Form {

		/// <summary>
		/// Lights the matching direct, AH076H and narrow colour buttons for a channel and pushes
		/// the result to `MUST_FAST2`. It does not clear the other buttons, so it relies on them
		/// already being off. `index` indexes both the direct and AH076H arrays, which are kept in
		/// step by position.
		/// </summary>
		private void SetColorIndex(int ch, int index, int narrow_index)
		{
			
			var MySmenuButtons = ButtonStore.GetSmenuButtons(ch);
			
			MySmenuButtons.DirectColor_Buttons[index].ON = true;
			MySmenuButtons.DirectColor_Buttons[index].DoDraw();

			MySmenuButtons.AH076H_Color_Buttons[index].ON = true;
			MySmenuButtons.AH076H_Color_Buttons[index].DoDraw();

			MySmenuButtons.NarrowColor_Buttons[narrow_index].ON = true;
			MySmenuButtons.NarrowColor_Buttons[narrow_index].DoDraw();

			chParam[ch].color = index;
			// Narrow colour values are stored offset by 11 from the narrow button index, e.g.
			// narrow button 2 is stored as 13; `NarrowColor_Buttons_MouseDown` uses the same
			// offset.
			chParam[ch].narrow_color = narrow_index + 11;
			MUST_FAST2.SetColor(ch, chParam[ch].color, chParam[ch].narrow_color);
		}
		
		//デジタルモードカラー設定
		private void DirectColor_Buttons_MouseDown(int ch,object sender, MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Left)
			{
				return;
			}

			var MySmenuButtons = ButtonStore.GetSmenuButtons(ch);
			
			var button = sender as Y6Button;

			button.ON = true;
			PlaySoundAsync(Beep.Normal);
			
			// Radio-style pass: every other button is switched off in both the direct and the
			// AH076H rows, so both rows always show the same selection.
			for(int i = 0; i < MySmenuButtons.DirectColor_Buttons.Length; i++)
			{
				Y6Button tmp = MySmenuButtons.DirectColor_Buttons[i];
				
				if(!button.Equals(tmp))
				{
					tmp.ON = false;
					MySmenuButtons.AH076H_Color_Buttons[i].ON = false;
				}
				else
				{
					MySmenuButtons.AH076H_Color_Buttons[i].ON = true;

					// When `narrow_color` equals `color`, no separate narrow colour is active and
					// the narrow display follows the main colour, so both move together; otherwise
					// only the main colour changes and the chosen narrow colour is kept.
					if(chParam[ch].color == chParam[ch].narrow_color)
					{
						chParam[ch].color = chParam[ch].narrow_color = i;
					}
					else
					{
						chParam[ch].color = i;
					}
				}
			}
			MUST_FAST2.SetColor(ch,chParam[ch].color,chParam[ch].narrow_color);

		}
		
		//ナロー表示色設定
		private void NarrowColor_Buttons_MouseDown(int ch, object sender, MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Left)
			{
				return;
			}

			var MySmenuButtons = ButtonStore.GetSmenuButtons(ch);
			
			var button = sender as Y6Button;

			// Unlike the colour rows, a narrow button toggles, so pressing the lit one turns
			// narrow colouring off.
			button.ON = !button.ON;
			PlaySoundAsync(Beep.Normal);
			
			for(int i = 0; i < MySmenuButtons.NarrowColor_Buttons.Length; i++)
			{
				Y6Button tmp = MySmenuButtons.NarrowColor_Buttons[i];
				
				if(!button.Equals(tmp))
				{
					tmp.ON = false;
				}
				else if(button.ON)
				{
					// Same +11 offset as in `SetColorIndex`, e.g. button 0 gives 11.
					chParam[ch].narrow_color = i + 11;
				}
				else
				{
					// Turning the narrow button off makes `narrow_color` equal `color` again,
					// which the direct and AH076H handlers then read as "narrow follows main".
					chParam[ch].narrow_color = chParam[ch].color;
				}
			}
			
			MUST_FAST2.SetColor(ch,chParam[ch].color,chParam[ch].narrow_color);
		}
		
		//AH-076H Color
		private void AH076H_Color_Buttons_MouseDown(int ch, object sender, MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			
			var MySmenuButtons = ButtonStore.GetSmenuButtons(ch);
			
			var button = sender as Y6Button;

			button.ON = true;
			PlaySoundAsync(Beep.Normal);

			// Mirror of the direct-colour handler with the rows swapped: the AH076H row drives the
			// selection and the direct row is kept in step by index.
			for(int i = 0; i < MySmenuButtons.AH076H_Color_Buttons.Length; i++)
			{
				Y6Button tmp = MySmenuButtons.AH076H_Color_Buttons[i];
				
				if(!button.Equals(tmp))
				{
					tmp.ON = false;
					MySmenuButtons.DirectColor_Buttons[i].ON = false;
				}
				else
				{
					MySmenuButtons.DirectColor_Buttons[i].ON = true;

					if(chParam[ch].color == chParam[ch].narrow_color)
					{
						chParam[ch].color = chParam[ch].narrow_color = i;
					}
					else
					{
						chParam[ch].color = i;
					}
				}
			}

			MUST_FAST2.SetColor(ch,chParam[ch].color,chParam[ch].narrow_color);
		}
		
		//Span表示選択
		private void setup_spanPopup(int ch)
		{
			// Builds the span pop-up for one channel: a grid of span buttons inside a callout that
			// opens under the channel's Span button.
			Y6Button[] Span_Buttons = ButtonStore.Get_Select_SpanButtons(ch).Span_Buttons;
			
			var ToolButtons = ButtonStore.GetChButtons(ch);
			
			MouseEventHandler selectSpan = delegate(object so, MouseEventArgs ea)
			{
				if(ea.Button != MouseButtons.Left)
				{
					return;
				}

				// The handler is shared by all span buttons, so the pressed button's array
				// position is the span index; a sender not in the array is ignored.
				int index = Array.IndexOf(Span_Buttons, so);
				if(index != -1)
				{
					PlaySoundAsync(Beep.Normal);
					Span_Selected(ch, index);
				}
			};
			
			Timer local_Timer = new Timer();
			local_Timer = new Timer();
			// Auto-close delay: after the mouse leaves the menu, the callout closes 500 ms later
			// unless the mouse comes back in first.
			local_Timer.Interval = 500;

			EventHandler enterEvent = delegate(object so, EventArgs ea)
			{
				local_Timer.Stop();
			};
			// Restarting on each leave means the 500 ms always count from the last exit. Moving
			// from the box onto a button fires leave then enter, so the timer stops again straight
			// away.
			EventHandler leaveEvent = delegate(object so, EventArgs ea)
			{
				local_Timer.Stop();
				local_Timer.Start();
			};
			
			//吹き出しのメニュー本体
			KameBasicBox _layout_box = new KameBasicBox("layout_box");
			_layout_box.BackColor = ColorStore.AreaGray77;
			_layout_box.Size = new Size(182, 131);

			int busyou_x = 1;
			int busyou_y = 1;
			int n = 0 ;
			int m = 0;
			
			// Lays buttons out three per row. For the fifth button, m=1 and n=1, so it sits at x =
			// Width+1, y = Height+2+1.
			foreach(Y6Button tmp in Span_Buttons)
			{
				Point temp = new Point(m * tmp.Width + busyou_x,n * (tmp.Height+2) + busyou_y);
				
				tmp.Location = temp;
				tmp.ON = false;
				tmp.DoDraw();
				
				_layout_box.Controls.Add(tmp);
				m = m + 1;
				
				if(m == 3)
				{
					n = n + 1;
					m = 0;
				}
				
                tmp.MouseDown += selectSpan;
                tmp.MouseEnter += enterEvent;
                tmp.MouseLeave += leaveEvent;
			}
			
			//枠部分のマウスイベント。閉じなくて良いようにするのに必要
			_layout_box.MouseEnter += enterEvent;
			_layout_box.MouseLeave += leaveEvent;

			// The arrow offset puts the callout's arrow 4 pixels left of the box's horizontal
			// centre.
			var calloutWindow = CalloutHelper.GenNew(_layout_box, _layout_box.Width/2 - 4, ArrowDirection.Up);

			//マウスイベント関連
            local_Timer.Tick += delegate(object so, EventArgs ea)
            {
                // Detaching the callout from its parent is how it closes; the `ParentChanged`
                // handler below does the clean-up.
                calloutWindow.Parent = null;
            };
            
            calloutWindow.ParentChanged += delegate(object so, EventArgs ea)
            {
            	if (calloutWindow.Parent == null)
            	{
                    // `AllowFocus` doubles as an "is closed" flag for the Span button: false while
                    // the callout is open, restored here when it closes.
                    ToolButtons.Span_Button.AllowFocus = true;
                    
            		local_Timer.Stop();
            	}
            };
            
            calloutWindow.LostFocus += delegate(object so, EventArgs ea)
            {
                calloutWindow.Parent = null;
            };
            
            calloutWindow.KeyDown += new KeyEventHandler(delegate(object so, KeyEventArgs ea)
            {
                if (ea.KeyCode == Keys.Escape)
                {
                    calloutWindow.Parent = null;
                }
            });
            
			ToolButtons.Span_Button.MouseDown += new MouseEventHandler(delegate(object so, MouseEventArgs ea)
			{
				var button = so as Y6Button;
				// While the callout is open, `AllowFocus` is false, so pressing the Span button
				// again with any mouse button closes it instead of reopening it.
				if (!button.AllowFocus)
				{
					calloutWindow.Parent = null;
					return;
				}
				
				if (ea.Button != MouseButtons.Left)
				{
					return;
				}
				
                Console.WriteLine("Span_Button_MouseDown");
                
				if (calloutWindow.Parent == null)
				{
					KamePanel topLevel = this.TopLevel_Ground.GetTopLevelLayer();
					var topScreen = topLevel.PointToScreen(Point.Empty);
					// Offsetting by the negative screen origin of the top-level layer turns the
					// button's origin into that layer's client coordinates, which is where the
					// callout is placed.
					var popup_ref_bottomleft = ToolButtons.Span_Button.PointToScreen(new Point(-topScreen.X, -topScreen.Y));
                    var size = ToolButtons.Span_Button.Size;
                    
					topLevel.Controls.Add(calloutWindow); 
                    calloutWindow.BringToFront();
                    Global.ActivePopup = calloutWindow;
                    
					// Places the callout just below the button, shifted 40 pixels left.
					calloutWindow.Location = new Point(popup_ref_bottomleft.X - 40 ,popup_ref_bottomleft.Y + size.Height);
					calloutWindow.Focus();
					
					ToolButtons.Span_Button.AllowFocus = false;
					local_Timer.Stop();
					
					PlaySoundAsync(Beep.Normal);
				}
			});
			
			// Both channels start on span index 7; this only updates local display and does not
			// send a CAT write.
			SetSpan_Local(0,7);
			SetSpan_Local(1,7);
		}

		/// <summary>
		/// Used when the user picks a span: it updates the button image and asks the radio to
		/// change span. The local span state is left alone here.
		/// </summary>
		private void Span_Selected(int ch, int span)
		{
			MyChButtons ToolButtons =  ButtonStore.GetChButtons(ch);
			ToolButtons.Span_Button.ImageIndex = span;
			ToolButtons.Span_Button.DoDraw();

			_catWriteParam.Request(CatDataScope.CreateValSpan(ch,span));
		}

		/// <summary>
		/// Applies a span value locally for one channel: stores it in `chParam`, refreshes the
		/// scope footer and marks the matching span button.
		/// </summary>
		private void SetSpan_Local(int ch, int span)
		{
			chParam[ch].span = span;
			
			int freq_int = chParam[ch].start_freq;
			int zoom_int = SpanClass.FreqWidth(span);

			// The left and right frequency labels are only refreshed when `SpanClass.FreqWidth`
			// returns a positive width; otherwise the previous labels stay.
			if(zoom_int > 0)
			{
				int freq_int2 = freq_int + zoom_int;
				this.ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter.FreqLR( FreqFormat2.GetDispString(freq_int), FreqFormat2.GetDispString(freq_int2));
			}
			
			var left_bar = this.SpanMain.GetFooterData(span);
			this.ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter.RefreshImportList(left_bar);
			
			var Span_Button = ButtonStore.GetChButtons(ch).Span_Button;
			Span_Button.ImageIndex = span;
			Span_Button.DoDraw();
			
			var Span_Buttons = ButtonStore.Get_Select_SpanButtons(ch).Span_Buttons;
			// Lights only the button whose index equals `span`; an out-of-range span leaves every
			// button off.
			for(int i = 0; i < Span_Buttons.Length; i++)
			{
				Span_Buttons[i].ON = (span == i);
			}
		}
		
		//CW Speed & Pitch窓
		private void setup_SpeedPitchPopup()
		{
			SpeedPitchPopup = new SpeedPitchPopupWindow("SpeedPitchPopup");

			SpeedPitchPopup.MinimumSize = SpeedPitchPopup.Size;
			// The arrow offset is taken from `MoniPopup`'s width rather than from
			// `SpeedPitchPopup`'s.
			var calloutWindow = CalloutHelper.GenNew(
				SpeedPitchPopup,
				(this.MoniPopup.Width + 2) / 2 - 5, ArrowDirection.Up);


			//マウスイベント関連
            calloutWindow.ParentChanged += delegate
            {
            	if (calloutWindow.Parent == null)
            	{
                    AppToolButtons.PITCH_Button.AllowFocus = true;
            	}
            };
            
            calloutWindow.LostFocus += delegate
            {
                calloutWindow.Parent = null;
            };
            
            calloutWindow.KeyDown += delegate(object so, KeyEventArgs ea)
            {
                if (ea.KeyCode == Keys.Escape)
                {
                    calloutWindow.Parent = null;
                }
            };
            
            this.SpeedPitchPopup.Close_Button.MouseClick += delegate
            {
            	calloutWindow.Parent = null;
            };
            
            
			AppToolButtons.PITCH_Button.MouseDown += delegate (object so, MouseEventArgs ea)
			{
				var button = so as Y6Button;
				// Same open/close toggle as the Span button, but this handler does not check which
				// mouse button was pressed.
				if (!button.AllowFocus)
				{
					calloutWindow.Parent = null;
					return;
				}
				Console.WriteLine("PITCH_Button_MouseDown");
				if (calloutWindow.Parent == null)
				{
					KamePanel topLevel = TopLevel_Ground.GetTopLevelLayer();
					var topScreen = topLevel.PointToScreen(Point.Empty);
					var popup_ref_bottomleft = AppToolButtons.PITCH_Button.PointToScreen(new Point(-topScreen.X, -topScreen.Y));
                    var size = AppToolButtons.PITCH_Button.Size;
					topLevel.Controls.Add(calloutWindow);
					calloutWindow.BringToFront();
					Global.ActivePopup = calloutWindow;

					// Centres the callout horizontally under the PITCH button.
					calloutWindow.Location = new Point(popup_ref_bottomleft.X + size.Width / 2 - calloutWindow.Width / 2, popup_ref_bottomleft.Y + size.Height);
					calloutWindow.Focus();
					
					button.AllowFocus = false;
					
					PlaySoundAsync(Beep.Normal);
				}
			};
			
			setup_SpeedPitchPopupEvent();
		}
		
		private void setup_SpeedPitchPopupEvent()
		{
			var buttons = ButtonStore.GetSpeedPitchPopupButtons();
			
			// 速度関連処理
			{
				// CW speed starts at 4 wpm, the lowest value `ChangeCwSpeed` accepts, which puts
				// the slider at 0.
				int temp_filter = 4;
				
				SetCwSpeed_Local(temp_filter);
				
				// Slider changes go to the radio through the `_Remote` setters, while the starting
				// values above use the `_Local` setters and are not sent.
				this.SpeedPitchPopup.CwSpeedSlider.CurrentChanged = delegate(object so, int val)
				{
					SetCwSpeed_Remote(val);
				};
			}
			
			// pitch関連処理

			{
				int temp_filter = DEF_CW_PITCH_VAL;
				
				SetCwPitch_Local(temp_filter);

				this.SpeedPitchPopup.CwPitchSlider.CurrentChanged = delegate(object so, int val)
				{
					SetCwPitch_Remote(val);
				};
			}

			
		}
		
		private void SetCwSpeed_Remote(int val)
		{
			// The slider position is wpm minus 4, e.g. slider 16 sends 20 wpm and shows "20".
			int radio_val = val + 4;
			
			_catWriteParam.Request(CatDataKeySpeed.CreateVal(radio_val));
			
			this.SpeedPitchPopup.CwSpeedValue.NewBackgroundImage = TextImages.SpeedValue.GetTextImage(radio_val,0);
		}
		
		private void SetCwSpeed_Local(int val)
		{
			// Inverse of the remote mapping: 20 wpm puts the slider at 16.
			this.SpeedPitchPopup.CwSpeedSlider.Current = val - 4;
			this.SpeedPitchPopup.CwSpeedSlider.DoDraw();
			this.SpeedPitchPopup.CwSpeedValue.NewBackgroundImage = TextImages.SpeedValue.GetTextImage(val,0);
			
		}
		
		private void SetCwPitch_Remote(int val)
		{
			// The slider position is sent to the radio unchanged as the pitch index. The label
			// shows `index*10 + DEF_CW_PITCH_VAL`, e.g. slider 5 shows `DEF_CW_PITCH_VAL + 50`.
			_catWriteParam.Request(CatDataKeyPitch.CreateVal(val));
			
			int temp = val * 10 + DEF_CW_PITCH_VAL;
			
			this.SpeedPitchPopup.CwPitchValue.NewBackgroundImage = TextImages.PitchValue.GetTextImage(temp,0);
		}
		
		private void SetCwPitch_Local(int val)
		{
			// Turns a pitch value back into a slider step by subtracting `DEF_CW_PITCH_VAL` and
			// dividing by 10.
			this.SpeedPitchPopup.CwPitchSlider.Current = (val - DEF_CW_PITCH_VAL)/10;
			this.SpeedPitchPopup.CwPitchSlider.DoDraw();
			this.SpeedPitchPopup.CwPitchValue.NewBackgroundImage = TextImages.PitchValue.GetTextImage(val,0);
		}



		private void ChangeCwSpeed(CatDataKeySpeed cat_ks) {
			int ks = cat_ks.speed_wpm;
			// Values outside 4..60 wpm are ignored, so the slider only ever gets positions 0..56
			// from the radio.
			if(ks < 4 || ks > 60) return;
			SetCwSpeed_Local(ks);
		}
		
		private  void ChangeCwPitch(CatDataKeyPitch cat_kp)
		{
			int i_temp = cat_kp.index_300_1050_10step;
			
			// Pitch indexes outside 0..75 are ignored; in range, the index is turned into a pitch
			// value in 10-step units before the local update.
			if(i_temp < 0 || i_temp > 75)
			{
				return;
			}
			
			i_temp = i_temp * 10 + DEF_CW_PITCH_VAL;
			
			SetCwPitch_Local(i_temp);

		}


		//Speed表示選択
		private void setup_speedPopup(int ch)
		{
			Y6Button[] Speed_Buttons = ButtonStore.Get_Select_SpeedButtons(ch).Speed_Buttons;
			
			var ToolButtons = ButtonStore.GetChButtons(ch);
			
			MouseEventHandler selectSpan = delegate(object so, MouseEventArgs ea)
			{
				if(ea.Button != MouseButtons.Left)
				{
					return;
				}

				var button = so as Y6Button;
				button.ON = true;
				PlaySoundAsync(Beep.Normal);
				
				for(int i = 0; i < Speed_Buttons.Length; i++)
				{
					var tmp = Speed_Buttons[i];
					
					if(!button.Equals(tmp))
					{
						tmp.ON = false;
					}
					else
					{
						// `Speed_Selected` runs only for the pressed button; every other speed
						// button is switched off in the same pass.
						Speed_Selected(ch, i);
					}
				}
			};
			
			Timer local_Timer = new Timer();
			local_Timer = new Timer();
			local_Timer.Interval = 500;

			EventHandler enterEvent = delegate(object so, EventArgs ea)
			{
				local_Timer.Stop();
			};
			EventHandler leaveEvent = delegate(object so, EventArgs ea)
			{
				local_Timer.Stop();
				local_Timer.Start();
			};
			
			//吹き出しのメニュー本体
			KameBasicBox _layout_box = new KameBasicBox("layout_box");
			_layout_box.BackColor = ColorStore.AreaGray77;
			_layout_box.Size = new Size(304, 32);

			Point busyou = new Point(2, 1);

			foreach(Y6Button tmp in Speed_Buttons)
			{
				tmp.Location = busyou;
				tmp.DoDraw();
				_layout_box.Controls.Add(tmp);
				// Each button is placed right after the previous one, starting at (2,1), so button
				// k sits at x = 2 + k*Width when all widths are equal.
				busyou.Offset(tmp.Width, 0);
				
                tmp.MouseDown += selectSpan;
                tmp.MouseEnter += enterEvent;
                tmp.MouseLeave += leaveEvent;
			}
			
			//枠部分のマウスイベント。閉じなくて良いようにするのに必要
			_layout_box.MouseEnter += enterEvent;
			_layout_box.MouseLeave += leaveEvent;

			var calloutWindow = CalloutHelper.GenNew(_layout_box, _layout_box.Width/2 - 5 - 59, ArrowDirection.Up);

			//マウスイベント関連
            local_Timer.Tick += delegate(object so, EventArgs ea)
            {
            	// This callout closes through `MyClose` rather than by clearing `Parent` directly.
            	// Its `ParentChanged` handler still expects `Parent` to become null in order to
            	// reset `AllowFocus`.
            	calloutWindow.MyClose();
            };
            
            calloutWindow.ParentChanged += delegate
            {
            	if (calloutWindow.Parent == null)
            	{
                    ToolButtons.Speed_Button.AllowFocus = true;
                    
            		local_Timer.Stop();
            	}
            };
            
            calloutWindow.KeyDown += delegate(object so, KeyEventArgs ea)
            {
                if (ea.KeyCode == Keys.Escape)
                {
                	calloutWindow.MyClose();
                }
            };
            
            // The auto-close handler is created once here and attached each time the callout
            // opens, together with `Global.KameEvent.ActiveChangingWaitControl`.
            EventHandler local_ActiveChanging = calloutWindow.cre_ActiveChangingAutoCloseHandler();
            
			ToolButtons.Speed_Button.MouseDown += delegate (object so, MouseEventArgs ea)
			{
				var button = so as Y6Button;
				if (!button.AllowFocus) {
					calloutWindow.MyClose();
					return;
				}
				if (ea.Button != MouseButtons.Left) {
					return;
				}
				Console.WriteLine("Speed_Button_MouseDown");
				if (calloutWindow.Parent == null) {
					KamePanel topLevel = TopLevel_Ground.GetTopLevelLayer();
					var topScreen = topLevel.PointToScreen(Point.Empty);
					var popup_ref_bottomleft = ToolButtons.Speed_Button.PointToScreen(new Point(-topScreen.X, -topScreen.Y));
					var size = ToolButtons.Speed_Button.Size;
					topLevel.Controls.Add(calloutWindow); 
					calloutWindow.BringToFront();
					Global.ActivePopup = calloutWindow;
                    
					// The callout is placed below the Speed button and shifted 66 pixels left,
					// which matches the arrow offset of width/2 - 64 used when it is built.
					calloutWindow.Location = new Point(popup_ref_bottomleft.X - 66, popup_ref_bottomleft.Y + size.Height);
					calloutWindow.Focus();
					ToolButtons.Speed_Button.AllowFocus = false;
					local_Timer.Stop();
					
					calloutWindow.ActiveControlChanging = local_ActiveChanging;
					Global.KameEvent.ActiveChangingWaitControl = calloutWindow;
					
					PlaySoundAsync(Beep.Normal);
				}
			};
			
			// Starting speed: `em` begins at 3 and is decremented to 2, which lies inside the 0..4
			// clamp, so speed index 2 is selected and its button lit.
			int em = 3;
			em--;
			if(em < 0)
			{
				em = 0;
			}
			if(em > 4)
			{
				em = 4;
			}

			Speed_Selected(ch, em);
			Speed_Buttons[em].ON = true;
		}
		
		/// <summary>
		/// Sends the speed index to both the waterfall and the 3D history view in `MUST_FAST2`, and
		/// shows it on the channel's Speed button image.
		/// </summary>
		private void Speed_Selected(int ch, int speed)
		{
			chParam[ch].speed = speed;
			MUST_FAST2.SetWfSpeed(ch, speed);
			MUST_FAST2.Set3DHistorySpeed(ch, speed);
			
			MyChButtons ToolButtons =  ButtonStore.GetChButtons(ch);
			
			ToolButtons.Speed_Button.ImageIndex = speed;
			ToolButtons.Speed_Button.DoDraw();

		}

		
		//split
		private void setup_SplitPopup()
		{
			SplitPopup = new SplitPopupWindow("SplitPopup");
			
			SplitPopup.MinimumSize = SplitPopup.Size;
			var calloutWindow = CalloutHelper.GenNew(SplitPopup, (SplitPopup.Width + 2) / 2 - 5, ArrowDirection.Up);


			//マウスイベント関連
            calloutWindow.ParentChanged += delegate
            {
            	if (calloutWindow.Parent == null)
            	{
                    AppToolButtons.SPLIT_Button.AllowFocus = true;
            	}
            };
            
            calloutWindow.LostFocus += delegate
            {
                calloutWindow.Parent = null;
            };
            
            calloutWindow.KeyDown += delegate(object so, KeyEventArgs ea)
            {
                if (ea.KeyCode == Keys.Escape)
                {
                    calloutWindow.Parent = null;
                }
            };
            
            this.SplitPopup.Close_Button.MouseClick += delegate
            {
            	calloutWindow.Parent = null;
            };
            
			// This pop-up opens only on a right-button press. Other presses return before the
			// open/close check, so a left click does not close an open split pop-up.
			AppToolButtons.SPLIT_Button.MouseDown += delegate (object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Right)
				{
					return;
				}
				
				var button = so as Y6Button;
				if (!button.AllowFocus)
				{
					calloutWindow.Parent = null;
					return;
				}
				Console.WriteLine("SPLIT_Button_MouseDown");
				// Only FTDX10 shows the split-frequency display section, so the pop-up is 118
				// pixels high there and 64 otherwise.
				if(this.modelParam.radio == RadioType.FTDX10)
				{
					this.SplitPopup.SplitFreqDispTitle.Visible = true;
					SplitPopup.MaximumSize = new Size(284, 118);
				}
				else
				{
					this.SplitPopup.SplitFreqDispTitle.Visible = false;
					SplitPopup.MaximumSize = new Size(284, 64);
				}
				SplitPopup.Size = SplitPopup.MaximumSize;
				// The callout is rebuilt to match the new size. Because `calloutWindow` is a
				// captured local, every closure in this method that reads it afterwards uses the
				// returned window.
				calloutWindow = CalloutHelper.GenChange(calloutWindow, SplitPopup, (SplitPopup.Width + 2) / 2 - 5, ArrowDirection.Up);
				if (calloutWindow.Parent == null)
				{
					KamePanel topLevel = TopLevel_Ground.GetTopLevelLayer();
					var topScreen = topLevel.PointToScreen(Point.Empty);
					var popup_ref_bottomleft = AppToolButtons.SPLIT_Button.PointToScreen(new Point(-topScreen.X, -topScreen.Y));
                    var size = AppToolButtons.SPLIT_Button.Size;
                    
					MySplitPopupButtons popupButtons = ButtonStore.GetSplitPopupButtons();
					
					int i = 0;
					// Lights the display-mode button whose position equals `_SplitFreqDisplay`
					// each time the pop-up opens.
					foreach(var button2 in popupButtons.SplitFreqDisp_Buttons)
					{
						button2.ON = i == this._SplitFreqDisplay;
						i++;
					}
					
					topLevel.Controls.Add(calloutWindow); 
					calloutWindow.BringToFront();
					Global.ActivePopup = calloutWindow;
                    
					calloutWindow.Location = new Point(popup_ref_bottomleft.X + size.Width / 2 - calloutWindow.Width / 2, popup_ref_bottomleft.Y + size.Height);
					calloutWindow.Focus();
					
					button.AllowFocus = false;

					// Asks the radio for its current quick-split frequency; the reply is expected
					// to come back through `ChangeQSFreq`.
					this._catWriteParam.Request(CatDataEx_QUICK_SPLIT_FREQ.CreateRead());
					
					PlaySoundAsync(Beep.Normal);
				}
			};
			
			setup_SplitPopupEvent();
		}
		
		private void setup_SplitPopupEvent()
		{
			var popupButtons = ButtonStore.GetSplitPopupButtons();
			// All these handlers ignore the loop index; the pressed button is found by sender
			// inside the shared handler.
			for(int i = 0; i < popupButtons.QS_Input_Buttons.Length; i++)
			{
				var button = popupButtons.QS_Input_Buttons[i];
				button.MouseDown += delegate(object so, MouseEventArgs ea)
				{
					QSInput_Buttons_MouseDown(so,ea);
				};
			}


			{
				// The quick-split slider starts at offset 5, i.e. slider position 25 and
				// `_SplitFreq` 5000.
				int val = 5;
				
				SetQSFreq_Local(val);
				
				SplitPopup.QSFreqSlider.CurrentChanged = delegate(object so, int val1)
				{
					SetQSFreq_Remote(val1);
				};
			}
			
			// Despite its name, `ch` here is only the display-mode button index.
			for(int ch = 0; ch < popupButtons.SplitFreqDisp_Buttons.Length; ch++) {
				var button = popupButtons.SplitFreqDisp_Buttons[ch];
				button.MouseDown += delegate(object so, MouseEventArgs ea)
				{
					SplitFreqDisp_Buttons_MouseDown(so,ea);
				};
			}
		}
		
		private void SetQSFreq_Local(int val)
		{
			// The offset is in kHz-like units of 1000, e.g. -3 gives -3000. The slider is shifted
			// by 20, so offsets -20..20 map to positions 0..40.
			this._SplitFreq = val * 1000;
			this.SplitPopup.QSFreqSlider.Current = val + 20;
			this.SplitPopup.QSFreqSlider.DoDraw();

			// The extra flag passed to the label renderer is 1 only when the value is exactly 5.
			int temp_plus = val == 5 ? 1 : 0;
			
			this.SplitPopup.QSFreqValue.NewBackgroundImage = TextImages.QSFreqValue.GetTextImage(val, temp_plus);
		}
		
		private void SetQSFreq_Remote(int val)
		{
			// Inverse of the local mapping: slider position 25 gives offset 5 and `_SplitFreq`
			// 5000.
			int index = val - 20;
			this._SplitFreq = index * 1000;

			// On FT710 the offset is only kept locally and shown, with no CAT write sent to the
			// radio.
			if(this.modelParam.radio != RadioType.FT710)
			{
				this._catWriteParam.Request(CatDataEx_QUICK_SPLIT_FREQ.CreateVal(index));
			}

			int temp_plus = index == 5 ? 1 : 0;
			
			this.SplitPopup.QSFreqValue.NewBackgroundImage = TextImages.QSFreqValue.GetTextImage(index, temp_plus);
		}

		/// <summary>
		/// Radio-style selection over the quick-split input buttons. The index of the pressed
		/// button is sent to the radio; a sender not in the array leaves `index` at -1 and sends
		/// nothing.
		/// </summary>
		private void QSInput_Buttons_MouseDown(object sender, MouseEventArgs e)
		{
			int index = -1;
			
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			
			MySplitPopupButtons popupButtons = ButtonStore.GetSplitPopupButtons();
			
			var button = sender as Y6Button;

			button.ON = true;
			PlaySoundAsync(Beep.Normal);
			
			for(int i = 0; i < popupButtons.QS_Input_Buttons.Length; i++)
			{
				Y6Button tmp = popupButtons.QS_Input_Buttons[i];
				
				if(!button.Equals(tmp))
				{
					tmp.ON = false;
				}
				else
				{
					index = i;
				}
			}

			if(index < 0)
			{
				return;
			}

			this._catWriteParam.Request(CatDataEx_QUICK_SPLIT_INPUT.CreateVal(index));
		}
		
		/// <summary>
		/// Same radio-style selection for the split-frequency display mode. The chosen index is
		/// stored in `_SplitFreqDisplay` before `RefreshSplitFreqDelta` redraws using it.
		/// </summary>
		private void SplitFreqDisp_Buttons_MouseDown(object sender, MouseEventArgs e) {
			int index = -1;
			
			if(e.Button != MouseButtons.Left) {
				return;
			}
			MySplitPopupButtons popupButtons = ButtonStore.GetSplitPopupButtons();
			var button = sender as Y6Button;

			button.ON = true;
			PlaySoundAsync(Beep.Normal);
			for(int i = 0; i < popupButtons.SplitFreqDisp_Buttons.Length; i++) {
				Y6Button tmp = popupButtons.SplitFreqDisp_Buttons[i];
				if(!button.Equals(tmp)) {
					tmp.ON = false;
				} else {
					index = i;
				}
			}

			if(index < 0) {
				return;
			}
			
			this._SplitFreqDisplay = index;
			
			this.RefreshSplitFreqDelta();
		}

		//quick split input OFF/ON
		private void ChangeQSInput(CatDataEx_QUICK_SPLIT_INPUT cat_input) 
		{
			int index = cat_input.enable_index;
			// Only indexes 0 and 1 are accepted; anything else leaves the buttons as they are.
			if(index < 0 || index > 1)
			{
				return;
			}
			
			MySplitPopupButtons popupButtons = ButtonStore.GetSplitPopupButtons();
			
			for(int i = 0; i < popupButtons.QS_Input_Buttons.Length; i++)
			{
				var tmp = popupButtons.QS_Input_Buttons[i];
				tmp.ON = (i == index);
			}
		}

		//quick split frequency
		private  void ChangeQSFreq(CatDataEx_QUICK_SPLIT_FREQ cat_freq)
		{
			int i_temp = cat_freq.Freq;

			// Offsets outside -20..20 are ignored; accepted values go through the same local
			// setter as the startup value, so the radio's value is shown without being written
			// back.
			if(i_temp < -20 || i_temp > 20)
			{
				return;
			}

			this.SetQSFreq_Local(i_temp);
		}

	}
}
