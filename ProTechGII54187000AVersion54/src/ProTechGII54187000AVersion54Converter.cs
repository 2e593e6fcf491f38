using System;
using System.IO;
using System.Reflection;
using Obtanix.SidAnalyzer;
using Obtanix.SettingsConversion;

// This code is called during the setting file conversion process.  It allows for changes from one specification to another.

namespace Obtanix
{
    public class ProTechGII54187000AVersion54Converter : ISettingsConverter
    {
        private const string ConversionAssemblyName = "9927-1810K";

        private readonly string _sourceSidSpecification;
        private readonly ISettingsAccess2 _settingsAccess;
        private IUserMessages _userMessages;
        private string _settingsGroup = "No Groups";

        public ProTechGII54187000AVersion54Converter(string sourceSidSpecification, ISettingsAccess2 settingsAccess)
        {
            _sourceSidSpecification = sourceSidSpecification;
            _settingsAccess = settingsAccess;

            // The engine assembly sits outside the probing path, so the resolver must be
            // registered before Convert first touches engine types. It is static, so removing it
            // first keeps one subscription however many converters are built.
            AppDomain.CurrentDomain.AssemblyResolve -= FindAssembly;
            AppDomain.CurrentDomain.AssemblyResolve += FindAssembly;
        }

        // this event is called whenever the CLR fails to locate an assembly needed by our app
        public static Assembly FindAssembly(object sender, ResolveEventArgs args)
        {
            // copy the AssemblyName from the args.Name string parameter
            string assyName = new AssemblyName(args.Name).Name;

            // only the conversion engine assembly is resolved here
            if (!string.Equals(assyName, ConversionAssemblyName, StringComparison.OrdinalIgnoreCase))
                return null;

            // construct our load path using the CommonAppDataFolder and the conversion engine file name
            string loadPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Obtanix\ToolKit\SettingsConversion\9927-1810K.dll";

            // check that our file is present if not return null
            if (!File.Exists(loadPath))
                return null;

            // load our assy from the file and return
            return Assembly.LoadFrom(loadPath);
        }

        /// <summary>
        /// The first matching marker setting decides the group, so the order of checks matters; a
        /// file with none keeps "No Groups".
        /// </summary>
        public void Convert(IUserMessages userMessages)
        {
            _userMessages = userMessages;

            if (_settingsAccess.SourceSettingNames.Contains("_LATControlParms._Par1DivLXTFast_Q23"))
            {
                _settingsGroup = "Software update settings";
            }
            else if (_settingsAccess.SourceSettingNames.Contains("_AnalogInputParams._Mode"))
            {
                _settingsGroup = "Customer DVP Settings";
            }
            else if(_settingsAccess.SourceSettingNames.Contains("_ValveTypeId._IdModuleVersion"))
            {
                _settingsGroup = "DVP Valve Settings";
            }

            // creates the convert settings data, takes three arguments in the order: Settings File Name, Settings Specification and Settings Group
            ConverterData converterData = new ConverterData("5418-7000 rev A.sid", _sourceSidSpecification, _settingsGroup);
            // creates the conversion manager and passes the settings access and user message objects
            ConversionManager conversionManager = new ConversionManager(converterData, _settingsAccess, _userMessages);
            // call the ConvertParameters method on the conversion manager to handle all conversions
            conversionManager.ConvertParameters();
        }
    }
}
