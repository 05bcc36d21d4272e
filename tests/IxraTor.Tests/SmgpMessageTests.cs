/*
 * Writes SMGP login, submit, response, query, forward and payment messages with ToBytes or
 * ToReultBytes, then parses the bytes back with each type's byte-array constructor, checking
 * lengths and every field. String fields have fixed widths padded with zero bytes, and a read
 * value keeps that padding. Fields shorter than their width are therefore compared through Trim,
 * while fields written at full width come back exactly. Only the login has its Header set; the
 * other messages are written without one.
 */
using System;
using System.Linq;
using IxraTor.protocol.smgp;
using IxraTor.protocol.smgp.extend;
using Xunit;

namespace IxraTor.Tests
{
    public class SmgpMessageTests
    {
        private static string Trim(string text)
        {
            // Strips the trailing zero bytes that pad a fixed-width field.
            return text.TrimEnd('\0');
        }

        [Fact]
        public void LoginWithHeaderReadsBack()
        {
            SMGP_Login login = new SMGP_Login();
            // The 42 is the full packet length: 12 header bytes plus 30 body bytes.
            login.Header = new SMGP_Message_Header(42, SMGP_RequestID.Login, 5);
            login.ClientID = "12345678";
            login.AuthenticatorClient = "0123456789abcdef";
            login.LoginMode = 2;
            login.TimeStamp = 305140709;
            login.ClientVersion = 0x30;

            byte[] bytes = login.ToReultBytes();

            Assert.Equal(42, bytes.Length);
            SMGP_Message_Header header = new SMGP_Message_Header(bytes);
            Assert.Equal(42u, header.PacketLength);
            Assert.Equal(SMGP_RequestID.Login, header.RequestID);
            Assert.Equal(5u, header.SequenceID);
            byte[] body = new byte[SMGP_Login.Length];
            // The body constructor takes only the body, so the 12 header bytes are skipped before
            // parsing.
            Buffer.BlockCopy(bytes, 12, body, 0, body.Length);
            SMGP_Login read = new SMGP_Login(body);
            Assert.Equal("12345678", read.ClientID);
            Assert.Equal("0123456789abcdef", read.AuthenticatorClient);
            Assert.Equal(2u, read.LoginMode);
            Assert.Equal(305140709u, read.TimeStamp);
            Assert.Equal(0x30u, read.ClientVersion);
        }

        [Theory]
        [InlineData(15u, "你好，世界", new[] { "8613800000001", "8613800000002" })]
        [InlineData(8u, "Hi 你好", new[] { "8613800000003" })]
        [InlineData(4u, "\u0001\u0080\u00ff", new[] { "8613800000004" })]
        public void SubmitRoundTrip(uint msgFormat, string content, string[] numbers)
        {
            SMGP_Submit submit = new SMGP_Submit();
            submit.MsgType = 6;
            submit.NeedReport = 1;
            submit.Priority = 2;
            submit.ServiceID = "SVC01";
            submit.FeeType = "01";
            submit.FeeCode = "000010";
            submit.FixedFee = "000100";
            submit.MsgFormat = msgFormat;
            submit.ValidTime = "261214180000032+";
            submit.AtTime = "261214170000032+";
            submit.SrcTermID = "10001";
            submit.ChargeTermID = "8613900000000";
            // The count is set by hand to match the length of the number array.
            submit.DestTermIDCount = (uint)numbers.Length;
            submit.DestTermID = numbers;
            submit.MsgContent = content;
            submit.Reserve = "R";
            // For example, UTF-16 gives 2 bytes for each of the 5 characters of "Hi 你好", so 10;
            // GB2312 gives 10 for "你好，世界"; ISO-8859-1 gives 3.
            int contentLength = (msgFormat == 8 ? System.Text.Encoding.BigEndianUnicode
                : msgFormat == 4 ? System.Text.Encoding.GetEncoding("iso-8859-1")
                : System.Text.Encoding.GetEncoding("gb2312")).GetByteCount(content);

            byte[] bytes = submit.ToBytes();

            // The packet is 114 fixed bytes plus a 21-byte slot per destination number plus the
            // content: 114 + 42 + 10 = 166 in the first case and 114 + 21 + 3 = 138 in the third.
            Assert.Equal(114 + 21 * numbers.Length + contentLength, bytes.Length);
            SMGP_Submit read = new SMGP_Submit(bytes);
            Assert.Equal(6u, read.MsgType);
            Assert.Equal(1u, read.NeedReport);
            Assert.Equal(2u, read.Priority);
            Assert.Equal("SVC01", Trim(read.ServiceID));
            // FeeType, FeeCode and FixedFee fill their widths, so they come back with no padding.
            Assert.Equal("01", read.FeeType);
            Assert.Equal("000010", read.FeeCode);
            Assert.Equal("000100", read.FixedFee);
            Assert.Equal(msgFormat, read.MsgFormat);
            Assert.Equal("261214180000032+", Trim(read.ValidTime));
            Assert.Equal("261214170000032+", Trim(read.AtTime));
            Assert.Equal("10001", Trim(read.SrcTermID));
            Assert.Equal("8613900000000", Trim(read.ChargeTermID));
            Assert.Equal((uint)numbers.Length, read.DestTermIDCount);
            // Each number comes back padded to its slot, so each one is trimmed before the
            // compare.
            Assert.Equal(numbers, read.DestTermID.Select(Trim));
            // MsgLength counts encoded bytes, not characters: it is 10 for the five characters of
            // "Hi 你好".
            Assert.Equal((uint)contentLength, read.MsgLength);
            // The content is decoded with the format it was written in, which gives back the
            // original text.
            Assert.Equal(content, read.MsgContent);
            Assert.Equal("R", Trim(read.Reserve));
        }

