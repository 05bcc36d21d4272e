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
            byte[] reportResp = written.ToBytes();
            Assert.Equal(29, reportResp.Length);

            SGIP_REPORT_RESP report = new SGIP_REPORT_RESP(reportResp);
            Assert.Equal(29u, report.Header.TotalLength);
            Assert.Equal(5u, report.Result);

            byte[] headerOnly = new SGIP_MessageHeader(20, 0x80000002, new uint[] { 3, 1105, 43 }).ToBytes();
            SGIP_UNBIND_RESP unbind = new SGIP_UNBIND_RESP(headerOnly);
            Assert.Equal(20u, unbind.Header.TotalLength);
            Assert.Equal(0x80000002u, unbind.Header.CommandID);
            Assert.Equal(new uint[] { 3, 1105, 43 }, unbind.Header.SequenceNumber);
            Assert.Equal(0u, unbind.Result);
        }
    }
}
