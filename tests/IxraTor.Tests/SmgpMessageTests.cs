using System;
using IxraTor.protocol.smgp;
using Xunit;

namespace IxraTor.Tests
{
    public class SmgpMessageTests
    {
        [Fact]
        public void LoginWithHeaderReadsBack()
        {
            SMGP_Login login = new SMGP_Login();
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
            Buffer.BlockCopy(bytes, 12, body, 0, body.Length);
            SMGP_Login read = new SMGP_Login(body);
            Assert.Equal("12345678", read.ClientID);
            Assert.Equal("0123456789abcdef", read.AuthenticatorClient);
            Assert.Equal(2u, read.LoginMode);
            Assert.Equal(305140709u, read.TimeStamp);
            Assert.Equal(0x30u, read.ClientVersion);
        }
    }
}
