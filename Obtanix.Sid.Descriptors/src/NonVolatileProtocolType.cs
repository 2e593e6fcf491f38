namespace Obtanix.Sid.Descriptors
{
	/// <summary>
	/// How a control keeps its values in non-volatile memory.
	/// </summary>
	public enum NonVolatileProtocolType
	{
		/// <summary>Values are saved through a named SID function.</summary>
		SidFunction,
		/// <summary>Values are saved by the Servlink save command, with no SID function.</summary>
		ServlinkSaveValues
	}
}
