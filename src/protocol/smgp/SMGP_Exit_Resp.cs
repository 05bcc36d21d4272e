namespace IxraTor.protocol.smgp
{
    /// <summary>
    /// SMGP_Exit_Resp 的摘要说明。
    /// </summary>
    public class SMGP_Exit_Resp
    {
        /// <summary>
        /// An instance carries no fields or data.
        /// </summary>
        public SMGP_Exit_Resp()
        {
        }
    }
}
