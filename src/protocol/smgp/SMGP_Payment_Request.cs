/*
 * Holds one SMGP payment request body and converts it between an object and a fixed 175-byte
 * layout. The byte-array constructor moves an offset through the input and decodes each field at a
 * fixed width. ToBytes writes the same widths in the same order into a zero-filled buffer, so the
 * two must change together to stay in step. Text fields are ASCII, while PayMsgType, MsgLength and
 * CdrType each take a single raw byte. Neither direction reads or writes a message header: the
 * array starts at the first body byte.
 */
using System;
using IxraTor;
using IxraTor.protocol.smgp.extend;
using IxraTor.sgip.protocol;

namespace IxraTor.protocol.smgp
{
    /// <summary>
    /// 计费请求报文定义
    /// </summary>
    public class SMGP_Payment_Request
    {
        /// <summary>
        /// 消息体长度
        /// </summary>
        public const int Length = 175;
        
        /// <summary>
        /// 计费消息流水号
        /// </summary>
        private string payMsgID ;

        /// <summary>
        /// 计费点类型 0:企业代码最低消费控制 1:个性化定制类（包量计费） 2:互联网类服务 3:流量类服务  
        /// 11: 预约类服务  12: 离散类服务  13: 连续类服务  14: 包周期类服务  
        /// 15:包流量类     16:单播类铃音盒服务  17: 广播类铃音盒服务
        /// </summary>
        private uint payMsgType ;

        /// <summary>
        /// 计费用户号码
        /// </summary>
        private string chargeTermID;

        /// <summary>
        /// 计费SP代码
        /// </summary>
        private string sPCode;

        /// <summary>
        /// 业务源号码
        /// </summary>
        private string srcTermID;

        /// <summary>
        /// 业务目的号码
        /// </summary>
        private string destTermID;

        /// <summary>
        /// 业务代码， 由SP定义
        /// </summary>
        private string serviceID;

        /// <summary>
        /// 计费类型
        /// </summary>
        private string feeType;

        /// <summary>
        /// SP指定号码的资费代码(单位:分)
        /// </summary>
        private string feeCode;

        /// <summary>
        /// 月最大定制金额(单位:分)
        /// </summary>
        private string fixedFee;

        /// <summary>
        /// 优先级
        /// </summary>
        private string priority;

        /// <summary>
        /// 信息长度
        /// </summary>
        private uint msgLength;
        /// <summary>
        /// 计费用户号码归属地区号
        /// </summary>
        private string areaCode;

        /// <summary>
        /// SMG处理本次计费请求消息的节点
        /// </summary>
        private string sMGNo;

        /// <summary>
        /// 计费请求下发网元
        /// </summary>
        private string  nxtNwkNd;
        /// <summary>
        /// 计费请求上发网元
        /// </summary>
        private string preNwkNd;
        /// <summary>
        /// SMG接收到计费消息的时间 格式YYYYMMDDHH24MISSNNNN
        /// </summary>
        private string recvTime;

        /// <summary>
        /// SMG完成话费处理的时间 格式YYYYMMDDHH24MISSNNNN
        /// </summary>
        private string doneTime;

        /// <summary>
        /// 话单类型
        /// </summary>
        private uint cdrType;

        /// <summary>
        /// 保留字段
        /// </summary>
        private string reserve;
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
        /// ToBytes writes this as one byte, so only 0–255 round-trips. A parsed value is always in
        /// that range.
        /// </summary>
        public uint PayMsgType
        {
            get
            {
                return payMsgType;
            }

            set
            {
                payMsgType = value;
            }
        }

        public string ChargeTermID
        {
            get
            {
                return chargeTermID;
            }

            set
            {
                chargeTermID = value;
            }
        }

        public string SPCode
        {
            get
            {
                return sPCode;
            }

            set
            {
                sPCode = value;
            }
        }

        public string SrcTermID
        {
            get
            {
                return srcTermID;
            }

            set
            {
                srcTermID = value;
            }
        }

        public string DestTermID
        {
            get
            {
                return destTermID;
            }

            set
            {
                destTermID = value;
            }
        }

        public string ServiceID
        {
            get
            {
                return serviceID;
            }

            set
            {
                serviceID = value;
            }
        }

        public string FeeType
        {
            get
            {
                return feeType;
            }

            set
            {
                feeType = value;
            }
        }

        public string FeeCode
        {
            get
            {
                return feeCode;
            }

            set
            {
                feeCode = value;
            }
        }

