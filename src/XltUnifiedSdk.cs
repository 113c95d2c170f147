using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ParkConfig.SDK.Camera.XLT
{
    /// <summary>
    /// 信路通相机SDK
    /// </summary>
    public class XltUnifiedSdk : IDisposable
    {
        /// <summary>
        /// The port shown for an Xlt camera, the same one DiscoverTcpCamera fills in.
        /// </summary>
        const int SdkPort = 9910;

        const int BufferSize = 8192;

        /// <summary>
        /// RS-485 is serial port 0 of the camera.
        /// </summary>
        const int SerialPort = 0;

        private IntPtr handle = IntPtr.Zero;

        private string handleIp = string.Empty;

        /// <summary>
        /// 最近一次预览地址
        /// </summary>
        public string LastPreviewUrl { get; private set; } = string.Empty;

        /// <summary>
        /// 搜索设备
        /// </summary>
        public static List<CameraModel> SearchDevicesBySdk()
        {
            List<CameraModel> list = new List<CameraModel>();
            StringBuilder info = new StringBuilder(BufferSize);
            if (HvApi.HVAPI_SearchDevice(info, BufferSize) != 0)
            {
                return list;
            }
            foreach (string line in info.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                list.Add(new CameraModel
                {
                    Type = "信路通",
                    Ip = InfoValue(line, "IP"),
                    Port = SdkPort,
                    Gate = InfoValue(line, "Gateway"),
                    NetMask = InfoValue(line, "Mask"),
                    SerialNo = InfoValue(line, "SN")
                });
            }
            return list;
        }

        /// <summary>
        /// 读取设备基本信息
        /// </summary>
        public string GetDevBasicInfoByTcp(string ip)
        {
            // Key=[value] text (IP, Mask, Gateway, SN); empty when nothing answers at ip.
            StringBuilder info = new StringBuilder(BufferSize);
            return HvApi.HVAPI_GetDevBasicInfo(ip, info, BufferSize) == 0 ? info.ToString() : string.Empty;
        }

        /// <summary>
        /// 连接设备
        /// </summary>
        public bool EnsureHandle(string ip, out string error)
        {
            // The handle is kept for the same ip; another ip closes it and connects again.
            error = string.Empty;
            if (handle != IntPtr.Zero && handleIp == ip)
            {
                return true;
            }
            Close();
            int ret = HvApi.HVAPI_Open(ip, out handle);
            if (ret != 0 || handle == IntPtr.Zero)
            {
                handle = IntPtr.Zero;
                error = string.Format("HVAPI_Open失败，ip={0}，ret={1}", ip, ret);
                return false;
            }
            handleIp = ip;
            return true;
        }

        /// <summary>
        /// 开始预览
        /// </summary>
        public bool StartPreview(string ip, IntPtr hwnd, out string error)
        {
            if (!EnsureHandle(ip, out error))
            {
                return false;
            }
            StringBuilder url = new StringBuilder(BufferSize);
            int ret = HvApi.HVAPI_StartPreview(handle, hwnd, url, BufferSize);
            if (ret != 0)
            {
                error = "HVAPI_StartPreview失败，ret=" + ret;
                return false;
            }
            LastPreviewUrl = url.ToString();
            return true;
        }

        /// <summary>
        /// 修改网络参数
        /// </summary>
        public bool SetNetwork(string ip, string mask, string gateway, out int ret)
        {
            ret = handle == IntPtr.Zero ? -1 : HvApi.HVAPI_SetIPInfo(handle, ip, mask, gateway);
            if (ret != 0)
            {
                return false;
            }
            // The camera now answers on the new address, so the old connection is dropped.
            Close();
            return true;
        }

        /// <summary>
        /// 485发送数据
        /// </summary>
        public bool Send485(byte[] data, int length, out int result)
        {
            result = handle == IntPtr.Zero ? -1 : HvApi.HVAPI_SendSerial(handle, SerialPort, data, length);
            return result == 0;
        }

        /// <summary>
        /// 设置并打开串口
        /// </summary>
        public bool ConfigAndOpenSerial(int baud, out int applyRet, out int verifyRet)
        {
            // verifyRet is -2 when the read-back rate differs, or the HVAPI_OpenSerial code when
            // only the open fails.
            applyRet = verifyRet = -1;
            if (handle == IntPtr.Zero)
            {
                return false;
            }
            applyRet = HvApi.HVAPI_SetSerialParam(handle, SerialPort, baud, 8, 1, 0);
            if (applyRet != 0)
            {
                return false;
            }
            int readBaud, dataBits, stopBits, parity;
            verifyRet = HvApi.HVAPI_GetSerialParam(handle, SerialPort, out readBaud, out dataBits, out stopBits, out parity);
            if (verifyRet == 0 && readBaud != baud)
            {
                verifyRet = -2;
            }
            if (verifyRet != 0)
            {
                return false;
            }
            verifyRet = HvApi.HVAPI_OpenSerial(handle, SerialPort);
            return verifyRet == 0;
        }

        /// <summary>
        /// 开闸
        /// </summary>
        public bool OpenGate()
        {
            string response, error;
            return ExecJson("{\"CmdName\":\"OpenGate\",\"Data\":{}}", out response, out error);
        }

        /// <summary>
        /// 关闸
        /// </summary>
        public bool CloseGate()
        {
            string response, error;
            return ExecJson("{\"CmdName\":\"CloseGate\",\"Data\":{}}", out response, out error);
        }

        /// <summary>
        /// 执行JSON命令
        /// </summary>
        public bool ExecJson(string json, out string response, out string error)
        {
            // Success is a reply whose RetCode, ret_code or ret is 0.
            response = string.Empty;
            error = string.Empty;
            if (handle == IntPtr.Zero)
            {
                error = "设备未连接";
                return false;
            }
            StringBuilder reply = new StringBuilder(BufferSize);
            int ret = HvApi.HVAPI_ExecJsonCmd(handle, json, reply, BufferSize);
            response = reply.ToString();
            if (ret != 0)
            {
                error = "HVAPI_ExecJsonCmd失败，ret=" + ret;
                return false;
            }
            if (!Regex.IsMatch(response, "\"(RetCode|ret_code|ret)\"\\s*:\\s*0\\b"))
            {
                error = "设备返回失败：" + response;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 断开设备
        /// </summary>
        private void Close()
        {
            if (handle != IntPtr.Zero)
            {
                HvApi.HVAPI_Close(handle);
            }
            handle = IntPtr.Zero;
            handleIp = string.Empty;
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Value of Key=[value] in the SDK's info text, empty when absent.
        /// </summary>
        internal static string InfoValue(string info, string key)
        {
            Match m = Regex.Match(info ?? string.Empty, "\\b" + key + "=\\[(.*?)\\]");
            return m.Success ? m.Groups[1].Value : string.Empty;
        }
    }
}
