/*
 * Parses and builds the body of an SMGP Forward message as a flat layout of fixed-width ASCII text
 * fields, single-octet numeric fields and one variable-length content field. The byte constructor
 * walks the buffer with a running offset, and ToBytes writes the same fields in the same order and
 * widths, so the two must change together. The fixed fields add up to the 160 bytes in Length.
 * Only the content varies: its size comes from the length octet just before it, and its text
 * encoding is the one Util.GetMsgEncoding returns for MsgFormat. An instance made with the empty
 * constructor needs every string property set before ToBytes is called.
 */
using System;
using System.Security.Cryptography;
using IxraTor.util;
using IxraTor.protocol;
using IxraTor.protocol.smgp;
using IxraTor.events;

namespace IxraTor.protocol.smgp
{
    //Forward消息的消息体定义如下(见表7)：
    //MSG_ID 10 Short消息流水号，顺序累加，步长为1，循环使用（一对请求和应答消息的流水号必须相同）
    //DestSMGWNo 6 目的网管节点代码
    //SrcSMGWNo 6 源网管节点代码
    //SMCNo 6
    //SMC或CMGW接收此消息时，本参数标识一条Deliver消息或Report消息的来源SMC的编码
    //MsgType 1 GSM_SACP_Submit：0GSM_SACP_Deliver：1
    //ReportFlag 1 状态报告标志：0该条消息只有最后出错时要返回状态报告；
    //1该条消息无论最后是否成功都要返回状态报告
    //Priority 1 短消息发送优先级 0-3：低、中、高、特级
    //ServiceID 10 业务标识，是数字、字母和符号的组合
    //FeeType 2 计费类型
    //FeeCode 6 资费（以分为单位）
    //FixedFee 6 包月费/封顶费（以分为单位）
    //MsgFormat 1 短消息格式：0：ASCII串；3：短信写卡操作；4：二进制信息；8：UCS2编码；15：含GBK汉字
    //ValidTime 16 有效时间，格式遵循SMPP3.3协议
    //AtTime 16 定时发送时间，格式遵循SMPP3.3协议
    //SrcTermID 21 源终端MSISDN号码（状态报告时此项为SP的服务代码或主叫号码）
    //DestTermID 21 目的终端MSISDN号码(SP发送时此项为SP的服务代码或接收此短消息的手机号码)
    //ChargeTermID 21 计费用户号码
    //MsgLength 1 短消息长度
    //MsgContent 1~255短消息内容  
    //Reserve 8 保留，扩展用

    public class SMGP_Forward
    {
        /// <summary>
        /// The string fields keep the fixed-width text exactly as decoded, so any padding
        /// characters from the wire, such as trailing spaces or NULs, stay in the value; nothing
        /// here trims them.
        /// </summary>
        private string msgID;
        private string destSMGWNo;
        private string srcSMGWNo;
        private string sMCNo;
        /// <summary>
        /// Each uint field is one octet on the wire: parsing widens the byte, and ToBytes casts
        /// back to byte, which keeps only the low 8 bits.
        /// </summary>
        private uint msgType;
        private uint reportFlag;
        private uint priority;
        private string serviceID;
        private string feeType;
        private string feeCode;
        private string fixedFee;
        private uint msgFormat;
        private string validTime;
        private string atTime;
        private string srcTermID;
        private string destTermID;
        private string chargeTermID;
        /// <summary>
        /// Parsing sets msgLength from the wire, but ToBytes ignores it and writes the encoded
        /// content's byte count instead.
        /// </summary>
        private uint msgLength;
        private string msgContent;
        private string reserve;
        public string MsgID { get { return msgID; } set { msgID = value; } }
        public string DestSMGWNo { get { return destSMGWNo; } set { destSMGWNo = value; } }
        public string SrcSMGWNo { get { return srcSMGWNo; } set { srcSMGWNo = value; } }
        public string SMCNo { get { return sMCNo; } set { sMCNo = value; } }
        public uint MsgType { get { return msgType; } set { msgType = value; } }
        public uint ReportFlag { get { return reportFlag; } set { reportFlag = value; } }
        public uint Priority { get { return priority; } set { priority = value; } }
        public string ServiceID { get { return serviceID; } set { serviceID = value; } }
        public string FeeType { get { return feeType; } set { feeType = value; } }
        public string FeeCode { get { return feeCode; } set { feeCode = value; } }
        public string FixedFee { get { return fixedFee; } set { fixedFee = value; } }
        public uint MsgFormat { get { return msgFormat; } set { msgFormat = value; } }
        public string ValidTime { get { return validTime; } set { validTime = value; } }
        public string AtTime { get { return atTime; } set { atTime = value; } }
        public string SrcTermID { get { return srcTermID; } set { srcTermID = value; } }
        public string DestTermID { get { return destTermID; } set { destTermID = value; } }
        public string ChargeTermID { get { return chargeTermID; } set { chargeTermID = value; } }
        public uint MsgLength { get { return msgLength; } set { msgLength = value; } }
        public string MsgContent { get { return msgContent; } set { msgContent = value; } }
        public string Reserve { get { return reserve; } set { reserve = value; } }

