/*
 * Builds and wires the memory-channel list window for the main form. It loads saved channel data,
 * creates a scrolling list of 117 row buttons that share one style object, lays out a tool window
 * with its action buttons, and hooks the mouse, keyboard, drag and resize handlers. Channel data
 * lives in _MemCatData: LoadMemoryChannelList fills the rows from it, selecting a row goes through
 * ChangeActiveItem to update the group and button states, and UpdateRowData writes the edited
 * active row back. The get-data popup is a borderless form placed above the list's get-data
 * button, with a 5-second timer whose tick reports failure.
 */
using System;
using System.Management;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace ZalsaRen
{
	internal partial class frmTopMain : Form
	{
		/// <summary>
		/// Order matters here: the restore file is loaded first because its binaryData is handed to
		/// LoadMemoryChannelList near the end, and the 117 rows must exist before that load fills
		/// them.
		/// </summary>
		private void setup_Memch()
		{
			RestoreMemoryChannelListFileLoad();

			memchListWindow = new MemoryChListWindow();
			
			memchListView = new MemoryChListView("memchListView");
			ScrollContainer ScrContainer = new ScrollContainer("ScrContainer");
			ScrContainer.AutoScroll = true;
			// The 31-pixel small step and 186-pixel large step (6 × 31) match the 31-pixel unit
			// used below for scroll snapping and window resizing, so one large step moves one
			// visible page.
			ScrContainer.VerticalScroll.SmallChange = 31;
			ScrContainer.VerticalScroll.LargeChange = 186;
			ScrContainer.Controls.Add(memchListView);
			// The container sits 3 pixels below the list header.
			ScrContainer.Location = new Point(memchListWindow.ListHeader.Left, memchListWindow.ListHeader.Bottom + 3); 
			ScrContainer.Height = 186;
			ScrContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			
			// The shared style object gets both the list view and its container, and every row
			// receives the same instance, so edit closing and row correction act on the whole
			// list.
			memchShareStyle = new MemChShareStyle(memchListView, ScrContainer);
			
			memchListView.Width = memchShareStyle.BG656x31R4_OfHov.Width;
			
			// 117 rows, the same count that LoadMemoryChannelList and SetDefaultParameter loop
			// over.
			for ( int id=0 ; id <117; id++)
			{
				MemChItemButton mbtn = new MemChItemButton(string.Format("MemChItemButton[{0}]",id));
				mbtn.ShareStyle = memchShareStyle;
				mbtn.Size = memchShareStyle.BG656x31R4_OfHov.Size;
				memchListView.Add(mbtn);
			}
			
			this.memchListFrm = new frmMemoryChList(){Name="MemChListFrm"};
			frmMemoryChList frm = this.memchListFrm;
			memchShareStyle.MemChListFrm = frm;
			frm.ControlBox = false;
			frm.Text = "";
			frm.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			frm.BackColor = ColorStore.DefaultBackColor;
			frm.ShowInTaskbar = false;
			frm.Controls.Add(memchListWindow.TitleBar);
			frm.Controls.Add(memchListWindow.ListHeader);
			// The width is fixed at Load, after docking. Docking the list to the top can leave it
			// a narrower client width, for example when a vertical scrollbar takes space, so the
			// container grows by the difference to keep the full row width. Example: list 600
			// wide, client 583 after docking, so dw = 17, the container becomes 617 and the form
			// 617 + 7 = 624.
			frm.Load += delegate(object so, EventArgs ea)
			{
				int orgClientWidth = memchListView.Width;
				ScrContainer.Width = orgClientWidth;
				memchListView.Dock = DockStyle.Top;
				int dw = orgClientWidth - memchListView.ClientSize.Width;
				ScrContainer.Width += dw;
				
				frm.Width = ScrContainer.Width + 3 + 2 + 2;
			};

			// The sum is 3 + title bar + 3 + header + 3 + 186 list + 5 + 30 button row + 3 + 30
			// button row + 5. The button positions below reuse the same 30/3/5 terms from the
			// bottom.
			int clientHight =  3 + memchListWindow.TitleBar.Height + (3 + memchListWindow.ListHeader.Height) + 3 + 186 + 5 + 30 + 3 + 30 + 5;
			
			frm.ClientSize = new Size(frm.ClientSize.Width, clientHight);
			
			// The minimum height is the initial full-layout height, and the top-edge resize code
			// below compares against it.
			frm.MinimumSize = new Size(0, frm.Height);
			
			// KeyPreview lets the form's KeyDown see the arrow keys even when a child control has
			// focus.
			frm.KeyPreview = true;
			frm.Controls.Add(ScrContainer);
			
			// There are two bottom-anchored button rows. The upper row sits at height-30-3-30-5
			// and the lower at height-30-5, so both keep their place when the window is resized
			// vertically.
			memchListWindow.GetData_Button.Location = new Point(2, frm.ClientSize.Height-30-3-30-5);
			memchListWindow.GetData_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			frm.Controls.Add(memchListWindow.GetData_Button);
			
			memchListWindow.SendData_Button.Location = new Point(2, frm.ClientSize.Height-30-5);
			memchListWindow.SendData_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			frm.Controls.Add(memchListWindow.SendData_Button);
			
			memchListWindow.Recall_Main_Button.Location = new Point(270, frm.ClientSize.Height-30-3-30-5);
			memchListWindow.Recall_Main_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			frm.Controls.Add(memchListWindow.Recall_Main_Button);
			
			memchListWindow.Recall_Sub_Button.Location = new Point(270, frm.ClientSize.Height-30-5);
			memchListWindow.Recall_Sub_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			frm.Controls.Add(memchListWindow.Recall_Sub_Button);
			
			memchListWindow.M_VfoMain_Button.Location = new Point(370, frm.ClientSize.Height-30-3-30-5);
			memchListWindow.M_VfoMain_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			frm.Controls.Add(memchListWindow.M_VfoMain_Button);
			
			memchListWindow.M_VfoSub_Button.Location = new Point(370, frm.ClientSize.Height-30-5);
			memchListWindow.M_VfoSub_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			frm.Controls.Add(memchListWindow.M_VfoSub_Button);

			memchListWindow.Main_M_Button.Location = new Point(470, frm.ClientSize.Height-30-3-30-5);
			memchListWindow.Main_M_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			frm.Controls.Add(memchListWindow.Main_M_Button);
			
			memchListWindow.Sub_M_Button.Location = new Point(470, frm.ClientSize.Height-30-5);
			memchListWindow.Sub_M_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			frm.Controls.Add(memchListWindow.Sub_M_Button);

			// Erase and Restore share one spot. SetButtonStatus makes Erase visible only for a
			// VALID channel and Restore only for any other status, so one of them shows at a time.
			memchListWindow.Erase_Button.Location = new Point(570, frm.ClientSize.Height-30-5);
			memchListWindow.Erase_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			frm.Controls.Add(memchListWindow.Erase_Button);
			
			memchListWindow.Restore_Button.Location = new Point(570, frm.ClientSize.Height-30-5);
			memchListWindow.Restore_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			memchListWindow.Restore_Button.Visible = false;
			frm.Controls.Add(memchListWindow.Restore_Button);
			{
				// These locals are captured by the handlers below and form their shared state.
				// mouseForm and mousePoint drive title-bar dragging. The sizable flags mark
				// whether the pointer is in an edge band, and the sizechg flags latch that choice
				// at mouse-down. orgFormSize and orgFormLocation hold the resize origin.
				bool mouseForm = false;
				Point mousePoint = Point.Empty;
				bool sizableTop = false;
				bool sizableBottom = false;
				bool sizechgTop = false;
				bool sizechgBottom = false;
				Size orgFormSize = Size.Empty;
				Point orgFormLocation = Point.Empty;
				
				for ( int id=0 ; id <memchListView.Items.Count; id++)
				{
					// The wheel on a row moves the active row by one instead of scrolling. A
					// positive Delta moves up. Any open edit is closed first, and with no active
					// row the index counts as 0.
					memchListView.Items[id].MouseWheel += delegate (object so, MouseEventArgs ea)
					{
						memchShareStyle.CloseEdit(true);
						MemChItemButton activeItem = memchListView.GetActiveItem();
						int activeIndex = 0;
						if ( activeItem != null)
						{
							activeIndex = memchListView.GetActiveItem().Index;
						}
						if ( ea.Delta > 0)
						{
							if (activeIndex > 0 )
							{
								memchListView.Items[activeIndex-1].Active();
								// The new index goes to the shared style object so the newly
								// active row is brought into view at the top or bottom edge.
								memchShareStyle.CorrectTopRowDisp(activeIndex-1);
							}
						}
						else
						{
							if (activeIndex < memchListView.Items.Count-1)
							{
								memchListView.Items[activeIndex+1].Active();
								memchShareStyle.CorrectBottomRowDisp(activeIndex+1);
							}
						}
					};
				}
				
				ScrContainer.Scroll += delegate (object so, ScrollEventArgs ea)
				{ 
					memchShareStyle.CloseEdit(true);
					// This snaps the scroll offset to a whole row. AutoScrollPosition reads
					// negative but must be set positive, and C# % keeps the sign of the dividend.
					// Example: Y = -100, -100 % 31 = -7, -100 - (-7) = -93, negated to 93 = 3 ×
					// 31.
					ScrContainer.AutoScrollPosition = new Point(ScrContainer.AutoScrollPosition.X, -(ScrContainer.AutoScrollPosition.Y - ScrContainer.AutoScrollPosition.Y % 31));
					// The list view gets the new scroll value, the change since ea.OldValue, and
					// the visible height.
					memchListView.ActiveVpos(ScrContainer.VerticalScroll.Value, ScrContainer.VerticalScroll.Value - ea.OldValue, ScrContainer.ClientSize.Height);
				};
				
				ScrContainer.MouseWheel += delegate(object so, MouseEventArgs ea)
				{
				};
				
				memchListWindow.Close_Button.MouseClick += delegate(object so, MouseEventArgs ea)
				{
					memchListFrm.Hide();
				};
				
				// Dragging the title bar: the press point is kept in title-bar coordinates.
				// Because the bar moves with the form, each move adds only the offset from that
				// point. A loss of capture, for example on button release, ends the drag.
				memchListWindow.TitleBar.MouseDown += delegate(object @so, MouseEventArgs ea)
				{
					if ((ea.Button & MouseButtons.Left) == MouseButtons.Left)
					{
						mousePoint = new Point(ea.X, ea.Y);
						mouseForm = true;
					}
				};
				
				memchListWindow.TitleBar.MouseMove += delegate(object @so, MouseEventArgs ea)
				{
					if ((ea.Button & MouseButtons.Left) == MouseButtons.Left)
					{
						if (mouseForm)
						{
							frm.Left += ea.X - mousePoint.X;
							frm.Top += ea.Y - mousePoint.Y;
						}
					}
				};
				
				memchListWindow.TitleBar.MouseCaptureChanged += delegate(object @so, EventArgs ea)
				{
					mouseForm = false;
				};
				
				// Up and Down act like the wheel. KeyData must match exactly, so modified arrows
				// such as Shift+Up are ignored.
				frm.KeyDown += delegate(object @so, KeyEventArgs ea)
				{
					MemChItemButton activeItem = memchListView.GetActiveItem();
					int activeIndex = 0;
					if ( activeItem != null)
					{
						activeIndex = memchListView.GetActiveItem().Index;
					}
					
					switch ( ea.KeyData)
					{
						case Keys.Up:
							if ( activeIndex > 0 )
							{
								memchListView.Items[activeIndex-1].Active();
								memchShareStyle.CorrectTopRowDisp(activeIndex-1);
							}
							break;
						case Keys.Down:
							if ( activeIndex < memchListView.Items.Count-1 )
							{
								memchListView.Items[activeIndex+1].Active();
								memchShareStyle.CorrectBottomRowDisp(activeIndex+1);
							}
							break;
					}
				};
				
				// A left press on the form surface latches whether it began in an edge band. It
				// also records the start point, size and location that the resize in MouseMove
				// measures from.
				frm.MouseDown += delegate(object @so, MouseEventArgs ea) {
					if ((ea.Button & MouseButtons.Left) == MouseButtons.Left)
					{
						sizechgTop = sizableTop;
						sizechgBottom = sizableBottom;
						
						if (sizechgTop | sizechgBottom)
						{
							mousePoint = new Point(ea.X, ea.Y);
							Console.WriteLine("mousePoint={0},{1}", mousePoint.X, mousePoint.Y);
							orgFormSize = new Size	(frm.Size.Width, frm.Size.Height);
							orgFormLocation = new Point	(frm.Location.X, frm.Location.Y);
						}
					}
				};

				// Leaving the form clears every resize flag and restores the cursor, so a later
				// press outside the band cannot resize.
				frm.MouseLeave += delegate(object @so, EventArgs ea) {
					sizableTop = false;
					sizableBottom = false;
					sizechgTop = false;
					sizechgBottom = false;
					frm.Cursor = System.Windows.Forms.Cursors.Default;
				};
				
				frm.MouseMove += delegate(object @so, MouseEventArgs ea) {
					#region check sizable Top or Bottom
					// The edge bands are 10 pixels: the top band is Y < 10 and the bottom band is
					// Y > frm.Height - 10. Outside both bands, both flags are cleared.
					if (ea.Y < 10)
					{
						sizableTop = true;
					}
					else
					{
						if (ea.Y > frm.Height - 10)
						{
							sizableBottom = true;
						}
						else
						{
							sizableTop = false;
							sizableBottom = false;
						}
					}

					if (sizableTop | sizableBottom)
					{
						frm.Cursor = System.Windows.Forms.Cursors.SizeNS;
					}
					else
					{
						frm.Cursor = System.Windows.Forms.Cursors.Default;
					}
					#endregion
					
					#region on Sizable
					if ((ea.Button & MouseButtons.Left) == MouseButtons.Left)
					{
						int yPos;
						
						int orgHeight = frm.Height;
						
						yPos = ea.Y - mousePoint.Y;
						// Resizing works in whole 31-pixel rows, and integer division truncates
						// toward zero. An offset of 70 gives 2 rows, -40 gives -1, and 20 gives 0,
						// which makes no change.
						int ropw = yPos / 31;
						
						if (sizechgTop)
						{
							// From the top edge, shrinking is allowed only while the form is above
							// its minimum height. Dragging upward, a negative offset, is always
							// allowed.
							if (frm.Height > frm.MinimumSize.Height || (ea.Y - mousePoint.Y) < 0)
							{
								if ((frm.MinimumSize.Height > (orgHeight - yPos)))
								{
									yPos = orgHeight - frm.MinimumSize.Height;
								}
								if (ropw != 0)
								{
									// The top moves by whole rows and the height changes the
									// opposite way, so the bottom stays put. The origin is then
									// rebased, because moving the top also shifts the mouse's
									// client Y, and the next offset is measured from the new
									// position.
									frm.Top = orgFormLocation.Y + 31*ropw;
									frm.Height = orgFormSize.Height - 31*ropw;
									
									orgFormSize = new Size	(frm.Size.Width, frm.Size.Height);
									orgFormLocation = new Point	(frm.Location.X, frm.Location.Y);
								}
							}
						}
						else if (sizechgBottom)
						{
							// From the bottom edge, the height is the drag-start height plus whole
							// rows. The form's MinimumSize stops it going below the initial
							// layout.
							frm.Height = orgFormSize.Height + 31*ropw;
						}
						
					}
					#endregion
				};

				// Resizing the container tells the style object to refresh the active item.
				ScrContainer.SizeChanged += delegate(object so, EventArgs ea) {
					memchShareStyle.ChangeActiveItem();
				};
				
			}
			frm.StartPosition = FormStartPosition.CenterScreen;
			// After the first show the scroll position is restored and isMemChFirst is cleared.
			frm.Shown += delegate(object so, EventArgs ea) {
				SetScrollPos();
				isMemChFirst = false;
			};
			
			// The popup boxes are built before the button handlers below that open them.
			setup_GetDataBoxOnMenu();
			setup_LastGotDataBoxOnMenu();
			setup_GettingDataBoxOnMenu();
			setup_SendDataBoxOnMenu();
			setup_LastSentDataBoxOnMenu();
			setup_SendingDataBoxOnMenu();
			setup_AllMemoryClearBoxOnMenu();
			
			// A left press beeps and opens the get-data popup. A right press opens the
			// last-got-data box instead.
			memchListWindow.GetData_Button.MouseDown += delegate(object so, MouseEventArgs ea) {
				if ((ea.Button & MouseButtons.Left) == MouseButtons.Left)
				{
					BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
					NotifyFromButton_GetDataSelect(memchListWindow.GetData_Button);
				}
				else if ((ea.Button & MouseButtons.Right) == MouseButtons.Right)
				{
					NotifyFromButton_LastGotDataSelect(memchListWindow.GetData_Button);
				}
			};
			
			memchListWindow.SendData_Button.MouseDown += delegate(object so, MouseEventArgs ea) {
				if ((ea.Button & MouseButtons.Left) == MouseButtons.Left)
				{
					BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
					NotifyFromButton_SendDataSelect(memchListWindow.SendData_Button);
				}
				else if ((ea.Button & MouseButtons.Right) == MouseButtons.Right)
				{
					NotifyFromButton_LastSentDataSelect(memchListWindow.SendData_Button);
				}
			};

			memchListWindow.Recall_Main_Button.MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button != MouseButtons.Left) return;

				Console.WriteLine("Click Recall_Main_Button");
				// ON serves as a disabled marker here. SetButtonStatus turns it on when the active
				// channel is not VALID, so a press on a disabled button only plays the error beep.
				// The first argument selects main (0) or sub (1).
				Y6Button btn = so as Y6Button;
				if ( btn.ON)
				{
					BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
					return;
				}
				BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);

				SetMemoryChannelListToMch(0, -1, true);
			};

			memchListWindow.Recall_Sub_Button.MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button != MouseButtons.Left) return;

				Console.WriteLine("Click Recall_Sub_Button");
				Y6Button btn = so as Y6Button;
				if ( btn.ON)
				{
					BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
					return;
				}
				BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
				
				SetMemoryChannelListToMch(1, -1, true);
			};
			
			memchListWindow.M_VfoMain_Button.MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button != MouseButtons.Left) return;

				Console.WriteLine("Click M_VfoMain_Button");
				Y6Button btn = so as Y6Button;
				if ( btn.ON)
				{
					BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
					return;
				}
				BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
				
				SetMemoryChannelListToVfo(0, -1, true);
			};
			
			memchListWindow.M_VfoSub_Button.MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button != MouseButtons.Left) return;

				Console.WriteLine("Click M_VfoSub_Button");
				Y6Button btn = so as Y6Button;
				if ( btn.ON)
				{
					BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
					return;
				}
				BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
				
				SetMemoryChannelListToVfo(1, -1, true);
			};
			
			memchListWindow.Main_M_Button.MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button != MouseButtons.Left) return;

				Console.WriteLine("Click Main_M_Button");
				Y6Button btn = so as Y6Button;
				if ( btn.ON)
				{
					BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
					return;
				}
				BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
				
				// Only the main-side store records the active row in lastMChItem[0] before storing
				// the panel data. The sub-side store does not touch lastMChItem[1].
				lastMChItem[0] = memchListView.ActiveIndex();
				SetPanelDataToMemoryChannel(0, false);
			};
			
			memchListWindow.Sub_M_Button.MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button != MouseButtons.Left) return;

				Console.WriteLine("Click Sub_M_Button");
				Y6Button btn = so as Y6Button;
				if ( btn.ON)
				{
					BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
					return;
				}
				BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
				
				SetPanelDataToMemoryChannel(1, false);
			};
			
			// SetButtonStatus sets Erase to ON for channel 0, so a left click there only beeps an
			// error. A right click offers clearing all memory whatever the row.
			memchListWindow.Erase_Button.MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button == MouseButtons.Left)
				{
					Console.WriteLine("Click Erase_Button");
					Y6Button btn = so as Y6Button;
					if ( btn.ON)
					{
						BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
						return;
					}
					BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
					
					EraseMemoryChannelList();
				}
				else if (ea.Button == MouseButtons.Right)
				{
					Console.WriteLine("Right Click Erase_Button");
					BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
					NotifyFromButton_AllMemoryClearSelect(memchListWindow.Erase_Button);
				}
			};
			
			memchListWindow.Restore_Button.MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button == MouseButtons.Left)
				{
					Console.WriteLine("Click Restore_Button");
					Y6Button btn = so as Y6Button;
					if ( btn.ON)
					{
						BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
						return;
					}
					BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
					
					RestoreMemoryChannelList();
				}
				else if (ea.Button == MouseButtons.Right)
				{
					Console.WriteLine("Right Click Resotore_Button");
					BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
					NotifyFromButton_AllMemoryClearSelect(memchListWindow.Restore_Button);
				}
			};

			// Each change of selection updates the group and the button states from the new row's
			// data.
			memchListView.ChangeActiveItem = (item)=> {
				ChangeActiveItem(item.GetItemData());
			};
			
			// Loading runs only after the rows and their handlers exist, because it fills every
			// row and selects row 0.
			LoadMemoryChannelList(theRestoreMemoryChannelListFile.binaryData);
			
			// UpdateRowData writes the active row back into _MemCatData. It stores the row's mode,
			// then stores the row item together with the ChParam already held for that index. The
			// out mask from GetChParam is discarded.
			memchShareStyle.UpdateRowData = () => {
				int rowIndex = memchListView.ActiveIndex();
				MemChItem memch = memchListView.GetActiveItem().GetItemData();
				_MemCatData.m_MemUserData.SetMemMode(rowIndex, memch.mode);
				UInt32 dummy;
				ChParam chParam = _MemCatData.m_MemUserData.GetChParam(rowIndex, out dummy);
				_MemCatData.m_MemUserData.SetMemChItem(rowIndex, memch, chParam);
			};
			
			setup_MemListAction();
			
			// Group and channel initialisation come last, once the data and rows are in place.
			InitGroup(isGroup);
			InitMemoryChannel();
		}
		
		/// <summary>
		/// The Custom1 size hides the three sub-side buttons, and every other size shows them. Only
		/// the three main-side buttons take the new size value.
		/// </summary>
		public void MemoryChannelButtons_Change(VSize vs)
		{
			if (vs == VSize.Custom1)
			{
				var memList = ButtonStore.GetMemoryChListButtons();
				memList.Recall_Sub_Button.Visible = false;
				memList.M_VfoSub_Button.Visible = false;
				memList.Sub_M_Button.Visible = false;
			}
			else
			{
				var memList = ButtonStore.GetMemoryChListButtons();
				memList.Recall_Sub_Button.Visible = true;
				memList.M_VfoSub_Button.Visible = true;
				memList.Sub_M_Button.Visible = true;
			}
			
			var listBtns = ButtonStore.GetMemoryChListButtons();

			listBtns.Recall_Main_Button.VS = vs;
			listBtns.M_VfoMain_Button.VS = vs;
			listBtns.Main_M_Button.VS = vs;
		}
		
		/// <summary>
		/// Each call replaces the file object. setup_Memch then reads its binaryData for the
		/// initial load.
		/// </summary>
		public void RestoreMemoryChannelListFileLoad()
		{
			Console.WriteLine("RestoreMemoryChannelListFileLoad");
			theRestoreMemoryChannelListFile = new RestoreMemoryChannelListFile();
			theRestoreMemoryChannelListFile.DoLoad();
		}

		/// <summary>
		/// Saving uses a fresh file object holding the current channel data. A last get or send
		/// time that was never set is saved as an empty string.
		/// </summary>
		public void RestoreMemoryChannelListFileSave()
		{
			Console.WriteLine("RestoreMemoryChannelListFileSave");
			var tsFile = new RestoreMemoryChannelListFile();
			tsFile.binaryData = _MemCatData.GetData();
			tsFile.MemChLastGetTime = gettingDlg.isSetDateTime ? gettingDlg.dtLastGotData.ToString() : "";
			tsFile.MemChLastSendTime = sendingDlg.isSetDateTime ? sendingDlg.dtLastSentData.ToString() : "";
			tsFile.DoSave();
		}
		
		/// <summary>
		/// With null data, a blank 10570-byte buffer is created and filled with defaults; otherwise
		/// the given bytes are used. Sanitizing for FT710 runs in both cases. Then all 117 rows are
		/// refilled, both last-item indices reset to 0, row 0 is made active, and the buttons
		/// follow channel 0.
		/// </summary>
		public void LoadMemoryChannelList(byte[] data)
		{
			if (data != null)
			{
				_MemCatData = new AH068H_MemCatData(data);
			}
			else
			{
				_MemCatData = new AH068H_MemCatData(new byte[10570]);
				
				SetDefaultParameter();
			}

			_MemCatData.m_MemUserData.SanitizeParam(RadioType.FT710);

			for (int i=0; i<117; i++)
			{
				ChParam chParam = null;
				var memChItem = GetMemChItem(i, out chParam);
				memchListView.Items[i].SetItemData(memChItem);
			}
			
			lastMChItem[0] = 0;
			lastMChItem[1] = 0;
			
			SetActive(0);
			
			ChParam chParam_0;
			var memChItem_0 = GetMemChItem(0, out chParam_0);

			SetGroup();
			
			SetButtonStatus(memChItem_0);
		}
		
		public void ChangeActiveItem(MemChItem memChItem)
		{
			SetGroup(memChItem.index);
			
			SetButtonStatus(memChItem);
		}
		
		/// <summary>
		/// ON marks the recall and copy-to-VFO buttons as disabled for a non-VALID channel, and the
		/// click handlers check it. Erase shows only for a VALID channel and is disabled on channel
		/// 0. Restore shows for any other status.
		/// </summary>
		public void SetButtonStatus(MemChItem memChItem)
		{
			memchListWindow.Recall_Main_Button.ON = (memChItem.status != clsEle_ENUM.MemChDataStatus.VALID);
			memchListWindow.Recall_Sub_Button.ON = (memChItem.status != clsEle_ENUM.MemChDataStatus.VALID);
			memchListWindow.M_VfoMain_Button.ON = (memChItem.status != clsEle_ENUM.MemChDataStatus.VALID);
			memchListWindow.M_VfoSub_Button.ON = (memChItem.status != clsEle_ENUM.MemChDataStatus.VALID);
			
			memchListWindow.Erase_Button.Visible = (memChItem.status == clsEle_ENUM.MemChDataStatus.VALID);
			memchListWindow.Erase_Button.ON = (memChItem.index == 0);
			
			memchListWindow.Restore_Button.Visible = (memChItem.status != clsEle_ENUM.MemChDataStatus.VALID);
		}
		
		/// <summary>
		/// The result is null when the store has no ChParam for the index, and chParam is then null
		/// as well. The active mask is discarded.
		/// </summary>
		public MemChItem GetMemChItem(int idx, out ChParam chParam)
		{
			UInt32 actMask;
			chParam = _MemCatData.m_MemUserData.GetChParam(idx, out actMask);

			MemChItem ret = null;
			if (chParam != null)
			{
				ret = _MemCatData.m_MemUserData.GetMemChItem(idx, chParam);
			}
			
			return ret;
		}
		
		/// <summary>
		/// These are the parameter values used when building the default channel area.
		/// </summary>
		ChParam GetDefaultChParam()
		{
			ChParam chParam = new ChParam(false);

			chParam.ant           = 1;
			chParam.att           = 0;
			chParam.ipo           = 1;
			chParam.rfil          = 4;
			chParam.Tuner         = 0;
			
			chParam.vct_on        = false;
			chParam.agc           = 1;
			chParam.bkin          = 0;
			chParam.rx_clar       = 0;
			chParam.tx_clar       = 0;
			chParam.offset_clar   = 0;
			chParam.select_mode   = 0;
			chParam.CONT          = 0;
			chParam.cont_val      = 1500;
			chParam.DNF           = 0;
			chParam.DNR           = 0;
			chParam.dnr_level     = 1;
			chParam.moni          = 0;
			chParam.NB            = 0;
			chParam.NOTCH         = 0;
			chParam.notch_val     = 150;
			chParam.shift         = 0;
			chParam.width         = 20;
			chParam.rpt           = 0;
			chParam.tone          = 0;
			chParam.tsq_enc       = 0;
			chParam.APF           = 0;
			chParam.apf_val       = 0;
			
			return chParam;
		}
		
		/// <summary>
		/// The channel area is reset first. Channel 0 is then written as VALID and channels 1 to
		/// 116 as BLANK, all carrying the same default parameters.
		/// </summary>
		public void SetDefaultParameter()
		{
			_MemCatData.m_MemUserData.SetDefaultChArea();
			
			ChParam chParam = GetDefaultChParam();
			
			MemChItem memChItem = new MemChItem(0, clsEle_ENUM.MemChDataStatus.VALID) ;
			_MemCatData.m_MemUserData.SetMemChItem(0, memChItem, chParam);
			
			for (int i=1; i < 117; i++)
			{
				memChItem = new MemChItem(i, clsEle_ENUM.MemChDataStatus.BLANK);
				_MemCatData.m_MemUserData.SetMemChItem(i, memChItem, chParam);
			}
		}
		
		/// <summary>
		/// The popup opens modally.
		/// </summary>
		public void NotifyFromButton_GetDataSelect(Y6Button sender)
		{
			frmGetData.ShowDialog();
		}
		
		/// <summary>
		/// The popup box is limited to 192 × 71. The prompt image sits at (6,3), and the two choice
		/// buttons sit 3 + 3 pixels below it at x 4 and 100. The popup form is sized to the box.
		/// </summary>
		private void setup_GetDataBoxOnMenu()
		{
			this.layout_box_GetData = new KameFrame("layout_box_GetData");
			this.layout_box_GetData.MaximumSize = new Size(192,71);
			layout_box_GetData.BackColor = ColorStore.AreaBlack;
			layout_box_GetData.FramePadding = new Padding(2);
			layout_box_GetData.FrameColor = ColorStore.ShapeRed;
			layout_box_GetData.Fill = true;

			var linkButtons = ButtonStore.Get_Select_MListGetDataButtons();
			
			Image txtImage = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_GET-DATA-Q_182x30.png");
			KamePanel poPopupTxtPanel = new KamePanel("GetDataPopupImage");
			
			poPopupTxtPanel.Location = new Point(6,3);
			poPopupTxtPanel.Size = new Size(txtImage.Size.Width,txtImage.Size.Height);
			poPopupTxtPanel.BackgroundImage = txtImage;
			this.layout_box_GetData.Controls.Add(poPopupTxtPanel);
			
			linkButtons.GetData_Buttons[0].Location = new Point(4, txtImage.Size.Height+3+3);
			this.layout_box_GetData.Controls.Add(linkButtons.GetData_Buttons[0]);
			
			linkButtons.GetData_Buttons[1].Location = new Point(100, txtImage.Size.Height + 3+3);
			this.layout_box_GetData.Controls.Add(linkButtons.GetData_Buttons[1]);
			
			this.frmGetData = new frmForbiddenUserClose(){Name="frmGetData"};
			frmGetData.ClientSize = new Size(this.layout_box_GetData.Width, this.layout_box_GetData.Height);
			frmGetData.Controls.Add(this.layout_box_GetData);
			frmGetData.ControlBox = false;
			frmGetData.Text = "";
			frmGetData.ShowInTaskbar = false;
			frmGetData.FormBorderStyle = FormBorderStyle.None;
			// Each showing clears the pressed look on both buttons and places the popup 72 pixels
			// above the list's get-data button. That position adds the button's client location to
			// the list form's screen location. Progress is reset to 0.
			frmGetData.Shown += delegate (object so, EventArgs ea)
			{
				linkButtons.GetData_Buttons[0].Pressed = false;
				linkButtons.GetData_Buttons[1].Pressed = false;
				
				frmGetData.Location = 
					new Point(memchListFrm.Location.X + memchListWindow.GetData_Button.Location.X,
					          memchListFrm.Location.Y + memchListWindow.GetData_Button.Location.Y - 72);
				
				frmGetData.Focus();
				
				setGettingDataProgress(0);
			};
			
			// The timeout is 5000 ms.
			memch_get_Timer.Interval = 5000;
			
			BeepPlayer.Instance.SetupMouseDownBeep(linkButtons.GetData_Buttons[0], Beep.Normal);
			
			// The first choice closes the popup, requests the channel data and then opens the
			// getting-data box. The second choice only closes the popup.
			linkButtons.GetData_Buttons[0].MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button != MouseButtons.Left) return;

				frmGetData.ForceClose();
				
				RequestGetMemoryChannelData(true);
				NotifyFromButton_GettingDataSelect(linkButtons.GetData_Buttons[0]);
			};

			BeepPlayer.Instance.SetupMouseDownBeep(linkButtons.GetData_Buttons[1], Beep.Normal);
			
			linkButtons.GetData_Buttons[1].MouseDown += delegate(object so, MouseEventArgs ea) {
				if (ea.Button != MouseButtons.Left) return;

				frmGetData.ForceClose();
			};

			// When the timer fires, the CAT port and data alerts are released and the get is
			// marked failed.
			memch_get_Timer.Tick += delegate (object so, EventArgs ea) {
				AlertHold(AlertID.CatPort, false);
				AlertHold(AlertID.CatData, false);
				setGettingDataFailed(true);
			};
			
		}
	}
}
