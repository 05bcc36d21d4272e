/*
 * Holds a 25-byte payment confirmation body and converts it to and from bytes. The byte-array
 * constructor and ToBytes walk the same fixed widths in the same order, so both must change
 * together. PayMsgID, FeeAddr and Feserve are ASCII text, and ReportStatus is one raw byte.
 */
using System;

namespace IxraTor.protocol.smgp.extend
{
    /// <summary>
    /// SMGP_Payment_Request.fee_type为05时计费接入方查询,
    /// 如需要扩展其他内容,请继承该类
    /// </summary>
    public class Payment_Affirm
    {
        /// <summary>
        /// 消息体长度：PayMsgID 10、ReportStatus 1、FeeAddr 6、Feserve 8
        /// </summary>
        public const int Length = 25;

        /// <summary>
        /// 计费消息流水号
        /// </summary>
        private string payMsgID;
        /// <summary>
        /// 状态报告(0:计费成功,1:计费失败,2:零话单,3:用户暂时不能收包,4:用户已停机)
        /// </summary>
        private uint reportStatus;
        /// <summary>
        /// 计费请求下发网元
        /// </summary>
        private string feeAddr;
        /// <summary>
        /// 保留字段
        /// </summary>
        private string feserve;

        public string PayMsgID
        {
            get
            {
                return payMsgID;
            }

            set
            {
                payMsgID = value;
            }
        }

        /// <summary>
        /// This is serialized as one byte, so only 0–255 round-trips. For example, 257 is written
        /// as 1.
        /// </summary>
        public uint ReportStatus
        {
            get
            {
                return reportStatus;
            }

            set
            {
                reportStatus = value;
            }
        }

        public string FeeAddr
        {
            get
            {
                return feeAddr;
            }

            set
            {
                feeAddr = value;
            }
        }

        public string Feserve
        {
            get
            {
                return feserve;
            }

            set
            {
                feserve = value;
            }
        }

        /// <summary>
        /// Reads from index 0 at offsets 0, 10, 11 and 17. Input shorter than 25 bytes throws, and
        /// text keeps any zero padding as '\0' characters.
        /// </summary>
        public Payment_Affirm(byte[] bytes)
        {
            int position = 0;

            //payMsgID
            this.payMsgID = System.Text.Encoding.ASCII.GetString(bytes, position, 10);
            position += 10;

            //reportStatus
            this.reportStatus = bytes[position];
            position += 1;

            //feeAddr
            this.feeAddr = System.Text.Encoding.ASCII.GetString(bytes, position, 6);
            position += 6;

            //feserve
            this.feserve = System.Text.Encoding.ASCII.GetString(bytes, position, 8);
        }

        /// <summary>
        /// All text fields start null. Each must be set before ToBytes, because ASCII GetBytes
        /// throws on null.
        /// </summary>
        public Payment_Affirm()
        {
        }

        /// <summary>
        /// 将Payment_Affirm 转换为 byte
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToBytes()
        {
            // Values are copied to the start of each slot in a zero-filled array, and position
            // advances by the slot width. Each value must fit its slot (10, 6 and 8 bytes), and
            // shorter ones leave trailing zeros.
            int position = 0;
            byte[] tempBytes;
            byte[] resultBytes = new byte[Length];

            //payMsgID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.payMsgID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 10;

            //reportStatus
            resultBytes[position] = (byte)this.reportStatus;
            position += 1;

            //feeAddr
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.feeAddr);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 6;

            //feserve
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.feserve);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);

            // The output has the layout the byte-array constructor expects.
            return resultBytes;
        }
    }
}
