/*
 * Body of the park query: user name, park id and session token.
 */
namespace ParkConfig
{
    /// <summary>
    /// 查询场库
    /// </summary>
    public class ParkRequest
    {
        public string UserName { get; set; }

        public int ParkId { get; set; }

        public string Token { get; set; }
    }
}
