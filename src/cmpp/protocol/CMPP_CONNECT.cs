/*
 * Builds the CMPP_CONNECT login request. The constructor fixes every field and computes the MD5
 * authenticator from the address, the password and the timestamp. ToBytes then lays these fields
 * out after a 12-byte MessageHeader to form the 39-byte packet. The same formatted timestamp feeds
 * both the hash and the Timestamp field, so the two always agree.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using IxraTor.util;

namespace IxraTor.cmpp.protocol
{
    /// <summary>
    /// 请求连接：SP向ISMG登录，消息体为 Source_Addr 6、AuthenticatorSource 16、Version 1、Timestamp 4，总长39。
    /// AuthenticatorSource = MD5(Source_Addr + 9字节的0 + shared secret + timestamp)，
    /// timestamp为MMDDHHMMSS格式的10位数字。
    /// </summary>
    public class CMPP_CONNECT
    {
        private MessageHeader _Header;
        private string _Source_Addr;
        private byte[] _AuthenticatorSource;
        private uint _Version;
        private uint _Timestamp;

        public CMPP_CONNECT(string Source_Addr, string Password, DateTime Timestamp, uint Version, uint Sequence_Id)
        {
            string timestampText = Util.Get_MMDDHHMMSS_String(Timestamp);
            this._Source_Addr = Source_Addr;
            this._Version = Version;
            // Parsing the ten-digit text drops any leading zero in the number that is sent, while
            // the hash below still uses the unparsed text with its zero.
            this._Timestamp = Convert.ToUInt32(timestampText);
            // 39 = 12 header + 6 Source_Addr + 16 AuthenticatorSource + 1 Version + 4 Timestamp.
            _Header = new MessageHeader(39, CMPP_Command_Id.CMPP_CONNECT, Sequence_Id);

            byte[] addrBytes = Encoding.ASCII.GetBytes(Source_Addr);
            byte[] passwordBytes = Encoding.ASCII.GetBytes(Password);
            byte[] timestampBytes = Encoding.ASCII.GetBytes(timestampText);
            // A new array is all zeros, so skipping nine positions after the address leaves the
            // nine zero bytes the hash input needs; a 6-character address and a 6-character
            // password give 6 + 9 + 6 + 10 = 31 bytes.
            byte[] authBytes = new byte[addrBytes.Length + 9 + passwordBytes.Length + timestampBytes.Length];
            int position = 0;
            Buffer.BlockCopy(addrBytes, 0, authBytes, position, addrBytes.Length);
            position += addrBytes.Length + 9;
            Buffer.BlockCopy(passwordBytes, 0, authBytes, position, passwordBytes.Length);
            position += passwordBytes.Length;
            Buffer.BlockCopy(timestampBytes, 0, authBytes, position, timestampBytes.Length);
            using (MD5 md5 = MD5.Create())
            {
                this._AuthenticatorSource = md5.ComputeHash(authBytes);
            }
        }

        /// <summary>
        /// 将CMPP_CONNECT对象转换为数据包的形式，其长度为39
        /// </summary>
        public byte[] ToBytes()
        {
            int position = 0;
            byte[] resultBytes = new byte[39];

            Buffer.BlockCopy(_Header.ToBytes(), 0, resultBytes, position, 12);
            position += 12;

            //Source_Addr
            byte[] tempBytes = Encoding.ASCII.GetBytes(this._Source_Addr);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            // The address is copied at its own length but its slot is always 6 bytes, so a shorter
            // address stays zero-padded on the right.
            position += 6;

            //AuthenticatorSource
            Buffer.BlockCopy(this._AuthenticatorSource, 0, resultBytes, position, 16);
            position += 16;

            //Version
            resultBytes[position] = (byte)this._Version;
            position += 1;

            //Timestamp
            tempBytes = BitConverter.GetBytes(this._Timestamp);
            // BitConverter returns host byte order; reversing it puts the most significant byte
            // first on a little-endian host, as the header format requires.
            Array.Reverse(tempBytes);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, 4);

            return resultBytes;
        }

        /// <summary>
        /// 用于调试时将CMPP_CONNECT对象变成字符串格式
        /// </summary>
        public override string ToString()
        {
            return @"[" + "\r\n" +
                   _Header.ToString() + "\r\n" +
                   string.Format("\tMessageBody:" + "\r\n" +
                                 "\t\tAuthenticatorSource: {0}" + "\r\n" +
                                 "\t\tSource_Addr: {1}" + "\r\n" +
                                 "\t\tTimestamp: {2}" + "\r\n" +
                                 "\t\tVersion: {3}" + "\r\n" +
                                 @"]"
                                 , Util.ByteToString(this._AuthenticatorSource), this._Source_Addr, this._Timestamp, this._Version) +
                   "\r\n" + @"]";
        }
    }
}
