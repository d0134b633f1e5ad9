// Stand-in for the suite's settings panel toolkit (Torrimex.Toolkit.SettingsPanel): the properties form, written from the Radar application's calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torrimex.Toolkit.SettingsPanel
{
    /// <summary>
    /// A form with one tab per item it is given: an object shows its properties, a text names a group whose
    /// [Setting] properties, of every object registered with <see cref="SettingsManager"/>, show. All are editable.
    /// </summary>
    public sealed class PropertiesForm : Form
    {
        public PropertiesForm(params object[] items)
        {
            Text = "Test values";
            Size = new Size(420, 560);
            var tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (object item in items.Where(i => i != null))
            {
                string group = item as string;
                var grid = new PropertyGrid { Dock = DockStyle.Fill };
                grid.SelectedObject = group == null ? item : new SettingsGroup(SettingsManager.Instance.GetSettings(group).ToArray());
                var page = new TabPage(group ?? item.GetType().Name);
                page.Controls.Add(grid);
                tabs.TabPages.Add(page);
            }
            Controls.Add(tabs);
        }

        /// <summary>The settings of one group, as an object whose properties they are.</summary>
        private sealed class SettingsGroup : CustomTypeDescriptor
        {
            private readonly PropertyDescriptorCollection _properties;

            public SettingsGroup(SettingValue[] settings)
            {
                _properties = new PropertyDescriptorCollection(settings.Select(s => (PropertyDescriptor)new SettingProperty(s)).ToArray());
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return _properties;
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return _properties;
            }

            public override object GetPropertyOwner(PropertyDescriptor pd)
            {
                return this;
            }
        }

        private sealed class SettingProperty : PropertyDescriptor
        {
            private readonly SettingValue _setting;

            public SettingProperty(SettingValue setting)
                : base(setting.Name, null)
            {
                _setting = setting;
            }

            public override Type ComponentType
            {
                get { return typeof(SettingsGroup); }
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override Type PropertyType
            {
                get { return _setting.ValueType; }
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                return _setting.Value;
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                _setting.Value = value;
                OnValueChanged(component, EventArgs.Empty);
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }
    }
}
