/*
 * Serialises a CMPP_SUBMIT request from settable fields. The caller fills the properties, then
 * calls ToBytes. ToBytes encodes Msg_Content with the encoding Util.GetMsgEncoding returns for
 * Msg_Fmt and derives Total_Length from the destination count and the encoded size. It then writes
 * each field into a zeroed buffer at fixed offsets. Fixed-width text fields are copied at their
 * ASCII length, and the untouched zero bytes after them act as padding. ToString runs the same
 * encoding step, so the header it prints carries the current length.
 */
using System;
using System.Text;

using IxraTor.util;

namespace IxraTor.cmpp.protocol
{
    /// <summary>
    /// 提交短信：SP向ISMG提交短信。消息体按CMPP 3.0的顺序为
    /// Msg_Id 8、Pk_total 1、Pk_number 1、Registered_Delivery 1、Msg_level 1、Service_Id 10、Fee_UserType 1、
    /// Fee_terminal_Id 32、Fee_terminal_type 1、TP_pId 1、TP_udhi 1、Msg_Fmt 1、Msg_src 6、FeeType 2、FeeCode 6、
    /// ValId_Time 17、At_Time 17、Src_Id 21、DestUsr_tl 1、Dest_terminal_Id 32*DestUsr_tl、Dest_terminal_type 1、
    /// Msg_Length 1、Msg_Content Msg_Length、LinkID 20，总长 12+151+32*DestUsr_tl+Msg_Length。
    /// </summary>
    public class CMPP_SUBMIT
    {
        /// <summary>
        /// 除目的号码与短信内容以外的消息体长度
        /// </summary>
        public const int FixedBodyLength = 151;

        /// <summary>
        /// Starts with Total_Length 12; EncodeContent overwrites it on every build or print, so
        /// later changes to the content or the destination count are picked up.
        /// </summary>
        private MessageHeader _Header;
        private ulong _Msg_Id;
        private uint _Pk_total;
        private uint _Pk_number;
        private uint _Registered_Delivery;
        private uint _Msg_level;
        private string _Service_Id;
        private uint _Fee_UserType;
        private string _Fee_terminal_Id;
        private uint _Fee_terminal_type;
        private uint _TP_pId;
        private uint _TP_udhi;
        private uint _Msg_Fmt;
        private string _Msg_src;
        private string _FeeType;
        private string _FeeCode;
        private string _ValId_Time;
        private string _At_Time;
        private string _Src_Id;
        /// <summary>
        /// Sizes the packet at 32 bytes per unit and must equal the number of entries in
        /// _Dest_terminal_Id, since the loop in ToBytes writes one slot per array entry.
        /// </summary>
        private uint _DestUsr_tl;
        /// <summary>
        /// Each entry fills one 32-byte slot and must be non-null, because ASCII encoding of a null
        /// string throws.
        /// </summary>
        private string[] _Dest_terminal_Id;
        private uint _Dest_terminal_type;
        /// <summary>
        /// Must encode to at most 255 bytes, since Msg_Length is written as a single byte.
        /// </summary>
        private string _Msg_Content;
        /// <summary>
        /// Goes into the last 20-byte slot, whose offset shifts with the length of the encoded
        /// content.
        /// </summary>
        private string _LinkId;

