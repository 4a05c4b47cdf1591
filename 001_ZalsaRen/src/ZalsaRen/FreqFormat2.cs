/*
 * Models the tuned frequency for the radio display and controls. FreqConst fixes the receive,
 * transmit, offset and delta ranges. BandList maps a frequency to a band index by first match in a
 * fixed table. FreqFormat2 keeps a base frequency clamped to adjustable limits plus an unclamped
 * offset; whenever the displayed sum enters a different band, it stores the new index and calls
 * BandChanged. Its tuning helpers step by a digit field or snap to multiples of a channel or
 * tuning step, either on the base itself or on its distance from a reference. ClarFormat holds
 * clarifier flags with a clamped offset, and MarkerClass is a base-plus-offset holder without
 * limits backup or band tracking.
 */
using System;
using System.Collections.Generic;

namespace ZalsaRen
{
    /// <summary>
    /// TRX_MAX works out to 75,000,000 + 9,999 = 75,009,999, one full positive offset above MAX.
    /// </summary>
    class FreqConst
    {
        /// <summary> Minimum frequency in Hz to receive</summary>
        public const int MIN = 30000;

        /// <summary> Maximum frequency in Hz to receive</summary>
        public const int MAX = 75000000;

        /// <summary> Minimum offset</summary>
        public const int OFFSET_MIN = -9999;

        /// <summary> Maximum offset</summary>
        public const int OFFSET_MAX = 9999;

        /// <summary> Minimum frequency in Hz to transmit</summary>
        public const int TRX_MIN = 20001;

        /// <summary> Maximum frequency in Hz to transmit</summary>
        public const int TRX_MAX = 75 * 1000 * 1000 + OFFSET_MAX;

        /// <summary> Minimum frequency delta</summary>
        public const int DELTA_MIN = -99999;

        /// <summary> Maximum frequency delta</summary>
        public const int DELTA_MAX = 99999;

        /// <summary>
        /// Both ends are inclusive, so 30,000 and 75,000,000 both return true.
        /// </summary>
        public static bool IS_RANGE(int freq)
        {
            if (MIN <= freq && freq <= MAX)
                return true;
            return false;
        }
        public static bool IS_OFFSET_RANGE(int freq)
        {
            if (OFFSET_MIN <= freq && freq <= OFFSET_MAX)
                return true;
            return false;
        }
        public static bool IS_TRX_RANGE(int freq)
        {
            if (TRX_MIN <= freq && freq <= TRX_MAX)
                return true;
            return false;
        }
        /// <summary>
        /// Inclusive at both ends, so any delta of up to five digits either way passes; for
        /// example, 99,999 passes and 100,000 does not.
        /// </summary>
        public static bool IS_DELTA_RANGE(int delta)
        {
            if (DELTA_MIN <= delta && delta <= DELTA_MAX)
                return true;
            return false;
        }
    }
    #region BARND_LIST class
    /// <summary>
    /// Amateur band-name and frequency table
    /// </summary>
    class BandList
    {
        /// <summary>
        /// Entries are searched in order and each one is half-open, [Min, Max). The last entry,
        /// "70/GEN", spans MIN up to MAX + OFFSET_MAX + 1 = 75,010,000, so it catches every
        /// in-range frequency that no earlier band matched, including the highest display value a
        /// full offset can produce. For example, 7,100,000 gives index 3 and 8,000,000 gives index
        /// 11.
        /// </summary>
        public BandList()
        {
            bandRanges = new BandRange[]
            {
                new BandRange
                {
                    Text = "1.8",
                    Min  = 1800000,
                    Max  = 2000000,
                },
                new BandRange
                {
                    Text = "3.5",
                    Min  = 3500000,
                    Max  = 4000000
                },
                new BandRange
                {
                    Text = "5.0",
                    Min  = 5000000,
                    Max  = 5500000
                },
                new BandRange
                {
                    Text = "7.0",
                    Min  = 7000000,
                    Max  = 7500000
                },
                new BandRange
                {
                    Text = "10",
                    Min  = 10000000,
                    Max  = 10500000
                },
                new BandRange
                {
                    Text = "14",
                    Min  = 14000000,
                    Max  = 14500000      
                },
                new BandRange
                {
                    Text = "18",
                    Min  = 18000000,
                    Max  = 18500000
                },
                new BandRange
                {   Text = "21",
                    Min  = 21000000,
                    Max  = 21500000
                },
                new BandRange
                {
                    Text = "24.5",
                    Min  = 24500000,
                    Max  = 25000000
                },
                new BandRange
                {
                    Text = "28/29",
                    Min  = 28000000,
                    Max  = 30000000
                },
                new BandRange
                {
                    Text = "50",
                    Min  = 50000000,
                    Max  = 54000000
                },
                new BandRange
                {
                    Text = "70/GEN",
                    Min  = FreqConst.MIN,
                    Max  = FreqConst.MAX + FreqConst.OFFSET_MAX + 1
                },
            };
        }
        /// <summary>
        /// Order matters, because the catch-all last entry overlaps every earlier one and would win
        /// if it were placed first.
        /// </summary>
        BandRange[] bandRanges;

