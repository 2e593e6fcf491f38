/*
 * Turns pictures from older serialized documents into images and animations kept in this object's
 * repositories. Single images are read at once and added to the image repository. A switchable
 * image set is only parked in the serialization context under its descriptor, and the setter to
 * call is recorded. When the context raises its deserialization-finished event, each parked set is
 * converted, resolved through the image repository, wrapped as animations and handed to its
 * setter. The key a set is parked under tells the finishing step which dictionary type to expect.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Drawing;
using Obtanix.ToolKit.ImageRepresentations;
using Obtanix.ToolKit.Tool;
using Obtanix.Utility;
using Obtanix.ToolKit.Tool.Serialization;

namespace Obtanix.ToolKit.LegacyUISerialization
{
	public class LegacyUIDeserializer : ILegacyUIDeserializer
	{
		private ImageRepository _imageRepository = new ImageRepository();
		private AnimationRepository _animationRepository = new AnimationRepository();

		/// <summary>
		/// Setter per descriptor, used once the document has finished; a descriptor registered
		/// twice makes Dictionary.Add throw.
		/// </summary>
		private Dictionary<SwitchableImageDescriptor, Action<Dictionary<String, Animation>>> _switchableImageDescriptorCallbacks =
			new Dictionary<SwitchableImageDescriptor, Action<Dictionary<String, Animation>>>();

		/// <summary>
		/// Keeps DeserializationFinished subscribed at most once, so one event finishes each parked
		/// set once rather than once per registered descriptor.
		/// </summary>
		private bool _deserializationFinishedListenerAdded = false;

		public ImageRepository ImageRepository { get { return _imageRepository; } }
		public AnimationRepository AnimationRepository { get { return _animationRepository; } }

		public ISerializableImage DeserializeImage(String name, SerializationInfo info, DocumentSerializationContext tdsContext)
		{
			Image image;
			String imageName;
			// Versions after 24 store the picture and its name under "<name>.Image" and
			// "<name>.ImageName"; older ones store only the picture under the bare name, which
			// then gets the fixed name "Image".
			if (tdsContext.Version > 24)
			{
				image = (Image)info.GetValue(name + ".Image", typeof(Image));
				if (image == null)
				{
					return null;
				}
				imageName = info.GetString(name + ".ImageName");
			}
			else
			{
				image = (Image)info.GetValue(name, typeof(Image));
				if (image == null)
				{
					return null;
				}
				imageName = "Image";
			}

			// Callers get the object the repository returns from Add.
			return _imageRepository.Add(new SerializableImage(ConvertToByteArray(image), imageName, image.Width, image.Height));
		}

		public Animation DeserializeAnimatedImage(String name, SerializationInfo info, DocumentSerializationContext tdsContext)
		{
			ISerializableImage image = DeserializeImage(name, info, tdsContext);
			if (image == null)
			{
				return null;
			}
			// The animation takes the image's name and gets null as its third argument.
			Animation animation = new Animation(image, image.Name, null);

			animation = _animationRepository.Add(animation);

			return animation;
		}

		public void DeserializeSwitchableImageAnimations(SwitchableImageDescriptor descriptor, Action<Dictionary<String, Animation>> setImages, SerializationInfo info, DocumentSerializationContext tdsContext)
		{
			// Version 22 and later park the set under "_toolKitImage.Images"; version 21 and older
			// park it under "_toolKitImage.Bitmaps", which selects the bitmap branch when
			// finishing.
			if (tdsContext.Version > 21)
			{
				tdsContext.StoreTemporary(info.Get<Dictionary<String, Image>>("_toolKitImage.Images"),
													descriptor, "_toolKitImage.Images");
				AddDeserializationFinishedListener(tdsContext);
			}
			else
			{
				tdsContext.StoreTemporary(info.GetValue("_toolKitImage.Images", typeof(Dictionary<String, Bitmap>)),
													descriptor, "_toolKitImage.Bitmaps");
				AddDeserializationFinishedListener(tdsContext);
			}
			_switchableImageDescriptorCallbacks.Add(descriptor, setImages);
		}


		private void DeserializationFinished(DocumentSerializationContext context)
		{
			// Each recorded descriptor is finished here, with the temporary values parked while
			// the document was read.
			foreach (KeyValuePair<SwitchableImageDescriptor, Action<Dictionary<String, Animation>>> switchableImageDescriptorCallback in _switchableImageDescriptorCallbacks)
			{
				FinishSwitchableImageDeserialization(context, switchableImageDescriptorCallback.Key, switchableImageDescriptorCallback.Value);
			}

		}

		private void AddDeserializationFinishedListener(DocumentSerializationContext tdsContext)
		{
			if (_deserializationFinishedListenerAdded)
			{
				return;
			}
			tdsContext.DeserializationFinished += DeserializationFinished;
			_deserializationFinishedListenerAdded = true;
		}

		private byte[] ConvertToByteArray(Image image)
		{
			// The picture is redrawn into a new Bitmap of the same size before it is converted to
			// bytes, so that the same picture gives the same bytes whatever its stored pixel format.
			using (Bitmap bitmap = new Bitmap(image, image.Size))
			{
				return (byte[])new ImageConverter().ConvertTo(bitmap, typeof(byte[]));
			}
		}


		private void FinishSwitchableImageDeserialization(DocumentSerializationContext context, SwitchableImageDescriptor descriptor, Action<Dictionary<String, Animation>> setImages)
		{
			Dictionary<String, Animation> imageRepresentations = new Dictionary<String, Animation>();

			// The `as` cast gives null when nothing was parked under this key or the value is
			// another type; the code then tries the "Images" key.
			Dictionary<String, Bitmap> switchableImageBitmaps = context.RetrieveTemporary(descriptor, "_toolKitImage.Bitmaps") as Dictionary<String, Bitmap>;
			if (switchableImageBitmaps != null)
			{
				foreach (KeyValuePair<String, Bitmap> namedBitmap in switchableImageBitmaps)
				{
					Bitmap bmp = namedBitmap.Value;
					ISerializableImage image = _imageRepository.FindEquivalentImage(
						new SerializableImage(ConvertToByteArray(bmp), namedBitmap.Key, bmp.Width, bmp.Height));

					Animation animation = new Animation(image, image.Name, null);

					animation = _animationRepository.Add(animation);

					imageRepresentations.Add(namedBitmap.Key, animation);
				}
			}
			else
			{
				Dictionary<String, Image> switchableImages = context.RetrieveTemporary(descriptor, "_toolKitImage.Images") as Dictionary<String, Image>;
				if (switchableImages == null)
				{
					// When neither key holds a set, the setter is never called for this
					// descriptor.
					return;
				}
				foreach (KeyValuePair<String, Image> namedImage in switchableImages)
				{
					Image image = namedImage.Value;
					ISerializableImage sImage = _imageRepository.FindEquivalentImage(
						new SerializableImage(ConvertToByteArray(image), namedImage.Key, image.Width, image.Height));

					Animation animation = new Animation(sImage, sImage.Name, null);

					animation = _animationRepository.Add(animation);

					imageRepresentations.Add(namedImage.Key, animation);
				}
			}

			// The setter receives one animation per stored name, keyed by that name.
			setImages(imageRepresentations);
		}
	}

}
