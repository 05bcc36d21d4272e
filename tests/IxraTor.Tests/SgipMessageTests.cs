/*
 * Checks SGIP packets byte by byte: response types read back their header and result, a report is
 * written in its fixed layout, and SGIP picks a message from a command id read off a network
 * stream. The SGIP header is 20 bytes: total length, command id and a sequence number made of
 * three uints.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using IxraTor.sgip.protocol;
using Xunit;

namespace IxraTor.Tests
{
    public class SgipMessageTests
    {
        [Fact]
        public void ResponsesReadResultAndHeader()
        {
            SGIP_UNBIND_RESP written = new SGIP_UNBIND_RESP();
            written.Header = new SGIP_MessageHeader(0, 0x80000005, new uint[] { 3, 1105, 42 });
            written.Result = 5;
            // Although the header is built with a total length of 0, the written packet is 29
            // bytes, 20 of header and 9 of body, and it carries 29 in its header.
            byte[] reportResp = written.ToBytes();
            Assert.Equal(29, reportResp.Length);

            // The bytes of an unbind response parse as a report response, so the test relies on
            // the two sharing one layout.
            SGIP_REPORT_RESP report = new SGIP_REPORT_RESP(reportResp);
            Assert.Equal(29u, report.Header.TotalLength);
            Assert.Equal(5u, report.Result);

            byte[] headerOnly = new SGIP_MessageHeader(20, 0x80000002, new uint[] { 3, 1105, 43 }).ToBytes();
            // A packet made of the header alone still parses, and it leaves Result at 0.
            SGIP_UNBIND_RESP unbind = new SGIP_UNBIND_RESP(headerOnly);
            Assert.Equal(20u, unbind.Header.TotalLength);
            Assert.Equal(0x80000002u, unbind.Header.CommandID);
            Assert.Equal(new uint[] { 3, 1105, 43 }, unbind.Header.SequenceNumber);
            Assert.Equal(0u, unbind.Result);
        }

        [Fact]
        public void ReportToBytesFollowsTheLayout()
        {
            SGIP_REPORT report = new SGIP_REPORT();
            report.Header = new SGIP_MessageHeader(0, 0x5, new uint[] { 3, 1105, 44 });
            report.SubmitSequenceNumber = 0x01020304;
            report.ReportType = 1;
            report.UserNumber = "8613800000001";
            report.State = 2;
            report.ErrorCode = 9;
            report.Reserve = 0x0A0B0C0D;

            byte[] bytes = report.ToBytes();

            Assert.Equal(64, bytes.Length);
            SGIP_MessageHeader header = new SGIP_MessageHeader(bytes);
            Assert.Equal(64u, header.TotalLength);
            Assert.Equal(0x5u, header.CommandID);
            // The submit sequence number takes 12 bytes: eight zero bytes, then the uint in
            // big-endian order.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 1, 2, 3, 4 }, bytes.Skip(20).Take(12));
            Assert.Equal(1, bytes[32]);
            // The user number sits in a 21-byte field padded with zero bytes.
            Assert.Equal("8613800000001", Encoding.ASCII.GetString(bytes, 33, 21).TrimEnd('\0'));
            Assert.Equal(2, bytes[54]);
            Assert.Equal(9, bytes[55]);
            // Reserve takes the last 8 bytes, with its uint in the final four.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 10, 11, 12, 13 }, bytes.Skip(56));
        }

        [Fact]
        public void SgipTellsTheMessageOfACommandIdReadFromTheStream()
        {
            // Port 0 gives a free port, and stopping the listener after the accept leaves the
            // connected pair open.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (TcpClient client = new TcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port))
            using (Socket accepted = listener.AcceptSocket())
            {
                listener.Stop();
                // These eight bytes are the big-endian ids 0x1 and 0x80000001.
                client.GetStream().Write(new byte[] { 0, 0, 0, 1, 0x80, 0, 0, 1 }, 0, 8);
                NetworkStream stream = new NetworkStream(accepted);

                // A fresh SGIP is made on the same stream each time, so the second call depends
                // only on what the first left unread; the bind built here carries a zero sequence
                // number.
                SGIP_BIND bind = Assert.IsType<SGIP_BIND>(new SGIP(stream).GetSgIpType());
                Assert.Equal(0x1u, bind.Header.CommandID);
                Assert.Equal(new uint[3], bind.Header.SequenceNumber);
                // The second id yields no message, so the result is null.
                Assert.Null(new SGIP(stream).GetSgIpType());
            }
        }
    }
}
