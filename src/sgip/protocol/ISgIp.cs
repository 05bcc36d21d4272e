namespace IxraTor.sgip.protocol
{
	/// <summary>
	/// 消息类的基类,必须实现 byte[] ToBytes()接口.
	/// </summary>
	public interface ISgIp
	{
        #region 转为字节数组
        /// <summary>转为字节数组</summary>
        byte[] ToBytes();
        #endregion
	}
}
