/*
 * Encodes and decodes a login request: a header, then a 41-byte body of a one-byte LoginType, a
 * 16-byte LoginName, a 16-byte LoginPassowrd and 8 reserved bytes. Unlike the SMGP message
 * classes, the byte constructor expects the header at the start of the array, and ToBytes emits
 * header plus body in one array. GetSgIpType in SGIP builds an instance from a header alone,
 * leaving the fields to be set before ToBytes.
 */
using System;
using System.Text;

namespace IxraTor.sgip.protocol
{
    /// <summary>
    /// 这条消息用于SP向SMG登录，作为SMG对SP请求连接的身份验证。
    /// SMG鉴权成功即回送同意连接应答，结果状态为0，且从SMG到SP的序列号交由SP自己管理，
    /// 所以SMG从这里开始的序列号设置为0。
    /// </summary>
    public class SGIP_BIND:ISgIp
    {
        /// <summary>
        /// 消息长度
        /// </summay>
        public const int Length = 41;

        /// <summary>
        /// 登录类型:指定本消息发送端请求建立的长连接类型。
        /// 1SP向SMG建立的连接，用于发送命令 
        /// 2SMG向SP建立的连接，用于发送命令 
        /// 3SP向SMG建立的连接，用于接收命令  
        /// 4SMG向SP建立的连接，用于接收命令 
        /// 5SP和SMG之间建立的双向连接，既可以发送命令也可以接收命令
        /// </summary>
        private uint loginType;

        /// <summary >
        /// 登录名:用于服务器端（eg：SMG）对客户端（eg：SP）的认证。长度是16个字节.
        /// </summary>
        private string loginName;

        /// <summary >
        /// 登录口令:用于服务器端（eg：SMG）对客户端（eg：SP）的认证。长度是16个字节.
        /// </summary>
        private string loginPassowrd;

        /// <summary >
        /// 保留:扩展用，长度为8个字节，发送方应设置为0。
        /// </summary>
        private string reserve;

        /// <summary>
        /// 消息头
        /// </summary>
        private SGIP_MessageHeader header;

        /// <summary>
        /// 登录类型:指定本消息发送端请求建立的长连接类型。
        /// </summary>
        public uint LoginType
        {
            get
            {
                return this.loginType;
            }
            set
            {
                this.loginType = value;
            }
        }

        /// <summary >
        /// 登录名:用于服务器端（eg：SMG）对客户端（eg：SP）的认证。长度是16个字节.
        /// </summary>
        public string LoginName
        {
            get
            {
                return this.loginName;
            }
            set
            {
                this.loginName = value;
            }
        }

        /// <summary >
        /// 登录口令:用于服务器端（eg：SMG）对客户端（eg：SP）的认证。长度是16个字节.
        /// </summary>
        public string LoginPassowrd
        {
            get
            {
                return this.loginPassowrd;
            }
            set
            {
                this.loginPassowrd = value;
            }
        }


        /// <summary >
        /// 保留:扩展用，长度为8个字节，发送方应设置为0。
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
        /// <param name="header">SGIP_MessageHeader</param>
        public SGIP_BIND(SGIP_MessageHeader header)
        {
            this.header = header;
        }

        /// <summary>
        /// 构造方法
        /// </summaray>
        public SGIP_BIND(byte[] bytes)
        {
            int position = 0;
            // The input must hold at least SGIP_MessageHeader.Length + 41 bytes; the first
            // SGIP_MessageHeader.Length bytes are decoded as the header.
            byte[] tempBytes = new byte[SGIP_MessageHeader.Length];

            Buffer.BlockCopy(bytes, position, tempBytes, 0, tempBytes.Length);
            this.header = new SGIP_MessageHeader(tempBytes);
            position += SGIP_MessageHeader.Length;
            //loginType 
            tempBytes = new byte[1];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, tempBytes.Length);
            // LoginType is a single byte, so it decodes as 0–255.
            this.loginType = tempBytes[0];
            position += 1;

            //loginName 
            tempBytes = new byte[16];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, tempBytes.Length);
            // Trailing zero padding is trimmed from the name and password, so a 16-byte slot
            // holding "sp01" and 12 zero bytes decodes as "sp01"; Reserve is not trimmed.
            this.loginName = Encoding.ASCII.GetString(tempBytes, 0, tempBytes.Length).TrimEnd('\0');
            position += 16;

            //LOGIN_PASSWORD 
            tempBytes = new byte[16];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, tempBytes.Length);
            this.loginPassowrd = Encoding.ASCII.GetString(tempBytes, 0, tempBytes.Length).TrimEnd('\0');
            position += 16;

            //Reserve 
            tempBytes = new byte[8];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, tempBytes.Length);
            this.reserve = Encoding.ASCII.GetString(tempBytes, 0, tempBytes.Length);
        }


        /// <summary>
        /// 将SGIP_BIND 转换为 byte
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToBytes()
        {

            int position = 0;
            byte[] tempBytes;
            // Sized for header plus body. The array is zero-filled, so a short name, a short
            // password or a null Reserve leaves zero bytes in its slot.
            byte[] resultBytes = new byte[Length + SGIP_MessageHeader.Length];

            // TotalLength is set before the header is serialised so the written header states the
            // full message size, whatever value the header held before.
            this.header.TotalLength = (UInt32)resultBytes.Length;

            Buffer.BlockCopy(this.header.ToBytes(), 0, resultBytes, position, SGIP_MessageHeader.Length);
            position += SGIP_MessageHeader.Length;
            
            //loginType
            resultBytes[position] = (byte)this.loginType;
            position += 1;

            //loiginName 
            tempBytes = Encoding.ASCII.GetBytes(this.loginName);
            // Name and password are cut to 16 bytes, so longer values lose their tail; both must
            // be non-null, since Encoding.GetBytes throws on null.
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, Math.Min(tempBytes.Length, 16));
            // The position advances by the full slot width, so the password always starts 17 bytes
            // after the header.
            position += 16;

            //loginPassowrd 
            tempBytes = Encoding.ASCII.GetBytes(this.loginPassowrd);
            Buffer.BlockCopy(tempBytes, 0, resultBytes, position, Math.Min(tempBytes.Length, 16));
            position += 16;

            //Reserve
            if (this.reserve != null)
            {
                tempBytes = Encoding.ASCII.GetBytes(this.reserve);
                // Reserve is the last field, starting 33 bytes after the header.
                Buffer.BlockCopy(tempBytes, 0, resultBytes, position, tempBytes.Length);
            }

            return resultBytes;
        }

        public SGIP_MessageHeader Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
            }
        }
    }
}
