/*
 * Reads and writes the 19-byte SMGP query body: an 8-character time, a 1-byte query type and a
 * 10-character query code, all at fixed offsets. The byte[] constructor decodes a body that starts
 * at offset 0. ToBytes writes the same layout back into a zero-filled buffer.
 */
using System;

namespace IxraTor.protocol.smgp
{
    /// <summary>
    /// SMGP_Query 的摘要说明。
    /// </summary>
    public class SMGP_Query
    {
        /// <summary>
        /// 消息体长度：QueryTime 8、QueryType 1、QueryCode 10
        /// </summary>
        public const int Length = 19;

        public SMGP_Query()
        {

        }

        /// <summary>
        /// Expects at least 19 bytes. The text fields are decoded at full width, so zero padding is
        /// kept as '\0'.
        /// </summary>
        public SMGP_Query(byte[] bytes)
        {
            int position = 0;

            //queryTime
            this.queryTime = System.Text.Encoding.ASCII.GetString(bytes, position, 8);
            position += 8;

            //queryType
            this.queryType = bytes[position];
            // The query type is a single byte, so queryCode starts at offset 9.
            position += 1;

            //queryCode
            this.queryCode = System.Text.Encoding.ASCII.GetString(bytes, position, 10);
        }

        /// <summary>
        /// 将SMGP_Query 转换为 byte
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToBytes()
        {
            int position = 0;
            byte[] tempBytes;
            // The zero-initialized buffer pads strings that are shorter than their fields.
            byte[] resultBytes = new byte[Length];

            //queryTime
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.queryTime);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            // The advance is fixed at 8 whatever queryTime's length, which keeps queryType at
            // offset 8.
            position += 8;

            //queryType
            resultBytes[position] = (byte)this.queryType;
            // queryCode is copied at its actual encoded length starting at offset 9. Only the
            // first 10 bytes belong to the field.
            position += 1;

            //queryCode
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.queryCode);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);

            return resultBytes;
        }

        #region 成员
        private string queryTime;

        public string QueryTime
        {
            get { return queryTime; }
            set { queryTime = value; }
        }

        private uint queryType;

        public uint QueryType
        {
            get { return queryType; }
            set { queryType = value; }
        }

        private string queryCode;

        public string QueryCode
        {
            get { return queryCode; }
            set { queryCode = value; }
        }


        #endregion

     }//end of class
}//end of smgp
