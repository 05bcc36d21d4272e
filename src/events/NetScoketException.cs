/*
 * Exception carrying an integer error code alongside the usual message; SmgpServer's read loop
 * checks ErrorCode to decide whether to drop the session and close its socket.
 */
using System;

namespace IxraTor.events
{
    public class NetScoketException : System.Exception
    {
        private int errorCode;

        public int ErrorCode
        {
            get
            {
                return errorCode;
            }
            set
            {
                errorCode = value;
            }
        }

        public NetScoketException(String message)
            : base(message)
        {
        }

        public NetScoketException()
        {
        }

        public NetScoketException(int errCode)
        {
            errorCode = errCode;
        }
    }
}
