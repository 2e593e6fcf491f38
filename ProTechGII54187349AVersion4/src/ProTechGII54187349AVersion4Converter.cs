using System;
using System.IO;
using System.Reflection;
using Obtanix.SidAnalyzer;
using Obtanix.SettingsConversion;

namespace Obtanix
{
    /// <summary>
    /// This class converter contains functionality to support the automated
    /// parameter re-mapping and conversion for the ProTechGII 5418-7349A Version-4 sid.
    /// $SidVersionUpdateComment:6
    /// Converts ProTechGII 5418-7349- Version-3 functionality to
    /// ProTechGII 5418-7349A Version-4
    /// Convert versions 
    /// ProTechGII 5418-7000B Version-55
    /// ProTech GII 5418-7000A Version-54
    /// ProTech GII 5418-7000NEW Version-53
    /// ProTech GII 5418-6347A Version-52
    /// ProTech GII 5418-6347NEW Version-51
    /// ProTechGII 5418-6274A Version-186
    /// ProTech GII 5418-6274NEW Version-185 to
    /// ProTechGII 5418-7349A Version-4
    /// Convert versions
    /// ProTech GII 5418-3654C Version-185
    /// ProTech GII 5418-3654B Version-181
    /// ProTech GII 5418-3654A Version-179 to 
    /// ProTechGII 5418-7349A Version-4
    /// Convert versions
    /// ProTechGII Dev for Voted Inputs version Version-53
    /// ProTechGII Dev for Voted Inputs version Version-52
    /// ProTechGII Dev for Voted Inputs version Version-51
    /// ProTechGII Dev for Voted Inputs version Version-50
    /// to ProTechGII 5418-7349A Version-4
    /// Convert versions:
    /// ProTechGII Version-184 to
    /// ProTechGII 5418-7349A Version-4
    /// with specific handling depending on the settings group that was being used or deployed:
    ///    All software setting
    /// ProTechGII Version-182 to
    /// ProTechGII 5418-7349A Version-4
    /// with specific handling depending on the settings group that was being used or deployed:
    ///    All software setting
    /// ProTechGII Version-180 to
    /// ProTechGII 5418-7349A Version-4
    /// with specific handling depending on the settings group that was being used or deployed:
    ///    All software setting
    /// ProTechGII Version-178 to
    /// ProTechGII 5418-7349A Version-4
    /// with specific handling depending on the settings group that was being used or deployed:
    ///    All software setting
    /// ProTechGII Version-176 to
    /// ProTechGII 5418-7349A Version-4
    /// with specific handling depending on the settings group that was being used or deployed:
    ///    All software setting
    /// </summary>
    public class ProTechGII54187349AVersion4Converter : ISettingsConverter
    {
        private readonly string _sourceSidSpecification;
        private readonly ISettingsAccess2 _settingsAccess;
        private IUserMessages _userMessages;
        /// <summary>
        /// Kept when none of the marker settings is found, so a file with no recognised group is
        /// converted as "No Groups".
        /// </summary>
        private string _settingsGroup = "No Groups";

        /// <summary>
        /// Construct to set up to provide the ability to generate the proper
        /// conversion instructions.
        /// </summary>
        /// <param name="sourceSidSpecification">This parameter allows the revision to upgrade
        /// from to be accounted for in the conversions.</param>
        /// <param name="settingsAccess">Identifies the source and target parameters for
        /// the conversion.</param>
        public ProTechGII54187349AVersion4Converter(string sourceSidSpecification, ISettingsAccess2 settingsAccess)
        {
            _sourceSidSpecification = sourceSidSpecification;
            _settingsAccess = settingsAccess;
            // The handler is static, so removing it first keeps one subscription for the rest of
            // the process however many converters are built.
            AppDomain.CurrentDomain.AssemblyResolve -= FindAssembly;
            AppDomain.CurrentDomain.AssemblyResolve += FindAssembly;
        }

        /// <summary>
        /// Locates an assembly used for conversions.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="args">Assembly name and references</param>
        /// <returns>Assembly if found.</returns>
        public static Assembly FindAssembly(object sender, ResolveEventArgs args)
        {
            // Only the conversion engine is resolved here; any other name is left to the runtime.
            string assemblyName = new AssemblyName(args.Name).Name;
            if (!string.Equals(assemblyName, "9927-1810K", StringComparison.OrdinalIgnoreCase))
                return null;
            string fullName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Obtanix\ToolKit\SettingsConversion\9927-1810K.dll";
            // Returning null lets the runtime continue its normal failure path when the file is
            // not installed.
            return !File.Exists(fullName) ? null : Assembly.LoadFrom(fullName);
        }

        /// <summary>
        /// Performs all of the conversion work.
        /// </summary>
        /// <param name="userMessages">Provides the interface to send messages
        /// to the UI. A place to report unusual information.</param>
        public void Convert(IUserMessages userMessages)
        {
            _userMessages = userMessages;
            // The checks run in this order and the first match wins. A file holding names from
            // more than one group is classed by the earliest test.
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
            // The group name and source specification choose which mapping rules the engine
            // applies to the target sid file named here.
            var converterData = new ConverterData("5418-7349 rev A.sid", _sourceSidSpecification, _settingsGroup);
            var conversionManager = new ConversionManager(converterData, _settingsAccess, _userMessages);
            // All reading, mapping and writing of values happens inside the engine; this class
            // only supplies the inputs.
            conversionManager.ConvertParameters();
        }
    }
}
