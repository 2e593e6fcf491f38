/*
 * Runs one of four commands from the command line and returns an exit code. sid prints the
 * Function and SecurityLevel read from elements of an XML file, and sid-legacy builds the same
 * descriptor from a name and a NonVolatileProtocolType. legacy-ui stores picture files in a
 * SerializationInfo the way a document of the given version does, then reads them back through
 * LegacyUIDeserializer. convert loads a conversion plug-in and runs it on two key=value settings
 * files. The exit code is 0 on success, 1 when the plug-in rejects the source specification, and 2
 * for a usage error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using Obtanix.SettingsConversion;
using Obtanix.Sid.Descriptors;
using Obtanix.ToolKit.ImageRepresentations;
using Obtanix.ToolKit.LegacyUISerialization;
using Obtanix.ToolKit.Tool;
using Obtanix.ToolKit.Tool.Serialization;

namespace Obtanix.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Anything written through Trace, such as the unexpected-attribute messages the tests
            // expect from descriptor reading, then shows on the console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            // A known command with the wrong argument count fails its when guard and falls to the
            // usage line. For example, "sid a b" returns 2.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "sid" when args.Length == 2:
                    return Sid(args[1]);
                case "sid-legacy" when args.Length == 3:
                    // Enum.Parse is case-sensitive and throws for a name outside the enum. It also
                    // accepts the enum's numeric values, so "1" gives ServlinkSaveValues.
                    Print(new FunctionCommandDescriptor(args[1], (NonVolatileProtocolType)Enum.Parse(typeof(NonVolatileProtocolType), args[2])));
                    return 0;
                case "legacy-ui" when args.Length >= 3:
                    // The first argument after the command is the version, parsed with int.Parse.
                    // For example, "legacy-ui 25 a.png b.png" gives version 25 and the files a.png
                    // and b.png.
                    return LegacyUI(int.Parse(args[1]), args.Skip(2).ToArray());
                case "convert" when args.Length == 5:
                    return Convert(args[1], args[2], args[3], args[4]);
                default:
                    Console.Error.WriteLine("usage: example sid FILE | sid-legacy NAME PROTOCOL | legacy-ui VERSION IMAGE-FILE... | convert PLUGIN-DLL SOURCE-SPEC SOURCE-FILE TARGET-FILE");
                    return 2;
            }
        }

        private static int Sid(string file)
        {
            XmlDocument document = new XmlDocument();
            document.Load(file);
            // The XPath matches every element anywhere in the document that has a Function
            // attribute, in document order.
            foreach (XmlNode node in document.SelectNodes("//*[@Function]"))
            {
                Print(new FunctionCommandDescriptor(node));
            }
            return 0;
        }

        private static void Print(FunctionCommandDescriptor descriptor)
        {
            // Function is null when the protocol is ServlinkSaveValues, as the tests show, and
            // SecurityLevel is null when the attribute is absent. Both then print as "(none)".
            Console.WriteLine("Function: {0}, SecurityLevel: {1}", descriptor.Function?.ToString() ?? "(none)", descriptor.SecurityLevel ?? "(none)");
        }

        /// <summary>
        /// Plays the document loader: stores the pictures as a document of that version does,
        /// reads them back through the deserializer and finishes the document.
        /// </summary>
        private static int LegacyUI(int version, string[] files)
        {
            // A single SerializationInfo stands for the document's stored fields. Each picture is
            // keyed by its index, so files are stored as "picture0", "picture1" and so on.
            SerializationInfo info = new SerializationInfo(typeof(object), new FormatterConverter());
            Dictionary<string, Image> images = new Dictionary<string, Image>();
            Dictionary<string, Bitmap> bitmaps = new Dictionary<string, Bitmap>();
            for (int i = 0; i < files.Length; i++)
            {
                Bitmap bitmap = new Bitmap(files[i]);
                string key = Path.GetFileNameWithoutExtension(files[i]);
                // Above version 24 the picture goes under ".Image", with the file name under
                // ".ImageName". At version 24 and below only the bare "pictureN" key is written.
                if (version > 24)
                {
                    info.AddValue("picture" + i + ".Image", bitmap, typeof(Image));
                    info.AddValue("picture" + i + ".ImageName", key);
                }
                else
                {
                    info.AddValue("picture" + i, bitmap, typeof(Image));
                }
                // Both maps are keyed by file name without extension. A later file with the same
                // base name replaces an earlier one there, but not in info.
                images[key] = bitmap;
                bitmaps[key] = bitmap;
            }
            // The switchable set is a Dictionary<string, Image> above version 21 and a
            // Dictionary<string, Bitmap> at 21 and below. For example, version 22 stores images
            // and version 21 stores bitmaps.
            info.AddValue("_toolKitImage.Images", version > 21 ? (object)images : bitmaps);

            DocumentSerializationContext context = new DocumentSerializationContext(version);
            LegacyUIDeserializer deserializer = new LegacyUIDeserializer();
            for (int i = 0; i < files.Length; i++)
            {
                // Both calls use the same stored name. The deserializer's repositories pool
                // results across all calls made through it.
                ISerializableImage image = deserializer.DeserializeImage("picture" + i, info, context);
                Animation animation = deserializer.DeserializeAnimatedImage("picture" + i, info, context);
                Console.WriteLine("{0}: image {1}, animation {2} ({3})", files[i], image.Name, animation.Name, Size(animation));
            }
            // According to LegacyUIDeserializerTests, this callback does not run yet. Its lines
            // print only when FinishDeserialization is called below.
            deserializer.DeserializeSwitchableImageAnimations(new SwitchableImageDescriptor(), set =>
            {
                foreach (KeyValuePair<string, Animation> entry in set)
                {
                    Console.WriteLine("switchable {0}: animation {1} ({2})", entry.Key, entry.Value.Name, Size(entry.Value));
                }
            }, info, context);
            // This must come after DeserializeSwitchableImageAnimations, because it raises
            // DeserializationFinished. Without it the switchable set is never handed over.
            context.FinishDeserialization();
            // Pictures equal in width, height and bytes are held once, so these counts can be
            // lower than the number of files.
            Console.WriteLine("images held: {0}, animations held: {1}", deserializer.ImageRepository.Count, deserializer.AnimationRepository.Count);
            return 0;
        }

        private static string Size(Animation animation)
        {
            // The cast throws InvalidCastException if the animation holds any other
            // ISerializableImage.
            SerializableImage image = (SerializableImage)animation.Image;
            return image.Width + "x" + image.Height;
        }

        /// <summary>
        /// Plays the settings conversion tool: loads the plug-in and converts one settings file.
        /// </summary>
        private static int Convert(string pluginFile, string sourceSpecification, string sourceFile, string targetFile)
        {
            Assembly plugin = Assembly.LoadFrom(pluginFile);
            // The first concrete type in GetTypes order that implements the interface is used.
            // First throws InvalidOperationException when there is none.
            Type libraryType = plugin.GetTypes().First(t => typeof(ISettingsConversionLibrary2).IsAssignableFrom(t) && !t.IsInterface);
            // The type needs a public parameterless constructor.
            ISettingsConversionLibrary2 library = (ISettingsConversionLibrary2)Activator.CreateInstance(libraryType);
            Console.WriteLine("Specification: " + library.Specification);
            // A rejected source returns 1 before either settings file is read.
            if (!library.CanConvertFrom(sourceSpecification))
            {
                Console.WriteLine("Cannot convert from " + sourceSpecification);
                return 1;
            }
            // The target file's existing entries supply the target setting names and their
            // defaults. The library writes into the Target dictionary in memory, and the result is
            // only printed, never saved to targetFile.
            SettingsAccess settingsAccess = new SettingsAccess(ReadSettings(sourceFile), ReadSettings(targetFile));
            UserMessages userMessages = new UserMessages();
            library.Convert(sourceSpecification, settingsAccess, userMessages);
            userMessages.Messages.ForEach(Console.WriteLine);
            foreach (KeyValuePair<string, string> setting in settingsAccess.Target)
            {
                Console.WriteLine(setting.Key + "=" + setting.Value);
            }
            return 0;
        }

        private static Dictionary<string, string> ReadSettings(string file)
        {
            // Lines without '=' are skipped. A line is split at its first '=' and both sides are
            // trimmed, so " A = b=c" gives key "A" and value "b=c". A repeated key makes
            // ToDictionary throw ArgumentException.
            return File.ReadAllLines(file).Where(line => line.Contains("=")).Select(line => line.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
        }
    }
}