        /// <summary>
        /// Builds a fresh array on each read in table order, so position i names the band that
        /// FreqToBandIndex reports as i.
        /// </summary>
        public string[] BandText
        {
            get
            {
                List<string> strList = new List<string>();
                foreach (BandRange bandRange in bandRanges)
                {
                    strList.Add(bandRange.Text);
                }
                return strList.ToArray();
            }
        }

        /// <summary>
        /// Convert frequency to corresponding item index.
        /// </summary>
        /// <param name="freq">Frequency in Hz to convert index</param>
        /// <returns>
        /// Item index on success, -1 on fail.
        /// </returns>
        public int FreqToBandIndex(int freq)
        {
            int index;
            for (index = 0; index < bandRanges.Length; index++)
            {
                // Max is exclusive, so 2,000,000 is not in "1.8"; it matches no other amateur band
                // and falls through to index 11. Anything below 30,000 or at or above 75,010,000
                // returns -1.
                if (bandRanges[index].Min <= freq && freq < bandRanges[index].Max)
                {
                    return index;
                }
            }
            return -1;
        }
        /// <summary>
        /// The one shared table that FreqFormat2 uses for every band lookup.
        /// </summary>
        public static BandList Table = new BandList();
    }
    #endregion

    #region FreqFormat2 class
    /// <summary>
    /// Data structure of VFO/MEM frequency
    /// </summary>
    class FreqFormat2
    {
        /// <summary>
        /// These are the current clamp limits for the base frequency, starting at the full receive
        /// range.
        /// </summary>
        int _max = FreqConst.MAX;
        int _min = FreqConst.MIN;
        /// <summary>
        /// A value of -1 means no limit is saved; a non-negative value is a limit saved by
        /// ResetLimit(true) that is waiting for RestoreLimit.
        /// </summary>
        int max_bak = -1;
        int min_bak = -1;

        public int Max
        {
            get
            {
                return _max;
            }
            set
            {
                _max = value;
            }
        }
        public int Min
        {
            get
            {
                return _min;
            }
            set
            {
                _min = value;
            }
        }

        public int MaxBak
        {
            get
            {
                return max_bak;
            }
            set
            {
                max_bak = value;
            }
        }
        public int MinBak
        {
            get
            {
                return min_bak;
            }
            set
            {
                min_bak = value;
            }
            
        }

        /// <summary>
        /// Replaces both limits and discards any saved backup, so a later RestoreLimit cannot bring
        /// back older limits. It does not re-clamp the current base; the new limits apply from the
        /// next DataValue assignment.
        /// </summary>
        public void SetLimit(int max, int min)
        {
            Max = max;
            Min = min;
            max_bak = -1;
            min_bak = -1;
        }
        /// <summary>
        /// Widens the limits to the full receive range. With doBackup set, it saves each current
        /// limit only if nothing is saved yet, so repeated calls keep the first, narrower limits.
        /// For example, after SetLimit(7200000, 7000000), two calls to ResetLimit(true) still leave
        /// 7.0–7.2 MHz for RestoreLimit to bring back.
        /// </summary>
        public void ResetLimit(bool doBackup = false)
        {
            if (doBackup)
            {
                if (max_bak < 0)
                    max_bak = Max;
                if (min_bak < 0)
                    min_bak = Min;
            }
            else
            {
                max_bak = -1;
                min_bak = -1;
            }
            Max = FreqConst.MAX;
            Min = FreqConst.MIN;
        }
        /// <summary>
        /// Restores each saved bound on its own and then clears it; it does nothing when no backup
        /// exists. Every tuning helper below calls this first, so a step is clamped to the saved
        /// limits rather than to the widened ones.
        /// </summary>
        public void RestoreLimit()
        {
            if (max_bak >= 0)
            {
                Max = max_bak;
                max_bak = -1;
            }
            if (min_bak >= 0)
            {
                Min = min_bak;
                min_bak = -1;
            }
        }

