/*
 * Adds a typed Get that reads a named SerializationInfo value as T and casts it.
 */
using System.Runtime.Serialization;

namespace Obtanix.Utility
{
	public static class SerializationInfoExtensions
	{
		public static T Get<T>(this SerializationInfo info, string name)
		{
			return (T)info.GetValue(name, typeof(T));
		}
	}
}
