namespace ParkConfig
{
    /// <summary>
    /// 通用相机网络配置
    /// </summary>
    public class CameraModel
    {
        /// <summary>
        /// 设备类型
        /// 
        /// CameraType.HangZITong
        /// CameraType.HangZITongTB
        /// CameraType.HangZITongZF
        /// CameraType.HaiKang
        /// CameraType.HuiKang
        /// CameraType.KeDaDA
        /// CameraType.TianMai
        /// CameraType.ShiJiYueTu
        /// CameraType.HuaZhong
        /// CameraType.AiDeJie
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 子网IP
        ///
        /// 所有摄像机
        /// </summary>
        public string Ip { get; set; }

        /// <summary>
        /// 子网端口
        /// 
        /// 所有摄像机
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 子网网关
        ///
        /// 杭州通用
        /// 深圳华轩
        /// </summary>
        public string Gate { get; set; }

        /// <summary>
        /// 子网掩码
        /// 
        /// 杭州通用
        /// </summary>
        public string NetMask { get; set; }

        /// <summary>
        /// 出厂序列号
        /// 
        /// 深圳华轩十六位序列号，后格式化为高低位序列号
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// 中正低序列号
        /// </summary>
        public uint ZsSnL { get; set; }

        /// <summary>
        /// 中正高序列号
        /// </summary>
        public uint ZsSnH { get; set; }
    }
}
