/*
 * Tests the device calls against a connected board. xUnit builds a new instance per test, so each
 * test opens the device and writes the three-round config first, and Dispose closes it afterwards.
 * The event text is static and shared across tests, so event checks only look at its tail.
 */
using System;
using System.Text;
using AD7606B;
using Xunit;
using static AD7606B.DLLImport;

public class DLLImportTests : IDisposable
{
    byte byIndex = M3F20xm_OpenDevice();
    ADC_CONFIG cfg = new() { byOption = 0x10, dwPeriod = 100, dwMaxRounds = 3 };
    static string sEvents = "";
    static CallBack pCallBack = (i, s) => sEvents += $"{i}:{s} ";

    public DLLImportTests() => M3F20xm_ADCSetConfig(byIndex, ref cfg);

    public void Dispose() => M3F20xm_CloseDevice(byIndex);

    [Fact]
    public void Notify()
    {
        M3F20xm_SetUSBNotify(false, pCallBack);
        // Registering the callback is expected to report board 0 as inserted (status 1) at once.
        Assert.EndsWith("0:1 ", sEvents);
    }

    [Fact]
    public void OpenVerifyClose()
    {
        Assert.True(M3F20xm_Verify(byIndex));
        M3F20xm_CloseDevice(byIndex);
        Assert.False(M3F20xm_Verify(byIndex));
    }

    [Fact]
    public void Serial()
    {
        var sb = new StringBuilder(32);
        Assert.Equal(2, M3F20xm_GetSerialNo(byIndex, sb));
        M3F20xm_CloseDeviceByNumber(sb);
        // 0xFF marks a failed open, as in the example: an unknown number gives it, and the closed
        // board's own serial reopens it at index 0.
        Assert.Equal(0xFF, M3F20xm_OpenDeviceByNumber(new StringBuilder("X")));
        Assert.Equal(0, M3F20xm_OpenDeviceByNumber(sb));
    }

    [Fact]
    public void Versions()
    {
        var sb = new StringBuilder(64);
        M3F20xm_GetVersion(byIndex, 2, sb);
        Assert.Equal("stand-in firmware", sb.ToString());
        Assert.False(M3F20xm_GetVersion(byIndex, 3, sb));
    }

    [Fact]
    public void DFUMode()
    {
        M3F20xm_SetUSBNotify(false, pCallBack);
        M3F20xm_DFUMode(byIndex);
        // DFU mode shows up as an insert followed by a removal of board 0.
        Assert.EndsWith("0:1 0:0 ", sEvents);
    }

    [Fact]
    public void Config()
    {
        ADC_CONFIG got = new();
        M3F20xm_ADCGetConfig(byIndex, ref got);
        Assert.Equal(cfg, got);
    }

    [Fact]
    public void Read()
    {
        var d = new short[8];
        M3F20xm_ADCRead(byIndex, d);
        Assert.Equal(new short[] { 0, 1638, 3276, 4915, 6553, 8192, 9830, 11468 }, d);
    }

    [Fact]
    public void Fifo()
    {
        uint dwLeft = 0, dwReal = 0;
        var buf = new byte[64];
        M3F20xm_InitFIFO(byIndex);
        M3F20xm_ADCStart(byIndex);
        System.Threading.Thread.Sleep(20);
        M3F20xm_GetFIFOLeft(byIndex, ref dwLeft);
        M3F20xm_ReadFIFO(byIndex, buf, 20, ref dwReal);
        // Offset 18 holds the tenth 16-bit sample.
        Assert.Equal((48u, 20u, (short)1638), (dwLeft, dwReal, BitConverter.ToInt16(buf, 18)));
        Assert.True(M3F20xm_ADCStop(byIndex));
    }

    [Fact]
    public void StandByAndReset()
    {
        Assert.True(M3F20xm_ADCStandBy(byIndex));
        M3F20xm_ADCReset(byIndex);
        M3F20xm_ADCGetConfig(byIndex, ref cfg);
        // Reset is expected to zero every config field, including the period and round limit set
        // by the constructor.
        Assert.Equal(new ADC_CONFIG(), cfg);
    }

    [Fact]
    public void Registers()
    {
        byte[] w = new byte[47], r = new byte[47];
        // A nonzero last byte keeps the round trip from passing on an all-zero array.
        w[46] = 7;
        M3F20xm_WriteAllReg(byIndex, w);
        M3F20xm_ReadAllReg(byIndex, r);
        Assert.Equal(w, r);
    }
}
