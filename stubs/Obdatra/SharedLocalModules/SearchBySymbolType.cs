// Stand-in for the suite's shape search by type (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.
using System;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>Finds the shapes of a type (or derived from it).</summary>
    public class SearchBySymbolType : Layer.ISearch
    {
        private readonly Type _type;

        public SearchBySymbolType(Type type)
        {
            _type = type;
        }

        public bool Match(IShape shape)
        {
            return _type.IsInstanceOfType(shape);
        }
    }
}
