/*
 * Describes a picture by its name and, in SerializableImage, by its encoded bytes and pixel width
 * and height, the three values that ImageRepository compares to pool equivalent pictures.
 */
namespace Obtanix.ToolKit.ImageRepresentations
{
	public interface ISerializableImage
	{
		string Name { get; }
	}

	/// <summary>
	/// A picture held as its encoded bytes.
	/// </summary>
	public class SerializableImage : ISerializableImage
	{
		public SerializableImage(byte[] data, string name, int width, int height)
		{
			Data = data;
			Name = name;
			Width = width;
			Height = height;
		}

		public byte[] Data { get; }
		public string Name { get; }
		public int Width { get; }
		public int Height { get; }
	}
}
