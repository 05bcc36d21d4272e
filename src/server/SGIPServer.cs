/*
 * Accepts SGIP connections through ServerBasic and runs one read loop per session. Each loop
 * assembles a complete message from its header's total length, reading the body in chunks of at
 * most 8192 bytes, and raises ResponseMessageReceive with the raw bytes. A failure in a loop
 * removes the session from the shared list under a lock on the server, closes its socket and
 * raises OnCLientCLoseException. StopServer sets the flag that every loop checks, then calls the
 * base shutdown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using IxraTor.lib;
using IxraTor.sgip.protocol;
using IxraTor.events;
using IxraTor.util;

namespace IxraTor.server
{
    public class SgipServer : ServerBasic
    {
        /// <summary>
        /// Every session loop shares this flag and checks it only at the top of each pass, so a
        /// thread waiting in Poll leaves only after it wakes.
        /// </summary>
        protected bool m_clientClosed;
        private object _SyncLockObject = new Object();
        private const int ReadChunkSize = 8192;

        public event MessageEventHandler ResponseMessageReceive;

        public event MessageEventHandler RequestMessageSend;

        public event MessageEventHandler OnCLientCLoseException;

        public SgipServer(int port) : base(port)
        {
        }

        /// <summary>
        /// Returns the server's own list, the same one the session loops remove from under
        /// lock(this), so callers see removals as they happen.
        /// </summary>
        public List<Session> GetSessionList()
        {
            return sessionList;
        }

        /// <summary>
        /// se must be a Session; the loop runs until m_clientClosed is set or an exception ends the
        /// session.
        /// </summary>
        public override void OnDatagramResolver(object se)
        {
            Socket sessionSocket = null;
            try
            {
                Session session = (Session) se;
                sessionSocket = session.DataSocket;
                while (!m_clientClosed)
                {
                    // Wraps the same socket on each pass without taking ownership of it, so
                    // closing the socket is left to the catch blocks.
                    NetworkStream _NetworkStream = new NetworkStream(sessionSocket);
                    // A timeout of -1 waits with no limit; the socket also reports readable once
                    // the peer has closed.
                    bool isReadable = sessionSocket.Poll(-1, SelectMode.SelectRead);
                    if (isReadable)
                    {
                        byte[] receivedBytes = ReadFromStreamWithLock(SGIP_MessageHeader.Length, _NetworkStream);
                        SGIP_MessageHeader messageHeader = new SGIP_MessageHeader(receivedBytes);
                        long totalLength = messageHeader.TotalLength;
                        // A length below the header size cannot frame a message, and this throw
                        // reaches the general handler, which drops the session.
                        if (totalLength < SGIP_MessageHeader.Length)
                        {
                            throw new InvalidDataException("Message length is shorter than the message header.");
                        }
                        byte[] totalMessageByte;
                        using (MemoryStream messageStream = new MemoryStream())
                        {
                            messageStream.Write(receivedBytes, 0, receivedBytes.Length);
                            // The header is already read, so only the rest is fetched; 20000
                            // remaining bytes arrive as reads of 8192, 8192 and 3616.
                            long remainLength = totalLength - SGIP_MessageHeader.Length;
                            while (remainLength > 0)
                            {
                                int chunkLength = (int) Math.Min(remainLength, ReadChunkSize);
                                receivedBytes = ReadFromStreamWithLock(chunkLength, _NetworkStream);
                                messageStream.Write(receivedBytes, 0, receivedBytes.Length);
                                remainLength -= chunkLength;
                            }
                            totalMessageByte = messageStream.ToArray();
                        }
                        // Updated only after a whole message has been assembled.
                        session.LastMessgeTime = DateTime.Now;
                        if (ResponseMessageReceive != null)
                        {
                            ResponseMessageReceive(this, new MessageEventArgs(sessionSocket, totalMessageByte));
                        }
                    }
                    else
                    {
                        bool iserror = sessionSocket.Poll(-1, SelectMode.SelectError);
                        if (iserror && (OnCLientCLoseException != null))
                        {
                            OnCLientCLoseException(this, new MessageEventArgs());
                        }
                    }
                }
            }
            catch (NetScoketException e)
            {
                // Only these two error codes end the session; any other NetScoketException leaves
                // the method with the session still listed and its socket open.
                if (10054 == e.ErrorCode || 10057 == e.ErrorCode)
                {
                    lock (this)
                    {
                        sessionList.Remove((Session) se);
                        if (sessionSocket != null)
                        {
                            sessionSocket.Close();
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
                    sessionList.Remove((Session) se);
                    if (sessionSocket != null)
                    {
                        sessionSocket.Close();
                    }
                }
                if (OnCLientCLoseException != null)
                {
                    OnCLientCLoseException(this, new MessageEventArgs());
                }
            }
            catch (Exception)
            {
                // Unlike the other handlers, this one raises the close event while still holding
                // the lock on the server.
                lock (this)
                {
                    sessionList.Remove((Session) se);
                    if (sessionSocket != null)
                    {
                        sessionSocket.Close();
                    }
                    if (OnCLientCLoseException != null)
                    {
                        OnCLientCLoseException(this, new MessageEventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Locks on the stream object, which each loop pass creates anew, so the lock only
        /// serialises callers that share that one instance.
        /// </summary>
        private byte[] ReadFromStreamWithLock(int Length, NetworkStream Stream)
        {
            lock (Stream)
            {
                return Util.ReadFromStream(Length, Stream);
            }
        }

        private void OnRequestMessageSend(byte[] data)
        {
            if (RequestMessageSend != null)
            {
                RequestMessageSend(this, new MessageEventArgs(data));
            }
        }

        /// <summary>
        /// The send event fires before the write and outside the lock, while the write itself is
        /// serialised by one lock shared by all sessions' streams.
        /// </summary>
        private void WriteToStreamWithLock(byte[] data, NetworkStream Stream)
        {
            OnRequestMessageSend(data);
            lock (_SyncLockObject)
            {
                Util.WriteToStream(data, Stream);
            }
        }

        public override void StopServer()
        {
            m_clientClosed = true;
            base.StopServer();
        }

        public delegate void MessageEventHandler(object Sender, MessageEventArgs e);
    }
}
