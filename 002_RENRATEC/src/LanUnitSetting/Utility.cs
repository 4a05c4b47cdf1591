/*
 * Static helpers for WinForms settings screens: they mark or trim input controls, validate
 * decimal, hex, port, protocol and dial-string text, split strings into a fixed number of tokens
 * or columns, enable or disable controls while resetting their contents, and read ini data through
 * Win32Wrapper. Several validators call IsGoodDecString with fixed bounds, and TokenizeStringFix
 * and SplitTokenCurAndNew build on the tokenizers. clsWItem holds a left and right string pair
 * with a fallback getter.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;

namespace LanUnitSetting {
	internal class Kit {

		public static TextBox TextColorNormal(TextBox hControl) {
			hControl.BackColor = SystemColors.Window;
			return hControl;
		}
		public static ComboBox TextColorNormal(ComboBox hControl) {
			hControl.BackColor = SystemColors.Window;
			return hControl;
		}

		public static TextBox TextColorError(TextBox hControl) {
			hControl.BackColor = Color.Yellow;
			return hControl;
		}
		public static ComboBox TextColorError(ComboBox hControl) {
			hControl.BackColor = Color.Yellow;
			return hControl;
		}
		public static Control TextColorError(Control hControl) {
			hControl.BackColor = Color.Yellow;
			return hControl;
		}

		public static TextBox TrimSelf(TextBox hControl) {
			hControl.Text = hControl.Text.Trim();
			return hControl;
		}

		public static ComboBox TrimSelf(ComboBox hControl) {
			hControl.Text = hControl.Text.Trim();
			return hControl;
		}

		/// <summary>
		/// Removes the first selected item; if other items are still selected, the new first one is
		/// selected again and scrolled into view.
		/// </summary>
		public static void ListViewSelItemRemove(ListView hListView) {
			if (hListView.SelectedItems.Count == 0) { return; }

			ListViewItem hSelItem = hListView.SelectedItems[0];
			hSelItem.EnsureVisible();
			hSelItem.Remove();

			if (hListView.SelectedItems.Count != 0) {
				hListView.SelectedItems[0].Selected = true;
				hListView.SelectedItems[0].EnsureVisible();
			}
		}

		/// <summary>
		/// The length check comes first and the digit check second, so Convert.ToInt32 only sees
		/// strings that passed both; for example "080" with length 1..5 and range 0..65535 gives 80
		/// and is accepted.
		/// </summary>
		public static bool IsGoodDecString(string str, int nLenMin, int nLenMax,
			int nMin, int nMax) {
			if (!UTL.IsInRange(nLenMin, str.Length, nLenMax)) { return false; }
			if (!UTL.IsDecString(str)) { return false; }
			return UTL.IsInRange<int>(nMin, Convert.ToInt32(str), nMax);
		}

		public static bool IsGoodDumpHexString(string str, int nLenMin, int nLenMax,
			int nMin, int nMax) {
			if (!UTL.IsInRange(nLenMin, str.Length, nLenMax)) { return false; }
			if (!UTL.IsHexString(str)) { return false; }
			return UTL.IsInRange<int>(nMin, Convert.ToInt32(str, 16), nMax);
		}

		/// <summary>
		/// The length bounds include the prefix: "0x1F" has length 4 and the value 31 is checked
		/// against nMin..nMax.
		/// </summary>
		public static bool IsGoodHexString(string str, int nLenMin, int nLenMax,
			int nMin, int nMax) {
			if (!UTL.IsInRange(nLenMin, str.Length, nLenMax)) { return false; }
			if (VBX.Left(str, 2) != "0x" && VBX.Left(str, 2) != "0X") {
				return false;
			}
			string strRest = VBX.Mid(str, 3);
			if (!UTL.IsHexString(strRest)) { return false; }
			return UTL.IsInRange<int>(nMin, Convert.ToInt32(strRest, 16), nMax);
		}

		/// <summary>
		/// The prefix may be of either case and there is no range or length check, only a check
		/// that the rest is hex.
		/// </summary>
		public static bool IsGoodHexStringU32(string str) {
			if (VBX.Left(str, 2).ToLower() != "0x") { return false; }
			string strRest = VBX.Mid(str, 3);
			return UTL.IsHexString(strRest);
		}

		/// <summary>
		/// Non-hex input returns 0 instead of throwing.
		/// </summary>
		public static UInt32 U32Hex2LongVal(string str) {
			if (!(UTL.IsHexString(str))) {
				return 0;
			}
			return Convert.ToUInt32(VBX.Right(str, 8), 16);
		}

		public static bool IsGoodPortString(string str) {
			// Accepts one to five digits with a value from 0 to 65535.
			return IsGoodDecString(str, "0".Length, "65535".Length, 0, 65535);
		}

		public static bool IsGoodControlPortString(string str) {
			// Both bounds have five characters, so the text must be exactly five digits in the
			// range 49990..50009.
			return IsGoodDecString(str, "49990".Length, "50009".Length, 49990, 50009);
		}

		/// <summary>
		/// The text must have exactly nLenMust characters, each a digit, '#' or '*'.
		/// </summary>
		public static bool IsGoodSpecialNumber(string str, int nLenMust) {
			if (!UTL.IsInRange(nLenMust, str.Length, nLenMust)) { return false; }
			string strValidChar = "0123456789#*";
			foreach(char c in str) {
				if (strValidChar.IndexOf(c) < 0) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Accepts a decimal number from 1 to 255, "tcp" or "udp", or any name in other, and the
		/// names ignore case.
		/// </summary>
		public static bool IsGoodProtocol(string str, params string[] other) {
			if (IsGoodDecString(str, "1".Length, "255".Length, 1, 255)) {
				return true;
			}
			if (string.Compare(str, "tcp", true) == 0) { return true; }
			if (string.Compare(str, "udp", true) == 0) { return true; }

			foreach (string strOther in other) {
				if (string.Compare(str, strOther, true) == 0) { return true; }
			}
			return false;
		}

		//----------------------------------------
		//		(cur -> test) の文字列分解

		/// <summary>
		/// (cur -> tgt) 形式の文字列を、curとtgtに分解します.
		/// </summary>
		public static string[] SplitTokenCurAndNew(string str) {
			// "a (b)" splits into "a" and "b)", and the second split at ')' keeps "b", so the
			// result is {"a","b"}; without '(' the second element is "".
			string[] strs = SplitTokenFix(str, "(", 2);
			return new string[] { strs[0].Trim(), SplitTokenFix(strs[1],")",2)[0].Trim() };
		}

		/// <summary>
		/// The result always has nNum elements: Split stops at nNum pieces, so the last piece keeps
		/// any further delimiters, and missing pieces stay "".
		/// </summary>
		public static string[] SplitTokenFix(string str, string strDelimiter, int nNum) {
			string[] strs = Enumerable.Repeat("", nNum).ToArray();
			string[] v = str.Split(new string[] { strDelimiter }, nNum, StringSplitOptions.None);
			if (v.Length == 0) { return strs; }
			for (int i = 0; i < nNum; i++) {
				if (i < v.Length) {
					strs[i] = v[i].Trim();
				}
			}
			return strs;
		}

		public static string[] TokenizeString(string str, string strDelimiter) {
			return TokenizeString(str, strDelimiter, -1);
		}

		/// <summary>
		/// With nLimit -1 pieces that are empty or only spaces are dropped; otherwise, once nLimit
		/// pieces are kept, each later piece is joined onto the last one with its delimiter, so
		/// "a,,b,c" with limit 2 gives {"a","b,c"}.
		/// </summary>
		public static string[] TokenizeString(string str, string strDelimiter, int nLimit) {
			string[] v = str.Split(new string[] { strDelimiter }, StringSplitOptions.None);
			List<string> lst = new List<string>();
			for (int i = 0; i < v.Count(); i++) {
				if (nLimit == -1) {
					if (v[i].Trim() != "") {
						lst.Add(v[i]);
					}
				}
				else {
					if (lst.Count() < nLimit) {
						if (v[i].Trim() != "") {
							lst.Add(v[i]);
						}
					}
					else {
						lst[lst.Count() - 1] = lst[lst.Count() - 1] + strDelimiter + v[i];
					}
				}
			}
			return lst.ToArray();
		}

		/// <summary>
		/// Pads the limited token list with "" up to nNum entries.
		/// </summary>
		public static string[] TokenizeStringFix(string str, string strDelimiter, int nNum) {
			List<string> lst = new List<string>();
			string[] v = TokenizeString(str, strDelimiter, nNum);
			for (int i = 0; i < v.Count(); i++) {
				if (i < nNum) {
					lst.Add(v[i]);
				}
			}
			for (int i = v.Count(); i < nNum; i++) {
				lst.Add("");
			}
			return lst.ToArray();
		}

		/// <summary>
		/// Returns the zero-based start of each space-separated token: "ab  cd" splits into "ab",
		/// "" and "cd" and gives {0,4}, because each piece adds its length plus one for the space.
		/// </summary>
		public static int[] GetTokenPosList2(string str) {
			List<int> poss = new List<int>();
			string[] v = str.Split(new char[] { ' ' });
			int nIndex = 0;	// v上の文字列に対する位置
			for (int i = 0; i < v.Count(); i++) {
				if (v[i] != "") {
					poss.Add(nIndex);
					nIndex += v[i].Length;
				}
				nIndex++;
			}
			return poss.ToArray();
		}

		/// <summary>
		/// Treats each position as a column start whose width runs to the next start; the +1 turns
		/// the zero-based position into the start argument for VBX.Mid, and missing columns become
		/// "".
		/// </summary>
		public static string[] SplitTokenFixCol2(string str, int[] posList, int nNum) {
			List<string> lst = new List<string>();
			for (int i = 0; i < nNum; i++) {
				if (i < posList.Count()) {
					int nLen = 1024;	// 大き過ぎる場合はVBX.Midに丸めさせる
					if (i + 1 < posList.Count()) {
						nLen = posList[i + 1] - posList[i];
					}
					lst.Add(VBX.Mid(str, posList[i] + 1, nLen));
				}
			}
			for (int i = lst.Count(); i < nNum; i++) {
				lst.Add("");
			}
			return lst.ToArray();
		}

		//----------------------------------------
		//		イネーブル／ディセーブル

		public static void EnableControl(bool bEnable, Label ctl) {
			ctl.Enabled = bEnable;
		}

		/// <summary>
		/// A read-only box always gets the Control colour, and disabling clears its text.
		/// </summary>
		public static void EnableControl(bool bEnable, TextBox ctl) {
			ctl.Enabled = bEnable;
			if (ctl.ReadOnly) {
				ctl.BackColor = System.Drawing.SystemColors.Control;
			}
			else {
				ctl.BackColor = bEnable ? SystemColors.Window : SystemColors.Control;
			}
			if (!bEnable) {
				ctl.Text = "";
			}
		}

		public static void EnableControl(bool bEnable, GroupBox ctl) {
			ctl.Enabled = bEnable;
		}

		public static void EnableControl(bool bEnable, RadioButton ctl) {
			ctl.Enabled = bEnable;

			if (!bEnable) {
				ctl.Checked = false;
			}
		}

		public static void EnableControl(bool bEnable, ComboBox ctl) {
			ctl.Enabled = bEnable;

			if (!bEnable) {
				ctl.SelectedIndex = -1;
			}
		}

		public static void EnableControl(bool bEnable, ListBox ctl) {
			ctl.Enabled = bEnable;
			ctl.BackColor = bEnable ? SystemColors.Window : SystemColors.Control;
		}

		public static void EnableControl(bool bEnable, Button ctl) {
			ctl.Enabled = bEnable;
		}

		/// <summary>
		/// Disabling also clears any selection, so later reads of SelectedItems find none.
		/// </summary>
		public static void EnableControl(bool bEnable, ListView ctl) {
			ctl.Enabled = bEnable;
			ctl.BackColor = bEnable ? SystemColors.Window : SystemColors.Control;
			if (!bEnable && ctl.SelectedItems.Count > 0) {
				foreach (ListViewItem hItem in ctl.SelectedItems) {
					hItem.Selected = false;
				}
			}
		}

		public static void EnableControl(bool bEnable, CheckBox ctl) {
			ctl.Enabled = bEnable;
		}

		//----------------------------------------
		//		その他

		/// <summary>
		/// 指定した文字列をキーとして、見つかった位置を返すよッヽ(´ｰ｀)ﾉ
		/// </summary>
		public static int FindListIndexByNameCbo(ComboBox hComboBox, string ValueString) {
			// The comparison is case-sensitive, and null items compare as ""; the first match
			// wins.
			for (int n = 0; n < hComboBox.Items.Count; n++) {
				if (string.Compare(ValueString, hComboBox.Items[n]?.ToString() ?? "") == 0) {
					return n;
				}
			}
			return -1;
		}


		public static bool IsExistSection(string strSection, string strFileName) {
			// A "\r\n" is added after both the name list and the searched name, so "Net" does not
			// match a section named "Net2".
			return (Win32Wrapper.GetPrivateProfileSectionNames(strFileName) + "\r\n").IndexOf(strSection + "\r\n") >= 0;
		}


		/// <summary>
		/// ファイルから取得を行うAPI関数. ファイル名は、UTL.GetAppPath2() で取得した場所が便利. 
		/// </summary>
		/// <param name="lpApplicationName">セクション名を指定します</param>
		/// <param name="lpKeyName">エントリ名を指定します。この項目に NULL を指定すると、指定したセクション内の全エントリの取得を試みます</param>
		/// <param name="lpDefault">値が見つからない場合に返される既定の文字列を指定します</param>
		/// <param name="lpFileName">iniファイルのパス. iniファイルのフルパスを指定してください</param>
		public static string GetPrivateProfileStringHelper(string lpApplicationName, string lpKeyName, string lpDefault, string lpFileName) {
			return Win32Wrapper.GetPrivateProfileString(lpApplicationName, lpKeyName, lpDefault, lpFileName);
		}
	}

	public class clsWItem {
		string m_TheLeft = "";
		string m_TheRight = "";

		public string TheLeft {
			get { return m_TheLeft; }
			set { m_TheLeft = value; }
		}

		public string TheRight {
			get { return m_TheRight; }
			set { m_TheRight = value; }
		}

		/// <summary>
		/// Write-only: both sides are reset to "" and then filled from the first one or two
		/// elements, so a shorter array leaves the rest empty.
		/// </summary>
		public string[] LeftRight {
			set {
				m_TheLeft = m_TheRight = "";
				if (value.Count() >= 1) { m_TheLeft = value[0]; }
				if (value.Count() >= 2) { m_TheRight = value[1]; }
			}
		}
		
		/// <summary>
		/// Returns TheRight unless it is "", in which case it returns TheLeft.
		/// </summary>
		public string RightOrLeft {
			get { return m_TheRight != "" ? m_TheRight : m_TheLeft; }
		}
	}
}
