/*
 * On-screen numeric pad whose key labels double as commands. A click or a physical key becomes a
 * label string, and KeyPressed routes that label to one of five handlers registered by
 * set_Handler. Handlers left null are skipped. Relabelling a key therefore changes what it does.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	/* 周波数入力用のテンキー: 7 8 9 BS / 4 5 6 CLR / 1 2 3 ENT / 特殊キー 0 */
	class NumericKeyBoard : WellavioBasicBox
	{
		/* 左下の特殊キー (. キー) */
		public enum SpecialKeyPattern
		{
			Period,
		}

		const int KEY_W = 44;
		const int KEY_H = 30;
		const int GAP = 2;

		/// <summary>
		/// Empty strings mark keys that are hidden.
		/// </summary>
		static readonly string[,] NUMERIC_PATTERN = {
			{ "7", "8", "9", "BS" },
			{ "4", "5", "6", "CLR" },
			{ "1", "2", "3", "ENT" },
			{ ".", "0", "", "" },
		};

		APaintTextCtrl[,] _Keys = new APaintTextCtrl[4, 4];

		Action<int> _NumericKey;
		Action _BackSpaceKey;
		Action _EnterKey;
		Action _ClearKey;
		Action _PeriodKey;

		/* Esc キー */
		public event Action EscKeyEvent;

		public NumericKeyBoard(string name, SpecialKeyPattern special)
			: base(name)
		{
			BackColor = ColorStore.AreaGray77;
			for (int r = 0; r < 4; r++) {
				for (int c = 0; c < 4; c++) {
					var key = new APaintTextCtrl(name + "_Key" + r + c);
					key.BackColor = ColorStore.AreaGray26;
					key.TextInfo.ForeColor = ColorStore.TextWhite;
					key.TextInfo.Font = FontStore.Table.font15;
					// Key (r, c) sits at (2 + c*46, 2 + r*32). For example, ENT at (2, 3) is at
					// (140, 66).
					key.Location = new Point(GAP + c * (KEY_W + GAP), GAP + r * (KEY_H + GAP));
					key.Size = new Size(KEY_W, KEY_H);
					key.AllowFocus = false;	// ポップアップがフォーカスを持ち続ける
					// The handler reads the key's current text, not its grid position.
					key.Click += (so, ea) => KeyPressed(((APaintTextCtrl)so).TextInfo.Text);
					_Keys[r, c] = key;
					Controls.Add(key);
				}
			}
			// ENT は 2 段分
			_Keys[2, 3].Height = KEY_H * 2 + GAP;
			// 2 + 4*46 by 2 + 4*32 gives 186 x 130.
			Size = new Size(GAP + 4 * (KEY_W + GAP), GAP + 4 * (KEY_H + GAP));
			set_NumericPattern();
		}

		/* 各キーの処理を登録する */
		public void set_Handler(Action<int> numeric, Action back_space, Action enter, Action clear, Action period)
		{
			// Each call replaces all five handlers. Passing null disables a key.
			_NumericKey = numeric;
			_BackSpaceKey = back_space;
			_EnterKey = enter;
			_ClearKey = clear;
			_PeriodKey = period;
		}

		/* テンキーの並びにする */
		public void set_NumericPattern()
		{
			for (int r = 0; r < 4; r++) {
				for (int c = 0; c < 4; c++) {
					string label = NUMERIC_PATTERN[r, c];
					_Keys[r, c].TextInfo.Text = label;
					_Keys[r, c].Visible = label.Length > 0;
				}
			}
		}

		/* キー種別の選択ポップアップを閉じる。閉じたら true (このキーボードは選択ポップアップを持たない) */
		public bool CloseKeyboardTypePopup()
		{
			return false;
		}

		/* 物理キーボードの入力 */
		public void MyKeyDown(KeyEventArgs ea)
		{
			Keys k = ea.KeyCode;
			// The top-row digits and numpad digits both map to the same digit labels, so they
			// behave like clicks on the pad.
			if (Keys.D0 <= k && k <= Keys.D9) KeyPressed(((int)(k - Keys.D0)).ToString());
			else if (Keys.NumPad0 <= k && k <= Keys.NumPad9) KeyPressed(((int)(k - Keys.NumPad0)).ToString());
			else if (k == Keys.Back) KeyPressed("BS");
			else if (k == Keys.Delete) KeyPressed("CLR");
			else if (k == Keys.Enter) KeyPressed("ENT");
			else if (k == Keys.OemPeriod || k == Keys.Decimal) KeyPressed(".");
			else if (k == Keys.Escape && EscKeyEvent != null) EscKeyEvent();
		}

		void KeyPressed(string label)
		{
			switch (label) {
			case "BS":	if (_BackSpaceKey != null) _BackSpaceKey();	break;
			case "CLR":	if (_ClearKey != null) _ClearKey();		break;
			case "ENT":	if (_EnterKey != null) _EnterKey();		break;
			case ".":	if (_PeriodKey != null) _PeriodKey();		break;
			default:
				// A single-digit label is passed on as its number, for example "7" becomes 7.
				if (label.Length == 1 && char.IsDigit(label[0]) && _NumericKey != null) _NumericKey(label[0] - '0');
				break;
			}
		}
	}
}
