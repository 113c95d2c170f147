namespace ParkConfig
{
    /// <summary>
    /// 设备工厂
    /// </summary>
    public class DeviceFactory
    {
        /// <summary>
        /// 按控制卡编号获取控制卡
        /// </summary>
        public static iLed GetLed(int id)
        {
            // Card ids as the platform lists them: 1 the two-line A款 card, 2 the four-line card.
            switch (id)
            {
                case 1:
                    return new LedCard(2);
                case 2:
                    return new LedCard(4);
                default:
                    return null;
            }
        }
    }
}
