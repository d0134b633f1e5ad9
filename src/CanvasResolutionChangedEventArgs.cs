/*
 * Event data holding a single double that is passed at construction and exposed read-only through
 * NewValue, and it is delivered through the delegate declared below.
 */
using System;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class CanvasResolutionChangedEventArgs: EventArgs
	{
		private double _NewValue;
		public CanvasResolutionChangedEventArgs(double newValue)
		{
			_NewValue = newValue;
		}
		public double NewValue
		{
			get 
			{
				return _NewValue; 
			}
		}
	}
	public delegate void CanvasResolutionChangedDelegate(object sender, CanvasResolutionChangedEventArgs resolution);
}
