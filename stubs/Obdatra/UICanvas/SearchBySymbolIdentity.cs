// Stand-in for the suite's canvas layer (Torrimex.Obdatra.UICanvas), written from the Radar application's calls.
using System;
using System.Reflection;

namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>Finds the shape of a type whose public ID property, written as text, is the given identity.</summary>
    public class SearchBySymbolIdentity : Layer.ISearch
    {
        private readonly string _identity;
        private readonly Type _type;

        public SearchBySymbolIdentity(string identity, Type type)
        {
            _identity = identity;
            _type = type;
        }

        public bool Match(IShape shape)
        {
            if (shape == null || !_type.IsInstanceOfType(shape))
            {
                return false;
            }
            // the most derived ID property (a shape may hide its base's)
            for (Type type = shape.GetType(); type != null; type = type.BaseType)
            {
                PropertyInfo id = type.GetProperty("ID", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (id != null && id.CanRead && id.GetIndexParameters().Length == 0)
                {
                    object value = id.GetValue(shape, null);
                    return value != null && value.ToString() == _identity;
                }
            }
            return false;
        }
    }
}