        public string FixedFee
        {
            get
            {
                return fixedFee;
            }

            set
            {
                fixedFee = value;
            }
        }

        public string Priority
        {
            get
            {
                return priority;
            }

            set
            {
                priority = value;
            }
        }

        /// <summary>
        /// This is carried as a plain one-byte field. Neither direction derives it from the length
        /// of any other field.
        /// </summary>
        public uint MsgLength
        {
            get
            {
                return msgLength;
            }

            set
            {
                msgLength = value;
            }
        }

        public string AreaCode
        {
            get
            {
                return areaCode;
            }

            set
            {
                areaCode = value;
            }
        }

        public string SMGNo
        {
            get
            {
                return sMGNo;
            }

            set
            {
                sMGNo = value;
            }
        }

        /// <summary>
        /// This may be left null. ToBytes then skips the copy and leaves its 6 bytes zero. PreNwkNd
        /// is the only other text field that tolerates null.
        /// </summary>
        public string NxtNwkNd
        {
            get
            {
                return nxtNwkNd;
            }

            set
            {
                nxtNwkNd = value;
            }
        }

        public string PreNwkNd
        {
            get
            {
                return preNwkNd;
            }

            set
            {
                preNwkNd = value;
            }
        }

        public string RecvTime
        {
            get
            {
                return recvTime;
            }

            set
            {
                recvTime = value;
            }
        }

        public string DoneTime
        {
            get
            {
                return doneTime;
            }

            set
            {
                doneTime = value;
            }
        }

        /// <summary>
        /// Like PayMsgType, this is serialized as a single byte, so only its low 8 bits are kept.
        /// </summary>
        public uint CdrType
        {
            get
            {
                return cdrType;
            }

            set
            {
                cdrType = value;
            }
        }

        public string Reserve
        {
            get
            {
                return reserve;
            }

            set
            {
                reserve = value;
            }
        }

        /// <summary>
        /// Every text field starts null. All of them except NxtNwkNd and PreNwkNd must be assigned
        /// before ToBytes, because ASCII GetBytes throws ArgumentNullException on null.
        /// </summary>
        public SMGP_Payment_Request()
        {
            
        }
        
        /// <summary>
        /// Decodes a body starting at index 0. The offsets are 0 PayMsgID, 10 PayMsgType, 11
        /// ChargeTermID, 32 SPCode, 40 SrcTermID, 61 DestTermID, 82 ServiceID, 92 FeeType, 94
        /// FeeCode, 100 FixedFee, 106 Priority, 107 MsgLength, 108 AreaCode, 112 SMGNo, 118
        /// NxtNwkNd, 124 PreNwkNd, 130 RecvTime, 148 DoneTime, 166 CdrType and 167 Reserve, which
        /// ends at 175, equal to Length. A shorter input throws, either from GetString or from an
        /// index, instead of producing a partial object.
        /// </summary>
        public SMGP_Payment_Request(byte[] bytes)
        {
            // Text is decoded without trimming. Zero padding bytes become '\0' characters, so a
            // value shorter than its slot comes back with trailing NULs.
            int position = 0;

            //payMsgID
            this.payMsgID = System.Text.Encoding.ASCII.GetString(bytes, position, 10);
            position += 10;

            //payMsgType
            this.payMsgType = bytes[position];
            // PayMsgType is the raw byte value, so it is always 0–255.
            position += 1;

            //chargeTermID
            this.chargeTermID = System.Text.Encoding.ASCII.GetString(bytes, position, 21);
            position += 21;

            //sPCode
            this.sPCode = System.Text.Encoding.ASCII.GetString(bytes, position, 8);
            position += 8;

            //srcTermID
            this.srcTermID = System.Text.Encoding.ASCII.GetString(bytes, position, 21);
            position += 21;

            //destTermID
            this.destTermID = System.Text.Encoding.ASCII.GetString(bytes, position, 21);
            position += 21;

            //serviceID
            this.serviceID = System.Text.Encoding.ASCII.GetString(bytes, position, 10);
            position += 10;

            //feeType
            this.feeType = System.Text.Encoding.ASCII.GetString(bytes, position, 2);
            position += 2;

            //feeCode
            this.feeCode = System.Text.Encoding.ASCII.GetString(bytes, position, 6);
            position += 6;

            //fixedFee
            this.fixedFee = System.Text.Encoding.ASCII.GetString(bytes, position, 6);
            position += 6;

            //priority
            this.priority = System.Text.Encoding.ASCII.GetString(bytes, position, 1);
            position += 1;

            //msgLength
            this.msgLength = bytes[position];
            // MsgLength is a single raw byte, taken as-is.
            position += 1;

            //areaCode
            this.areaCode = System.Text.Encoding.ASCII.GetString(bytes, position, 4);
            position += 4;

            //sMGNo
            this.sMGNo = System.Text.Encoding.ASCII.GetString(bytes, position, 6);
            position += 6;

            //nxtNwkNd
            this.nxtNwkNd = System.Text.Encoding.ASCII.GetString(bytes, position, 6);
            position += 6;

            //preNwkNd
            this.preNwkNd = System.Text.Encoding.ASCII.GetString(bytes, position, 6);
            position += 6;

            //recvTime
            this.recvTime = System.Text.Encoding.ASCII.GetString(bytes, position, 18);
            position += 18;

            //doneTime
            this.doneTime = System.Text.Encoding.ASCII.GetString(bytes, position, 18);
            position += 18;

            //cdrType
            this.cdrType = bytes[position];
            // CdrType is again a single raw byte. The 8-byte Reserve after it is the last field,
            // so position is not advanced further.
            position += 1;

            //reserve
            this.reserve = System.Text.Encoding.ASCII.GetString(bytes, position, 8);
        }

