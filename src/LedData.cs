namespace ParkConfig
{
    /// <summary>
    /// 控制卡数据包
    /// </summary>
    public class LedData
    {
        /// <summary>
        /// The packet's bytes; the first pos of them are sent.
        /// </summary>
        public byte[] text;

        public int pos;
    }
}
