/*
 * Opens the first board, prints its serial and version strings, runs a short ADC capture and
 * prints the FIFO samples as volts, eight per line.
 */
#:project ../src/AD7606B.csproj
using AD7606B;
using static AD7606B.DLLImport;

CallBack pCallBack = (i, s) => Console.WriteLine($"board {i} status {s}");
M3F20xm_SetUSBNotify(false, pCallBack);
byte byIndex = M3F20xm_OpenDevice();
if (byIndex == 0xFF)
{
    Console.WriteLine("no board");
    return;
}
var sb = new System.Text.StringBuilder(64);
M3F20xm_GetSerialNo(byIndex, sb);
Console.WriteLine(sb);
for (byte t = 0; M3F20xm_GetVersion(byIndex, t, sb); t++)
    Console.WriteLine(sb);
var cfg = new ADC_CONFIG { byOption = 0x10, dwPeriod = 1000, dwMaxRounds = 4 };
M3F20xm_ADCSetConfig(byIndex, ref cfg);
M3F20xm_ADCStart(byIndex);
Thread.Sleep(10);
var buf = new byte[64];
uint dwReal = 0;
M3F20xm_ReadFIFO(byIndex, buf, 64, ref dwReal);
for (int k = 0; k < dwReal / 2; k++)
    Console.Write($"{BitConverter.ToInt16(buf, 2 * k) / 3276.8:F2}{(k % 8 == 7 ? "\n" : " ")}");
M3F20xm_ADCStop(byIndex);
M3F20xm_CloseDevice(byIndex);
GC.KeepAlive(pCallBack);
