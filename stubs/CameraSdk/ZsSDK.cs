// Stand-in: the 臻识 (ZS) camera SDK binding that FrmMaster calls (search, open, preview, serial
// port, IO outputs, output and MQTT config, network change, encryption). Plain managed methods acting
// on the simulated ZS cameras of cameras.txt (CameraSdk.SimCameras) instead of the vendor's DLL.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using CameraSdk;

namespace ParkConfig
{
    /// <summary>
    /// 臻识相机SDK
    /// </summary>
    public class ZsSDK
    {
        public delegate void VZLPRC_FIND_DEVICE_CALLBACK_EX(string pStrDevName, string pStrIPAddr, ushort usPort1, ushort usPort2,
            uint SL, uint SH, string netmask, string gateway, IntPtr pUserData);

        public delegate int VZDEV_SERIAL_RECV_DATA_CALLBACK(int nSerialHandle, IntPtr pRecvData, int uRecvSize, IntPtr pUserData);

        public struct VZ_DEV_SERIAL_NUM
        {
            public uint uHi;
            public uint uLo;
        }

        public struct VZ_SERIAL_PARAMETER
        {
            public uint uBaudRate;
            public uint uParity;
            public uint uDataBits;
            public uint uStopBit;
        }

        public enum VZ_InputType
        {
            nWhiteList,
            nNotWhiteList,
            nNoLicence,
            nBlackList
        }

        public struct VZ_OutputConfig
        {
            public VZ_InputType eInputType;
            public int switchout1;
            public int rs485out1;
        }

        public struct VZ_OutputConfigInfo
        {
            public VZ_OutputConfig[] oConfigInfo;
        }

        public struct VZ_LPRC_ENCRYPT
        {
            public string sName;
        }

        public struct VZ_LPRC_ACTIVE_ENCRYPT
        {
            public uint uActiveID;
            public uint uSize;
            public VZ_LPRC_ENCRYPT[] oEncrpty;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MQTT_CONFIG_PARAM
        {
            public int enable;
            public int mqtt_type;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string server_addr;
            public int server_port;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string server_username;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string server_pwd;
            public int heart_interval;
            public int timeout;
            public int check_off_line;
            public int bigpic_enable;
            public int oss_id;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string oss_addr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string oss_bucket;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string oss_username;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string oss_pwd;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct TOPIC_LIST_ITEM
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string short_name;
            public int enable;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string pub;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string sub;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MQTT_TOPIC_LIST
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] public TOPIC_LIST_ITEM[] items;
        }

        [DllImport(@"SDK\Camera\Zs\dll\libaes.dll")]
        static extern int DecryptAesB64UserInfo(string cipher_text, byte[] plain_str, int plain_len);

        const string Factory = "123456789";
        static readonly string[] Encrypts = { "none", "aes" };
        static readonly string[] TopicNames = { "ivs_result", "quick_ivs_result", "ivs_result_offline", "offline_record",
            "check_offline_record", "gpio_in", "serial_data", "heartbeat" };
        static int findSession;

        static SimCamera Cam(int handle)
        {
            return SimCameras.Handle<SimCamera>(handle);
        }

        static uint[] Words(SimCamera c)
        {
            return c.Sn.Split('-').Select(s => Convert.ToUInt32(s, 16)).ToArray();
        }

        public static int VzLPRClient_SetServerPort(ushort port)
        {
            return 0;
        }

        public static int VzLPRClient_Setup()
        {
            return 0;
        }

        public static int VzLPRClient_Cleanup()
        {
            VZLPRClient_StopFindDevice();
            SdkStore.FreeAll("ZS");
            return 0;
        }

        /// <summary>
        /// 搜索设备：在另一线程中逐台回调
        /// </summary>
        public static int VZLPRClient_StartFindDeviceEx(VZLPRC_FIND_DEVICE_CALLBACK_EX func, IntPtr pUserData)
        {
            int session = Interlocked.Increment(ref findSession);
            new Thread(() =>
            {
                foreach (SimCamera c in SimCameras.Of("ZS"))
                {
                    Thread.Sleep(100);
                    if (session != findSession)
                    {
                        return;
                    }
                    uint[] w = Words(c);
                    func("ZS-" + c.Sn, c.Ip, 80, 554, w[1], w[0], c.Mask, c.Gateway, pUserData);
                }
            }) { IsBackground = true }.Start();
            return 0;
        }