        /// <summary>
        /// 将SMGP_Payment_Request 转换为 byte
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToBytes()
        {
            // Each text value is copied to the start of its slot. Position then jumps by the slot
            // width, not by the number of bytes copied, so every later field keeps its fixed
            // offset. For example, SPCode "1234" fills bytes 32–35 and leaves 36–39 zero.
            int position = 0;
            byte[] tempBytes;
            // A new array is zero-filled, which supplies the padding for short values and for
            // skipped null fields.
            byte[] resultBytes = new byte[Length];

            //payMsgID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.payMsgID);
            // Each value must encode to no more bytes than its slot (10 here), because the copy
            // length comes from the value itself. Non-ASCII characters are encoded as '?'.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 10;

            //payMsgType
            resultBytes[position] = (byte)this.payMsgType;
            // The cast keeps only the low 8 bits. For example, a PayMsgType of 300 is written as
            // 44 and 256 as 0.
            position += 1;

            //chargeTermID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.chargeTermID);
            // ChargeTermID must fit its 21-byte slot, which ends at offset 32.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 21;

            //sPCode
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.sPCode);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 8;

            //srcTermID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.srcTermID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 21;

            //destTermID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.destTermID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 21;

            //serviceID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.serviceID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 10;

            //feeType
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.feeType);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 2;

            //feeCode
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.feeCode);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 6;

            //fixedFee
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.fixedFee);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 6;

            //priority
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.priority);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 1;

            //msgLength
            resultBytes[position] = (byte)this.msgLength;
            // MsgLength goes through the same byte cast, so values above 255 wrap.
            position += 1;

            //areaCode
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.areaCode);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 4;

            //sMGNo
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.sMGNo);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 6;

            //nxtNwkNd
            if (this.nxtNwkNd != null)
            {
                // The copy runs only when a value is present. A null NxtNwkNd leaves bytes 118–123
                // zero.
                tempBytes = System.Text.Encoding.ASCII.GetBytes(this.nxtNwkNd);
                Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            }
            // This advance sits outside the if, so a null value still reserves its slot and
            // PreNwkNd stays at offset 124.
            position += 6;

            //preNwkNd
            if (this.preNwkNd != null)
            {
                tempBytes = System.Text.Encoding.ASCII.GetBytes(this.preNwkNd);
                Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            }
            // This also advances unconditionally, which keeps RecvTime at offset 130 whether or
            // not PreNwkNd was written.
            position += 6;

            //recvTime
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.recvTime);
            // RecvTime fills an 18-byte slot. It must not encode longer than that, or it would run
            // into DoneTime at 148.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 18;

            //doneTime
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.doneTime);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 18;

            //cdrType
            resultBytes[position] = (byte)this.cdrType;
            // CdrType sits at offset 166 and is followed only by the 8-byte Reserve.
            position += 1;

            //reserve
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.reserve);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);

            // The result is exactly Length bytes, in the layout the byte-array constructor reads
            // back. Text comes back padded with '\0' up to each slot width.
            return resultBytes;
        }
    }
}
