/*
 * Converts a 14-byte submit response body between bytes and fields: a 10-byte ASCII MsgID followed
 * by a 4-byte Status stored most-significant byte first. ToReultBytes prepends the serialised
 * Header, which must be set beforehand because the byte constructor never fills it.
 */
using System;
using System.Text;

namespace IxraTor.protocol.smgp
{
    public class SMGP_Submit_Resp
    {

        public const int Length = 14;

        //响应编码
        private string msgID;
        private UInt32 status;
        private SMGP_Message_Header header;

        public string MsgID
        {
            get { return this.msgID; }
            set { this.msgID = value; }
        }
        public UInt32 Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        /// <summary>
        /// Expects the body alone, at least 14 bytes from index 0. MsgID is decoded at full width,
        /// so zero padding stays in it as '\0' characters.
        /// </summary>
        public SMGP_Submit_Resp(byte[] bytes)
        {
            int position = 0;

            //msgID
            this.msgID = System.Text.Encoding.ASCII.GetString(bytes, position, 10);
            position += 10;

            //status
            byte[] tempBytes = new byte[4];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            // Reversing converts the wire order for BitConverter on a little-endian host: bytes 00
            // 00 00 01 give Status 1.
            Array.Reverse(tempBytes);
            this.status = BitConverter.ToUInt32(tempBytes, 0);
        }

        public SMGP_Submit_Resp()
        {
        }


        /// <summary>
        /// 将SMGP_Submit_Resp 转换为 byte
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToBytes()
        {
            int position = 0;
            byte[] resultBytes = new byte[Length];

            byte[] tempBytes = System.Text.Encoding.ASCII.GetBytes(this.msgID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            // Position moves by the full 10-byte slot, so a shorter MsgID leaves zero bytes behind
            // it; MsgID must be non-null.
            position += 10;

            tempBytes = System.BitConverter.GetBytes(this.status);
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);

            return resultBytes;

        }

        public SMGP_Message_Header Header
        {
            get { return header; }
            set { header = value; }
        }
        
        public byte[] ToReultBytes()
        {
            byte[] headBytes = this.header.ToBytes();
            byte[] bodyBytes = this.ToBytes();
            byte[] resultBytes = new byte[SMGP_Message_Header.Length + Length];
            Buffer.BlockCopy(headBytes, 0, resultBytes, 0, SMGP_Message_Header.Length);
            Buffer.BlockCopy(bodyBytes, 0, resultBytes, SMGP_Message_Header.Length, bodyBytes.Length);
            return resultBytes;
        }
    }
}
