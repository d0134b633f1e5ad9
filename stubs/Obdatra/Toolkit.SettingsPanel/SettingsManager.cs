// Stand-in for the suite's settings panel toolkit (Torrimex.Toolkit.SettingsPanel), written from the Radar application's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Torrimex.Toolkit.SettingsPanel
{
    /// <summary>Keeps the registered objects whose [Setting] properties a settings panel shows and edits, by group.</summary>
    public sealed class SettingsManager
    {
        private static readonly SettingsManager _instance = new SettingsManager();

        private readonly object _lock = new object();
        private readonly List<object> _registered = new List<object>();

        private SettingsManager()
        {
        }

        public static SettingsManager Instance
        {
            get { return _instance; }
        }

        public void Register(object owner)
        {
            lock (_lock)
            {
                if (!_registered.Contains(owner))
                {
                    _registered.Add(owner);
                }
            }
        }

        public void Unregister(object owner)
        {
            lock (_lock)
            {
                _registered.Remove(owner);
            }
        }

        /// <summary>The readable and writable [Setting] properties of the group, of every registered object, in registration order.</summary>
        public IList<SettingValue> GetSettings(string group)
        {
            object[] owners;
            lock (_lock)
            {
                owners = _registered.ToArray();
            }
            var settings = new List<SettingValue>();
            foreach (object owner in owners)
            {
                IEnumerable<PropertyInfo> properties = owner.GetType()
                    .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                    .OrderBy(p => p.MetadataToken);
                foreach (PropertyInfo property in properties)
                {
                    var attribute = (SettingAttribute)Attribute.GetCustomAttribute(property, typeof(SettingAttribute));
                    if (attribute != null && attribute.Group == group)
                    {
                        settings.Add(new SettingValue(owner, property));
                    }
                }
            }
            return settings;
        }
    }

    /// <summary>One [Setting] property of a registered object: its name, type and live value.</summary>
    public sealed class SettingValue
    {
        private readonly object _owner;
        private readonly PropertyInfo _property;

        internal SettingValue(object owner, PropertyInfo property)
        {
            _owner = owner;
            _property = property;
        }

        public string Name
        {
            get { return _property.Name; }
        }

        public Type ValueType
        {
            get { return _property.PropertyType; }
        }

        public object Value
        {
            get { return _property.GetValue(_owner, null); }
            set { _property.SetValue(_owner, value, null); }
        }
    }
}
