// Stand-in: VzLPRSDK, the 视捷 (SJ) camera maker's SDK binding, written from its callers in
// FrmMaster.cs. Managed code acting on the simulated SJ cameras (SimCameras, make "SJ"): an open
// reaches the camera's HTTP face over TCP, and outputs, serial bytes and serial settings go to the
// camera and are printed with its address. Setup starts the cameras' network faces (SjCameraFaces).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using CameraSdk;

namespace ParkConfig.Client.Device.ShiJie
{
    /// <summary>
    /// 视捷相机SDK
    /// </summary>
    public static class VzLPRSDK
    {
        public delegate void VzLPRRecvSerialCallback(int nSerialHandle, IntPtr pRecvData, uint uRecvSize, IntPtr pUserData);

        public delegate void VzLPRCommonNotifyCallback(long handle, IntPtr pUserData, VZ_LPRC_COMMON_NOTIFY eNotify, IntPtr pStrDetail);

        public enum VZ_LPRC_CONN_STATUS
        {
            VZ_LPRC_CONN_STATUS_CONNECT = 1
        }

        public enum VZ_LPRC_COMMON_NOTIFY
        {
            VZ_LPRC_ONLINE = 1,
            VZ_LPRC_OFFLINE = 2
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct VZ_SERIAL_PARAMETER
        {
            public uint uBaudRate;
            public uint uParity;
            public uint uDataBits;
            public uint uStopBit;
        }

        /// <summary>
        /// 打开的相机连接
        /// </summary>
        class Conn
        {
            public SimCamera Cam;
            public string Ip;
            public int Handle;
        }

        /// <summary>
        /// 打开的串口
        /// </summary>
        class Serial
        {
            public Conn Conn;
            public int Port;
        }

        /// <summary>
        /// 预览流
        /// </summary>
        class Play
        {
            public Conn Conn;
        }

        static readonly List<Conn> open = new List<Conn>();
        static VzLPRCommonNotifyCallback notify;
        static IntPtr notifyUser;

        public static int VzLPRClient_SetServerIP(string ip)
        {
            IPAddress a;
            if (!IPAddress.TryParse(ip ?? "", out a) || a.AddressFamily != AddressFamily.InterNetwork)
            {
                return -1;
            }
            return 0;
        }