        public ulong Msg_Id { get { return _Msg_Id; } set { _Msg_Id = value; } }
        public uint Pk_total { get { return _Pk_total; } set { _Pk_total = value; } }
        public uint Pk_number { get { return _Pk_number; } set { _Pk_number = value; } }
        public uint Registered_Delivery { get { return _Registered_Delivery; } set { _Registered_Delivery = value; } }
        public uint Msg_level { get { return _Msg_level; } set { _Msg_level = value; } }
        public string Service_Id { get { return _Service_Id; } set { _Service_Id = value; } }
        public uint Fee_UserType { get { return _Fee_UserType; } set { _Fee_UserType = value; } }
        public string Fee_terminal_Id { get { return _Fee_terminal_Id; } set { _Fee_terminal_Id = value; } }
        public uint Fee_terminal_type { get { return _Fee_terminal_type; } set { _Fee_terminal_type = value; } }
        public uint TP_pId { get { return _TP_pId; } set { _TP_pId = value; } }
        public uint TP_udhi { get { return _TP_udhi; } set { _TP_udhi = value; } }
        /// <summary>信息格式:0:ASCII串;3:短信写卡操作;4:二进制信息;8:UCS2编码;15:含GB汉字</summary>
        public uint Msg_Fmt { get { return _Msg_Fmt; } set { _Msg_Fmt = value; } }
        public string Msg_src { get { return _Msg_src; } set { _Msg_src = value; } }
        public string FeeType { get { return _FeeType; } set { _FeeType = value; } }
        public string FeeCode { get { return _FeeCode; } set { _FeeCode = value; } }
        public string ValId_Time { get { return _ValId_Time; } set { _ValId_Time = value; } }
        public string At_Time { get { return _At_Time; } set { _At_Time = value; } }
        public string Src_Id { get { return _Src_Id; } set { _Src_Id = value; } }
        public uint DestUsr_tl { get { return _DestUsr_tl; } set { _DestUsr_tl = value; } }
        public string[] Dest_terminal_Id { get { return _Dest_terminal_Id; } set { _Dest_terminal_Id = value; } }
        public uint Dest_terminal_type { get { return _Dest_terminal_type; } set { _Dest_terminal_type = value; } }
        /// <summary>短信内容，按Msg_Fmt编码，Msg_Length为编码后的字节数</summary>
        public string Msg_Content { get { return _Msg_Content; } set { _Msg_Content = value; } }
        public string LinkId { get { return _LinkId; } set { _LinkId = value; } }

        public CMPP_SUBMIT(uint Sequence_Id)
        {
            // Total_Length is set once the content is encoded, by ToBytes or ToString.
            _Header = new MessageHeader(12, CMPP_Command_Id.CMPP_SUBMIT, Sequence_Id);
        }

        /// <summary>
        /// 按Msg_Fmt编码短信内容，并据此设置消息头的总长度
        /// </summary>
        private byte[] EncodeContent()
        {
            // The byte count depends on Msg_Fmt, so Total_Length follows the encoded size, not the
            // number of characters in _Msg_Content.
            byte[] msgContentBytes = Util.GetMsgEncoding(this._Msg_Fmt).GetBytes(this._Msg_Content);
            // For example, two destinations and 10 encoded content bytes give 12 + 151 + 64 + 10 =
            // 237.
            _Header.Total_Length = (uint)(12 + FixedBodyLength + 32 * _DestUsr_tl + msgContentBytes.Length);
            return msgContentBytes;
        }

        /// <summary>
        /// 将CMPP_SUBMIT对象转换为数据包的形式
        /// </summary>
        public byte[] ToBytes()
        {
            byte[] msgContentBytes = EncodeContent();

            int position = 0;
            // The buffer starts all zeros, which supplies the padding of every fixed-width field
            // and of the unfilled tail of LinkID.
            byte[] resultBytes = new byte[_Header.Total_Length];
            Buffer.BlockCopy(_Header.ToBytes(), 0, resultBytes, position, 12);
            position += 12;

            //Msg_Id
            byte[] tempBytes = BitConverter.GetBytes(this._Msg_Id);
            // Msg_Id goes out as 8 bytes with the most significant byte first on a little-endian
            // host.
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 8);
            position += 8;

            // Single-byte fields are cast to byte, so any value above 255 keeps only its low 8
            // bits.
            resultBytes[position++] = (byte)this._Pk_total;
            resultBytes[position++] = (byte)this._Pk_number;
            resultBytes[position++] = (byte)this._Registered_Delivery;
            resultBytes[position++] = (byte)this._Msg_level;

