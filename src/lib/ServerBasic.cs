/*
 * Accepts TCP clients on behalf of a derived server. StartServer binds LocalAddress and the port
 * and starts a background accept loop. Each accepted socket becomes a Session added to
 * sessionList, with its own background thread running OnDatagramResolver. StopServer stops the
 * listener, which ends the loop, and then closes every session socket. LocalAddress only takes
 * effect if set before StartServer, and StartServer must run before StopServer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace IxraTor.lib
{
    /// <summary>
    /// 服务端基类：在指定端口监听，为每个连接建立一个Session加入sessionList，
    /// 并在该连接自己的后台线程中调用OnDatagramResolver(session)。
    /// </summary>
    public abstract class ServerBasic
    {
        private int port;
        private IPAddress localAddress = IPAddress.Any;
        private TcpListener listener;

        /// <summary>
        /// 当前的客户端连接
        /// </summary>
        protected List<Session> sessionList = new List<Session>();

        /// <summary>
        /// 监听的本机地址，默认为所有地址
        /// </summary>
        public IPAddress LocalAddress
        {
            get { return localAddress; }
            set { localAddress = value; }
        }

        public ServerBasic(int port)
        {
            this.port = port;
        }

        /// <summary>
        /// 处理一个连接上收到的数据，在该连接的后台线程中运行
        /// </summary>
        /// <param name="se">Session</param>
        public abstract void OnDatagramResolver(object se);

        /// <summary>
        /// 开始监听，在后台线程中接受连接
        /// </summary>
        public void StartServer()
        {
            listener = new TcpListener(localAddress, port);
            listener.Start();
            Thread acceptThread = new Thread(AcceptClients);
            // Background threads do not keep the process alive, so a server that is never stopped
            // still lets the process exit.
            acceptThread.IsBackground = true;
            acceptThread.Start(listener);
        }

        private void AcceptClients(object state)
        {
            TcpListener server = (TcpListener)state;
            try
            {
                while (true)
                {
                    Session session = new Session();
                    // Blocks until a client connects; once listener.Stop has run it throws
                    // SocketException, which ends the loop.
                    session.DataSocket = server.AcceptSocket();
                    session.LastMessgeTime = DateTime.Now;
                    // The list is shared with StopServer on another thread, so both lock this
                    // object; adding the session before its thread starts means StopServer can
                    // always reach it.
                    lock (this)
                    {
                        sessionList.Add(session);
                    }
                    Thread sessionThread = new Thread(OnDatagramResolver);
                    sessionThread.IsBackground = true;
                    sessionThread.Start(session);
                }
            }
            catch (SocketException)
            {
                //StopServer停止了监听
            }
        }

        /// <summary>
        /// 停止监听，并关闭所有客户端连接
        /// </summary>
        public virtual void StopServer()
        {
            listener.Stop();
            lock (this)
            {
                foreach (Session session in sessionList)
                {
                    //先Shutdown，唤醒阻塞在Poll上的会话线程
                    try
                    {
                        session.DataSocket.Shutdown(SocketShutdown.Both);
                    }
                    catch (Exception)
                    {
                        //该连接已经关闭
                    }
                    // Close runs even when Shutdown threw, so every socket in the list is
                    // released.
                    session.DataSocket.Close();
                }
            }
        }
    }
}
