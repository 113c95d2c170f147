/*
 * Wraps every call this client makes to the cloud configuration service. Each static method builds
 * a request body and posts it as JSON to an endpoint name appended to the shared host. It then
 * blocks until the reply is deserialized into the matching response type. Login yields the token
 * that Park, Config and the camera calls send back along with the user name. No method throws: any
 * failure becomes a new response with Status false and the exception message, so callers must
 * check Status before reading Data.
 */
using Flurl.Http;
using System;

namespace ParkConfig
{
    public class HttpHelper
    {
        /// <summary>
        /// Read once, when the class is first used, from the CloudHost app setting, with a built-in
        /// fallback. Endpoint names are concatenated directly, so the base must end in a slash.
        /// </summary>
        static readonly string host = System.Configuration.ConfigurationManager.AppSettings["CloudHost"] ?? "https://cloud.example/api/CloudConfig/";

        /// <summary>
        /// 登录
        /// </summary>
        public static LoginResponse Login(string name, string pass)
        {
            LoginResponse response = new LoginResponse();

            try
            {
                LoginRequest request = new LoginRequest()
                {
                    UserName = name,
                    Password = pass
                };

                string url = host + "login";

                // ReceiveJson deserializes the body into LoginResponse, and .Result blocks the
                // calling thread until that finishes. Flurl throws on a non-success HTTP status,
                // and through .Result that error arrives wrapped in an AggregateException.
                response = url.PostJsonAsync(request).ReceiveJson<LoginResponse>().Result;
            }
            catch (Exception ex)
            {
                // The reply was never assigned, so this is the fresh default object: Data stays
                // null, and Message holds the message of the outer exception that was caught.
                response.Status = false;
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// 查询场库
        /// </summary>
        public static ParkResponse Park(string user, int parkId, string token)
        {
            ParkResponse response = new ParkResponse();

            try
            {
                ParkRequest request = new ParkRequest()
                {
                    UserName = user,
                    ParkId = parkId,
                    Token = token,
                };

                string url = host + "park";

                response = url.PostJsonAsync(request).ReceiveJson<ParkResponse>().Result;
            }
            catch (Exception ex)
            {
                response.Status = false;
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// 查询配置
        /// </summary>
        public static ConfigResponse Config(ConfigRequest request)
        {
            ConfigResponse response = new ConfigResponse();

            try
            {
                string url = host + "config";


                // The ConfigRequest is posted as is, so every field, including Token and UserName,
                // goes into the body.
                response = url.PostJsonAsync(request).ReceiveJson<ConfigResponse>().Result;
            }
            catch (Exception ex)
            {
                response.Status = false;
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// 获取网络配置
        /// </summary>
        public static CameraResponse Param(string name, string token, string type, string sn)
        {
            CameraResponse response = new CameraResponse();

            try
            {
                // An anonymous object, so the JSON keys are the lowercase names name, token, type
                // and sn rather than the PascalCase names of the typed requests.
                var request = new { name, token, type, sn };

                string url = host + "param";

                response = url.PostJsonAsync(request).ReceiveJson<CameraResponse>().Result;
            }
            catch (Exception ex)
            {
                response.Status = false;
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// 上电自动配置
        /// </summary>
        public static KeyResponse Encode(string name, string token, string type, string sn)
        {
            KeyResponse response = new KeyResponse();

            try
            {
                var request = new { name, token, type, sn };

                // Encode, Decode and ClearCode send the same four fields and share KeyResponse;
                // only the endpoint name differs.
                string url = host + "encode_camera";

                response = url.PostJsonAsync(request).ReceiveJson<KeyResponse>().Result;
            }
            catch (Exception ex)
            {
                response.Status = false;
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// 静态IP
        /// </summary>
        public static KeyResponse Decode(string name, string token, string type, string sn)
        {
            KeyResponse response = new KeyResponse();

            try
            {
                var request = new { name, token, type, sn };

                string url = host + "decode_camera";

                response = url.PostJsonAsync(request).ReceiveJson<KeyResponse>().Result;
            }
            catch (Exception ex)
            {
                response.Status = false;
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// 清除配置
        /// </summary>
        public static KeyResponse ClearCode(string name, string token, string type, string sn)
        {
            KeyResponse response = new KeyResponse();

            try
            {
                var request = new { name, token, type, sn };

                string url = host + "clearcode_camera";

                response = url.PostJsonAsync(request).ReceiveJson<KeyResponse>().Result;
            }
            catch (Exception ex)
            {
                response.Status = false;
                response.Message = ex.Message;
            }

            return response;
        }
    }
}
