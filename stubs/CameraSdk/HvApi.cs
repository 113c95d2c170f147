// Stand-in: the binding of the camera maker's HVAPI SDK (信路通 cameras) that XltUnifiedSdk calls,
// acting on the simulated XLT cameras of cameras.txt. Functions return 0 on success as the SDK's C
// functions do; text comes back in the caller's StringBuilder. It also serves the cameras' HTTP
// face (port 80), where the program uploads and applies the MQTT/OSS INI file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CameraSdk;

namespace ParkConfig.SDK.Camera.XLT
{
    /// <summary>
    /// 信路通HVAPI接口
    /// </summary>
    public static class HvApi
    {
        const string Make = "XLT";

        static readonly int[] bauds = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };

        /// <summary>
        /// An open connection: the camera and the address it was opened on.
        /// </summary>
        class Conn
        {
            public SimCamera Cam;
            public string Ip;
        }

        /// <summary>
        /// The camera behind a handle, or null when the handle is unknown or the camera has left
        /// the address it was opened on.
        /// </summary>
        static SimCamera Cam(IntPtr handle)
        {
            Conn c = SimCameras.Handle<Conn>(handle.ToInt32());
            return c != null && c.Cam.Ip == c.Ip ? c.Cam : null;
        }

        static string Info(SimCamera cam)
        {
            return string.Format("IP=[{0}] Mask=[{1}] Gateway=[{2}] SN=[{3}]", cam.Ip, cam.Mask, cam.Gateway, cam.Sn);
        }

        static int Fill(StringBuilder buffer, int size, string text)
        {
            if (buffer == null || text.Length >= size)
            {
                return -3;
            }
            buffer.Clear().Append(text);
            return 0;
        }

        /// <summary>
        /// 搜索设备：每台一行 IP=[..] Mask=[..] Gateway=[..] SN=[..]
        /// </summary>
        public static int HVAPI_SearchDevice(StringBuilder list, int size)
        {
            SimHttp.Serve(Make, Http);
            return Fill(list, size, string.Join("\n", SimCameras.Of(Make).Select(Info)));
        }

        /// <summary>
        /// 按IP读取设备基本信息
        /// </summary>
        public static int HVAPI_GetDevBasicInfo(string ip, StringBuilder info, int size)
        {
            SimCamera cam = SimCameras.Find(Make, ip);
            if (cam == null)
            {
                return -1;
            }
            SimHttp.Serve(Make, Http);
            return Fill(info, size, Info(cam));
        }

        /// <summary>
        /// 连接设备
        /// </summary>
        public static int HVAPI_Open(string ip, out IntPtr handle)
        {
            handle = IntPtr.Zero;
            SimCamera cam = SimCameras.Find(Make, ip);
            if (cam == null)
            {
                return -1;
            }
            SimHttp.Serve(Make, Http);
            handle = new IntPtr(SimCameras.NewHandle(new Conn { Cam = cam, Ip = ip }));
            cam.Print("opened");
            return 0;
        }

        /// <summary>
        /// 断开设备
        /// </summary>
        public static int HVAPI_Close(IntPtr handle)
        {
            if (SimCameras.Handle<Conn>(handle.ToInt32()) == null)
            {
                return -1;
            }
            SimCameras.FreeHandle(handle.ToInt32());
            return 0;
        }

        /// <summary>
        /// 开始预览，返回码流地址
        /// </summary>
        public static int HVAPI_StartPreview(IntPtr handle, IntPtr hwnd, StringBuilder url, int size)
        {
            SimCamera cam = Cam(handle);
            if (cam == null || hwnd == IntPtr.Zero)
            {
                return -1;
            }
            cam.Print(string.Format("preview to window 0x{0:X}", hwnd.ToInt64()));
            return Fill(url, size, "rtsp://" + cam.Ip + ":554/h264");
        }

        /// <summary>
        /// 修改IP、掩码、网关
        /// </summary>
        public static int HVAPI_SetIPInfo(IntPtr handle, string ip, string mask, string gateway)
        {
            SimCamera cam = Cam(handle);
            if (cam == null)
            {
                return -1;
            }
            string refused = SimCameras.ChangeAddress(cam, ip, mask, gateway);
            if (refused != null)
            {
                cam.Print("network change refused: " + refused);
                return -2;
            }
            SimHttp.Serve(Make, Http);
            return 0;
        }

        /// <summary>
        /// 执行JSON命令；相机只认 CmdName/Data 键名，回复 RetCode
        /// </summary>
        public static int HVAPI_ExecJsonCmd(IntPtr handle, string json, StringBuilder reply, int size)
        {
            SimCamera cam = Cam(handle);
            if (cam == null)
            {
                return -1;
            }
            Match cmd = Regex.Match(json ?? "", "\"CmdName\"\\s*:\\s*\"(\\w*)\"");
            int retCode;
            string msg;
            if (!cmd.Success)
            {
                retCode = 1;
                msg = "CmdName missing";
            }
            else if (cmd.Groups[1].Value == "OpenGate" || cmd.Groups[1].Value == "CloseGate")
            {
                string state = cmd.Groups[1].Value == "OpenGate" ? "open" : "closed";
                cam.Settings["gate"] = state;
                cam.Print("gate " + state + " (IO output 1)");
                retCode = 0;
                msg = "ok";
            }
            else
            {
                retCode = 2;
                msg = "unknown command " + cmd.Groups[1].Value;
            }
            return Fill(reply, size, string.Format("{{\"RetCode\":{0},\"RetMsg\":\"{1}\"}}", retCode, msg));
        }