            //Service_Id
            tempBytes = Encoding.ASCII.GetBytes(this._Service_Id);
            // Each text field is copied at its ASCII length while position moves by the slot
            // width, so every such field must be set and must be no longer than its slot.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 10;

            resultBytes[position++] = (byte)this._Fee_UserType;

            //Fee_terminal_Id
            tempBytes = Encoding.ASCII.GetBytes(this._Fee_terminal_Id);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 32;

            resultBytes[position++] = (byte)this._Fee_terminal_type;
            resultBytes[position++] = (byte)this._TP_pId;
            resultBytes[position++] = (byte)this._TP_udhi;
            resultBytes[position++] = (byte)this._Msg_Fmt;

            //Msg_src
            tempBytes = Encoding.ASCII.GetBytes(this._Msg_src);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 6;

            //FeeType
            tempBytes = Encoding.ASCII.GetBytes(this._FeeType);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 2;

            //FeeCode
            tempBytes = Encoding.ASCII.GetBytes(this._FeeCode);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 6;

            //ValId_Time
            tempBytes = Encoding.ASCII.GetBytes(this._ValId_Time);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 17;

            //At_Time
            tempBytes = Encoding.ASCII.GetBytes(this._At_Time);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 17;

            //Src_Id
            tempBytes = Encoding.ASCII.GetBytes(this._Src_Id);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            position += 21;

            // The count byte comes from DestUsr_tl, which is also what sized the buffer.
            resultBytes[position++] = (byte)this._DestUsr_tl;

            // Each destination takes exactly 32 bytes whatever its length, so the next field
            // starts at a fixed distance from the count byte.
            foreach (string str in this._Dest_terminal_Id)
            {
                //Dest_terminal_Id
                tempBytes = Encoding.ASCII.GetBytes(str);
                Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
                position += 32;
            }

            resultBytes[position++] = (byte)this._Dest_terminal_type;

            //Msg_Length, Msg_Content
            resultBytes[position++] = (byte)msgContentBytes.Length;
            // Msg_Length, written just before this copy, counts encoded bytes, so it matches the
            // number of bytes copied here.
            Buffer.BlockCopy(msgContentBytes, 0, resultBytes, position, msgContentBytes.Length);
            position += msgContentBytes.Length;

            //LinkID
            tempBytes = Encoding.ASCII.GetBytes(this._LinkId);
            // Nothing follows LinkID, so position is not advanced; the end of the buffer ends the
            // packet.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);

            return resultBytes;
        }

        /// <summary>
        /// 用于调试时将CMPP_SUBMIT对象变成字符串格式
        /// </summary>
        public override string ToString()
        {
            // The encoded bytes are thrown away here; only the refreshed header length is needed
            // for printing.
            EncodeContent();
            return @"[" + "\r\n" +
                   _Header.ToString() + "\r\n" +
                   string.Format("\tMessageBody:" + "\r\n" +
                                 "\t\tDest_terminal_Id: {0}" + "\r\n" +
                                 "\t\tFee_terminal_Id: {1}" + "\r\n" +
                                 "\t\tFeeCode: {2}" + "\r\n" +
                                 "\t\tFeeType: {3}" + "\r\n" +
                                 "\t\tMsg_Content: {4}" + "\r\n" +
                                 "\t\tMsg_Fmt: {5}" + "\r\n" +
                                 "\t\tMsg_Id: {6}" + "\r\n" +
                                 "\t\tMsg_src: {7}" + "\r\n" +
                                 "\t\tRegistered_Delivery: {8}" + "\r\n" +
                                 "\t\tService_Id: {9}" + "\r\n" +
                                 @"]"
                                 , Util.ArrayToString(this._Dest_terminal_Id), this._Fee_terminal_Id, this._FeeCode, this._FeeType,
                                 this._Msg_Content, this._Msg_Fmt, this._Msg_Id, this._Msg_src, this._Registered_Delivery, this._Service_Id) +
                   "\r\n" + @"]";
        }
    }
}
