namespace AD7606B
{
    // USB设备事件回调: dwStatus 1 设备插入, 0 设备拔出
    delegate void CallBack(byte byIndex, uint dwStatus);
}
