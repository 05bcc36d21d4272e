/*
 * Builds the outgoing bytes of an SGIP state report: the serialized SGIP_MessageHeader followed by
 * a 44-byte body. ToBytes first stamps the total size into the header, then writes each field at a
 * fixed offset into a zero-filled array. Four-byte integers are stored with their bytes reversed
 * from host order, and the one-byte fields keep only their low 8 bits. No byte-array constructor
 * is provided, so this type only serializes.
 */
using System;

namespace IxraTor.sgip.protocol
{
    /// <summary>
    ///     状态报告请求数据报映像类
    /// </summary>
    public class SGIP_REPORT : ISgIp
    {
        /// <summary>
        ///     定义时报提交序列号成员
        /// </summary>
        private uint submitSequenceNumber;

        /// <summary>
        ///     定义时报类型成员
        /// </summary>
        private uint reportType;

        /// <summary>
        ///     定义用户手机号码成员
        /// </summary>
        private string userNumber;

        /// <summary>
        ///     定义时报状态成员
        /// </summary>
        private uint state;

        /// <summary>
        ///     定义时报错误码成员
        /// </summary>
        private uint errorCode;

        /// <summary>
        ///     定义保留成员
        /// </summary>
        private uint reserve;

        /// <summary>
        ///     定义数据报头成员
        /// </summary>
        private SGIP_MessageHeader header;

        #region  set方法和get方法

        public uint SubmitSequenceNumber
        {
            get { return submitSequenceNumber; }
            set { submitSequenceNumber = value; }
        }

        public uint ReportType
        {
            get { return reportType; }
            set { reportType = value; }
        }

        public string UserNumber
        {
            get { return userNumber; }
            set { userNumber = value; }
        }

        public uint State
        {
            get { return state; }
            set { state = value; }
        }

        public uint ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        public uint Reserve
        {
            get { return reserve; }
            set { reserve = value; }
        }

        /// <summary>
        /// This must be set before ToBytes, which dereferences it and overwrites its TotalLength.
        /// </summary>
        public SGIP_MessageHeader Header
        {
            get { return header; }
            set { header = value; }
        }
        #endregion
        /// <summary>
        /// 将SGIP_REPORT转换为64字节的数据包：消息头之后为 SubmitSequenceNumber 12、ReportType 1、
        /// UserNumber 21、State 1、ErrorCode 1、Reserve 8。SubmitSequenceNumber与Reserve各写入其最后4个字节。
        /// </summary>
        public byte[] ToBytes()
        {
            int position = 0;
            // The body takes 44 bytes: 12 + 1 + 21 + 1 + 1 + 8.
            byte[] resultBytes = new byte[SGIP_MessageHeader.Length + 44];

            // TotalLength is set before the header is serialized so the encoded header carries the
            // full packet size. This mutates the Header object itself.
            this.header.TotalLength = (UInt32)resultBytes.Length;
            Buffer.BlockCopy(this.header.ToBytes(), 0, resultBytes, position, SGIP_MessageHeader.Length);
            position += SGIP_MessageHeader.Length;

            //SubmitSequenceNumber
            byte[] tempBytes = BitConverter.GetBytes(this.submitSequenceNumber);
            // BitConverter returns host byte order. Reversing gives big-endian on a little-endian
            // host, so 1 becomes 00 00 00 01.
            Array.Reverse(tempBytes);
            // The +8 places the four bytes at the end of the 12-byte slot and leaves its first
            // eight bytes zero.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position + 8, 4);
            position += 12;

            //ReportType
            resultBytes[position] = (byte)this.reportType;
            position += 1;

            //UserNumber
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.userNumber);
            // UserNumber must be non-null and at most 21 ASCII bytes. A shorter number leaves
            // trailing zeros.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 21;

            //State
            resultBytes[position] = (byte)this.state;
            // State and ErrorCode keep only their low byte, so 256 is written as 0.
            position += 1;

            //ErrorCode
            resultBytes[position] = (byte)this.errorCode;
            position += 1;

            //Reserve
            tempBytes = BitConverter.GetBytes(this.reserve);
            Array.Reverse(tempBytes);
            // The +4 lands Reserve in the last four bytes of its 8-byte slot, which closes the
            // array.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position + 4, 4);

            return resultBytes;
        }
        /// <summary>
        /// Header and UserNumber start null, and both must be assigned before ToBytes.
        /// </summary>
        public SGIP_REPORT()
        {
           
        }
    }
}
