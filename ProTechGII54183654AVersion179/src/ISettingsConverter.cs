using Obtanix.SettingsConversion;
using Obtanix.SidAnalyzer;

namespace Obtanix
{
    /// <summary>
    /// This is the interface for an implementation of a class that will convert a set of settings from one specification to another.
    /// </summary>
    public interface ISettingsConverter
    {
        /// <summary>
        /// This method is called to convert a set of settings from one specification to another.
        /// </summary>
        /// <param name="userMessages">interface to be used to communicate to the user the results of the conversion</param>
        void Convert(IUserMessages userMessages);
    }

}
