/*
 * Draws and handles one row of the memory-channel list: six text columns (channel label,
 * frequency, mode, tag, scan and display setting) over a state-dependent background image. The row
 * keeps its column strings in _ColText. SetItemData fills them from a MemChItem and GetItemData
 * parses them back, so the displayed text holds the row's data. Mouse handling activates the row
 * through the shared MemChShareStyle. That object also supplies column geometry, background images
 * and the editors opened by right-clicking columns 2 to 5.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
    class MemChItemButton : Y6Button
    {
        /// <summary>
        /// Column strings indexed 0..5: label, frequency, mode, tag, scan, display. Painting and
        /// GetItemData both read from here.
        /// </summary>
        private string[] _ColText = new string[6];
        /// <summary>
        /// Column under the mouse, used to choose hover artwork; -1 when there is none.
        /// </summary>
        private int _HoverCol = -1;
        // Constructor(s)
        public MemChItemButton(string name)
            :
            base(name)
        {
        }
        // publicメンバ
        public int Index;
        /// <summary>
        /// Shared helper for column lookup, images, list-view access and editor requests. It must
        /// be set before the row is painted or clicked.
        /// </summary>
        public MemChShareStyle ShareStyle;
        public clsEle_ENUM.MemChDataStatus status { get; set; }


        // publicメソッド
        public void Active() { if (!this.ON) { this.ON = true; ShareStyle.ListView.NotifyFromItem_ActiveChanged(this); Invalidate(); Update(); } }

        // privateメソッド
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            return;
        }           // ダミー
        protected override void OnMouseDown(MouseEventArgs e)
        {
            ShareStyle.CloseEdit(true);     // 問答無用で編集を中止する 

            base.OnMouseDown(e);
            int col = ShareStyle.GetColIndex(e.Location);

            // 行ごとをクリック → 無効応答
            if ((this.status != clsEle_ENUM.MemChDataStatus.VALID) && (e.Button == MouseButtons.Right))
            {
                BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
            }
            // メモリチャンネル名をクリック → 無効応答
            else if ((e.Button == MouseButtons.Right) && (col < 2))
            {
                BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
            }
            else
            {
                Active();

                // 上段の修正
                ShareStyle.CorrectTopRowDisp(this.Index);

                // 下段の修正
                ShareStyle.CorrectBottomRowDisp(this.Index);

                // 行ごとをクリック → 正常応答
                if ((this.status != clsEle_ENUM.MemChDataStatus.VALID) || (e.Button == MouseButtons.Left))
                {
                    BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // 列ごとをクリック → 列 checking 
                    if (col == 3)
                    {
                        BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                        ShareStyle.NotifyFromItem_TextEdit(this, col);
                    }
                    else if (col == 2)
                    {
                        BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                        ShareStyle.NotifyFromItem_ModeSelect(this, col);
                    }
                    else if (col == 4)
                    {
                        BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                        ShareStyle.NotifyFromItem_ScanMemorySelect(this, col);
                    }
                    else if (col == 5)
                    {
                        BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                        ShareStyle.NotifyFromItem_DisplayTypeSelect(this, col);
                    }
                    else
                    {
                        BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
                    }
                }
            }
            return;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Non-VALID rows leave _HoverCol untouched. SetItemData resets it to -1 for them.
            if (this.status != clsEle_ENUM.MemChDataStatus.VALID)
            {
                return;
            }
            int prev = _HoverCol;

            _HoverCol = -1;
            if (_Hover)
            {
                _HoverCol = ShareStyle.GetColIndex(e.Location);
            }

            // Repaints only when the hovered column changes, not on every mouse move.
            if (prev != _HoverCol)
            {
                Invalidate();
            }
            return;
        }



        /// <summary>
        /// Hides the inherited Text, so a set through a MemChItemButton reference also stores
        /// column 0 and repaints. A set through a base-class reference does not reach this setter.
        /// </summary>
        public string Text
        {
            get { return base.Text; }
            set { base.Text = value; _ColText[0] = value; Invalidate(); }
        }
        /// <summary>
        /// i must be 0..5 or the array access throws. Column 0 goes through Text so base.Text stays
        /// in step.
        /// </summary>
        public void setColText(int i, string text)
        {
            _ColText[i] = text;
            {
                if (i == 0) Text = text;
                else Invalidate();
            }
        }
        public string getColText(int i)
        {
            return _ColText[i];
        }
        /// <summary>
        /// Draws the whole row: clear, then the background image for the current state, then each
        /// column's text through its MemChColmnInfo.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            g.Clear(this.BackColor);
            this.BuildImage(e.Graphics);

            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            for (int i = 0; i < _ColText.Length; i++)
            {
                ContentAlignment align;
                // Frequency is right-aligned; scan and display are centred; label, mode and tag
                // are left-aligned.
                switch (i)
                {
                    case 1: align = ContentAlignment.MiddleRight; break;
                    case 4:
                    case 5: align = ContentAlignment.MiddleCenter; break;
                    default: align = ContentAlignment.MiddleLeft; break;
                }

                if ((i == 4) || (i == 5))
                {
                    align = ContentAlignment.MiddleCenter;
                }

                this.ShareStyle.ColumnInfo[i].DrawText(g, align, _ColText[i]);
            }
            return;
        }
        /// <summary>
        /// Picks one of the share style's backgrounds from the ON, pressed and hover states, and
        /// pressed takes priority over hover. When hovered, columns 2 to 5 have their own highlight
        /// images and any other column uses the generic hover image.
        /// </summary>
        public override void BuildImage(Graphics g)
        {
            Image image = null;
            if (_ON)
            {
                if (_Pressed)
                {
                    image = this.ShareStyle.BG656x31R4_OnPrs;
                }
                else if (_Hover)
                {
                    switch (_HoverCol)
                    {
                        case 2:
                            image = this.ShareStyle.BG656x31R4_OnHovMODE;
                            break;
                        case 3:
                            image = this.ShareStyle.BG656x31R4_OnHovNAME;
                            break;
                        case 4:
                            image = this.ShareStyle.BG656x31R4_OnHovSCAN;
                            break;
                        case 5:
                            image = this.ShareStyle.BG656x31R4_OnHovDISP;
                            break;
                        default:
                            image = this.ShareStyle.BG656x31R4_OnHov;
                            break;
                    }
                }
                else
                {
                    image = this.ShareStyle.BG656x31R4_OnNor;
                }
            }
            else
            {
                if (_Pressed)
                {
                    image = this.ShareStyle.BG656x31R4_OfPrs;
                }
                else if (_Hover)
                {
                    switch (_HoverCol)
                    {
                        case 2:
                            image = this.ShareStyle.BG656x31R4_OfHovMODE;
                            break;
                        case 3:
                            image = this.ShareStyle.BG656x31R4_OfHovNAME;
                            break;
                        case 4:
                            image = this.ShareStyle.BG656x31R4_OfHovSCAN;
                            break;
                        case 5:
                            image = this.ShareStyle.BG656x31R4_OfHovDISP;
                            break;
                        default:
                            image = this.ShareStyle.BG656x31R4_OfHov;
                            break;
                    }
                }
                else
                {
                    image = this.ShareStyle.BG656x31R4_OfNor;
                }
            }
            // Source and destination are both the client rectangle, so the image's top-left
            // client-sized area is copied 1:1 without scaling.
            g.DrawImage(image, this.ClientRectangle, this.ClientRectangle, GraphicsUnit.Pixel);
            return;
        }

        /// <summary>
        /// Rebuilds a MemChItem from the displayed text, reversing the formatting done in
        /// SetItemData.
        /// </summary>
        public MemChItem GetItemData()
        {
            string edit;
            int freq = 0;
            Mode mode = Mode.NONE;
            string tag;
            clsEle_ENUM.ScanType scan;
            clsEle_ENUM.DisplayType display;

            // 周波数のロード
            edit = this.getColText(1).Replace(".", "");
            int.TryParse(edit, out freq);

            // 運用モードのロード
            edit = this.getColText(2);
            // Text that matches no label, such as the dashes, leaves mode at NONE.
            if (string.Equals(edit, "LSB")) mode = Mode.LSB;
            else if (string.Equals(edit, "USB")) mode = Mode.USB;
            else if (string.Equals(edit, "CW-L")) mode = Mode.CW_L;
            else if (string.Equals(edit, "CW-U")) mode = Mode.CW_U;
            else if (string.Equals(edit, "AM")) mode = Mode.AM_WIDE;
            else if (string.Equals(edit, "AM-N")) mode = Mode.AM_N;
            else if (string.Equals(edit, "FM")) mode = Mode.FM_WIDE;
            else if (string.Equals(edit, "FM-N")) mode = Mode.FM_N;
            else if (string.Equals(edit, "DATA-L")) mode = Mode.DATA_L;
            else if (string.Equals(edit, "DATA-U")) mode = Mode.DATA_U;
            else if (string.Equals(edit, "DATA-FM")) mode = Mode.DATA_FM;
            else if (string.Equals(edit, "D-FM-N")) mode = Mode.D_FM_N;
            else if (string.Equals(edit, "RTTY-L")) mode = Mode.RTTY_L;
            else if (string.Equals(edit, "RTTY-U")) mode = Mode.RTTY_U;
            else if (string.Equals(edit, "PSK")) mode = Mode.PSK;

            // タグのロード
            tag = this.getColText(3);

            // スキャンの設定ロード
            edit = this.getColText(4);
            // Anything other than exactly "SCAN" (here) or "FREQ" (below) falls back to SKIP or
            // NAME.
            if (string.Equals(edit, "SCAN")) scan = clsEle_ENUM.ScanType.SCAN;
            else scan = clsEle_ENUM.ScanType.SKIP;

            // 表示形態の設定ロード
            edit = this.getColText(5);
            if (string.Equals(edit, "FREQ")) display = clsEle_ENUM.DisplayType.FREQ;
            else display = clsEle_ENUM.DisplayType.NAME;

            MemChItem data = new MemChItem(this.Index, this.status, freq, mode, tag, scan, display);

            return (data);
        }
        /// <summary>
        /// Fills the row's columns from a MemChItem. Column 0 is filled for every status; the other
        /// columns get real values only for VALID items.
        /// </summary>
        public void SetItemData(MemChItem memChItem)
        { 
            string edit;

            this.status = memChItem.status;

            // 左端のメモリチャンネル名はデータ状態に依存せず作成
            edit = "";
            switch (memChItem.mc_type)
            {
                // Examples: MCH with display_index 5 gives "M-05", and MP_L with 3 gives "M-P3L".
                // Other types leave the label empty.
                case clsEle_ENUM.MChType.MCH: edit = string.Format("M-{0:00}", memChItem.display_index); break;
                case clsEle_ENUM.MChType.MP_L: edit = string.Format("M-P{0}L", memChItem.display_index); break;
                case clsEle_ENUM.MChType.MP_U: edit = string.Format("M-P{0}U", memChItem.display_index); break;
            }
            this.setColText(0, edit);

            // 状態を記録
            this.status = memChItem.status;
            // Non-VALID items get fixed dash placeholders and a cleared hover column, and the
            // method stops here.
            if (this.status != clsEle_ENUM.MemChDataStatus.VALID)
            {
                _HoverCol = -1;
                this.setColText(1, "--.---.---");
                this.setColText(2, "--------");
                this.setColText(3, "------------");
                this.setColText(4, "----");
                this.setColText(5, "----");
                return;
            }

            // ここからは有効のみなので、変なデータが入っていたら、ここで矯正する 

            // 周波数を作成
            edit = "";
            // Splits hertz into MHz, kHz and Hz groups. 14074000 gives 14, 74 and 0 and shows
            // "14.074.000"; 14250 shows "14.250"; values under 1000 show plain hertz.
            int freq = memChItem.freq;
            int mhz = freq / 1000000;
            freq -= (mhz * 1000000);
            int khz = freq / 1000;
            int hz = freq - (khz * 1000);
            if (mhz > 0)
            {
                edit = string.Format("{0}.{1:000}.{2:000}", mhz, khz, hz);
            }
            else if (khz > 0)
            {
                edit = string.Format("{0}.{1:000}", khz, hz);
            }
            else
            {
                edit = string.Format("{0}", hz);
            }
            this.setColText(1, edit);

            // 運用モードを作成
            switch (memChItem.mode)
            {
                case Mode.LSB: edit = "LSB"; break;
                case Mode.USB: edit = "USB"; break;
                case Mode.CW_L: edit = "CW-L"; break;
                case Mode.CW_U: edit = "CW-U"; break;
                case Mode.AM_WIDE: edit = "AM"; break;
                case Mode.AM_N: edit = "AM-N"; break;
                case Mode.FM_WIDE: edit = "FM"; break;
                case Mode.FM_N: edit = "FM-N"; break;
                case Mode.DATA_L: edit = "DATA-L"; break;
                case Mode.DATA_U: edit = "DATA-U"; break;
                case Mode.DATA_FM: edit = "DATA-FM"; break;
                case Mode.D_FM_N: edit = "D-FM-N"; break;
                case Mode.RTTY_L: edit = "RTTY-L"; break;
                case Mode.RTTY_U: edit = "RTTY-U"; break;
                case Mode.PSK: edit = "PSK"; break;
            }
            this.setColText(2, edit);

            // タグを決定
            this.setColText(3, memChItem.tag);

            // スキャンの設定を作成
            this.setColText(4, (memChItem.scan == clsEle_ENUM.ScanType.SCAN)?"SCAN":"SKIP");

            // 表示形態の設定を作成
            this.setColText(5, (memChItem.display == clsEle_ENUM.DisplayType.FREQ) ? "FREQ" : "NAME");
        }
    }
}
