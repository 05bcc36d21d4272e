/*
 * Reads or holds a 32-bit command ID and maps it to an empty request object whose header carries
 * that ID. The stream constructor consumes exactly 4 bytes, most significant first, so it must be
 * called when the stream is positioned at a command ID.
 */
using System;
using System.Net.Sockets;

using IxraTor.events;
using IxraTor.util;

namespace IxraTor.sgip.protocol
{
    public class SGIP
    {
        private UInt32 commandId;

        /// <summary>
        /// 按命令ID返回对应的请求消息，其消息头带该命令ID与为0的序列号；应答与未知的命令ID返回null
        /// </summary>
        public ISgIp GetSgIpType()
        {
            // The header's total length is set to the header size alone and its three sequence
            // words are zero; SGIP_BIND.ToBytes overwrites the total length when it serialises.
            SGIP_MessageHeader header = new SGIP_MessageHeader(SGIP_MessageHeader.Length, this.commandId, new uint[3]);
            switch (this.commandId)
            {
                case 0x80000001:
                    return null;
                case 0x1:
                    return new SGIP_BIND(header);
                case 0x2:
                    SGIP_UNBIND unbind = new SGIP_UNBIND();
                    unbind.Header = header;
                    return unbind;
                case 0x5:
                    SGIP_REPORT report = new SGIP_REPORT();
                    report.Header = header;
                    return report;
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
            Array.Reverse(tempBytes);
            this.commandId = System.BitConverter.ToUInt32(tempBytes, 0);
        }


        public SGIP(UInt32 commandId)
        {
            this.commandId = commandId;
        }
    }
}
