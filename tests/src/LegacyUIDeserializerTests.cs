/*
 * Tests how LegacyUIDeserializer reads pictures stored in a SerializationInfo as documents of
 * different versions do. The tests cover the key format for each version, null pictures, pooling
 * in ImageRepository and AnimationRepository, and handing over a switchable set only once the
 * document is finished. xUnit creates a new class instance for each test, so every test starts
 * with an empty deserializer and SerializationInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using Obtanix.ToolKit.ImageRepresentations;
using Obtanix.ToolKit.LegacyUISerialization;
using Obtanix.ToolKit.Tool;
using Obtanix.ToolKit.Tool.Serialization;
using Xunit;

namespace Obtanix.Tests
{
    public class LegacyUIDeserializerTests
    {
        private readonly LegacyUIDeserializer _deserializer = new LegacyUIDeserializer();
        private readonly SerializationInfo _info = new SerializationInfo(typeof(object), new FormatterConverter());

        /// <summary>
        /// A 24-bit picture, as a document may hold, of the given size and colour.
        /// </summary>
        private static Bitmap Picture(int width, int height, Color colour)
        {
            // Setting pixel (0,0) makes the colour part of the picture's content, so pictures that
            // differ only in colour have different bytes.
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            bitmap.SetPixel(0, 0, colour);
            return bitmap;
        }

        /// <summary>
        /// At version 25 the picture is read from "picture.Image" and named from
        /// "picture.ImageName", giving "Logo". At version 24 the bare "picture" key is read, and
        /// the expected name is "Image" even though "picture.ImageName" is stored.
        /// </summary>
        [Theory]
        [InlineData(25, "picture.Image", "Logo")]
        [InlineData(24, "picture", "Image")]
        public void ImageIsReadInItsVersionsFormatAndHeldOnce(int version, string storedAs, string expectedName)
        {
            DocumentSerializationContext context = new DocumentSerializationContext(version);
            _info.AddValue(storedAs, Picture(4, 3, Color.Red), typeof(Image));
            _info.AddValue("picture.ImageName", "Logo");

            ISerializableImage first = _deserializer.DeserializeImage("picture", _info, context);
            ISerializableImage second = _deserializer.DeserializeImage("picture", _info, context);

            Assert.Equal(expectedName, first.Name);
            // Reading the same picture twice must return the same instance and leave one entry in
            // the repository.
            Assert.Same(first, second);
            Assert.Equal(1, _deserializer.ImageRepository.Count);
        }

        [Fact]
        public void MissingPictureGivesNullAndAddsNothing()
        {
            // A stored null must come back as null without adding anything to the repository.
            _info.AddValue("picture.Image", null, typeof(Image));

            Assert.Null(_deserializer.DeserializeImage("picture", _info, new DocumentSerializationContext(25)));
            Assert.Equal(0, _deserializer.ImageRepository.Count);
        }

        [Fact]
        public void AnimatedImageIsHeldInTheAnimationRepository()
        {
            DocumentSerializationContext context = new DocumentSerializationContext(25);
            _info.AddValue("picture.Image", Picture(4, 3, Color.Red), typeof(Image));
            _info.AddValue("picture.ImageName", "Logo");

            Animation animation = _deserializer.DeserializeAnimatedImage("picture", _info, context);

            Assert.Equal("Logo", animation.Name);
            // The animation's image must be the instance pooled in ImageRepository. A second read
            // must return the same animation, leaving one entry in AnimationRepository.
            Assert.Same(_deserializer.ImageRepository.FindEquivalentImage((SerializableImage)animation.Image), animation.Image);
            Assert.Same(animation, _deserializer.DeserializeAnimatedImage("picture", _info, context));
            Assert.Equal(1, _deserializer.AnimationRepository.Count);
        }

        /// <summary>
        /// Version 25 exercises the Dictionary&lt;String, Image&gt; form of the set, and version 21
        /// the Dictionary&lt;String, Bitmap&gt; form.
        /// </summary>
        [Theory]
        [InlineData(25)]
        [InlineData(21)]
        public void SwitchableSetIsHandedOverWhenTheDocumentIsRead(int version)
        {
            DocumentSerializationContext context = new DocumentSerializationContext(version);
            Bitmap on = Picture(4, 3, Color.Green);
            Bitmap off = Picture(5, 2, Color.Gray);
            // Both the versioned and the bare keys are stored, so the same setup serves either
            // row.
            _info.AddValue("on.Image", on, typeof(Image));
            _info.AddValue("on.ImageName", "On");
            _info.AddValue("on", on, typeof(Image));
            _info.AddValue("off.Image", off, typeof(Image));
            _info.AddValue("off.ImageName", "Off");
            _info.AddValue("off", off, typeof(Image));
            // The set uses its own keys, "lit" and "dark", which differ from the stored picture
            // names.
            object set = version > 21
                ? (object)new Dictionary<String, Image> { { "lit", on }, { "dark", off } }
                : new Dictionary<String, Bitmap> { { "lit", on }, { "dark", off } };
            _info.AddValue("_toolKitImage.Images", set);
            Dictionary<String, Animation> received = null;

            ISerializableImage onImage = _deserializer.DeserializeImage("on", _info, context);
            ISerializableImage offImage = _deserializer.DeserializeImage("off", _info, context);
            _deserializer.DeserializeSwitchableImageAnimations(new SwitchableImageDescriptor(), images => received = images, _info, context);
            // The callback must not have run before FinishDeserialization.
            Assert.Null(received);
            context.FinishDeserialization();

            Assert.Equal(2, received.Count);
            // The set's animations must hold the very images DeserializeImage returned for "on"
            // and "off".
            Assert.Same(onImage, received["lit"].Image);
            Assert.Same(offImage, received["dark"].Image);
            Assert.Equal(onImage.Name, received["lit"].Name);
        }
    }
}
