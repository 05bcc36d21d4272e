namespace IxraTor.protocol.smgp
{
    /// <summary>
    /// SMGP_Query 的摘要说明。
    /// </summary>
    public class SMGP_Query
    {
        public SMGP_Query()
        {

        }

        public SMGP_Query(byte[] bytes)
        {

        }

        public byte[] ToBytes()
        {
            // Callers get null rather than bytes, so they must check the result before writing it
            // to a socket.
            return null;
        }

        #region 成员
        private string queryTime;

        public string QueryTime
        {
            get { return queryTime; }
            set { queryTime = value; }
        }

        private uint queryType;

        public uint QueryType
        {
            get { return queryType; }
            set { queryType = value; }
        }

        private string queryCode;

        public string QueryCode
        {
            get { return queryCode; }
            set { queryCode = value; }
        }


        #endregion

     }//end of class
}//end of smgp
