/*
 * Event data describing a network failure, carried either as a caught exception (SoureErrMsg) or
 * as a text message (ErrorMsg). Each non-default constructor fills only one of the two and leaves
 * the other null.
 */
using System;

namespace IxraTor.events
{
    public class NetException : System.EventArgs
    {
        private string errorMsg;
        private Exception soureErrMsg;


        public Exception SoureErrMsg
        {
            get { return soureErrMsg; }
            set { soureErrMsg = value; }
        }


        public string ErrorMsg
        {
            get { return errorMsg; }
            set { errorMsg = value; }
        }




        public NetException()
        {
        }
        public NetException(Exception ex)
        {
            this.soureErrMsg = ex;
        }
        public NetException(string ex)
        {
            this.errorMsg = ex;
        }
    }
}