        [Fact]
        public void ResponsesRoundTrip()
        {
            SMGP_Submit_Resp submitResp = new SMGP_Submit_Resp();
            submitResp.MsgID = "0123456789";
            submitResp.Status = 0x01020304;
            SMGP_Submit_Resp readSubmitResp = new SMGP_Submit_Resp(submitResp.ToBytes());
            Assert.Equal("0123456789", readSubmitResp.MsgID);
            Assert.Equal(0x01020304u, readSubmitResp.Status);

            SMGP_Forward_Resp forwardResp = new SMGP_Forward_Resp();
            forwardResp.MsgID = "9876543210";
            forwardResp.Status = 45;
            byte[] bytes = forwardResp.ToBytes();
            // These 14 bytes are the ten-character MsgID followed by Status.
            Assert.Equal(14, bytes.Length);
            SMGP_Forward_Resp readForwardResp = new SMGP_Forward_Resp(bytes);
            Assert.Equal("9876543210", readForwardResp.MsgID);
            Assert.Equal(45u, readForwardResp.Status);
        }

        [Fact]
        public void QueryAndQueryRespRoundTrip()
        {
            SMGP_Query query = new SMGP_Query();
            query.QueryTime = "20261214";
            query.QueryType = 1;
            query.QueryCode = "SVC01";
            byte[] bytes = query.ToBytes();
            // These 19 bytes hold the eight-character date, the type and the code, which is padded
            // with zero bytes and so needs Trim.
            Assert.Equal(19, bytes.Length);
            SMGP_Query readQuery = new SMGP_Query(bytes);
            Assert.Equal("20261214", readQuery.QueryTime);
            Assert.Equal(1u, readQuery.QueryType);
            Assert.Equal("SVC01", Trim(readQuery.QueryCode));

            SMGP_Query_Resp resp = new SMGP_Query_Resp();
            resp.QueryTime = "20261214";
            resp.QueryType = 1;
            resp.QueryCode = "SVC01";
            resp.MT_TLMsg = 1;
            resp.MT_TLUsr = 2;
            resp.MT_Scsp = 3;
            resp.MT_WT = 4;
            resp.MT_FL = 5;
            resp.MO_Scs = 6;
            resp.MO_WT = 7;
            // A value with a different nonzero byte in each position shows that the bytes are
            // written and read in the same order.
            resp.MO_FL = 0x01020304;
            resp.Reverse = "R";
            bytes = resp.ToBytes();
            // The 59 bytes are 40 more than the query itself, for the eight counters and Reverse.
            Assert.Equal(59, bytes.Length);
            SMGP_Query_Resp read = new SMGP_Query_Resp(bytes);
            Assert.Equal("20261214", read.QueryTime);
            Assert.Equal(1u, read.QueryType);
            Assert.Equal("SVC01", Trim(read.QueryCode));
            // Comparing all eight counters as one array also catches two that are swapped in the
            // layout.
            Assert.Equal(new uint[] { 1, 2, 3, 4, 5, 6, 7, 0x01020304 },
                new[] { read.MT_TLMsg, read.MT_TLUsr, read.MT_Scsp, read.MT_WT, read.MT_FL, read.MO_Scs, read.MO_WT, read.MO_FL });
            Assert.Equal("R", Trim(read.Reverse));
        }

