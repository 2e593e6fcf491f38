/*
 * Maps each accepted source settings specification to the action that converts it to the ProTech
 * GII 5418-7000A Version-54 target. CanConvertFrom reports whether a source string is a key, and
 * Convert looks it up and invokes the action. Every key routes to the same handler, which builds a
 * fresh ProTechGII54187000AVersion54Converter for the call, runs it and leaves it in a field that
 * the next call overwrites.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Obtanix.SettingsConversion;

namespace Obtanix
{
    public class ConversionClassLibrary : ISettingsConversionLibrary2
    {
        /// <summary>
        /// Reported through Specification, while the dictionary keys name the source specifications
        /// that are accepted.
        /// </summary>
        private const string TargetSpecification = "ProTech GII 5418-7000A Version-54";
        private ProTechGII54187000AVersion54Converter _ProTechGII54187000AVersion54Converter;
        /// <summary>
        /// Keys use the default string comparer, so matching is ordinal and case-sensitive; each
        /// action receives the source specification, the settings and the message sink.
        /// </summary>
        private Dictionary<string, Action<string, ISettingsAccess2, IUserMessages>> _conversionClasses = new Dictionary<string, Action<string, ISettingsAccess2, IUserMessages>>();

        public ConversionClassLibrary()
        {
            // Dictionary.Add throws on a duplicate key, so listing a specification twice makes
            // construction fail; keys must match the incoming text exactly, including spacing such
            // as ProTechGII with no space in some entries.
            _conversionClasses.Add("ProTech GII 5418-7000NEW Version-53", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTech GII 5418-6347A Version-52", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTech GII 5418-6347NEW Version-51", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTechGII 5418-6274A Version-186", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTech GII 5418-6274NEW Version-185", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTech GII 5418-3654C Version-185", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTech GII 5418-3654B Version-181", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTech GII 5418-3654A Version-179", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTechGII Dev for Voted Inputs version Version-53", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTechGII Dev for Voted Inputs version Version-52", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTechGII Dev for Voted Inputs version Version-51", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTechGII Dev for Voted Inputs version Version-50", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTechGII Version-184", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTechGII Version-182", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTechGII Version-180", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTechGII Version-178", ExecuteProTechGII54187000AVersion54Converter);
            _conversionClasses.Add("ProTechGII Version-176", ExecuteProTechGII54187000AVersion54Converter);
        }

        public string Specification => TargetSpecification;

        /// <summary>
        /// A null specification makes ContainsKey throw ArgumentNullException rather than return
        /// false.
        /// </summary>
        public bool CanConvertFrom(string sidSpecification) => _conversionClasses.ContainsKey(sidSpecification);

        public void Convert(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {
            // An unknown specification raises a bare Exception, so callers are expected to check
            // CanConvertFrom first.
            if (!_conversionClasses.ContainsKey(sidSpecification))
            {
                throw new Exception();
            }

            _conversionClasses[sidSpecification].Invoke(sidSpecification, settingsAccess, userMessages);
        }

        private void ExecuteProTechGII54187000AVersion54Converter(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {
            // A new converter for each call, so it converts this call's specification and settings.
            _ProTechGII54187000AVersion54Converter = new ProTechGII54187000AVersion54Converter(sidSpecification, settingsAccess);

            // The converter picks a settings group from marker names in the source settings and
            // hands the work to a ConversionManager.
            _ProTechGII54187000AVersion54Converter.Convert(userMessages);
        }
    }
}
