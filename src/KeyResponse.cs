/*
 * Shared reply of the encode, decode and clear-code calls; Data is untyped.
 */
namespace ParkConfig
{
    /// <summary>
    /// 处理密钥
    /// </summary>
    public class KeyResponse
    {
        public bool Status { get; set; } = false;

        public string Message { get; set; } = "";

        public dynamic Data { get; set; }
    }
}
