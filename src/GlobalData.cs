using System.Collections.Generic;

namespace ParkConfig
{
    /// <summary>
    /// 全局静态类
    /// </summary>
    public static class GlobalData
    {

        /// <summary>
        /// 账号
        /// </summary>
        static public string UserName { get; set; }

        /// <summary>
        /// 凭证
        /// </summary>
        static public string UserToken { get; set; }

        /// <summary>
        /// 场库列表
        /// </summary>
        static public List<KeyValueModel> Parks { get; set; } = null;

        /// <summary>
        /// LED列表
        /// </summary>
        static public List<KeyValueModel> LedArray { get; set; } = null;

        /// <summary>
        /// 车道列表
        /// </summary>
        static public List<KeyValueModel> WayArray { get; set; } = null;

        /// <summary>
        /// 场库Id
        /// </summary>
        static public int ParkId { get; set; } = 0;

        /// <summary>
        /// 场库名称
        /// </summary>
        static public string ParkName { get; set; }
    }
}