        /// <summary>
        /// Base frequency
        /// </summary>
        int _BaseValue;

        /// <summary>
        /// Amount of frequency offset to apply to _BaseValue
        /// </summary>
        int _Offset;

        /// <summary>
        /// Calculated display frequency
        /// </summary>
        int _DispValue;
        /// <summary>
        /// Index of bandlist
        /// </summary>
        int _BandIndex = -1;

        /// <summary>
        /// Event handler function to call when frequency band was changed
        /// </summary>
        public Action<FreqFormat2, int> BandChanged;

        /// <summary>
        /// Be initialized in a step of create by caller program
        /// </summary>
        /// <param name="init">Base frequency in Hz</param>
        public FreqFormat2(int init)
        {
            // ResetLimit runs first so that init is clamped against the full range. _DispValue
            // starts at 0 and a clamped base is at least 30,000, so this first assignment always
            // does the band lookup and sets _BandIndex. No event fires, because BandChanged cannot
            // be attached yet.
            ResetLimit(false);
            DataValue = init;
        }

        /// <summary>
        /// Sets the base frequency. It check range limit and conversion band index.
        /// Offset is applied in _DisValue automatically.
        /// </summary>
        public int DataValue
        {
            get
            {
                return _BaseValue;
            }
            set
            {
                // Clamps only the base; for example, with Min at 30,000, a value of 10,000 is
                // stored as 30,000.
                int fixed_freq = value;
                if (fixed_freq < Min)
                    fixed_freq = Min;
                else if (fixed_freq > Max)
                    fixed_freq = Max;

                _BaseValue = fixed_freq;

                // The offset is added after clamping, so the display can pass Max; for example,
                // 75,000,000 + 9,999 = 75,009,999, which the last band still covers.
                int new_dispValue = _BaseValue + _Offset;
                // The base has already been stored, but when the display sum is unchanged the band
                // is not checked again.
                if (_DispValue == new_dispValue)
                    return;

                _DispValue = new_dispValue;

                int new_band = BandList.Table.FreqToBandIndex(_DispValue);
                // When no band matches, such as a display pushed below 30,000 by a negative
                // offset, _BandIndex keeps its old value and no event fires.
                if (new_band == -1)
                    return;

                // The band was changed
                if (_BandIndex != new_band)
                {
                    _BandIndex = new_band;

                    // The handler runs synchronously inside the setter after _BandIndex is
                    // updated, so it sees the new band.
                    if (BandChanged != null)
                        BandChanged(this, new_band);
                }
            }
        }

        /// <summary>
        /// Sets the offset value.
        /// </summary>
        public int OffsetData
        {
            get
            {
                return _Offset;
            }
            // The offset is not clamped here, unlike ClarFormat.OffsetData; the band update below
            // repeats the logic in DataValue.
            set
            {
                // Don't do anything if offset value isn't changed from the current value.
                if (_Offset == value)
                    return;
                // Update offset value.
                _Offset = value;
             
                // Only the base was clamped, so the displayed sum can fall outside Min..Max.
                _DispValue = _BaseValue + _Offset;

                int new_band = BandList.Table.FreqToBandIndex(_DispValue);
                if (new_band == -1)
                    return;

                // The band was changed
                if (_BandIndex != new_band)
                {
                    _BandIndex = new_band;

                    if (BandChanged != null)
                        BandChanged(this, new_band);
                }
            }
        }

        /// <summary>
        /// Gets the frequency to display.
        /// </summary>
        public int DispData
        {
            get
            {
                return _DispValue;
            }
        }

