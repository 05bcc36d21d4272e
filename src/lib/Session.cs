/*
 * Holds what ServerBasic keeps for each accepted client: its connected socket and a time first set
 * at the moment of accept.
 */
using System;
using System.Net.Sockets;

namespace IxraTor.lib
{
    /// <summary>
    /// 服务端的一个客户端连接
    /// </summary>
    public class Session
    {
        private Socket dataSocket;
        private DateTime lastMessgeTime;

        /// <summary>
        /// 与客户端通信的Socket
        /// </summary>
        public Socket DataSocket
        {
            get { return dataSocket; }
            set { dataSocket = value; }
        }

        /// <summary>
        /// 最后一次收到消息的时间
        /// </summary>
        public DateTime LastMessgeTime
        {
            get { return lastMessgeTime; }
            set { lastMessgeTime = value; }
        }
    }
}
