using System.Security.Cryptography;
using IxraTor.util;
using IxraTor.protocol;
using IxraTor.protocol.smgp;
using IxraTor.events;

namespace IxraTor.protocol.smgp
{
    public class SMGP_Forward_Resp
    {
        private string msgID;
        private uint status;

        public string MsgID { get { return msgID; } set { msgID = value; } }
        public uint Status { get { return status; } set { status = value; } }

        public SMGP_Forward_Resp(byte[] bytes)
        {
        }

        public SMGP_Forward_Resp()
        {
        }

        public byte[] ToBytes()
        {
            return null;
        }
    }
}
