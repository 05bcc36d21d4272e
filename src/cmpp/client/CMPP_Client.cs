///有关发送短信的类

using System;
using System.Net.Sockets;
using IxraTor.cmpp.protocol;
using IxraTor.util;
using IxraTor.events;

namespace IxraTor.cmpp.client
{
    /// <summary>
    /// 客户端发送短信实用类。
    /// 注意：本客户端在Submit消息发送之后，启动了一个读响应的线程，
    /// 所以当所有消息发送完毕之后，需要调用 Terminate 方法以结束该后台线程。
    /// </summary>
    public class CMPP_Client
    {
        private string _Host;
        private int _Port;
        private string _Source_Addr;
        private string _Password;
        TcpClient tc;

        /// <summary>
        /// The lock is static, so every CMPP_Client instance in the process takes turns on this one
        /// lock, not just the calls on a single connection.
        /// </summary>
        private static object _SyncLockObject = new object();

        /// <summary>
        /// True only after a CONNECT_RESP with Status 0 has been read; Run sets it back to false
        /// when it closes a terminated connection.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return _IsConnected;
            }
        }
        private bool _IsConnected = false;
        private NetworkStream _NetworkStream;

        /// <summary>
        /// Connect等待登录应答的毫秒数，超时则关闭连接并返回false
        /// </summary>
        public int ConnectTimeout
        {
            get { return _ConnectTimeout; }
            set { _ConnectTimeout = value; }
        }
        private int _ConnectTimeout = 60000;
        /// <summary>
        /// Stays DateTime.MaxValue except while Connect waits for the login reply, so the
        /// background reader never times out; Connect sets it to now plus ConnectTimeout, e.g.
        /// 60000 ms gives one minute, about 600 polls at 100 ms each.
        /// </summary>
        private DateTime _ConnectDeadline = DateTime.MaxValue;

        public delegate void MessageEventHandler(object Sender, MessageEventArgs e);
        public event MessageEventHandler ResponseMessageReceive;
        public event MessageEventHandler RequestMessageSend;

        /// <summary>
        /// Raised on whichever thread is writing, before the lock is taken; the reader thread also
        /// raises it when it answers a gateway active test.
        /// </summary>
        private void OnRequestMessageSend(byte[] data)
        {
            if (RequestMessageSend != null)
            {
                RequestMessageSend(this, new MessageEventArgs(data));
            }
        }

        /// <summary>同步写方法</summary>
        private void WriteToStreamWithLock(byte[] data, NetworkStream Stream)
        {
            OnRequestMessageSend(data);
            lock (_SyncLockObject)
            {
                Util.WriteToStream(data, Stream);
            }
        }

        /// <summary>同步读方法</summary>
        private byte[] ReadFromStreamWithLock(int Length, NetworkStream Stream)
        {
            // Header and body are read under two separate lock holds, so a write from another
            // thread can run between them.
            lock (_SyncLockObject)
            {
                return Util.ReadFromStream(Length, Stream);
            }
        }
              
        /// <summary>
        /// Set by the reader on TERMINATE_RESP, a failed or timed-out login, or an invalid length.
        /// It ends the background loop and makes Run close the stream; Connect clears it.
        /// </summary>
        private bool _IsTerminated = false;

        /// <summary>
        /// 请求中断短连接
        /// </summary>
        /// <param name="SequenceId">消息流水号,顺序累加,步长为1,循环使用（一对请求和应答消息的流水号必须相同）</param>
        public void Terminate(uint SequenceId)
        {
            // The header alone is 12 bytes; a terminate request has no body.
            MessageHeader Terminate = new MessageHeader(12, CMPP_Command_Id.CMPP_TERMINATE, SequenceId);
            Console.WriteLine("Request:\r\n{0}", Terminate.ToString());
            WriteToStreamWithLock(Terminate.ToBytes(), _NetworkStream);
            // The reply is not read here; the background reader must be running to see
            // TERMINATE_RESP, which ends its loop and closes the stream.
            StartRun();
        }

        /// <summary>
        /// 链路检测请求
        /// </summary>
        /// <param name="SequenceId">消息流水号,顺序累加,步长为1,循环使用（一对请求和应答消息的流水号必须相同）</param>
        public void ActiveTest(uint SequenceId)
        {
            MessageHeader ActiveTest = new MessageHeader(12, CMPP_Command_Id.CMPP_ACTIVE_TEST, SequenceId);
            Console.WriteLine("Request:\r\n{0}", ActiveTest.ToString());
            WriteToStreamWithLock(ActiveTest.ToBytes(), _NetworkStream);
            StartRun();
        }

        /// <summary>
        /// 尝试连接到短信网关.
        /// </summary>
        /// <param name="Host">短信网关IP</param>
        /// <param name="Port">短信网关端口</param>
        /// <param name="UserID">在短信网关帐号（即是Source addr）</param>
        /// <param name="Password">密码(用于防止伪造帐号)</param>
        /// <param name="SequenceId">消息流水号,顺序累加,步长为1,循环使用（一对请求和应答消息的流水号必须相同）</param>
        /// <returns>true：连接成功 false：连接失败</returns>
        public bool Connect(string Host, int Port, string UserID, string Password, uint SequenceId)
        { 
            _Host = Host;
            _Port = Port;
            _Source_Addr = UserID;
            _Password = Password;

            DateTime TimeStamp = System.DateTime.Now;
            CMPP_CONNECT connect = new CMPP_CONNECT(_Source_Addr, _Password, TimeStamp, 1, SequenceId);
            Console.WriteLine("Request:\r\n{0}", connect.ToString());

            //上一连接已终止时，等待其读线程关闭旧连接，之后的请求再启动新的读线程
            if (_IsTerminated && _ReadResponseThread != null)
            {
                // Blocks until the old reader's Run has closed the previous stream; a finished
                // Thread cannot be started again, so the field and _IsStarted are reset for
                // StartRun to create a new one.
                _ReadResponseThread.Join();
                _ReadResponseThread = null;
                _IsStarted = false;
            }
            // Must be false before Run below, or Run would close the new stream on exit as if it
            // had been terminated.
            _IsTerminated = false;

            // 创建一个TcpClient实例。
            tc = new TcpClient();
            // TcpClient.Connect throws on an unreachable host, so that failure surfaces as an
            // exception, not as a false return.
            tc.Connect(_Host, _Port);
            _NetworkStream = tc.GetStream();

            WriteToStreamWithLock(connect.ToBytes(), _NetworkStream);
            // The deadline is set only after the login request is written, so the timeout measures
            // the wait for the reply.
            _ConnectDeadline = DateTime.Now.AddMilliseconds(_ConnectTimeout);
            // Runs the read loop on the caller's thread until _IsConnected turns true; a deadline,
            // bad length or rejected login sets _IsTerminated instead, closes the stream and makes
            // Connect return false.
            Run(ref _IsConnected);
            // Reset so the background reader never sees an expired deadline.
            _ConnectDeadline = DateTime.MaxValue;

            return _IsConnected;
        }

        /// <summary>
        /// 请求状态查询
        /// </summary>
        /// <param name="SequenceId">消息流水号,顺序累加,步长为1,循环使用（一对请求和应答消息的流水号必须相同）</param>
        public void Query(DateTime Time, uint QueryType, string QueryCode, string Reserve ,uint SequenceId)
        {
            CMPP_QUERY QUERY = new CMPP_QUERY(Time, QueryType, QueryCode, Reserve, SequenceId);
            Console.WriteLine("Request:\r\n{0}", QUERY.ToString());
            WriteToStreamWithLock(QUERY.ToBytes(), _NetworkStream);
            StartRun();
        }

        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="DestTerminalId">接收短信的MSISDN号码,字符串数组表示可以单发，群发</param>
        /// <param name="MsgContent">短信内容</param>
        /// <param name="SequenceId">消息流水号,顺序累加,步长为1,循环使用（一对请求和应答消息的流水号必须相同）</param>
        public void Submit(ulong MsgId, uint RegisteredDelivery ,string FeeTerminalId, string[] DestTerminalId, string MsgContent ,uint SequenceId)
        {
            CMPP_SUBMIT Submit = new CMPP_SUBMIT(SequenceId);
            Submit.Msg_Id = MsgId;
            // Each message is sent as one part (Pk_total 1, Pk_number 0); content is not split
            // here.
            Submit.Pk_total = 1;
            Submit.Pk_number = 0;
            Submit.Registered_Delivery = RegisteredDelivery;
            Submit.Msg_level = 1;
            Submit.Service_Id = "abcdefghij";
            Submit.Fee_UserType =  3;
            Submit.Fee_terminal_Id = FeeTerminalId;   //计费用户号码
            Submit.Fee_terminal_type = 0;
            Submit.TP_pId = 0;
            Submit.TP_udhi = 0;
            Submit.Msg_Fmt = 15;
            Submit.Msg_src = _Source_Addr;   //源地址信息需与信息流支持的SP号码相对应
            Submit.FeeType = "02";
            Submit.FeeCode = "100";
            // Valid until two hours from now and scheduled for now, both formatted as MMDDHHMMSS
            // by Util with the same fixed suffix.
            Submit.ValId_Time = Util.Get_MMDDHHMMSS_String(System.DateTime.Now.AddHours(2)) + "032+";
            Submit.At_Time = Util.Get_MMDDHHMMSS_String(System.DateTime.Now) + "032+";
            Submit.Src_Id = "";
            Submit.Dest_terminal_Id = DestTerminalId;
            // Number of destinations, e.g. three numbers give 3; a null array throws
            // NullReferenceException here.
            Submit.DestUsr_tl = (uint)Submit.Dest_terminal_Id.Length;
            Submit.Dest_terminal_type = 0;
            Submit.Msg_Fmt = 15;
            Submit.Msg_Content = MsgContent;
            Submit.LinkId = "";
            Console.WriteLine("Request:\r\n{0}", Submit.ToString());

            WriteToStreamWithLock(Submit.ToBytes(), _NetworkStream);
            StartRun();
        }


        /// <summary>
        /// 如果读响应的线程没有运行，则启动该线程
        /// </summary>
        public void StartRun()
        {
            // _IsStarted stays true after the reader ends, so calls after termination do nothing
            // until Connect resets it.
            if(!_IsStarted)
            { 
                _IsStarted = true;

                if (_ReadResponseThread == null)
                    _ReadResponseThread = new System.Threading.Thread(new System.Threading.ThreadStart(Run));
                // Starting only an Unstarted thread avoids Start on a thread that has already run,
                // which would throw.
                if(_ReadResponseThread.ThreadState == System.Threading.ThreadState.Unstarted)
                    _ReadResponseThread.Start();
            }
        }

        private System.Threading.Thread _ReadResponseThread;
        private bool _IsStarted = false;

        private void Run()
        {
            // Background entry point: loops until _IsTerminated is set.
            Run(ref _IsTerminated);
        }

        /// <summary>
        /// Polls every 100 ms rather than blocking on the socket, so the deadline and flag are
        /// rechecked between messages; BreakFlag is read by reference, so setting the field it
        /// aliases, e.g. _IsConnected on a CONNECT_RESP, ends the loop after that pass.
        /// </summary>
        private void Run(ref bool BreakFlag)
        {
            do
            { 
                if (DateTime.Now > _ConnectDeadline)
                {
                    _IsTerminated = true;   //登录应答超时，终止连接
                    break;
                }
                if (_NetworkStream.CanRead)
                {
                    if (_NetworkStream.DataAvailable)
                    {
                        // Reads only when bytes are already waiting; the 12-byte header gives the
                        // length needed for the body read.
                        byte[] MsgHeaderByte = ReadFromStreamWithLock(12, _NetworkStream);
                        MessageHeader Message_Header = new MessageHeader(MsgHeaderByte);
                        if (Message_Header.Total_Length < 12 || Message_Header.Total_Length > int.MaxValue)
                        {
                            _IsTerminated = true;   //消息长度无效，终止连接
                            break;
                        }
                        //消息体读完之后才按总长度分配
                        int BodyLen = (int)Message_Header.Total_Length - 12;
                        // Example: Total_Length 30 gives BodyLen 18; the 30-byte buffer holds the
                        // header at 0–11 and the body at 12–29, the whole frame passed to parsers
                        // and subscribers.
                        byte[] BodyByte = ReadFromStreamWithLock(BodyLen, _NetworkStream);
                        byte[] Byte = new byte[Message_Header.Total_Length];
                        Buffer.BlockCopy(MsgHeaderByte, 0, Byte, 0, MsgHeaderByte.Length);
                        Buffer.BlockCopy(BodyByte, 0, Byte, 12, BodyByte.Length);
                        // The failure is held until after the event, so subscribers still receive
                        // the rejected CONNECT_RESP before the loop breaks.
                        bool LoginFailed = false;
                        if (Message_Header.Command_Id == CMPP_Command_Id.CMPP_CONNECT_RESP)
                        {
                            CMPP_CONNECT_RESP ConnectResp = new CMPP_CONNECT_RESP(Byte);
                            _IsConnected = (ConnectResp.Status == 0);
                            LoginFailed = !_IsConnected;
                        }
                        else if (Message_Header.Command_Id == CMPP_Command_Id.CMPP_TERMINATE_RESP)
                        {
                            // In the background loop this ends Run, which then closes the stream.
                            _IsTerminated = true;   //终止连接
                        }
                        else if (Message_Header.Command_Id == CMPP_Command_Id.CMPP_ACTIVE_TEST)
                        {
                            //回送网关的链路检测：CMPP_ACTIVE_TEST_RESP，消息头之后为Reserved 1字节
                            byte[] ActiveTestResp = new byte[13];
                            // Only the header is copied; byte 12 stays zero from array
                            // initialization as Reserved, and the gateway's Sequence_Id is echoed
                            // so the reply pairs with its request.
                            Buffer.BlockCopy(new MessageHeader(13, CMPP_Command_Id.CMPP_ACTIVE_TEST_RESP, Message_Header.Sequence_Id).ToBytes(), 0, ActiveTestResp, 0, 12);
                            WriteToStreamWithLock(ActiveTestResp, _NetworkStream);
                        }
                        // Raised for every incoming frame, including connect replies and active
                        // tests already answered above.
                        if (ResponseMessageReceive != null)
                        {
                            ResponseMessageReceive(this, new MessageEventArgs(Byte));
                        }
                        if (LoginFailed)
                        {
                            _IsTerminated = true;   //登录失败，终止连接
                            break;
                        }
                    }
                }

                System.Threading.Thread.Sleep(100);
            } while (!BreakFlag);

            // Cleanup runs on whichever thread ran the loop; for a failed or timed-out login
            // inside Connect that is the caller's thread.
            if (_IsTerminated)   //关闭连接
            {
                _NetworkStream.Close();
                _NetworkStream = null;
                _IsConnected = false;
            }
        }
    }
}
