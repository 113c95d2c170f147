/*
 * Carries the parameters of a configuration query that HttpHelper.Config posts unchanged; the
 * string fields start as empty strings rather than null, so each one is always present in the JSON
 * body.
 */
namespace ParkConfig
{
    /// <summary>
    /// 处理配置
    /// </summary>
    public class ConfigRequest
    {
        public int ParkId { get; set; }

        public int WayId { get; set; }

        public int Type { get; set; }

        public string Ip { get; set; } = "";

        public string CameraUser { get; set; } = "";

        public string CameraPass { get; set; } = "";

        public int Card { get; set; } = 0;

        public string Sn { get; set; } = "";

        public string Encryption { get; set; } = "";

        public string Token { get; set; } = "";

        public string UserName { get; set; } = "";
    }
}
