/*
 * Arranges the form's two channel windows either stacked up/down or side by side, switches to a
 * one-channel full-screen view, and lets the user drag splitter bars to resize them. Layout state
 * lives in shared fields: the orientation, the operation-row position, which channel is primary
 * (it always takes the upper or left side), and two ratios. _SplitterPosRate holds the channel
 * split and _SplitterPosRate_h holds the operation-row height. Each drag runs in three steps on
 * one shared flag: MouseDown records the grab offset, MouseMove only moves the bar within its
 * parent, and MouseCaptureChanged applies the new size and turns it back into a ratio. The
 * *_PosRefresh methods go the other way, rebuilding sizes from the stored ratios after a layout
 * change, and the resize and swap paths end in RefreshPttLocation so the PTT and TX buttons follow
 * the new geometry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaRen;

namespace ZalsaRen
{
	internal partial class frmTopMain : Form
	{
        /// <summary>
        /// Records the new orientation and operation-row layout, then rebuilds the split around
        /// them. The other channel is always (primary + 1) % 2, so primary 1 pairs with channel 0
        /// and primary 0 with channel 1.
        /// </summary>
        private void Change_WindowLayout(WindowLayout layout, OpeLayout ope_layout)
        {
            Console.WriteLine("Change_WindowLayout");

            this._WindowLayout = layout;
            this._OpeLayout = ope_layout;

            // The unused orientation is switched off first because its disable branch sets both
            // channel windows' Parent to null. Running it after the active one would detach the
            // windows that were just added.
            if (layout == WindowLayout.UpDown)
            {
                // 左展開
                this.LeftRightLayout(false, _LayoutPrimaryCh, (this._LayoutPrimaryCh + 1) % 2, ope_layout);
                // 上展開
                this.UpDownLayout(true, _LayoutPrimaryCh, (this._LayoutPrimaryCh + 1) % 2, ope_layout);
            }
            else
            {
                // 上展開
                this.UpDownLayout(false, _LayoutPrimaryCh, (this._LayoutPrimaryCh + 1) % 2, ope_layout);
                // 左展開
                this.LeftRightLayout(true, _LayoutPrimaryCh, (this._LayoutPrimaryCh + 1) % 2, ope_layout);
            }
            // Reapplies the stored ratios so the new side windows and operation rows get sizes
            // from the last drag, not their previous pixel sizes.
            this.Splitter_PosRefresh();
        }

        /// <summary>
        /// Switches between the normal two-channel split and a full-screen view of one channel
        /// (mono or single). It also updates the layout menu button image and both channels' mono
        /// buttons. _MonoCh stays -1 whenever mono is off.
        /// </summary>
        private void Change_Mono_WindowLayout(int ch, bool mono, bool single = false)
        {
            // When both mono and single are requested, channel 0 is the one shown, whatever ch was
            // passed.
            if (mono & single)
            {
                ch = 0;
            }
            this._MonoLayout = mono;
            this._MonoCh = this._MonoLayout ? ch : -1;
            this._SingleLayout = single;
            // In the normal view the menu image index equals _PanelLayout. In single view it is
            // remapped: for example _PanelLayout 1 gives index 12 and 5 gives 11, while 0, 4 or
            // any other unlisted value falls back to 8.
            int index = 0;
            if (!single)
            {
                index = this._PanelLayout;
            }
            else
            {
                switch (this._PanelLayout)
                {
                    case 0:
                        index = 8;
                        break;
                    case 1:
                        index = 12;
                        break;
                    case 2:
                        index = 9;
                        break;
                    case 3:
                        index = 10;
                        break;
                    case 5:
                        index = 11;
                        break;
                    default:
                        index = 8;
                        break;
                }
            }

            this.AppLayoutMenuButton.ButtonImages = ButtonStore.GetMyLayoutMenuButtons().Layout_Buttons[index].ButtonImages;
            this.AppLayoutMenuButton.DoDraw();


            // Full-screen shows only the side window that holds ch and hides both splitter bars.
            // The primary channel sits on the upper or left side, so ch equal to _LayoutPrimaryCh
            // keeps that side and hides the other.
            if (this._WindowLayout == WindowLayout.UpDown)
            {
                // 上展開
                if (mono || single)    // フルスクリーン
                {
                    // フルスクリーン
                    if (ch == _LayoutPrimaryCh)
                    {
                        this.UpSideWindow.Visible = true;
                        this.DownSideWindow.Visible = false;
                    }
                    else
                    {
                        this.UpSideWindow.Visible = false;
                        this.DownSideWindow.Visible = true;
                    }
                    this.H1_Splitter.Visible = false;
                    this.H1b_Splitter.Visible = false;
                    // 画面分割中のスペクトラムスコープをフルスクリーンで表示する
                    ChWindow_G2_3[ch].Parent.Dock = DockStyle.Fill;
                    // Splitter_PosRefresh is not called in full-screen, so the stored ratios are
                    // left as they were and are reused when the split view returns.
                    this.RefreshPttLocation();
                }
                else
                {
                    // Leaving full-screen restores the docks that full-screen replaced with Fill,
                    // shows both sides and both bars again, then resizes from the stored ratio.
                    this.UpSideWindow.Dock = DockStyle.Top;
                    this.DownSideWindow.Dock = DockStyle.Fill;
                    this.UpSideWindow.Visible = true;
                    this.DownSideWindow.Visible = true;
                    this.H1_Splitter.Visible = true;
                    this.H1b_Splitter.Visible = true;
                    this.Splitter_PosRefresh();
                }

            }
            else
            {
                // 左展開
                if (mono || single)    // フルスクリーン
                {
                    // フルスクリーン
                    if (ch == _LayoutPrimaryCh)
                    {
                        this.LeftSideWindow.Visible = true;
                        this.RightSideWindow.Visible = false;
                    }
                    else
                    {
                        this.LeftSideWindow.Visible = false;
                        this.RightSideWindow.Visible = true;
                    }
                    this.V1_Splitter.Visible = false;
                    this.V1b_Splitter.Visible = false;

                    // 画面分割中のスペクトラムスコープをフルスクリーンで表示する
                    ChWindow_G2_3[ch].Parent.Dock = DockStyle.Fill;
                    this.RefreshPttLocation();
                }
                else
                {
                    this.LeftSideWindow.Dock = DockStyle.Left;
                    this.RightSideWindow.Dock = DockStyle.Fill;
                    this.LeftSideWindow.Visible = true;
                    this.RightSideWindow.Visible = true;
                    this.V1_Splitter.Visible = true;
                    this.V1b_Splitter.Visible = true;
                    this.Splitter_PosRefresh();
                }
            }

            // Both channels' mono buttons get the same state regardless of ch.
            ButtonStore.GetChButtons(0).Mono_Button.ACT = mono;
            ButtonStore.GetChButtons(1).Mono_Button.ACT = mono;
        }

        /// <summary>
        /// Applies a scope layout mode to one channel. For any nonzero mode the scope first takes
        /// the 3D flag saved in chParam, so an earlier choice made through Change_3DSS_WindowLayout
        /// is restored. Mode 0 leaves Is3D as it is.
        /// </summary>
        private void Change_Multi_WindowLayout(int ch, int multi)
        {
            Console.WriteLine("Change_Multi_WindowLayout");

            if(multi != 0)
            {
                ChWindow_G2_3[ch].ChScope_G4_1.Is3D = chParam[ch].is_3dss;
            }

            ChWindow_G2_3[ch].SetScopelayout(multi);
            // Sizes the new scope layout to the body panel's current width.
            ChWindow_G2_3[ch].ResizeScopelayout(ChWindow_G2_3[ch].ChBodyPanel_G4.Width);

        }

        /// <summary>
        /// Saves the 3D choice in chParam first so later calls to Change_Multi_WindowLayout reapply
        /// it, then pushes it to the scope. Invalidate(false) repaints the scope without
        /// invalidating its child controls.
        /// </summary>
        private void Change_3DSS_WindowLayout(int ch, bool a3dss)
        {
            this.chParam[ch].is_3dss = a3dss;
            ChWindow_G2_3[ch].ChScope_G4_1.Is3D = chParam[ch].is_3dss;
            ChWindow_G2_3[ch].ChScope_G4_1.Invalidate(false);
        }

        /// <summary>
        /// Exchanges which channel is primary, e.g. primary 0 becomes 1. The old primary moves to
        /// the lower or right side and the other channel to the upper or left side. Setting Parent
        /// moves each window out of its previous side container.
        /// </summary>
        private void Swap_WindowLayout()
        {
            int PrimaryCh = this._LayoutPrimaryCh;

            this._LayoutPrimaryCh = (this._LayoutPrimaryCh + 1) % 2;

            if (_WindowLayout == WindowLayout.UpDown)
            {
                // 上展開の場合
                this.ChWindow_G2_3[PrimaryCh].Parent = this.DownSideWindow;
                this.ChWindow_G2_3[this._LayoutPrimaryCh].Parent = this.UpSideWindow;
            }
            else
            {
                // 左展開の場合
                this.ChWindow_G2_3[PrimaryCh].Parent = this.RightSideWindow;
                this.ChWindow_G2_3[this._LayoutPrimaryCh].Parent = this.LeftSideWindow;
            }

            // In full-screen the shown channel index flips along with the swap, e.g. _MonoCh 0
            // becomes 1. Visibility and docking of the sides are not changed here.
            if (_MonoLayout == true)
            {
                // フルスクリーン
                _MonoCh = ((_MonoCh + 1) % 2);
            }

            this.RefreshPttLocation();

        }

        /// <summary>
        /// Puts the given channel on the upper or left side and the other on the lower or right
        /// side. It does not touch _MonoCh, visibility or the PTT buttons. SecondaryCh is always 0
        /// or 1 for a nonnegative PrimaryCh.
        /// </summary>
        private void SetCh_WindowLayout(int PrimaryCh)
        {
            _LayoutPrimaryCh = PrimaryCh;
            int SecondaryCh = (this._LayoutPrimaryCh + 1) % 2;
            // 上展開の場合
            if (this._WindowLayout == WindowLayout.UpDown)
            {
                // 上展開の場合
                this.ChWindow_G2_3[SecondaryCh].Parent = this.DownSideWindow;
                this.ChWindow_G2_3[this._LayoutPrimaryCh].Parent = this.UpSideWindow;
            }
            else
            {
                // 左展開の場合
                this.ChWindow_G2_3[SecondaryCh].Parent = this.RightSideWindow;
                this.ChWindow_G2_3[this._LayoutPrimaryCh].Parent = this.LeftSideWindow;
            }
        }

        // Splitterの表示位置を指定値（_SplitterPosRate）から算出して指定する
        private void Splitter_PosRefresh()
        {
            // The bars are created by the cre_* methods, and the null checks let this run before
            // they exist. Both refreshes run whichever orientation is active, and the left/right
            // branch also resizes the operation rows through V1_H_Splitter_PosRefresh.
            if (H1_Splitter != null)
            {
                // 上展開時
                H1_Splitter_PosRefresh();
            }
            if (V1_Splitter != null)
            {
                // 左展開時
                V1_Splitter_PosRefresh();
                V1_H_Splitter_PosRefresh();
            }
        }

        /// <summary>
        /// Turns the side-by-side arrangement on or off. The operation-row bars follow ope_layout,
        /// not act: they are visible for the Top and Bottom layouts even while left/right is being
        /// switched off.
        /// </summary>
        private void LeftRightLayout(bool act, int left_ch, int right_ch, OpeLayout ope_layout)
        {
            this.V1_Splitter.Visible = act;
            this.RightSideWindow.Visible = act;
            this.V1b_Splitter.Visible = act;
            this.LeftSideWindow.Visible = act;

            this.V1_H_Splitter.Visible = (ope_layout == OpeLayout.Top || ope_layout == OpeLayout.Bottom);
            this.V1b_H_Splitter.Visible = (ope_layout == OpeLayout.Top || ope_layout == OpeLayout.Bottom);

            // BringToFront is called in this order so that V1_Splitter, raised last, ends above
            // V1_H_Splitter, which ends above V1b_H_Splitter where they overlap.
            if (this.V1b_H_Splitter.Visible)
            {
                // V1b_H_Splitterを表示する場合はBringToFront()呼び出しで常に一番手前に表示されるようにしておく
                this.V1b_H_Splitter.BringToFront();
            }
            if (this.V1_H_Splitter.Visible)
            {
                // V1_H_Splitterを表示する場合はBringToFront()呼び出しで常に一番手前に表示されるようにしておく
                this.V1_H_Splitter.BringToFront();
            }
            if (this.V1_Splitter.Visible)
            {
                // V1_Splitterを表示する場合はBringToFront()呼び出しで常に一番手前に表示されるようにしておく
                this.V1_Splitter.BringToFront();
            }

            // Controls.Add takes each channel window out of whatever container held it. Enabling
            // here therefore also pulls the windows out of the up/down sides.
            if (act == true)
            {
                // 左右展開有効化
                this.LeftSideWindow.Controls.Add(this.ChWindow_G2_3[left_ch] as Control);
                this.RightSideWindow.Controls.Add(this.ChWindow_G2_3[right_ch] as Control);
                this.ChWindow_G2_3[left_ch].ChOpeWindow_G1.Change_OpeWindowLayout(WindowLayout.LeftRight, ope_layout);
                this.ChWindow_G2_3[left_ch].Change_ChWindowLayout(WindowLayout.LeftRight, ope_layout);
                this.ChWindow_G2_3[right_ch].ChOpeWindow_G1.Change_OpeWindowLayout(WindowLayout.LeftRight, ope_layout);
                this.ChWindow_G2_3[right_ch].Change_ChWindowLayout(WindowLayout.LeftRight, ope_layout);
            }
            else
            {
                // 左右展開無効化
                this.ChWindow_G2_3[left_ch].Parent = null;
                this.ChWindow_G2_3[right_ch].Parent = null;
            }
        }

        /// <summary>
        /// Builds the draggable vertical bar for the left/right split. It is 5 pixels wide, spans
        /// the body's display height and is anchored top and bottom so it stretches with the form.
        /// Its twin V1b_Splitter copies the look and is docked left, but only V1_Splitter gets
        /// mouse handlers, so only it can be dragged.
        /// </summary>
        private void cre_V1_Splitter()
        {
            V1_Splitter = new WellavioFrame("V1_Splitter");

            V1_Splitter.Visible = false;

            V1_Splitter.BackColor = ColorStore.SplitterBlue2;
            V1_Splitter.Width = 5;
            V1_Splitter.Fill = true;
            V1_Splitter.FramePadding = new Padding(1, 0, 1, 0);
            V1_Splitter.FrameColor = ColorStore.FrameBlack;
            V1_Splitter.Top = AppBody_G2.DisplayRectangle.Top;
            V1_Splitter.Height = AppBody_G2.DisplayRectangle.Height;
            V1_Splitter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            V1_Splitter.Cursor = Cursors.SizeWE;

            WellavioFrame myControl2 = V1_Splitter;

            var tmp3 = new WellavioFrame("V1b_Splitter");

            tmp3.Visible = false;

            tmp3.BackColor = myControl2.BackColor;
            tmp3.Width = myControl2.Width;
            tmp3.Fill = myControl2.Fill;
            tmp3.FramePadding = myControl2.FramePadding;
            tmp3.FrameColor = myControl2.FrameColor;
            tmp3.Dock = DockStyle.Left;

            V1b_Splitter = tmp3;

            V1_Splitter.MouseDown += new MouseEventHandler(this.V1_Splitter_MouseDown);
            V1_Splitter.MouseMove += new MouseEventHandler(this.V1_Splitter_MouseMove);
            V1_Splitter.MouseCaptureChanged += new EventHandler(this.V1_Splitter_MouseCaptureChanged);
        }

        /// <summary>
        /// Builds the horizontal bar that sets the operation-row height in the left/right layout, 5
        /// pixels high and stretched across the body width. Unlike V1b_Splitter, its twin
        /// V1b_H_Splitter is not docked. Its Location is copied from V1_H_Splitter whenever that
        /// bar is placed.
        /// </summary>
        private void cre_V1_H_Splitter()
        {
            V1_H_Splitter = new WellavioFrame("V1_H_Splitter");

            V1_H_Splitter.Visible = false;

            V1_H_Splitter.BackColor = ColorStore.SplitterGray128;
            V1_H_Splitter.Height = 5;
            V1_H_Splitter.Fill = true;
            V1_H_Splitter.FramePadding = new Padding(0, 1, 0, 1);
            V1_H_Splitter.FrameColor = ColorStore.FrameBlack;
            V1_H_Splitter.Left = AppBody_G2.DisplayRectangle.Left;
            V1_H_Splitter.Width = AppBody_G2.DisplayRectangle.Width;
            V1_H_Splitter.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            V1_H_Splitter.Cursor = Cursors.SizeNS;

            WellavioFrame myControl2 = V1_H_Splitter;

            var tmp3 = new WellavioFrame("V1b_H_Splitter");

            tmp3.Visible = false;

            tmp3.BackColor = myControl2.BackColor;
            tmp3.Height = myControl2.Height;
            tmp3.Fill = myControl2.Fill;
            tmp3.FramePadding = myControl2.FramePadding;
            tmp3.FrameColor = myControl2.FrameColor;
            tmp3.Left = AppBody_G2.DisplayRectangle.Left;
            tmp3.Width = AppBody_G2.DisplayRectangle.Width;
            tmp3.Anchor = AnchorStyles.Left | AnchorStyles.Right;

            V1b_H_Splitter = tmp3;

            V1_H_Splitter.MouseDown += new MouseEventHandler(this.V1_H_Splitter_MouseDown);
            V1_H_Splitter.MouseMove += new MouseEventHandler(this.V1_H_Splitter_MouseMove);
            V1_H_Splitter.MouseCaptureChanged += new EventHandler(this.V1_H_Splitter_MouseCaptureChanged);
        }
        // 左右スプリッタ
        private void V1_Splitter_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this._splitter_on_moving = true;
                this._splitter_mouse_offset = e.X;
            }
        }
        /// <summary>
        /// Moves only the bar; the side windows are resized when the drag ends. The new left edge
        /// is the cursor's X in parent coordinates minus the grab offset. For example, a bar at 600
        /// grabbed at X 2 and now reporting X 12 moves to 610. The result is clamped so the whole
        /// bar stays inside the parent's display rectangle.
        /// </summary>
        private void V1_Splitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._splitter_on_moving == true)
            {
                Control control2 = sender as Control;
                Rectangle display_rect = control2.Parent.DisplayRectangle;

                int tmp5 = e.Location.X + control2.Bounds.Left - this._splitter_mouse_offset;

                if (tmp5 < display_rect.X)
                {
                    control2.Left = display_rect.Left;
                    return;
                }

                if (tmp5 > display_rect.Right - control2.Width)
                {
                    control2.Left = display_rect.Right - control2.Width;
                    return;
                }

                control2.Left = tmp5;
            }
        }
        /// <summary>
        /// Runs when the bar loses mouse capture at the end of a drag and turns the bar position
        /// into the left window width. It keeps at least SCOPE_WIDTH_MIN_SIZE on the left and,
        /// after 27 pixels of frame, on the right. Without a drag in progress it only refreshes the
        /// PTT buttons.
        /// </summary>
        private void V1_Splitter_MouseCaptureChanged(object sender, EventArgs e)
        {
            if (this._splitter_on_moving == true)
            {
                Control control2 = sender as Control;

                WellavioFrame AppBody = this.AppBody_G2;

                this.LeftSideWindow.Width = (control2.Left - AppBody.Padding.Left);

                if (this.LeftSideWindow.Width < SCOPE_WIDTH_MIN_SIZE)
                {// 左スコープの幅が右スコープの最小の幅よりも小さかったら最小値にセットする。
                    this.LeftSideWindow.Width = SCOPE_WIDTH_MIN_SIZE;
                }
                // The right-side check runs second, so on a form too narrow for both minimums it
                // wins and the left side ends below SCOPE_WIDTH_MIN_SIZE.
                if ((this.Width - (this.LeftSideWindow.Width + 27)) < SCOPE_WIDTH_MIN_SIZE)
                {// 右スコープの幅が右スコープの最小の幅よりも小さかったら最小値にセットする。
                    this.LeftSideWindow.Width = this.Width - (SCOPE_WIDTH_MIN_SIZE + 27);// 579*2 + フレームの27
                }

                // Snaps the bar to the clamped width so the bar and the window edge agree.
                control2.Left = this.LeftSideWindow.Width + AppBody.Padding.Left;

                // The ratio is the width over the space left by the bar, with the width held
                // between 1 and that space minus 1. For example, display width 1205, bar 5 and
                // left 600 give 600 / 1200 = 0.5. The 0.5 fallback is used only when that space is
                // 1 pixel or less.
                int LeftSideWindowWidth = LeftSideWindow.Width;
                if (LeftSideWindowWidth <= 0)
                {
                    LeftSideWindowWidth = 1;
                }
                if (LeftSideWindowWidth >= (AppBody.DisplayRectangle.Width - control2.Width))
                {
                    LeftSideWindowWidth = AppBody.DisplayRectangle.Width - control2.Width - 1;
                }

                if(LeftSideWindowWidth < 0)
                {
                    _SplitterPosRate = 0.5;
                }
                else
                {
                    _SplitterPosRate = (double)(LeftSideWindowWidth) / (double)(AppBody.DisplayRectangle.Width - control2.Width);
                }
            }
            // The flag is cleared last, after the PTT refresh, so any capture loss ends a drag.
            this.RefreshPttLocation();
            this._splitter_on_moving = false;
        }
        // /左右スプリッタ

        // Splitterの表示位置を物件値（_SplitterPosRate）から算出して指定する
        private void V1_Splitter_PosRefresh()
        {
            WellavioFrame V1_Spliter_temp = this.V1_Splitter as WellavioFrame;
            WellavioFrame AppBody = this.AppBody_G2;

            // Rebuilds the left width from the ratio, truncating: rate 0.5 with display width 1205
            // and bar 5 gives 600. The same two-sided minimum rules as the drag handler follow,
            // with a literal 579. For example, a form width of 1400 caps the left width at 1400 -
            // 606 = 794.
            int LeftSideWindowWidth = (int)(((double)this._SplitterPosRate) * (double)(AppBody.DisplayRectangle.Width - V1_Spliter_temp.Width));

            if (LeftSideWindowWidth < 579)
            {// 左スコープの幅が右スコープの最小の幅よりも小さかったら最小値にセットする。
                LeftSideWindowWidth = 579;
            }

            if ((this.Width - (LeftSideWindowWidth + 27)) < 579)
            {// 右スコープの幅が右スコープの最小の幅よりも小さかったら最小値にセットする。
                LeftSideWindowWidth = this.Width - (579 + 27);// 579*2 + フレームの27
            }

            this.LeftSideWindow.Width = LeftSideWindowWidth;

            // The window width is always set, but the bar is moved only while it is shown.
            if (V1_Spliter_temp.Visible == true)
            {
                V1_Spliter_temp.Left = (int)((this.LeftSideWindow.Width + AppBody.Padding.Left));
            }
            this.RefreshPttLocation();
        }

        // 上下スプリッタ
        private void V1_H_Splitter_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this._splitter_on_moving = true;
                this._splitter_mouse_offset = e.Y;
            }
        }
        /// <summary>
        /// Same clamping as V1_Splitter_MouseMove on the vertical axis. The top edge is the cursor
        /// Y in parent coordinates minus the grab offset, held so the whole bar stays in the
        /// parent's display rectangle.
        /// </summary>
        private void V1_H_Splitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._splitter_on_moving == true)
            {
                Control control2 = sender as Control;
                Rectangle display_rect = control2.Parent.DisplayRectangle;
                int tmp5 = e.Location.Y + control2.Bounds.Top - this._splitter_mouse_offset;
                if (tmp5 < display_rect.Y)
                {
                    control2.Top = display_rect.Top;
                    return;
                }

                if (tmp5 > display_rect.Bottom - control2.Height)
                {
                    control2.Top = display_rect.Bottom - control2.Height;
                    return;
                }

                control2.Top = tmp5;
            }
        }
        /// <summary>
        /// On release, sets the operation-row height of both channels to one value taken from the
        /// bar position, then stores it as _SplitterPosRate_h. The height is capped at
        /// OPE_HEIGHT_MAX_SIZE, raised by 40 for the two radio types checked here.
        /// </summary>
        private void V1_H_Splitter_MouseCaptureChanged(object sender, EventArgs e)
        {
            if (this._splitter_on_moving == true)
            {
                Control control2 = sender as Control;
                WellavioFrame AppBody = this.AppBody_G2;

                int gap = 0;

                if(this.modelParam.radio == RadioType.FTDX10 || this.modelParam.radio == RadioType.FT710)
                {
                    // FTDX10, FT-710の場合は40ピクセルを最小値を調整する（about 40 00が追加されているボタンパネルの幅分）
                    gap = 40;
                }

                // With the row on top, the height is the bar's top less 2, and the bar snaps back
                // to height + 2. With the row at the bottom, the height is the space between the
                // bar's bottom and the body's bottom, less 2. For any other operation layout no
                // height changes, but the twin bar and the ratio are still updated.
                if (this._OpeLayout == OpeLayout.Top)
                {
                    int temp;

                    // 操作行上部展開時
                    temp = control2.Top - 2;

                    if(temp > OPE_HEIGHT_MAX_SIZE + gap)
                    {
                        temp = OPE_HEIGHT_MAX_SIZE + gap;
                    }

                    this.ChWindow_G2_3[0].ChOpeWindow_G1.Height
                        = this.ChWindow_G2_3[1].ChOpeWindow_G1.Height
                        = temp;
                    control2.Top = this.ChWindow_G2_3[0].ChOpeWindow_G1.Height + 2;
                }
                else if (this._OpeLayout == OpeLayout.Bottom)
                {
                    // 操作行下部展開時
                    int temp;

                    temp = AppBody.Height - (control2.Top + control2.Height) - 2;

                    if (temp > OPE_HEIGHT_MAX_SIZE + gap)
                    {
                        temp = OPE_HEIGHT_MAX_SIZE + gap;
                    }

                    this.ChWindow_G2_3[0].ChOpeWindow_G1.Height
                        = this.ChWindow_G2_3[1].ChOpeWindow_G1.Height
                        = temp;
                    control2.Top = AppBody.Height - (this.ChWindow_G2_3[0].ChOpeWindow_G1.Height + control2.Height) - 2;
                }
                // V1b_H_Splitter follows the dragged bar's position.
                this.V1b_H_Splitter.Location = control2.Location;

                // The ratio is channel 0's operation height over the display height minus the bar,
                // with the height held between 1 and that span minus 1. The 0.46 fallback applies
                // only when the span is 1 pixel or less. Top and Bottom use the same formula, and
                // V1_H_Splitter_PosRefresh undoes it per layout.
                int opeH = this.ChWindow_G2_3[0].ChOpeWindow_G1.Height;
                if (opeH <= 0)
                {
                    opeH = 1;
                }
                if (opeH >= (AppBody.DisplayRectangle.Height - control2.Height))
                {
                    opeH = AppBody.DisplayRectangle.Height - control2.Height - 1;
                }

                if(opeH < 0)
                {
                    this._SplitterPosRate_h = 0.46;
                }
                else
                {
                    this._SplitterPosRate_h = (double)(opeH) / (double)(AppBody.DisplayRectangle.Height - control2.Height);
                }

                Console.WriteLine("splitter.Top={0} _SplitterPosRate = {1}", control2.Top, this._SplitterPosRate_h);
            }
            this.RefreshPttLocation();
            this._splitter_on_moving = false;
        }

        /// <summary>
        /// Rebuilds both operation-row heights from _SplitterPosRate_h, with the same cap as the
        /// drag handler. For Top the height is rate × (H - bar), where H is the display height. For
        /// Bottom, H - (1 - rate) × (H - bar) - 5 reduces to bar + rate × (H - bar) - 5, which with
        /// the 5-pixel bar returns the height the drag stored. For example, H 805 and rate 0.25
        /// give 200 in both cases.
        /// </summary>
        private void V1_H_Splitter_PosRefresh()
        {
            WellavioFrame V1_H_Spliter_temp = this.V1_H_Splitter as WellavioFrame;
            WellavioFrame AppBody = this.AppBody_G2;

            int gap = 0;

            if (this.modelParam.radio == RadioType.FTDX10 || this.modelParam.radio == RadioType.FT710)
            {
                // FTDX10, FT-710の場合は40ピクセルを最小値を調整する（about 40 00が追加されているボタンパネルの幅分）
                gap = 40;
            }

            if (_OpeLayout == OpeLayout.Top)
            {
                int operatorH;

                // 操作行上部展開時
                operatorH = (int)(_SplitterPosRate_h * (AppBody.DisplayRectangle.Height - V1_H_Spliter_temp.Height));
                if (operatorH > OPE_HEIGHT_MAX_SIZE + gap)
                {
                    operatorH = OPE_HEIGHT_MAX_SIZE + gap;
                }

                this.ChWindow_G2_3[0].ChOpeWindow_G1.Height 
                    = this.ChWindow_G2_3[1].ChOpeWindow_G1.Height 
                    = operatorH;
            }
            else if (_OpeLayout == OpeLayout.Bottom)
            {
                int operatorH;

                // 操作行下部展開時
                operatorH = (int)((AppBody.DisplayRectangle.Height * 1.0) - (1.0 - _SplitterPosRate_h) * (double)(AppBody.DisplayRectangle.Height - V1_H_Spliter_temp.Height) - 5);
                if (operatorH > OPE_HEIGHT_MAX_SIZE + gap)
                {
                    operatorH = OPE_HEIGHT_MAX_SIZE + gap;
                }

                this.ChWindow_G2_3[0].ChOpeWindow_G1.Height 
                    = this.ChWindow_G2_3[1].ChOpeWindow_G1.Height 
                    = operatorH;
            }
            // The bar is placed with the same offsets the drag handler snaps to, and the twin bar
            // copies its location. Hidden bars are not moved.
            if (V1_H_Spliter_temp.Visible == true)
            {
                if (_OpeLayout == OpeLayout.Top)
                {
                    V1_H_Spliter_temp.Top = this.ChWindow_G2_3[0].ChOpeWindow_G1.Height + 2;
                }
                else if (_OpeLayout == OpeLayout.Bottom)
                {
                    V1_H_Spliter_temp.Top = AppBody.Height - (this.ChWindow_G2_3[0].ChOpeWindow_G1.Height + V1_H_Spliter_temp.Height) - 2;
                }
                this.V1b_H_Splitter.Location = V1_H_Spliter_temp.Location;
            }
            this.RefreshPttLocation();
        }
        // /上下スプリッタ

        private void RefreshPttLocation()
        {
            // PTTボタンの配置制御 ----------
            for (int ch = 0; ch < 2; ch++)
            {
                // Places each channel's PTT and TX buttons for the current orientation; channels 0
                // and 1 are handled the same way.
                Y6TxRxButton Rx_Button = ButtonStore.GetChButtons(ch).RX_Button;
                Y6TxRxButton Tx_Button = ButtonStore.GetChButtons(ch).TX_Button;
                Y6ActPttButton Ptt_Button = ButtonStore.GetPttButtons(ch).PTT_Button;

                int Ptt_Left = (ChWindow_G2_3[ch].ChOpeWindow_G1.PttArea_G5.Width / 2) - 79;
                int Ptt_Top = 5;

                // The TX top for the side-by-side layout adds the filter area's and its foot
                // toolbar's top offsets to the RX button's top.
                int Tx_Top = Rx_Button.Top + ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.Top + ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.FootToolbar_G3.Top;
                int Tx_Left = Tx_Button.Left;

                // In the up/down layout the PTT top is 5 for buttons taller than 24 pixels and 3
                // otherwise. The two comparisons below together pin the left edge to 120 in every
                // case. TX keeps its left edge but moves to the PTT's top.
                if (this._WindowLayout == WindowLayout.UpDown)
                {
                    // 上下のときはphone idとport no.の行が見えなくなるから 20160908
                    if (Ptt_Button.Height > 24)
                    {
                        Ptt_Top = 5;
                    }
                    else
                    {
                        Ptt_Top = 3;
                    }

                    if (Ptt_Left < 120)
                    {
                        Ptt_Left = 120;
                    }
                    if (Ptt_Left > 120)
                    {
                        Ptt_Left = 120;
                    }

                    if (Tx_Button != null)
                    {
                        Tx_Button.Location = new Point(Tx_Left, Ptt_Top);
                    }
                }
                else
                {
                    // Side by side, the PTT sits at x 15. It drops to y 118 only if the area is
                    // taller than 119 pixels plus the button's height; for example, a 40-pixel
                    // button needs an area over 159 pixels. Otherwise it goes to y 33. TX keeps
                    // its left edge and takes the computed Tx_Top.
                    Ptt_Left = 15;
                    if (ChWindow_G2_3[ch].ChOpeWindow_G1.PttArea_G5.Height > 118 + Ptt_Button.Height + 1)
                    {
                        Ptt_Top = 118;
                    }
                    else
                    {
                        Ptt_Top = 33;
                    }
                    if (Tx_Button != null)
                    {
                        Tx_Button.Location = new Point(Tx_Left, Tx_Top);
                    }
                }
                if (Ptt_Button != null)
                {
                    Ptt_Button.Location = new Point(Ptt_Left, Ptt_Top);
                }
            }
            // /PTTボタンの配置制御 ----------
        }

        /// <summary>
        /// Turns the stacked arrangement on or off the same way as LeftRightLayout, but without
        /// operation-row bars or BringToFront. Disabling detaches both channel windows by clearing
        /// their Parent.
        /// </summary>
        private void UpDownLayout(bool act, int up_ch, int down_ch, OpeLayout ope_layout)
        {
            this.H1_Splitter.Visible = act;
            this.DownSideWindow.Visible = act;
            this.H1b_Splitter.Visible = act;
            this.UpSideWindow.Visible = act;

            if (act == true)
            {
                // 上下展開有効化
                this.UpSideWindow.Controls.Add(this.ChWindow_G2_3[up_ch] as Control);
                this.DownSideWindow.Controls.Add(this.ChWindow_G2_3[down_ch] as Control);
                this.ChWindow_G2_3[up_ch].ChOpeWindow_G1.Change_OpeWindowLayout(WindowLayout.UpDown, ope_layout);
                this.ChWindow_G2_3[up_ch].Change_ChWindowLayout(WindowLayout.UpDown, ope_layout);
                this.ChWindow_G2_3[down_ch].ChOpeWindow_G1.Change_OpeWindowLayout(WindowLayout.UpDown, ope_layout);
                this.ChWindow_G2_3[down_ch].Change_ChWindowLayout(WindowLayout.UpDown, ope_layout);
            }
            else
            {
                // 上下展開無効化
                this.ChWindow_G2_3[up_ch].Parent = null;
                this.ChWindow_G2_3[down_ch].Parent = null;
            }
        }

        /// <summary>
        /// Builds the draggable horizontal bar for the up/down split, 5 pixels high across the body
        /// width. Its twin H1b_Splitter copies the look and is docked to the top. Only H1_Splitter
        /// gets mouse handlers.
        /// </summary>
        private void cre_H1_Splitter()
        {
            H1_Splitter = new WellavioFrame("H1_Splitter");

            H1_Splitter.Visible = false;

            H1_Splitter.BackColor = ColorStore.SplitterBlue2;
            H1_Splitter.Height = 5;
            H1_Splitter.Fill = true;
            H1_Splitter.FramePadding = new Padding(0, 1, 0, 1);
            H1_Splitter.FrameColor = ColorStore.FrameBlack;
            H1_Splitter.Left = AppBody_G2.DisplayRectangle.Left;
            H1_Splitter.Width = AppBody_G2.DisplayRectangle.Width;
            H1_Splitter.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            H1_Splitter.Cursor = Cursors.SizeNS;

            WellavioFrame myControl1 = H1_Splitter;

            var tmp = new WellavioFrame("H1b_Splitter");

            tmp.Visible = false;

            tmp.BackColor = myControl1.BackColor;
            tmp.Height = myControl1.Height;
            tmp.Fill = myControl1.Fill;
            tmp.FramePadding = myControl1.FramePadding;
            tmp.FrameColor = myControl1.FrameColor;
            tmp.Dock = DockStyle.Top;

            H1b_Splitter = tmp;

            H1_Splitter.MouseDown += new MouseEventHandler(this.H1_Splitter_MouseDown);
            H1_Splitter.MouseMove += new MouseEventHandler(this.H1_Splitter_MouseMove);
            H1_Splitter.MouseCaptureChanged += new EventHandler(this.H1_Splitter_MouseCaptureChanged);
        }
        // 上下スプリッタ
        private void H1_Splitter_MouseDown(object sender, MouseEventArgs e)
        {
            // Same start-of-drag bookkeeping as V1_H_Splitter_MouseDown, keeping the Y offset of
            // the press.
            if (e.Button == MouseButtons.Left)
            {
                this._splitter_on_moving = true;
                this._splitter_mouse_offset = e.Y;
            }
        }
        /// <summary>
        /// Moves only the bar, clamped to the parent's display rectangle exactly as
        /// V1_H_Splitter_MouseMove does. The upper window is resized on release.
        /// </summary>
        private void H1_Splitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._splitter_on_moving == true)
            {
                Control control2 = sender as Control;
                Rectangle display_rect = control2.Parent.DisplayRectangle;

                int tmp5 = (e.Location.Y + control2.Bounds.Top) - this._splitter_mouse_offset;
                if (tmp5 < display_rect.Y)
                {
                    control2.Top = display_rect.Top;
                    return;
                }
                if (tmp5 > (display_rect.Bottom - control2.Height))
                {
                    control2.Top = display_rect.Bottom - control2.Height;
                    return;
                }
                control2.Top = tmp5;
            }
        }
        /// <summary>
        /// Turns the bar position into the upper window height, the bar top less the body's top
        /// padding, with no minimum-size clamps. The ratio goes into the same _SplitterPosRate the
        /// left/right split uses, so a split chosen in one orientation carries over to the other.
        /// For example, display height 805, bar 5 and upper 400 give 0.5. The fallback is also 0.5,
        /// used when the span is 1 pixel or less.
        /// </summary>
        private void H1_Splitter_MouseCaptureChanged(object sender, EventArgs e)
        {
            if (this._splitter_on_moving == true)
            {
                Control control2 = sender as Control;

                WellavioFrame AppBody = this.AppBody_G2;
                this.UpSideWindow.Height = control2.Top - AppBody.Padding.Top;

                control2.Top = this.UpSideWindow.Height + AppBody.Padding.Top;

                int UpSideWindowHeight = UpSideWindow.Height;
                if (UpSideWindowHeight <= 0)
                {
                    UpSideWindowHeight = 1;
                }
                if (UpSideWindowHeight >= (AppBody.DisplayRectangle.Height - control2.Height))
                {
                    UpSideWindowHeight = AppBody.DisplayRectangle.Height - control2.Height - 1;
                }

                if(UpSideWindowHeight < 0)
                {
                    this._SplitterPosRate = 0.5;
                }
                else
                {
                    this._SplitterPosRate = (double)(UpSideWindowHeight) / (double)(AppBody.DisplayRectangle.Height - control2.Height);
                }

            }
            this.RefreshPttLocation();
            this._splitter_on_moving = false;
        }
        // /上下スプリッタ

        private void H1_Splitter_PosRefresh()
        {

            // Rebuilds the upper window height from the ratio by truncation, e.g. 0.5 × (805 - 5)
            // = 400, with no minimum clamps. The bar is moved below it only while it is shown.
            WellavioFrame H1_Spliter_temp = this.H1_Splitter as WellavioFrame;
            WellavioFrame AppBody = this.AppBody_G2;
            this.UpSideWindow.Height = (int)((this._SplitterPosRate * (AppBody.DisplayRectangle.Height - H1_Spliter_temp.Height)));

            if (H1_Spliter_temp.Visible == true)
            {
                H1_Spliter_temp.Top = (int)(this.UpSideWindow.Height + AppBody.Padding.Top);
            }
            this.RefreshPttLocation();
        }
    }
}