        /// <summary>
        /// Splits the value into MHz, kHz and Hz groups and right-aligns the result to 10
        /// characters in every branch. For example, 14,074,000 becomes "14.074.000", 455,000
        /// becomes "   455.000" and 800 becomes "       800". The % 1000 on MHz wraps values of
        /// 1,000 MHz or more.
        /// </summary>
        public static string GetDispString(int freq)
        {
            int MHz = (freq / 1000000) % 1000;
            int kHz = (freq / 1000) % 1000;
            int Hz = (freq) % 1000;

            if (MHz > 0)
                return string.Format("{0,2}.{1:000}.{2:000}", MHz, kHz, Hz);
            else if (kHz > 0)
                return string.Format("   {0,3}.{1:000}", kHz, Hz);
            else
                return string.Format("       {0,3}", Hz);
        }
        /// <summary>
        /// Gets the frequency to display
        /// </summary>
        public string DispString
        {
            get
            {
                return GetDispString(_DispValue);
            }
        }
        /// <summary>
        /// Adds the specified frequency to base frequency, and check the limit
        /// </summary>
        /// <param name="add_value">Frequency in Hz to add</param>
        public void AddValue(int add_value)
        {
            // Restoring first makes sure the limits saved by ResetLimit(true) apply to this step.
            RestoreLimit();

            DataValue = _BaseValue + add_value;
        }
        /// <summary>
        /// Specifies the frequency to be added in the form of round
        /// </summary>
        /// <param name="field">Indicate target digit</param>
        /// <param name="rem">A return value whether a remainder frequency was added when positive-going.  True
        /// if a remainder exists, False otherwise</param>
        /// <returns> The diff frequency</returns>
        public int AddValueSpecial(AFreqCtrl.FiledID field, int ch_value, int tuning_value, bool nega, ref bool rem)
        {
            // The field sets the step: for example, MHZ_2 gives 1,000,000 and HZ3 gives 1. A
            // nonzero ch_value replaces the step for MHZ_2, KHZ1 and KHZ2, and a nonzero
            // tuning_value replaces it for KHZ3, HZ1 and HZ2; either case sets special, and HZ3
            // never does.
            int inc = 0;
            bool special = false;
            RestoreLimit();

            switch (field)
            {
                case AFreqCtrl.FiledID.MHZ_2: inc = 1000000; break;
                case AFreqCtrl.FiledID.KHZ1: inc = 100000; break;
                case AFreqCtrl.FiledID.KHZ2: inc = 10000; break;
                case AFreqCtrl.FiledID.KHZ3: inc = 1000; break;
                case AFreqCtrl.FiledID.HZ1: inc = 100; break;
                case AFreqCtrl.FiledID.HZ2: inc = 10; break;
                case AFreqCtrl.FiledID.HZ3: inc = 1; break;
            }

            switch (field)
            {
                case AFreqCtrl.FiledID.MHZ_2:
                case AFreqCtrl.FiledID.KHZ1:
                case AFreqCtrl.FiledID.KHZ2:
                    if (ch_value != 0)
                    {
                        inc = ch_value;
                        special = true;
                    }
                    break;
                case AFreqCtrl.FiledID.KHZ3:
                case AFreqCtrl.FiledID.HZ1:
                case AFreqCtrl.FiledID.HZ2:
                    if (tuning_value != 0)
                    {
                        special = true;
                        inc = tuning_value;
                    }
                    break;
            }
            // Going down with special set snaps to the multiple below. For example, with a base of
            // 7,012,345 and a step of 5,000, the remainder is 2,345, so the base becomes
            // 7,010,000, -2,345 is returned and rem is set. A base that is already a multiple
            // moves down one full step, and rem is left as it was.
            if (nega)
            {
                if (special)
                {
                    int amari = _BaseValue % inc;
                    if (amari != 0)
                    {
                        DataValue = _BaseValue - amari;
                        rem = (amari != 0) ? true : false;
                        return -amari;
                    }
                    else
                    {
                        DataValue = _BaseValue - inc;
                        return -inc;
                    }
                }
                else
                {
                    DataValue = _BaseValue - inc;
                    return -inc;
                }
            }
            else
            {
                // Going up with special set snaps to the next multiple. For example, with a base
                // of 7,012,345 and a step of 5,000, the base becomes 7,015,000 and 2,655 is
                // returned. rem is set to whether a remainder existed, and an exact multiple gains
                // one full step.
                if (special)
                {
                    int amari = _BaseValue % inc;
                    DataValue = _BaseValue - amari + inc;
                    rem = (amari != 0) ? true : false;
                    return -amari + inc;
                }
                else
                {
                    DataValue = _BaseValue + inc;
                    // This value and the other returned values come from the unclamped target, so
                    // they can differ from the change DataValue actually makes when it clamps.
                    return inc;
                }
            }
        }
        /// <summary>
        /// Computes the same target that AddValueSpecial would move to, but does not change the
        /// base. It clamps the target to the limits and returns its distance from base_freq. The
        /// limits themselves do change, because RestoreLimit runs here too.
        /// </summary>
        public int GetDelta(int base_freq, AFreqCtrl.FiledID field,
            int ch_value, int tuning_value, bool nega)
        {
            int newValue = DispData;
            int inc = 0;
            bool special = false;
            RestoreLimit();

            switch (field)
            {
                case AFreqCtrl.FiledID.MHZ_2: inc = 1000000; break;
                case AFreqCtrl.FiledID.KHZ1: inc = 100000; break;
                case AFreqCtrl.FiledID.KHZ2: inc = 10000; break;
                case AFreqCtrl.FiledID.KHZ3: inc = 1000; break;
                case AFreqCtrl.FiledID.HZ1: inc = 100; break;
                case AFreqCtrl.FiledID.HZ2: inc = 10; break;
                case AFreqCtrl.FiledID.HZ3: inc = 1; break;
            }

            switch (field)
            {
                case AFreqCtrl.FiledID.MHZ_2:
                case AFreqCtrl.FiledID.KHZ1:
                case AFreqCtrl.FiledID.KHZ2:
                    if (ch_value != 0)
                    {
                        inc = ch_value;
                        special = true;
                    }
                    break;
                case AFreqCtrl.FiledID.KHZ3:
                case AFreqCtrl.FiledID.HZ1:
                case AFreqCtrl.FiledID.HZ2:
                    if (tuning_value != 0)
                    {
                        special = true;
                        inc = tuning_value;
                    }
                    break;
            }
            if (nega)
            {
                if (special)
                {
                    int amari = _BaseValue % inc;
                    if (amari != 0)
                    {
                        newValue = _BaseValue - amari;
                    }
                    else
                    {
                        newValue = _BaseValue - inc;
                    }
                }
                else
                {
                    newValue = _BaseValue - inc;
                }
            }
            else
            {
                if (special)
                {
                    int amari = _BaseValue % inc;
                    newValue = _BaseValue - amari + inc;
                }
                else
                {
                    newValue = _BaseValue + inc;
                }
            }

            // Only this result is clamped; the base and the display are left untouched.
            if (newValue < Min)
                newValue = Min;
            else if (newValue > Max)
                newValue = Max;
            return (newValue - base_freq);
        }

