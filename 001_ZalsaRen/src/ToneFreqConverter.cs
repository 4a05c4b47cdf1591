/*
 * Holds the fixed list of tone frequency labels shown to the user, and the position of an item in
 * the list is the only key to it. The labels are strings in ascending order from 67.0 to 254.1,
 * fifty entries in all, and are never parsed as numbers here. A single shared instance is created
 * in the static Table field, and callers read either the whole TextList or one item through
 * GetItem. Any code that stores or sends a tone as a position depends on this order, so inserting
 * or removing an entry shifts every later position.
 */
using System.Collections.Generic;
using System.Linq;

class ToneFreqConverter
{
    public struct ToneFreqItem
    {
        public string Text;
    }

    /// <summary>
    /// Builds a fresh array on each read, so changing it does not affect the table.
    /// </summary>
    public string[] TextList
    {
        get
        {
            List<string> s = new List<string>();
            foreach (ToneFreqItem m in DispOrderItems) s.Add(m.Text);
            return s.ToArray();
        }
    }

    private List<ToneFreqItem> DispOrderItems;

    public ToneFreqConverter()
    {
        // Position 0 is 67.0 and position 49 is 254.1.
        DispOrderItems = new List<ToneFreqItem>()
        {
            new ToneFreqItem() { Text="67.0" },
            new ToneFreqItem() { Text="69.3" },
            new ToneFreqItem() { Text="71.9" },
            new ToneFreqItem() { Text="74.4" },
            new ToneFreqItem() { Text="77.0" },
            new ToneFreqItem() { Text="79.7" },
            new ToneFreqItem() { Text="82.5" },
            new ToneFreqItem() { Text="85.4" },
            new ToneFreqItem() { Text="88.5" },
            new ToneFreqItem() { Text="91.5" },
            new ToneFreqItem() { Text="94.8" },
            new ToneFreqItem() { Text="97.4" },
            new ToneFreqItem() { Text="100.0" },
            new ToneFreqItem() { Text="103.5" },
            new ToneFreqItem() { Text="107.2" },
            new ToneFreqItem() { Text="110.9" },
            new ToneFreqItem() { Text="114.8" },
            new ToneFreqItem() { Text="118.8" },
            new ToneFreqItem() { Text="123.0" },
            new ToneFreqItem() { Text="127.3" },
            new ToneFreqItem() { Text="131.8" },
            new ToneFreqItem() { Text="136.5" },
            new ToneFreqItem() { Text="141.3" },
            new ToneFreqItem() { Text="146.2" },
            new ToneFreqItem() { Text="151.4" },
            new ToneFreqItem() { Text="156.7" },
            new ToneFreqItem() { Text="159.8" },
            new ToneFreqItem() { Text="162.2" },
            new ToneFreqItem() { Text="165.5" },
            new ToneFreqItem() { Text="167.9" },
            new ToneFreqItem() { Text="171.3" },
            new ToneFreqItem() { Text="173.8" },
            new ToneFreqItem() { Text="177.3" },
            new ToneFreqItem() { Text="179.9" },
            new ToneFreqItem() { Text="183.5" },
            new ToneFreqItem() { Text="186.2" },
            new ToneFreqItem() { Text="189.9" },
            new ToneFreqItem() { Text="192.8" },
            new ToneFreqItem() { Text="196.6" },
            new ToneFreqItem() { Text="199.5" },
            new ToneFreqItem() { Text="203.5" },
            new ToneFreqItem() { Text="206.5" },
            new ToneFreqItem() { Text="210.7" },
            new ToneFreqItem() { Text="218.1" },
            new ToneFreqItem() { Text="225.7" },
            new ToneFreqItem() { Text="229.1" },
            new ToneFreqItem() { Text="233.6" },
            new ToneFreqItem() { Text="241.8" },
            new ToneFreqItem() { Text="250.3" },
            new ToneFreqItem() { Text="254.1" }
        };
    }

    /// <summary>
    /// Static and created on first use of the type, so every caller shares this one list.
    /// </summary>
    static public ToneFreqConverter Table = new ToneFreqConverter();
    /// <summary>
    /// Positions outside 0 to 49 throw from the List indexer.
    /// </summary>
    public ToneFreqItem GetItem(int index) { return DispOrderItems[index]; }
}
