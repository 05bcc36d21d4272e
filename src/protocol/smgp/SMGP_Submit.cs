/*
 * Converts a variable-length submit message body between bytes and typed fields. The byte-array
 * constructor decodes a body that starts at index 0, ToBytes encodes the fields back in the same
 * order, and ToReultBytes prepends the serialised Header. The body is a 114-byte fixed part, plus
 * one 21-byte slot per destination number, plus the encoded message content. Text fields are ASCII
 * in fixed-width slots and numeric fields are single bytes. In both directions Util.GetMsgEncoding
 * chooses the content's text encoding from MsgFormat, so a body decodes with the same encoding it
 * was encoded with.
 */
using System;
using System.Text;
using IxraTor.util;

namespace IxraTor.protocol.smgp
{
    /// <summary>
    /// 提交短信息命令
    /// </summary>
    public class SMGP_Submit
    {
        //消息长度
        public const int Length = 114;

        /// <summary>
        /// 信息类型:消息类型参考见附录A。0、3-9为预留。
        /// 对于提交（源->SMGW）,1:需要状态报告;2:需要MO消息;其它的数值不适用:00:发给个人
        /// </summary>
        private uint msgType;

        /// <summary>
        /// 状态报告标志:目的->SMGW时有效。0:固定为0，SMGW不回送状态报告
        /// </summary>
        private uint needReport;

        /// <summary>
        /// 优先级:0:低优先级,1:中优先级,2:高优先级,3:最高优先级
        /// </summary>
        private uint priority;

        /// <summary>
        ///业务服务类型:内容由SP定义
        /// </summary>
        private string serviceID;

        /// <summary>
        /// 资费类型:参考附录B各种业务计费说明
        /// </summary>
        private string feeType;

        /// <summary>
        /// 代收费用:BCD编码格式 ,1	分;256	元
        /// 一般此值为0，实际费用由MC决定，操作费中体现,在对称计费方式下，由被计费用户上交给SP的费用
        /// </summary>
        private string feeCode;

        /// <summary>
        /// SP指定资费:资费类型字段为01时，该域表示该条短消息的收费值，单位是分；
        /// 资费类型字段为02时，该域表示月租费的值，单位是分；资费类型字段为03时，该域表示赠送话费的值，单位是分
        /// </summary>
        private string fixedFee;

        /// <summary>
        ///信息格式:0:ASCII串;3:短信写卡操作;4:二进制信息;8:UCS2编码;15:含GB汉字
        /// </summary>
        private uint msgFormat;

        /// <summary>
        /// 存活有效期:格式遵循SMPP3.3协议，以3.4.4.5.6节所述方式使用
        /// </summary>
        private string validTime;

        /// <summary>
        /// 定时发送时间:格式遵循SMPP3.3协议，以3.4.4.5.6节所述方式使用
        /// </summary>
        private string atTime;

        /// <summary>
        /// 源号码:SP的服务代码或前缀为服务代码的长号码, 网关将该号码完整的填到SMPP协议Submit_SM消息相应的source_addr字段，
        /// 该号码最终在用户手机上显示为短消息的主叫号码
        /// </summary>
        private string srcTermID;

        /// <summary>
        /// 计费用户号码:不计费用户为空,SP的服务代码或前缀为服务代码的长号码,  该号码最终在用户手机上显示为短消息的主叫号码
        /// </summary>
        private string chargeTermID;

        /// <summary>
        /// 目的号码总数:≤100
        /// </summary>
        private uint destTermIDCount;

        /// <summary>
        /// 目的号码:接收短消息的手机号, 手机号码前加“86”国别码
        /// </summary>
        private string[] destTermID;

        /// <summary>
        ///消息长度
        /// </summary>
        private uint msgLength;

        /// <summary>
        /// 消息内容 :消息格式的内容
        /// </summary>
        private string msgContent;

        /// <summary>
        /// 保留
        /// </summary>
        private string reserve;

        /// <summary>
        /// 消息头
        /// </summary>
        private SMGP_Message_Header header;

        /// <summary>
        /// 信息类型:消息类型参考见附录A。0、3-9为预留。
        /// 对于提交（源->SMGW）,1:需要状态报告;2:需要MO消息;其它的数值不适用:00:发给个人
        /// </summary>
        public uint MsgType
        {
            get
            {
                return this.msgType;
            }
            set
            {
                this.msgType = value;
            }
        }

