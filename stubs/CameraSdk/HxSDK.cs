// Stand-in: the 华夏 (HX) camera SDK binding that FrmMaster calls (search, open, preview, address,
// device ID, UART, serial send, alarm outputs, MQTT settings). Plain managed methods acting on the
// simulated HX cameras of cameras.txt (CameraSdk.SimCameras) instead of the vendor's DLL. Non-zero
// is success.
using System;
using System.Text;
using CameraSdk;

namespace ParkConfig.SDK.Camera.HX
{
    /// <summary>
    /// 华夏相机SDK
    /// </summary>
    public class HxSDK
    {
        public struct ICE_UART
        {
            public int uartEn;
            public int uartWorkMode;
            public int baudRate;
            public int dataBits;
            public int parity;
            public int stopBits;
            public int screen_mode;
        }

        public struct ICE_UART_PARAM
        {
            public ICE_UART[] uart_param;
        }

        public struct T_MqttCfgParam
        {
            public int iMqttEn;
            public string acDomain;
            public int iPort;
            public string acUserName;
            public string acPassword;
            public int iProtoType;
            public int iCamIdType;
            public string aucParkId;
            public int interval;
            public int iMaxSendCnt;
            public int iTimeOut;
            public int iAuthEn;
            public int iPostIoInStatEn;
            public int iPostFullEn;
            public int iPostCloseupEn;
            public int iPostUart1DataEn;
            public int[] ioInNum;
            public int iOssEn;
            public string aucOssDomain;
            public string acAccessKey;
            public string acAccessSecret;
        }

        static SimCamera Cam(IntPtr handle)
        {
            return SimCameras.Handle<SimCamera>(handle.ToInt32());
        }

        static ICE_UART_PARAM InitialUart()
        {
            ICE_UART port = new ICE_UART { uartEn = 1, baudRate = 3, dataBits = 8, stopBits = 1 };
            return new ICE_UART_PARAM { uart_param = new[] { port, port } };
        }

        public static void ICE_IPCSDK_Init()
        {
        }

        public static void ICE_IPCSDK_Fini()
        {
            SdkStore.FreeAll("HX");
        }

        /// <summary>
        /// 搜索设备：每行一台，字段以空格分隔，第二个字段为IP
        /// </summary>
        public static void ICE_IPCSDK_SearchDev(StringBuilder szDevs)
        {
            foreach (SimCamera c in SimCameras.Of("HX"))
            {
                szDevs.Append(c.Sn + " " + c.Ip + " " + c.Mask + " " + c.Gateway + "\r\n");
            }
        }

        public static IntPtr ICE_IPCSDK_OpenDevice(string pcIP)
        {
            SimCamera c = SimCameras.Find("HX", pcIP);
            if (c == null)
            {
                return IntPtr.Zero;
            }
            c.Print("opened");
            return new IntPtr(SdkStore.Open("HX", c));
        }

        public static void ICE_IPCSDK_Close(IntPtr hSDK)
        {
            SdkStore.Free(hSDK.ToInt32());
        }

        /// <summary>
        /// The main-stream flag and the window handle are ignored and no video is drawn, whereas
        /// the vendor SDK plays the camera's stream into that window; here the call only reports
        /// whether the handle names an open camera.
        /// </summary>
        public static uint ICE_IPCSDK_StartStream(IntPtr hSDK, uint u32MainStream, uint hWnd)
        {
            return Cam(hSDK) == null ? 0u : 1u;
        }

        public static void ICE_IPCSDK_StopStream(IntPtr hSDK)
        {
        }

        /// <summary>
        /// 读取地址：地址字首字节在低位
        /// </summary>
        public static uint ICE_IPCSDK_GetIPAddr(IntPtr hSDK, ref uint pu32IP, ref uint pu32Mask, ref uint pu32Gateway)
        {
            SimCamera c = Cam(hSDK);
            if (c == null)
            {
                return 0;
            }
            pu32IP = SdkStore.Swap(SdkStore.Word(c.Ip));
            pu32Mask = SdkStore.Swap(SdkStore.Word(c.Mask));
            pu32Gateway = SdkStore.Swap(SdkStore.Word(c.Gateway));
            return 1;
        }

