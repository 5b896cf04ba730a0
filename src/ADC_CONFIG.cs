using System.Runtime.InteropServices;

namespace AD7606B
{
    // ADC参数
    [StructLayout(LayoutKind.Sequential)]
    struct ADC_CONFIG
    {
        public byte byOption;      // bit 4: range, 1 ±10 V, 0 ±5 V
        public uint dwPeriod;      // sampling period, µs
        public uint dwRounds;      // rounds taken since the last start
        public uint dwMaxRounds;   // rounds to take after a start, 0: until stopped
    }
}
