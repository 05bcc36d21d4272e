/*
 * Static helpers shared by the protocol classes. They format timestamps and build message IDs,
 * both as digit strings and as a packed 64-bit value. They also read from and write to sockets and
 * network streams until every byte has moved. Other helpers render byte arrays as hex dumps and
 * locate a byte range inside such a dump. The rest pick a text encoding for a message format code
 * and compute an MD5 digest string.
 */
using System;
using System.Net.Sockets;
using System.Diagnostics;
using System.Web.Security;

using IxraTor.events;
using System.Text;

namespace IxraTor.util
{
    public  class Util
    {
        /// <summary>
        /// Get_MMDDHHMMSS_String
        /// </summary>
        /// <param name="dt">DateTime</param>
        /// <returns>string</returns>
        public static string Get_MMDDHHMMSS_String(DateTime dt)
        {
            // Logs the current time, not dt. Debug.WriteLine produces output only in builds with
            // DEBUG defined.
            Debug.WriteLine(DateTime.Now.ToString("MMddHHmmss")); //月年 5、日期 30、小时6、分钟7、秒 38

            // Always 10 digits: month, day, 24-hour hour, minute, second.
            return dt.ToString("MMddHHmmss");
        }

        /// <summary>
        /// 根据邮编和节点产生一个唯一的ID
        /// </summary>
        /// <param name="postCode"></param>
        /// <param name="rid"></param>
        /// <returns></returns>
        public static uint GetNodeId(string postCode, string rid)
        {
            // Joins the two strings as decimal text and then parses them. For example, "100" +
            // "01" gives 10001. Non-digits or values above uint.MaxValue make Convert throw.
            return Convert.ToUInt32(postCode + rid);
        }

        //获取MessageID
        public static string GetMsgID(string SMGW, int serId)
        {
            string t = serId.ToString();
            // PadLeft only widens. For example, 42 becomes "000042", while a 7-digit serId is kept
            // whole.
            t = t.PadLeft(6, '0');
            // The result is SMGW, then 10 timestamp digits, then the padded sequence.
            return SMGW + Get_MMDDHHMMSS_String(DateTime.Now) + t;
        }

        public static string ToBCD(string code)
        {
            StringBuilder bcd = new StringBuilder();
            // An odd length is rejected because each output group needs a pair of characters.
            if (code.Length % 2 != 0)
                throw new Exception("必须是2的倍数！");

            for (int i = 0; i < code.Length / 2; i++)
            {
                string swap = code.Substring(i * 2, 2);

                char d = swap[0];
                char u = swap[1];

                // Each character's distance from '0' is written in binary. For example, "39" gives
                // "0011" and "1001", joined as "00111001". The result is a text of bits, not
                // bytes.
                string shiwei = Convert.ToString(d - '0', 2);
                string gewei = Convert.ToString(u - '0', 2);
                
                //补0成4位
                if (shiwei.Length < 4)
                {
                    shiwei = shiwei.PadLeft(4, '0');
                }

                if (gewei.Length < 4)
                {
                    gewei = gewei.PadLeft(4, '0');
                }

                bcd.Append(shiwei).Append(gewei);
            }

            return bcd.ToString();
        }

        /// <param name="dt">DateTime</param>
        /// <returns>string</returns>
        public static string Get_YYYYMMDD_String(DateTime dt)
        {
            // Always 8 digits, matching the fixed 8-byte time fields in the query messages.
            return dt.ToString(@"yyyyMMdd"); //月年 5、日期 30、小时6、分钟7、秒 38
        }

        //从Socket写入指定长度的数据
        public static void WriteToStream(byte[] bytes, NetworkStream Stream)
        {
            // Does nothing if the stream cannot be written to, and raises no error.
            if (Stream.CanWrite)
            {
                Stream.Write(bytes, 0, bytes.Length);
            }
        }

        //从Socket缓存中读指定长度的数据
        public static byte[] ReadFromStream(int Length, NetworkStream Stream)
        {
            // The buffer grows as bytes arrive, so a length that the peer claims but does not send
            // takes no memory.
            byte[] bReader = new byte[Math.Min(Length, 8192)];
            //读取到的数据的长度
            int readLength = 0;
            //已经读到的数据
            int curLen = 0;
            while (curLen < Length)
            {
                if (curLen == bReader.Length)
                    Array.Resize(ref bReader, (int)Math.Min(Length, 2L * bReader.Length));
                readLength = Stream.Read(bReader, curLen, bReader.Length - curLen);
                // A read of 0 means the stream has ended, so the partial data is discarded by
                // throwing.
                if (readLength == 0)
                    throw new NetScoketException(10054);
                else
                    curLen += readLength;
            }
            // Returns exactly Length bytes, because the loop stops only when curLen reaches
            // Length.
            return bReader;
        }

        /// <summary>
        /// 给Socket发送数据
        /// </summary>
        /// <param name="s"></param>
        /// <param name="bytes"></param>
        public static void SendBytes(Socket s, byte[] bytes)
        {
            int totalSendLength = 0;
            int sentLength = 0;
            int len = bytes.Length;
            // Send can accept fewer bytes than offered, so the loop resends the remainder from the
            // current offset until everything is sent.
            while (totalSendLength < len)
            {
                sentLength = s.Send(bytes, totalSendLength, len - totalSendLength, SocketFlags.None);
                totalSendLength += sentLength;
            }
        }

        //将Hex数字转化成16进制输出
        public static string ConvertHexToString(int hexInt)
        {
            // A negative int prints as its 32-bit two's complement, so -1 gives "0xffffffff".
            // Digits are lowercase.
            return "0x" + Convert.ToString(hexInt, 16);
        }

