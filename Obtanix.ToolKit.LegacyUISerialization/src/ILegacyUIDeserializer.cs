/*
 * Declares how pictures come back while a legacy UI document loads: each is read from the
 * document's SerializationInfo under the name it was stored as, with that document's context, and
 * pooled in the two repositories.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Obtanix.ToolKit.ImageRepresentations;
using Obtanix.ToolKit.Tool;
using Obtanix.ToolKit.Tool.Serialization;

namespace Obtanix.ToolKit.LegacyUISerialization
{
	/// <summary>
	/// Reads pictures out of a legacy UI document while it loads.
	/// </summary>
	public interface ILegacyUIDeserializer
	{
		ImageRepository ImageRepository { get; }
		AnimationRepository AnimationRepository { get; }

		ISerializableImage DeserializeImage(String name, SerializationInfo info, DocumentSerializationContext tdsContext);

		Animation DeserializeAnimatedImage(String name, SerializationInfo info, DocumentSerializationContext tdsContext);

		/// <summary>
		/// The set is handed to setImages rather than returned, so it can arrive after this call
		/// has returned.
		/// </summary>
		void DeserializeSwitchableImageAnimations(SwitchableImageDescriptor descriptor, Action<Dictionary<String, Animation>> setImages, SerializationInfo info, DocumentSerializationContext tdsContext);
	}
}
