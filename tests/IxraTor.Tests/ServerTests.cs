/*
 * Starts an SGIP, SMGP or CMPP server on a free loopback port and connects real TCP clients to it.
 * Through the server's events and session list, it checks that each message is raised once with
 * its exact bytes and that a closing client ends only its own session. It also checks that
 * StopServer drops every connection and the listener. The event handlers run on server threads and
 * pass their results to the test thread through two blocking collections, which the test waits on
 * with a timeout.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IxraTor.cmpp.protocol;
using IxraTor.cmpp.server;
using IxraTor.lib;
using IxraTor.protocol.smgp;
using IxraTor.server;
using IxraTor.sgip.protocol;
using Xunit;

namespace IxraTor.Tests
{
    public class ServerTests
    {
        /// <summary>
        /// Receives the packet bytes that each receive handler passes on; TryTake waits up to five
        /// seconds for each one.
        /// </summary>
        private readonly BlockingCollection<byte[]> received = new BlockingCollection<byte[]>();
        /// <summary>
        /// Receives one entry per close event, so its count tells how many sessions have ended.
        /// </summary>
        private readonly BlockingCollection<bool> closed = new BlockingCollection<bool>();

        internal static int FreePort()
        {
            // Binding to port 0 lets the system pick an unused port, which is read back and
            // released for the server to bind.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void Send(int port, byte[] bytes)
        {
            // Disposing the client right after the write closes the connection, so the server sees
            // the message and then the close.
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                client.GetStream().Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// A first client sends and closes, which ends its session alone; two clients connected
        /// at once are then each served, while another stops partway through a message; StopServer
        /// ends connected clients, also one that sent nothing, and stops listening.
        /// </summary>
        private void ServesEachClientUntilItCloses(ServerBasic server, int port, List<Session> sessions, byte[] first, byte[] second, byte[] third)
        {
            server.LocalAddress = IPAddress.Loopback;
            server.StartServer();
            try
            {
                byte[] got;
                Send(port, first);
                Assert.True(received.TryTake(out got, 5000));
                Assert.Equal(first, got);
                // The first client's close must raise exactly one close event and remove its
                // session before the next clients connect.
                Assert.True(closed.TryTake(out _, 5000));
                Assert.Empty(sessions);

                using (TcpClient client = new TcpClient("127.0.0.1", port))
                using (TcpClient other = new TcpClient("127.0.0.1", port))
                using (TcpClient silent = new TcpClient("127.0.0.1", port))
                using (TcpClient partial = new TcpClient("127.0.0.1", port))
                {
                    // Holding back the last byte leaves an incomplete message on this connection,
                    // and the sleep lets it reach the server before the other clients write.
                    partial.GetStream().Write(third, 0, third.Length - 1);
                    Thread.Sleep(200);
                    // The client writes twice, with the other client writing in between; each
                    // packet must come out whole and in order, with nothing of the partial message
                    // mixed in.
                    foreach (var sent in new[] { Tuple.Create(client, second), Tuple.Create(other, third), Tuple.Create(client, second) })
                    {
                        sent.Item1.GetStream().Write(sent.Item2, 0, sent.Item2.Length);
                        Assert.True(received.TryTake(out got, 5000));
                        Assert.Equal(sent.Item2, got);
                    }
                    Thread.Sleep(200);
                    // No close event is allowed while the four clients stay open, and the session
                    // list must count all four, including the silent and partial ones; this only
                    // holds if the list reflects the server's current sessions.
                    Assert.Empty(closed);
                    Assert.Equal(4, sessions.Count);

                    server.StopServer();
                    foreach (TcpClient open in new[] { client, silent })
                    {
                        open.ReceiveTimeout = 5000;
                        // A read that returns 0 means the server closed the connection, and the
                        // timeout makes a missing close fail instead of hanging.
                        Assert.Equal(0, open.GetStream().Read(new byte[1], 0, 1));
                    }
                }
            }
            finally
            {
                // When every assertion passes, this runs after the earlier StopServer, so a second
                // call must not throw.
                server.StopServer();
            }
            // A refused connection shows that the server no longer listens on the port.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
        }

        private static byte[] Bind(string name)
        {
            // The header is built with a total length of 0 and a sequence number of three parts.
            SGIP_BIND bind = new SGIP_BIND(new SGIP_MessageHeader(0, 0x1, new uint[] { 3, 1105, 1 }));
            bind.LoginType = 1;
            bind.LoginName = name;
            bind.LoginPassowrd = "pwd";
            return bind.ToBytes();
        }

        private static byte[] Login(uint sequence)
        {
            SMGP_Login login = new SMGP_Login();
            login.Header = new SMGP_Message_Header(42, SMGP_RequestID.Login, sequence);
            login.ClientID = "12345678";
            login.AuthenticatorClient = "0123456789abcdef";
            login.LoginMode = 2;
            // Returns the 42 bytes of header and body.
            return login.ToReultBytes();
        }

        [Fact]
        public void SgipServerRaisesTheBindThatEachClientSent()
        {
            int port = FreePort();
            SgipServer server = new SgipServer(port);
            // For SGIP the event's BodyData carries the whole packet, since it is compared with
            // the full Bind bytes.
            server.ResponseMessageReceive += (s, e) => received.Add(e.BodyData);
            server.OnCLientCLoseException += (s, e) => closed.Add(true);

            ServesEachClientUntilItCloses(server, port, server.GetSessionList(), Bind("first"), Bind("second"), Bind("third"));
        }

        [Fact]
        public void SmgpServerRaisesTheLoginThatEachClientSent()
        {
            int port = FreePort();
            SmgpServer server = new SmgpServer(port);
            server.ResponseMessageReceive += (s, e) =>
            {
                // BodyData begins with the SMGP header, which is parsed here; if this assertion
                // throws on a server thread, nothing is added, so the helper's TryTake times out
                // and the test fails.
                Assert.Equal(SMGP_RequestID.Login, new SMGP_Message_Header(e.BodyData).RequestID);
                received.Add(e.BodyData);
            };
            server.OnCLientCLoseException += (s, e) => closed.Add(true);

            ServesEachClientUntilItCloses(server, port, server.GetSessionList(), Login(1), Login(2), Login(3));
        }

        [Fact]
        public void CmppServerEndsTheSessionOfAClosedClientOnce()
        {
            int port = FreePort();
            CMPP_Server server = new CMPP_Server(port);
            // The CMPP server raises the header and body apart, so they are joined again before
            // being compared with the sent packet.
            server.ResponseMessageReceive += (s, e) => received.Add(e.HeaderData.Concat(e.BodyData).ToArray());
            server.OnCLientCLoseException += (s, e) => closed.Add(true);

            ServesEachClientUntilItCloses(server, port, server.GetSessionList(),
                new CMPP_ACTIVE_TEST(1).ToBytes(), new CMPP_ACTIVE_TEST(2).ToBytes(), new CMPP_ACTIVE_TEST(3).ToBytes());
        }
    }
}