        /// <summary>
        /// Returns the display minus the reference; for example, a display of 7,001,500 against
        /// 7,000,000 gives 1,500.
        /// </summary>
        public int GetDelta(int freq)
        {
            return DispData - freq;
        }

        /// <summary>
        /// Gets display string of frequency or delta.
        /// </summary>
        /// <param name="freq">Base frequency</param>
        /// <returns></returns>
        public string GetFreqOrDeltaDispString(int freq)
        {
            // A delta within ±99,999 is shown in signed form; anything larger shows the absolute
            // frequency.
            int delta = GetDelta(freq);
            if (FreqConst.IS_DELTA_RANGE(delta))
                return GetDeltaDispString(delta);

            return DispString;
        }
        /// <summary>
        /// Is it a frequency range that can display delta?
        /// </summary>
        /// <param name="freq"></param>
        /// <returns></returns>
        public bool IsDeltaRange(int freq)
        {
            int delta = GetDelta(freq);
            if (FreqConst.IS_DELTA_RANGE(delta))
                return true;
            return false;
        }
        /// <summary>
        /// Snaps the delta (the distance from delta_base), not the base, to multiples of the step,
        /// then sets the base to delta_base plus the snapped delta. In C#, % keeps the sign of the
        /// dividend, hence the two cases per direction. Going up, a delta of 2,345 with a step of
        /// 1,000 gives 3,000, and -2,345 gives -2,000. Going down, 2,345 gives 2,000 and -2,345
        /// gives -3,000. An exact multiple moves one full step.
        /// </summary>
        public int AddDeltaValueSpecial(int delta_base, int delta, AFreqCtrl.FiledID field,
            int ch_value, int tuning_value, bool nega)
        {
            int inc = 0;
            bool special = false;
            RestoreLimit();

            switch (field)
            {
                case AFreqCtrl.FiledID.MHZ_2: inc = 1000000; break;
                case AFreqCtrl.FiledID.KHZ1: inc = 100000; break;
                case AFreqCtrl.FiledID.KHZ2: inc = 10000; break;
                case AFreqCtrl.FiledID.KHZ3: inc = 1000; break;
                case AFreqCtrl.FiledID.HZ1: inc = 100; break;
                case AFreqCtrl.FiledID.HZ2: inc = 10; break;
                case AFreqCtrl.FiledID.HZ3: inc = 1; break;
            }

            switch (field)
            {
                case AFreqCtrl.FiledID.MHZ_2:
                case AFreqCtrl.FiledID.KHZ1:
                case AFreqCtrl.FiledID.KHZ2:
                    if (ch_value != 0)
                    {
                        inc = ch_value;
                        special = true;
                    }
                    break;
                case AFreqCtrl.FiledID.KHZ3:
                case AFreqCtrl.FiledID.HZ1:
                case AFreqCtrl.FiledID.HZ2:
                    if (tuning_value != 0)
                    {
                        special = true;
                        inc = tuning_value;
                    }
                    break;
            }
            // Captured after RestoreLimit, so the diff returned by each special path is the real
            // change after DataValue clamps; the non-special paths return the unclamped step.
            int before = _BaseValue;

            if (nega)
            {
                if (special)
                {
                    int amari = delta % inc;
                    if (amari != 0)
                    {
                        int deltaAfter = (amari > 0) ? delta - amari : delta - amari - inc;
                        DataValue = delta_base + deltaAfter;

                        int diff = _BaseValue - before;
                        // Writes a trace line to standard output for each path taken.
                        System.Console.WriteLine("NS.R1 diff={0}", diff);
                        return diff;
                    }
                    else
                    {
                        int deltaAfter = delta - inc;
                        DataValue = delta_base + deltaAfter;
                        int diff = _BaseValue - before;
                        System.Console.WriteLine("NS.R0 diff={0}", diff);
                        return diff;
                    }
                }
                else
                {
                    DataValue = _BaseValue - inc;
                    System.Console.WriteLine("N {0}", -inc);
                    return -inc;
                }
            }
            else
            {
                if (special)
                {
                    int amari = delta % inc;
                    int deltaAfter = (amari < 0) ? delta - amari : delta - amari + inc;
                    DataValue = delta_base + deltaAfter;
                    int diff = _BaseValue - before;
                    System.Console.WriteLine("PS diff={0}", diff);
                    return diff;
                }
                else
                {
                    DataValue = _BaseValue + inc;
                    System.Console.WriteLine("P {0}", inc);
                    return inc;
                }
            }
        }

