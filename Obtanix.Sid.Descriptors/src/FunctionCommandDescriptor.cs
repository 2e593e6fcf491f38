/*
 * Describes a function command built from an XML node's attributes or from a legacy name, exposing
 * its function name and security level.
 */
using System.Xml;

namespace Obtanix.Sid.Descriptors
{
	public class FunctionCommandDescriptor
	{
		private const string FunctionAttribute = "Function";

		public FunctionCommandDescriptor(XmlNode commandNode)
		{
			// Attribute names match case-sensitively; unknown ones are only traced, and a missing
			// attribute leaves its property null.
			foreach (XmlNode attribute in commandNode.Attributes)
			{
				switch (attribute.Name)
				{
					case FunctionAttribute:
						this.Function = new ParameterName(attribute.Value);
						break;
					case SecurityLevelAttribute:
						this.SecurityLevel = attribute.Value;
						break;
					default:

						System.Diagnostics.Trace.WriteLine($"Unexpected attribute ({attribute.Name}) in Function ({attribute.Value}) in SID file.","SID Parser");
						break;
				}
			}
		}

		public FunctionCommandDescriptor(string legacySidFunctionName, NonVolatileProtocolType protocolType)
		{
			// ServlinkSaveValues leaves Function null; this constructor never sets SecurityLevel.
			this.Function = protocolType == NonVolatileProtocolType.ServlinkSaveValues ? null : new ParameterName(legacySidFunctionName);
		}

		public ParameterName Function { get; }
		private const string SecurityLevelAttribute = "SecurityLevel";
		public string SecurityLevel { get; }
	}

}
