/*
 * Server-side reader that turns a connected socket's byte stream into whole messages and hands
 * them out through events. OnDatagramResolver runs with a Session as its argument: it blocks until
 * data is readable, reads a fixed-size header, and uses the header's PacketLength to read the
 * rest. It then raises ResponseMessageReceive with the socket and the complete header-plus-body
 * bytes. Most failures remove the session from the base class's sessionList, close its socket and
 * raise OnCLientCLoseException. StopServer sets m_clientClosed so the loops stop after their
 * current message.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic; 
using IxraTor.lib;
using IxraTor.events;
using IxraTor.protocol.smgp;
using IxraTor.util;
using System.Windows.Forms;

namespace IxraTor.server
{
	public class SmgpServer : IxraTor.lib.ServerBasic
	{
        /// <summary>
        /// Shared by every session loop. Once StopServer sets it, each loop exits before its next
        /// read, but a loop already blocked in Poll only sees it after data or an error arrives.
        /// </summary>
        protected bool m_clientClosed;
        public  delegate void MessageEventHandler (object Sender, MessageEventArgs e);

        /// <summary>
        /// 响应事件
        /// </summary>
        public event MessageEventHandler ResponseMessageReceive;

        /// <summary>
        /// 请求事件
        /// </summary>
        public event MessageEventHandler RequestMessageSend;

        /// <summary>
        /// 客户端关闭事件
        /// </summary>
        public event MessageEventHandler OnCLientCLoseException;

        /// <summary>
        /// 同步锁
        /// </summary>
        private object _SyncLockObject = new object();
        
        public SmgpServer(int port):base(port)
		{
		}

        /// <summary>
        /// 取得客户端信息
        /// </summary>
        /// <returns>List&lt;Session&gt;</returns>
        public List<IxraTor.lib.Session> GetSessionList()
        {
            // Returns the base class's list itself, not a copy, so the caller sees sessions added
            // or removed later.
            return this.sessionList;
        }

        /// <summary>
        /// 数据处理
        /// </summary>
        /// <param name="se">Session</param>
        public override void OnDatagramResolver(object se)
        {
            Socket socket = null;
            Session session;
            
            byte[]  head ;
            IxraTor.protocol.smgp.SMGP_Message_Header messageHeader = null;
            byte[] messageRequest;
            byte[] messageBodyRequest;
            long packetLength;
            try
            {
                session = (Session)se;
                socket = session.DataSocket;
                while (!m_clientClosed)
                {
                    NetworkStream _NetworkStream = new NetworkStream(socket);
                    // Poll with -1 waits without a timeout until the socket is readable, so this
                    // thread stays blocked between messages.
                    if (socket.Poll(-1,System.Net.Sockets.SelectMode.SelectRead))
                    {
                        //接收数据包头
                        head = ReadFromStreamWithLock(SMGP_Message_Header.Length,_NetworkStream);
                        messageHeader = new IxraTor.protocol.smgp.SMGP_Message_Header(head);
                        
                        packetLength = messageHeader.PacketLength;
                        // PacketLength counts the header too, so any value below the header size
                        // is malformed; the exception lands in the general catch, which ends the
                        // session.
                        if (packetLength < head.Length)
                        {
                            throw new InvalidDataException();
                        }

                        // Body size is PacketLength minus the header size, fetched in pieces no
                        // larger than the socket's receive buffer.
                        messageBodyRequest = this.ReadBodyFromStream(_NetworkStream, packetLength - head.Length, socket.ReceiveBufferSize);

                        messageRequest = new byte[head.Length + messageBodyRequest.Length];
                        Buffer.BlockCopy(head, 0, messageRequest, 0, head.Length);
                        Buffer.BlockCopy(messageBodyRequest, 0, messageRequest, head.Length, messageBodyRequest.Length);
                        session.LastMessgeTime=DateTime.Now;
                        if (ResponseMessageReceive != null)
                        {
                            ResponseMessageReceive(this, new MessageEventArgs(socket, messageRequest));
                        }

                    }
                    else if (socket.Poll(-1,System.Net.Sockets.SelectMode.SelectError))
                    {
                        if (OnCLientCLoseException != null)
                        {
                            OnCLientCLoseException(this, new MessageEventArgs());
                        }
                    }
                    
                }
            }
            catch (NetScoketException me)
            {

                // Only codes 10054 and 10057 end the session here; any other code leaves the
                // method with the session still listed and its socket open.
                if (10054 == me.ErrorCode || 10057 == me.ErrorCode)
                {
                    // sessionList is a base-class collection, so removal and socket close are done
                    // under the instance lock.
                    lock (this)
                    {
                        this.sessionList.Remove((Session)se);
                        if (socket != null)
                        {
                            socket.Close();
                        }
                    }

                    if (OnCLientCLoseException != null)
                    {
                        OnCLientCLoseException(this, new MessageEventArgs());
                    }
                }
            }
            catch (SocketException)
            {
				
                //任一错误都结束该会话
                lock (this)
                {
                    this.sessionList.Remove((Session)se);
                    if (socket != null)
                    {
                        socket.Close();
                    }
                }
                if (OnCLientCLoseException != null)
                {
                    OnCLientCLoseException(this, new MessageEventArgs());
                }
            }
            catch (Exception)
            {
                // Any other exception, including the malformed-length check, ends the session the
                // same way; here the close event is raised while the lock is still held.
                lock (this)
                {
                    this.sessionList.Remove((Session)se);
                    if (socket != null)
                    {
                        socket.Close();
                    }

                    if (OnCLientCLoseException != null)
                    {
                        OnCLientCLoseException(this, new MessageEventArgs());
                    }
                }
            }
        }
        /// <summary>
        /// 从装指定的缓冲区中读取
        /// </summary>
        /// <param name="Length">数据长度</param>
        /// <param name="Stream">事件数据对象:byte[]类型</param>
        private byte[] ReadFromStreamWithLock(int Length, NetworkStream Stream)
        {
            // Locks on the stream instance; because a new stream is created on each pass, this
            // only serialises reads made through the same stream object.
            lock (Stream)
            {
                return IxraTor.util.Util.ReadFromStream(Length, Stream);
            }
        }

        private byte[] ReadBodyFromStream(NetworkStream stream, long length, int chunkSize)
        {
            using (MemoryStream body = new MemoryStream())
            {
                while (length > 0)
                {
                    // The chunk size is the receive buffer size, at least 1. With 20000 bytes left
                    // and an 8192-byte buffer, the reads are 8192, 8192 and 3616.
                    int count = (int)Math.Min(length, Math.Max(chunkSize, 1));
                    byte[] part = this.ReadFromStreamWithLock(count, stream);
                    body.Write(part, 0, part.Length);
                    // The remaining count drops by the requested size, not part.Length, so this
                    // relies on each read returning exactly count bytes.
                    length -= count;
                }
                return body.ToArray();
            }
        }

        #region 客户端发送数据
        /// <summary>
        /// 客户端发送数据事件
        /// </summary>
        /// <param name="data">数据源</param>
        private void OnRequestMessageSend(byte[] data)
        {
            if (this.RequestMessageSend != null)
            {
                this.RequestMessageSend(this, new MessageEventArgs(data));
            }
        }

        /// <summary>
        /// 写入指定的数据到流
        /// </summary>
        /// <param name="data">event data</param>
        /// <param name="Stream"> Stream</param>
        private void WriteToStreamWithLock(byte[] data, NetworkStream Stream)
        {
            // The send event is raised before the write, so handlers see the data even if the
            // write then fails.
            this.OnRequestMessageSend(data);
            // Writes share one lock object so two threads cannot interleave their bytes on a
            // stream.
            lock (this._SyncLockObject)
            {
                IxraTor.util.Util.WriteToStream(data, Stream);
            }
        }
        #endregion

        #region 关闭客户端
        public override void StopServer()
        {
            // The flag is set before the base shutdown so that session loops see it when they wake
            // and stop.
            this.m_clientClosed = true;
            base.StopServer();
        }
        #endregion
	}
}
