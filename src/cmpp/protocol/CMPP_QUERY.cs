/*
 * Builds the 39-byte CMPP query request from a date, a query type, a query code and a reserve
 * string. The constructor formats the date and creates a header whose total length is 39. ToBytes
 * writes the header at offset 0 and then the body fields at fixed offsets into a zero-filled
 * buffer. ToString renders the same fields for debugging. The object is read-only once
 * constructed.
 */
using System;
using System.Text;

using IxraTor.util;

namespace IxraTor.cmpp.protocol
{
    /// <summary>
    /// QUERY——用于被计费用户查询自己当前的消费金额
	///
    ///作用：
    ///由源地址主动向ISMG发出的查询业务功能，
    ///目前主要支持的查询功能有话费查询、与状态报告相关的业务类的消息查询。
    ///
    ///逻辑：
	///源地址发送CMPP_QUERY消息，告诉服务器要查何种信息，服务器回应CMPP_QUERY_RESP消息，把相应结果返回。
    ///
	///1) QueryTime为时间格式为YYYYMMDD,
    ///2) QueryType 查询类别，0：总数查询；1：按业务类型查询
    ///3) QueryCode 查询时，如果按业务类型查询，此处填写业务类型。
	///
    /// </summary>
    public class CMPP_QUERY
    {
        /// <summary>
        /// The body is 27 bytes: Time 8 + Query_Type 1 + Query_Code 10 + Reserve 8 = 27, which
        /// matches the offsets used in ToBytes.
        /// </summary>
        public const int BodyLength = 39 - 12;

        private MessageHeader _Header;

        public MessageHeader Header
        {
            get { return _Header; }
        }

        private string _Time;
        public string Time
        {
            get { return _Time; }
        }

        private uint _Query_Type;
        public uint Query_Type
        {
            get { return _Query_Type; }
        }

        private string _Query_Code;
        public string Query_Code
        {
            get { return _Query_Code; }
        }

        private string _Reserve;
        public string Reserve
        {
            get { return _Reserve; }
        }

        public CMPP_QUERY(DateTime Time, uint Query_Type, string Query_Code, string Reserve, uint Sequence_Id)
        {
            // Stores the date as the 8-character yyyyMMdd text, not as a DateTime, so ToBytes can
            // copy it directly.
            this._Time = Util.Get_YYYYMMDD_String(Time);
            this._Query_Type = Query_Type;
            this._Query_Code = Query_Code;
            this._Reserve = Reserve;
            // The header's total length must stay equal to the 39-byte buffer that ToBytes
            // allocates.
            _Header = new MessageHeader(39, CMPP_Command_Id.CMPP_QUERY, Sequence_Id);
        }

        /// <summary>
        /// 将查询请求转换为字节
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            int index = 0;
            // A new byte array starts as all zeros, so any string shorter than its field is padded
            // with zero bytes.
            byte[] resultBytes = new byte[39];

            byte[] tempBytes = _Header.ToBytes();
            tempBytes.CopyTo(resultBytes, 0);
            index += 12;

            //---结束---数据封装-------这里为消息头

            //--开始--数据封装-------这里是消息体

            // Time must be exactly 8 ASCII characters to match the advance below.
            tempBytes = System.Text.Encoding.ASCII.GetBytes(this._Time);
            tempBytes.CopyTo(resultBytes, index);
            index += 8;

            // Only the low 8 bits of Query_Type are kept by the cast, so only values 0 to 255
            // survive intact.
            resultBytes[index++] = (byte)_Query_Type;

            tempBytes = System.Text.Encoding.ASCII.GetBytes(this._Query_Code);
            tempBytes.CopyTo(resultBytes, index);
            // The offset moves by a fixed 10 bytes whatever the code's actual length, so Reserve
            // always starts at offset 31 (12 + 8 + 1 + 10).
            index += 10;

            tempBytes = System.Text.Encoding.ASCII.GetBytes(this._Reserve);
            // Reserve fills the last 8 bytes, offsets 31 to 38.
            tempBytes.CopyTo(resultBytes, index);

            return resultBytes;
        }

        /// <summary>
        /// 用于调试时将CMPP_QUERY对象变成字符串格式
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return @"[" + "\r\n" +
                   _Header.ToString() + "\r\n" +
                   string.Format("\tMessageBody:" + "\r\n" +
                                 "\t\tQuery_Code: {0}" + "\r\n" +
                                 "\t\tQuery_Type: {1}" + "\r\n" +
                                 "\t\tReserve: {2}" + "\r\n" +
                                 "\t\tTime: {3}" + "\r\n" +
                                 @"]"
                                 , this._Query_Code, this._Query_Type, this._Reserve, this._Time) +
                   "\r\n" + @"]";
        }
    }//end of CMPP_Query
}//end of cmpp.protocol