        public static uint ICE_IPCSDK_SetIPAddr(IntPtr hSDK, uint u32IP, uint u32Mask, uint u32Gateway)
        {
            SimCamera c = Cam(hSDK);
            if (c == null)
            {
                return 0;
            }
            string refusal = SimCameras.ChangeAddress(c, SdkStore.Ip(SdkStore.Swap(u32IP)), SdkStore.Ip(SdkStore.Swap(u32Mask)),
                SdkStore.Ip(SdkStore.Swap(u32Gateway)));
            return refusal == null ? 1u : 0u;
        }

        public static uint ICE_IPCSDK_GetDevID(IntPtr hSDK, StringBuilder szDevID)
        {
            SimCamera c = Cam(hSDK);
            if (c == null)
            {
                return 0;
            }
            szDevID.Append(c.Sn);
            return 1;
        }

        public static uint ICE_IPCSDK_GetUARTCfg(IntPtr hSDK, ref ICE_UART_PARAM pstUARTCfg)
        {
            SimCamera c = Cam(hSDK);
            if (c == null)
            {
                return 0;
            }
            pstUARTCfg = SdkStore.Read(c, "uart", InitialUart);
            return 1;
        }

        public static uint ICE_IPCSDK_SetUARTCfg(IntPtr hSDK, ref ICE_UART_PARAM pstUARTCfg)
        {
            SimCamera c = Cam(hSDK);
            if (c == null || pstUARTCfg.uart_param == null || pstUARTCfg.uart_param.Length == 0
                || pstUARTCfg.uart_param[0].baudRate < 0 || pstUARTCfg.uart_param[0].baudRate >= SdkStore.Bauds.Length)
            {
                return 0;
            }
            SdkStore.Write(c, "uart", pstUARTCfg);
            return 1;
        }

        public static uint ICE_IPCSDK_TransSerialPort(IntPtr hSDK, byte[] pcData, uint u32Len)
        {
            SimCamera c = Cam(hSDK);
            if (c == null || pcData == null || u32Len > pcData.Length)
            {
                return 0;
            }
            int baud = SdkStore.Bauds[SdkStore.Read(c, "uart", InitialUart).uart_param[0].baudRate];
            // Nothing goes out on a serial line, whereas the vendor SDK passes the bytes to the
            // camera's serial port; here the stub only prints the first u32Len bytes in hex, with
            // the baud rate from the stored UART setting.
            c.Print(string.Format("serial send at {0} baud: {1}", baud, SdkStore.Hex(pcData, (int)u32Len)));
            return 1;
        }

        public static uint ICE_IPCSDK_ControlAlarmOut(IntPtr hSDK, uint u32Index)
        {
            SimCamera c = Cam(hSDK);
            if (c == null)
            {
                return 0;
            }
            // No output is switched, whereas the vendor SDK drives the camera's alarm output; here
            // the stub only prints the index.
            c.Print("alarm output " + u32Index + " triggered");
            return 1;
        }

        public static uint ICE_IPCSDK_GetMqttCfg(IntPtr hSDK, ref T_MqttCfgParam pstParam)
        {
            SimCamera c = Cam(hSDK);
            if (c == null)
            {
                return 0;
            }
            pstParam = SdkStore.Read(c, "mqtt", () => new T_MqttCfgParam { ioInNum = new int[4] });
            return 1;
        }

        public static uint ICE_IPCSDK_SetMqttCfg(IntPtr hSDK, ref T_MqttCfgParam pstParam)
        {
            SimCamera c = Cam(hSDK);
            if (c == null)
            {
                return 0;
            }
            SdkStore.Write(c, "mqtt", pstParam);
            return 1;
        }
    }
}
