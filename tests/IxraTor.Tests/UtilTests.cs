/*
 * Checks three Util helpers: the BCD text of a digit string, the bit layout of a message id, and
 * where a byte range falls in the hex text of a byte array.
 */
using System;
using IxraTor.util;
using Xunit;

namespace IxraTor.Tests
{
    public class UtilTests
    {
        [Fact]
        public void ToBcdGivesFourBitsADigitAndRejectsOddLength()
        {
            // Each digit becomes four binary characters, with 1 as 0001 and 2 as 0010, so "1234"
            // yields 16 characters.
            Assert.Equal("0001001000110100", Util.ToBCD("1234"));
            // Assert.Throws needs exactly Exception, not a subtype, to be thrown for an odd digit
            // count.
            Assert.Throws<Exception>(() => Util.ToBCD("123"));
        }

        [Fact]
        public void MakeMsgIdPutsEachFieldAtItsBits()
        {
            // From the top bit down, the fields take 4, 5, 5, 6, 6, 22 and 16 bits, 64 in all.
            ulong id = Util.MakeMsgId(3, 5, 14, 7, 9, 12345, 1);

            Assert.Equal(3ul, id >> 60);
            Assert.Equal(5ul, (id >> 55) & 0x1F);
            Assert.Equal(14ul, (id >> 50) & 0x1F);
            Assert.Equal(7ul, (id >> 44) & 0x3F);
            Assert.Equal(9ul, (id >> 38) & 0x3F);
            Assert.Equal(12345ul, (id >> 16) & 0x3FFFFF);
            Assert.Equal(1ul, id & 0xFFFF);
        }

        [Fact]
        public void ByteToStringRangeCoversItsBytesAcrossALineBreak()
        {
            byte[] bytes = new byte[80];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)i;
            }
            string text = Util.ByteToString(bytes);

            // Each byte takes three characters and a line break follows every 32 bytes, so byte 28
            // starts at 84 and six bytes across the break span 18 + 1 = 19 characters.
            Assert.Equal("84,19", Util.ByteToString(bytes, 28, 6));
            Assert.Equal(" 1C 1D 1E 1F\n 20 21", text.Substring(84, 19));
            // Byte 32 comes after the break, so it starts at 96 + 1 = 97.
            Assert.Equal("97,9", Util.ByteToString(bytes, 32, 3));
        }
    }
}
