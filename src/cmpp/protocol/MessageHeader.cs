/*
 * Holds the 12-byte CMPP header and converts it both ways. One constructor takes field values for
 * outgoing messages, and the other parses received bytes. ToBytes writes the same three 32-bit
 * fields in the same order, so parsing the output of ToBytes gives back the original values.
 */
using System;

namespace IxraTor.cmpp.protocol
{
    /// <summary>
    /// CMPP消息头：Total_Length 4、Command_Id 4、Sequence_Id 4，共12字节，网络字节序
    /// </summary>
    public class MessageHeader
    {
        private uint _Total_Length;
        private CMPP_Command_Id _Command_Id;
        private uint _Sequence_Id;

        /// <summary>消息总长度(含消息头及消息体)</summary>
        public uint Total_Length
        {
            get { return _Total_Length; }
            set { _Total_Length = value; }
        }

        /// <summary>命令或响应类型</summary>
        public CMPP_Command_Id Command_Id
        {
            get { return _Command_Id; }
            set { _Command_Id = value; }
        }

        /// <summary>消息流水号,顺序累加,步长为1,循环使用（一对请求和应答消息的流水号必须相同）</summary>
        public uint Sequence_Id
        {
            get { return _Sequence_Id; }
            set { _Sequence_Id = value; }
        }

        public MessageHeader(uint Total_Length, CMPP_Command_Id Command_Id, uint Sequence_Id)
        {
            this._Total_Length = Total_Length;
            this._Command_Id = Command_Id;
            this._Sequence_Id = Sequence_Id;
        }

        /// <summary>
        /// 从12字节的消息头数据初始化
        /// </summary>
        public MessageHeader(byte[] bytes)
        {
            // One 4-byte buffer is reused for all three fields, and each copy overwrites it fully
            // before it is reversed. The input must hold at least 12 bytes, or Buffer.BlockCopy
            // throws.
            byte[] tempBytes = new byte[4];
            int position = 0;

            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            // Bytes arrive most significant first; reversing them suits BitConverter on a
            // little-endian host.
            Array.Reverse(tempBytes);
            this._Total_Length = BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            // The cast does not check the value, so an unknown Command_Id is kept as an unnamed
            // enum value instead of being rejected.
            this._Command_Id = (CMPP_Command_Id)BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            this._Sequence_Id = BitConverter.ToUInt32(tempBytes, 0);
        }

        /// <summary>
        /// 将消息头转换为12字节的数据
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] resultBytes = new byte[12];
            int position = 0;

            // Each field is reversed after BitConverter so the most significant byte goes first,
            // mirroring the parsing constructor.
            byte[] tempBytes = BitConverter.GetBytes(this._Total_Length);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            tempBytes = BitConverter.GetBytes((uint)this._Command_Id);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            tempBytes = BitConverter.GetBytes(this._Sequence_Id);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);

            return resultBytes;
        }

        /// <summary>
        /// 用于调试时将消息头变成字符串格式
        /// </summary>
        public override string ToString()
        {
            return string.Format("\tMessageHeader:" + "\r\n" +
                                 "\t\tCommand_Id: {0}" + "\r\n" +
                                 "\t\tSequence_Id: {1}" + "\r\n" +
                                 "\t\tTotal_Length: {2}"
                                 , this._Command_Id, this._Sequence_Id, this._Total_Length);
        }
    }
}
