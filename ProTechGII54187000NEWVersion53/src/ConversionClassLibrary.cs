using System;
using System.Collections.Generic;
using Obtanix.SettingsConversion;

namespace Obtanix
{
    /// <summary>
    /// Holds all of the setting converters and matches source and target specifications for converter classes
    /// </summary>
    public class ConversionClassLibrary : ISettingsConversionLibrary2
    {
        /// <summary>
        /// Reported through Specification as the release this library converts to.
        /// </summary>
        private const string TargetSpecification = "ProTech GII 5418-7000NEW Version-53";

        private ProTechGII54187000NEWVersion53Converter _ProTechGII54187000NEWVersion53Converter;

        //A dictionary of system IDs(SIDs)/action delegates for the application. The string is the valid SID from which we can
        //convert while the delegate points to the method to be performed.
        private Dictionary<string, Action<string, ISettingsAccess2, IUserMessages>> _conversionClasses =
            new Dictionary<string, Action<string, ISettingsAccess2, IUserMessages>>();

        /// <summary>
        /// Constructor: Adds all of the conversion classes to the dictionary
        /// </summary>
        public ConversionClassLibrary()
        {
            // Every accepted source release maps to the same converter. Keys are matched exactly
            // and case-sensitively, and Add throws on a duplicate key, so listing a release twice
            // makes construction fail. Some keys have no space in "ProTechGII"; they must match
            // the incoming text exactly as written.
            _conversionClasses.Add("ProTech GII 5418-6347A Version-52", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTech GII 5418-6347NEW Version-51", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTechGII 5418-6274A Version-186", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTech GII 5418-6274NEW Version-185", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTech GII 5418-3654C Version-185", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTech GII 5418-3654B Version-181", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTech GII 5418-3654A Version-179", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTechGII Dev for Voted Inputs version Version-52", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTechGII Dev for Voted Inputs version Version-51", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTechGII Dev for Voted Inputs version Version-50", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTechGII Version-184", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTechGII Version-182", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTechGII Version-180", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTechGII Version-178", ExecuteProTechGII54187000NEWVersion53Converter);
            _conversionClasses.Add("ProTechGII Version-176", ExecuteProTechGII54187000NEWVersion53Converter);
        }

        /// <summary>
        /// Specification property for matching
        /// </summary>
        public string Specification
        {
            get { return TargetSpecification; }
        }

        /// <summary>
        /// CanConvertFrom method to match source and target specifications
        /// </summary>
        /// <param name="sidSpecification"></param>
        /// <returns></returns>
        public bool CanConvertFrom(string sidSpecification)
        {
            // Only releases registered in the constructor are accepted. A null specification makes
            // the dictionary lookup throw instead of returning false.
            return _conversionClasses.ContainsKey(sidSpecification);
        }

        /// <summary>
        /// Convert method
        /// </summary>
        /// <param name="sidSpecification"></param>
        /// <param name="settingsAccess"></param>
        /// <param name="userMessages"></param>
        public void Convert(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {
            // An unlisted release throws here, before any settings are read or written.
            if (!_conversionClasses.ContainsKey(sidSpecification))
            {
                throw new Exception();
            }
            _conversionClasses[sidSpecification].Invoke(sidSpecification, settingsAccess, userMessages);
        }

        /// <summary>
        /// Method to instatiate ProTechGII54187000NEWVersion53Converter and perform a conversion.
        /// </summary>
        /// <param name="sidSpecification"></param>
        /// <param name="settingsAccess"></param>
        /// <param name="userMessages"></param>
        private void ExecuteProTechGII54187000NEWVersion53Converter(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {
            // A new converter for each call, built with this call's specification and settings access.
            _ProTechGII54187000NEWVersion53Converter = new ProTechGII54187000NEWVersion53Converter(sidSpecification, settingsAccess);
            _ProTechGII54187000NEWVersion53Converter.Convert(userMessages);
        }
    }
}
