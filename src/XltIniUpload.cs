/*
 * Sets a camera's MQTT and OSS parameters by filling a template INI file and sending it to the
 * camera's HTTP CGI interface. UploadFromTemplateFile takes the SN from its caller or, when that
 * is blank, reads it from the camera through XltUnifiedSdk. It replaces each {name} placeholder
 * with that SN and the CameraResponseData values, POSTs the text to upload_ini and, only after
 * that succeeds, posts an empty body to apply_ini. Every failure, thrown or reported, comes back
 * as false with a message in error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Flurl.Http;

namespace ParkConfig.SDK.Camera.XLT
{
    /// <summary>
    /// 信路通MQTT/OSS参数INI上传
    /// </summary>
    public static class XltIniUpload
    {
        /// <summary>
        /// Ships beside the program; its {name} placeholders are replaced before upload.
        /// </summary>
        const string TemplateName = "XltMqtt.ini";

        /// <summary>
        /// 按模板生成INI，上传到相机并触发更新
        /// </summary>
        public static bool UploadFromTemplateFile(string cameraIp, CameraResponseData data, string sn, out string error, out string hintSn)
        {
            // hintSn is the SN written into the file: sn, or the camera's own when sn is empty.
            error = string.Empty;
            hintSn = string.Empty;
            try
            {
                if (string.IsNullOrWhiteSpace(sn))
                {
                    using (XltUnifiedSdk sdk = new XltUnifiedSdk())
                    {
                        // InfoValue picks the bracketed SN out of the key=[value] text, so
                        // SN=[A1B2] gives A1B2; when the camera does not answer, the result is
                        // empty and the check below fails.
                        sn = XltUnifiedSdk.InfoValue(sdk.GetDevBasicInfoByTcp(cameraIp), "SN");
                    }
                    if (string.IsNullOrWhiteSpace(sn))
                    {
                        error = "未能读取相机序列号";
                        return false;
                    }
                }
                hintSn = sn.Trim();
                Dictionary<string, string> values = new Dictionary<string, string>
                {
                    { "sn", hintSn },
                    { "server_addr", data.server_addr },
                    { "server_port", data.server_port.ToString() },
                    { "server_username", data.server_username },
                    { "server_pwd", data.server_pwd },
                    { "oss_addr", data.oss_addr },
                    { "oss_bucket", data.oss_bucket },
                    { "oss_username", data.oss_username },
                    { "oss_pwd", data.oss_pwd }
                };
                string ini = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TemplateName));
                foreach (KeyValuePair<string, string> kv in values)
                {
                    // Replace is ordinal and case-sensitive, and placeholders with no entry here
                    // stay in the text. A null value becomes empty, so ServerAddr={server_addr}
                    // with server_addr host1 becomes ServerAddr=host1.
                    ini = ini.Replace("{" + kv.Key + "}", kv.Value ?? string.Empty);
                }
                string cgi = "http://" + cameraIp + "/cgi-bin/";
                if (!Post(cgi + "upload_ini", ini, out error))
                {
                    error = "上传INI失败：" + error;
                    return false;
                }
                if (!Post(cgi + "apply_ini", string.Empty, out error))
                {
                    error = "触发更新失败：" + error;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // GetBaseException unwraps the AggregateException raised by .Result, so the
                // message comes from the inner failure, such as a timeout.
                error = ex.GetBaseException().Message;
                return false;
            }
        }

        /// <summary>
        /// 发送请求，应答须为200且ret为0
        /// </summary>
        private static bool Post(string url, string body, out string error)
        {
            error = string.Empty;
            // AllowAnyHttpStatus returns replies that are not 2xx instead of throwing, so the
            // status check below reports them; a timeout after 6 seconds still throws.
            IFlurlResponse response = url.WithTimeout(TimeSpan.FromSeconds(6)).AllowAnyHttpStatus().PostStringAsync(body).Result;
            string text = response.GetStringAsync().Result;
            // The pattern needs a 0 right after the colon and optional spaces, then a word
            // boundary: {"ret": 0} passes, but {"ret":01} and {"ret":10} do not.
            if (response.StatusCode != 200 || !Regex.IsMatch(text, "\"ret\"\\s*:\\s*0\\b"))
            {
                error = string.Format("HTTP {0}，{1}", response.StatusCode, text);
                return false;
            }
            return true;
        }
    }
}
