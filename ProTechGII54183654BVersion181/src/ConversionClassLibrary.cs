/*
 * Lists the source specifications that can be converted to the target specification and sends each
 * conversion request to the converter. The constructor fills a map from source specification to
 * handler. CanConvertFrom and Convert both look up that map by exact, case-sensitive key, so a
 * caller checks CanConvertFrom before calling Convert. Every registered source maps to the same
 * handler, which builds a new converter and runs it.
 */
using System;
using System.Collections.Generic;
using Obtanix.SettingsConversion;

namespace Obtanix
{
    public class ConversionClassLibrary: ISettingsConversionLibrary2
    {
        private const string TargetSpecification = "ProTech GII 5418-3654B Version-181";
        private ProTechGII54183654BVersion181Converter _ProTechGII54183654BVersion181Converter = null;
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each source specification can be registered
        /// only once.
        /// </summary>
        private Dictionary<string, Action<string, ISettingsAccess2, IUserMessages>> _conversionClasses = new Dictionary<string, Action<string, ISettingsAccess2, IUserMessages>>();

        public ConversionClassLibrary()
        {
            _conversionClasses.Add("ProTech GII 5418-3654A Version-179", ExecuteProTechGII54183654BVersion181Converter);
            _conversionClasses.Add("ProTechGII Version-180", ExecuteProTechGII54183654BVersion181Converter);
            _conversionClasses.Add("ProTechGII Version-178", ExecuteProTechGII54183654BVersion181Converter);
            _conversionClasses.Add("ProTechGII Version-176", ExecuteProTechGII54183654BVersion181Converter);
        }

        #region ISettingsConversionLibrary Members

        public string Specification
        {
            get
            {
                return TargetSpecification;
            }
        }

        public bool CanConvertFrom(string sidSpecification)
        {
            return _conversionClasses.ContainsKey(sidSpecification);
        }

        public void Convert(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {
            // An unregistered specification throws before any handler runs. A null one makes
            // ContainsKey throw.
            if (!_conversionClasses.ContainsKey(sidSpecification))
            {
                throw new Exception();
            }

            // The specification is passed on so the converter gets the caller's source
            // specification.
            _conversionClasses[sidSpecification].Invoke(sidSpecification, settingsAccess, userMessages);
        }

        #endregion

        private void ExecuteProTechGII54183654BVersion181Converter(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {
            // A new converter for each conversion, so it uses this call's source specification and
            // settings access.
            _ProTechGII54183654BVersion181Converter = new ProTechGII54183654BVersion181Converter(sidSpecification, settingsAccess);

            _ProTechGII54183654BVersion181Converter.Convert(userMessages);
        }
    }
}
