/*
 * Credentials that HttpHelper.Login posts as the JSON body of the login call.
 */
namespace ParkConfig
{
    /// <summary>
    /// 登录信息
    /// </summary>
    public class LoginRequest
    {
        public string UserName { get; set; } = "";

        public string Password { get; set; } = "";
    }
}