        /// <summary>
        /// 状态报告标志:目的->SMGW时有效。0:固定为0，SMGW不回送状态报告
        /// </summary>
        public uint NeedReport
        {
            get
            {
                return this.needReport;
            }
            set
            {
                this.needReport = value;
            }
        }

        /// <summary>
        /// 优先级:0:低优先级,1:中优先级,2:高优先级,3:最高优先级
        /// </summary>
        public uint Priority
        {
            get
            {
                return this.priority;
            }
            set
            {
                this.priority = value;
            }
        }

        /// <summary>
        ///业务服务类型:内容由SP定义
        /// </summary>
        public string ServiceID
        {
            get
            {
                return this.serviceID;
            }
            set
            {
                this.serviceID = value;
            }
        }

        /// <summary>
        /// 资费类型:参考附录B各种业务计费说明
        /// </summary>
        public string FeeType
        {
            get
            {
                return this.feeType;
            }
            set
            {
                this.feeType = value;
            }
        }

        /// <summary>
        /// 代收费用:BCD编码格式 ,1	分;256	元
        /// 一般此值为0的，实际费用由MC决定，操作费中体现,在对称计费方式下，由被计费用户上交给SP的费用
        /// </summary>
        public string FeeCode
        {
            get
            {
                return this.feeCode;
            }
            set
            {
                this.feeCode = value;
            }
        }

        /// <summary>
        /// SP指定资费:资费类型字段为01时，该域表示该条短消息的收费值，单位是分；
        /// 资费类型字段为02时，该域表示月租费的值，单位是分；资费类型字段为03时，该域表示赠送话费的值，单位是分
        /// </summary>
        public string FixedFee
        {
            get
            {
                return this.fixedFee;
            }
            set
            {
                this.fixedFee = value;
            }
        }

        /// <summary>
        ///信息格式:0:ASCII串;3:短信写卡操作;4:二进制信息;8:UCS2编码;15:含GB汉字
        /// </summary>
        public uint MsgFormat
        {
            get
            {
                return this.msgFormat;
            }
            set
            {
                this.msgFormat = value;
            }
        }

        /// <summary>
        /// 存活有效期:格式遵循SMPP3.3协议，以3.4.4.5.6节所述方式使用
        /// </summary>
        public string ValidTime
        {
            get
            {
                return this.validTime;
            }
            set
            {
                this.validTime = value;
            }
        }

        /// <summary>
        /// 定时发送时间:格式遵循SMPP3.3协议，以3.4.4.5.6节所述方式使用
        /// </summary>
        public string AtTime
        {
            get
            {
                return this.atTime;
            }
            set
            {
                this.atTime = value;
            }
        }

        /// <summary>
        /// 源号码:SP的服务代码或前缀为服务代码的长号码, 网关将该号码完整的填到SMPP协议Submit_SM消息相应的source_addr字段，
        /// 该号码最终在用户手机上显示为短消息的主叫号码
        /// </summary>
        public string SrcTermID
        {
            get
            {
                return this.srcTermID;
            }
            set
            {
                this.srcTermID = value;
            }
        }

        /// <summary>
        /// 计费用户号码:不计费用户为空,SP的服务代码或前缀为服务代码的长号码,  该号码最终在用户手机上显示为短消息的主叫号码
        /// </summary>
        public string ChargeTermID
        {
            get
            {
                return this.chargeTermID;
            }
            set
            {
                this.chargeTermID = value;
            }
        }

        /// <summary>
        /// 目的号码总数:≤100
        /// </summary>
        public uint DestTermIDCount
        {
            get
            {
                return this.destTermIDCount;
            }
            set
            {
                this.destTermIDCount = value;
            }
        }

        /// <summary>
        /// 目的号码:接收短消息的手机号, 手机号码前加“86”国别码
        /// </summary>
        public string[] DestTermID
        {
            get
            {
                return this.destTermID;
            }
            set
            {
                this.destTermID = value;
            }
        }

        /// <summary>
        ///消息长度
        /// </summary>
        public uint MsgLength
        {
            get
            {
                return this.msgLength;
            }
            set
            {
                this.msgLength = value;
            }
        }

