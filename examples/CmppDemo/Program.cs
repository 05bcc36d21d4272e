/*
 * Runs a CmppGateway on the loopback address and drives one CMPP_Client session against it,
 * printing every response the client raises. Connect, Submit, Query, ActiveTest and Terminate use
 * sequence ids 1 to 5 in that order. The event handler signals a ManualResetEvent when the
 * terminate reply arrives, and Main returns 0 only when Connect succeeded and that reply came
 * within ten seconds.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IxraTor.cmpp.client;
using IxraTor.cmpp.protocol;
using IxraTor.stubs;
using IxraTor.util;

namespace CmppDemo
{
    /// <summary>
    /// Starts the stand-in gateway (stubs/CmppGateway.cs) on 127.0.0.1 and runs CMPP_Client
    /// against it: Connect, Submit, Query, ActiveTest, Terminate. Usage: CmppDemo.exe [port]
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // With no argument, FreePort picks the port; a non-numeric argument makes int.Parse
            // throw.
            int port = args.Length > 0 ? int.Parse(args[0]) : FreePort();
            CmppGateway gateway = new CmppGateway(port, "901234", "secret", 12345);
            gateway.LocalAddress = IPAddress.Loopback;
            gateway.StartServer();

            ManualResetEvent terminated = new ManualResetEvent(false);
            CMPP_Client client = new CMPP_Client();
            client.ResponseMessageReceive += (sender, e) =>
            {
                Console.WriteLine("Response {0}:{1}{2}", e.Header.Command_Id,
                                  Util.ByteToString(e.HeaderData), Util.ByteToString(e.BodyData));
                if (e.Header.Command_Id == CMPP_Command_Id.CMPP_TERMINATE_RESP)
                    terminated.Set();
            };

            bool done = client.Connect("127.0.0.1", port, "901234", "secret", 1);
            if (done)
            {
                client.Submit(0, 1, "13900000000", new[] { "13800000001", "13800000002" }, "你好，世界", 2);
                client.Query(DateTime.Now, 0, "", "", 3);
                client.ActiveTest(4);
                client.Terminate(5);
                // Main blocks here until the handler sets the event on CMPP_TERMINATE_RESP, or ten
                // seconds pass and the run counts as failed.
                done = terminated.WaitOne(10000);
            }
            gateway.StopServer();
            Console.WriteLine(done ? "Done." : "Failed.");
            return done ? 0 : 1;
        }

        /// <summary>
        /// Binds port 0 so the system hands out a free loopback port, then releases it so the
        /// gateway can bind the same number.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
