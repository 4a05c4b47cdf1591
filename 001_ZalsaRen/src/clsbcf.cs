/*
 * Queues raw messages received from a radio and turns them, one per call, into CatData objects.
 * AddData drops the last byte of each incoming array and appends the rest to a FIFO list. Pump
 * takes the oldest entry and reads its leading characters as ASCII. It dispatches on a
 * three-letter "SP" prefix or a two-letter command code to the matching parser, choosing the V2
 * parsers for FT710 where they exist. GetBinaryCommandList builds a text table of the prefixes
 * that carry binary data, with one entry that depends on the radio type, and Clear discards
 * whatever is still queued.
 */
using System.Collections.Generic;
using System.Text;
using ZalsaRen;

partial class CatFormat
{
    /// <summary>
    /// FIFO of received messages, oldest at index 0; the initial capacity of 0x100 only
    /// preallocates and is not a limit.
    /// </summary>
    List<byte[]> _recvDataList = new List<byte[]>(0x100);

    /// <summary>
    /// Each line has three comma-separated fields ending in a command prefix, and the lines are
    /// joined by newlines; only the E8 line's first field depends on the radio, with FT710 taking
    /// the one marked V2, which matches Pump's use of CatDataMemoryChV2 for E8.
    /// </summary>
    public static string GetBinaryCommandList(RadioType radio)
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine("16,3,SPM");
        sb.AppendLine("9,3,SPW");
        sb.AppendLine("9,3,SPR");
        sb.AppendLine("9,3,SPw");
        sb.AppendLine("9,3,SPr");
        sb.AppendLine("427,3,SPA");
        sb.AppendLine("7,3,SPN");
        sb.AppendLine("229,2,E0");
        if (radio == RadioType.FT710)
        {
            sb.AppendLine("10674,2,E8"); // V2
        }
        else
        {
            sb.AppendLine("10573,2,E8");
        }
        sb.AppendLine("21,8,EX040101");
        return sb.ToString();
    }

    /// <summary>
    /// Empty arrays are ignored; otherwise every byte but the last is copied into a new array, so a
    /// one-byte array queues an empty entry, which Pump later reports as a short message.
    /// </summary>
    public void AddData(byte[] data)
    {
        if (data.Length == 0)
        {
            return ;
        }
        byte[] utm = new byte[data.Length - 1];
        System.Array.Copy(data, utm, utm.Length);

        _recvDataList.Add(utm);
    }

    /// <summary>
    /// Each call removes at most one entry; when the queue is empty it returns null, and when a
    /// parser returns null for a recognised code, that null is returned even if more entries are
    /// queued.
    /// </summary>
    public CatData Pump(RadioType radio)
    {
        if (_recvDataList.Count == 0)
        {
            return null;
        }

        byte[] data = _recvDataList[0];
        _recvDataList.RemoveAt(0);

        // ASCII decoding gives one character per byte, so string indices line up with the raw
        // array handed to the binary parsers.
        string sdata = System.Text.Encoding.ASCII.GetString(data);

        if (sdata.Length >= 3)
        {
            string s3 = sdata.Substring(0, 3);
            // SPM is tested before the two-letter switch because "SP" has no two-letter case; its
            // parser receives the raw bytes rather than the text.
            if (s3 == "SPM")
            {
                return CatDataSpecialMeter.TryParse(data);
            }
        }

        if (sdata.Length >= 2)
        {
            string s2 = sdata.Substring(0, 2);
            switch (s2)
            {
                // JP and E8 are dispatched before the default branch, so unlike the other codes
                // they are not echoed to the console.
                case "JP":
                    return CatDataJp.TryParse(sdata.Substring(2));
                case "E8":
                    if (radio == RadioType.FT710)
                    {
                        return CatDataMemoryChV2.TryParse(data);
                    }
                    return CatDataMemoryCh.TryParse(data);

                default:
                    // Every other message of two or more characters is echoed here before
                    // dispatch, including messages that end up unrecognised.
                    System.Console.WriteLine("CAT: {0}", sdata);

                    switch (s2)
                    {
                        case "FD":
                            return CatDataFreqData.TryParse(sdata.Substring(2));
                        case "IF":
                            // IF and OI share one parser and are told apart by the command code
                            // passed in.
                            return CatDataInfomationSpecial.TryParse(CatData.CMD.IF, sdata.Substring(2));
                        case "OI":
                            return CatDataInfomationSpecial.TryParse(CatData.CMD.OI, sdata.Substring(2));
                        case "CF":
                            return CatDataClar.TryParse(sdata.Substring(2));
                        case "RT":
                            return CatDataRxClar.TryParse(sdata.Substring(2));
                        case "XT":
                            return CatDataTxClar.TryParse(sdata.Substring(2));
                        case "AN":
                            return CatDataAnt.TryParse(sdata.Substring(2));
                        case "RA":
                            return CatDataAtt.TryParse(sdata.Substring(2));
                        case "PA":
                            return CatDataPA.TryParse(sdata.Substring(2));
                        case "RF":
                            return CatDataRF.TryParse(sdata.Substring(2));
                        case "GT":
                            return CatDataAGC.TryParse(sdata.Substring(2));
                        case "NB":
                            return CatDataNB.TryParse(sdata.Substring(2));
                        case "NR":
                            return CatDataDNR.TryParse(sdata.Substring(2));
                        case "BC":
                            return CatDataDNF.TryParse(sdata.Substring(2));
                        case "BP":
                            return CatDataNOTCH.TryParse(sdata.Substring(2));
                        case "CO":
                            return CatDataCONT_APF.TryParse(sdata.Substring(2));
                        case "MD":
                            return CatDataMode.TryParse(sdata.Substring(2));
                        case "SS":
                            return CatDataScope.TryParse(sdata.Substring(2));
                        case "IS":
                            return CatDataShift.TryParse(sdata.Substring(2));
                        case "SH":
                            return CatDataWidth.TryParse(sdata.Substring(2));
                        case "TX":
                            return CatDataTxSet.TryParse(sdata.Substring(2));
                        case "FT":
                            return CatDataFuncTx.TryParse(sdata.Substring(2));
                        case "VT":
                            return CatDataVct.TryParse(sdata.Substring(2));
                        case "RG":
                            return CatDataRfGain.TryParse(sdata.Substring(2));
                        case "SQ":
                            return CatDataSql.TryParse(sdata.Substring(2));
                        case "FR":
                            return CatDataFuncRx.TryParse(sdata.Substring(2));
                        case "AC":
                            return CatDataTune.TryParse(sdata.Substring(2));
                        case "VX":
                            return CatDataVox.TryParse(sdata.Substring(2));
                        case "VG":
                            return CatDataVoxGain.TryParse(sdata.Substring(2));
                        case "AV":
                            return CatDataAntiVox.TryParse(sdata.Substring(2));
                        case "VD":
                            return CatDataVoxDelay.TryParse(sdata.Substring(2));
                        case "PR":
                            return CatDataProc.TryParse(sdata.Substring(2));
                        case "BI":
                            return CatDataBreakIn.TryParse(sdata.Substring(2));
                        case "ML":
                            return CatDataMonitorLevel.TryParse(sdata.Substring(2));
                        case "CS":
                            return CatDataCwSpot.TryParse(sdata.Substring(2));
                        case "SY":
                            return CatDataSync.TryParse(sdata.Substring(2));
                        case "ST":
                            return CatDataSplit.TryParse(sdata.Substring(2));
                        case "TS":
                            return CatDataTxw.TryParse(sdata.Substring(2));
                        case "EX":
                            return CatDataEx.TryParse(sdata.Substring(2));
                        // AI needs no parsing; any text after the code is ignored.
                        case "AI":
                            return new CatData(CatData.CMD.AI);
                        case "NL":
                            return CatDataNL.TryParse(sdata.Substring(2));
                        case "RL":
                            return CatDataRL.TryParse(sdata.Substring(2));
                        case "RI":
                            if (radio == RadioType.FT710)
                            {
                                return CatDataRadioInformationV2.TryParse(sdata.Substring(2));
                            }
                            else
                            {
                                return CatDataRadioInformation.TryParse(sdata.Substring(2));
                            }
                        case "OS":
                            return CatDataRptOffset.TryParse(sdata.Substring(2));
                        case "CT":
                            return CatDataCTCSS.TryParse(sdata.Substring(2));
                        case "CN":
                            return CatDataCTCSS_Number.TryParse(sdata.Substring(2));
                        case "BY":
                            return CatDataBusy.TryParse(sdata.Substring(2));
                        case "KP":
                            return CatDataKeyPitch.TryParse(sdata.Substring(2));
                        case "KS":
                            return CatDataKeySpeed.TryParse(sdata.Substring(2));
                        case "AO":
                            return CatDataAmcOut.TryParse(sdata.Substring(2));
                        case "PL":
                            return CatDataProcLevel.TryParse(sdata.Substring(2));
                        case "ID":
                            return CatDataID.TryParse(sdata.Substring(2));
                        case "PC":
                            return CatDataPowerControl.TryParse(sdata.Substring(2));
                        case "MR":
                            return CatDataMemoryRead.TryParse(sdata.Substring(2));
                        case "VS":
                            return CatDataVfoSel.TryParse(sdata.Substring(2));
                        case "AS":
                            return CatDataAess.TryParse(sdata.Substring(2));
                    }

                    // Reached only when no two-letter code matched; the remaining SP prefixes are
                    // compared case-sensitively on three characters, so SPr and SPR take different
                    // paths.
                    if (sdata.Length >= 3)
                    {
                        string s3 = sdata.Substring(0, 3);
                        switch (s3)
                        {
                            case "SPr":
                                // SPr, like SPM, is parsed from the raw bytes.
                                return CatDataSpecialRAM.TryParse(data);
                            case "SPW":
                            case "SPR":
                            case "SPw":
                            case "SPA":
                            case "SPN":
                                bool cry = CatData.IsValidBinDataBcc(data);
                                // For SPW, SPR, SPw, SPA and SPN, Pump returns null after the BCC
                                // check, whatever the check reports.
                                return null;
                        }

                        s2 = sdata.Substring(0, 2);
                        switch (s2)
                        {
                            // E0 messages of three or more characters give null; a bare "E0" skips
                            // this block and is treated as unrecognised.
                            case "E0":
                                return null;
                        }
                    }
                    break;
            }
        }
        else
        {
            // Messages shorter than two characters, including the empty entries made from one-byte
            // arrays, are logged here and then fall through to the end.
            System.Console.WriteLine("CAT(short): {0}", sdata);
        }

        // An unrecognised message gives null when it was the last one queued, and otherwise an
        // Unknown marker, so a caller that keeps calling Pump until null goes on to the remaining
        // entries.
        if (_recvDataList.Count == 0)
        {
            return null;
        }
        return new CatData(CatData.CMD.Unknown);


    }

    public void Clear()
    {
        _recvDataList.Clear();
    }
}
