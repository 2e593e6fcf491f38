using System;
using Obtanix.SettingsConversion;

namespace Obtanix
{
    /// <summary>
    /// Implemented by each per-release converter that migrates source settings.
    /// </summary>
    public interface ISettingsConverter
    {
        //Must be a Convert method
        void Convert(IUserMessages userMessages);
    }
}
