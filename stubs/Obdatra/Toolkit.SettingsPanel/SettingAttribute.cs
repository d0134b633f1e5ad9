// Stand-in for the suite's settings panel toolkit (Torrimex.Toolkit.SettingsPanel), written from the Radar application's calls.
using System;

namespace Torrimex.Toolkit.SettingsPanel
{
    /// <summary>Marks a property that the settings panel shows and edits, under the given group.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SettingAttribute : Attribute
    {
        public SettingAttribute(string group)
        {
            Group = group;
        }

        public string Group { get; private set; }
    }
}
