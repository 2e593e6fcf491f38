// Stand-in for the settings conversion tool's side: settings held in memory by name and the
// messages collected for the user.
using System.Collections.Generic;

namespace Obtanix.SettingsConversion
{
    public class SettingsAccess : ISettingsAccess2
    {
        private readonly Dictionary<string, string> _source;

        public SettingsAccess(Dictionary<string, string> source, Dictionary<string, string> target)
        {
            _source = source;
            Target = target;
        }

        public Dictionary<string, string> Target { get; }

        public ICollection<string> SourceSettingNames => _source.Keys;

        public ICollection<string> TargetSettingNames => new List<string>(Target.Keys);

        public string GetSourceValue(string name) => _source[name];

        public void SetTargetValue(string name, string value) => Target[name] = value;
    }

    public class UserMessages : IUserMessages
    {
        public List<string> Messages { get; } = new List<string>();

        public void AddMessage(string message) => Messages.Add(message);
    }
}
