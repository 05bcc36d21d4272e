/*
 * Models an SGIP response. The parsing constructor reads the header and, when bytes follow it, the
 * Result byte and the 8-character Reserve. ToBytes always writes the full Length-byte form, with
 * TotalLength updated to match. A header-only packet parses with Result 0 and Reserve null.
 */
using System;
using System.Text;

namespace IxraTor.sgip.protocol
{
    /// <summary>
    /// 应答消息的基类：消息头之后为 Result 1、Reserve 8。
    /// Unbind_Resp 可以只有消息头。
    /// </summary>
    public class RESP : ISgIp
    {
        /// <summary>
        /// 消息头加 Result 与 Reserve 的总长度
        /// </summary>
        public const int Length = SGIP_MessageHeader.Length + 9;

        private SGIP_MessageHeader header;

        /// <summary>
        /// 执行命令是否成功:0执行成功，其它为错误码(见SGIP_ErrorCode)
        /// </summary>
        private uint result;

        /// <summary>
        /// 保留:扩展用，长度为8个字节
        /// </summary>
        private string reserve;

        public SGIP_MessageHeader Header
        {
            get { return header; }
            set { header = value; }
        }

        public uint Result
        {
            get { return result; }
            set { result = value; }
        }

        public string Reserve
        {
            get { return reserve; }
            set { reserve = value; }
        }

        public RESP()
        {
        }

        /// <summary>
        /// 从包括消息头在内的数据初始化
        /// </summary>
        public RESP(byte[] bytes)
        {
            int position = 0;
            byte[] tempBytes = new byte[SGIP_MessageHeader.Length];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, tempBytes.Length);
            this.header = new SGIP_MessageHeader(tempBytes);
            position += SGIP_MessageHeader.Length;

            // Any byte after the header means the full body is expected; with fewer than 9 body
            // bytes, GetString throws.
            if (bytes.Length > position)
            {
                //Result
                this.result = bytes[position];
                position += 1;

                //Reserve
                this.reserve = Encoding.ASCII.GetString(bytes, position, 8);
            }
        }

        /// <summary>
        /// 将应答转换为29字节的数据包
        /// </summary>
        public byte[] ToBytes()
        {
            int position = 0;
            byte[] resultBytes = new byte[Length];

            // TotalLength is overwritten before serialising, so the packet always claims the full
            // Length whatever the header held. Header must be set first, because the parameterless
            // constructor leaves it null.
            this.header.TotalLength = Length;
            Buffer.BlockCopy(this.header.ToBytes(), 0, resultBytes, position, SGIP_MessageHeader.Length);
            position += SGIP_MessageHeader.Length;

            //Result
            resultBytes[position] = (byte)this.result;
            position += 1;

            //Reserve
            if (this.reserve != null)
            {
                // Reserve must be at most 8 ASCII characters; a shorter value leaves the remaining
                // bytes zero.
                byte[] tempBytes = Encoding.ASCII.GetBytes(this.reserve);
                Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            }

            return resultBytes;
        }
    }
}
