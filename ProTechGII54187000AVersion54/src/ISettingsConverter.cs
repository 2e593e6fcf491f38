/*
 * Contract for a converter that runs one conversion and reports through user messages.
 */
using Obtanix.SettingsConversion;

namespace Obtanix
{
    public interface ISettingsConverter
    {
        void Convert(IUserMessages userMessages);
    }
}
