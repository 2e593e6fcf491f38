/*
 * Each extern alias names one of five plug-in assemblies that all define
 * Obtanix.ConversionClassLibrary, so all five can be built and tested side by side. For every
 * plug-in the tests check its Specification, which sources it accepts, the messages it reports,
 * which target values it copies, and that a reused instance converts a new source. They also check
 * which settings group the 7000A plug-in reports for given marker settings, and that the 3654B
 * plug-in throws for an unlisted source.
 */
extern alias ProTechGII54187000AVersion54;
extern alias ProTechGII54183654AVersion179;
extern alias ProTechGII54187000NEWVersion53;
extern alias ProTechGII54183654BVersion181;
extern alias ProTechGII54187349AVersion4;

using System;
using System.Collections.Generic;
using Obtanix.SettingsConversion;
using Xunit;

namespace Obtanix.Tests
{
    public class ConversionClassLibraryTests
    {
        /// <summary>
        /// Each row holds a plug-in instance, its own specification, one source it must accept, and
        /// the sid file name it must report.
        /// </summary>
        public static IEnumerable<object[]> Plugins()
        {
            yield return new object[] { new ProTechGII54187000AVersion54::Obtanix.ConversionClassLibrary(), "ProTech GII 5418-7000A Version-54", "ProTechGII 5418-6274A Version-186", "5418-7000 rev A.sid" };
            yield return new object[] { new ProTechGII54183654AVersion179::Obtanix.ConversionClassLibrary(), "ProTech GII 5418-3654A Version-179", "ProTechGII Version-178", "5418-3654 A.sid" };
            yield return new object[] { new ProTechGII54187000NEWVersion53::Obtanix.ConversionClassLibrary(), "ProTech GII 5418-7000NEW Version-53", "ProTech GII 5418-6347A Version-52", "5418-7000 rev NEW.sid" };
            yield return new object[] { new ProTechGII54183654BVersion181::Obtanix.ConversionClassLibrary(), "ProTech GII 5418-3654B Version-181", "ProTech GII 5418-3654A Version-179", "5418-3654 B.sid" };
            yield return new object[] { new ProTechGII54187349AVersion4::Obtanix.ConversionClassLibrary(), "ProTechGII 5418-7349A Version-4", "ProTechGII 5418-7349- Version-3", "5418-7349 rev A.sid" };
        }

        /// <summary>
        /// A fresh UserMessages per conversion keeps messages from an earlier call out of the
        /// result.
        /// </summary>
        private static UserMessages Convert(ISettingsConversionLibrary2 library, string source, SettingsAccess settingsAccess)
        {
            UserMessages userMessages = new UserMessages();
            library.Convert(source, settingsAccess, userMessages);
            return userMessages;
        }

        [Theory]
        [MemberData(nameof(Plugins))]
        public void PluginConvertsAListedSourceIntoItsTarget(ISettingsConversionLibrary2 library, string target, string source, string sidFile)
        {
            // The source has only Speed.Max, while the target has defaults for Speed.Max and
            // Trip.Level. The expected result is Speed.Max changed from 3000 to 3600, and
            // Trip.Level kept at 100 because the source lacks it.
            SettingsAccess settingsAccess = new SettingsAccess(
                new Dictionary<string, string> { { "Speed.Max", "3600" } },
                new Dictionary<string, string> { { "Speed.Max", "3000" }, { "Trip.Level", "100" } });

            List<string> messages = Convert(library, source, settingsAccess).Messages;

            Assert.Equal(target, library.Specification);
            Assert.True(library.CanConvertFrom(source));
            // No plug-in may accept its own specification as a source.
            Assert.False(library.CanConvertFrom(target));
            Assert.Contains("Target sid file: " + sidFile, messages);
            Assert.Contains("Source specification: " + source, messages);
            Assert.Equal("3600", settingsAccess.Target["Speed.Max"]);
            Assert.Equal("100", settingsAccess.Target["Trip.Level"]);

            // A second conversion on the same library converts the new source, not the first one.
            SettingsAccess next = new SettingsAccess(
                new Dictionary<string, string> { { "Speed.Max", "1800" } },
                new Dictionary<string, string> { { "Speed.Max", "3000" } });
            // The call goes straight to Convert without CanConvertFrom, so every one of the five
            // plug-ins must convert "ProTechGII Version-176" without throwing.
            Assert.Contains("Source specification: ProTechGII Version-176", Convert(library, "ProTechGII Version-176", next).Messages);
            Assert.Equal("1800", next.Target["Speed.Max"]);
        }

        /// <summary>
        /// The rows add markers cumulatively, and the group follows the last marker added. For
        /// example, with _ValveTypeId and _AnalogInputParams present the group is "Customer DVP
        /// Settings", so _AnalogInputParams outranks _ValveTypeId, and _LATControlParms outranks
        /// both.
        /// </summary>
        [Theory]
        [InlineData("No Groups")]
        [InlineData("DVP Valve Settings", "_ValveTypeId._IdModuleVersion")]
        [InlineData("Customer DVP Settings", "_ValveTypeId._IdModuleVersion", "_AnalogInputParams._Mode")]
        [InlineData("Software update settings", "_ValveTypeId._IdModuleVersion", "_AnalogInputParams._Mode", "_LATControlParms._Par1DivLXTFast_Q23")]
        public void FirstMarkerSettingFoundPicksTheGroup(string expectedGroup, params string[] markers)
        {
            Dictionary<string, string> source = new Dictionary<string, string>();
            Array.ForEach(markers, marker => source.Add(marker, "1"));

            // The target is empty, so only the reported group is compared, not copied values.
            List<string> messages = Convert(new ProTechGII54187000AVersion54::Obtanix.ConversionClassLibrary(), "ProTechGII Version-176",
                new SettingsAccess(source, new Dictionary<string, string>())).Messages;

            Assert.Contains("Settings group: " + expectedGroup, messages);
        }

        [Fact]
        public void UnlistedSourceThrows()
        {
            // xUnit's Assert.Throws requires exactly System.Exception, not a subclass. The
            // settings are empty, so the specification is the only input that differs from the
            // cases that pass.
            Assert.Throws<Exception>(() => Convert(new ProTechGII54183654BVersion181::Obtanix.ConversionClassLibrary(), "ProTechGII Version-184",
                new SettingsAccess(new Dictionary<string, string>(), new Dictionary<string, string>())));
        }
    }
}
