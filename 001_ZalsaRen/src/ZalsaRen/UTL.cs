/*
 * Small helpers for a WinForms program: text validators, seven lockable alert flags, a popup for
 * picking a channel step and a tuning step, and a three-bar position indicator. In the popup,
 * clicking a button copies its Tag into the matching Selected property and then redraws which
 * button in that column is lit. An alert flag can be frozen with DontUpdate, so a reset has to
 * unfreeze it before clearing it.
 */
using System;
using System.Net.Sockets;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZalsaRen
{
    class UTL2
    {
        /// <summary>
        /// The checks run in order: character count, then the digit test, then the numeric range.
        /// Convert.ToInt32 therefore only sees text that passed the first two checks. Length counts
        /// characters, so leading zeros count toward it.
        /// </summary>
        public static bool IsGoodDecString(string str, int nLenMin, int nLenMax, int nMin, int nMax)
        {
			if ( UTL.IsInRange<int>(nLenMin, str.Length, nLenMax) == false ) {
				return false;
			}
			if ( UTL.IsDecString(str) == false ) {
				return false;
			}
			return UTL.IsInRange<int>(nMin, System.Convert.ToInt32(str), nMax);
        }
        public static bool IsLowerChar(char ch)
        {
            const string spc = "abcdefghijklmnopqrstuvwxyz";
            return (spc.IndexOf(ch) >= 0);
        }
        public static bool IsUpperChar(char ch)
        {
            const string spc = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            return (spc.IndexOf(ch) >= 0);
        }
		public static bool IsSymbolChar( char ch ) {
			const string spc = "`~!@#$%^&*()_+-={}[]|:;\"\'.?/";
			return (spc.IndexOf( ch ) >= 0);
		}
        /// <summary>
        /// Returns 1 if any character is not a digit, an ASCII letter or one of the listed symbols.
        /// Otherwise it returns 2 if the length is outside 4 to 32, and 0 if valid. Characters are
        /// checked first, so an empty string gives 2 and a name containing a space gives 1 at any
        /// length.
        /// </summary>
        public static int IsGoodUser(string str)
        {
            foreach(char ch in str) {
                if (UTL.IsDecChar(ch)) {
                    continue;
                }
                if (IsLowerChar(ch)) {
                    continue;
                }
                if (IsUpperChar(ch)) {
                    continue;
                }
				if( IsSymbolChar( ch )){
					continue;
				}
                return 1;
            }
            if (str.Length < 4 || str.Length > 32) {
                return 2;
            }
            return 0;
        }
        /// <summary>
        /// Uses the same codes as IsGoodUser, but the length band is 10 to 32; a 9-letter string
        /// gives 2.
        /// </summary>
        public static int IsGoodPass(string str)
        {
            foreach (char ch in str)
            {
                if (UTL.IsDecChar(ch))
                {
                    continue;
                }
                if (UTL2.IsLowerChar(ch))
                {
                    continue;
                }
                if (IsUpperChar(ch))
                {
                    continue;
                }
				if( IsSymbolChar( ch )){
					continue;
				}
				return 1;
            }
            if (str.Length < 10 || str.Length > 32) {
                return 2;
            }
            return 0;
        }
        /// <summary>
        /// Both length bounds are 5, so only five-character text from 49990 to 50009 passes. For
        /// example, "50010" has the right length but fails the range.
        /// </summary>
        public static bool IsGoodPortString(string str) {
			return IsGoodDecString(str, "49990".Length, "50009".Length, 49990, 50009 );
        }
        /// <summary>
        /// Accepts one to four characters with a value from 0 to 1000; "1000" passes and "1001"
        /// fails on range.
        /// </summary>
        public static bool IsGoodBufferSizeString(string str)
        {
			return IsGoodDecString(str, "0".Length, "1000".Length, 0, 1000 );
        }
    }

	class AlertInfo {
		public AlertItem ControlPort =new AlertItem();
		public AlertItem CatPort = new AlertItem();
		public AlertItem CatData = new AlertItem();
		public AlertItem CatUsb = new AlertItem();
		public AlertItem AudioPort = new AlertItem();
		public AlertItem ScopePort = new AlertItem();
		public AlertItem ScopeData = new AlertItem();

		public bool GetAnyAlert() {
			if( ControlPort.On ){
				return true;
			}
			if( CatPort.On ){
				return true;
			}
			if( CatData.On ){
				return true;
			}
			if( CatUsb.On ){
				return true;
			}
			if( AudioPort.On ){
				return true;
			}
			if( ScopePort.On ){
				return true;
			}
			if( ScopeData.On ){
				return true;
			}
			return false;
		}
		public void ClearAll() {
			ControlPort.Clear();
			CatPort.Clear();
			CatData.Clear();
			CatUsb.Clear();
			AudioPort.Clear();
			ScopePort.Clear();
			ScopeData.Clear();
		}
		/// <summary>
		/// Only the On states are copied, and each item in the copy starts with DontUpdate false,
		/// so writes to the copy are not blocked.
		/// </summary>
		public AlertInfo GetCopyStatus() {
            AlertInfo copy = new AlertInfo();

			copy.ControlPort.On = ControlPort.On;
			copy.CatPort.On = CatPort.On;
			copy.CatData.On = CatData.On;
			copy.CatUsb.On = CatUsb.On;
			copy.AudioPort.On = AudioPort.On;
			copy.ScopePort.On = ScopePort.On;
			copy.ScopeData.On = ScopeData.On;
            return copy;
		}
	}

	/// <summary>
	/// While DontUpdate is true, the On setter ignores writes, which freezes the current state
	/// until Clear runs or DontUpdate is reset.
	/// </summary>
	class AlertItem {

		private object _syncObj = new object();
		private bool _On = false;
		private bool _DontUpdate = false;

		public void Clear() {
			// DontUpdate must be cleared first, because setting On while it is still true would be
			// ignored and leave the flag raised.
			DontUpdate = false;
			On = false;
		}
		public bool On {
			get {
				lock (_syncObj ) {
					return _On;
				}
			}
			set {
				if( _On != value && _DontUpdate == false ){
					lock (_syncObj) {
						_On = value;
					}
				}
			}
		}
		public bool DontUpdate {
			get { return _DontUpdate; }
			set { _DontUpdate = value; }
		}
	}

	class ChTuningPopupWindow : KameBasicBox
	{
		public KameBasicBox calloutWindow;
		public KamePanel ChSetUpTitle;
		public KamePanel TuningSetUpTitle;
		public Y6Button[] ChSetUpButton;
		public Y6Button[] TuningSetUpButton;
		public KameFillImageBox Separator;

		private const int CH_BUTTON_START_X = 12;
		private const int TUNING_BUTTON_START_X = 132;
		private const int BUTTON_START_Y = 25;
		private const int BUTTON_MARGIN = 6;
		private const int BUTTON_HEIGHT = 24;

		public Y6Button Close_Button;

        private int _selectedChValue = 0;
        private int _selectedTuningValue = 0;

        private MyChTuningPopupButtons ChTuningPopupButtons = new MyChTuningPopupButtons();
		/// <summary>
		/// Lights the buttons that match the current values; the constructor itself does not call
		/// this.
		/// </summary>
		public void InitialSelectButton()
		{
			SelectChangeChButton();
			SelectChangeTuningButton();
		}

		/// <summary>
		/// Lights the button whose Tag equals the value. If no Tag matches, every button in the
		/// column is turned off.
		/// </summary>
		public void SelectChangeChButton()
		{
			foreach (Y6Button btn in ChSetUpButton )
			{
				if ((int)btn.Tag == SelectedChValue )
				{
					btn.ON = true;
				}
				else
				{
                    btn.ON = false;
                }
			}
		}

		public void SelectChangeTuningButton()
		{
			foreach (Y6Button btn in TuningSetUpButton)
			{
				if ((int)btn.Tag == SelectedTuningValue )
				{
					btn.ON = true;

				}
				else
				{
					btn.ON = false;
				}
			}
		}
		
		/// <summary>
		/// The sender's Tag must hold a boxed int, as the constructor sets; any other type makes
		/// the cast throw.
		/// </summary>
		public void ClickCh( object so, MouseEventArgs ea ){
			Control ctrl = (Control)so;
            SelectedChValue = (int)ctrl.Tag;
			SelectChangeChButton();
		}
		public void ClickTunning( object so, MouseEventArgs ea ){
			Control ctrl = (Control)so;
            SelectedTuningValue = (int)ctrl.Tag;
			SelectChangeTuningButton();
		}
		public int SelectedChValue
		{
			get { return _selectedChValue; }
			set
			{
                _selectedChValue = value;
                // Zero falls back to 1000, the first channel tag, so an unset value still lights a
                // button.
                if( _selectedChValue == 0 )
				{
					_selectedChValue = 1000;
				}
			}
		}
        public int SelectedTuningValue
		{
			get { return _selectedTuningValue; }
			set
			{
				_selectedTuningValue = value;
				// Zero falls back to 1, the smallest tuning tag.
				if (_selectedTuningValue == 0)
				{
					_selectedTuningValue = 1;
				}
			}
		}

		public int Caret
        {
            get;
            set;
        }
        public const int MAX_CARET = 7;
        public string[] inputValue = {" ", " ", " ", " ", " ", " ", " ", " "};
        public ChTuningPopupWindow( string name, int ch ) : base(name)
		{
			// The buttons object from the field initializer is replaced here with the set for this
			// channel.
			ChTuningPopupButtons = ButtonStore.GetChTuningPopupButtons(ch);

			BackColor = ColorStore.DefaultBackColor;
			// Each title bar is a new bitmap copied from the shared bar image, with its caption
			// drawn on the copy at a fixed offset.
			Image chBar = new Bitmap(ChTuningPopupButtons.TitleBar_122x18);
			using (Graphics google = Graphics.FromImage(chBar))
			{
				using (Image title = ResourceData.Load("\\ChTuningPopup\\Text\\T_FAST_54x10.png"))
				{
					google.DrawImage(title, 29, 6);
				}
			}
			ChSetUpTitle = new KamePanel("ChSetUpTitle");
			ChSetUpTitle.Location = new Point(5, 4);
			ChSetUpTitle.Size = chBar.Size;
			ChSetUpTitle.BackgroundImage = chBar;
			this.Controls.Add(ChSetUpTitle);

			Image tuningBar = new Bitmap(ChTuningPopupButtons.TitleBar_122x18);
			using (Graphics google = Graphics.FromImage(tuningBar))
			{
				using (Image title = ResourceData.Load("\\ChTuningPopup\\Text\\T_TUNING_82x10.png"))
				{
					google.DrawImage(title, 7, 6);
				}
			}
			TuningSetUpTitle = new KamePanel("TuningSetUpTitle");
			TuningSetUpTitle.Location = new Point(126, 4);
			TuningSetUpTitle.Size = tuningBar.Size;
			TuningSetUpTitle.BackgroundImage = tuningBar;

			Close_Button = ChTuningPopupButtons.Close_Button;
			
			// Pins the close button to the right edge of the tuning title, 1 pixel in.
			ChTuningPopupButtons.Close_Button.Location = new Point(TuningSetUpTitle.Width - ChTuningPopupButtons.Close_Button.Width - 1, 0 );
			ChTuningPopupButtons.Close_Button.DoDraw();
			TuningSetUpTitle.Controls.Add(ChTuningPopupButtons.Close_Button);
			this.Controls.Add(TuningSetUpTitle);

			int[] chButtonTags = new int[] { 1000, 2500, 5000, 6250, 9000, 10000, 12500, 20000, 25000 };
			ChSetUpButton = ChTuningPopupButtons.Ch_Button;
			
			// Ch_Button needs at least nine entries. X works out to 132 - 120 = 12, and Y steps by
			// 30, so the ninth button sits at 25 + 8 * 30 = 265.
			for ( int i = 0; i < chButtonTags.Length; i++ )
			{
				ChSetUpButton[i].Tag = chButtonTags[i];
				ChSetUpButton[i].Location = new Point( TUNING_BUTTON_START_X - (TUNING_BUTTON_START_X - CH_BUTTON_START_X), BUTTON_START_Y + (BUTTON_HEIGHT * i) + (BUTTON_MARGIN * i ) );
				this.Controls.Add(ChSetUpButton[i]);
			}

			int[] tuningButtonTags = new int[] { 1, 5, 10, 50, 100, 500 };
			TuningSetUpButton = ChTuningPopupButtons.Tuning_Button;

			// Tuning_Button needs at least six entries, stacked at x 132 with the same 30-pixel
			// pitch; the sixth lands at y 175.
			for (int i = 0; i < tuningButtonTags.Length; i++)
			{
				TuningSetUpButton[i].Tag = tuningButtonTags[i];
				TuningSetUpButton[i].Location = new Point(TUNING_BUTTON_START_X, BUTTON_START_Y + (BUTTON_HEIGHT * i) + (BUTTON_MARGIN * i));
				this.Controls.Add(TuningSetUpButton[i]);
			}
			Separator = ChTuningPopupButtons.Separator;
			Separator.Location = new Point(119, 28);
			this.Controls.Add(Separator);


			this.MaximumSize = new Size(241, 296);
			this.Size = this.MaximumSize;
		}
	}

	class CwIndicator : KameMutiImageL1
	{
		private System.Drawing.Brush _mark_brush = new System.Drawing.SolidBrush(ColorStore.IndiWhite);


		/// <summary>
		/// Passing another indicator reuses its background image instead of loading the file. The
		/// ImageL1 overlay is always new and matches that image's size.
		/// </summary>
		public CwIndicator(string name, CwIndicator share) : base(name)
		{
			if (share == null)
			{
				BackgroundImage = ResourceData.Load("\\Indi\\CW_INDI_BASE_114x11.png");
			}
			else
			{
				BackgroundImage = share.BackgroundImage;
			}
			Size = BackgroundImage.Size;
			BackColor = ColorStore.AreaBlack;


			ImageL1 = new System.Drawing.Bitmap(BackgroundImage.Width, BackgroundImage.Height);
		}
		public void DotMarker(int index)
		{
			using (System.Drawing.Graphics google = System.Drawing.Graphics.FromImage(ImageL1))
			{
				// SourceCopy makes Clear write fully transparent pixels, which erases the previous
				// marker.
				google.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
				google.Clear(System.Drawing.Color.Transparent);
				if( index == 0 ) {
					return;
				}
				// Draws three bars centred on index, at i = index-1 to index+1; indexes 1 and 25
				// are shifted inward so all three fit. For example, index 5 gives bars at x 20, 24
				// and 28, and index 25 gives x 96, 100 and 104.
				int iStart = index;
				if( iStart == 1 ){
					iStart = 2;
				}else if( iStart == 25 ){
					iStart = 24;
				}
				iStart -= 2;
				for (int i = iStart; i < iStart + 3; i++)
				{
					google.FillRectangle(_mark_brush, 8 + i * 4, 5, 2, 6);
				}

			}
		}
	}

}
