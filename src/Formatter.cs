/*
 * Converts loosely typed values into numbers, and strings to and from UTF-8 Base64, without
 * letting exceptions escape. Each numeric method returns zero for null and for any value that
 * Convert rejects, whether by format or by overflow. A real zero and a failed conversion therefore
 * look the same to the caller. The Base64 methods log failures through LogHelper.Error and fall
 * back to returning their input.
 */
using System;

namespace ParkConfig
{
    public class Formatter
    {
        /// <summary>
        /// 转换-单精度浮点型
        /// </summary>
        public static float ToSingle(object strNum)
        {
            if (strNum == null)
            {
                return 0;
            }

            try
            {
                // Strings are parsed with the current culture, so "abc" lands in the catch and
                // yields 0.
                return Convert.ToSingle(strNum);
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// 转换-高精度浮点型
        /// </summary>
        public static decimal ToDecimal(object strNum)
        {
            if (strNum == null)
            {
                return Decimal.Zero;
            }

            try
            {
                // Rounds to two decimals by formatting with "0.00" and parsing the text back, so
                // 3.14159 becomes 3.14.
                return Convert.ToDecimal(Convert.ToDecimal(strNum).ToString("0.00"));
            }
            catch { }
            return Decimal.Zero;
        }

        /// <summary>
        /// 转换-双精度浮点型
        /// </summary>
        public static double ToDouble(object strNum)
        {
            if (strNum == null)
            {
                return 0;
            }

            try
            {
                return Convert.ToDouble(strNum);
            }
            catch { }

            return 0;
        }

        /// <summary>
        /// 转换-短整型
        /// </summary>
        public static short ToInt16(object strNum)
        {
            if (strNum == null)
            {
                return 0;
            }

            try
            {
                // Out-of-range values overflow into the catch, so 70000 gives 0 rather than a
                // truncated number.
                return Convert.ToInt16(strNum);
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// 转换-整型
        /// </summary>
        public static int ToInt(object strNum)
        {
            if (strNum == null)
            {
                return 0;
            }

            try
            {
                // Non-integer numbers round to the nearest integer, with halves going to the even
                // neighbor: 3.7 gives 4 and 2.5 gives 2. The string "3.7" fails to parse and gives
                // 0.
                return Convert.ToInt32(strNum);
            }
            catch { }

            return 0;
        }

        /// <summary>
        /// 转换-长整型
        /// </summary>
        public static long ToInt64(object strNum)
        {
            if (strNum == null)
            {
                return 0;
            }

            try
            {
                return Convert.ToInt64(strNum);
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// Base64转换
        /// </summary>
        public static string ToBase64(string text)
        {
            string returnData = text;

            try
            {
                // A null text makes GetBytes throw; the error is logged and the null input is
                // returned unchanged.
                returnData = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
            }
            catch (Exception ex)
            {
                LogHelper.Error("转Base64错误" + ex.Message);
            }

            return returnData;
        }

        /// <summary>
        /// Base64解码
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string FromBase64(string text)
        {
            string returnData = text;

            try
            {
                // Null or empty input returns an empty string before any decoding; invalid Base64
                // is logged and the original text is returned.
                if (string.IsNullOrEmpty(text))
                    return "";
                returnData = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(text));
            }
            catch (Exception ex)
            {
                LogHelper.Error("Base64转字符错误" + ex.Message);
            }

            return returnData;
        }
    }
}
