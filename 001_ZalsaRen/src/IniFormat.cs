/*
 * Parses INI-style text lines into named sections of key/value pairs and answers lookups through
 * methods named after the Win32 profile calls. clsInifileFormat.SetSource walks the lines in
 * order: a line that trims to text starting with '[' and containing ']' opens a section, and each
 * later line goes to that section's AddLine. AddLine keeps the raw text and, when the line holds a
 * usable key=value pair, a parsed entry. Lines before the first header are dropped. Lookups find
 * the section by name, then the first entry with that key, and fall back to the caller's default
 * when either is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One parsed pair; when built by TryCreateKeyVal both parts are trimmed and neither is empty.
/// </summary>
public class clsIniKeyVal
{
    public String Key;
    public String Val;

    public clsIniKeyVal(string key, string val)
    {
        Key = key;
        Val = val;
    }

    /// <summary>
    /// Splits at the first '=' only, so "a=b=c" gives Key "a" and Val "b=c"; "  Port = 3 " gives
    /// Key "Port" and Val "3", while "=3" and "Port=" give null.
    /// </summary>
    public static clsIniKeyVal TryCreateKeyVal(string src)
    {
        var tri = src.TrimStart();
        var icomma = tri.IndexOf('=');
        // A result below 1 covers both a missing '=' (-1) and an '=' as the first non-space
        // character (0), which is why the key can never be empty.
        if (icomma < 1)
        {
            return null;
        }

        var skey = tri.Substring(0, icomma).Trim();
        var sval1 = tri.Substring(icomma + 1);
        var sval = sval1.Trim();

        if (sval.Length == 0)
        {
            return null;
        }

        clsIniKeyVal lv = new clsIniKeyVal(skey, sval);

        return lv;
    }
};

public class clsIniSection
{
    /// <summary>
    /// Every line handed to AddLine is kept in order, including comments and lines that fail to
    /// parse.
    /// </summary>
    private List<string> m_OriginalLines = new List<string>();

    public List<clsIniKeyVal> m_KeyValList = new List<clsIniKeyVal>();

    public String Name { get; private set; }

    /// <summary>
    /// The name runs to the last ']' and is not trimmed, so "[Radio]" gives "Radio", "[a]b]" gives
    /// "a]b" and "[]" gives an empty name.
    /// </summary>
    public static clsIniSection TryCreateSection(string src)
    {
        var isectop = src.IndexOf('[');
        if (isectop != 0)
        {
            return null;
        }

        var isectend = src.LastIndexOf(']');
        if (isectend == -1)
        {
            return null;
        }

        var strName = src.Substring(isectop + 1, isectend - isectop - 1);

        clsIniSection cln2 = new clsIniSection();
        cln2.Name = strName;

        return cln2;
    }

    public void AddLine(string src)
    {
        this.m_OriginalLines.Add(src);

        clsIniKeyVal kv = clsIniKeyVal.TryCreateKeyVal(src);
        if (kv != null)
        {
            this.m_KeyValList.Add(kv);
        }
    }

    /// <summary>
    /// The match is exact and case-sensitive; when a key appears twice, only the first entry is
    /// ever returned.
    /// </summary>
    public clsIniKeyVal TryGetKeyVal(string key)
    {
        return this.m_KeyValList.Find(kv => kv.Key == key);
    }

    public String[] OriginalLines { get { return this.m_OriginalLines.ToArray(); } }

};

public class clsInifileFormat
{
    /// <summary>
    /// Keyed by section name with the default comparer, so "Radio" and "radio" are different
    /// sections.
    /// </summary>
    private Dictionary<string, clsIniSection> m_Sects = new Dictionary<string, clsIniSection>();

    public void SetSource(String[] src)
    {
        clsIniSection secNow = null;

        for (int i = 0; i < src.Length; ++i)
        {
            var line = src[i];
            // Headers are tested on the trimmed line, but AddLine receives the raw line so
            // OriginalLines keeps the original spacing.
            var sec = clsIniSection.TryCreateSection(line.Trim());
            if (sec == null)
            {
                if (secNow != null)
                {
                    secNow.AddLine(src[i]);
                }
                continue;
            }

            // A repeated header stops collection until the next new header, so the first section
            // with a name wins and lines under the repeat are dropped; a second SetSource call
            // likewise cannot replace existing sections.
            if (this.m_Sects.ContainsKey(sec.Name))
            {
                secNow = null;
                continue;
            }

            secNow = sec;
            this.m_Sects.Remove(sec.Name);
            this.m_Sects.Add(sec.Name, sec);
        }
    }

    protected string findVal(string app, string key)
    {
        clsIniSection sec;
        if (this.m_Sects.TryGetValue(app, out sec) == false)
        {
            return null;
        }

        var kv = sec.TryGetKeyVal(key);
        if (kv == null)
        {
            return null;
        }

        return kv.Val;
    }

    public clsIniSection getSection(string app)
    {
        clsIniSection cins;
        if (m_Sects.TryGetValue(app, out cins) == false)
        {
            return null;
        }
        return cins;
    }

    /// <summary>
    /// Returns nDefault when the section or key is missing or the trimmed value is not a decimal
    /// Int32: "12" gives 12, "0x10" gives nDefault.
    /// </summary>
    public int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault)
    {
        var sval = this.findVal(lpAppName, lpKeyName);
        if (sval == null)
        {
            return nDefault;
        }

        int nInt;
        if (Int32.TryParse(sval.Trim(), out nInt) == false)
        {
            return nDefault;
        }
        return nInt;
    }

    public string GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault)
    {
        var sval = this.findVal(lpAppName, lpKeyName);
        if (sval == null)
        {
            return lpDefault;
        }

        return sval;
    }

    /// <summary>
    /// Returns a fresh array of the section's raw lines, or null when there is no such section.
    /// </summary>
    public string[] GetPrivateProfileSection(string lpAppName)
    {
        clsIniSection sec;
        if (this.m_Sects.TryGetValue(lpAppName, out sec) == false)
        {
            return null;
        }
        return sec.OriginalLines;
    }

    /// <summary>
    /// Names come out in the dictionary's enumeration order.
    /// </summary>
    public string[] GetPrivateProfileSectionNames()
    {
        List<String> names = new List<String>();
        foreach (KeyValuePair<string, clsIniSection> kv in this.m_Sects)
        {
            names.Add(kv.Value.Name);
        }
        return names.ToArray();
    }
}
