/*
 * Converts a fixed 59-byte message body between raw bytes and typed fields: the byte-array
 * constructor decodes it and ToBytes encodes it back using the same layout. The layout is an
 * 8-byte ASCII QueryTime, a one-byte QueryType, a 10-byte ASCII QueryCode, eight 4-byte unsigned
 * counters stored most-significant byte first, and an 8-byte ASCII Reverse field. Both directions
 * walk a running position through these fields in the same order. Changing one field's width or
 * order therefore means changing both methods and the Length constant together.
 */
using System;

namespace IxraTor.protocol.smgp
{
    public class SMGP_Query_Resp
    {
        /// <summary>
        /// 消息体长度：QueryTime 8、QueryType 1、QueryCode 10、8个4字节的计数、Reverse 8
        /// </summary>
        public const int Length = 59;

        private string queryTime;
        private uint queryType;
        private string queryCode;
        private uint mT_TLMsg;
        private uint mT_TLUsr;
        private uint mT_Scsp;
        private uint mT_WT;
        private uint mT_FL;
        private uint mO_Scs;
        private uint mO_WT;
        private uint mO_FL;
        private string reverse;

        #region 属性

        public string QueryTime
        {
            get { return queryTime; }
            set { queryTime = value; }
        }

        public uint QueryType
        {
            get { return queryType; }
            set { queryType = value; }
        }

        public string QueryCode
        {
            get { return queryCode; }
            set { queryCode = value; }
        }

        public uint MT_TLMsg
        {
            get { return mT_TLMsg; }
            set { mT_TLMsg = value; }
        }

        public uint MT_TLUsr
        {
            get { return mT_TLUsr; }
            set { mT_TLUsr = value; }
        }

        public uint MT_Scsp
        {
            get { return mT_Scsp; }
            set { mT_Scsp = value; }
        }

        public uint MT_WT
        {
            get { return mT_WT; }
            set { mT_WT = value; }
        }

        public uint MT_FL
        {
            get { return mT_FL; }
            set { mT_FL = value; }
        }

        public uint MO_Scs
        {
            get { return mO_Scs; }
            set { mO_Scs = value; }
        }

        public uint MO_WT
        {
            get { return mO_WT; }
            set { mO_WT = value; }
        }

        public uint MO_FL
        {
            get { return mO_FL; }
            set { mO_FL = value; }
        }

        public string Reverse
        {
            get { return reverse; }
            set { reverse = value; }
        }
        #endregion

        /// <summary>
        /// Expects the body alone, starting at index 0 and at least 59 bytes long; a shorter array
        /// makes GetString or BlockCopy throw. Field offsets are 0 (QueryTime), 8 (QueryType), 9
        /// (QueryCode), 19 through 47 in steps of 4 (counters) and 51 (Reverse). Strings are
        /// decoded at full width, so trailing zero bytes stay in them as '\0' characters.
        /// </summary>
        public SMGP_Query_Resp(byte[] bytes)
        {
            int position = 0;

            //queryTime
            this.queryTime = System.Text.Encoding.ASCII.GetString(bytes, position, 8);
            position += 8;

            //queryType
            this.queryType = bytes[position];
            position += 1;

            //queryCode
            this.queryCode = System.Text.Encoding.ASCII.GetString(bytes, position, 10);
            position += 10;

            //mT_TLMsg
            byte[] tempBytes = new byte[4];
            // The same 4-byte scratch array is reused for every counter; each BlockCopy overwrites
            // all four bytes before the reverse, so nothing from the previous counter leaks
            // through.
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            // Reversing turns the wire's most-significant-first order into the order BitConverter
            // reads on a little-endian host: wire bytes 00 00 01 02 become 02 01 00 00, which
            // ToUInt32 reads as 258.
            Array.Reverse(tempBytes);
            this.mT_TLMsg = BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            //mT_TLUsr
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            this.mT_TLUsr = BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            //mT_Scsp
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            this.mT_Scsp = BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            //mT_WT
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            this.mT_WT = BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            //mT_FL
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            this.mT_FL = BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            //mO_Scs
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            this.mO_Scs = BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            //mO_WT
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            this.mO_WT = BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            //mO_FL
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            this.mO_FL = BitConverter.ToUInt32(tempBytes, 0);
            // After this step position is 51, so the Reverse field occupies the last 8 bytes, 51
            // through 58.
            position += 4;

            //reverse
            this.reverse = System.Text.Encoding.ASCII.GetString(bytes, position, 8);
        }
        public SMGP_Query_Resp()
        {
        }

        /// <summary>
        /// 将SMGP_Query_Resp 转换为 byte
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToBytes()
        {
            // Writes into a fresh zero-filled 59-byte array, so a string shorter than its field is
            // padded with zero bytes. QueryTime, QueryCode and Reverse must be non-null, because
            // Encoding.GetBytes throws on null.
            int position = 0;
            byte[] tempBytes;
            byte[] resultBytes = new byte[Length];

            //queryTime
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.queryTime);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            // The position advances by the field width rather than by the encoded length, so every
            // following field lands at its fixed offset whatever the string length.
            position += 8;

            //queryType
            resultBytes[position] = (byte)this.queryType;
            // QueryType is written as one byte; values 0–255 round-trip unchanged.
            position += 1;

            //queryCode
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.queryCode);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 10;

            //mT_TLMsg
            tempBytes = BitConverter.GetBytes(this.mT_TLMsg);
            // BitConverter.GetBytes gives host byte order; reversing produces the
            // most-significant-first order the constructor expects, so 258 is written as 00 00 01
            // 02.
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            //mT_TLUsr
            tempBytes = BitConverter.GetBytes(this.mT_TLUsr);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            //mT_Scsp
            tempBytes = BitConverter.GetBytes(this.mT_Scsp);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            //mT_WT
            tempBytes = BitConverter.GetBytes(this.mT_WT);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            //mT_FL
            tempBytes = BitConverter.GetBytes(this.mT_FL);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            //mO_Scs
            tempBytes = BitConverter.GetBytes(this.mO_Scs);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            //mO_WT
            tempBytes = BitConverter.GetBytes(this.mO_WT);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            //mO_FL
            tempBytes = BitConverter.GetBytes(this.mO_FL);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);
            position += 4;

            //reverse
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.reverse);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);

            return resultBytes;
        }
    }
}