        /// <summary>
        /// 除短消息内容以外的消息体长度
        /// </summary>
        public const int Length = 160;

        /// <summary>
        /// Offsets count from index 0, so bytes must begin at the first body byte and hold at least
        /// 160 plus the content length. A buffer that is too short makes GetString throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public SMGP_Forward(byte[] bytes)
        {
            // position is the read offset, and each field advances it by its fixed width; after
            // MsgID (10), DestSMGWNo (6), SrcSMGWNo (6) and SMCNo (6) it is 28, where MsgType is
            // read.
            int position = 0;

            //msgID
            this.msgID = System.Text.Encoding.ASCII.GetString(bytes, position, 10);
            position += 10;

            //destSMGWNo
            this.destSMGWNo = System.Text.Encoding.ASCII.GetString(bytes, position, 6);
            position += 6;

            //srcSMGWNo
            this.srcSMGWNo = System.Text.Encoding.ASCII.GetString(bytes, position, 6);
            position += 6;

            //sMCNo
            this.sMCNo = System.Text.Encoding.ASCII.GetString(bytes, position, 6);
            position += 6;

            //msgType
            this.msgType = bytes[position];
            position += 1;

            //reportFlag
            this.reportFlag = bytes[position];
            position += 1;

            //priority
            this.priority = bytes[position];
            position += 1;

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

            //msgFormat
            this.msgFormat = bytes[position];
            position += 1;

            //validTime
            this.validTime = System.Text.Encoding.ASCII.GetString(bytes, position, 16);
            position += 16;

            //atTime
            this.atTime = System.Text.Encoding.ASCII.GetString(bytes, position, 16);
            position += 16;

            //srcTermID
            this.srcTermID = System.Text.Encoding.ASCII.GetString(bytes, position, 21);
            position += 21;

            //destTermID
            this.destTermID = System.Text.Encoding.ASCII.GetString(bytes, position, 21);
            position += 21;

            //chargeTermID
            this.chargeTermID = System.Text.Encoding.ASCII.GetString(bytes, position, 21);
            position += 21;

            //msgLength
            this.msgLength = bytes[position];
            position += 1;

            //msgContent
            this.msgContent = Util.GetMsgEncoding(this.msgFormat).GetString(bytes, position, (int)this.msgLength);
            // The content length is the octet at offset 151, so the content starts at 152 and
            // Reserve follows it. With msgLength 5 the content is bytes 152–156 and Reserve is
            // bytes 157–164, giving a 165-byte body. The content decoder depends on the msgFormat
            // octet read at offset 55.
            position += (int)this.msgLength;

            //reserve
            this.reserve = System.Text.Encoding.ASCII.GetString(bytes, position, 8);
        }

        /// <summary>
        /// Leaves strings null and numbers 0, so the caller must fill the properties before
        /// ToBytes.
        /// </summary>
        public SMGP_Forward()
        { 
        }

        /// <summary>
        /// 将SMGP_Forward 转换为 byte，短消息内容按MsgFormat编码，MsgLength为编码后的字节数
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToBytes()
        {
            int position = 0;
            byte[] tempBytes;
            // The content is encoded first because its byte count, not its character count, sizes
            // the buffer and fills the length octet; with an encoding of two bytes per character,
            // 4 characters give 8 bytes.
            byte[] msgContentBytes = Util.GetMsgEncoding(this.msgFormat).GetBytes(this.msgContent);
            // The array starts zeroed, which is what pads the shorter text fields; 8 content bytes
            // give a 168-byte array.
            byte[] resultBytes = new byte[Length + msgContentBytes.Length];

            //msgID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.msgID);
            // Only the encoded bytes are copied, but position advances by the full field width, so
            // a shorter value is left zero-padded. Each value must encode to no more than its
            // width for the next field to land where the parser reads it.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 10;

            //destSMGWNo
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.destSMGWNo);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 6;

            //srcSMGWNo
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.srcSMGWNo);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 6;

            //sMCNo
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.sMCNo);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 6;

            //msgType
            resultBytes[position] = (byte)this.msgType;
            position += 1;

            //reportFlag
            resultBytes[position] = (byte)this.reportFlag;
            position += 1;

            //priority
            resultBytes[position] = (byte)this.priority;
            position += 1;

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

            //msgFormat
            resultBytes[position] = (byte)this.msgFormat;
            position += 1;

            //validTime
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.validTime);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 16;

            //atTime
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.atTime);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 16;

            //srcTermID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.srcTermID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 21;

            //destTermID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.destTermID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 21;

            //chargeTermID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.chargeTermID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 21;

            //msgLength, msgContent
            resultBytes[position] = (byte)msgContentBytes.Length;
            position += 1;
            Buffer.BlockCopy(msgContentBytes, 0, resultBytes, position, msgContentBytes.Length);
            // position now points at Reserve, at 152 plus the content length; with 8 content
            // bytes, Reserve fills bytes 160–167.
            position += msgContentBytes.Length;

            //reserve
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.reserve);
            // Reserve fills the last 8 bytes of the buffer and is zero-padded when shorter.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);

            return resultBytes;
        }
    }
}
