/*
 * Runs the receive loop for each CMPP session: it waits on the session socket, reads a 12-byte
 * header, reads the body whose size the header's total length gives, and raises
 * ResponseMessageReceive with the whole message and its socket. Any connection error removes the
 * session from the shared sessionList under lock(this), raises OnCLientCLoseException and ends the
 * loop. StopServer sets m_clientClosed, which every loop checks before waiting for the next
 * message. Outbound writes go through WriteToStreamWithLock, which raises RequestMessageSend and
 * then writes under one lock shared by all streams.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using IxraTor.cmpp.client;
using IxraTor.util;
using IxraTor.lib;
using IxraTor.events;

namespace IxraTor.cmpp.server
{
    public class CMPP_Server : ServerBasic
    {
        /// <summary>
        /// Shared by every session loop; once true, no loop waits for another message.
        /// </summary>
        protected bool m_clientClosed = false;
        #region 事件
        public event CMPP_Client.MessageEventHandler ResponseMessageReceive;
        public event CMPP_Client.MessageEventHandler RequestMessageSend;
        public event CMPP_Client.MessageEventHandler OnCLientCLoseException;
        #endregion
        /// <summary>
        /// One lock object for the whole server, so writes to different sockets are serialized too,
        /// not just writes to one stream.
        /// </summary>
        private Object _SyncLockObject = new Object(); 
        public CMPP_Server(Int32 port) : base(port) { }
        /// <summary>
        /// Returns the same list the receive loops remove sessions from under lock(this), not a
        /// copy.
        /// </summary>
        public List<Session> GetSessionList()
        {
            return sessionList;
        }
       
        /// <summary>
        /// The argument is cast to Session, so any other object throws InvalidCastException before
        /// the loop starts.
        /// </summary>
        public override void OnDatagramResolver(Object se)
        {
            Session session = (Session)se;
            Socket m_Socket = session.DataSocket;
            Byte[] DataByte;
            IxraTor.cmpp.protocol.MessageHeader Messageheader;
            Byte[] MessageByte;
            Int32 MessageBodyLength;
            //确保连接已经建立
            Boolean r = m_Socket.Poll(-1, SelectMode.SelectRead);
            // Poll with -1 waits with no timeout; this throw is outside the try, so it reaches the
            // caller instead of the handlers below.
            if (r == false)
                throw new NetScoketException(10054);
            while (!m_clientClosed)
            {
                try
                {
                    // A new stream wraps the same socket on every pass, so the stream lock in
                    // ReadFromStreamWithLock covers only this pass.
                    NetworkStream _NetworkStream = new NetworkStream(m_Socket);
                    r = m_Socket.Poll(-1, SelectMode.SelectRead);
                    if (r == true)
                    {
                        //主要是避免Pool占用太多CPU 
                        Thread.Sleep(1);
                        // The header is always 12 bytes; MessageHeader parses Total_Length from
                        // it.
                        DataByte = ReadFromStreamWithLock(12, _NetworkStream);
                        Messageheader = new IxraTor.cmpp.protocol.MessageHeader(DataByte);
                        //总长度至少包含消息头
                        if (Messageheader.Total_Length < 12 || Messageheader.Total_Length > Int32.MaxValue)
                            throw new InvalidDataException("Invalid message total length: " + Messageheader.Total_Length);
                        //消息体长度等于总长度减去消息头；消息体读完之后才按总长度分配
                        MessageBodyLength = ((Int32)Messageheader.Total_Length) - 12;
                        // Example: Total_Length 24 gives a 12-byte body read; Total_Length 12
                        // gives an empty body.
                        Byte[] BodyByte = ReadFromStreamWithLock(MessageBodyLength, _NetworkStream);
                        // The full message holds the header at offset 0 and the body from offset
                        // 12.
                        MessageByte = new Byte[Messageheader.Total_Length];
                        Buffer.BlockCopy(DataByte, 0, MessageByte, 0, DataByte.Length);
                        System.Buffer.BlockCopy(BodyByte, 0, MessageByte, 12, BodyByte.Length);
                        // Updated only after a complete message has been read.
                        session.LastMessgeTime = DateTime.Now;
                        #region onReceive
                        if (null != ResponseMessageReceive)
                        {
                            ResponseMessageReceive(this, new IxraTor.events.MessageEventArgs(MessageByte,m_Socket));
                        }
                        #endregion
                    }
                    else //对方关闭了连接
                    {
                        // Reached when the read poll returns false; if the socket reports an error
                        // state, the session ends through the 10054 handler.
                        r = m_Socket.Poll(-1, SelectMode.SelectError);
                        if (r == true)
                        {
                            throw new NetScoketException(10054);
                        }
                    }

                }
                catch (NetScoketException se2)
                {
                    // Other codes are swallowed, and the loop goes on to the next read.
                    if (10054 == se2.ErrorCode)
                    {
                        // Guards sessionList against removals made at the same time by other
                        // session threads.
                        lock (this)
                        {
                            sessionList.Remove((Session)se);
                        }
                        #region AfterCloseMessageReceive
                        if (null != OnCLientCLoseException)
                        {
                            OnCLientCLoseException(this, new IxraTor.events.MessageEventArgs());
                        }
                        #endregion
                        break;
                    }
                }
                catch (SocketException)
                {
                    //10053 Software caused connection abort 本机中止了连接
                    //10054 Connection reset by peer 对方重置了连接
                    //10060 Connection timed out 不可达
                    //10061 Connection refused 连接被拒绝
                    //任一错误都结束该会话
                    lock (this)
                    {
                        // se and session refer to the same object.
                        sessionList.Remove((Session)se);
                    }
                    #region AfterCloseMessageReceive
                    if (null != OnCLientCLoseException)
                    {
                        OnCLientCLoseException(this, new IxraTor.events.MessageEventArgs());
                    }
                    #endregion
                    break;
                }
                catch (Exception)
                {
                    {
                        // Any other exception, including InvalidDataException from a bad length,
                        // closes the socket before the session is removed.
                        if (m_Socket != null)
                        {
                            if (m_Socket.Connected) m_Socket.Close();
                        }
                        //连接关闭，会话也就关掉了
                        lock (this)
                        {
                            sessionList.Remove(session);
                        }
                        #region AfterCloseMessageReceive
                        if (null != OnCLientCLoseException)
                        {
                            OnCLientCLoseException(this, new IxraTor.events.MessageEventArgs());
                        }
                        #endregion
                        break;
                    }
                }

            }//while
            //关闭连接
            if (m_Socket.Connected == true)
            {
                //可重覆盖使用
                m_Socket.Disconnect(true);
                // Disconnect(true) lets the socket be reused, and Close then frees it.
                m_Socket.Close();
            }
        }
        /// <summary>
        /// ReadFromStreamWithLock
        /// </summary>
        private Byte[] ReadFromStreamWithLock(Int32 Length, NetworkStream Stream)
        {
            // Locks the stream instance, which is new on each pass, so only readers of that same
            // instance are excluded.
            lock (Stream)
            {
                return Util.ReadFromStream(Length, Stream);
            }
        }

        private void OnRequestMessageSend(Byte[] data)
        {
            #region RequestMessageSend
            if (null != RequestMessageSend)
            {
                RequestMessageSend(this, new IxraTor.events.MessageEventArgs(data));
            }
            #endregion
        }
        /// <summary>
        /// 同步消息写入过程
        /// </summary>
        private void WriteToStreamWithLock(Byte[] data, NetworkStream Stream)
        {
            // Subscribers are told before the bytes are written, even if the write then fails.
            OnRequestMessageSend(data);
            lock (_SyncLockObject)
            {
                Util.WriteToStream(data, Stream);
            }
        }
        public override void StopServer()
        {
            // The flag is set before the base server stops, so the session loops see it when their
            // current wait ends.
            this.m_clientClosed = true;
            base.StopServer();
        }        
    }
}
