// Stand-in for the suite's canvas layer (Torrimex.Obdatra.UICanvas), written from the Radar application's calls.
namespace Torrimex.Obdatra.UICanvas
{
    /// <summary>What the pointing device can do.</summary>
    public enum CursorFeature
    {
        /// <summary>The cursor is kept inside the canvas while the canvas has the input (trackball units).</summary>
        ClipMouse,

        /// <summary>A drag holds while the button is held down, so a picked shape need not stick to the cursor.</summary>
        DragLock,
    }

    /// <summary>The cursor of the application: the features of its pointing device (here a desktop mouse) and whether it shows over the canvas.</summary>
    public sealed class CursorManager
    {
        private static readonly CursorManager _instance = new CursorManager();

        private readonly CursorFeature[] _features = { CursorFeature.DragLock };
        private volatile bool _showing;

        private CursorManager()
        {
        }

        public static CursorManager Instance
        {
            get { return _instance; }
        }

        /// <summary>Whether the cursor is over the canvas and the canvas has the input.</summary>
        public bool IsCursorShowing
        {
            get { return _showing; }
        }

        public void CursorShowing(bool showing)
        {
            _showing = showing;
        }

        public bool HasFeature(CursorFeature feature)
        {
            return System.Array.IndexOf(_features, feature) >= 0;
        }

        public bool MissingFeature(CursorFeature feature)
        {
            return !HasFeature(feature);
        }
    }
}
