// Stand-in for the suite's settings loader (Torrimex.Toolkit.SettingsLoader), written from the Radar application's calls.
using System;
using System.Configuration;
using System.Globalization;
using System.Reflection;

namespace Torrimex.Toolkit.SettingsLoader
{
    /// <summary>
    /// Loads an object's settings from the host's configuration (ConfigurationManager.AppSettings): every property
    /// marked [SettingsLoaderAttribute(key, ...)] whose key has a value is set to it. An application's loader derives from this.
    /// </summary>
    public class SettingsLoaderBase : IDisposable
    {
        /// <summary>Sets the target's marked properties (public or not, its base classes' too) from the configuration.</summary>
        public void LoadSettings(object target)
        {
            for (Type type = target.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                foreach (PropertyInfo property in properties)
                {
                    var attribute = (SettingsLoaderAttribute)Attribute.GetCustomAttribute(property, typeof(SettingsLoaderAttribute), false);
                    MethodInfo setter = property.GetSetMethod(true);
                    if (attribute == null || setter == null)
                    {
                        continue;
                    }
                    string text = GetDefaultValue(attribute.Key);
                    if (text == null)
                    {
                        continue;
                    }
                    object value = property.PropertyType == typeof(string)
                        ? text
                        : Convert.ChangeType(text, property.PropertyType, CultureInfo.InvariantCulture);
                    setter.Invoke(target, new[] { value });
                }
            }
        }

        /// <summary>The configured value of a key, or null when the configuration has none.</summary>
        public string GetDefaultValue(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
