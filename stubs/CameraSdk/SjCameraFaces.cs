// Stand-in: the network faces of the simulated 视捷 (SJ) cameras, in place of the cameras on the
// LAN: the UDP search/network service on 127.0.0.1:8301 (frames 0x04, 2-byte big-endian length,
// UTF-8 JSON; commands ipcamSearchBC and networkConfigBC) answering for every SJ camera, and each
// camera's HTTP CGI /cgi-bin/cameraConfigure3rd (protocolConfig: MQTT server and OSS upload).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using CameraSdk;

namespace ParkConfig.Client.Device.ShiJie
{
    /// <summary>
    /// 视捷模拟相机网络服务
    /// </summary>
    static class SjCameraFaces
    {
        const string Make = "SJ";

        /// <summary>
        /// Discovery fields besides the address that networkConfigBC carries; kept per camera.
        /// </summary>
        static readonly string[] extraKeys = { "type", "dnsType", "dns", "nodeName", "MAType", "buddyIP" };

        static readonly JavaScriptSerializer json = new JavaScriptSerializer();
        static UdpClient udp;

        /// <summary>
        /// 启动UDP 8301与各相机的HTTP服务（仅一次）
        /// </summary>
        public static bool Start()
        {
            lock (extraKeys)
            {
                try
                {
                    if (udp == null)
                    {
                        udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8301));
                        new Thread(Receive) { IsBackground = true }.Start();
                    }
                    SimHttp.Serve(Make, Http);
                    return true;
                }
                catch (SocketException ex)
                {
                    Console.WriteLine("[SJ] network faces not started: " + ex.Message);
                    return false;
                }
            }
        }

        static void Receive()
        {
            while (true)
            {
                IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    Answer(udp.Receive(ref remote), remote);
                }
                catch (Exception ex) when (!(ex is ThreadAbortException))
                {
                    Console.WriteLine("[SJ] UDP 8301: " + ex.Message);
                }
            }
        }

        static void Answer(byte[] data, IPEndPoint remote)
        {
            int len = data.Length < 3 || data[0] != 0x04 ? -1 : data[1] << 8 | data[2];
            if (len <= 0 || len + 3 > data.Length)
            {
                return;
            }
            var request = json.DeserializeObject(Encoding.UTF8.GetString(data, 3, len)) as Dictionary<string, object>;
            var content = Field(request, "content") as Dictionary<string, object>;
            string cmd = Text(request, "cmd");
            if (content == null)
            {
                return;
            }
            if (cmd == "ipcamSearchBC")
            {
                foreach (SimCamera cam in SimCameras.Of(Make))
                {
                    var reply = new Dictionary<string, object>
                    {
                        ["assistID"] = Text(content, "assistID"),
                        ["cameraID"] = cam.Sn,
                        ["localIP"] = cam.Ip,
                        ["netmask"] = cam.Mask,
                        ["gatway"] = cam.Gateway
                    };
                    foreach (var e in Extra(cam))
                    {
                        reply[e.Key] = e.Value;
                    }
                    Send(cmd, reply, remote);
                }
            }
            else if (cmd == "networkConfigBC")
            {
                string id = Text(content, "cameraID");
                SimCamera cam = SimCameras.Of(Make).FirstOrDefault(c => c.Sn == id);
                if (cam == null)
                {
                    return;
                }
                string refused = SimCameras.ChangeAddress(cam, Text(content, "localIP"), Text(content, "netmask"), Text(content, "gatway"));
                if (refused == null)
                {
                    Dictionary<string, string> extra = Extra(cam);
                    foreach (string key in extraKeys.Where(k => !string.IsNullOrEmpty(Text(content, k))))
                    {
                        extra[key] = Text(content, key);
                    }
                    SimHttp.Serve(Make, Http);
                }
                else
                {
                    cam.Print("network change refused: " + refused);
                }
                Send(cmd, new Dictionary<string, object> { ["assistID"] = Text(content, "assistID"), ["cameraID"] = id, ["result"] = refused == null ? 0 : -1 }, remote);
            }
        }

        static Dictionary<string, string> Extra(SimCamera cam)
        {
            return cam.Get("discovery", () => new Dictionary<string, string>
            {
                ["type"] = "1",
                ["dnsType"] = "1",
                ["dns"] = "114.114.114.114",
                ["nodeName"] = "camera-" + cam.Sn.Substring(Math.Max(0, cam.Sn.Length - 4)),
                ["MAType"] = "0",
                ["buddyIP"] = "0.0.0.0"
            });
        }

        static void Send(string cmd, Dictionary<string, object> content, IPEndPoint remote)
        {
            byte[] payload = Encoding.UTF8.GetBytes(json.Serialize(new Dictionary<string, object> { ["cmd"] = cmd, ["content"] = content }));
            byte[] frame = new byte[3 + payload.Length];
            frame[0] = 0x04;
            frame[1] = (byte)(payload.Length >> 8);
            frame[2] = (byte)payload.Length;
            Buffer.BlockCopy(payload, 0, frame, 3, payload.Length);
            udp.Send(frame, frame.Length, remote);
        }

        static object Field(Dictionary<string, object> d, string key)
        {
            object v;
            return d != null && d.TryGetValue(key, out v) ? v : null;
        }

        static string Text(Dictionary<string, object> d, string key)
        {
            return Convert.ToString(Field(d, key), CultureInfo.InvariantCulture) ?? "";
        }

        /// <summary>
        /// 相机CGI：protocolConfig
        /// </summary>
        static Tuple<int, string> Http(SimCamera cam, SimHttpRequest request)
        {
            if (request.Method != "POST" || request.Path != "/cgi-bin/cameraConfigure3rd")
            {
                return Tuple.Create(404, "{\"code\":404}");
            }
            Dictionary<string, object> body;
            try
            {
                body = json.DeserializeObject(request.BodyText) as Dictionary<string, object>;
            }
            catch (ArgumentException)
            {
                body = null;
            }
            string cmd = Text(body, "cmd");
            var param = Field(Field(body, "protocolConfig") as Dictionary<string, object>, "protocolConfigParam") as Dictionary<string, object>;
            string refused = body == null ? "not JSON"
                : cmd != "protocolConfig" ? "unknown cmd"
                : Text(param, "paramAddr") == "" || Text(param, "uploadImageAddr") == "" ? "paramAddr or uploadImageAddr missing"
                : null;
            if (refused != null)
            {
                cam.Print("cameraConfigure3rd refused: " + refused);
                return Tuple.Create(200, json.Serialize(new Dictionary<string, object> { ["cmd"] = cmd, ["code"] = -1, ["msg"] = refused }));
            }
            cam.Settings["protocolConfig"] = param;
            cam.Print(string.Format("MQTT server {0}:{1} user {2} heartbeat {3}; OSS upload {4} user {5}",
                Text(param, "paramAddr"), Text(param, "paramPort"), Text(param, "paramUsr"), Text(param, "heartbeat"),
                Text(param, "uploadImageAddr"), Text(param, "uploadImageUsr")));
            return Tuple.Create(200, json.Serialize(new Dictionary<string, object> { ["cmd"] = cmd, ["code"] = 0 }));
        }
    }
}
