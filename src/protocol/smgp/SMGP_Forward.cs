using System.Security.Cryptography;
using IxraTor.util;
using IxraTor.protocol;
using IxraTor.protocol.smgp;
using IxraTor.events;

namespace IxraTor.protocol.smgp
{
    //Forward消息的消息体定义如下(见表7)：
    //MSG_ID 10 Short消息流水号，顺序累加，步长为1，循环使用（一对请求和应答消息的流水号必须相同）
    //DestSMGWNo 6 目的网管节点代码
    //SrcSMGWNo 6 源网管节点代码
    //SMCNo 6
    //SMC或CMGW接收此消息时，本参数标识一条Deliver消息或Report消息的来源SMC的编码
    //MsgType 1 GSM_SACP_Submit：0GSM_SACP_Deliver：1
    //ReportFlag 1 状态报告标志：0该条消息只有最后出错时要返回状态报告；
    //1该条消息无论最后是否成功都要返回状态报告
    //Priority 1 短消息发送优先级 0-3：低、中、高、特级
    //ServiceID 10 业务标识，是数字、字母和符号的组合
    //FeeType 2 计费类型
    //FeeCode 6 资费（以分为单位）
    //FixedFee 6 包月费/封顶费（以分为单位）
    //MsgFormat 1 短消息格式：0：ASCII串；3：短信写卡操作；4：二进制信息；8：UCS2编码；15：含GBK汉字
    //ValidTime 16 有效时间，格式遵循SMPP3.3协议
    //AtTime 16 定时发送时间，格式遵循SMPP3.3协议
    //SrcTermID 21 源终端MSISDN号码（状态报告时此项为SP的服务代码或主叫号码）
    //DestTermID 21 目的终端MSISDN号码(SP发送时此项为SP的服务代码或接收此短消息的手机号码)
    //ChargeTermID 21 计费用户号码
    //MsgLength 1 短消息长度
    //MsgContent 1~255短消息内容  
    //Reserve 8 保留，扩展用

    public class SMGP_Forward
    {
        private string msgID;
        private string destSMGWNo;
        private string srcSMGWNo;
        private string sMCNo;
        private uint msgType;
        private uint reportFlag;
        private uint priority;
        private string serviceID;
        private string feeType;
        private string feeCode;
        private string fixedFee;
        private uint msgFormat;
        private string validTime;
        private string atTime;
        private string srcTermID;
        private string destTermID;
        private string chargeTermID;
        private uint msgLength;
        private string msgContent;
        private string reserve;
        public string MsgID { get { return msgID; } set { msgID = value; } }
        public string DestSMGWNo { get { return destSMGWNo; } set { destSMGWNo = value; } }
        public string SrcSMGWNo { get { return srcSMGWNo; } set { srcSMGWNo = value; } }
        public string SMCNo { get { return sMCNo; } set { sMCNo = value; } }
        public uint MsgType { get { return msgType; } set { msgType = value; } }
        public uint ReportFlag { get { return reportFlag; } set { reportFlag = value; } }
        public uint Priority { get { return priority; } set { priority = value; } }
        public string ServiceID { get { return serviceID; } set { serviceID = value; } }
        public string FeeType { get { return feeType; } set { feeType = value; } }
        public string FeeCode { get { return feeCode; } set { feeCode = value; } }
        public string FixedFee { get { return fixedFee; } set { fixedFee = value; } }
        public uint MsgFormat { get { return msgFormat; } set { msgFormat = value; } }
        public string ValidTime { get { return validTime; } set { validTime = value; } }
        public string AtTime { get { return atTime; } set { atTime = value; } }
        public string SrcTermID { get { return srcTermID; } set { srcTermID = value; } }
        public string DestTermID { get { return destTermID; } set { destTermID = value; } }
        public string ChargeTermID { get { return chargeTermID; } set { chargeTermID = value; } }
        public uint MsgLength { get { return msgLength; } set { msgLength = value; } }
        public string MsgContent { get { return msgContent; } set { msgContent = value; } }
        public string Reserve { get { return reserve; } set { reserve = value; } }

        public SMGP_Forward(byte[] bytes)
        {
        }

        public SMGP_Forward()
        { 
        }

        public byte[] ToBytes()
        {
            return null;
        }
    }
}
