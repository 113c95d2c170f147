/*
 * Holds a configuration query reply; Data stays untyped, so its shape follows the server's JSON.
 */
namespace ParkConfig
{
    /// <summary>
    /// 获取配置
    /// </summary>
    public class ConfigResponse
    {
        public bool Status { get; set; } = false;

        public string Message { get; set; } = "";

        public dynamic Data { get; set; } = null;
    }
}
