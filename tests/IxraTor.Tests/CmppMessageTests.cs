/*
 * Builds CMPP connect, submit and query packets with their ToBytes methods and checks the bytes at
 * fixed offsets. It also checks that MessageEventArgs splits a query packet back into header
 * fields and body. Every packet starts with a 12-byte header of three big-endian uints: total
 * length, command id and sequence id.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using IxraTor.cmpp.protocol;
using IxraTor.events;
using Xunit;

namespace IxraTor.Tests
{
    public class CmppMessageTests
    {
        /// <summary>
        /// Reads the four bytes at offset as a big-endian uint; for the bytes 00 00 00 27 it gives
        /// 39.
        /// </summary>
        internal static uint ReadUInt32(byte[] bytes, int offset)
        {
            return (uint)(bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3]);
        }

        [Fact]
        public void ConnectToBytesFollowsTheLayoutWithItsAuthenticator()
        {
            // This time is formatted as the text "0305140709" in the authenticator input and as
            // the number 305140709 in the timestamp field.
            DateTime time = new DateTime(2026, 3, 5, 14, 7, 9);
            // The 1 ends up in the single byte at offset 34 and the 7 in the sequence id, while
            // the source "901234" fills bytes 12 to 17.
            byte[] bytes = new CMPP_CONNECT("901234", "secret", time, 1, 7).ToBytes();

            Assert.Equal(39, bytes.Length);
            Assert.Equal(39u, ReadUInt32(bytes, 0));
            Assert.Equal((uint)CMPP_Command_Id.CMPP_CONNECT, ReadUInt32(bytes, 4));
            Assert.Equal(7u, ReadUInt32(bytes, 8));
            Assert.Equal("901234", Encoding.ASCII.GetString(bytes, 12, 6));
            // The authenticator at bytes 18 to 33 is the MD5 of the ASCII source, nine zero bytes,
            // the ASCII secret and the time text, in that order.
            byte[] input = Encoding.ASCII.GetBytes("901234").Concat(new byte[9])
                .Concat(Encoding.ASCII.GetBytes("secret0305140709")).ToArray();
            Assert.Equal(MD5.Create().ComputeHash(input), bytes.Skip(18).Take(16).ToArray());
            Assert.Equal(1, bytes[34]);
            // The same time digits appear again as a number, read big-endian from the last four
            // bytes, 35 to 38.
            Assert.Equal(305140709u, ReadUInt32(bytes, 35));
        }

        [Fact]
        public void SubmitToBytesPlacesNumbersLengthAndGbContent()
        {
            // Set up as CMPP_Client.Submit does.
            CMPP_SUBMIT submit = new CMPP_SUBMIT(9);
            submit.Msg_Id = 0;
            submit.Pk_total = 1;
            submit.Pk_number = 0;
            submit.Registered_Delivery = 1;
            submit.Msg_level = 1;
            submit.Service_Id = "abcdefghij";
            submit.Fee_UserType = 3;
            submit.Fee_terminal_Id = "13900000000";
            submit.Msg_src = "901234";
            submit.FeeType = "02";
            submit.FeeCode = "100";
            submit.ValId_Time = "0305160709032+";
            submit.At_Time = "0305140709032+";
            submit.Src_Id = "";
            submit.Dest_terminal_Id = new[] { "13800000001", "13800000002" };
            submit.DestUsr_tl = 2;
            submit.Msg_Fmt = 15;
            submit.Msg_Content = "你好，世界";
            submit.LinkId = "";
            // GB2312 takes two bytes for each of these five characters, so the content is 10
            // bytes.
            byte[] content = Encoding.GetEncoding("gb2312").GetBytes("你好，世界");

            byte[] bytes = submit.ToBytes();

            // The length is 12 header bytes, 151 fixed body bytes, 32 bytes per destination number
            // and the content, here 12 + 151 + 64 + 10 = 237.
            Assert.Equal(12 + 151 + 64 + content.Length, bytes.Length);
            Assert.Equal((uint)bytes.Length, ReadUInt32(bytes, 0));
            Assert.Equal((uint)CMPP_Command_Id.CMPP_SUBMIT, ReadUInt32(bytes, 4));
            // Body offsets are added to 12 to step over the header; the fee terminal id sits at
            // body offset 23.
            Assert.Equal("13900000000", Encoding.ASCII.GetString(bytes, 12 + 23, 11));
            Assert.Equal(15, bytes[12 + 58]);
            Assert.Equal(2, bytes[12 + 128]);
            // Each destination number takes a 32-byte slot, starting at 129 and 161, with zero
            // bytes after its 11 digits.
            Assert.Equal("13800000001\0", Encoding.ASCII.GetString(bytes, 12 + 129, 12));
            Assert.Equal("13800000002\0", Encoding.ASCII.GetString(bytes, 12 + 161, 12));
            // The length byte at body offset 194 counts encoded bytes, not characters, and the
            // content follows at 195.
            Assert.Equal(content.Length, bytes[12 + 194]);
            Assert.Equal(content, bytes.Skip(12 + 195).Take(content.Length).ToArray());
        }

        [Fact]
        public void MessageEventArgsSplitsAQueryPacket()
        {
            byte[] bytes = new CMPP_QUERY(new DateTime(2026, 3, 5), 1, "SVC", "", 11).ToBytes();

            MessageEventArgs e = new MessageEventArgs(bytes);

            Assert.Equal(CMPP_Command_Id.CMPP_QUERY, e.Header.Command_Id);
            Assert.Equal(11u, e.Header.Sequence_Id);
            Assert.Equal(39u, e.Header.Total_Length);
            // BodyData holds only the body, so its length is CMPP_QUERY.BodyLength rather than the
            // 39 bytes of the whole packet.
            Assert.Equal(CMPP_QUERY.BodyLength, e.BodyData.Length);
            // The body starts with the date as eight ASCII digits, then the one-byte query type at
            // 8 and the query code from 9.
            Assert.Equal("20260305", Encoding.ASCII.GetString(e.BodyData, 0, 8));
            Assert.Equal(1, e.BodyData[8]);
            Assert.Equal("SVC", Encoding.ASCII.GetString(e.BodyData, 9, 3));
        }
    }
}
