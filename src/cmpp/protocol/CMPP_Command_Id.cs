namespace IxraTor.cmpp.protocol
{
    /// <summary>
    /// CMPP 3.0 消息类型（Command_Id）
    /// </summary>
    public enum CMPP_Command_Id : uint
    {
        /// <summary>请求连接</summary>
        CMPP_CONNECT = 0x00000001,
        /// <summary>请求连接应答</summary>
        CMPP_CONNECT_RESP = 0x80000001,
        /// <summary>终止连接</summary>
        CMPP_TERMINATE = 0x00000002,
        /// <summary>终止连接应答</summary>
        CMPP_TERMINATE_RESP = 0x80000002,
        /// <summary>提交短信</summary>
        CMPP_SUBMIT = 0x00000004,
        /// <summary>提交短信应答</summary>
        CMPP_SUBMIT_RESP = 0x80000004,
        /// <summary>短信发送状态查询</summary>
        CMPP_QUERY = 0x00000006,
        /// <summary>短信发送状态查询应答</summary>
        CMPP_QUERY_RESP = 0x80000006,
        /// <summary>激活测试</summary>
        CMPP_ACTIVE_TEST = 0x00000008,
        /// <summary>激活测试应答</summary>
        CMPP_ACTIVE_TEST_RESP = 0x80000008
    }
}
