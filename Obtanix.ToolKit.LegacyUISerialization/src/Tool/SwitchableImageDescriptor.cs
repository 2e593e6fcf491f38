namespace Obtanix.ToolKit.Tool
{
	/// <summary>
	/// The owner of a switchable image: a set of pictures of which one is shown at a time.
	/// </summary>
	public class SwitchableImageDescriptor
	{
	}
}
