namespace Obtanix.Sid.Descriptors
{
	/// <summary>
	/// The name of a parameter in a SID file.
	/// </summary>
	public class ParameterName
	{
		private readonly string _name;

		public ParameterName(string name)
		{
			_name = name;
		}

		public override string ToString()
		{
			return _name;
		}
	}
}
