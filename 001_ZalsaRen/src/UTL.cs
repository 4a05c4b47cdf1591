/*
 * Static helpers that validate user-entered text as decimal, signed, floating, hexadecimal or
 * alphanumeric values within length and value limits, convert between byte arrays and hex strings,
 * split delimited strings and pack 16-bit words into 32-bit values. The IsGood* checks always test
 * in the same order: first length range, then character pattern, then parse and value range, and
 * each later step runs only after the earlier ones pass. FNS builds a description of its caller
 * from the stack for debug output.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.Threading;


public class UTL
{
	#region debug

	public static void FN(string text)
	{
		StackFrame f = new StackFrame(1);
		MethodBase t = f.GetMethod();
		string n = f.GetMethod().ReflectedType.FullName;
	}

	public static void FN()
	{
		StackTrace st = new StackTrace();
		char[] arr = new char[st.FrameCount * 2];
		for (int i = 0; i < arr.Length; i++)
		{
			arr[i] = ' ';
		}

		StackFrame f = new StackFrame(1);
		MethodBase t = f.GetMethod();
		string n = f.GetMethod().ReflectedType.FullName;
	}

	/// <summary>
	/// StackFrame(1) skips this method's own frame, so the text names the calling method with its
	/// declaring type, plus the current managed thread id.
	/// </summary>
	public static string FNS()
	{
		StackFrame f = new StackFrame(1);
		MethodBase t = f.GetMethod();
		string n = f.GetMethod().ReflectedType.FullName;

		return "[ " + n + "." + t + " - " + "Thread:" + Thread.CurrentThread.ManagedThreadId + " ]";
	}

	#endregion

	/// <summary>
	/// BitConverter yields upper-case pairs joined by hyphens, e.g. {0x0A, 0xFF} gives "0A-FF", and
	/// removing the hyphens leaves "0AFF".
	/// </summary>
	public static string Bin2Str(byte[] BinBuff)
	{
		string str = BitConverter.ToString(BinBuff).Replace("-", string.Empty);
		return str;
	}

	/// <summary>
	/// Returns false with BinBuff null for strings shorter than two characters, of odd length or
	/// with any non-hex character; otherwise each pair becomes one byte, e.g. "0AFF" gives {0x0A,
	/// 0xFF}.
	/// </summary>
	public static bool Str2Bin(string str, out byte[] BinBuff)
	{
		BinBuff = null;
		int length = str.Length;
		if (length < 2)
		{
			return false;
		}

		if (length % 2 == 1)
		{
			return false;
		}

		foreach (char ch in str)
		{
			if (!Uri.IsHexDigit(ch))
			{
				return false;
			}
		}

		BinBuff = new byte[length / 2];

		// １文字目はインデックス１から
		int sp = 1;
		int index = 0;
		// For "0AFF", sp = 1 takes "0A" into index 0, sp = 3 takes "FF" into index 1, and sp = 5
		// ends the loop; the even length means the last pair starts at length - 1.
		while (sp <= length)
		{
			string word = VBX.Mid(str, sp, 2);  // ２文字づつ取り出す
			BinBuff[index] = Convert.ToByte(word, 16);
			sp += 2;
			index++;
		}

		return true;

	}

	public static bool IsHexChar(string ch)
	{
		return "0123456789ABCDEFabcdef".IndexOf(ch) >= 0;
	}

	/// <summary>
	/// Empty gives false; otherwise every character must be 0-9, a-f or A-F as Uri.IsHexDigit tests
	/// it.
	/// </summary>
	public static bool IsHexString(string str)
	{
		if (str.Length < 1)
		{
			return false;
		}

		foreach (char ch in str)
		{
			if (!Uri.IsHexDigit(ch))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Accepts an optional leading '-', at most one '.', and decimal digits; a minus needs some
	/// nonzero digit, so "-0" and "-." fail while "0", "1." and ".5" pass.
	/// </summary>
	public static bool IsDoubleString(string str)
	{
		if (str.Length < 1)
		{
			return false;
		}

		if (str == "-")
		{
			return false;
		}

		if (str == ".")
		{
			return false;
		}

		bool minus = false;     // マイナスがあるか？
		bool num = false;       // マイナスの後ろに数値があるか？
		bool point = false;     // ドットがあるか？
		int idx = 0;            // ドットとマイナスの位置
		foreach (char ch in str)
		{
			if (ch == '-')
			{
				if (idx != 0)
				{
					// マイナスの位置が０番目でないので
					return false;
				}

				minus = true;
			}
			else if (ch == '.')
			{
				if (point)
				{
					// 複数のドットがある
					return false;
				}

				point = true;
			}
			else
			{
				if (!UTL.IsDecChar(ch))
				{
					return false;
				}

				if (ch != '0')
				{
					num = true;
				}
			}
			++idx;
		}

		if (minus == true && num == false)
		{
			// マイナスだけど数字が無い
			return false;
		}

		return true;
	}

	/// <summary>
	/// Same rules as IsDoubleString without the dot, e.g. "-12" and "007" pass while "-0", "-00"
	/// and "1-" fail.
	/// </summary>
	public static bool IsDecStringMinus(string str)
	{
		if (str.Length < 1)
		{
			return false;
		}

		if (str == "-")
		{
			return false;
		}

		bool minus = false;     // マイナスがあるか？
		bool num = false;       // マイナスの後ろに数値があるか？
		int idx = 0;            // ドットとマイナスの位置
		foreach (char ch in str)
		{
			if (ch == '-')
			{
				if (idx != 0)
				{
					// マイナスの位置が０番目でないので
					return false;
				}

				minus = true;
			}
			else
			{
				if (!UTL.IsDecChar(ch))
				{
					return false;
				}

				if (ch != '0')
				{
					num = true;
				}
			}
			++idx;
		}

		if (minus == true && num == false)
		{
			// マイナスだけど数字が無い
			return false;
		}

		return true;
	}

	public static bool IsLowerChar(char ch)
	{
		return "abcdefghijklmnopqrstuvwxyz".IndexOf(ch) >= 0;
	}

	/// <summary>
	/// Only ASCII a-z count as lower case, and an empty string gives false.
	/// </summary>
	public static bool IsLowerString(string str)
	{
		if (str.Length < 1)
		{
			return false;
		}

		foreach (char ch in str)
		{
			// 小文字の英字か？
			if (!UTL.IsLowerChar(ch))
			{
				return false;
			}
		}
		return true;
	}


	public static bool IsDecChar(string ch)
	{
		return "0123456789".IndexOf(ch) >= 0;
	}

	public static bool IsDecChar(char ch)
	{
		return "0123456789".IndexOf(ch) >= 0;
	}

	public static bool IsDecString(string str)
	{
		if (str.Length < 1)
		{
			return false;
		}

		// '0'～'9' のすべての文字が前にあれば OK です
		foreach (char ch in str)
		{
			// 数字のみかどうか
			if (!UTL.IsDecChar(ch))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Convert.ToInt64 throws on text it cannot parse instead of returning false, so callers run a
	/// digit pattern check first.
	/// </summary>
	public static bool IsInt32String(string str)
	{
		if (str.Length < 1)
		{
			return false;
		}

		long val = Convert.ToInt64(str);
		if (val > 2147483647L)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Both ends are inclusive: (1, 1, 5) and (1, 5, 5) give true, (1, 6, 5) gives false.
	/// </summary>
	public static bool IsInRange<Type>(Type min, Type value, Type max) where Type : IComparable
	{
		return (min.CompareTo(value) <= 0 && max.CompareTo(value) >= 0);
	}

	/// <summary>
	/// Compares the Shift_JIS byte count with the char count, e.g. "abc" is 3 bytes for 3 chars,
	/// while "aあ" is 3 bytes for 2 chars.
	/// </summary>
	public static bool IsMultiByte(string str)
	{
		Encoding enc = Encoding.GetEncoding("shift_jis");

		int length_to_determine = enc.GetByteCount(str);

		// 文字列が1文字あたり1バイトより大きい場合マルチバイト文字を含む
		return (length_to_determine != str.Length);
	}

	/// <summary>
	/// Each argument is cut to its low 16 bits before packing, e.g. (0x1234, 0xABCD) gives
	/// 0xABCD1234 and (0x10001, 0) gives 0x00000001.
	/// </summary>
	public static UInt32 MAKELONG(UInt32 LowWord, UInt32 HighWord)
	{
		return (UInt32)((UInt16)LowWord | (UInt32)((UInt16)HighWord << 16));
	}

	/// <summary>
	/// LWORD and HWORD undo MAKELONG: for 0xABCD1234 they give 0x1234 and 0xABCD.
	/// </summary>
	public static UInt16 LWORD(UInt32 value) { return (UInt16)value; }
	public static UInt16 HWORD(UInt32 value) { return (UInt16)(value >> 16); }

	// IsInRange() を使って指定した文字列が double として妥当かチェック 
	public static bool IsGoodDoubleString(string str, int nLenMin, int nLenMax, double nMin, double nMax)
	{
		if (!UTL.IsInRange<int>(nLenMin, str.Length, nLenMax))
		{
			return false;
		}

		if (!UTL.IsDoubleString(str))
		{
			return false;
		}

		// 範囲チェック
		return UTL.IsInRange<double>(nMin, Convert.ToDouble(str), nMax);
	}

	/// <summary>
	/// Uses 1 to str.Length as the length range, so only the pattern and the value limits decide;
	/// an empty string still fails the length test.
	/// </summary>
	public static bool IsGoodFlortString(string str, float nMin, float nMax)
	{
		return UTL.IsGoodDoubleString(str, 1, str.Length, nMin, nMax);
	}

	// IsInRange() を使って指定した文字列が int として妥当かチェック 
	public static bool IsGoodDecString(string str, int nLenMin, int nLenMax, int nMin, int nMax)
	{
		if (!UTL.IsInRange<int>(nLenMin, str.Length, nLenMax))
		{
			return false;
		}

		if (!UTL.IsDecString(str))
		{
			return false;
		}

		if (!UTL.IsInt32String(str))
		{
			return false;
		}

		// 範囲チェック
		return UTL.IsInRange<int>(nMin, Convert.ToInt32(str), nMax);
	}

	/// <summary>
	/// The length limits come from the digit counts of the value limits: for 5..120 the text must
	/// be 1 to 3 characters, so "007" passes as 7 while "0007" fails on length.
	/// </summary>
	public static bool IsGoodDecString(string str, int nMin, int nMax)
	{
		return UTL.IsGoodDecString(str, nMin.ToString().Length, nMax.ToString().Length, nMin, nMax);
	}

	public static bool IsGoodDecStringMinus(string str, int nLenMin, int nLenMax, int nMin, int nMax)
	{
		if (!UTL.IsInRange<int>(nLenMin, str.Length, nLenMax))
		{
			return false;
		}

		if (!UTL.IsDecStringMinus(str))
		{
			return false;
		}

		if (!UTL.IsInt32String(str))
		{
			return false;
		}

		//範囲チェック
		return UTL.IsInRange<int>(nMin, Convert.ToInt32(str), nMax);
	}

	public static bool IsGoodDecStringMinus(string str, int nMin, int nMax)
	{
		// The minus sign counts toward length and the minimum length is 1: for -50..100 the
		// maximum is max(3, 3) = 3, so "-50" fits.
		return UTL.IsGoodDecStringMinus(str, 1, Math.Max(nMin.ToString().Length, nMax.ToString().Length), nMin, nMax);
	}

	// Dump文字列用
	public static bool IsGoodDumpHexString(string str, int nLenMin, int nLenMax, int nMin, int nMax)
	{
		if (!UTL.IsInRange<int>(nLenMin, str.Length, nLenMax))
		{
			return false;
		}

		if (!UTL.IsHexString(str))
		{
			return false;
		}

		// 範囲チェック 0x を付けないで入力されても通らす
		return UTL.IsInRange<int>(nMin, Convert.ToInt32(str, 16), nMax);
	}

	/// <summary>
	/// Hex digit counts of the limits set the length: for 16..4095 ("10".."FFF") the text must be 2
	/// to 3 hex digits, and "1A" is accepted as 26.
	/// </summary>
	public static bool IsGoodDumpHexString(string str, int nMin, int nMax)
	{
		return UTL.IsGoodDumpHexString(str,
									   nMin.ToString("X").Length,
									   nMax.ToString("X").Length,
									   nMin,
									   nMax);
	}

	/// <summary>
	/// Checks length and hex pattern only; the value is never parsed.
	/// </summary>
	public static bool IsGoodDumpHexStringNoRange(string str, int nLenMin, int nLenMax)
	{
		if (!UTL.IsInRange<int>(nLenMin, str.Length, nLenMax))
		{
			return false;
		}

		if (!UTL.IsHexString(str))
		{
			return false;
		}

		return true;
	}


	/// <summary>
	/// The length limits include the "0x" or "0X" prefix; only the digits after it are checked as
	/// hex and compared with the value limits.
	/// </summary>
	public static bool IsGoodHexString(string str, int nLenMin, int nLenMax, int nMin, int nMax)
	{
		if (!UTL.IsInRange<int>(nLenMin, str.Length, nLenMax))
		{
			return false;
		}

		// 先頭の２文字
		if (VBX.Left(str, 2) != "0x" && VBX.Left(str, 2) != "0X")
		{
			return false;
		}

		// ３文字目以降を 0x をつけないで再度チェックする
		string str2 = VBX.Mid(str, 3);
		if (!UTL.IsHexString(str2))
		{
			return false;
		}

		// 範囲チェック
		return UTL.IsInRange<int>(nMin, Convert.ToInt32(str2, 16), nMax);
	}

	/// <summary>
	/// Adds two for the prefix: for 0..255 the text must be 3 to 4 characters, so "0x0" and "0xff"
	/// pass.
	/// </summary>
	public static bool IsGoodHexString(string str, int nMin, int nMax)
	{
		return UTL.IsGoodHexString(str,
								   "0x".Length + nMin.ToString("X").Length,
								   "0x".Length + nMax.ToString("X").Length,
								   nMin,
								   nMax);
	}

	/// <summary>
	/// True only for the exact one-character string "*".
	/// </summary>
	public static bool IsAnyWord(string data)
	{
		if (data != "*")
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// An empty string gives false because the loop never sets ret; the first character outside
	/// ASCII letters and digits ends the loop with false.
	/// </summary>
	public static bool IsGoodAlphanumericString(string data)
	{
		bool ret = false;
		foreach (char ch in data.ToCharArray())
		{
			if (('a' <= ch && ch <= 'z') ||
				('A' <= ch && ch <= 'Z') ||
				('0' <= ch && ch <= '9'))
			{
				ret = true;
			}
			else
			{
				ret = false;
				break;
			}
		}
		return ret;
	}

	/// <summary>
	/// Same as IsGoodAlphanumericString with '-' also allowed; empty still gives false.
	/// </summary>
	public static bool IsGoodAlphanumerichyphenString(string data)
	{
		bool ret = false;
		foreach (char ch in data.ToCharArray())
		{
			if (('a' <= ch && ch <= 'z') ||
				('A' <= ch && ch <= 'Z') ||
				('0' <= ch && ch <= '9') ||
				(ch == '-'))
			{
				ret = true;
			}
			else
			{
				ret = false;
				break;
			}
		}
		return ret;
	}

	/// <summary>
	/// 指定した数だけ、指定したデリミタで文字列を分割する
	/// </summary>
	/// <param name="str"></param>
	/// <param name="strDelimiter"></param>
	/// <param name="nNum"></param>
	/// <returns></returns>
	public static string[] SplitTokenFix(string str, string strDelimiter, int nNum)
	{
		// Filling with empty strings makes unfilled slots "" rather than null.
		string[] buf = (from seq in Enumerable.Repeat("", nNum) select seq).ToArray();

		string[] input = str.Split(new string[] { strDelimiter }, nNum, StringSplitOptions.None);

		// 空文だったら空のを返す
		if (input.Length == 0)
		{
			return buf;
		}

		// input は nNum 以下の分割になる
		// バッファと同じだけの文数であることを保証する
		for (int i = 0; i < nNum; ++i)
		{
			if (i < input.Length)
			{
				buf[i] = input[i].Trim();     // 改行文字を除去する
			}
		}
		return buf;
	}

	/// <summary>
	/// Empty pieces are dropped before trimming, so ",a,,b," gives ["a", "b"] while a piece of only
	/// spaces stays as ""; if nothing remains, including for empty input, the result is null, not
	/// an empty array.
	/// </summary>
	public static string[] SplitToken(string str, string strDelimiter)
	{
		string[] input = str.Split(new string[] { strDelimiter }, StringSplitOptions.RemoveEmptyEntries);

		if (input.Length == 0)
		{
			return null;
		}

		string[] buf = new string[input.Length];
		int idx = 0;
		foreach (string token in input)
		{
			buf[idx] = token.Trim();        // 改行文字を除去する
			++idx;
		}
		return buf;
	}
}
