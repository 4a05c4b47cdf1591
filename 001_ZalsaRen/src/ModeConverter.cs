/*
 * Maps operating modes between three forms: a position in a fixed display order, the number the
 * CAT protocol uses, and two display texts (a label and a one-letter font glyph). The list is
 * built once in the constructor and shared through the static Table instance. Callers move from a
 * position to the CAT value with IndexToCatValue and from a CAT value back to a position with
 * FindIndex. The MODE_ constants are positions in this list and must follow any change to its
 * order.
 */
using System.Collections.Generic;
using System.Linq;

/*CAT, DISP 共通のコンバータ処理の核*/
class ModeConverter
{
    public struct ModeItem
    {
        public int CatValue;
        public string Text;
        public string FontText;
    }
    static public ModeConverter Table = new ModeConverter();

    /* DispOrderItems の表示順インデックス */
    public const int MODE_LSB = 0;
    public const int MODE_USB = 1;
    public const int MODE_CQ_CW_R = 2;
    public const int MODE_CQ_CW = 3;
    public const int MODE_AM = 4;
    public const int MODE_AM_NAR = 5;
    public const int MODE_FM = 6;
    public const int MODE_FM_NAR = 7;
    public const int MODE_DATA = 8;
    public const int MODE_DATA_REV = 9;
    /// <summary>
    /// No constants name positions 10 and 11 (DATA-FM and D-FM-N), so the named positions skip from
    /// 9 to 12.
    /// </summary>
    public const int MODE_RTTY = 12;
    public const int MODE_RTTY_REV = 13;
    public const int MODE_DIG = 14;

    /// <summary>
    /// Builds a new array on every read, in display order, so its positions match the MODE_
    /// constants.
    /// </summary>
    public string[] TextList
    {
        get
        {
            List<string> s = new List<string>();
            foreach (ModeItem m in DispOrderItems) s.Add(m.Text);
            return s.ToArray();
        }
    }

    public string[] FontTextList
    {
        get
        {
            List<string> s = new List<string>();
            foreach (ModeItem m in DispOrderItems) s.Add(m.FontText);
            return s.ToArray();
        }
    }

    private List<ModeItem> DispOrderItems;

    public ModeConverter()
    {
        DispOrderItems = new List<ModeItem>()
        {
            new ModeItem() { CatValue=1, Text="LSB", FontText="A" },
            new ModeItem() { CatValue=2, Text="USB", FontText="B" },
            new ModeItem() { CatValue=7, Text="CW-L", FontText="C" },
            new ModeItem() { CatValue=3, Text="CW-U", FontText="D" },
            new ModeItem() { CatValue=5, Text="AM", FontText="E" },
            new ModeItem() { CatValue=13, Text="AM-N", FontText="F" },
            new ModeItem() { CatValue=4, Text="FM", FontText="G" },
            new ModeItem() { CatValue=11, Text="FM-N", FontText="H" },
            new ModeItem() { CatValue=8, Text="DATA-L", FontText="I" },
            new ModeItem() { CatValue=12, Text="DATA-U", FontText="J" },
            new ModeItem() { CatValue=10, Text="DATA-FM", FontText="K" },
            new ModeItem() { CatValue=15, Text="D-FM-N", FontText="L" },
            new ModeItem() { CatValue=6, Text="RTTY-L", FontText="M" },
            new ModeItem() { CatValue=9, Text="RTTY-U", FontText="N" },
            new ModeItem() { CatValue=14, Text="PSK", FontText="O" }
        };
    }

    
    /// <summary>
    /// Out-of-range positions throw from the List indexer instead of returning a default item.
    /// </summary>
    public ModeItem GetItem(int index) { return DispOrderItems[index]; }
    public int IndexToCatValue(int index) { return DispOrderItems[index].CatValue; }
    /// <summary>
    /// Returns the display position, or -1 when no item has that CAT value; for example, 7 gives 2
    /// (CW-L).
    /// </summary>
    public int FindIndex(int cat_value)
    {
        return DispOrderItems.FindIndex(a => { return a.CatValue == cat_value; });
    }
}