        /// <summary>
        /// The port's baud, data bits, stop bits and parity: as last set, 9600 8N1 at first.
        /// </summary>
        static int[] Serial(SimCamera cam)
        {
            return cam.Get("serial", () => new[] { 9600, 8, 1, 0 });
        }

        /// <summary>
        /// 设置串口参数
        /// </summary>
        public static int HVAPI_SetSerialParam(IntPtr handle, int port, int baud, int dataBits, int stopBits, int parity)
        {
            SimCamera cam = Cam(handle);
            if (cam == null || port != 0 || !bauds.Contains(baud) || dataBits < 5 || dataBits > 8 || stopBits < 1 || stopBits > 2 || parity < 0 || parity > 2)
            {
                return -1;
            }
            cam.Settings["serial"] = new[] { baud, dataBits, stopBits, parity };
            cam.Print(string.Format("RS-485 set to {0} baud, {1} data bits, {2} stop bits, parity {3}", baud, dataBits, stopBits, parity));
            return 0;
        }

        /// <summary>
        /// 读取串口参数
        /// </summary>
        public static int HVAPI_GetSerialParam(IntPtr handle, int port, out int baud, out int dataBits, out int stopBits, out int parity)
        {
            baud = dataBits = stopBits = parity = 0;
            SimCamera cam = Cam(handle);
            if (cam == null || port != 0)
            {
                return -1;
            }
            int[] p = Serial(cam);
            baud = p[0];
            dataBits = p[1];
            stopBits = p[2];
            parity = p[3];
            return 0;
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        public static int HVAPI_OpenSerial(IntPtr handle, int port)
        {
            SimCamera cam = Cam(handle);
            if (cam == null || port != 0)
            {
                return -1;
            }
            cam.Settings["serial.open"] = true;
            cam.Print("RS-485 port opened at " + Serial(cam)[0] + " baud");
            return 0;
        }

        /// <summary>
        /// 串口发送数据
        /// </summary>
        public static int HVAPI_SendSerial(IntPtr handle, int port, byte[] data, int length)
        {
            SimCamera cam = Cam(handle);
            if (cam == null || port != 0 || data == null || length <= 0 || length > data.Length)
            {
                return -1;
            }
            if (!cam.Get("serial.open", () => false))
            {
                return -2;
            }
            cam.Print(string.Format("RS-485 out at {0} baud: {1}", Serial(cam)[0],
                SdkStore.Hex(data, length)));
            return 0;
        }

        /// <summary>
        /// The HTTP face: /cgi-bin/upload_ini keeps the INI text, /cgi-bin/apply_ini reads it and
        /// takes its settings. Replies are {"ret":n,"msg":".."}, ret 0 on success.
        /// </summary>
        static Tuple<int, string> Http(SimCamera cam, SimHttpRequest request)
        {
            if (request.Method == "POST" && request.Path == "/cgi-bin/upload_ini")
            {
                if (request.Body.Length == 0)
                {
                    return Reply(400, 1, "empty file");
                }
                cam.Settings["ini.uploaded"] = request.BodyText;
                cam.Print("INI file received, " + request.Body.Length + " bytes");
                return Reply(200, 0, "uploaded");
            }
            if (request.Method == "POST" && request.Path == "/cgi-bin/apply_ini")
            {
                object text;
                if (!cam.Settings.TryRemove("ini.uploaded", out text))
                {
                    return Reply(400, 2, "nothing uploaded");
                }
                Dictionary<string, string> ini = ParseIni((string)text);
                string value;
                string refused = ini == null || ini.Count == 0 ? "not an INI file"
                    : !ini.TryGetValue("MQTT.ServerAddr", out value) || value.Length == 0 ? "no server address"
                    : !ini.TryGetValue("Device.SN", out value) || !string.Equals(value, cam.Sn, StringComparison.OrdinalIgnoreCase) ? "SN is not this camera's"
                    : null;
                if (refused != null)
                {
                    cam.Print("INI refused: " + refused);
                    return Reply(200, 3, refused);
                }
                foreach (KeyValuePair<string, string> kv in ini)
                {
                    cam.Settings["ini." + kv.Key] = kv.Value;
                }
                cam.Print("MQTT/OSS settings applied: " + string.Join(", ", ini.Select(kv => kv.Key + "=" + kv.Value)));
                return Reply(200, 0, "applied");
            }
            return Reply(404, 404, "not found");
        }

        static Tuple<int, string> Reply(int status, int ret, string msg)
        {
            return Tuple.Create(status, string.Format("{{\"ret\":{0},\"msg\":\"{1}\"}}", ret, msg));
        }

        /// <summary>
        /// Section.Key to value, or null when a line is neither [section], key=value nor a comment.
        /// </summary>
        static Dictionary<string, string> ParseIni(string text)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            string section = "";
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim().TrimStart('\uFEFF');
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq <= 0 || section.Length == 0)
                {
                    return null;
                }
                result[section + "." + line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return result;
        }
    }
}
