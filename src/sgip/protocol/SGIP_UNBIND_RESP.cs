/*
 * Represents the SGIP unbind response. Parsing is left to the RESP base constructor, and ToString
 * returns a fixed label.
 */
namespace IxraTor.sgip.protocol
{
    /// <summary>
    /// SGIP_UNBIND_RESP 的摘要说明。
    /// </summary>
    public class SGIP_UNBIND_RESP : RESP	
    {
        public SGIP_UNBIND_RESP(byte[] bytes)
            : base(bytes)
        {
        }

        public SGIP_UNBIND_RESP()
        {

        }

        public override string ToString()
        {
            return "Sgip_Unbind_Resp 命令";
        }
    }
}
