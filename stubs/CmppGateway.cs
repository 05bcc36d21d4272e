// Stand-in for an operator's CMPP 3.0 SMS gateway (ISMG), which can't be had here. It is not a
// gateway: built on the project's own CMPP_Server, it logs one Source_Addr in, accepts submits
// and counts them for Query, and answers Active Test and Terminate, as much as CMPP_Client calls
// for. Each answer carries its request's Sequence_Id.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using IxraTor.cmpp.protocol;
using IxraTor.cmpp.server;
using IxraTor.events;
using IxraTor.util;

namespace IxraTor.stubs
{
    public class CmppGateway : CMPP_Server
    {
        private string sourceAddr;
        private string password;
        private int gatewayCode;
        private int sequence;
        private uint messages;
        private HashSet<string> numbers = new HashSet<string>();

        public CmppGateway(int port, string Source_Addr, string Password, int GatewayCode) : base(port)
        {
            this.sourceAddr = Source_Addr;
            this.password = Password;
            this.gatewayCode = GatewayCode;
            ResponseMessageReceive += OnRequest;
        }

        private void OnRequest(object sender, MessageEventArgs e)
        {
            byte[] body;
            switch (e.Header.Command_Id)
            {
                case CMPP_Command_Id.CMPP_CONNECT:
                    body = Connect(e.BodyData);
                    break;
                case CMPP_Command_Id.CMPP_SUBMIT:
                    body = Submit(e.BodyData);
                    break;
                case CMPP_Command_Id.CMPP_QUERY:
                    body = Query(e.BodyData);
                    break;
                case CMPP_Command_Id.CMPP_ACTIVE_TEST:
                    body = new byte[1];
                    break;
                case CMPP_Command_Id.CMPP_TERMINATE:
                    body = new byte[0];
                    break;
                default:
                    return;
            }
            //应答的Command_Id为请求的Command_Id加上0x80000000
            CMPP_Command_Id respId = (CMPP_Command_Id)((uint)e.Header.Command_Id | 0x80000000);
            MessageHeader header = new MessageHeader((uint)(12 + body.Length), respId, e.Header.Sequence_Id);
            byte[] packet = new byte[header.Total_Length];
            Buffer.BlockCopy(header.ToBytes(), 0, packet, 0, 12);
            Buffer.BlockCopy(body, 0, packet, 12, body.Length);
            Util.SendBytes(e.DataSocket, packet);
        }

        /// <summary>
        /// CONNECT_RESP: Status 0 when AuthenticatorSource is MD5(Source_Addr + 9 zero bytes + secret +
        /// timestamp), else 3; AuthenticatorISMG = MD5(Status + AuthenticatorSource + secret).
        /// </summary>
        private byte[] Connect(byte[] request)
        {
            string addr = Encoding.ASCII.GetString(request, 0, 6).TrimEnd('\0');
            string authenticatorSource = BitConverter.ToString(request, 6, 16).Replace("-", "");
            byte[] timestamp = new byte[4];
            Buffer.BlockCopy(request, 23, timestamp, 0, 4);
            Array.Reverse(timestamp);
            string expected = Util.MD5(addr + new string('\0', 9) + password + BitConverter.ToUInt32(timestamp, 0).ToString("D10"));
            uint status = (addr == sourceAddr && authenticatorSource == expected) ? 0u : 3u;

            byte[] body = new byte[21];
            Put(body, 0, BitConverter.GetBytes(status));
            byte[] secret = Encoding.ASCII.GetBytes(password);
            byte[] authInput = new byte[4 + 16 + secret.Length];
            Buffer.BlockCopy(body, 0, authInput, 0, 4);
            Buffer.BlockCopy(request, 6, authInput, 4, 16);
            Buffer.BlockCopy(secret, 0, authInput, 20, secret.Length);
            using (MD5 md5 = MD5.Create())
            {
                Buffer.BlockCopy(md5.ComputeHash(authInput), 0, body, 4, 16);
            }
            body[20] = request[22];
            return body;
        }

        /// <summary>
        /// SUBMIT_RESP: a new Msg_Id and Result 0; the message and its destination numbers are counted.
        /// </summary>
        private byte[] Submit(byte[] request)
        {
            int serial;
            lock (numbers)
            {
                for (int i = 0; i < request[128]; i++)
                {
                    numbers.Add(Encoding.ASCII.GetString(request, 129 + 32 * i, 32).TrimEnd('\0'));
                }
                messages++;
                serial = ++sequence;
            }
            DateTime now = DateTime.Now;
            byte[] body = new byte[12];
            Put(body, 0, BitConverter.GetBytes(Util.MakeMsgId(now.Month, now.Day, now.Hour, now.Minute, now.Second, gatewayCode, serial)));
            return body;
        }

        /// <summary>
        /// QUERY_RESP: Time, Query_Type and Query_Code echoed; MT_TLMsg and MT_Scs the messages
        /// accepted, MT_Tlusr the distinct numbers, the other counts 0.
        /// </summary>
        private byte[] Query(byte[] request)
        {
            byte[] body = new byte[51];
            Buffer.BlockCopy(request, 0, body, 0, 19);
            lock (numbers)
            {
                Put(body, 19, BitConverter.GetBytes(messages));
                Put(body, 23, BitConverter.GetBytes((uint)numbers.Count));
                Put(body, 27, BitConverter.GetBytes(messages));
            }
            return body;
        }

        /// <summary>
        /// Writes a number's bytes big-endian at position.
        /// </summary>
        private static void Put(byte[] body, int position, byte[] number)
        {
            Array.Reverse(number);
            Buffer.BlockCopy(number, 0, body, position, number.Length);
        }
    }
}