        public static void VZLPRClient_StopFindDevice()
        {
            Interlocked.Increment(ref findSession);
        }

        public static int VzLPRClient_Open(string pStrIP, ushort wPort, string pStrUserName, string pStrPassword)
        {
            SimCamera c = SimCameras.Find("ZS", pStrIP);
            // Only the fixed pair admin/admin is accepted, and the port is ignored. The SDK, by
            // contrast, logs in against the account configured on the camera itself.
            if (c == null || pStrUserName != "admin" || pStrPassword != "admin")
            {
                return 0;
            }
            c.Print("opened");
            return SdkStore.Open("ZS", c);
        }

        public static int VzLPRClient_Close(int handle)
        {
            SdkStore.Free(handle);
            return 0;
        }

        public static int VzLPRClient_StartRealPlay(int handle, IntPtr hWnd)
        {
            // The window handle is ignored, so no video is drawn. The SDK, by contrast, renders
            // the camera's live stream into that window.
            SimCamera c = Cam(handle);
            return c == null ? -1 : SdkStore.Open("ZS", c);
        }

        public static int VzLPRClient_StopRealPlay(int hRealHandle)
        {
            SdkStore.Free(hRealHandle);
            return 0;
        }

        public static int VzLPRClient_SerialStart(int handle, int nSerialPort, VZDEV_SERIAL_RECV_DATA_CALLBACK func, IntPtr pUserData)
        {
            SimCamera c = Cam(handle);
            // The receive callback and user data are kept nowhere, so data arriving on the
            // camera's serial port never reaches the caller. The SDK, by contrast, delivers it
            // through that callback.
            return c == null ? 0 : SdkStore.Open("ZS", Tuple.Create(c, nSerialPort));
        }

        public static int VzLPRClient_SerialSend(int nSerialHandle, IntPtr pData, int uSizeData)
        {
            var s = SimCameras.Handle<Tuple<SimCamera, int>>(nSerialHandle);
            if (s == null || uSizeData < 0)
            {
                return -1;
            }
            byte[] data = new byte[uSizeData];
            Marshal.Copy(pData, data, 0, uSizeData);
            uint baud = SdkStore.Read(s.Item1, "serial" + s.Item2, InitialSerial).uBaudRate;
            s.Item1.Print(string.Format("serial {0} send at {1} baud: {2}", s.Item2, baud, SdkStore.Hex(data, uSizeData)));
            return 0;
        }

        public static int VzLPRClient_SerialStop(int nSerialHandle)
        {
            SdkStore.Free(nSerialHandle);
            return 0;
        }

        public static int VzLPRClient_GetSerialNumber(int handle, ref VZ_DEV_SERIAL_NUM pSerial)
        {
            SimCamera c = Cam(handle);
            if (c == null)
            {
                return -1;
            }
            uint[] w = Words(c);
            pSerial.uHi = w[0];
            pSerial.uLo = w[1];
            return 0;
        }

        /// <summary>
        /// 修改网络参数：按序列号找到相机
        /// </summary>
        public static int VzLPRClient_UpdateNetworkParam(uint SH, uint SL, string strNewIP, string strGateway, string strNetmask)
        {
            SimCamera c = SimCameras.Of("ZS").FirstOrDefault(o => Words(o)[0] == SH && Words(o)[1] == SL);
            if (c == null)
            {
                return -1;
            }
            string refusal = SimCameras.ChangeAddress(c, strNewIP, strNetmask, strGateway);
            return refusal == null ? 0 : refusal == "subnet" ? 2 : -1;
        }

        public static int VzLPRClient_SetIOOutputAuto(int handle, int uChnId, int nDuration)
        {
            SimCamera c = Cam(handle);
            if (c == null)
            {
                return -1;
            }
            c.Print(string.Format("IO output {0} on for {1} ms", uChnId, nDuration));
            return 0;
        }

        static VZ_SERIAL_PARAMETER InitialSerial()
        {
            return new VZ_SERIAL_PARAMETER { uBaudRate = 9600, uDataBits = 8, uStopBit = 1 };
        }

