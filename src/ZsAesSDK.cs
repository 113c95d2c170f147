/*
 * Encrypts and decrypts strings through a native AES library: Encrypt and Decrypt each pass the
 * input to the matching native export with a 512-byte output buffer, then turn the filled bytes
 * back into a string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ParkConfig
{
    public class ZsAesSDK
    {
        const string DllName = @"SDK\Camera\Zs\dll\libaes.dll";


        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int aes_data(string data, byte[] result, int result_len);


        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int DecryptAesB64UserInfo(string cipher_text, byte[] plain_str, int plain_len);
        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="plain_txt">原始字符串</param>
        /// <param name="cipher_text">输出加密后字符串转出来的字节数组，必须要有足够的空间</param>
        /// <param name="cipher_len">输出字节数组的长度</param>
        /// <returns>0-表示成功，非0-表示失败</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int EncryptAesB64UserInfo(string plain_txt, byte[] cipher_text, int cipher_len);


        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="data">字符串</param>
        /// <returns>加密后字符串</returns>
        public static string Encrypt(string data)
        {
            // The native call writes into this buffer and is told its size is 512; unused bytes
            // stay zero.
            byte[] cipher_text = new byte[512];
            int result = EncryptAesB64UserInfo(data, cipher_text, 512);
            // Any non-zero code counts as failure and reaches the caller as an empty string, not
            // an exception.
            if (result == 0)
            {
                // The bytes are decoded with the system's default code page, and the zero padding
                // after the text is trimmed.
                return Encoding.Default.GetString(cipher_text).TrimEnd('\0');
            }
            else
                return "";
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="data">要解密的字符串</param>
        /// <returns>解密字符串</returns>
        public static string Decrypt(string data)
        {
            byte[] plain_str = new byte[512];
            int result = DecryptAesB64UserInfo(data, plain_str, 512);
            if(result==0)
            {
                // Decoded and trimmed the same way as in Encrypt.
                return Encoding.Default.GetString(plain_str).TrimEnd('\0');
            }else
                return "";
        }
    }

  
}