        /// <summary>
        /// 消息内容 :消息格式的内容
        /// </summary>
        public string MsgContent
        {
            get
            {
                return this.msgContent;
            }
            set
            {
                this.msgContent = value;
            }
        }

        /// <summary>
        /// 保留
        /// </summary>
        public string Reserve
        {
            get
            {
                return this.reserve;
            }
            set
            {
                this.reserve = value;
            }
        }


        /// <summary>
        /// 构造方法
        /// </summaray>
        public SMGP_Submit(byte[] bytes)
        {
            // Offsets for the fixed fields are MsgType 0, NeedReport 1, Priority 2, ServiceID 3,
            // FeeType 13, FeeCode 15, FixedFee 21, MsgFormat 27, ValidTime 28, AtTime 45,
            // SrcTermID 62, ChargeTermID 83 and DestTermIDCount 104. The destination slots start
            // at 105, and everything after them shifts with the count and the content length. The
            // header is not part of these bytes, so Header stays null until it is set.
            int position = 0;

            //msgType
            msgType = bytes[position];
            // The one-byte fields are widened to uint, so they always decode as 0–255.
            position += 1;

            //needReport
            needReport = bytes[position];
            position += 1;

            //priority
            priority = bytes[position];
            position += 1;

            //serviceID
            byte[] tempBytes = new byte[10];
            // Each text field gets a new array of exactly its width, and the whole array is
            // decoded, so zero padding shows up as trailing '\0' characters; nothing trims them.
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 10);
            serviceID = System.Text.Encoding.ASCII.GetString(tempBytes);
            position += 10;

            //feeType
            tempBytes = new byte[2];
            // FeeType, FeeCode and FixedFee are kept as text of widths 2, 6 and 6, not converted
            // to numbers.
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 2);
            feeType = System.Text.Encoding.ASCII.GetString(tempBytes);
            position += 2;

