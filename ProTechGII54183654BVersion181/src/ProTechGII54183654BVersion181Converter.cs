/*
 * Runs one settings conversion from a given source specification. The constructor stores the
 * source specification and settings access, and hooks a static resolver that can load one helper
 * assembly from the common application data folder. Convert chooses a group name from marker
 * settings in the source, then hands a fixed .sid name, the source specification and the group to
 * a conversion manager.
 */
using System;
using System.IO;
using System.Reflection;
using Obtanix.SidAnalyzer;
using Obtanix.SettingsConversion;

namespace Obtanix
{
    public class ProTechGII54183654BVersion181Converter: ISettingsConverter
    {
        private readonly string _sourceSidSpecification;
        private readonly ISettingsAccess2 _settingsAccess;
        private IUserMessages _userMessages;
        /// <summary>
        /// Stays "No Groups" when Convert finds none of its marker setting names.
        /// </summary>
        private string _settingsGroup = "No Groups";

        public ProTechGII54183654BVersion181Converter(string sourceSidSpecification, ISettingsAccess2 settingsAccess)
        {
            _sourceSidSpecification = sourceSidSpecification;
            _settingsAccess = settingsAccess;

            // The handler is static, so removing it first keeps one subscription however many
            // converters are built.
            AppDomain.CurrentDomain.AssemblyResolve -= FindAssembly;
            AppDomain.CurrentDomain.AssemblyResolve += FindAssembly;
        }

        public static Assembly FindAssembly(Object sender, ResolveEventArgs args)
        {
            string assemblyName = new AssemblyName(args.Name).Name;
            // Only this one name is handled, compared without regard to case. Returning null
            // leaves the load to other resolvers or lets it fail as normal.
            if (!string.Equals(assemblyName, "9927-1810K", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            string fullName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Obtanix\ToolKit\SettingsConversion\9927-1810K.dll";
            // A missing file also returns null instead of throwing.
            if (!File.Exists(fullName))
            {
                return null;
            }

            return Assembly.LoadFrom(fullName);
        }

        public void Convert(IUserMessages userMessages)
        {
            _userMessages = userMessages;

            // The markers are checked in order, so the first match wins. For example, a source
            // holding both the first and second names gets "Software update settings".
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

            ConverterData converterData = new ConverterData("5418-3654 B.sid", _sourceSidSpecification, _settingsGroup);
            // The manager works through this converter's settings access and the messages saved in
            // this call.
            ConversionManager conversionManager = new ConversionManager(converterData, _settingsAccess, _userMessages);
            conversionManager.ConvertParameters();
        }
    }
}
