using IxraTor.sgip.protocol;

namespace IxraTor.protocol.smgp
{
    /// <summary>
    /// SMGP_Active_Test 的摘要说明。
    /// </summary>
    public class SMGP_Active_Test
    {
        private SMGP_Message_Header header;
        public SMGP_Message_Header Header
        {
            get { return header; }
            set { header = value; }
        }

        public byte[] ToBytes()
        {
            // An active test has no body. Header must be set before calling.
            return header.ToBytes();
        }

        public SMGP_Active_Test()
        {
        }
    }//end of class
}//end of smgp.protocol
