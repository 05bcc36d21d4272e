/*
 * Declares a class with no fields and only an empty constructor.
 */
namespace IxraTor.protocol.smgp
{
    public class SMGP_Active_Test_Resp
    {
        public SMGP_Active_Test_Resp() { }
    }
}
