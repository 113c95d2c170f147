// Stand-in: the 芊熠 (QY) camera SDK binding that FrmMaster calls (search, connect, preview, network,
// RS-485, gate, platform and push-cloud settings). Plain managed methods acting on the simulated QY
// cameras of cameras.txt (CameraSdk.SimCameras) instead of the vendor's DLL.
using System;
using System.Text;
using CameraSdk;

namespace ParkConfig
{
    /// <summary>
    /// 芊熠相机SDK
    /// </summary>
    public class QySDK
    {
        public delegate int FNetFindDeviceCallback(ref T_RcvMsg ptFindDevice, IntPtr obj);

        /// <summary>
        /// Address words hold the first byte of the address lowest.
        /// </summary>
        public struct T_NetSetup
        {
            public uint uiIPAddress;
            public uint uiMaskAddress;
            public uint uiGatewayAddress;
        }

        public struct T_RcvMsg
        {
            public byte[] ancDevType;
            public byte[] ancSerialNum;
            public T_NetSetup tNetSetup;
        }

        public struct T_RS485Data
        {
            public int rs485Id;
            public int dataLen;
            public byte[] data;
        }

        public struct T_ControlGate
        {
            public byte ucState;
            public byte[] ucReserved;
        }

        public struct T_ParkRS485Setup
        {
            public byte ucBaudRate;
            public byte ucFunction;
            public byte ucDataBits;
            public byte ucStopBits;
            public byte ucCheckOut;
        }

        public struct T_DevPlatform
        {
            public byte ucEnable;
            public byte ucWorkMode;
            public byte ucCamidType;
            public byte ucHeartEnable;
            public uint uiHeartTime;
            public string host;
            public uint port;
            public string username;
            public string password;
            public string ext_username;
            public string client_id;
            public string device_name;
            public string product_key;
            public string park_id;
            public string pubtopic;
            public string subtopic;
            public int isEditWhite;
            public int isAloneUpImage;
        }

        public struct T_PushCloudParam
        {
            public int protype;
            public int pushtype;
            public int fullpush;
            public int platepush;
            public string bucketdomain;
            public string QiNiuYunBucket;
            public string accesskeyid;
            public string accesskeysecret;
        }

        /// <summary>
        /// A camera added by address; Cam is set while connected.
        /// </summary>
        class Conn
        {
            public string Ip;
            public SimCamera Cam;
        }

        static SimCamera Cam(int id)
        {
            Conn c = SimCameras.Handle<Conn>(id);
            return c == null ? null : c.Cam;
        }

        static byte[] Ascii(string s, int size)
        {
            byte[] b = new byte[size];
            Encoding.ASCII.GetBytes(s, 0, Math.Min(s.Length, size - 1), b, 0);
            return b;
        }

        static T_NetSetup NetOf(SimCamera c)
        {
            return new T_NetSetup
            {
                uiIPAddress = SdkStore.Swap(SdkStore.Word(c.Ip)),
                uiMaskAddress = SdkStore.Swap(SdkStore.Word(c.Mask)),
                uiGatewayAddress = SdkStore.Swap(SdkStore.Word(c.Gateway))
            };
        }

        static T_ParkRS485Setup InitialRS485()
        {
            return new T_ParkRS485Setup { ucBaudRate = 3, ucDataBits = 8, ucStopBits = 1 };
        }

        public static int Net_Init()
        {
            return 0;
        }

        public static int Net_UNinit()
        {
            SdkStore.FreeAll("QY");
            return 0;
        }

        /// <summary>
        /// 搜索设备：逐台回调后返回
        /// </summary>
        public static int Net_FindDevice(FNetFindDeviceCallback fNetFindDevice, IntPtr obj)
        {
            foreach (SimCamera c in SimCameras.Of("QY"))
            {
                T_RcvMsg msg = new T_RcvMsg { ancDevType = Ascii("QY-LPR", 32), ancSerialNum = Ascii(c.Sn, 32), tNetSetup = NetOf(c) };
                fNetFindDevice(ref msg, obj);
            }
            return 0;
        }

        public static int Net_AddCamera(string ip)
        {
            return SdkStore.Open("QY", new Conn { Ip = ip });
        }

        /// <summary>
        /// usPort and usTimeout are ignored and no network connection is made, whereas the vendor
        /// SDK connects on that port within that timeout; here the camera is found by its address
        /// alone.
        /// </summary>
        public static int Net_ConnCamera(int tHandle, int usPort, int usTimeout)
        {
            Conn c = SimCameras.Handle<Conn>(tHandle);
            if (c == null || (c.Cam = SimCameras.Find("QY", c.Ip)) == null)
            {
                return -1;
            }
            c.Cam.Print("connected");
            return 0;
        }

        /// <summary>
        /// The stream type and the window handle are ignored and no video is drawn, whereas the
        /// vendor SDK plays the camera's stream into that window; here the call only reports
        /// whether the handle is connected.
        /// </summary>
        public static int Net_StartVideo(int tHandle, int niStreamType, IntPtr hWnd)
        {
            return Cam(tHandle) == null ? -1 : 0;
        }

