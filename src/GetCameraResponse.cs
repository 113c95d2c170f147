/*
 * Shapes the reply of HttpHelper.Param: a status flag and message, plus camera network settings,
 * OSS storage credentials and a camera key. The property names match the snake_case JSON fields.
 */
namespace ParkConfig
{
    /// <summary>
    /// 获取摄像机配置
    /// </summary>
    public class CameraResponse
    {
        public bool Status { get; set; } = false;

        public string Message { get; set; } = "";

        /// <summary>
        /// Data has no initializer, so it stays null when the request fails or the reply omits it.
        /// </summary>
        public CameraResponseData Data { get; set; }
    }

    public class CameraResponseData
    {
        public string server_addr { get; set; } = "";

        public int server_port { get; set; } = 0;

        public string server_username { get; set; } = "";

        public string server_pwd { get; set; } = "";

        public string oss_addr { get; set; } = "";

        public string oss_bucket { get; set; } = "";

        public string oss_pwd { get; set; } = "";

        public string oss_username { get; set; } = "";

        public string camera_key { get; set; } = "";
    }
}
