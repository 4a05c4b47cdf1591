/*
 * Builds one shared table of 121 scope levels, from -30.0 to +30.0 in steps of 0.5. Each entry
 * pairs a raw command string with display text. The class converts between a list index and the
 * raw string.
 */
using System.Collections.Generic;

class ScopeLevelConverter {
    static public ScopeLevelConverter Table = new ScopeLevelConverter();
    public struct LevelItem {
        public string CatValue;
        public string Text;
    }

    List<LevelItem> LevelItems;

    public ScopeLevelConverter() {
        LevelItems=new List<LevelItem>();
        for (int val = -300; val <= 300; val += 5) {
            float fval = (float)val / 10;
            // The raw form is signed and two-digit, so -2.5 gives "-02.5" and zero gives "+00.0".
            // The display text shows zero as " 0.0".
            LevelItems.Add(new LevelItem { 
                CatValue = string.Format("{0:+00.0;-00.0;+00.0}",fval), 
                Text = string.Format("{0:+0.0;-0.0; 0.0}", fval)
            });
        }
    }

    public string [] TextList {
        get {
            List<string> strs = new List<string>();
            foreach (var item in LevelItems) {
                strs.Add(item.Text);
            }
            return strs.ToArray();
        }
    }

    public string IndexToCatValue(int index) {
        // The index follows TextList order, and an out-of-range index throws.
        return LevelItems[index].CatValue;
    }

    public int FindIndex(string cat_value) {
        // Uses an exact string match and returns -1 when no entry matches.
        return LevelItems.FindIndex((a) => { return a.CatValue == cat_value; });
    }
}
