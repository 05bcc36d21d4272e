/*
 * Exercises CMPP_Client against a CmppGateway bound to a fresh loopback port for each test
 * instance. Every response the client raises is queued in responses. Next takes from that queue,
 * skipping other commands until it finds the expected Command_Id, and then checks the Sequence_Id.
 * Dispose stops the gateway, which closes its client sockets.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using IxraTor.cmpp.client;
using IxraTor.cmpp.protocol;
using IxraTor.events;
using IxraTor.stubs;
using IxraTor.util;
using Xunit;

namespace IxraTor.Tests
{
    /// <summary>
    /// CMPP_Client as a caller uses it, against the stand-in gateway.
    /// </summary>
    public class CmppClientTests : IDisposable
    {
        private readonly int port = ServerTests.FreePort();
        private readonly CmppGateway gateway;
        private readonly CMPP_Client client = new CMPP_Client();
        private readonly BlockingCollection<MessageEventArgs> responses = new BlockingCollection<MessageEventArgs>();

        public CmppClientTests()
        {
            gateway = new CmppGateway(port, "901234", "secret", 12345);
            gateway.LocalAddress = IPAddress.Loopback;
            gateway.StartServer();
            client.ResponseMessageReceive += (sender, e) => responses.Add(e);
        }

        public void Dispose()
        {
            gateway.StopServer();
        }

        private MessageEventArgs Next(CMPP_Command_Id id, uint sequenceId)
        {
            MessageEventArgs e;
            do
            {
                // Each dequeue waits at most five seconds, so a missing reply fails with a message
                // naming the command instead of hanging.
                Assert.True(responses.TryTake(out e, 5000), "no " + id);
            } while (e.Header.Command_Id != id);
            Assert.Equal(sequenceId, e.Header.Sequence_Id);
            return e;
        }

        [Fact]
        public void ConnectSucceedsWithTheRightPasswordOnly()
        {
            Assert.True(client.Connect("127.0.0.1", port, "901234", "secret", 1));
            // A second client with the wrong password is refused while the first session stays
            // connected.
            Assert.False(new CMPP_Client().Connect("127.0.0.1", port, "901234", "wrong", 1));
        }

        [Fact]
        public async Task ConnectGivesUpOnAGatewayThatNeverAnswers()
        {
            // This listener never accepts or replies, so no CMPP_CONNECT_RESP can arrive and
            // Connect must end through ConnectTimeout.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                client.ConnectTimeout = 500;
                Task<bool> connect = Task.Run(() => client.Connect("127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port, "901234", "secret", 1));
                // The five-second delay bounds the test: the connect task has to finish first, and
                // its result must be false.
                Assert.Same(connect, await Task.WhenAny(connect, Task.Delay(5000)));
                Assert.False(await connect);
            }
            finally
            {
                silent.Stop();
            }
        }

        [Fact]
        public void SubmitIsAcceptedAndQueryCountsIt()
        {
            Assert.True(client.Connect("127.0.0.1", port, "901234", "secret", 1));

            client.Submit(0, 1, "13900000000", new[] { "13800000001", "13800000002" }, "你好，世界", 2);
            // Offset 8 skips the 8-byte Msg_Id in the reply body, and 0 there is the success
            // result.
            Assert.Equal(0u, CmppMessageTests.ReadUInt32(Next(CMPP_Command_Id.CMPP_SUBMIT_RESP, 2).BodyData, 8));

            client.Query(DateTime.Now, 0, "", "", 3);
            byte[] query = Next(CMPP_Command_Id.CMPP_QUERY_RESP, 3).BodyData;
            // After a single Submit to two destination numbers, the query reply is expected to
            // hold 1 and 2 at these body offsets.
            Assert.Equal(1u, CmppMessageTests.ReadUInt32(query, 19));
            Assert.Equal(2u, CmppMessageTests.ReadUInt32(query, 23));

            client.Terminate(4);
            Next(CMPP_Command_Id.CMPP_TERMINATE_RESP, 4);
        }

        [Fact]
        public void ActiveTestAndTerminateAreAnswered()
        {
            BlockingCollection<MessageEventArgs> atGateway = new BlockingCollection<MessageEventArgs>();
            // Responses that reach the gateway are collected separately, so the client's answer to
            // a test started by the gateway can be seen.
            gateway.ResponseMessageReceive += (sender, e) => atGateway.Add(e);
            Assert.True(client.Connect("127.0.0.1", port, "901234", "secret", 1));

            client.ActiveTest(2);
            Next(CMPP_Command_Id.CMPP_ACTIVE_TEST_RESP, 2);

            // The gateway's own link test is answered with its Sequence_Id.
            Util.SendBytes(gateway.GetSessionList()[0].DataSocket, new CMPP_ACTIVE_TEST(7).ToBytes());
            MessageEventArgs answer;
            do
            {
                Assert.True(atGateway.TryTake(out answer, 5000), "no CMPP_ACTIVE_TEST_RESP");
            } while (answer.Header.Command_Id != CMPP_Command_Id.CMPP_ACTIVE_TEST_RESP);
            // The answer must reuse the 7 the gateway chose, not a number from the client's own
            // sequence.
            Assert.Equal(7u, answer.Header.Sequence_Id);

            client.Terminate(3);
            Next(CMPP_Command_Id.CMPP_TERMINATE_RESP, 3);

            // The same client connects again after Terminate and is served.
            Assert.True(client.Connect("127.0.0.1", port, "901234", "secret", 4));
            client.ActiveTest(5);
            Next(CMPP_Command_Id.CMPP_ACTIVE_TEST_RESP, 5);
            client.Terminate(6);
            Next(CMPP_Command_Id.CMPP_TERMINATE_RESP, 6);
        }
    }
}
