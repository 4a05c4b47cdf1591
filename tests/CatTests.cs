using System.Text;
using Xunit;
using ZalsaRen;

// The program's stores (FontStore, TextImages, ButtonStore) are shared statics: one test class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The CAT reply path every radio job rests on: text from the radio through CatFormat
// to the CatData object the form receives, and the request builders the form sends.
public class CatTests
{
    static CatData Reply(string text, RadioType radio = RadioType.FTDX10)
    {
        var f = new CatFormat();
        f.AddData(Encoding.ASCII.GetBytes(text));
        return f.Pump(radio);
    }

    [Fact]
    public void IfReplyGivesFrequencyAndClarifier()
    {
        // Frequency field 014250000 gives 14,250,000; clarifier field -0123 gives -123, followed
        // by the RX (1) and TX (0) clarifier flags.
        var d = Assert.IsType<CatDataInfomationSpecial>(Reply("IF001014250000-012310200000;"));
        Assert.Equal(CatData.CMD.IF, d.Cmd);
        Assert.Equal(14250000, d.Freq);
        Assert.Equal(-123, d.ClarOffset);
        Assert.True(d.RxClarOn);
        Assert.False(d.TxClarOn);
    }

    [Fact]
    public void MalformedRepliesGiveNothing()
    {
        // A reply that fails any field check gives null, never a partial object.
        Assert.Null(Reply("IF00101425000+000000200000;"));  // one digit short
        Assert.Null(Reply("IF001014250000*000000200000;")); // clarifier sign
        Assert.Null(Reply("MD0G;"));                         // no such mode
    }

    [Fact]
    public void RepliesAreTakenInArrivalOrder()
    {
        var f = new CatFormat();
        f.AddData(Encoding.ASCII.GetBytes("MD02;"));
        f.AddData(Encoding.ASCII.GetBytes("MD13;"));
        // Replies queued together come out one per Pump, oldest first; an empty queue gives null.
        Assert.Equal(2, ((CatDataMode)f.Pump(RadioType.FT710)).Mode);
        Assert.Equal(3, ((CatDataMode)f.Pump(RadioType.FT710)).Mode);
        Assert.Null(f.Pump(RadioType.FT710));
    }

    [Fact]
    public void MeterFrameNeedsAValidChecksum()
    {
        byte[] body = { (byte)'S', (byte)'P', (byte)'M', 10, 0, 20, 30, 0, 0, 40, 0, 50, 0, 0 };
        byte[] frame = CatData.CreBinDataBcc(body);
        var f = new CatFormat();
        f.AddData(frame);
        var m = Assert.IsType<CatDataSpecialMeter>(f.Pump(RadioType.FTDX10));
        Assert.Equal(10, m.S_MAIN);
        Assert.Equal(30, m.SWR);
        Assert.Equal(50, m.TEMP);

        // Changing one body byte breaks the checksum, and the frame is then dropped.
        frame[5]++;
        f.AddData(frame);
        Assert.Null(f.Pump(RadioType.FTDX10));
    }

    [Fact]
    public void RequestBuilders()
    {
        // A static shared across tests, so it is set before building.
        CatDataFreq.Sub_is_0_static = false;
        Assert.Equal("FA014250000;", Encoding.ASCII.GetString(CatDataFreq.CreateVal(0, 14250000)));
        // The frequency is zero-padded to nine digits: 7100000 → 007100000.
        Assert.Equal("FB007100000;", Encoding.ASCII.GetString(CatDataFreq.CreateVal(1, 7100000)));
    }
}
