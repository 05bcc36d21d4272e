/*
 * Represents the 20-byte SGIP header: total length, command ID and a sequence number made of three
 * unsigned 32-bit parts. All fields are big-endian on the wire. One constructor takes the values
 * directly and the other parses them from bytes. ToBytes writes them back in the same order.
 */
using System;

namespace IxraTor.sgip.protocol
{
    /// <summary>
    /// SGIP的消息头，构造函数由底层的数据初始化得到
    /// </summary>
    public class SGIP_MessageHeader
    {
        #region 成员
        private uint totalLength;
        public uint TotalLength
        {
            get{return totalLength;}
            set{totalLength = value;}
        }

        private uint commandID;
        public uint CommandID
        {
            get{return commandID;}
            set{commandID = value;}
        }

        /// <summary>
        /// Must have three elements, because ToBytes and ToString index 0 to 2.
        /// </summary>
        private uint[] sequenceNumber;
        public uint[] SequenceNumber
        {
            get { return sequenceNumber;}
            set {sequenceNumber = value;}
        }
        #endregion
        /// <summary>
        /// Header size: 4 + 4 + 3 × 4 = 20 bytes.
        /// </summary>
        public const int Length = 20;

        #region 构造函数
        /// <summary>
        /// 带三个参数的构造函数
        /// </summary>
        /// <param name="length"></param>
        /// <param name="commandId"></param>
        /// <param name="sequenceNumber"></param>
        public SGIP_MessageHeader(uint length,uint commandId,uint[] sequenceNumber)
        {
            this.totalLength = length;
            this.commandID = commandId;
            this.sequenceNumber = sequenceNumber;
        }

        /// <summary>
        /// 从一个字节流初始化一个Sgip_MessageHeader实体
        /// </summary>
        /// <param name="bytes"></param>
        public SGIP_MessageHeader(byte[] bytes)
        {
            // With null input every field keeps its default, so sequenceNumber stays null and
            // ToBytes would then fail.
            if (bytes != null)
            {
                byte[] tmp = new byte[4];
                int pos = 0;

                // The 4-byte temp buffer is reused for every field. This is safe because each copy
                // overwrites all four bytes before the reversal.
                Buffer.BlockCopy(bytes, pos, tmp, 0, tmp.Length);
                Array.Reverse(tmp);
                totalLength = BitConverter.ToUInt32(tmp, 0);

                pos += 4;
                Buffer.BlockCopy(bytes, pos, tmp, 0, tmp.Length);

                Array.Reverse(tmp);
                commandID = BitConverter.ToUInt32(tmp, 0);


                pos += 4;
                // The three sequence parts are read at offsets 8, 12 and 16.
                sequenceNumber = new uint[3];
                for (int i = 0; i < 3; i++)
                {
                    Buffer.BlockCopy(bytes, pos, tmp, 0, 4);

                    Array.Reverse(tmp);

                    sequenceNumber[i] = BitConverter.ToUInt32(tmp, 0);

                    pos += 4;
                }
            }

        }
        #endregion

        /// <summary>
        /// 将实体转换为字节流的函数
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            byte[] tmp = new byte[Length];

            byte[] tmp1 = BitConverter.GetBytes(totalLength);

            int pos = 0;

            // BitConverter gives host order, and the reversal produces big-endian on a
            // little-endian host.
            Array.Reverse(tmp1);

            Buffer.BlockCopy(tmp1, 0, tmp, pos, 4);

            pos += 4;

            tmp1 = BitConverter.GetBytes(commandID);
            Array.Reverse(tmp1);
            Buffer.BlockCopy(tmp1, 0, tmp, pos, 4);

            // pos is advanced before each write, so the three parts land at offsets 8, 12 and 16
            // after the command ID at 4.
            for (int i = 0; i < 3; i++)
            {
                pos += 4;
                tmp1 = BitConverter.GetBytes(sequenceNumber[i]);
                Array.Reverse(tmp1);
                Buffer.BlockCopy(tmp1, 0, tmp, pos, 4);
            }

            return tmp;
        }


        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendFormat("SgIp_MessageHeader\n" + "[消息总长度={0}\n", totalLength);
            sb.AppendFormat("CommnadId={0}\n", commandID);
            
            sb.Append(" SequenceNumber=");
            for(int i=0;i<3;i++){
                sb.AppendFormat("{0}", sequenceNumber[i]);
            }
            sb.Append("\n]");
            return sb.ToString();
        }

    }//end of class
}//end of namespace
