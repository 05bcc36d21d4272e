/*
 * Reads and writes the SMGP login body, which is 30 bytes: ClientID 8, AuthenticatorClient 16,
 * LoginMode 1, TimeStamp 4 and ClientVersion 1. The byte[] constructor parses a body that starts
 * at offset 0 with no header in front. ToBytes writes the fields at those same offsets into a
 * zero-filled buffer. ToReultBytes puts the separately held Header in front of that body.
 */
using System;
using System.Text;

using IxraTor.sgip.protocol;

namespace IxraTor.protocol.smgp
{
    /// <summary>
    /// SMGP_Login 的摘要说明。
    /// 写操作用于向网关注册，一般是网关接入业务的SP或服务商
    /// 以下都是Public的，可见的
    /// </summary>
    public class SMGP_Login
    {
        #region 成员
        /// <summary>
        /// Body length only, without the header: 8 + 16 + 1 + 4 + 1 = 30.
        /// </summary>
        public const int Length = 30;

        private string clientID;

        public string ClientID
        {
            get { return clientID; }
            set { clientID = value; }
        }

        private string authenticatorClient;

        public string AuthenticatorClient
        {
            get { return authenticatorClient; }
            set { authenticatorClient = value; }
        }

        private uint loginMode;

        public uint LoginMode
        {
            get { return loginMode; }
            set { loginMode = value; }
        }

        private uint timeStamp;

        public uint TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        private uint clientVersion;

        public uint ClientVersion
        {
            get { return clientVersion; }
            set { clientVersion = value; }
        }

        private SMGP_Message_Header header;

        public SMGP_Message_Header Header
        {
            get { return header; }
            set { header = value; }
        }
        #endregion

        #region ToBytes 
        /// <summary>
        /// SMGP_Login 构造函数
        /// </summary>
        /// <param name="bytes">收到的数据包</param>
        public SMGP_Login(byte[] bytes)
        {
            int pos = 0;
            byte[] tmp = new byte[8];
            Buffer.BlockCopy(bytes,pos,tmp,0,8);
            // The whole 8-byte field is decoded, so any zero padding stays in the string as '\0'
            // characters.
            clientID = System.Text.Encoding.ASCII.GetString(tmp);

            pos += 8;
            tmp = new byte[16];
            Buffer.BlockCopy(bytes,pos,tmp,0,16);
            authenticatorClient = System.Text.Encoding.ASCII.GetString(tmp);

            pos += 16;
            loginMode = bytes[pos];

            pos += 1;
            tmp = new byte[4];
            Buffer.BlockCopy(bytes,pos,tmp,0,4);
            // The timestamp is stored big-endian. The reversal feeds BitConverter in the order it
            // expects on a little-endian host.
            Array.Reverse(tmp);
            timeStamp = BitConverter.ToUInt32(tmp, 0);

            pos += 4;
            // The last body byte is at offset 29 (8 + 16 + 1 + 4).
            clientVersion = bytes[pos];
        }
        #endregion
        

        public SMGP_Login()
        {
            
        }


        /// <summary>
        /// 将实体转换为字节流
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            int pos = 0;
            // The buffer starts zeroed, so ClientID and AuthenticatorClient texts shorter than
            // their 8 and 16 bytes are zero-padded.
            byte[] tmp = new byte[SMGP_Login.Length];
            byte[] tmp1 = Encoding.ASCII.GetBytes(clientID);
            Buffer.BlockCopy(tmp1, 0, tmp, pos, tmp1.Length);

            pos += 8;
            tmp1 = Encoding.ASCII.GetBytes(authenticatorClient);
            Buffer.BlockCopy(tmp1, 0, tmp, pos, tmp1.Length);

            pos += 16;
            tmp1 = BitConverter.GetBytes(loginMode);
            Buffer.BlockCopy(tmp1, 0, tmp, pos, tmp1.Length);

            pos += 1;
            // The timestamp goes in big-endian at offset 25, the mirror of the parsing
            // constructor.
            tmp1 = BitConverter.GetBytes(timeStamp);
            Array.Reverse(tmp1);
            Buffer.BlockCopy(tmp1, 0, tmp, pos, tmp1.Length);

            pos += 4;
            // Only the low byte of clientVersion is written.
            tmp[pos] = (byte)clientVersion;

            return tmp;
        }

        public byte[] ToReultBytes()
        {
            // ToBytes is called separately, so body fields and Header must both be set first.
            byte[] header = this.header.ToBytes();

            byte[] messageBody = this.ToBytes();

            // Header must be set and give at least SMGP_Message_Header.Length bytes.
            byte[] dataBuffer = new byte[SMGP_Message_Header.Length + Length];

            System.Buffer.BlockCopy(header, 0, dataBuffer, 0, SMGP_Message_Header.Length);
            // The body goes right after the header. The header's own length field is not updated
            // here, so it must already equal header length + 30.
            System.Buffer.BlockCopy(messageBody, 0, dataBuffer, SMGP_Message_Header.Length, messageBody.Length);

            return dataBuffer;
        }
    }//end of class
}//end of smgp.protocol