        /// <summary>
        /// Formats a signed delta right-aligned to 10 characters, moving the sign next to the
        /// leading digit. For example, -1,500 gives "    -1.500", 12,345 gives "   +12.345" and 0
        /// gives "         0". With 10 MHz or more there is no room for a sign, so it is left out.
        /// </summary>
        public static string GetDeltaDispString(int delta)
        {
            int abs_delta = Math.Abs(delta);
            int MHz = (abs_delta / 1000000) % 1000;
            int kHz = (abs_delta / 1000) % 1000;
            int Hz = (abs_delta) % 1000;

            string sign = " ";
            if (delta < 0)
                sign = "-";
            else if (delta > 0)
                sign = "+";

            if (MHz >= 10)
                return string.Format("{0:00}.{1:000}.{2:000}", MHz, kHz, Hz);
            else if (MHz >= 1)
                return string.Format("{0}{1:0}.{2:000}.{3:000}", sign, MHz, kHz, Hz);
            else if (kHz >= 100)
                return string.Format(" {0} {1:000}.{2:000}", sign, kHz, Hz);
            else if (kHz >= 10)
                return string.Format("   {0}{1:00}.{2:000}", sign, kHz, Hz);
            else if (kHz >= 1)
                return string.Format("    {0}{1:0}.{2:000}", sign, kHz, Hz);
            else if (Hz >= 100)
                return string.Format("     {0} {1:000}", sign, Hz);
            else if (Hz >= 10)
                return string.Format("       {0}{1:00}", sign, Hz);
            else if (Hz >= 1)
                return string.Format("        {0}{1:0}", sign, Hz);
            else
                return string.Format("         0");
        }
    }
    #endregion

