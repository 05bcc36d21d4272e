using System;
using System.Net.Sockets;

using IxraTor.events;
using IxraTor.util;

namespace IxraTor.sgip.protocol
{
    public class SGIP
    {
        private UInt32 commandId;
        public ISgIp GetSgIpType()
        {
            switch (this.commandId)
            {
                case 0x80000001:
                    return null;
                default:
                    break;
            }
            return null;
        }

        public  SGIP()
        {

        }
        public SGIP(NetworkStream ns)
        {
            byte[] tempBytes = Util.ReadFromStream(4, ns);
            this.commandId = System.BitConverter.ToUInt32(tempBytes, 0);
        }


        public SGIP(UInt32 commandId)
        {
            this.commandId = commandId;
        }
    }
}
