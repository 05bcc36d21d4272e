/*
 * Holds the 12-byte SMGP header, with the three fields PacketLength, RequestID and SequenceID, and
 * converts it to and from big-endian bytes. Length is the fixed size used to allocate the output,
 * and it is the smallest input the parsing constructor accepts.
 */
using System;

namespace IxraTor.protocol.smgp
{
    /// <summary>
    /// SMGP消息头：PacketLength 4、RequestID 4、SequenceID 4，共12字节，网络字节序
    /// </summary>
    public class SMGP_Message_Header
    {
        /// <summary>
        /// 消息头长度
        /// </summary>
        public const int Length = 12;

        private uint packetLength;
        private SMGP_RequestID requestID;
        private uint sequenceID;

        /// <summary>
        /// 数据包长度(含消息头及消息体)
        /// </summary>
        public uint PacketLength
        {
            get { return packetLength; }
            set { packetLength = value; }
        }

        /// <summary>
        /// 请求标识
        /// </summary>
        public SMGP_RequestID RequestID
        {
            get { return requestID; }
            set { requestID = value; }
        }

        /// <summary>
        /// 消息流水号
        /// </summary>
        public uint SequenceID
        {
            get { return sequenceID; }
            set { sequenceID = value; }
        }

        public SMGP_Message_Header(uint PacketLength, SMGP_RequestID RequestID, uint SequenceID)
        {
            this.packetLength = PacketLength;
            this.requestID = RequestID;
            this.sequenceID = SequenceID;
        }

        /// <summary>
        /// 从12字节的消息头数据初始化
        /// </summary>
        public SMGP_Message_Header(byte[] bytes)
        {
            int position = 0;
            // One buffer is reused for all three fields; each BlockCopy fills it completely before
            // Array.Reverse, so values never mix. Fewer than 12 input bytes make BlockCopy throw.
            byte[] tempBytes = new byte[4];

            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            this.packetLength = BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            // RequestID is cast without validation, so an unlisted value is kept as an unnamed
            // enum member.
            this.requestID = (SMGP_RequestID)BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            this.sequenceID = BitConverter.ToUInt32(tempBytes, 0);
        }

        /// <summary>
        /// 将消息头转换为12字节的数据
        /// </summary>
        public byte[] ToBytes()
        {
            int position = 0;
            byte[] resultBytes = new byte[Length];

            // Reversing BitConverter's output puts the most significant byte first on a
            // little-endian host; the three fields are written in the order the parsing
            // constructor reads them.
            byte[] tempBytes = BitConverter.GetBytes(this.packetLength);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            tempBytes = BitConverter.GetBytes((uint)this.requestID);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            tempBytes = BitConverter.GetBytes(this.sequenceID);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);

            return resultBytes;
        }
    }
}
