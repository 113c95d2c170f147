using System;
using System.Collections.Generic;
using System.Text;

namespace ParkConfig
{
    /// <summary>
    /// 485控制卡
    /// </summary>
    /// <remarks>
    /// One frame per packet: 0xAA 0x55, the command (0x01 a display line, 0x02 speech), the line
    /// number (1 up; 0 for speech), the data length in two bytes, high byte first, the data in the
    /// GB2312 code page, and a checksum: the low byte of the sum of every byte from the command to
    /// the end of the data. Example: line 1 "A" gives AA 55 01 01 00 01 41 44.
    /// </remarks>
    public class LedCard : iLed
    {
        private readonly int lineCount;

        /// <param name="lineCount">How many lines the card shows; display lines past it are dropped.</param>
        public LedCard(int lineCount)
        {
            this.lineCount = lineCount;
        }

        /// <summary>
        /// 生成显示及语音数据
        /// </summary>
        public List<LedData> GetData(string display, string voice, string carNo)
        {
            Encoding gb2312 = Encoding.GetEncoding("GB2312");
            List<LedData> list = new List<LedData>();
            // '@' separates the display lines; the plate is spoken before the voice text.
            string[] lines = (display ?? "").Split('@');
            for (int i = 0; i < lines.Length && i < lineCount; i++)
            {
                list.Add(Frame(0x01, (byte)(i + 1), gb2312.GetBytes(lines[i])));
            }
            list.Add(Frame(0x02, 0, gb2312.GetBytes((carNo ?? "") + (voice ?? ""))));
            return list;
        }

        private static LedData Frame(byte command, byte line, byte[] data)
        {
            byte[] frame = new byte[data.Length + 7];
            frame[0] = 0xAA;
            frame[1] = 0x55;
            frame[2] = command;
            frame[3] = line;
            frame[4] = (byte)(data.Length >> 8);
            frame[5] = (byte)data.Length;
            Buffer.BlockCopy(data, 0, frame, 6, data.Length);
            byte sum = 0;
            for (int i = 2; i < frame.Length - 1; i++)
            {
                sum += frame[i];
            }
            frame[frame.Length - 1] = sum;
            return new LedData { text = frame, pos = frame.Length };
        }
    }
}
