using System.Runtime.InteropServices;

namespace AD7606B
{
    // USB设备事件回调: dwStatus 1 插入, 0 拔出
    delegate void CallBack(byte byIndex, uint dwStatus);

    // ADC参数
    [StructLayout(LayoutKind.Sequential)]
    struct ADC_CONFIG
    {
        public byte byOption;    // bit 4: 1 ±10 V, 0 ±5 V
        public uint dwPeriod;    // µs a round
        public uint dwRounds;    // rounds since the start
        public uint dwMaxRounds; // rounds a start takes, 0: no end
    }
}
