// Stand-in: the parking cloud platform that HttpHelper calls (POST /api/CloudConfig/<name>), on
// 127.0.0.1. Users, parks with their lanes and LED cards, which user sees which park and the
// platform's MQTT/OSS settings are read from cloud.json; tokens, each camera's credentials and key,
// and the lane bindings are kept in memory for the run. Replies use the shapes of the program's
// Response classes (Status, Message, Data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using System.Threading;

namespace CloudServer
{
    /// <summary>
    /// 云平台数据
    /// </summary>
    class CloudData
    {
        public Settings platform;
        public List<User> users;
        public List<Park> parks;
    }

    /// <summary>
    /// 账号
    /// </summary>
    class User
    {
        public string name, password;
        public List<int> parks;
    }

    /// <summary>
    /// 场库
    /// </summary>
    class Park
    {
        public int id;
        public string name;
        public Dictionary<int, string> ways, cards;
    }

    /// <summary>
    /// MQTT/OSS配置（字段名同CameraResponseData）
    /// </summary>
    class Settings
    {
        public string server_addr;
        public int server_port;
        public string server_username, server_pwd, oss_addr, oss_bucket, oss_pwd, oss_username, camera_key;

        public Settings For(string user, string pwd, string key)
        {
            var s = (Settings)MemberwiseClone();
            s.server_username = user;
            s.server_pwd = pwd;
            s.camera_key = key;
            return s;
        }
    }

    /// <summary>
    /// 云平台
    /// </summary>
    public static class CloudServerHost
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            IncludeFields = true,
            Encoder = JavaScriptEncoder.Create(UnicodeRanges.All)
        };

        static readonly string[] Types = { "ZS", "QY", "HX", "XLT", "SJ" };

        static readonly string[] Names = { "park", "config", "param", "encode_camera", "decode_camera", "clearcode_camera" };

        /// <summary>
        /// 启动服务
        /// </summary>
        public static HttpListener Start(string prefix, string dataFile)
        {
            var data = JsonSerializer.Deserialize<CloudData>(File.ReadAllText(dataFile, Encoding.UTF8), Options);
            var state = new State { Data = data };
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                // Ends when the listener is stopped: GetContext throws then.
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch { return; }
                    Serve(state, ctx);
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            string port = args.Length > 0 ? args[0] : "18080";
            Start($"http://127.0.0.1:{port}/", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud.json"));
            Console.WriteLine($"CloudServer listening on http://127.0.0.1:{port}/api/CloudConfig/");
            new ManualResetEvent(false).WaitOne();
        }

        class State
        {
            public CloudData Data;
            public Dictionary<string, string> Tokens = new Dictionary<string, string>();
            public Dictionary<string, Settings> Cameras = new Dictionary<string, Settings>();
            public Dictionary<string, string> Keys = new Dictionary<string, string>();
            public Dictionary<string, string> Bindings = new Dictionary<string, string>();
        }

        static void Serve(State st, HttpListenerContext ctx)
        {
            const string root = "/api/CloudConfig/";
            string path = ctx.Request.Url.AbsolutePath;
            object reply = null;
            if (ctx.Request.HttpMethod == "POST" && path.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    var q = new Dictionary<string, JsonElement>(
                        JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(body), StringComparer.OrdinalIgnoreCase);
                    reply = Handle(st, path.Substring(root.Length).ToLowerInvariant(), q);
                }
                catch (JsonException) { reply = Fail("请求格式错误"); }
            }
            var res = ctx.Response;
            if (reply == null) res.StatusCode = 404;
            else
            {
                byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(reply, Options);
                res.ContentType = "application/json; charset=utf-8";
                res.ContentLength64 = bytes.Length;
                res.OutputStream.Write(bytes, 0, bytes.Length);
            }
            res.Close();
        }

        static object Ok(object data) => new { Status = true, Message = "", Data = data };

        static object Fail(string message) => new { Status = false, Message = message, Data = (object)null };

        /// <summary>
        /// 读取字段（数字按文本）
        /// </summary>
        static string S(Dictionary<string, JsonElement> q, string key) =>
            !q.TryGetValue(key, out var e) ? "" :
            e.ValueKind == JsonValueKind.String ? e.GetString() :
            e.ValueKind == JsonValueKind.Number ? e.GetRawText() : "";

        static int I(Dictionary<string, JsonElement> q, string key) => int.TryParse(S(q, key), out int n) ? n : 0;

        static string NewKey(int length) => Guid.NewGuid().ToString("N").Substring(0, length);

        static object Handle(State st, string name, Dictionary<string, JsonElement> q)
        {
            var data = st.Data;
            if (name == "login")
            {
                var u = data.users.Find(x => x.name == S(q, "UserName") && x.password == S(q, "Password"));
                if (u == null) return Fail("用户名或密码错误");
                string token = NewKey(32);
                st.Tokens[token] = u.name;
                return Ok(new { Token = token, Parks = data.parks.Where(p => u.parks.Contains(p.id)).ToDictionary(p => p.id, p => p.name) });
            }
            if (!Names.Contains(name)) return null;
            bool parkCall = name == "park" || name == "config";

            // Request classes send UserName; the anonymous requests send name.
            string user = S(q, "UserName");
            if (user == "") user = S(q, "name");
            if (!st.Tokens.TryGetValue(S(q, "Token"), out string owner) || owner != user) return Fail("登录已失效，请重新登录");

            if (parkCall)
            {
                int parkId = I(q, "ParkId");
                var park = data.users.Find(x => x.name == user).parks.Contains(parkId) ? data.parks.Find(p => p.id == parkId) : null;
                if (park == null) return Fail("场库不存在或无权访问");
                if (name == "park") return Ok(new { Ways = park.ways, Cards = park.cards });
                int way = I(q, "WayId"), card = I(q, "Card");
                if (!park.ways.ContainsKey(way)) return Fail("车道不存在");
                if (!park.cards.ContainsKey(card)) return Fail("控制卡不存在");
                string line = $"park={parkId} way={way}({park.ways[way]}) card={card}({park.cards[card]}) type={I(q, "Type")} ip={S(q, "Ip")} sn={S(q, "Sn")}";
                st.Bindings[I(q, "Type") + "/" + S(q, "Sn")] = line;
                Console.WriteLine("cloud: camera bound " + line);
                return Ok(null);
            }

            string type = S(q, "type"), sn = S(q, "sn");
            if (!Types.Contains(type)) return Fail("相机类型错误");
            if (sn == "") return Fail("相机序列号不能为空");
            string cam = type + "/" + sn;
            switch (name)
            {
                case "param":
                    if (!st.Cameras.TryGetValue(cam, out var c))
                        st.Cameras[cam] = c = data.platform.For((type + "_" + sn).ToLowerInvariant(), NewKey(12), NewKey(16));
                    return Ok(c);
                case "encode_camera":
                    if (!st.Keys.TryGetValue(cam, out string key)) st.Keys[cam] = key = NewKey(16);
                    return Ok(key);
                case "decode_camera":
                    return st.Keys.TryGetValue(cam, out key) ? Ok(key) : Fail("未找到相机密钥");
                default:
                    return st.Keys.Remove(cam) ? Ok(null) : Fail("未找到相机密钥");
            }
        }
    }
}