    #region ClarFoml struct
    /// <summary>
    /// Data structure that the state of the Clarify and clarify offset setting
    /// </summary>
    struct ClarFormat
    {
        /// <summary>
        /// ClarFormat is a struct, so each assignment copies these three fields.
        /// </summary>
        bool _RxOn;
        bool _TxOn;
        int _Offset;

        /// <summary>
        /// Imports the clarifier state from the CAT information
        /// </summary>
        /// <param name="cat_info">Import target</param>
        public void Import(CatDataInfomationSpecial cat_info)
        {
            // Assigning through the properties makes the imported offset pass the ±9,999 clamp.
            RxOn = cat_info.RxClarOn;
            TxOn = cat_info.TxClarOn;
            OffsetData = cat_info.ClarOffset;
        }

        /// <summary>
        /// Enable it when the receiver clarifier is on
        /// </summary>
        public bool RxOn
        {
            get
            {
                return _RxOn;
            }
            set
            {
                _RxOn = value;
            }
        }

        /// <summary>
        /// Enable it when the transmit clarifier is on
        /// </summary>
        public bool TxOn
        {
            get
            {
                return _TxOn;
            }
            set
            {
                _TxOn = value;
            }
        }

        /// <summary>
        /// Set the offset amount frequency for receiving
        /// </summary>
        public int OffsetData
        {
            get
            {
                return _Offset;
            }
            set
            {
                // Clamps to OFFSET_MIN..OFFSET_MAX; for example, 12,000 is stored as 9,999 and
                // -15,000 as -9,999.
                int fixed_freq = value;
                if (fixed_freq < FreqConst.OFFSET_MIN)
                    fixed_freq = FreqConst.OFFSET_MIN;
                else if (fixed_freq > FreqConst.OFFSET_MAX)
                    fixed_freq = FreqConst.OFFSET_MAX;

                _Offset = fixed_freq;
            }
        }
        /// <summary>
        /// Check the same value with the current value
        /// </summary>
        /// <param name="src">Target of comparison</param>
        /// <returns></returns>
        public bool Equals(ClarFormat src)
        {
            // Compares all three fields. This overload takes a ClarFormat, so it is separate from
            // object.Equals and does not override it.
            if (_Offset != src._Offset)
                return false;
            if (_RxOn != src._RxOn)
                return false;
            if (_TxOn != src._TxOn)
                return false;
            return true;
        }
    }
    #endregion

    #region MarkerClass
    /// <summary>
    /// Holds the marker frequency and its direction.
    /// </summary>
    class MarkerClass
    {
        /// <summary>
        /// Base frequency
        /// </summary>
        int _BaseValue;

        /// <summary>
        /// Amount of frequency offset to apply to _BaseValue
        /// </summary>
        int _Offset;
        /// <summary>
        /// Holds the base plus the offset; it changes only when one of the two setters changes the
        /// sum.
        /// </summary>
        int _DispValue;

        public int DataValue
        {
            get
            {
                return _BaseValue;
            }
            set
            {
                // Clamps to the fixed FreqConst receive range, not to adjustable limits, and the
                // setter does no band lookup and fires no event.
                int fixed_freq = value;
                if (fixed_freq < FreqConst.MIN)
                    fixed_freq = FreqConst.MIN;
                else if (fixed_freq > FreqConst.MAX)
                    fixed_freq = FreqConst.MAX;

                _BaseValue = fixed_freq;

                int new_dispValue = _BaseValue + _Offset;
                if (_DispValue == new_dispValue)
                    return;

                _DispValue = new_dispValue;
            }
        }

        public int OffsetData
        {
            get
            {
                return _Offset;
            }
            set
            {
                // Don't perform anything if offset value isn't changed from the current value.
                if (_Offset == value)
                    return;

                // The offset is stored unclamped, so the display can pass FreqConst.MAX.
                _Offset = value;
                _DispValue = _BaseValue + _Offset;
            }
        }

        public int DispData
        {
            get
            {
                return _DispValue;
            }
        }
    }
    #endregion
}
