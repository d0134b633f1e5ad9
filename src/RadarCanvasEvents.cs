/*
 * Declares five event-handler delegates that all share the standard sender plus plain EventArgs
 * signature, so any method of that shape can be attached to each of them.
 */
using System;

namespace Torrimex.Obdatra.Applications.Radar
{
    public delegate void RadarCanvasMotionChangedDelegate(object sender, System.EventArgs e);
    public delegate void RadarCanvasOrientationChangedDelegate(object sender, System.EventArgs e);
    public delegate void RadarCanvasPositionModeChangedDelegate(object sender, System.EventArgs e);
    public delegate void RadarCanvasReliableHeadingChangedDelegate(object sender, System.EventArgs e);
    public delegate void RadarUpdateViewDelegate(object sender, System.EventArgs e);
}
