/*
 * Collects a frequency as eight digit slots in a keypad popup, draws them in a value area and
 * reads them back as an integer. The public key handlers change Caret and inputValue, which are
 * the state every handler shares. They write a digit at Caret and advance it, back it up, clear
 * it, or pad with zeros on the period key, and each change redraws the value area. Enter turns the
 * slots into a number and checks it against FreqLimit for this index. It then either passes the
 * number to InputFreq after detaching calloutWindow, or clears the entry.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZalsaRen
{
    internal class FixStartFreqInputPopupWindow : WellavioBasicBox
    {
        /// <summary>
        /// Called directly once Enter produces a value above zero, so it must be assigned before
        /// Enter is pressed.
        /// </summary>
        public Action<int> InputFreq;
        /// <summary>
        /// Its Parent is set to null just before InputFreq runs on an accepted entry, so it must be
        /// assigned before Enter as well.
        /// </summary>
        public WellavioBasicBox calloutWindow;

        private WellavioPanel NumericKeyBoardTitle;
        private WellavioBasicBox ValueLabel;
        private WellavioPanel LineLabel;
        public NumericKeyBoard NumericKeyBoardPanel;
        public Y6Button Close_Button;

        public const int VALUE_START_X = 6;
        public const int VALUE_NUM_WIDTH = 12;
        public const int VALUE_PERIOD_WIDTH = 6;        
        public const int FONT_SIZE = 28;
        
        /// <summary>
        /// Left pixel of each of the eight slots. Digits sit VALUE_NUM_WIDTH apart, with an extra
        /// VALUE_PERIOD_WIDTH gap after slots 1 and 4: 6, 18, 36, 48, 60, 78, 90, 102, grouping the
        /// digits as XX XXX XXX. draw_Value indexes inputValue by this array's length, so both
        /// arrays must stay eight long.
        /// </summary>
        private int[] x_pos = new int[] { VALUE_START_X, VALUE_START_X + VALUE_NUM_WIDTH, VALUE_START_X + VALUE_PERIOD_WIDTH + 2* VALUE_NUM_WIDTH,
            VALUE_START_X + VALUE_PERIOD_WIDTH + 3 * VALUE_NUM_WIDTH, VALUE_START_X + VALUE_PERIOD_WIDTH + 4 * VALUE_NUM_WIDTH,
            VALUE_START_X + 2 * VALUE_PERIOD_WIDTH + 5 * VALUE_NUM_WIDTH , VALUE_START_X + 2 * VALUE_PERIOD_WIDTH + 6 * VALUE_NUM_WIDTH,
            VALUE_START_X + 2 * VALUE_PERIOD_WIDTH + 7 * VALUE_NUM_WIDTH,
        };

        /// <summary>
        /// Number of digits entered and the slot the next digit goes to; up_Caret lets it reach
        /// MAX_CARET + 1 (8) once every slot is filled.
        /// </summary>
        public int Caret { get; set; }

        /// <summary>
        /// Index handed to ButtonStore, used in the keyboard's name and used to pick the
        /// FreqLimit.Instance entry.
        /// </summary>
        private int ch { get; set; }
        
        public const int MAX_CARET = 7;

        /// <summary>
        /// One string per slot, with a blank marking an empty slot; GetValue parses only slots
        /// below Caret, which hold digits.
        /// </summary>
        public string[] inputValue = { " ", " ", " ", " ", " ", " ", " ", " " };

        private MyFixStartFreqInputPopupButtons FixStartFreqInputPopupButtons = new MyFixStartFreqInputPopupButtons();

        public FixStartFreqInputPopupWindow(string name, int ch) : base(name)
        {
            this.ch = ch;
            FixStartFreqInputPopupButtons = ButtonStore.GeFixStartFreqInputPopupButtons(ch);

            this.BackColor = ColorStore.DefaultBackColor;

            // A press on the window, or on any child wired the same way below, closes the
            // keyboard's type popup through CloseKeyboardTypePopup.
            this.MouseDown += new MouseEventHandler(CloseKeyboardTypePopup);

            // new Bitmap makes a copy, so drawing the title text on it leaves the image held by
            // the button set unchanged.
            Image KeyboardTitle_Image = new Bitmap(FixStartFreqInputPopupButtons.TitleBar_Gray26_276x16_R2);

            using (Graphics grFreqInputPopup = Graphics.FromImage(KeyboardTitle_Image))
            {
                using (Image tnFreqInputPopup = ResourceData.Load(@"\KeyBoard\Text\T_FIX_START_FREQ_117x10.png"))
                {
                    grFreqInputPopup.DrawImage(tnFreqInputPopup, 31, 3);
                }
            }

            NumericKeyBoardTitle = new WellavioPanel("NumericKeyBoardTitle");
            this.NumericKeyBoardTitle.Location = new Point(4, 5);
            this.NumericKeyBoardTitle.Size = KeyboardTitle_Image.Size;
            this.NumericKeyBoardTitle.BackgroundImage = KeyboardTitle_Image; 

            Close_Button = FixStartFreqInputPopupButtons.Close_Button;            
            // Pins the close button 1 pixel in from the right and top edges of the title bar.
            FixStartFreqInputPopupButtons.Close_Button.Location = new Point(this.NumericKeyBoardTitle.Width - FixStartFreqInputPopupButtons.Close_Button.Width - 1, 1);
            FixStartFreqInputPopupButtons.Close_Button.DoDraw();
            this.NumericKeyBoardTitle.Controls.Add(FixStartFreqInputPopupButtons.Close_Button);

            this.Controls.Add(this.NumericKeyBoardTitle);

            this.NumericKeyBoardTitle.MouseDown += new MouseEventHandler(CloseKeyboardTypePopup);
            
            ValueLabel = FixStartFreqInputPopupButtons.Value_Area;
            this.ValueLabel.Location = new Point(FONT_SIZE, this.NumericKeyBoardTitle.Bottom + 5);
            // Gives the value area its first drawn image; draw_Value disposes the area's current
            // BackgroundImage, so the area must already carry one.
            draw_Value();
            this.Controls.Add(this.ValueLabel);

            this.ValueLabel.MouseDown += new MouseEventHandler(CloseKeyboardTypePopup);

            LineLabel = new WellavioPanel("Line");
            this.LineLabel.BackColor = ColorStore.AreaGray51;
            this.LineLabel.Size = new Size(178, 1);
            this.LineLabel.Location = new Point(5, this.ValueLabel.Bottom + 4);
            this.Controls.Add(this.LineLabel);

            this.LineLabel.MouseDown += new MouseEventHandler(CloseKeyboardTypePopup);

            NumericKeyBoardPanel = new NumericKeyBoard("FIX NumericKeyBoard" + ch.ToString(), NumericKeyBoard.SpecialKeyPattern.Period);
            this.NumericKeyBoardPanel.Location = new Point(0, this.LineLabel.Bottom + 1);

            this.Controls.Add(this.NumericKeyBoardPanel);

            this.NumericKeyBoardPanel.MouseDown += new MouseEventHandler(CloseKeyboardTypePopup);

            // Resets Caret and all slots after every control exists, so the popup starts empty.
            clear_Value();
            
            // MaximumSize is set first so that assigning Size fixes the popup at 188x203.
            this.MaximumSize = new Size(188, 203);
            this.Size = this.MaximumSize;
        }

        public void clear_Value()
        {
            this.Caret = 0;

            for (int i = 0; i < inputValue.Length; i++)
            {
                inputValue[i] = " ";
            }

            draw_Value();
        }

        /// <summary>
        /// Rebuilds the value-area image from scratch. It asks the button set for a fresh image,
        /// draws each slot's string at its x_pos, swaps the image in, and disposes the old one only
        /// after the label stops referencing it. The font always comes from button set 0, whatever
        /// this popup's index. Text is drawn at y = -FONT_SIZE/5 = -5 (integer division), which
        /// lifts the glyphs up inside the area.
        /// </summary>
        public void draw_Value()
        {
            FixStartFreqInputPopupButtons.cre_ValueArea();
            Image Temp = FixStartFreqInputPopupButtons.cre_ValueAreaImage();
            Font font = ButtonStore.GeFixStartFreqInputPopupButtons(0).cre_ValueFont();

            using (Graphics g = Graphics.FromImage(Temp))
            {
                // Digits are drawn without antialiasing, as single-bit text.
                g.SmoothingMode = SmoothingMode.None;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

                using (Brush brush = new SolidBrush(ColorStore.TextWhite))
                {
                    for (int i = 0; i < x_pos.Length; i++)
                    {
                        g.DrawString(inputValue[i], font, brush, new Point(x_pos[i],-FONT_SIZE/5));
                    }
                }
            }

            Image OldImage = this.ValueLabel.BackgroundImage;
            this.ValueLabel.BackgroundImage = Temp;
            this.ValueLabel.Invalidate();
            OldImage.Dispose();
        }

        /// <summary>
        /// Stores the digit at Caret and advances. Once all eight slots are full (Caret 8), the
        /// index is clamped to 7, so further digits overwrite the last slot. Example: at Caret 2,
        /// key 5 puts "5" in slot 2 and Caret becomes 3.
        /// </summary>
        public void FixNumericKeyboardNumericKeyEventHandler(int num)
        {
            Console.WriteLine("FixNumericKeyboardNumericKeyEventHandler");

            int caret = this.Caret;

            if (this.Caret > MAX_CARET)
            {
                caret = MAX_CARET;
            }

            inputValue[caret] = num.ToString();
            up_Caret();
            draw_Value();
        }

        /// <summary>
        /// Removes the last digit; at Caret 0 nothing changes.
        /// </summary>
        public void FixNumericKeyboardBackSpaceEventHandler()
        {
            Console.WriteLine("FixNumericKeyboardBackSpaceEventHandler");                        
            down_Caret();
        }

        public void FixNumericKeyboardClearKeyEventHandler()
        {
            Console.WriteLine("FixNumericKeyboardClearKeyEventHandler");
            clear_Value();
        }

        /// <summary>
        /// Pads the leading pair with zeros and moves entry to slot 2. A single typed "7" becomes
        /// "07" with Caret 2, and no digits become "00" with Caret 2. At any other Caret the key
        /// does nothing.
        /// </summary>
        public void FixNumericKeyboardPeriodKeyEventHandler()
        {
            Console.WriteLine("FixNumericKeyboardPeriodKeyEventHandler");

            if (this.Caret == 1)
            {
                inputValue[1] = inputValue[0];
                inputValue[0] = "0";
                up_Caret();
                draw_Value();
            }
            else if (this.Caret == 0)
            {
                inputValue[0] = "0";
                inputValue[1] = "0";
                up_Caret();
                up_Caret();
                draw_Value();
            }
        }

        /// <summary>
        /// GetFreq returns -1 for an out-of-range value, and that value is rejected. A result of 0
        /// is rejected too, since only freq &gt; 0 is accepted.
        /// </summary>
        public void FixNumericKeyboardEnterKeyEventHandler()
        {
            int freq = GetFreq();

            Console.WriteLine("FixNumericKeyboardEnterKeyEventHandler input value result : " + freq.ToString());
            
            if (freq > 0)
            {
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                this.calloutWindow.Parent = null;
                InputFreq(freq);
            }
            else
            {
                BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
                clear_Value();
            }
        }

        /// <summary>
        /// Returns GetValue when FreqLimit for this index accepts it, otherwise -1.
        /// </summary>
        public int GetFreq()
        {
            int Freq = GetValue();
                        
            if (!FreqLimit.Instance[this.ch].IS_RANGE(Freq))
            {
                Freq = -1;
            }

            return Freq;
        }

        /// <summary>
        /// Reads slots 0 to Caret-1 as the leading digits of an eight-digit number, weighting slot
        /// 0 by 10,000,000 down to slot 7 by 1. Slots at or past Caret count as zero. Example:
        /// "7","0","5" with Caret 3 give 70,000,000 + 0 + 500,000 = 70,500,000.
        /// </summary>
        public int GetValue()
        {
            int result = 0;
            int mul = 10000000;

            for (int i = 0; i <= MAX_CARET; i++)
            {
                if (this.Caret > i)
                {
                    result += mul * int.Parse(inputValue[i]);
                }
                mul /= 10;

            }

            return result;
        }

        /// <summary>
        /// Lets Caret go one past the last slot, so GetValue includes slot 7 once all digits are
        /// in.
        /// </summary>
        private void up_Caret()
        {
            if (this.Caret <= MAX_CARET)
            {
                this.Caret++;
            }
           
        }

        /// <summary>
        /// Blanks the slot the caret moves back onto, which keeps every slot below Caret holding a
        /// digit.
        /// </summary>
        private void down_Caret()
        {
            if (this.Caret > 0)
            {
                this.Caret--;
                inputValue[this.Caret] = " ";
                draw_Value();
            }
        }

        private void CloseKeyboardTypePopup(object sender, MouseEventArgs e)
        {
            NumericKeyBoardPanel.CloseKeyboardTypePopup();
        }
    }
}
