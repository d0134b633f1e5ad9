// Stand-in for the suite's application views (Torrimex.Obdatra.Applications.AppView), written from the Radar application's calls.
using Torrimex.Obdatra.UICanvas.InteractionHandlers;

namespace Torrimex.Obdatra.Applications
{
    /// <summary>A named view of a canvas: while it is on top of the view handler, its interaction handler gets the mouse.</summary>
    public class AppView
    {
        public AppView(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public ShapeInteractionHandler InteractionHandler { get; set; }
    }
}
