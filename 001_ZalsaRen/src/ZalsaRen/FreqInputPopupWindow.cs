/*
 * Keeps eight digit slots for a keypad popup but draws nothing itself. After each change it
 * formats the slots as an XX.XXX.XXX string and passes it to the DrawValue callback. The popup
 * holds only a NumericKeyBoard and takes that keyboard's size. Enter turns the slots into a number
 * and checks it against FreqLimit for this index. It then either passes the number to InputFreq
 * after detaching calloutWindow, or clears the entry with an error beep.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace ZalsaRen
{
    internal class FreqInputPopupWindow : WellavioBasicBox
    {
        public Action<int> InputFreq;
        public WellavioBasicBox calloutWindow;
        public NumericKeyBoard NumericKeyBoardPanel;

        /// <summary>
        /// Count of entered digits and index of the next slot; it reaches 8 when all slots are
        /// filled.
        /// </summary>
        public int Caret { get; set; }

        private int ch { get; set; }

        public const int MAX_CARET = 7;

        /// <summary>
        /// Digit strings, one per slot, with blanks marking empty slots; GetValue parses only the
        /// slots below Caret.
        /// </summary>
        public string[] inputValue = { " ", " ", " ", " ", " ", " ", " ", " " };

        public FreqInputPopupWindow(string name,int ch) : base(name)
        {
            this.ch = ch;
            this.BackColor = ColorStore.AreaGray77;

            NumericKeyBoardPanel = new NumericKeyBoard("FreqInputNumericKeyBoard" + ch.ToString(), NumericKeyBoard.SpecialKeyPattern.Period);
            this.NumericKeyBoardPanel.Location = new System.Drawing.Point(0, 0);

            this.Controls.Add(this.NumericKeyBoardPanel);

            // The popup is exactly the keyboard's size, with the keyboard at its origin.
            this.MaximumSize = new System.Drawing.Size(NumericKeyBoardPanel.Width, NumericKeyBoardPanel.Height);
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
        /// Joins the slots with dots after slots 1 and 4 and keeps blanks, so the result is always
        /// ten characters. Example: "7","0","5" followed by blanks gives "70.5  .   ".
        /// </summary>
        public string get_DispString()
        {
            StringBuilder sb = new StringBuilder();
            String[] str = new String[inputValue.Length + 2];

            sb.Append(inputValue[0]);
            sb.Append(inputValue[1]);
            sb.Append(".");
            sb.Append(inputValue[2]);
            sb.Append(inputValue[3]);
            sb.Append(inputValue[4]);
            sb.Append(".");
            sb.Append(inputValue[5]);
            sb.Append(inputValue[6]);
            sb.Append(inputValue[7]);

            return sb.ToString();
        }

        public Action<string> DrawValue;

        /// <summary>
        /// Skipped while DrawValue is unset; entry still updates the slots without any display.
        /// </summary>
        public void draw_Value()
        {
            if (this.DrawValue != null)
            {
                DrawValue(get_DispString());
            }
        }

        /// <summary>
        /// Once Caret passes the last slot, the index is clamped to 7, so extra digits overwrite
        /// slot 7.
        /// </summary>
        public void FreqInputKeyboardNumericKeyEventHandler(int num)
        {
            Console.WriteLine("FreqInputKeyboardNumericKeyEventHandler");

            int caret = this.Caret;

            if (this.Caret > MAX_CARET)
            {
                caret = MAX_CARET;
            }

            inputValue[caret] = num.ToString();
            up_Caret();
            draw_Value();
        }

        public void FreqInputKeyboardBackSpaceEventHandler()
        {
            Console.WriteLine("FreqInputKeyboardBackSpaceEventHandler");            
            down_Caret();
        }

        public void FreqInputKeyboardClearKeyEventHandler()
        {
            Console.WriteLine("FreqInputKeyboardClearKeyEventHandler");
            clear_Value();
        }

        /// <summary>
        /// Turns one typed digit into a two-digit leading group ("7" becomes "07"), or fills "00"
        /// when nothing is typed, leaving Caret at 2. At other positions the key is ignored.
        /// </summary>
        public void FreqInputKeyboardPeriodKeyEventHandler()
        {
            Console.WriteLine("FreqInputKeyboardPeriodKeyEventHandler");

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
        /// Accepts only a value above zero that GetFreq did not turn into -1. The callout is
        /// detached and the value delivered before the normal beep; a rejected entry is cleared
        /// before the error beep.
        /// </summary>
        public void FreqInputKeyboardEnterKeyEventHandler()
        {
            int freq = GetFreq();

            Console.WriteLine("FreqInputKeyboardEnterKeyEventHandler input value result : " + freq.ToString());

            if (freq > 0)
            {
                this.calloutWindow.Parent = null;
                InputFreq(freq);
                BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
            }
            else
            {
                clear_Value();
                BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
            }
        }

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
        /// Digit i is weighted by 10^(7-i) and counted only when i &lt; Caret; for example, Caret 2
        /// with "1","4" gives 14,000,000.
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

        private void up_Caret()
        {
            if (this.Caret <= MAX_CARET)
            {
                this.Caret++;
            }
           
        }

        /// <summary>
        /// Backs the caret up one slot, blanks that slot and redraws; at Caret 0 nothing changes
        /// and nothing is redrawn.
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
