/*
 * Checks the packets the LED card builds from '@'-separated display text plus the speech text and
 * plate. It covers the frame layout of a display line, the checksum, the speech packet and the
 * line limit of each card.
 */
using System.Linq;
using System.Text;
using Xunit;

namespace ParkConfig.Tests
{
    public class LedCardTests
    {
        [Fact]
        public void PacketsCarryTheDisplayLinesAndTheSpokenPlateInTheDocumentedFrame()
        {
            var packets = DeviceFactory.GetLed(1).GetData("欢迎光临@粤A12345@第三行", "欢迎光临", "粤A12345");
            Encoding gb2312 = Encoding.GetEncoding("GB2312");

            // The A款 card shows two lines, so the third is dropped; speech comes last.
            Assert.Equal(3, packets.Count);
            // pos is the used length of the packet's buffer, so only those bytes are compared.
            byte[] line2 = packets[1].text.Take(packets[1].pos).ToArray();
            byte[] plate = gb2312.GetBytes("粤A12345");
            Assert.Equal(new byte[] { 0xAA, 0x55, 0x01, 0x02, 0x00, (byte)plate.Length }, line2.Take(6));
            Assert.Equal(plate, line2.Skip(6).Take(plate.Length));
            // The last byte is the low byte of the sum of every byte from index 2 up to the
            // checksum.
            Assert.Equal((byte)line2.Skip(2).Take(line2.Length - 3).Sum(b => b), line2.Last());
            byte[] speech = packets[2].text.Take(packets[2].pos).ToArray();
            Assert.Equal(0x02, speech[2]);
            // The spoken text is the plate followed by the second argument, between the 6-byte
            // header and the checksum.
            Assert.Equal(gb2312.GetBytes("粤A12345欢迎光临"), speech.Skip(6).Take(speech.Length - 7));
            // The four-line card keeps four of five lines and still adds a speech packet, even
            // with empty speech text.
            Assert.Equal(4 + 1, DeviceFactory.GetLed(2).GetData("1@2@3@4@5", "", "").Count);
        }
    }
}