            //feeCode
            tempBytes = new byte[6];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 6);
            feeCode = System.Text.Encoding.ASCII.GetString(tempBytes);
            position += 6;

            //fixedFee
            tempBytes = new byte[6];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 6);
            fixedFee = System.Text.Encoding.ASCII.GetString(tempBytes);
            position += 6;

            //msgFormat
            msgFormat = bytes[position];
            // MsgFormat is read here, before the content, because the content decode further down
            // picks its encoding from it.
            position += 1;

            //validTime
            tempBytes = new byte[17];
            // ValidTime and AtTime are kept as their raw 17-character ASCII text; no date parsing
            // is done here.
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 17);
            validTime = System.Text.Encoding.ASCII.GetString(tempBytes);
            position += 17;

            //atTime
            tempBytes = new byte[17];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 17);
            atTime = System.Text.Encoding.ASCII.GetString(tempBytes);
            position += 17;

            //srcTermID
            tempBytes = new byte[21];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 21);
            srcTermID = System.Text.Encoding.ASCII.GetString(tempBytes);
            position += 21;

            //chargeTermID
            tempBytes = new byte[21];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 21);
            chargeTermID = System.Text.Encoding.ASCII.GetString(tempBytes);
            position += 21;

            //destTermIDCount
            destTermIDCount = bytes[position];
            // The count is a single byte, so at most 255 destination slots are read, and it alone
            // decides how many 21-byte slots follow.
            position += 1;

            //destTermID
            destTermID = new string[destTermIDCount];
            for (int i = 0; i < destTermIDCount; i++)
            {
                // Slot i starts at 105 + 21·i; for two destinations the slots cover 105–146.
                tempBytes = new byte[21];
                Buffer.BlockCopy(bytes, position, tempBytes, 0, 21);
                destTermID[i] = System.Text.Encoding.ASCII.GetString(tempBytes);
                position += 21;
            }

            //msgLength
            msgLength = bytes[position];
            // The content length is one byte, so decoded content is at most 255 bytes. With two
            // destinations the length byte sits at 147 and the content starts at 148.
            position += 1;

            //msgContent
            tempBytes = new byte[msgLength];
            // MsgLength counts bytes, which need not match the number of characters in the decoded
            // MsgContent string.
            Buffer.BlockCopy(bytes, position, tempBytes, 0, (int)msgLength);

            this.msgContent = Util.GetMsgEncoding(this.msgFormat).GetString(tempBytes);
            // Position advances by MsgLength bytes, so Reserve is found right after content of any
            // length.
            position += (int)msgLength;

            //reserve
            tempBytes = new byte[8];
            // Reserve is the final 8 bytes. With two destinations and 10 content bytes it spans
            // 158–165, making a 166-byte body, which matches 2·21 + 10 + 114.
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 8);
            reserve= System.Text.Encoding.ASCII.GetString(tempBytes);

        }


        /// <summary>
        /// 消息头
        /// </summary>
        public SMGP_Message_Header Header
        {
            get
            {
                return this.header;
            }
            set
            {
                this.header = value;
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public SMGP_Submit()
        {

        }


        /// <summary>
        /// 将SMGP_Submit 转换为 byte
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToBytes()
        {
            // Requires every string field and DestTermID to be non-null, since Encoding.GetBytes
            // and the foreach throw on null.
            byte[] tempBytes;

            //消息内容
            byte[] msgContentbytes = Util.GetMsgEncoding(this.msgFormat).GetBytes(this.msgContent);

            // The total is the fixed part plus 21 bytes per destination plus the encoded content,
            // which is why the content is encoded first. For example, 3 destinations and 20
            // content bytes give 3·21 + 20 + 114 = 197.
            int totalLength=(int)(destTermIDCount * 21+msgContentbytes.Length+Length);


            int position = 0;
            // A new array is zero-filled, so text shorter than its slot is padded with zero bytes.
            byte[] resultBytes = new byte[totalLength];


            //msgType
            resultBytes[position] = (byte)this.msgType;
            position += 1;

            //needReport
            resultBytes[position] = (byte)this.needReport;
            position += 1;

            //priority
            resultBytes[position] = (byte)this.priority;
            position += 1;

            //serviceID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.serviceID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            // Position moves by the slot width, not the encoded length, keeping later fields at
            // the same offsets the constructor reads.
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
            position += 17;

            //atTime
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.atTime);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 17;

            //srcTermID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.srcTermID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 21;

            //chargeTermID
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.chargeTermID);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 21;
            
            //destTermIDCount
            resultBytes[position] = (byte)this.destTermIDCount;
            // The count byte comes from DestTermIDCount, while the loop below writes every element
            // of DestTermID and the buffer was sized from DestTermIDCount, so callers keep the
            // count equal to the array length.
            position += 1;

            // Number i is copied at offset 105 + 21·i; a number shorter than 21 bytes leaves the
            // rest of its slot zero.
            foreach(string str in this.destTermID)
            {
                //destTermID
                tempBytes = System.Text.Encoding.ASCII.GetBytes(str);
                Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
                position += 21;
            }

            //msgLength
            resultBytes[position] = (byte)msgContentbytes.Length;
            // The length byte is taken from the encoded content, not from the MsgLength property,
            // so MsgLength has no effect on the output.
            position += 1;

            //msgContent
            Buffer.BlockCopy(msgContentbytes, 0, resultBytes, position, msgContentbytes.Length);
            // Position now points at the start of the 8-byte Reserve slot, the last bytes of the
            // body.
            position += msgContentbytes.Length;


            //Reserve
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this.reserve);
            // The Reserve text is copied right after the content, into the final 8 bytes of the
            // buffer.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);

            return resultBytes;
        }


        /// <summary>
        /// 将SMGP_Submit 连同消息头转换为 byte
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToReultBytes()
        {

            // Header must be set first, because the constructors never fill it. The header is
            // serialised and placed in front of the body, with exactly SMGP_Message_Header.Length
            // header bytes copied.
            byte[] headBytes = this.header.ToBytes();
            byte[] bodyBytes = this.ToBytes();
            byte[] resultBytes = new byte[headBytes.Length + bodyBytes.Length];
            Buffer.BlockCopy(headBytes, 0, resultBytes, 0, SMGP_Message_Header.Length);
            // Copying the body at SMGP_Message_Header.Length places it immediately after the
            // header, so the result length is header length plus body length.
            Buffer.BlockCopy(bodyBytes, 0, resultBytes, SMGP_Message_Header.Length, bodyBytes.Length);
            return resultBytes;
        }

    }
    

}
