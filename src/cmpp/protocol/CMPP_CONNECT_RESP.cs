using System;

namespace IxraTor.cmpp.protocol
{
    /// <summary>
    /// 请求连接应答：消息体为 Status 4、AuthenticatorISMG 16、Version 1，总长33。
    /// Status 0:正确 1:消息结构错 2:非法源地址 3:认证错 4:版本太高 5~:其他错误
    /// </summary>
    public class CMPP_CONNECT_RESP
    {
        private uint _Status;
        private byte[] _AuthenticatorISMG;
        private uint _Version;

        public uint Status
        {
            get { return _Status; }
        }

        /// <summary>
        /// ISMG认证码 = MD5(Status + AuthenticatorSource + shared secret)
        /// </summary>
        public byte[] AuthenticatorISMG
        {
            get { return _AuthenticatorISMG; }
        }

        public uint Version
        {
            get { return _Version; }
        }

        /// <summary>
        /// 从包括消息头在内的33字节数据初始化
        /// </summary>
        public CMPP_CONNECT_RESP(byte[] bytes)
        {
            //跳过12字节的消息头
            int position = 12;

            //Status
            byte[] tempBytes = new byte[4];
            Buffer.BlockCopy(bytes, position, tempBytes, 0, 4);
            Array.Reverse(tempBytes);
            _Status = BitConverter.ToUInt32(tempBytes, 0);
            position += 4;

            //AuthenticatorISMG
            _AuthenticatorISMG = new byte[16];
            Buffer.BlockCopy(bytes, position, _AuthenticatorISMG, 0, 16);
            position += 16;

            //Version
            _Version = bytes[position];
        }
    }
}
