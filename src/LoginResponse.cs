/*
 * Login reply: a status and message, with Data carrying the session token and a park list whose
 * shape is left dynamic.
 */
namespace ParkConfig
{
    /// <summary>
    /// 登录信息
    /// </summary>
    public class LoginResponse
    {
        public bool Status { get; set; } = false;

        public string Message { get; set; } = "";

        public LoginResponseData Data { get; set; }
    }

    public class LoginResponseData
    {
        public string Token { get; set; } = "";

        public dynamic Parks { get; set; }
    }
}
