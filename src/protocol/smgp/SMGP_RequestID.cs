namespace IxraTor.protocol.smgp
{
    /// <summary>
    ///	RequestID 即为短信的事件类型
    /// </summary>
    public enum SMGP_RequestID : uint
    {
        /// <summary>登陆请求包</summary>
        Login = 0x00000001,
        /// <summary>登陆请求应答包</summary>
        Login_Resp = 0x80000001,
        /// <summary>向SMG提交短信包</summary>
        Submit = 0x00000002,
        /// <summary>向SMG提交短信应答包</summary>
        Submit_Resp = 0x80000002,
        /// <summary>短信下发请求包</summary>
        Deliver = 0x00000003,
        /// <summary>短信下发请求应答包</summary>
        Deliver_Resp = 0x80000003,
        /// <summary>链路检测请求包</summary>
        Active_Test = 0x00000004,
        /// <summary>链路检测请求应答包</summary>
        Active_Test_Resp = 0x80000004,
        /// <summary>转发SP请求短信包</summary>
        Forward = 0x00000005,
        /// <summary>转发SP请求短信应答包</summary>
        Forward_Resp = 0x80000005,
        /// <summary>退出登陆请求包</summary>
        Exit = 0x00000006,
        /// <summary>退出登陆应答包</summary>
        Exit_Resp = 0x80000006,
        /// <summary>状态查询和计费请求包</summary>
        Query = 0x00000007,
        /// <summary>状态查询和计费应答包</summary>
        Query_Resp = 0x80000007,
        /// <summary>请求付费包</summary>
        Payment_Request = 0x0000000A,
        /// <summary>请求付费应答包</summary>
        Payment_Request_Resp = 0x8000000A,
        /// <summary>付费确认包</summary>
        Payment_Affirm = 0x0000000B,
        /// <summary>付费确认应答包</summary>
        Payment_Affirm_Resp = 0x8000000B,
        /// <summary>计费用户状态查询请求包</summary>
        Query_UserState = 0x0000000C,
        /// <summary>计费用户状态查询请求应答包</summary>
        Query_UserState_Resp = 0x8000000C,
        /// <summary>SMG间短消息通信（转发）请求包</summary>
        Transaction = 0x00000016,
        /// <summary>SMG间短消息通信（转发）请求包应答包</summary>
        Transaction_resp = 0x80000016,
        /// <summary>SMG间短消息转发请求包</summary>
        TranFwd = 0x00000017,
        /// <summary>SMG间短消息转发请求包应答包</summary>
        TranFwd_resp = 0x80000017
    }
}
