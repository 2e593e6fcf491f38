using System.Collections.Generic;

namespace Obtanix.ToolKit.ImageRepresentations
{
	/// <summary>
	/// A named animation of a picture.
	/// </summary>
	public class Animation
	{
		public Animation(ISerializableImage image, string name, object frames)
		{
			Image = image;
			Name = name;
		}

		public ISerializableImage Image { get; }
		public string Name { get; }
	}

	/// <summary>
	/// Holds each distinct animation once; animations of the same picture and name are equivalent.
	/// </summary>
	public class AnimationRepository
	{
		private readonly List<Animation> _animations = new List<Animation>();

		public int Count { get { return _animations.Count; } }

		public Animation Add(Animation animation)
		{
			Animation held = _animations.Find(a => a.Image == animation.Image && a.Name == animation.Name);
			if (held != null)
			{
				return held;
			}
			_animations.Add(animation);
			return animation;
		}
	}
}