        public static int VzLPRClient_GetSerialParameter(int handle, int nSerialPort, ref VZ_SERIAL_PARAMETER pParameter)
        {
            SimCamera c = Cam(handle);
            if (c == null)
            {
                return -1;
            }
            pParameter = SdkStore.Read(c, "serial" + nSerialPort, InitialSerial);
            return 0;
        }

        public static int VzLPRClient_SetSerialParameter(int handle, int nSerialPort, ref VZ_SERIAL_PARAMETER pParameter)
        {
            SimCamera c = Cam(handle);
            if (c == null)
            {
                return -1;
            }
            SdkStore.Write(c, "serial" + nSerialPort, pParameter);
            return 0;
        }

        public static int VzLPRClient_GetOutputConfig(int handle, ref VZ_OutputConfigInfo pOutputConfigInfo)
        {
            SimCamera c = Cam(handle);
            if (c == null)
            {
                return -1;
            }
            pOutputConfigInfo = SdkStore.Read(c, "output config", () => new VZ_OutputConfigInfo
            {
                oConfigInfo = Enum.GetValues(typeof(VZ_InputType)).Cast<VZ_InputType>()
                    .Select(t => new VZ_OutputConfig { eInputType = t, switchout1 = t == VZ_InputType.nBlackList ? 0 : 1 }).ToArray()
            });
            return 0;
        }

        public static int VzLPRClient_SetOutputConfig(int handle, ref VZ_OutputConfigInfo pOutputConfigInfo)
        {
            SimCamera c = Cam(handle);
            if (c == null || pOutputConfigInfo.oConfigInfo == null)
            {
                return -1;
            }
            SdkStore.Write(c, "output config", pOutputConfigInfo);
            return 0;
        }

        static Type ConfigType(int command)
        {
            return command == 0x4C0 ? typeof(MQTT_CONFIG_PARAM) : command == 0x4BE ? typeof(MQTT_TOPIC_LIST) : null;
        }

        static MQTT_TOPIC_LIST Topics(SimCamera c)
        {
            string root = "/zs/" + c.Sn + "/message/";
            return new MQTT_TOPIC_LIST
            {
                items = TopicNames.Select(n => new TOPIC_LIST_ITEM { short_name = n, enable = 1, pub = root + n + "/up", sub = root + n + "/down" }).ToArray()
            };
        }

        /// <summary>
        /// 读取配置：0x4C0 MQTT参数，0x4BE MQTT主题
        /// </summary>
        public static int VzLPRClient_GetCameraConfig(int handle, int command, int channel, IntPtr pData, int size)
        {
            SimCamera c = Cam(handle);
            Type t = ConfigType(command);
            if (c == null || t == null || pData == IntPtr.Zero || size < Marshal.SizeOf(t))
            {
                return -1;
            }
            object initial = t == typeof(MQTT_TOPIC_LIST) ? (object)Topics(c) : new MQTT_CONFIG_PARAM();
            Marshal.StructureToPtr(c.Get(t.Name, () => initial), pData, false);
            return 0;
        }

        /// <summary>
        /// 写入配置：0x4C1 MQTT参数，0x4BF MQTT主题
        /// </summary>
        public static int VzLPRClient_SetCameraConfig(int handle, int command, int channel, IntPtr pData, int size)
        {
            SimCamera c = Cam(handle);
            Type t = ConfigType(command - 1);
            if (c == null || t == null || pData == IntPtr.Zero || size < Marshal.SizeOf(t))
            {
                return -1;
            }
            SdkStore.Write(c, t.Name, Marshal.PtrToStructure(pData, t));
            return 0;
        }

        public static int VzLPRClient_GetEMS(int handle, ref VZ_LPRC_ACTIVE_ENCRYPT pActiveEncrypt)
        {
            SimCamera c = Cam(handle);
            if (c == null)
            {
                return -1;
            }
            pActiveEncrypt.uActiveID = c.Get("encrypt", () => 0u);
            pActiveEncrypt.uSize = (uint)Encrypts.Length;
            pActiveEncrypt.oEncrpty = Encrypts.Select(n => new VZ_LPRC_ENCRYPT { sName = n }).ToArray();
            return 0;
        }

