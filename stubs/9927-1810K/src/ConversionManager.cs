// Stand-in for the conversion engine (assembly 9927-1810K), which is not in this project. It
// copies each target setting from the source setting of the same name and reports what it did.
using Obtanix.SettingsConversion;

namespace Obtanix.SidAnalyzer
{
    public class ConverterData
    {
        public ConverterData(string settingsFileName, string settingsSpecification, string settingsGroup)
        {
            SettingsFileName = settingsFileName;
            SettingsSpecification = settingsSpecification;
            SettingsGroup = settingsGroup;
        }

        public string SettingsFileName { get; }

        public string SettingsSpecification { get; }

        public string SettingsGroup { get; }
    }

    public class ConversionManager
    {
        private readonly ConverterData _converterData;
        private readonly ISettingsAccess2 _settingsAccess;
        private readonly IUserMessages _userMessages;

        public ConversionManager(ConverterData converterData, ISettingsAccess2 settingsAccess, IUserMessages userMessages)
        {
            _converterData = converterData;
            _settingsAccess = settingsAccess;
            _userMessages = userMessages;
        }

        public void ConvertParameters()
        {
            _userMessages.AddMessage("Target sid file: " + _converterData.SettingsFileName);
            _userMessages.AddMessage("Source specification: " + _converterData.SettingsSpecification);
            _userMessages.AddMessage("Settings group: " + _converterData.SettingsGroup);
            foreach (string name in _settingsAccess.TargetSettingNames)
            {
                if (_settingsAccess.SourceSettingNames.Contains(name))
                {
                    _settingsAccess.SetTargetValue(name, _settingsAccess.GetSourceValue(name));
                }
                else
                {
                    _userMessages.AddMessage("Not in source, default kept: " + name);
                }
            }
        }
    }
}
