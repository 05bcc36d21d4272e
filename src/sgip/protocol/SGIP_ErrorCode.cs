/*
 * Lists the protocol's numeric result codes as an unsigned enumeration, with zero for success and
 * nonzero values for other outcomes.
 */
namespace IxraTor.sgip.protocol
{
    /// <summary>
    /// The uint backing allows direct casts to and from unsigned 32-bit fields.
    /// </summary>
    public enum  SGIP_ErrorCode : uint
    {
        Sucess          = 0,
        Illegal_Login   = 1,
        Login_Repeat    = 2,
        Login_TooMuch   = 3,
        LoginType_Wrong = 4,
        Paramater_Wrong = 5,
        Wrong_TelphoneNumber6 = 6,
        Wrong_MessageId         = 7,
        Wrong_MessageLength     = 8,
        Illegal_SealilyNumber9  = 9,
        Illegal_GNS             =10,
        Node_Busy               =11,

        /// <summary>
        /// Numbers 12 to 20 have no member, so casting one still gives a value that no name
        /// matches.
        /// </summary>
        Target_Can_Not_Relive   = 21,
        Wrong_Route = 22,
        Route_No_Exists =23,
        Code_Illegal    =24,
        User_Not_Exists =25,
        Telphone_Out_OF_Meatory =26,
        Telphone_No_Support     =27,
        Telphone_Reclive_Error  =28,
        UnKnown_User            =29,
        Function_No_Support     =30,
        Illegal_Ruit            =31,
        System_Error            =32,
        SMS_Queue_Full          =33,

        Error_Other = 24

}
}
