/*
 * Models the CMPP link-check request, which has no body and is only a 12-byte header. The
 * Sequence_Id constructor builds that header with total length 12, and ToBytes and ToString just
 * hand off to it.
 */
using IxraTor.util;

namespace IxraTor.cmpp.protocol
{
    /// <summary>
    /// 空闲链路激活信息：用于空闲链路激活，收到的一方需回送CMPP_ACTIVE_TEST_RESP消息并视为空闲链路激活信息
    /// 。收到CMPP_ACTIVE_TEST消息的发送方也需回送CMPP_ACTIVE_TEST_RESP消息，三次CMPP_ACTIVE_TEST消息超时则视为通讯链路断开
    /// 。
    ///激活空闲链路----用于检查通信双方通信端是否正常。
    /// </summary>
    public class CMPP_ACTIVE_TEST
    {
        private MessageHeader _Header;

        public MessageHeader Header
        {
            get { return _Header; }
            set { _Header = value; }
        }

        /// <summary>
        /// Leaves Header null. Assign Header before calling ToBytes or ToString, because both
        /// dereference it.
        /// </summary>
        public CMPP_ACTIVE_TEST()
        {
        }

        public CMPP_ACTIVE_TEST(uint Sequence_Id)
        {
            // The length of 12 is the whole packet, since the header is the only content.
            _Header = new MessageHeader(12, CMPP_Command_Id.CMPP_ACTIVE_TEST, Sequence_Id);
        }

        /// <summary>
        /// 将CMPP_ACTIVE_TEST对象转换为数据包的形式，其长度为12
        /// 命令ID	参数   类型      八位字节数  说明
        /// Command_Id Header             12
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            return _Header.ToBytes();
        }

        /// <summary>
        /// 用于调试时将CMPP_ACTIVE_TEST对象变成字符串格式
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return _Header.ToString();
        }


    }
}//end of cmpp.protocol
