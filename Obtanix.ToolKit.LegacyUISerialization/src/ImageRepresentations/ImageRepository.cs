using System.Collections.Generic;
using System.Linq;

namespace Obtanix.ToolKit.ImageRepresentations
{
	/// <summary>
	/// Holds each distinct picture once; pictures of the same size and bytes are equivalent.
	/// </summary>
	public class ImageRepository
	{
		private readonly List<SerializableImage> _images = new List<SerializableImage>();

		public int Count { get { return _images.Count; } }

		public SerializableImage Add(SerializableImage image)
		{
			SerializableImage held = FindEquivalentImage(image);
			if (held != null)
			{
				return held;
			}
			_images.Add(image);
			return image;
		}

		public SerializableImage FindEquivalentImage(SerializableImage image)
		{
			return _images.FirstOrDefault(held => held.Width == image.Width && held.Height == image.Height && held.Data.SequenceEqual(image.Data));
		}
	}
}
