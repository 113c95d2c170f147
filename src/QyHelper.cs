/*
 * Converts between raw device bytes and managed values. It marshals a byte buffer into a struct,
 * reads zero-terminated ASCII text, and swaps the byte order of a 32-bit value. It also turns IPv4
 * addresses and MAC bytes into text and back. The methods are independent and keep no state.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace ParkConfig
{
    /// <summary>
    /// 启扬常用帮助类
    /// </summary>
    public class QyHelper
    {
        /// <summary>
        /// 字节转换为结构体
        /// </summary>
        public static object BytesToStruct(byte[] bytes, Type structType)
        {
            // Only the first SizeOf(structType) bytes are used; a shorter array makes Marshal.Copy
            // throw, and the finally block still frees the unmanaged buffer.
            int size = Marshal.SizeOf(structType);
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(bytes, 0, buffer, size);
                return Marshal.PtrToStructure(buffer, structType);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// 转换为字符串
        /// </summary>
        public static string ToStringWithNullTerminator(byte[] bytes)
        {
            if (bytes == null)
                return null;
            // Text ends at the first zero byte, or at the array end if there is none; for example,
            // bytes 41 42 00 43 give "AB".
            int index = Array.IndexOf(bytes, (byte)0);
            if (index == -1)
                index = bytes.Length;
            return Encoding.ASCII.GetString(bytes, 0, index);
        }

        /// <summary>
        /// 反转大小端
        /// </summary>
        public static uint Reverse_uint(uint uiNum)
        {
            // Each byte moves to its mirrored position, so 0x12345678 becomes 0x78563412.
            return ((uiNum & 0x000000ff) << 24 |
                    (uiNum & 0x0000ff00) << 8 |
                    (uiNum & 0x00ff0000) >> 8 |
                    (uiNum & 0xff000000) >> 24);
        }

        /// <summary>
        /// IP整型转IP字符串
        /// </summary>
        public static string IntToIp(uint ipInt)
        {
            StringBuilder sb = new StringBuilder();
            // The highest byte is written first, matching the order IpToInt builds, so the two
            // methods reverse each other.
            sb.Append((ipInt >> 24) & 0xFF).Append(".");
            sb.Append((ipInt >> 16) & 0xFF).Append(".");
            sb.Append((ipInt >> 8) & 0xFF).Append(".");
            sb.Append(ipInt & 0xFF);

            return sb.ToString();
        }

        /// <summary>
        /// IP字符串转IP整型
        /// </summary>
        public static uint IpToInt(string ip)
        {
            //按UInt32的大小端顺序，低位在后，高位在前
            string[] arr = ip.Split('.');
            // A part that is not a number throws FormatException, and fewer than four parts throws
            // IndexOutOfRangeException.
            return (uint.Parse(arr[0]) << 24) | (uint.Parse(arr[1]) << 16) | (uint.Parse(arr[2]) << 8) | uint.Parse(arr[3]);
        }

        /// <summary>
        /// Mac字节转Mac字符串
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        public static string ByteToMac(byte[] mac)
        {
            // Each byte becomes two uppercase hex digits joined by colons, so bytes 0A FF give
            // "0A:FF".
            return string.Join(":", mac.Select(b => b.ToString("X2")));
        }
    }
}
