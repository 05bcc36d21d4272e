/*
 * Represents the SGIP unbind request, which is only a header. ToBytes returns the header's 20
 * bytes, so Header must be assigned before it is called.
 */
namespace IxraTor.sgip.protocol
{
    /// <summary>
    /// Sgip_Unbind
    /// </summary>
    public class SGIP_UNBIND	: ISgIp
	{
        private SGIP_MessageHeader header;
        public SGIP_MessageHeader Header
        {
            get { return header; }
            set { header = value; }
        }
        
        /// <summary>
        /// 将实体转换为字节流的函数
        /// </summary>
        /// <returns>数据包的数据</returns>
        public byte[] ToBytes()
        {
            return header.ToBytes();
        }




        public override string ToString()
        {
            return "Sgip_Unbind 命令";
        }
    }
}
