/*
 * Converts the Forward response body, a 10-byte ASCII message ID followed by a 4-byte status, to
 * and from bytes.
 */
using System;
using System.Security.Cryptography;
using IxraTor.util;
using IxraTor.protocol;
using IxraTor.protocol.smgp;
using IxraTor.events;

namespace IxraTor.protocol.smgp
{
    public class SMGP_Forward_Resp
    {
        private string msgID;
        private uint status;

        public string MsgID { get { return msgID; } set { msgID = value; } }
        public uint Status { get { return status; } set { status = value; } }

        /// <summary>
        /// 10 bytes of MsgID plus 4 bytes of Status.
        /// </summary>
        public const int Length = 14;

        public SMGP_Forward_Resp(byte[] bytes)
        {
            int position = 0;

            //msgID
            this.msgID = System.Text.Encoding.ASCII.GetString(bytes, position, 10);
            position += 10;

            //status
            byte[] tempBytes = new byte[4];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            // The wire holds Status most-significant byte first, and BitConverter follows the
            // machine's byte order, so the reversal reads it correctly on a little-endian machine:
            // bytes 00 00 00 01 give 1.
            Array.Reverse(tempBytes);
            this.status = BitConverter.ToUInt32(tempBytes, 0);
        }

        public SMGP_Forward_Resp()
        {
        }

        public byte[] ToBytes()
        {
            int position = 0;
            byte[] tempBytes;
            byte[] resultBytes = new byte[Length];

            //msgID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.msgID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 10;

            //status
            tempBytes = BitConverter.GetBytes(this.status);
            // The same reversal in the other direction, so on a little-endian machine Status 1 is
            // written as 00 00 00 01.
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);

            return resultBytes;
        }
    }
}
