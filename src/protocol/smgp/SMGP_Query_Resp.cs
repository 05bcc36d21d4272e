namespace IxraTor.protocol.smgp
{
    public class SMGP_Query_Resp
    {
        private string queryTime;
        private uint queryType;
        private string queryCode;
        private uint mT_TLMsg;
        private uint mT_TLUsr;
        private uint mT_Scsp;
        private uint mT_WT;
        private uint mT_FL;
        private uint mO_Scs;
        private uint mO_WT;
        private uint mO_FL;
        private string reverse;

        #region 属性

        public string QueryTime
        {
            get { return queryTime; }
            set { queryTime = value; }
        }

        public uint QueryType
        {
            get { return queryType; }
            set { queryType = value; }
        }

        public string QueryCode
        {
            get { return queryCode; }
            set { queryCode = value; }
        }

        public uint MT_TLMsg
        {
            get { return mT_TLMsg; }
            set { mT_TLMsg = value; }
        }

        public uint MT_TLUsr
        {
            get { return mT_TLUsr; }
            set { mT_TLUsr = value; }
        }

        public uint MT_Scsp
        {
            get { return mT_Scsp; }
            set { mT_Scsp = value; }
        }

        public uint MT_WT
        {
            get { return mT_WT; }
            set { mT_WT = value; }
        }

        public uint MT_FL
        {
            get { return mT_FL; }
            set { mT_FL = value; }
        }

        public uint MO_Scs
        {
            get { return mO_Scs; }
            set { mO_Scs = value; }
        }

        public uint MO_WT
        {
            get { return mO_WT; }
            set { mO_WT = value; }
        }

        public uint MO_FL
        {
            get { return mO_FL; }
            set { mO_FL = value; }
        }

        public string Reverse
        {
            get { return reverse; }
            set { reverse = value; }
        }
        #endregion

        public SMGP_Query_Resp(byte[] bytes)
        {
        }
        public SMGP_Query_Resp()
        {
        }

        /// <summary>
        /// 将SMGP_Query_Resp 转换为 byte
        /// </summary>
        /// <returns>byte[]</returns>
        public byte[] ToBytes()
        {
            return null;

        }
    }
}
