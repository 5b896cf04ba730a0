/*
 * Declares the native entry points of USB2DaqsB.dll so that managed code can drive a USB
 * data-acquisition device built around an ADC. The open calls return a byte device index, and
 * every other call takes that index to select the device. The other calls cover device discovery
 * and serial lookup, version and flash-mode control, ADC configuration and run control, FIFO
 * draining, and whole register-bank transfer. Text results come back in caller-supplied
 * StringBuilder buffers, and sample and register data come back in caller-allocated arrays.
 * System.Text supplies StringBuilder, and System.Runtime.InteropServices supplies DllImport.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace AD7606B
{
    /// <summary>
    /// Every member is static extern, so callers use the class without creating an instance. No
    /// CharSet or CallingConvention is set, so StringBuilder arguments marshal as ANSI text and
    /// calls use the platform default convention. Each bool return marshals as a 4-byte Win32 BOOL.
    /// The short[] and byte[] arguments are blittable and are pinned for the duration of the call,
    /// so the native code writes straight into the caller's array. ReadFIFO gets an explicit buffer
    /// size and reports the bytes copied through pdwRealSize. ADCRead, ReadAllReg and WriteAllReg
    /// take no length, so the caller must size those arrays to what the native side uses.
    /// </summary>
    class DLLImport
    {   
        // 注册USB设备事件通知回调函数
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_SetUSBNotify")]
        public static extern bool M3F20xm_SetUSBNotify(bool bLoged, CallBack pUSB_CallBack);

        // 打开设备
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_OpenDevice")]
        public static extern byte M3F20xm_OpenDevice();

        // 判断设备是否存在
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_Verify")]
        public static extern bool M3F20xm_Verify(byte byIndex);     

        // 关闭设备
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_CloseDevice")]
        public static extern bool M3F20xm_CloseDevice(byte bIndex);

        // 只有当一台电脑查到多台设备的时候采用
        // 通过序列串打开设备（返回打开的设备句柄）
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_OpenDeviceByNumber")]
        public static extern byte M3F20xm_OpenDeviceByNumber(StringBuilder pSerial);

        // 关闭设备
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_CloseDeviceByNumber")]
        public static extern bool M3F20xm_CloseDeviceByNumber(StringBuilder pSerial);

        // 获取设备序列号
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_GetSerialNo")]
        public static extern byte M3F20xm_GetSerialNo(byte bIndex, StringBuilder pSerial);

        // 获取版本信息
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_GetVersion")]
        public static extern bool M3F20xm_GetVersion(byte bIndex,byte bType,StringBuilder pVersion);

        // 设为烧写模式
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_DFUMode")]
        public static extern bool M3F20xm_DFUMode(byte byIndex);
       
        // 获取ADC参数
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_ADCGetConfig")]
        public static extern bool M3F20xm_ADCGetConfig(byte bIndex, ref ADC_CONFIG pCfg);

        // 配置ADC参数
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_ADCSetConfig")]
        public static extern bool M3F20xm_ADCSetConfig(byte bIndex, ref ADC_CONFIG pCfg);
        
        // 读取ADC数据
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_ADCRead")]
        public static extern bool M3F20xm_ADCRead(byte bIndex, short[] byReadData);
        
        // 开始采集
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_ADCStart")]
        public static extern bool M3F20xm_ADCStart(byte bIndex);

        // 停止采集
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_ADCStop")]
        public static extern bool M3F20xm_ADCStop(byte bIndex);

        // 复位AD转换器
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_ADCReset")]
        public static extern bool M3F20xm_ADCReset(byte bIndex);

        // 待机状态
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_ADCStandBy")]
        public static extern bool M3F20xm_ADCStandBy(byte bIndex);

        // 初始化FIFO
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_InitFIFO")]
        public static extern bool M3F20xm_InitFIFO(byte byIndex);

        // 读取FIFO数据
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_ReadFIFO")]
        public static extern bool M3F20xm_ReadFIFO(byte byIndex,
                                                   byte[] lpBuffer,
                                                   uint dwBuffSize,
                                                   ref uint pdwRealSize);

        // 获取FIFO的当前数据量
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_GetFIFOLeft")]
        public static extern bool M3F20xm_GetFIFOLeft(byte byIndex,ref uint pdwBuffsize);

        // 读取寄存器值
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_ReadAllReg")]
        public static extern bool M3F20xm_ReadAllReg(byte byIndex,byte[] pbyValue);

        // 寄存器赋值
        [DllImport("USB2DaqsB.dll", EntryPoint = "M3F20xm_WriteAllReg")]
        public static extern bool M3F20xm_WriteAllReg(byte byIndex,byte[] pbyValue);
    }
}
