// Stand-in for the suite's settings loader (Torrimex.Toolkit.SettingsLoader), written from the Radar application's calls.
using System;

namespace Torrimex.Toolkit.SettingsLoader
{
    /// <summary>Where a setting's value comes from.</summary>
    public enum ConfigValueEnum
    {
        /// <summary>The user's configuration: the host's application settings.</summary>
        Userconfig,
    }

    /// <summary>Marks a property that a settings loader sets from the configuration value of the given key.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SettingsLoaderAttribute : Attribute
    {
        public SettingsLoaderAttribute(string key, ConfigValueEnum source)
        {
            Key = key;
            Source = source;
        }

        public string Key { get; private set; }

        public ConfigValueEnum Source { get; private set; }
    }
}
