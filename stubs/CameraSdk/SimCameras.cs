// Stand-in: the simulated cameras that the camera SDK stand-ins in this folder act on, in place of
// real cameras on the car park's LAN. They are read from cameras.txt beside this assembly; what the
// program writes to a camera is kept in memory for the run, so the next read returns it. Every action
// that reaches a camera is printed to standard output with the camera's address.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace CameraSdk
{
    /// <summary>
    /// 模拟相机
    /// </summary>
    public class SimCamera
    {
        /// <summary>
        /// ZS, QY, HX, XLT or SJ.
        /// </summary>
        public string Make { get; set; }

        public string Ip { get; set; }

        public string Mask { get; set; }

        public string Gateway { get; set; }

        public string Sn { get; set; }

        /// <summary>
        /// Whatever a stand-in writes to the camera, by name, for the next read to return.
        /// </summary>
        public ConcurrentDictionary<string, object> Settings { get; } = new ConcurrentDictionary<string, object>();

        public T Get<T>(string name, Func<T> initial)
        {
            return (T)Settings.GetOrAdd(name, _ => initial());
        }

        public void Print(string what)
        {
            Console.WriteLine("[{0} {1}] {2}", Make, Ip, what);
        }
    }

    /// <summary>
    /// 模拟相机列表
    /// </summary>
    public static class SimCameras
    {
        static readonly List<SimCamera> all = Load();

        static readonly ConcurrentDictionary<int, object> handles = new ConcurrentDictionary<int, object>();

        static int lastHandle = 0;

        static List<SimCamera> Load()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cameras.txt");
            return File.ReadAllLines(path)
                .Select(l => l.Trim())
                .Where(l => l.Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Select(f => new SimCamera { Make = f[0], Ip = f[1], Mask = f[2], Gateway = f[3], Sn = f[4] })
                .ToList();
        }

        /// <summary>
        /// The cameras of one make, as they are now.
        /// </summary>
        public static List<SimCamera> Of(string make)
        {
            lock (all)
            {
                return all.Where(c => c.Make == make).ToList();
            }
        }

        /// <summary>
        /// The camera of that make at that address, or null where there is none.
        /// </summary>
        public static SimCamera Find(string make, string ip)
        {
            lock (all)
            {
                return all.FirstOrDefault(c => c.Make == make && c.Ip == ip);
            }
        }

        /// <summary>
        /// Checks a new address as a camera does, then moves the camera to it. Returns null when it
        /// is taken, or the reason it is refused: not IPv4, the gateway in another subnet, or an
        /// address off the loopback range, which is all the simulated LAN has.
        /// </summary>
        public static string ChangeAddress(SimCamera cam, string ip, string mask, string gateway)
        {
            IPAddress a, m, g;
            if (!IPAddress.TryParse(ip ?? "", out a) || !IPAddress.TryParse(mask ?? "", out m) || !IPAddress.TryParse(gateway ?? "", out g)
                || a.GetAddressBytes().Length != 4 || m.GetAddressBytes().Length != 4 || g.GetAddressBytes().Length != 4)
            {
                return "not IPv4";
            }
            uint ai = ToUint(a), mi = ToUint(m), gi = ToUint(g);
            if ((ai & mi) != (gi & mi))
            {
                return "subnet";
            }
            if (a.GetAddressBytes()[0] != 127)
            {
                return "off loopback";
            }
            lock (all)
            {
                if (all.Any(c => c != cam && c.Ip == ip))
                {
                    return "address in use";
                }
                cam.Print(string.Format("network set to ip={0} mask={1} gateway={2}", ip, mask, gateway));
                cam.Ip = ip;
                cam.Mask = mask;
                cam.Gateway = gateway;
            }
            return null;
        }

        public static uint ToUint(IPAddress address)
        {
            byte[] b = address.GetAddressBytes();
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }

        /// <summary>
        /// A new positive handle for an open camera, connection or stream.
        /// </summary>
        public static int NewHandle(object target)
        {
            int h = Interlocked.Increment(ref lastHandle);
            handles[h] = target;
            return h;
        }

        public static T Handle<T>(int handle) where T : class
        {
            object o;
            return handles.TryGetValue(handle, out o) ? o as T : null;
        }

        public static void FreeHandle(int handle)
        {
            object o;
            handles.TryRemove(handle, out o);
        }
    }
}