        /// <summary>
        /// The camera's password: the factory one until a key is set; then the Base64 of the
        /// plain bytes of that key, which was given encrypted by libaes.
        /// </summary>
        static bool KeyOk(SimCamera c, IntPtr pKey)
        {
            string key = c.Get("key", () => Factory);
            byte[] plain = new byte[512];
            if (key != Factory && DecryptAesB64UserInfo(key, plain, plain.Length) == 0)
            {
                key = Convert.ToBase64String(plain, 0, Array.IndexOf(plain, (byte)0));
            }
            return pKey != IntPtr.Zero && Marshal.PtrToStringAnsi(pKey) == key;
        }

        public static int VzLPRClient_SetEncrypt(int handle, IntPtr pCurrentKey, uint eEncryptType)
        {
            SimCamera c = Cam(handle);
            if (c == null || eEncryptType >= Encrypts.Length || !KeyOk(c, pCurrentKey))
            {
                return -1;
            }
            c.Settings["encrypt"] = eEncryptType;
            c.Print("encryption set to " + Encrypts[eEncryptType]);
            return 0;
        }

        public static int VzLPRClient_ChangeEncryptKey(int handle, IntPtr pCurrentKey, IntPtr pNewKey)
        {
            SimCamera c = Cam(handle);
            if (c == null || pNewKey == IntPtr.Zero || !KeyOk(c, pCurrentKey))
            {
                return -1;
            }
            string key = Marshal.PtrToStringAnsi(pNewKey);
            c.Settings["key"] = key;
            c.Print("encryption key set to " + key);
            return 0;
        }
    }

    /// <summary>
    /// 模拟相机的设置存取与打印
    /// </summary>
    internal static class SdkStore
    {
        static readonly ConcurrentDictionary<int, string> opened = new ConcurrentDictionary<int, string>();

        /// <summary>
        /// RS-485 baud rates by the code QY and HX cameras use: 3 = 9600, 4 = 19200.
        /// </summary>
        public static readonly int[] Bauds = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };

        public static int Open(string make, object target)
        {
            int h = SimCameras.NewHandle(target);
            opened[h] = make;
            return h;
        }

        public static void Free(int handle)
        {
            string make;
            SimCameras.FreeHandle(handle);
            opened.TryRemove(handle, out make);
        }

        public static void FreeAll(string make)
        {
            foreach (var p in opened.Where(o => o.Value == make))
            {
                Free(p.Key);
            }
        }

        /// <summary>
        /// A copy of the stored value, so the caller's edits reach the camera only by a write.
        /// </summary>
        public static T Read<T>(SimCamera cam, string name, Func<T> initial)
        {
            return Copy(cam.Get(name, initial));
        }

        public static void Write<T>(SimCamera cam, string name, T value)
        {
            cam.Settings[name] = Copy(value);
            cam.Print(name + " set: " + Text(value));
        }

        static T Copy<T>(T value)
        {
            object o = value;
            foreach (var f in o.GetType().GetFields().Where(f => f.FieldType.IsArray && f.GetValue(o) != null))
            {
                f.SetValue(o, ((Array)f.GetValue(o)).Clone());
            }
            return (T)o;
        }

        public static string Text(object o)
        {
            if (o == null || o is string || o.GetType().IsPrimitive || o.GetType().IsEnum)
            {
                return o == null ? "" : o.ToString();
            }
            if (o is Array)
            {
                return "[" + string.Join(", ", ((Array)o).Cast<object>().Select(Text)) + "]";
            }
            return "{" + string.Join(" ", o.GetType().GetFields().Select(f => f.Name + "=" + Text(f.GetValue(o)))) + "}";
        }

        public static string Hex(byte[] data, int length)
        {
            return string.Join(" ", data.Take(length).Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// The address as a word with its first byte highest, and back.
        /// </summary>
        public static uint Word(string ip)
        {
            return SimCameras.ToUint(IPAddress.Parse(ip));
        }

        public static string Ip(uint word)
        {
            return new IPAddress(new[] { (byte)(word >> 24), (byte)(word >> 16), (byte)(word >> 8), (byte)word }).ToString();
        }

        public static uint Swap(uint w)
        {
            return w >> 24 | (w >> 8 & 0xFF00) | (w << 8 & 0xFF0000) | w << 24;
        }
    }
}