        [Fact]
        public void ForwardRoundTrip()
        {
            SMGP_Forward forward = new SMGP_Forward();
            forward.MsgID = "0123456789";
            forward.DestSMGWNo = "000001";
            forward.SrcSMGWNo = "000002";
            forward.SMCNo = "000003";
            forward.MsgType = 1;
            forward.ReportFlag = 1;
            forward.Priority = 3;
            forward.ServiceID = "SVC01";
            forward.FeeType = "02";
            forward.FeeCode = "000010";
            forward.FixedFee = "000100";
            forward.MsgFormat = 15;
            // These 13-character times are shorter than their fields, so they read back through
            // Trim.
            forward.ValidTime = "2612141800000";
            forward.AtTime = "2612141700000";
            forward.SrcTermID = "8613800000001";
            forward.DestTermID = "8613800000002";
            forward.ChargeTermID = "8613900000000";
            forward.MsgContent = "转发的短消息";
            forward.Reserve = "R";
            // GB2312 takes two bytes for each of the six characters, 12 in all, so the packet
            // should be 172 bytes.
            int contentLength = System.Text.Encoding.GetEncoding("gb2312").GetByteCount("转发的短消息");

            byte[] bytes = forward.ToBytes();

            Assert.Equal(160 + contentLength, bytes.Length);
            SMGP_Forward read = new SMGP_Forward(bytes);
            Assert.Equal("0123456789", read.MsgID);
            // The six-character gateway and centre numbers read back without padding.
            Assert.Equal("000001", read.DestSMGWNo);
            Assert.Equal("000002", read.SrcSMGWNo);
            Assert.Equal("000003", read.SMCNo);
            Assert.Equal(1u, read.MsgType);
            Assert.Equal(1u, read.ReportFlag);
            Assert.Equal(3u, read.Priority);
            Assert.Equal("SVC01", Trim(read.ServiceID));
            Assert.Equal("02", read.FeeType);
            Assert.Equal("000010", read.FeeCode);
            Assert.Equal("000100", read.FixedFee);
            Assert.Equal(15u, read.MsgFormat);
            Assert.Equal("2612141800000", Trim(read.ValidTime));
            Assert.Equal("2612141700000", Trim(read.AtTime));
            Assert.Equal("8613800000001", Trim(read.SrcTermID));
            Assert.Equal("8613800000002", Trim(read.DestTermID));
            Assert.Equal("8613900000000", Trim(read.ChargeTermID));
            Assert.Equal((uint)contentLength, read.MsgLength);
            Assert.Equal("转发的短消息", read.MsgContent);
            Assert.Equal("R", Trim(read.Reserve));
        }

        [Fact]
        public void PaymentRequestAndAffirmRoundTrip()
        {
            SMGP_Payment_Request request = new SMGP_Payment_Request();
            request.PayMsgID = "0123456789";
            request.PayMsgType = 12;
            request.ChargeTermID = "8613900000000";
            request.SPCode = "12345678";
            request.SrcTermID = "10001";
            request.DestTermID = "8613800000001";
            request.ServiceID = "SVC01";
            request.FeeType = "05";
            request.FeeCode = "150";
            request.FixedFee = "1000";
            request.Priority = "2";
            request.MsgLength = 70;
            request.AreaCode = "0755";
            request.SMGNo = "000001";
            request.NxtNwkNd = "000002";
            //PreNwkNd left null: six zero bytes
            request.RecvTime = "202612141700000001";
            request.DoneTime = "202612141700010002";
            request.CdrType = 1;
            request.Reserve = "R";
            byte[] bytes = request.ToBytes();
            // Every field is written at its full width whether or not the value fills it, which
            // makes a fixed 175 bytes.
            Assert.Equal(175, bytes.Length);
            SMGP_Payment_Request read = new SMGP_Payment_Request(bytes);
            Assert.Equal("0123456789", read.PayMsgID);
            Assert.Equal(12u, read.PayMsgType);
            Assert.Equal("8613900000000", Trim(read.ChargeTermID));
            Assert.Equal("12345678", read.SPCode);
            Assert.Equal("10001", Trim(read.SrcTermID));
            Assert.Equal("8613800000001", Trim(read.DestTermID));
            Assert.Equal("SVC01", Trim(read.ServiceID));
            Assert.Equal("05", read.FeeType);
            // Here FeeCode and FixedFee are shorter than their fields and need Trim, unlike in the
            // submit, where they fill six characters.
            Assert.Equal("150", Trim(read.FeeCode));
            Assert.Equal("1000", Trim(read.FixedFee));
            // Priority is a one-character string here, while the submit and forward messages hold
            // it as a number.
            Assert.Equal("2", read.Priority);
            Assert.Equal(70u, read.MsgLength);
            Assert.Equal("0755", read.AreaCode);
            Assert.Equal("000001", read.SMGNo);
            Assert.Equal("000002", read.NxtNwkNd);
            // The untrimmed compare shows that a null string comes back as its zero padding, not
            // as null or an empty string.
            Assert.Equal(new string('\0', 6), read.PreNwkNd);
            Assert.Equal("202612141700000001", read.RecvTime);
            Assert.Equal("202612141700010002", read.DoneTime);
            Assert.Equal(1u, read.CdrType);
            Assert.Equal("R", Trim(read.Reserve));

            Payment_Affirm affirm = new Payment_Affirm();
            affirm.PayMsgID = "0123456789";
            affirm.ReportStatus = 4;
            affirm.FeeAddr = "000002";
            affirm.Feserve = "R";
            bytes = affirm.ToBytes();
            // These 25 bytes hold PayMsgID, ReportStatus, FeeAddr and the padded Feserve.
            Assert.Equal(25, bytes.Length);
            Payment_Affirm readAffirm = new Payment_Affirm(bytes);
            Assert.Equal("0123456789", readAffirm.PayMsgID);
            Assert.Equal(4u, readAffirm.ReportStatus);
            Assert.Equal("000002", readAffirm.FeeAddr);
            Assert.Equal("R", Trim(readAffirm.Feserve));
        }
    }
}