        public static int VzLPRClient_SetServerPort(int port)
        {
            if (port <= 0 || port > 65535)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// 初始化：启动模拟相机的网络服务
        /// </summary>
        public static int VzLPRClient_Setup()
        {
            return SjCameraFaces.Start() ? 0 : -1;
        }

        /// <summary>
        /// 释放：关闭所有打开的连接
        /// </summary>
        public static int VzLPRClient_Cleanup()
        {
            Conn[] all;
            lock (open)
            {
                all = open.ToArray();
            }
            foreach (Conn c in all)
            {
                VzLPRClient_Close(c.Handle);
            }
            return 0;
        }

        public static void VZLPRClient_SetCommonNotifyCallBack(VzLPRCommonNotifyCallback callback, IntPtr pUserData)
        {
            notify = callback;
            notifyUser = pUserData;
        }

        /// <summary>
        /// 连接相机：TCP连到相机地址的80端口
        /// </summary>
        public static int VzLPRClient_OpenEx(string ip, int port, string user, string password, int type)
        {
            // The user, password, port and type arguments are ignored, and reachability is tested
            // on the simulated HTTP port. Any credentials therefore open a camera that answers
            // there. The SDK, by contrast, logs in to the camera with the given account.
            SimCamera cam = SimCameras.Find("SJ", ip);
            if (cam == null || !Reach(ip))
            {
                return 0;
            }
            Conn c = new Conn { Cam = cam, Ip = ip };
            c.Handle = SimCameras.NewHandle(c);
            lock (open)
            {
                open.Add(c);
            }
            cam.Print("opened, handle " + c.Handle);
            notify?.Invoke(c.Handle, notifyUser, VZ_LPRC_COMMON_NOTIFY.VZ_LPRC_ONLINE, IntPtr.Zero);
            return c.Handle;
        }

        static bool Reach(string ip)
        {
            using (TcpClient tcp = new TcpClient())
            {
                try
                {
                    return tcp.ConnectAsync(ip, SimHttp.Port).Wait(500) && tcp.Connected;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The connection of the handle while its camera is still at the address it was opened at.
        /// </summary>
        static Conn Live(int handle)
        {
            Conn c = SimCameras.Handle<Conn>(handle);
            return c != null && c.Cam.Ip == c.Ip ? c : null;
        }

        public static int VzLPRClient_IsConnected(int handle, out byte status)
        {
            status = 0;
            if (SimCameras.Handle<Conn>(handle) == null)
            {
                return -1;
            }
            if (Live(handle) != null)
            {
                status = (byte)VZ_LPRC_CONN_STATUS.VZ_LPRC_CONN_STATUS_CONNECT;
            }
            return 0;
        }

        public static int VzLPRClient_Close(int handle)
        {
            Conn c = SimCameras.Handle<Conn>(handle);
            if (c == null)
            {
                return -1;
            }
            lock (open)
            {
                open.Remove(c);
            }
            SimCameras.FreeHandle(handle);
            c.Cam.Print("closed, handle " + handle);
            notify?.Invoke(handle, notifyUser, VZ_LPRC_COMMON_NOTIFY.VZ_LPRC_OFFLINE, IntPtr.Zero);
            return 0;
        }

        /// <summary>
        /// The window handle is ignored, so no video is drawn. The SDK, by contrast, shows the
        /// camera's live stream in that window.
        /// </summary>
        public static int VzLPRClient_StartRealPlay(int handle, IntPtr hWnd)
        {
            Conn c = Live(handle);
            if (c == null)
            {
                return -1;
            }
            c.Cam.Print("preview started");
            return SimCameras.NewHandle(new Play { Conn = c });
        }

        public static int VzLPRClient_StopRealPlay(int playHandle)
        {
            Play p = SimCameras.Handle<Play>(playHandle);
            if (p == null)
            {
                return -1;
            }
            SimCameras.FreeHandle(playHandle);
            p.Conn.Cam.Print("preview stopped");
            return 0;
        }

        /// <summary>
        /// The callback and user data are stored nowhere, so bytes arriving on the camera's serial
        /// port never reach the caller. The SDK, by contrast, hands received serial data to that
        /// callback.
        /// </summary>
        public static int VzLPRClient_SerialStart(int handle, int nSerialPort, VzLPRRecvSerialCallback callback, IntPtr pUserData)
        {
            Conn c = Live(handle);
            return c == null ? 0 : SimCameras.NewHandle(new Serial { Conn = c, Port = nSerialPort });
        }

        public static int VzLPRClient_SerialSend(int serialHandle, IntPtr pData, uint size)
        {
            Serial s = SimCameras.Handle<Serial>(serialHandle);
            if (s == null || Live(s.Conn.Handle) == null)
            {
                return -1;
            }
            byte[] data = new byte[size];
            Marshal.Copy(pData, data, 0, (int)size);
            s.Conn.Cam.Print(string.Format("serial {0} sent at {1} baud: {2}", s.Port, Param(s.Conn.Cam, s.Port).uBaudRate,
                SdkStore.Hex(data, data.Length)));
            return 0;
        }

        public static int VzLPRClient_SerialStop(int serialHandle)
        {
            if (SimCameras.Handle<Serial>(serialHandle) == null)
            {
                return -1;
            }
            SimCameras.FreeHandle(serialHandle);
            return 0;
        }

        static VZ_SERIAL_PARAMETER Param(SimCamera cam, int port)
        {
            return cam.Get("serial" + port, () => new VZ_SERIAL_PARAMETER { uBaudRate = 19200, uParity = 0, uDataBits = 8, uStopBit = 1 });
        }

        public static int VzLPRClient_GetSerialParameter(int handle, int nSerialPort, ref VZ_SERIAL_PARAMETER param)
        {
            Conn c = Live(handle);
            if (c == null)
            {
                return -2;
            }
            param = Param(c.Cam, nSerialPort);
            return 0;
        }

        public static int VzLPRClient_SetSerialParameter(int handle, int nSerialPort, ref VZ_SERIAL_PARAMETER param)
        {
            Conn c = Live(handle);
            if (c == null)
            {
                return -2;
            }
            c.Cam.Settings["serial" + nSerialPort] = param;
            c.Cam.Print(string.Format("serial {0} set to {1} baud, parity {2}, {3} data bits, {4} stop bits",
                nSerialPort, param.uBaudRate, param.uParity, param.uDataBits, param.uStopBit));
            return 0;
        }

        public static int VzLPRClient_SetIOOutputAuto(int handle, uint channel, int duration)
        {
            Conn c = Live(handle);
            if (c == null)
            {
                return -2;
            }
            c.Cam.Print(string.Format("IO output {0} pulsed ({1} ms)", channel, duration));
            return 0;
        }

        public static int VzLPRClient_SetIoLockStatus(int handle, int io, int status)
        {
            Conn c = Live(handle);
            if (c == null)
            {
                return -2;
            }
            c.Cam.Settings["ioLock" + io] = status;
            c.Cam.Print(string.Format("IO {0} lock set to {1}", io, status));
            return 0;
        }

        public static int VzLPRClient_SetIOOutput(int handle, uint channel, int value)
        {
            Conn c = Live(handle);
            if (c == null)
            {
                return -2;
            }
            c.Cam.Print(string.Format("IO output {0} set to {1}", channel, value));
            return 0;
        }
    }
}
