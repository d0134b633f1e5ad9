// Stand-in for the suite's shared module manager (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>The shared modules of the process, made on first use (on the UI thread: the spokes turn with a Windows Forms timer): the radar, its tracker and spokes, own ship's navigation, routes and user objects.</summary>
    public static class SharedModuleManager
    {
        static SharedModuleManager()
        {
            RouteHandler = new RouteHandler();
            UserObjectHandler = new UserObjectHandler();
            VoyageHandler = new VoyageHandler(RouteHandler, UserObjectHandler);
            SelectionHandler = new SelectionHandler(UserObjectHandler, VoyageHandler);
            RadarTargetHandler = new RadarTargetHandler(VoyageHandler);
            RadarTestPatternGenerator = new RadarTestPatternGenerator();
            RadarSpokeHandler = new RadarSpokeHandler(RadarTestPatternGenerator);
            RadarHandler = new RadarHandler(RadarTargetHandler, RadarSpokeHandler);
            UIModeHandler = new UIModeHandler();
        }

        public static RadarHandler RadarHandler { get; }

        public static RadarTargetHandler RadarTargetHandler { get; }

        public static RadarSpokeHandler RadarSpokeHandler { get; }

        public static RadarTestPatternGenerator RadarTestPatternGenerator { get; }

        public static VoyageHandler VoyageHandler { get; }

        public static RouteHandler RouteHandler { get; }

        public static UserObjectHandler UserObjectHandler { get; }

        public static SelectionHandler SelectionHandler { get; }

        public static UIModeHandler UIModeHandler { get; }
    }
}
