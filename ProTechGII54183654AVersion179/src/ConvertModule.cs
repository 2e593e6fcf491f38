using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Win32;
using Obtanix.SettingsConversion;
using Obtanix.SidAnalyzer;

namespace Obtanix
{
    /// <summary>
    /// This class is a public representation of the conversion library to be called by the Settings Conversion Tool
    /// </summary>
    public class ConversionClassLibrary : ISettingsConversionLibrary2
    {
        #region private static data

        private const string TargetSpecification = "ProTech GII 5418-3654A Version-179";

        #endregion

        #region private data

        private ProTechGII54183654AVersion179Converter _ProTechGII54183654AVersion179Converter;

        #endregion

        private Dictionary<string, Action<string, ISettingsAccess2, IUserMessages>> _conversionClasses = new Dictionary<string, Action<string, ISettingsAccess2, IUserMessages>>();

        /// <summary>
        /// Constructor
        /// </summary>
        public ConversionClassLibrary()
        {
            // Both older versions map to the same handler; the key must match the incoming sid
            // specification exactly, since lookup uses the default case-sensitive string
            // comparison.
            _conversionClasses.Add("ProTechGII Version-178", ExecuteProTechGII54183654AVersion179Converter);
            _conversionClasses.Add("ProTechGII Version-176", ExecuteProTechGII54183654AVersion179Converter);
        }


        /// <summary>
        /// Public implementation
        /// Returns the target specification string
        /// </summary>
        public string Specification { get { return TargetSpecification; } }


        /// <summary>
        /// Public implementation
        /// Returns whether a conversion is supported from the passed in sid
        /// </summary>
        /// <param name="sidSpecification">sid containing the settings to be converted</param>
        /// <returns>true if the conversion is supported, otherwise false</returns>
        public bool CanConvertFrom(string sidSpecification)
        {
            // Only the exact keys added in the constructor are accepted.
            return _conversionClasses.ContainsKey(sidSpecification);
        }


        /// <summary>
        /// Public implementation
        /// Converts the settings in the incoming specification to the target specification
        /// </summary>
        /// <param name="sidSpecification">sid containing the settings to be converted</param>
        /// <param name="settingsAccess">access to the source and target settings</param>
        /// <param name="userMessages">to be used to communicate to the user the results of the conversion</param>
        public void Convert(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {
            // An unsupported sid stops the conversion here with an exception carrying no message;
            // callers are expected to check CanConvertFrom first.
            if (!_conversionClasses.ContainsKey(sidSpecification))
                throw new Exception();

            _conversionClasses[sidSpecification].Invoke(sidSpecification, settingsAccess, userMessages);
        }

//================================================================================================
        // This section contains a method and data needed for the specific conversion desired.
        // For a different conversion a new section needs to be created containing the
        // necessary method and supporting data.

        private void ExecuteProTechGII54183654AVersion179Converter(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {
            // A new converter for each call, so it converts this call's sid and settings access.
            _ProTechGII54183654AVersion179Converter = new ProTechGII54183654AVersion179Converter(sidSpecification, settingsAccess);

            _ProTechGII54183654AVersion179Converter.Convert(userMessages);
        }
//================================================================================================
    }

    /// <summary>
    /// Detects which settings group the source holds and hands the conversion to the shared engine.
    /// </summary>
    public class ProTechGII54183654AVersion179Converter : ISettingsConverter
    {
        #region private data

        private readonly string _sourceSidSpecification;
        private readonly ISettingsAccess2 _settingsAccess;

        private IUserMessages _userMessages;
        private string _settingsGroup = "No Groups";

        #endregion


        public ProTechGII54183654AVersion179Converter(string sourceSidSpecification, ISettingsAccess2 settingsAccess)
        {
            _sourceSidSpecification = sourceSidSpecification;
            _settingsAccess = settingsAccess;
            // The handler is static, so removing it first keeps one subscription however many
            // converters are built.
            AppDomain.CurrentDomain.AssemblyResolve -= FindAssembly;
            AppDomain.CurrentDomain.AssemblyResolve += FindAssembly;
        }

        public static Assembly FindAssembly(System.Object sender, ResolveEventArgs args)
        {
            //Get the name of the assembly
            string strAssemblyName = new AssemblyName(args.Name).Name;
            //Only the conversion library is resolved here; any other name is left to the runtime
            if (!string.Equals(strAssemblyName, "9927-1810K", StringComparison.OrdinalIgnoreCase))
                return null;
            //We want to extend the search to include custom user conversion libs
            string strConversionLibPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Obtanix\\ToolKit\\SettingsConversion\\9927-1810K.dll";
            if (!System.IO.File.Exists(strConversionLibPath))
                return null;

           return Assembly.LoadFrom(strConversionLibPath);
        }

        /// <summary>
        /// Public implementation
        /// Converts the settings to the target specification.
        /// </summary>
        /// <param name="userMessages">to be used to communicate to the user the results of the conversion</param>
        public void Convert(IUserMessages userMessages)
        {

            // Kept in a field so the conversion manager below reports through the messages of this
            // call.
            _userMessages = userMessages;

            // The checks run in this order and the first match wins, so a source holding several
            // of these names is treated as the earlier group. If none match, the group stays "No
            // Groups".
            if (_settingsAccess.SourceSettingNames.Contains("_LATControlParms._Par1DivLXTFast_Q23"))
            {
                _settingsGroup = "Software update settings";
            }
            else if (_settingsAccess.SourceSettingNames.Contains("_AnalogInputParams._Mode"))
            {
                _settingsGroup = "Customer DVP Settings";
            }
            else if (_settingsAccess.SourceSettingNames.Contains("_ValveTypeId._IdModuleVersion"))
            {
                _settingsGroup = "DVP Valve Settings";
            }

            // The engine receives the target sid file, the source sid and the detected group, and
            // does the actual parameter mapping.
            ConverterData myConverterData = new ConverterData("5418-3654 A.sid", _sourceSidSpecification, _settingsGroup);
            ConversionManager myConversionMgr = new ConversionManager( myConverterData, _settingsAccess, _userMessages);
            myConversionMgr.ConvertParameters();

        }
    }
}
