// Stand-in for the suite's menu factory (Torrimex.Obdatra.UI), written from the Radar application's calls.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Torrimex.Obdatra.Common.UI;

namespace Torrimex.Obdatra.UI
{
    /// <summary>The applications' soft-key menus.</summary>
    public enum ApplicationMenu
    {
        Radar
    }

    /// <summary>The platform's dialog menus.</summary>
    public enum ApplicationDialogMenu
    {
        CommonGridT109Menu
    }

    /// <summary>
    /// Builds a soft-key menu from its definition: an XML resource named "&lt;menu name&gt;.xml" in one of the
    /// loaded assemblies, of the form
    /// <code>
    /// &lt;menu&gt;
    ///   &lt;panel name="MainPanel"&gt;
    ///     &lt;button name="btnX" caption="X" kind="slider|updown" suffix="%"
    ///             click="Handler" change="Handler" slide="..." slideDone="..." ok="..." cancel="..." close="..."&gt;
    ///       &lt;value data="On" caption="On"/&gt;
    ///     &lt;/button&gt;
    ///   &lt;/panel&gt;
    /// &lt;/menu&gt;
    /// </code>
    /// A slider runs from 0 to 100 in steps of 1 unless the application sets it otherwise. The first panel is shown first. An event names its handler among the delegates given to GetMenu by the
    /// handler's method name, or by its position in the list (a number).
    /// </summary>
    public sealed class MenuController
    {
        private static readonly string[] _events = { "click", "change", "slide", "slideDone", "ok", "cancel", "close" };

        public SoftKeyMenu GetMenu(ApplicationMenu menu, ArrayList delegates)
        {
            return Build(menu.ToString(), delegates, menu.ToString());
        }

        /// <summary>A dialog's menu, named after the dialog's key.</summary>
        public SoftKeyMenu GetMenu(ApplicationDialogMenu menu, ArrayList delegates, string key)
        {
            return Build(menu.ToString(), delegates, key);
        }

        private static SoftKeyMenu Build(string menuName, ArrayList delegates, string name)
        {
            XElement definition = LoadDefinition(menuName + ".xml");
            return new SoftKeyMenu(name, definition.Elements("panel").Select(panel =>
                new SoftKeyPanel((string)panel.Attribute("name"), panel.Elements("button").Select(b => ReadButton(b, delegates)))));
        }

        private static MultiButton ReadButton(XElement definition, ArrayList delegates)
        {
            string kind = (string)definition.Attribute("kind");
            var button = new MultiButton((string)definition.Attribute("name"), (string)definition.Attribute("caption"), string.Empty)
            {
                IsSlider = kind == "slider",
                IsUpDown = kind == "updown"
            };
            button.SliderSmallTickSuffix = (string)definition.Attribute("suffix") ?? string.Empty;
            button.State = (ButtonState)Enum.Parse(typeof(ButtonState), (string)definition.Attribute("state") ?? "Normal");
            foreach (XElement value in definition.Elements("value"))
            {
                button.Children.Add(new MultiButton(button.Name, (string)value.Attribute("caption"), (string)value.Attribute("data")));
            }
            foreach (string eventName in _events)
            {
                string handler = (string)definition.Attribute(eventName);
                if (handler != null)
                {
                    button.Handlers[eventName] = FindHandler(handler, delegates, button.Name);
                }
            }
            return button;
        }

        private static Delegate FindHandler(string handler, ArrayList delegates, string buttonName)
        {
            int position;
            Delegate found = int.TryParse(handler, NumberStyles.None, CultureInfo.InvariantCulture, out position)
                ? delegates[position] as Delegate
                : delegates.OfType<Delegate>().FirstOrDefault(d => d.Method.Name == handler);
            if (found == null)
            {
                throw new InvalidOperationException("The handler " + handler + " of " + buttonName + " is not among the menu's delegates");
            }
            return found;
        }

        private static XElement LoadDefinition(string resourceName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                if (assembly.GetManifestResourceNames().Contains(resourceName))
                {
                    using (var stream = assembly.GetManifestResourceStream(resourceName))
                    {
                        return XDocument.Load(stream).Root;
                    }
                }
            }
            throw new InvalidOperationException("No loaded assembly holds the menu definition " + resourceName);
        }
    }
}
