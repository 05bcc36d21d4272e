/*
 * Carries one received or sent message, and optionally its socket, to event handlers. The main
 * constructor splits a raw packet into a 12-byte header and a body. It sizes the body from the
 * header's total length and rejects lengths outside the range from 12 to the packet size. The
 * (Socket, byte[]) overload skips parsing, so Header and HeaderData stay null and the array is
 * taken as the body.
 */
using System;
using System.Net.Sockets;

using IxraTor.cmpp.protocol;

namespace IxraTor.events
{
    /// <summary>
    /// Message 消息相关事件的事件参数，包括收到了Message和发送了Message两个事件的，事件参数
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        private Socket dataSocket;

        public Socket DataSocket
        {
            get { return dataSocket; }

            set {
                    dataSocket = value;
            }
        }

        /// <summary>
        /// Needs at least 12 bytes, otherwise the header copy throws before the length check is
        /// reached.
        /// </summary>
        public MessageEventArgs(byte[] bytes)
        {            
            _HeaderData = new byte[12];
            //将总包中的包头取出
            System.Buffer.BlockCopy(bytes, 0, this._HeaderData, 0, 12);

            //根据字节数组初始化_Header
            this._Header = new MessageHeader(_HeaderData);

            //包头中的总长度必须在包头长度与实际数据长度之间
            if (_Header.Total_Length < 12 || _Header.Total_Length > bytes.Length)
                throw new ArgumentException("消息总长度无效", "bytes");

            //根据包头长度初始化消息体长度
            this._BodyData = new byte[_Header.Total_Length - 12];
            // The body is Total_Length − 12 bytes taken from offset 12. For example, Total_Length
            // 39 gives 27 body bytes. Any bytes after Total_Length are ignored.
            System.Buffer.BlockCopy(bytes, 12, this._BodyData, 0, _BodyData.Length);
        }

        /// <summary>
        /// 将从缓存中读出的数据转化成MessageEventArgs
        /// </summary>
        /// <param name="bytes">二进制的数据</param>
        /// <param name="s">Socket</param>
        public MessageEventArgs(byte[] bytes,Socket s)
            : this(bytes)
        {
            // Runs after the packet-parsing constructor, so the socket is attached only once
            // parsing has succeeded.
            dataSocket = s;
        }       

        /// <summary>
        /// 根据字节数组初始化
        /// </summary>
        /// <param name="bytes">包括消息消息长度的头数据</param>
        public MessageEventArgs(Socket s,byte[] bytes)
        {
            // Nothing is parsed here, so Header and HeaderData remain null for events built this
            // way.
            dataSocket = s;
            this._BodyData = bytes;
        }

        private byte[] _BodyData;
        private MessageHeader _Header;

        public byte[] BodyData
        {
            get { return _BodyData; }
        }

        public MessageHeader Header
        {
            get { return _Header; }
        }

        /// <summary>
        /// CMPP消息头
        /// </summary>
        private byte[] _HeaderData;

        /// <summary>
        /// CMPP消息头
        /// </summary>
        public byte[] HeaderData
        {
            get { return _HeaderData; }
        }

        /// <summary>
        /// Leaves every field null.
        /// </summary>
        public MessageEventArgs() : base()
        {
        }
    }//end of class
}//end of events