        //将Hex数字转化成16进制输出
        public static string ConvertHexToString(uint hexInt)
        {
            // Widened to long because the base-16 Convert overloads take signed types. This keeps
            // values above int.MaxValue positive.
            return "0x" + Convert.ToString((long)hexInt, 16);
        }
        //将Hex数字转化成16进制输出
        public static string ConvertHexToString(ushort hexInt)
        {
            // The ushort widens to int. For example, 26 gives "0x1a".
            return "0x" + Convert.ToString(hexInt, 16);
        }

        //根据网关代码、时间与序列号、字符串表达的一个唯一的Message_Id：
        //月 bit 60-63，日 55-59，小时 50-54，分钟 44-49，秒 38-43，网关代码 16-37，序列号 0-15
        public static ulong MakeMsgId(int month, int date, int hour, int minute,
                                      int second, int gateWayCode, int serNum)
        {
            // Each field is shifted into its bit range and ORed in, so fields stay apart only
            // while each value fits its width. For example, month 5 sets bits 60 and 62.
            ulong res = 0;
            //月
            res |= (ulong)month << 60;

            //日
            res |= (ulong)date << 55;

            //小时
            res |= (ulong)hour << 50;

            //分钟
            res |= (ulong)minute << 44;

            //秒
            res |= (ulong)second << 38;

            //网关代码
            res |= (ulong)(gateWayCode & 0x3FFFFF) << 16;

            //序列号
            res |= (ushort)serNum;

            return res;
        }

        /// <summary>
        /// 字节数据转换为字符串形式
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string ByteToString(byte[] bytes)
        {
            int i = 0;
            //将钟数据长度转换为字符串
            StringBuilder str = new StringBuilder();
            //遍历每个字节数组
            foreach (byte x in bytes)
            {
                // Inserts a newline before byte 32, byte 64 and so on, so 33 bytes give one full
                // row of 32, then "\n", then one entry.
                if (i % 32 == 0 && i >= 32)
                {
                    str.Append("\n");
                }

                i++;

                //每个字节之间用空格隔开
                str.Append(" " + x.ToString("X2"));

            }
            return str.ToString();
        }

        /// <summary>
        /// 字节数据转换为字符串形式
        /// </summary>
        /// <param name="bytes">字节数组开始点</param>
        /// <param name="index">数组开始位置</param>
        /// <param name="len">数据长度</param>
        /// <returns>转换后的数据包数据</returns>
        public static string ByteToString(byte[] bytes, int index, int len)
        {
            //用来保存结果的字符串
            StringBuilder str = new StringBuilder();
            //判断是否到了查找区间
            //初使化为假，未找到
            bool found = false;
            // Counts characters of the text ByteToString(bytes) would produce. The StringBuilder
            // result is not returned.
            int length = 0;
            //累加长度
            int begin = 0;
            //遍历每个字节数组

            for (int i = 0; i < bytes.Length; i++)
            {
                //找到查找的开始点
                if (i == index)
                {
                    //置找到状态
                    found = true;
                    //保存开始点的长度
                    begin = length;
                }

                //找到了终点
                if (i > index + len - 1)
                {
                    // Stops once past the last requested byte, index + len − 1. If the range runs
                    // past the array, the loop ends at bytes.Length instead.
                    found = false;
                    break;
                }

                //每32个字符加一个换行符
                if (i % 32 == 0 && i >= 32)
                {
                    //如果找到了指定的区间就对结尾记数
                    if (found)
                    {
                        str.Append("\n");
                        // The newline is placed before the row's first byte, so a range starting
                        // there begins one character later. For example, index 32 and len 1 give
                        // "97,3".
                        if (i == index) begin++;
                    }

                    //往后跳一排
                    length++;
                }

                //往前走三步
                //因为每个字符实际是两个ASCII

                length += 3;

            }

            // Returns "start,count" as character positions in the dump. For example, index 0 and
            // len 2 give "0,6", which covers " 00 01". If index is never reached, the start stays
            // 0.
            return begin + "," + (length - begin);
        }

        #region ToString
        //将一个object类型数组转化成字符串
        public static string ArrayToString(object[] objList)
        {
            string tmp = "";
            foreach (object obj in objList)
            {
                // Each element is followed by a space, so the result ends with one.
                tmp += obj.ToString() + " ";
            }
            return tmp;
        }

        //将一个uint类型数组转化成字符串
        public static string ArrayToString(uint[] objList)
        {
            string tmp = "";
            foreach (uint obj in objList)
            {
                tmp += obj.ToString() + " ";
            }
            return tmp;
        }
        #endregion

        /// <summary>
        /// 按信息格式取短信内容的编码：0、2为ASCII串，4为二进制(每字节一个字符)，8为UCS2编码，其它(如15:含GB汉字)为gb2312
        /// </summary>
        /// <param name="msgFormat">信息格式</param>
        public static Encoding GetMsgEncoding(uint msgFormat)
        {
            switch (msgFormat)
            {
                case 0:
                case 2:
                    return Encoding.ASCII;
                case 4:
                    // ISO-8859-1 maps each byte 0 to 255 to exactly one character, so binary
                    // content survives decoding and re-encoding.
                    return Encoding.GetEncoding("iso-8859-1");//二进制
                case 8:
                    return Encoding.BigEndianUnicode;
                default:
                    return Encoding.GetEncoding("gb2312");//GB汉字
            }
        }

        /// <summary>
        /// 字符串md5算法散列
        /// </summary>
        /// <param name="str"></param>
        public static string MD5(string str)
        {

            // FormsAuthentication returns the digest as a hex string.
            return FormsAuthentication.HashPasswordForStoringInConfigFile(str, "MD5");
        }
    }
}
