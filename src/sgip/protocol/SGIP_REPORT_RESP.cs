/*
 * Defines no fields or logic of its own. The raw bytes go straight to the RESP base constructor.
 */
namespace IxraTor.sgip.protocol
{
    /// <summary>
    ///     定义时报请求响应数据报映像类
    /// </summary>
    public class SGIP_REPORT_RESP : RESP
    {
        public SGIP_REPORT_RESP(byte[] bytes) : base(bytes)
        {
        }
    }
}
