/*
 * Process-wide debug switches, one per gateway protocol (SGIP, SMGP, CMPP); volatile so a change
 * made on one thread is seen by readers on others.
 */
namespace IxraTor.framework
{
    public class SysSetting
    {
        /// <summary>
        /// true=调试模式, false=正常模式
        /// </summary>
        public volatile static bool SGIP_Debug = false;
        /// <summary>
        /// true=调试模式, false=正常模式
        /// </summary>
        public volatile static bool SMGP_Debug = false;
                /// <summary>
        /// true=调试模式, false=正常模式
        /// </summary>
        public volatile static bool CMPP_Debug = false;
    }
}
