// Stand-in for the settings conversion tool's plug-in contract (the tool is a host program that
// is not part of this project). Only the members that the plug-ins and the engine call.
using System.Collections.Generic;

namespace Obtanix.SettingsConversion
{
    /// <summary>
    /// What the tool asks of a conversion library that it loads.
    /// </summary>
    public interface ISettingsConversionLibrary2
    {
        string Specification { get; }

        bool CanConvertFrom(string sidSpecification);

        void Convert(string sidSpecification, ISettingsAccess2 settingsAccess, IUserMessages userMessages);
    }

    /// <summary>
    /// The source settings being converted and the target settings being written.
    /// </summary>
    public interface ISettingsAccess2
    {
        ICollection<string> SourceSettingNames { get; }

        ICollection<string> TargetSettingNames { get; }

        string GetSourceValue(string name);

        void SetTargetValue(string name, string value);
    }

    /// <summary>
    /// Tells the user how the conversion went.
    /// </summary>
    public interface IUserMessages
    {
        void AddMessage(string message);
    }
}
