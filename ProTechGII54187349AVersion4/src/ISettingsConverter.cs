using Obtanix.SettingsConversion;

namespace Obtanix
{
    /// <summary>
    /// Interface to support updates to the settings class.
    /// </summary>
    public interface ISettingsConverter
    {
        /// <summary>
        /// Provides a way for the settings classes to be upgrade.
        /// </summary>
        /// <param name="userMessages">Provides the interface to send messages
        /// to the UI. A place to report unusual information.</param>
        void Convert(IUserMessages userMessages);
    }
}
