using System;
using System.Collections.Generic;

namespace Obtanix.ToolKit.Tool.Serialization
{
	/// <summary>
	/// The state of one document while it loads: its version, and values that its parts keep
	/// until the whole document is read.
	/// </summary>
	public class DocumentSerializationContext
	{
		private readonly Dictionary<Tuple<object, string>, object> _temporaries = new Dictionary<Tuple<object, string>, object>();

		public DocumentSerializationContext(int version)
		{
			Version = version;
		}

		public int Version { get; }

		public event Action<DocumentSerializationContext> DeserializationFinished;

		public void StoreTemporary(object value, object owner, string key)
		{
			_temporaries[Tuple.Create(owner, key)] = value;
		}

		public object RetrieveTemporary(object owner, string key)
		{
			object value;
			_temporaries.TryGetValue(Tuple.Create(owner, key), out value);
			return value;
		}

		/// <summary>
		/// Called by the document's loader once the whole document is read.
		/// </summary>
		public void FinishDeserialization()
		{
			DeserializationFinished?.Invoke(this);
		}
	}
}