        public static int Net_StopVideo(int tHandle)
        {
            return 0;
        }

        public static int Net_DisConnCamera(int tHandle)
        {
            Conn c = SimCameras.Handle<Conn>(tHandle);
            if (c != null)
            {
                c.Cam = null;
            }
            return 0;
        }

        public static int Net_DelCamera(int tHandle)
        {
            SdkStore.Free(tHandle);
            return 0;
        }

        public static int Net_QueryNETSetup(int tHandle, ref T_NetSetup ptNetSetup)
        {
            SimCamera c = Cam(tHandle);
            if (c == null)
            {
                return -1;
            }
            ptNetSetup = NetOf(c);
            return 0;
        }

        /// <summary>
        /// 修改网络参数：地址字首字节在高位
        /// </summary>
        public static int Net_NETSetup(int tHandle, ref T_NetSetup ptNetSetup)
        {
            SimCamera c = Cam(tHandle);
            if (c == null)
            {
                return -1;
            }
            string refusal = SimCameras.ChangeAddress(c, SdkStore.Ip(ptNetSetup.uiIPAddress), SdkStore.Ip(ptNetSetup.uiMaskAddress),
                SdkStore.Ip(ptNetSetup.uiGatewayAddress));
            return refusal == null ? 0 : -1;
        }

        public static int Net_QueryParkRS485Setup(int tHandle, ref T_ParkRS485Setup ptParkRS485Setup)
        {
            SimCamera c = Cam(tHandle);
            if (c == null)
            {
                return -1;
            }
            ptParkRS485Setup = SdkStore.Read(c, "rs485", InitialRS485);
            return 0;
        }

        public static int Net_ParkRS485Setup(int tHandle, ref T_ParkRS485Setup ptParkRS485Setup)
        {
            SimCamera c = Cam(tHandle);
            if (c == null || ptParkRS485Setup.ucBaudRate >= SdkStore.Bauds.Length)
            {
                return -1;
            }
            SdkStore.Write(c, "rs485", ptParkRS485Setup);
            return 0;
        }

        public static int Net_SendRS485Data(int tHandle, ref T_RS485Data ptRS485Data)
        {
            SimCamera c = Cam(tHandle);
            if (c == null || ptRS485Data.data == null || ptRS485Data.dataLen < 0 || ptRS485Data.dataLen > ptRS485Data.data.Length)
            {
                return -1;
            }
            int baud = SdkStore.Bauds[SdkStore.Read(c, "rs485", InitialRS485).ucBaudRate];
            // Nothing is sent on an RS-485 line, whereas the vendor SDK passes the data to the
            // camera's RS-485 port; here the stub only prints the first dataLen bytes in hex, with
            // the baud rate from the stored setting.
            c.Print(string.Format("RS-485 {0} send at {1} baud: {2}", ptRS485Data.rs485Id, baud, SdkStore.Hex(ptRS485Data.data, ptRS485Data.dataLen)));
            return 0;
        }

        /// <summary>
        /// 道闸控制：1 开闸，2 关闸
        /// </summary>
        public static int Net_GateSetup(int tHandle, ref T_ControlGate ptControlGate)
        {
            SimCamera c = Cam(tHandle);
            if (c == null || ptControlGate.ucState < 1 || ptControlGate.ucState > 2)
            {
                return -1;
            }
            // No barrier moves, whereas the vendor SDK has the camera drive its gate output; here
            // the stub only stores and prints the state.
            c.Settings["gate"] = ptControlGate.ucState;
            c.Print("gate " + (ptControlGate.ucState == 1 ? "open" : "close"));
            return 0;
        }

        public static int Net_QueryDevPlatform(int tHandle, ref T_DevPlatform ptDevPlatform)
        {
            SimCamera c = Cam(tHandle);
            if (c == null)
            {
                return -1;
            }
            ptDevPlatform = SdkStore.Read(c, "platform", () => new T_DevPlatform { uiHeartTime = 30, port = 1883 });
            return 0;
        }

        public static int Net_DevPlatform(int tHandle, ref T_DevPlatform ptDevPlatform)
        {
            SimCamera c = Cam(tHandle);
            if (c == null)
            {
                return -1;
            }
            SdkStore.Write(c, "platform", ptDevPlatform);
            return 0;
        }

        public static int Net_QueryPushCloudParam(int tHandle, ref T_PushCloudParam ptPushCloudParam)
        {
            SimCamera c = Cam(tHandle);
            if (c == null)
            {
                return -1;
            }
            ptPushCloudParam = SdkStore.Read(c, "push cloud", () => new T_PushCloudParam());
            return 0;
        }

        public static int Net_PushCloudParam(int tHandle, ref T_PushCloudParam ptPushCloudParam)
        {
            SimCamera c = Cam(tHandle);
            if (c == null)
            {
                return -1;
            }
            SdkStore.Write(c, "push cloud", ptPushCloudParam);
            return 0;
        }
    }
}
