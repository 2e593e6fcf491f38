using System;
using System.Collections.Generic;
using Obtanix.SettingsConversion;

namespace Obtanix
{
    /// <summary>
    /// Provides the interfaces to handle multiple revisions to this sid file.
    /// </summary>
    public class ConversionClassLibrary : ISettingsConversionLibrary2
    {
        /// <summary>
        /// Returned as the target of every conversion in this library, whatever the source release.
        /// </summary>
        private const string TargetSpecification = "ProTechGII 5418-7349A Version-4";

        private ProTechGII54187349AVersion4Converter _ProTechGII54187349AVersion4Converter;
        private readonly Dictionary<string, Action<string, ISettingsAccess2, IUserMessages>> _conversionClasses =
            new Dictionary<string, Action<string, ISettingsAccess2, IUserMessages>>();

        /// <summary>
        /// This constructor registers all of the supported conversion classes.
        /// </summary>
        public ConversionClassLibrary()
        {
            // Each key must be unique because Dictionary.Add throws on a duplicate, which would
            // make construction of the library fail. Keys must match the source sid specification
            // text exactly, including its spacing and hyphens.
            _conversionClasses.Add("ProTechGII 5418-7349- Version-3",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTechGII 5418-7000B Version-55",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTech GII 5418-7000A Version-54",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTech GII 5418-7000NEW Version-53",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTech GII 5418-6347A Version-52",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTech GII 5418-6347NEW Version-51",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTechGII 5418-6274A Version-186",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTech GII 5418-6274NEW Version-185",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTech GII 5418-3654C Version-185",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTech GII 5418-3654B Version-181",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTech GII 5418-3654A Version-179",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTechGII Dev for Voted Inputs version Version-53",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTechGII Dev for Voted Inputs version Version-52",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTechGII Dev for Voted Inputs version Version-51",
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTechGII Dev for Voted Inputs version Version-50",
                ExecuteProTechGII54187349AVersion4Converter);
            // The base version entries have no part number in the key, so their settings group is
            // decided later from the setting names present in the file.
            _conversionClasses.Add("ProTechGII Version-184", // Base version sid.
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTechGII Version-182", // Base version sid.
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTechGII Version-180", // Base version sid.
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTechGII Version-178", // Base version sid.
                ExecuteProTechGII54187349AVersion4Converter);
            _conversionClasses.Add("ProTechGII Version-176", // Base version sid.
                ExecuteProTechGII54187349AVersion4Converter);

        }

        #region ISettingsConversionLibrary Members

        /// <summary>
        /// This property returns the specification that this class is able to convert to.
        /// This specification is the full specification contained in the sid file, i.e.
        /// Provides the result of this conversion specification component combined
        /// with the other sid files.
        /// </summary>
        public string Specification
        {
            get
            {
                return TargetSpecification;
            }
        }

        /// <summary>
        /// Checks if this class is able to convert to this specification. The specification
        /// is the unique name + the specification string in the sid file.
        /// </summary>
        /// <param name="sidSpecification">See Type declaration.</param>
        /// <returns>See Type declaration.</returns>
        public bool CanConvertFrom(string sidSpecification)
        {
            // Lookup is an exact, case-sensitive match on the full specification string, so a
            // source whose spelling differs by a space or a hyphen is not accepted. A null
            // argument throws from the dictionary rather than returning false.
            return _conversionClasses.ContainsKey(sidSpecification);
        }

        /// <summary>
        /// Provide the conversion for all parameters of this sid file.
        /// </summary>
        /// <param name="sidSpecification">Identifies the conversion to convert from.</param>
        /// <param name="settingsAccess">Provides access to the old parameters and the
        /// new parameters.</param>
        /// <param name="userMessages">Provides access to messages to the user interface.
        /// </param>
        public void Convert(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {
            if (!_conversionClasses.ContainsKey(sidSpecification))
            {
                // Callers are expected to check CanConvertFrom first; an unregistered
                // specification stops here before any setting is touched.
                throw new Exception();
            }
            // Every registered key currently routes to the same handler; the source specification
            // is passed along so the shared engine can pick the mappings for that release.
            _conversionClasses[sidSpecification].Invoke(sidSpecification, settingsAccess, userMessages);
        }

        #endregion

        private void ExecuteProTechGII54187349AVersion4Converter(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {
            // A new converter for each conversion, so a second source is converted with its own
            // specification and settings access.
            _ProTechGII54187349AVersion4Converter = new ProTechGII54187349AVersion4Converter(sidSpecification, settingsAccess);
            _ProTechGII54187349AVersion4Converter.Convert(userMessages);
        }


    }
}
