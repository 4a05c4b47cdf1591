/*
 * Covers two jobs for the main form: network diagnostics written to _yDetailLog, and per-channel
 * oscilloscope level/time and meter popups with their meter display. Level, time and TX-level
 * buttons build a five-digit type-7 CatDataScope write request without touching chParam. The
 * ChangeOSC* handlers are where type-7 values are copied into chParam for both channels and the
 * button states are set. For the meters, meterTimer sends a special-meter read request.
 * ChangeMeterValue stores each reading, and MeterValueUpdate turns the average of the last three
 * readings into needle positions. MeterLevelDraw then renders those positions as analog or bar
 * images.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Management;

namespace ZalsaRen
{
	internal partial class frmTopMain : Form
	{
        /// <summary>
        /// Appends item to the WQL WHERE clause and runs the query. DHCPEnabled is logged only when
        /// exactly one adapter matches and that adapter is IP-enabled. Zero or several matches log
        /// nothing.
        /// </summary>
        private void Win32_NetworkAdapterConfiguration(string item)
        {
            string psQuery = "SELECT * FROM Win32_NetworkAdapterConfiguration WHERE " + item;
            ManagementObjectSearcher mos = new ManagementObjectSearcher(psQuery);
            ManagementObjectCollection moc = mos.Get();
            
            if (moc != null)
            {
                if (moc.Count == 1)
                {
                    foreach (ManagementObject mo in moc)
                    {
                        if ((bool)mo["IPEnabled"] == true)
                        {
                            _yDetailLog.WriteLine("  DHCP: " + mo["DHCPEnabled"]);
                            continue;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Scans every interface for one whose Id equals id, skipping loopback and tunnel types. It
        /// logs link status and then each address list with its index. An unknown id logs nothing.
        /// </summary>
        private void network_config_report(String id)
        {
	        NetworkInterface[] nicArr =  NetworkInterface.GetAllNetworkInterfaces();

	        foreach (NetworkInterface nic in nicArr) 
	        {
                if (nic.Id == id)
                {
                    if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        if (nic.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                        {
                            _yDetailLog.WriteLine("  Link Status: {0}", nic.OperationalStatus);

                            IPInterfaceProperties ipProps = nic.GetIPProperties();
                            if (ipProps != null)
                            {
                                for ( int i = 0; i < ipProps.UnicastAddresses.Count; ++i)
                                {
                                    UnicastIPAddressInformation uip = ipProps.UnicastAddresses[i];
                                    // IPv6 addresses have no IPv4 mask, so only the address is
                                    // written for them.
                                    if (uip.Address.AddressFamily == AddressFamily.InterNetworkV6) {
                                       _yDetailLog.WriteLine("  IP[{0}]: {1}", i, uip.Address);
                                        
                                    }
                                    else {
                                        _yDetailLog.WriteLine("  IP[{0}]: {1} {2}", i, uip.Address, uip.IPv4Mask); // null mask is possible
                                    }
                                }

                                for ( int i = 0; i < ipProps.GatewayAddresses.Count; ++i)
                                {
                                    GatewayIPAddressInformation gip = ipProps.GatewayAddresses[i];
                                    {
                                        _yDetailLog.WriteLine("  Gateway[{0}]: {1}", i, gip.Address);
                                    }
                                }
                                for ( int i = 0; i < ipProps.DnsAddresses.Count; ++i)
                                {
                                    IPAddress ip = ipProps.DnsAddresses[i];
                                    {
                                        _yDetailLog.WriteLine("  DNS[{0}]: {1}", i, ip.ToString());
                                    }
                                }
                                for (int i = 0; i < ipProps.DhcpServerAddresses.Count; ++i)
                                {
                                    IPAddress ip = ipProps.DhcpServerAddresses[i];
                                    {
                                        _yDetailLog.WriteLine("  DHCP[{0}]: {1}", i, ip.ToString());
                                    }
                                }
                                for (int i = 0; i < ipProps.WinsServersAddresses.Count; ++i)
                                {
                                    IPAddress wip = ipProps.WinsServersAddresses[i];
                                    {
                                        _yDetailLog.WriteLine("  WINS[{0}]: {1}", i, wip.ToString());
                                    }
                                }
                            }
                       
                        }
                    }
                }
	        }

        }

		/// <summary>
		/// Builds the level/time popup for channel ch inside a cyan one-pixel frame. A left click
		/// on the channel's scope graph layer opens it. Auto-hide works through local_Timer:
		/// leaving the popup while it is open starts the timer, entering stops it, and a tick hides
		/// the popup.
		/// </summary>
		private void setup_lvltimePopup(int ch)
		{
			LvlTimePopup[ch] = new LvlTimePopupWindow(nameof(LvlTimePopup), ch);

			Timer local_Timer = new Timer();
			local_Timer = new Timer();
			local_Timer.Interval = METER_TIMER;

			var frame_box = new WellavioFrame("frame_box");
			frame_box.FrameColor = ColorStore.FrameCyan;
			frame_box.FramePadding = new Padding(1);
			// The frame is pinned to the popup size plus 2 so the 1-pixel padding fits on each
			// side; a 200x100 popup gives a 202x102 frame.
			frame_box.MaximumSize = frame_box.MinimumSize = new Size(LvlTimePopup[ch].Width + 2, LvlTimePopup[ch].Height + 2);
			LvlTimePopup[ch].Dock = DockStyle.Fill;
			frame_box.Controls.Add(LvlTimePopup[ch]);
			// Keeps the frame pinned to the popup when the popup resizes later.
			LvlTimePopup[ch].SizeChanged += (so, ea) =>
			{
				frame_box.MaximumSize = frame_box.MinimumSize = new Size(LvlTimePopup[ch].Width + 2, LvlTimePopup[ch].Height + 2);
			};
			var popup = new PopupBox(frame_box);
			// Captured by the lambdas below and kept in step by Opened and Closed, so the leave
			// handler knows whether the popup is showing.
			bool popup_opened = false;

			ChWindow_G2_3[ch].ChScope_AF_OSC.GraphLayer.MouseDown += (so, ea) =>
			{
				if (ea.Button != MouseButtons.Left) return;
				Console.WriteLine("ChScope_AF_OSC_MouseDown");
				PlaySoundAsync(Beep.Normal);

				Global.ActiveDropdown = popup;
				// The x offset moves the popup left by half the frame width so it centres on the
				// click; y places it 5 pixels above the click point.
				popup.Show(so as Control, ea.X - frame_box.Width / 2, ea.Y - 5);
			};

			LvlTimePopup[ch].Close_Button.MouseDown += (so, ea) =>
			{
				popup.Hide();
			};
            popup.Opened += (so, ea) =>
            {
                popup_opened = true;
            };
			// Stopping the timer on close keeps a pending tick from acting after the popup is
			// already gone.
			popup.Closed += (so, ea) =>
			{
				popup_opened = false;
				local_Timer.Stop();
			};
			local_Timer.Tick += (so, ea) =>
			{
				local_Timer.Stop();
				popup.Hide();
			};
			EventHandler eventEnterHandler = (so, ea) =>
			{
				local_Timer.Stop();
			};
			// The timer is restarted only while the popup is open, so leaving after it has closed
			// does not arm it.
			EventHandler eventLeaveHandler = (so, ea) =>
			{
				local_Timer.Stop();
				if (popup_opened) local_Timer.Start();
			};

			// These enter/leave handlers are the only place local_Timer is started, so auto-hide
			// depends on this registration.
			WellavioPanel.SetMouseEnterLeaveChildlen(LvlTimePopup[ch], eventEnterHandler, eventLeaveHandler);

			setup_LvlTimePopupEvent(ch);
		}

		/// <summary>
		/// Each lambda captures ch, so one shared handler per button kind knows which channel's
		/// panel was clicked. The clicked button itself arrives as the sender.
		/// </summary>
		private void setup_LvlTimePopupEvent(int ch)
		{
			var lvltimePanel = ButtonStore.GetSelect_LvlTimeButtons(ch);

			for (var i = 0; i < lvltimePanel.txLevel_Buttons.Length; ++i)
			{
				var button = lvltimePanel.txLevel_Buttons[i];
				button.MouseDown += (so, ea) => { TxLevel_Buttons_MouseDown(ch, so, ea); };
			}
			for (var i = 0; i < lvltimePanel.Level_Buttons.Length; ++i)
			{
				var button = lvltimePanel.Level_Buttons[i];
				button.MouseDown += (so, ea) => { Level_Buttons_MouseDown(ch, so, ea); };
			}
			for (var i = 0; i < lvltimePanel.Time_Buttons.Length; ++i)
			{
				var button = lvltimePanel.Time_Buttons[i];
				button.MouseDown += (so, ea) => { Time_Buttons_MouseDown(ch, so, ea); };
			}
		}

		/// <summary>
		/// Radio-group behaviour: the clicked button is switched on and every other TX-level button
		/// off. The index of the clicked one is passed to TxLevel_Selected. A sender not found in
		/// the group is switched on but sends nothing.
		/// </summary>
		private void TxLevel_Buttons_MouseDown(int ch, object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;
			var p = ButtonStore.GetSelect_LvlTimeButtons(ch);
			var button = sender as Y6Button;

			button.ON = true;
			PlaySoundAsync(Beep.Normal);
			for (var i = 0; i < p.txLevel_Buttons.Length; ++i)
			{
				var btn = p.txLevel_Buttons[i];
				if (!button.Equals(btn))
				{
					btn.ON = false;
				}
				else
				{
					TxLevel_Selected(ch, i);
				}
			}
		}

		private void Level_Buttons_MouseDown(int ch, object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;
			var p = ButtonStore.GetSelect_LvlTimeButtons(ch);
			var button = sender as Y6Button;

			button.ON = true;
			PlaySoundAsync(Beep.Normal);
			for (var i = 0; i < p.Level_Buttons.Length; ++i)
			{
				var btn = p.Level_Buttons[i];
				if (!button.Equals(btn))
				{
					btn.ON = false;
				}
				else
				{
					Level_Selected(ch, i);
				}
			}
		}

		private void Time_Buttons_MouseDown(int ch, object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;
			var p = ButtonStore.GetSelect_LvlTimeButtons(ch);
			var button = sender as Y6Button;

			button.ON = true;
			PlaySoundAsync(Beep.Normal);
			for (var i = 0; i < p.Time_Buttons.Length; ++i)
			{
				var btn = p.Time_Buttons[i];
				if (!button.Equals(btn))
				{
					btn.ON = false;
				}
				else
				{
					Time_Selected(ch, i);
				}
			}
		}

		/// <summary>
		/// Builds a five-character string ordered attenuator, level, time, TX level, then a fixed
		/// '0'. Only the TX-level digit comes from val; the rest come from chParam. With att 1,
		/// level 2, time 3 and val 0 it sends "12300". chParam itself changes only in
		/// ChangeOSCTxLevel.
		/// </summary>
		private void TxLevel_Selected(int ch, int val)
		{
			if (val < 0 || val > 2) return;

			string tx_data = string.Format("{0:0}{1:0}{2:0}{3:0}0",
							   chParam[ch].af_fft_att, chParam[ch].osc_level, chParam[ch].osc_time, val);
			_catWriteParam.Request(CatDataScope.CreateVal(0, 7, tx_data));
		}

		/// <summary>
		/// Same layout as TxLevel_Selected, but val fills the second position (level), range 0 to
		/// 2.
		/// </summary>
		private void Level_Selected(int ch, int val)
		{
			if (val < 0 || val > 2) return;

			string tx_data = string.Format("{0:0}{1:0}{2:0}{3:0}0",
							   chParam[ch].af_fft_att, val, chParam[ch].osc_time, chParam[ch].osc_txlevel);
			_catWriteParam.Request(CatDataScope.CreateVal(0, 7, tx_data));
		}

		/// <summary>
		/// val fills the third position (time) and may range 0 to 5. With att 0, level 1, val 5 and
		/// TX level 2 it sends "01520".
		/// </summary>
		private void Time_Selected(int ch, int val)
		{
			if (val < 0 || val > 5) return;

			string tx_data = string.Format("{0:0}{1:0}{2:0}{3:0}0",
							   chParam[ch].af_fft_att, chParam[ch].osc_level, val, chParam[ch].osc_txlevel);
			_catWriteParam.Request(CatDataScope.CreateVal(0, 7, tx_data));
		}

		/// <summary>
		/// Acts only on type-7 data and ignores TX levels outside 0 to 2. The value is applied to
		/// both channels 0 and 1. On each panel, only the button whose index equals val is left on.
		/// </summary>
		private void ChangeOSCTxLevel(CatDataScope cat_sc)
		{
			if (cat_sc.Type == 7)
			{
				int val = cat_sc.OSC_TxLevel;
				if (val < 0 || val > 2) return;
				for (var i = 0; i < 2; ++i)
				{
					chParam[i].osc_txlevel = val;

					var p = ButtonStore.GetSelect_LvlTimeButtons(i);
					for (var ii = 0; ii < p.txLevel_Buttons.Length; ++ii)
					{
						var btn = p.txLevel_Buttons[ii];
						btn.ON = (ii == val);
					}
				}
			}
		}

		/// <summary>
		/// Same handling as ChangeOSCTxLevel, for the level value into chParam[].osc_level.
		/// </summary>
		private void ChangeOSCLevel(CatDataScope cat_sc)
		{
			if (cat_sc.Type == 7)
			{
				int val = cat_sc.OSC_Level;
				if (val < 0 || val > 2) return;
				for (var i = 0; i < 2; ++i)
				{
					chParam[i].osc_level = val;

					var p = ButtonStore.GetSelect_LvlTimeButtons(i);
					for (var ii = 0; ii < p.Level_Buttons.Length; ++ii)
					{
						var btn = p.Level_Buttons[ii];
						btn.ON = (ii == val);
					}
				}
			}
		}
		/// <summary>
		/// Same handling for the time value, range 0 to 5. It also redraws the time value on each
		/// channel's scope.
		/// </summary>
		private void ChangeOSCTime(CatDataScope cat_sc)
		{
			if (cat_sc.Type == 7)
			{
				int val = cat_sc.OSC_Time;
				if (val < 0 || val > 5) return;
				for (var i = 0; i < 2; ++i)
				{
					chParam[i].osc_time = val;

					var p = ButtonStore.GetSelect_LvlTimeButtons(i);
					for (var ii = 0; ii < p.Time_Buttons.Length; ++ii)
					{
						var btn = p.Time_Buttons[ii];
						btn.ON = (ii == val);
					}
					ChWindow_G2_3[i].ChScope_AF_OSC.DrawTimeVal(val);
				}
			}
		}

		/// <summary>
		/// Lays out the meter-type buttons for channel ch in a row inside layout_box, which is
		/// shown in a callout under the meter area. The callout closes on a 500 ms timer after the
		/// mouse leaves, on lost focus, on Escape, or on a second click on the meter area.
		/// </summary>
		private void setup_MeterPopup(int ch)
		{
            MyMeterPopupButtons my_buttons = ButtonStore.GetMyMeterPopupButtons(ch);
			Y6Button[] MeterPopup_buttons = my_buttons.Meter_Buttons;
			Y6Button Analog_Buttons = my_buttons.Analog_Buttons;

			MouseEventHandler MouserEventHandler = (so, ea) =>
			{
				if (ea.Button != MouseButtons.Left) return;
				var button = so as Y6Button;

				button.ON = true;
				PlaySoundAsync(Beep.Normal);
				for (var i = 0; i < MeterPopup_buttons.Length; ++i)
				{
					var btn = MeterPopup_buttons[i];
					if (!button.Equals(btn))
					{
						btn.ON = false;
					}
					else
					{
						MeterButton_Selected(ch, i);
					}
				}
			};

			MouseEventHandler Analog_MouseEventHandler = (so, ea) =>
			{
				if (ea.Button != MouseButtons.Left) return;
				var button = so as Y6Button;

				button.ON = !button.ON;
				AnalogButton_Selected(ch, button.ON);
				PlaySoundAsync(Beep.Normal);
			};

			Timer local_Timer = new Timer();
			local_Timer = new Timer();
			local_Timer.Interval = 500;

			EventHandler eventEnterHandler = (so, ea) =>
			{
				local_Timer.Stop();
			};
			EventHandler eventLeaveHandler = (so, ea) =>
			{
				local_Timer.Stop();
				local_Timer.Start();
			};

			var layout_box = new WellavioBasicBox("layout_box");
			layout_box.BackColor = ColorStore.AreaGray128;
			var location = new Point(1, 1);
			for (var i = 0; i < MeterPopup_buttons.Length; ++i)
			{
				var button = MeterPopup_buttons[i];
				button.Location = location;
				button.DoDraw();
				layout_box.Controls.Add(button);
				// Each button overlaps the previous one by 2 pixels. With 54-pixel buttons the x
				// positions are 1, 53, 105 and so on.
				location.Offset(button.Width - 2, 0);
				button.MouseDown += MouserEventHandler;
				button.MouseEnter += eventEnterHandler;
				button.MouseLeave += eventLeaveHandler;
			}
			layout_box.MouseEnter += eventEnterHandler;
			layout_box.MouseLeave += eventLeaveHandler;


			WellavioBasicBox calloutWindow = new WellavioBasicBox(nameof(calloutWindow));
            // Removing the parent is how the callout is closed; ParentChanged then does the
            // cleanup.
            local_Timer.Tick += (so, ea) => {
                calloutWindow.Parent = null;
            };

            // Every close path ends here. It lets the meter area open the callout again and stops
            // the auto-close timer.
            calloutWindow.ParentChanged += (so, ea) => 
            {
                if (calloutWindow.Parent == null)
                {
                    ChWindow_G2_3[ch].ChOpeWindow_G1.MeterArea_G1.AllowFocus = true;

                    local_Timer.Stop();
                }
			};

			calloutWindow.LostFocus += (so, ea) =>
			{
				calloutWindow.Parent = null;
			};

			calloutWindow.KeyDown += (so, ea) =>
			{
				if (ea.KeyCode == Keys.Escape)
				{
					calloutWindow.Parent = null;
				}
			};

			ChWindow_G2_3[ch].ChOpeWindow_G1.MeterArea_G1.MouseDown += (so, ea) =>
			{
                // These two models hide button 6 and use a narrower box (316 against 368), so the
                // box width always matches the visible buttons.
                if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
                {
                    MeterPopup_buttons[6].Visible = false;
                    layout_box.Size = new Size(316, 32);
                }
                else
                {
                    MeterPopup_buttons[6].Visible = true;
                    layout_box.Size = new Size(368, 32);
                }

                // The arrow offset is half the box width plus border, less 5: (368 + 2) / 2 - 5 =
                // 180. The returned box replaces calloutWindow, and the lambdas capture the
                // variable, so they see the new value.
                calloutWindow = CalloutHelper.GenChange(calloutWindow, layout_box, (layout_box.Width + 2) / 2 - 5, ArrowDirection.Up);

				var sender = so as WellavioBasicBox;
				// AllowFocus is false while the callout is open, so a click on the meter area
				// closes it instead of reopening it.
				if (!sender.AllowFocus)
				{
					calloutWindow.Parent = null;
					return;
				}

				if (ea.Button != MouseButtons.Left)
					return;

				Console.WriteLine("MeterArea_G1_MouseDown");
				if (calloutWindow.Parent == null)
				{
					var the_parent = TopLevel_Ground.GetTopLevelLayer();
					var parent_point = the_parent.PointToScreen(Point.Empty);
					// Negating the top-level layer's screen origin turns the sender's origin into
					// layer coordinates. With the layer at screen (100,50) and the sender at
					// screen (300,200), the result is (200,150).
					var button_point = sender.PointToScreen(new Point(-parent_point.X, -parent_point.Y));
					var button_size = sender.Size;
					the_parent.Controls.Add(calloutWindow);
					calloutWindow.BringToFront();
					Global.ActivePopup = calloutWindow;
					// Centres the callout under the meter area. For a 240-wide sender and a
					// 370-wide callout, x = 200 + 120 - 185 = 135, and y sits just below the
					// sender's bottom edge.
					calloutWindow.Location = new Point(button_point.X + button_size.Width / 2 - calloutWindow.Width / 2, button_point.Y + button_size.Height);
                    calloutWindow.Focus();
                    // Marks the callout as open for the AllowFocus check above; ParentChanged sets
                    // it back on close.
                    sender.AllowFocus = false;

                    local_Timer.Stop();
                    PlaySoundAsync(Beep.Normal);
                }
            };
		}

		private void MeterButton_Selected(int ch, int val)
		{
			ChangeMeterType(ch, val);
		}

		/// <summary>
		/// Turns on only the button at index val, compared by reference, and turns all others off.
		/// val must be a valid index into the button array.
		/// </summary>
		private void SetMeterButton(int ch, int val)
		{
            MyMeterPopupButtons my_buttons = ButtonStore.GetMyMeterPopupButtons(ch);
            Y6Button[] MeterPopup_buttons = my_buttons.Meter_Buttons;

			var button = MeterPopup_buttons[val];
			for (var i = 0; i < MeterPopup_buttons.Length; ++i)
			{
				var btn = MeterPopup_buttons[i];
				if (!object.ReferenceEquals(btn, button))
				{
					btn.ON = false;
				}
				else
				{
					btn.ON = true;
				}
			}
		}

		private void AnalogButton_Selected(int ch, bool status)
		{
			ChangeMeterAnalog(ch, status);
		}

		private void SetAnalogButton(int ch, bool status)
		{
            var Analog_Buttons = ButtonStore.GetMyMeterPopupButtons(ch).Analog_Buttons;
			Analog_Buttons.ON = status;
		}

		#region Meter

		/// <summary>
		/// Both bar renderers share one BarMeterImages and take the size of the receive 100W PO bar
		/// image. Channel 0 starts on the PO background and channel 1 on ALC. The poll interval
		/// comes from the ini entry Debug/MeterInterval, falling back to METER_TIMER. Three history
		/// slots are created for the averaging in MeterValueUpdate.
		/// </summary>
		private void setup_meter()
		{
			var barImages = new BarMeterImages();

			BarRenderer[0] = new BarMeterRenderer(MeterTypeBarImage.Table.R100W.POW.Size, barImages);
			BarRenderer[1] = new BarMeterRenderer(MeterTypeBarImage.Table.R100W.POW.Size, barImages);
            ChWindow_G2_3[0].ChOpeWindow_G1.MeterArea_G1.BackgroundImage = MeterTypeBarImage.Table.R100W.POW;
            ChWindow_G2_3[1].ChOpeWindow_G1.MeterArea_G1.BackgroundImage = MeterTypeBarImage.Table.R100W.ALC;

            AnalogMeterResource = new AnalogMeterClass();

            meterTimer.Interval = Global.theIniFile.GetPrivateProfileInt("Debug", "MeterInterval", METER_TIMER);

			meterTimer.Tick += new EventHandler(meterTimer_Tick);
			for (int i = 0; i < 3; ++i)
			{
				_meter_hist[i] = new MeterValueClass();
			}
		}

		private void MeterPolling(bool enable)
		{
			meterTimer.Enabled = enable;

		}

		/// <summary>
		/// No read is requested unless _RemoteRunning is set, so pausing remote operation also
		/// pauses meter polling.
		/// </summary>
		private void meterTimer_Tick(object sender, EventArgs e)
		{
			if (_RemoteRunning == false) return;
			_catWriteParam.Request(CatDataSpecialMeter.CreateRead());
		}

		/// <summary>
		/// Keeps a three-slot ring buffer of readings. The position is wrapped before writing, so
		/// pos 2 writes slot 2 and becomes 3, and the next call wraps to slot 0. All three slots
		/// are summed and divided by 3 through MeterValueClass operators. The averages become the S
		/// needles (_needle_id), the PO needle, and each channel's selected-type needle
		/// (_tx_needle_id).
		/// </summary>
		private void MeterValueUpdate()
		{
			_meter_hist_pos %= 3;
			_meter_value.CopyTo(_meter_hist[_meter_hist_pos]);

			_meter_hist_pos++;

			// Average 3times AD
			var sum = new MeterValueClass();
			for (int i = 0; i < 3; ++i)
			{
				sum += _meter_hist[i];
			}
			MeterValueClass avg = sum / 3;

			int calc_needle;

			// SMeter
			int val = avg.S_MAIN;
			calc_needle = CalcNeedlePosition(val);
			if (calc_needle != _needle_id[0])
			{
				_needle_id[0] = calc_needle;
			}

			val = avg.S_SUB;
			calc_needle = CalcNeedlePosition(val);
			if (calc_needle != _needle_id[1])
			{
				_needle_id[1] = calc_needle;
			}

			// PO
			val = avg.PO;
			calc_needle = CalcNeedlePosition(val);
			_po_needle_id = calc_needle;

			val = meterGetTypeValue(0, avg);
			calc_needle = CalcNeedlePosition(val);
			_tx_needle_id[0] = calc_needle;

			val = meterGetTypeValue(1, avg);
			calc_needle = CalcNeedlePosition(val);
			_tx_needle_id[1] = calc_needle;

		}

		/// <summary>
		/// Scales a 0 to 255 reading to 0 to 180 with a 5% gain, rounding half away from zero. 128
		/// gives 94.87, which rounds to 95. From 244 upward the result passes 180 and is clamped,
		/// so 255 also gives 180. Negative input is not clamped.
		/// </summary>
		private static int CalcNeedlePosition(int val)
		{
			// gain correction 
			int pos = (int)Math.Round((double)val * 1.05 / 255.0 * 180, MidpointRounding.AwayFromZero);
			if (pos > 180)
			{
				pos = 180;             // POffsetの掛け算による255overを救済
			}
			return pos;
		}

		/// <summary>
		/// With Debug_F1 set, a console line is printed only when some field differs from the
		/// stored reading, so repeated identical readings stay quiet. All nine fields are then
		/// copied and the needles recomputed.
		/// </summary>
		private void ChangeMeterValue(CatDataSpecialMeter cat_spm)
		{
			if (Debug_F1)
			{
				if (_meter_value.S_MAIN != cat_spm.S_MAIN
					|| _meter_value.S_SUB != cat_spm.S_SUB
					|| _meter_value.PO != cat_spm.PO
					|| _meter_value.SWR != cat_spm.SWR
					|| _meter_value.COMP != cat_spm.COMP
					|| _meter_value.ALC != cat_spm.ALC
					|| _meter_value.VDD != cat_spm.VDD
					|| _meter_value.ID != cat_spm.ID
					|| _meter_value.TEMP != cat_spm.TEMP
					)
				{
					Console.WriteLine("S_MAIN={0} S_SUB={1} PO={2} SWR={3} COMP={4} ALC={5} VDD={6} ID={7} TEMP={8}",
									  cat_spm.S_MAIN, cat_spm.S_SUB, cat_spm.PO, cat_spm.SWR, cat_spm.COMP,
									  cat_spm.ALC, cat_spm.VDD, cat_spm.ID, cat_spm.TEMP);
				}
			}
			_meter_value.S_MAIN = cat_spm.S_MAIN;
			_meter_value.S_SUB = cat_spm.S_SUB;
			_meter_value.PO = cat_spm.PO;
			_meter_value.SWR = cat_spm.SWR;
			_meter_value.COMP = cat_spm.COMP;
			_meter_value.ALC = cat_spm.ALC;
			_meter_value.VDD = cat_spm.VDD;
			_meter_value.ID = cat_spm.ID;
			_meter_value.TEMP = cat_spm.TEMP;

			MeterValueUpdate();
		}

		/// <summary>
		/// Maps the channel's meter_type to a reading: 1 ALC, 2 SWR, 3 COMP, 4 ID, 5 VDD, 6 TEMP.
		/// Type 0 and any unlisted value fall through to PO.
		/// </summary>
		private int meterGetTypeValue(int ch, MeterValueClass mtvalue)
		{
			switch (chParam[ch].meter_type)
			{
				case 0:
					break;
				case 1:
					return mtvalue.ALC;
				case 2:
					return mtvalue.SWR;
				case 3:
					return mtvalue.COMP;
				case 4:
					return mtvalue.ID;
				case 5:
					return mtvalue.VDD;
				case 6:
					return mtvalue.TEMP;
			}
			return mtvalue.PO;
		}


		/// <summary>
		/// For each channel, the analog face always shows the S needle. The bar view shows only PO
		/// for type 0 while transmitting, PO plus the selected type for other types, and the S
		/// reading while receiving. Each meter area is invalidated so it repaints.
		/// </summary>
		private void MeterLevelDraw()
		{
            if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
            {
                MeterLevelDrawSingle();
                return;
            }

            for (var i = 0; i < 2; ++i)
			{
				if (chParam[i].meter_analog)
				{
					ChWindow_G2_3[i].ChOpeWindow_G1.MeterArea_G1.ImageL1 = AnalogMeterResource.GetValueImage(_needle_id[i]);
				}
				else
				{
					if (chParam[i].is_txon)
					{
						if (chParam[i].meter_type == 0) // Meter PO
                        {
							BarRenderer[i].Build(_po_needle_id, true);
						}

						else
                        { 
							BarRenderer[i].Build(_po_needle_id, _tx_needle_id[i]);
                        }

                    }
					else
					{
						BarRenderer[i].Build(_needle_id[i], false);
					}
                    ChWindow_G2_3[i].ChOpeWindow_G1.MeterArea_G1.ImageL1 = BarRenderer[i].BuildImage;
                }
                ChWindow_G2_3[i].ChOpeWindow_G1.MeterArea_G1.Invalidate();
            }
        }

        /// <summary>
        /// Draws only meter 0, but counts transmit on either channel as transmitting.
        /// </summary>
        private void MeterLevelDrawSingle()
        {
            int i = 0; // single ch draw only meter[0] is in Tx
            if (chParam[i].meter_analog)
            {
                ChWindow_G2_3[i].ChOpeWindow_G1.MeterArea_G1.ImageL1 = AnalogMeterResource.GetValueImage(_needle_id[i]);
            }
            else
            {
                if (chParam[0].is_txon || chParam[1].is_txon)
                {
                    if (chParam[i].meter_type == 0) // Meter PO
                    {
                        BarRenderer[i].Build(_po_needle_id, true);
                    }

                    else
                    {
                        BarRenderer[i].Build(_po_needle_id, _tx_needle_id[i]);
                    }

                }
                else
                {
                    BarRenderer[i].Build(_needle_id[i], false);
                }
                ChWindow_G2_3[i].ChOpeWindow_G1.MeterArea_G1.ImageL1 = BarRenderer[i].BuildImage;
            }
            ChWindow_G2_3[i].ChOpeWindow_G1.MeterArea_G1.Invalidate();
        }

        private void ChangeMeterAnalog(int ch, bool analog)
		{
			MeterTypeChange(ch);
		}

		private void ChangeMeterType(int ch, int type)
		{
			chParam[ch].meter_type = type;
			MeterTypeChange(ch);
		}

		/// <summary>
		/// Picks the background from one of four tables (transmit or receive, 200W or 100W). The
		/// analog or bar variant comes from chParam[ch].meter_analog, and LocalType selects the
		/// face for the current meter_type.
		/// </summary>
		private void MeterTypeChange(int ch)
		{
			if (chParam[ch].is_txon)
			{
				if (modelParam.is_200W)
                {
					ChWindow_G2_3[ch].ChOpeWindow_G1.MeterArea_G1.BackgroundImage = (chParam[ch].meter_analog) ?
                        MeterTypeAnalogImage.Table.T200W.LocalType(chParam[ch].meter_type):
                        MeterTypeBarImage.Table.T200W.LocalType(chParam[ch].meter_type);
				}
				else
                {
					ChWindow_G2_3[ch].ChOpeWindow_G1.MeterArea_G1.BackgroundImage = (chParam[ch].meter_analog) ?
						MeterTypeAnalogImage.Table.T100W.LocalType(chParam[ch].meter_type):
						MeterTypeBarImage.Table.T100W.LocalType(chParam[ch].meter_type);
				}
			}
			else
			{
				if (modelParam.is_200W)
                {
                    ChWindow_G2_3[ch].ChOpeWindow_G1.MeterArea_G1.BackgroundImage = (chParam[ch].meter_analog) ?
                        MeterTypeAnalogImage.Table.R200W.LocalType(chParam[ch].meter_type):
                        MeterTypeBarImage.Table.R200W.LocalType(chParam[ch].meter_type);
                }
				else
                {
                    ChWindow_G2_3[ch].ChOpeWindow_G1.MeterArea_G1.BackgroundImage = (chParam[ch].meter_analog) ?
                        MeterTypeAnalogImage.Table.R100W.LocalType(chParam[ch].meter_type):
                        MeterTypeBarImage.Table.R100W.LocalType(chParam[ch].meter_type);
                }
			}
		}

        /// <summary>
        /// On FTDX10 and FT710, where popup button 6 is hidden, a meter_type of 6 is reset to 0
        /// (PO). The button state and the stored type are then updated for both channels. Other
        /// radio types leave everything unchanged.
        /// </summary>
        private void MeterSelectionChange(RadioType radio)
        {
            for (int ch = 0; ch < 2; ++ch)
            {
                if (radio == RadioType.FTDX10 || radio == RadioType.FT710)
                {
                    int val = chParam[ch].meter_type;
                    if (val == 6) val = 0;
                    Y6Button[] MeterPopup_buttons = ButtonStore.GetMyMeterPopupButtons(ch).Meter_Buttons;

                    for (var i = 0; i < MeterPopup_buttons.Length; ++i)
                    {
                        var btn = MeterPopup_buttons[i];
                        btn.ON = false;
                    }
                    MeterPopup_buttons[val].ON = true;
                    ChangeMeterType(ch, val);
                }
            }

        }

        #endregion

	}
}
