using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Obtanix.SettingsConversion;
using Obtanix.SidAnalyzer;

namespace Obtanix
{
    /// <summary>
    /// A class that converts the source settings file to the required version
    /// </summary>
    public class ProTechGII54187000NEWVersion53Converter : ISettingsConverter
    {
        private readonly string _sourceSidSpecification;
        private readonly ISettingsAccess2 _settingsAccess;
        private IUserMessages _userMessages;
        private string _settingsGroup = "No Groups";

        /// <summary>
        /// Constructor: sets the potential source system ID specification and source settings file name
        /// </summary>
        /// <param name="sourceSidSpecification"></param>
        /// <param name="settingsAccess"></param>
        public ProTechGII54187000NEWVersion53Converter(string sourceSidSpecification, ISettingsAccess2 settingsAccess)
        {
            _sourceSidSpecification = sourceSidSpecification;
            _settingsAccess = settingsAccess;
            // Lets the runtime find the shared conversion library when normal probing fails. The
            // handler is static, so removing it first keeps one subscription per process.
            AppDomain.CurrentDomain.AssemblyResolve -= FindAssembly;
            AppDomain.CurrentDomain.AssemblyResolve += FindAssembly;
        }

        public static Assembly FindAssembly(System.Object sender, ResolveEventArgs args)
        {
            string assemblyName = new AssemblyName(args.Name).Name;

            // Any other assembly name returns null, so other resolve handlers or the normal load
            // failure still apply.
            if (!string.Equals(assemblyName, "9927-1810K", StringComparison.OrdinalIgnoreCase))
                return null;

            // This is the machine-wide common application data folder, not the plug-in's own
            // folder.
            string installPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string dllPath = installPath + @"\Obtanix\ToolKit\SettingsConversion\9927-1810K.dll";

            if (!File.Exists(dllPath))
                return null;

            // Returning the loaded assembly ends the resolve. If the file is missing, null is
            // returned and the original load error stands.
            return Assembly.LoadFrom(dllPath);
        }

        /// <summary>
        /// Converts the source settings file to the required version
        /// </summary>
        /// <param name="userMessages">User messages class for recieving file locations and names</param>
        public void Convert(IUserMessages userMessages)
        {
            _userMessages = userMessages;

            // The checks run in order and the first match wins, so a file holding several marker
            // names gets the earliest group. If none match, the group stays "No Groups".
            if (_settingsAccess.SourceSettingNames.Contains(@"_LATControlParms._Par1DivLXTFast_Q23"))
            {
                _settingsGroup = "Software update settings";
            }
            else if (_settingsAccess.SourceSettingNames.Contains(@"_AnalogInputParams._Mode"))
            {
                _settingsGroup = "Customer DVP Settings";
            }
            else if (_settingsAccess.SourceSettingNames.Contains(@"_ValveTypeId._IdModuleVersion"))
            {
                _settingsGroup = "DVP Valve Settings";
            }

            //Create the conversion classes.
            var converterData = new ConverterData("5418-7000 rev NEW.sid", _sourceSidSpecification, _settingsGroup);
            // The migration itself is done by the shared library. This class only chooses the
            // target file, the source release and the settings group.
            var conversionManager = new ConversionManager(converterData, _settingsAccess, _userMessages);

            //Iterate through the conversion methods and migrate the settings.
            conversionManager.ConvertParameters();
        }
    }
}
