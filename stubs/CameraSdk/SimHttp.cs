// Stand-in: the HTTP face (port 80 of its address) of a simulated camera, for the makes whose
// cameras the program reaches over HTTP. A plain HTTP/1.1 server on a TcpListener, one request per
// connection; it follows the camera when its address changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CameraSdk
{
    /// <summary>
    /// 模拟相机HTTP请求
    /// </summary>
    public class SimHttpRequest
    {
        public string Method { get; set; }

        public string Path { get; set; }

        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public byte[] Body { get; set; }

        public string BodyText { get { return Encoding.UTF8.GetString(Body); } }
    }

    /// <summary>
    /// 模拟相机HTTP服务
    /// </summary>
    public static class SimHttp
    {
        public const int Port = 80;

        static readonly Dictionary<SimCamera, TcpListener> listeners = new Dictionary<SimCamera, TcpListener>();

        /// <summary>
        /// Serves every camera of the make on port 80 of its address, once; the handler returns
        /// the status code and the reply body. Call it again after a change of address to move
        /// the listener with the camera.
        /// </summary>
        public static void Serve(string make, Func<SimCamera, SimHttpRequest, Tuple<int, string>> handler)
        {
            lock (listeners)
            {
                foreach (SimCamera cam in SimCameras.Of(make))
                {
                    TcpListener old;
                    if (listeners.TryGetValue(cam, out old))
                    {
                        if (((IPEndPoint)old.LocalEndpoint).Address.ToString() == cam.Ip)
                        {
                            continue;
                        }
                        old.Stop();
                    }
                    TcpListener listener = new TcpListener(IPAddress.Parse(cam.Ip), Port);
                    listener.Start();
                    listeners[cam] = listener;
                    SimCamera camera = cam;
                    new Thread(() => Accept(listener, camera, handler)) { IsBackground = true }.Start();
                }
            }
        }

        static void Accept(TcpListener listener, SimCamera cam, Func<SimCamera, SimHttpRequest, Tuple<int, string>> handler)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(client, cam, handler));
            }
        }

        static void Handle(TcpClient client, SimCamera cam, Func<SimCamera, SimHttpRequest, Tuple<int, string>> handler)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    SimHttpRequest request = new SimHttpRequest();
                    string[] first = ReadLine(stream).Split(' ');
                    if (first.Length < 2)
                    {
                        return;
                    }
                    request.Method = first[0];
                    request.Path = first[1];
                    string line;
                    while ((line = ReadLine(stream)).Length > 0)
                    {
                        int colon = line.IndexOf(':');
                        if (colon > 0)
                        {
                            request.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                        }
                    }
                    string lengthText;
                    // Only a Content-Length body is read, so a chunked request body is left
                    // unread, whereas HTTP/1.1 requires servers to accept chunked transfer coding;
                    // a request with neither header gets an empty body.
                    int length = request.Headers.TryGetValue("Content-Length", out lengthText) ? int.Parse(lengthText) : 0;
                    request.Body = new byte[length];
                    for (int read = 0; read < length;)
                    {
                        int n = stream.Read(request.Body, read, length - read);
                        if (n <= 0)
                        {
                            break;
                        }
                        read += n;
                    }
                    Tuple<int, string> reply;
                    try
                    {
                        reply = handler(cam, request);
                    }
                    catch (Exception ex)
                    {
                        reply = Tuple.Create(500, ex.Message);
                    }
                    byte[] body = Encoding.UTF8.GetBytes(reply.Item2 ?? "");
                    // Every status other than 200 gets the reason phrase Error, and every reply is
                    // labelled JSON whatever the handler returns; the connection is closed after
                    // one reply, so HTTP/1.1 persistent connections are not offered.
                    string head = string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
                        reply.Item1, reply.Item1 == 200 ? "OK" : "Error", body.Length);
                    byte[] headBytes = Encoding.ASCII.GetBytes(head);
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(body, 0, body.Length);
                }
                catch (IOException)
                {
                }
            }
        }

        static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                {
                    sb.Append((char)b);
                }
            }
            return sb.ToString();
        }
    }
}
