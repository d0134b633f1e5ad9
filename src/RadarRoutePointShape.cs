/*
 * Draws one route point on the radar when its route shape has route or active-waypoint display on.
 * The point's voyage rank decides what is shown: the waypoint circle and label, a link to its user
 * object, a man-overboard banner and, for the current point, a line from the waypoint to the
 * vessel. Route state comes from the shared route and voyage handlers, and the display flags come
 * from the owning RadarRouteShape. A search class finds these shapes by route point ID.
 */
using System;
using System.Drawing;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.UICanvas;
using Timer = System.Windows.Forms.Timer;
using WayPoint = Torrimex.Obdatra.SharedLocalModules.WayPoint;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class RadarRoutePointShape : RoutePointShape
    {
        RadarRouteShape _RadarRouteShape;

        public RadarRoutePointShape(RadarRouteShape rs, RoutePoint rp) : base(rs, rp)
        {
            _RadarRouteShape = rs;
        }

        public RadarRoutePointShape(RadarRouteShape rs, GlobePoint pos) : base(rs, pos)
        {
            _RadarRouteShape = rs;
        }

		public override void Draw(IGlobeContext g)
        {
            if (!_RadarRouteShape.DisplayRoute && !_RadarRouteShape.DisplayAWpt)
            {
                return;
            }

            RouteResources rr = RouteResources.Instance(_RadarRouteShape.ResourceGroupNumber);
            Route r = SharedModuleManager.RouteHandler.Route(_RouteShape.ID);
			if (r == null)
			{
				return;
			}
			GlobePoint pos = Position;
			// Settings are saved before the try so that the finally restores them on every early
			// return below.
			IGraphicsSettings state = g.Save();
			try
			{
				RoutePointRank rank = SharedModuleManager.VoyageHandler.Rank(_RoutePointID);
				// Only the four listed ranks are drawn; when the route shape has set
				// ShowCurrentWaypointOnly, only the current point passes.
				if (_RouteShape.ShowCurrentWaypointOnly && rank != RoutePointRank.Current)
				{
					return;
				}
				if (rank != RoutePointRank.Current && rank != RoutePointRank.NotReached
					&& rank != RoutePointRank.Reached && rank != RoutePointRank.Stopped)
				{
					return;
				}
				Pen pen; Brush brush; Brush brushLabel;
				bool fShowLabel = GetPenAndBrush(rank, r, out pen, out brush, out brushLabel);
                var bHasUserObject = WaypointID != Guid.Empty;
				g.Pen = pen;
                g.Brush = bHasUserObject ? null : brush;
				g.DrawCircle(pos, 12);
				if (fShowLabel)
				{
					DrawLabel(g, rank, brushLabel);
				}
				// If the linked user object's shape is not found on the canvas, a small cross
				// marks the point. Otherwise an arrow runs to the object, unless the object sits
				// on the waypoint or at zero.
				if (bHasUserObject)
				{
					Layer l;
					var uos = _RouteShape.Canvas.FindFirst(new SearchByUserObjectID(WaypointID), out l) as UserObjectShape;
					if (uos == null)
					{
						g.Pen = rr.GetSharedPen(RouteColorEnum.Target);
						g.DrawCross(pos, 3, true);
					}
					else
					{
						GlobePoint o = uos.Position;
						if (!o.ExactlyEquals(Position) && !o.IsZero)
						{
							g.Pen = rr.GetSharedPen(RouteColorEnum.RouteArrow);
							g.Arrow = new ArrowParam(-3f, 2f, 0.5f);
							g.DrawLine(pos, o, 0);
						}
						if (SharedModuleManager.VoyageHandler.CurrentRoutePointID == _RoutePointID)
						{
							UserObject uo = SharedModuleManager.UserObjectHandler.UserObject(WaypointID);
							if ((uo.Flags & UserObjectFlag.MAN_OVERBOARD) != 0)
							{
								Graphics gr = g.Graphics;
								string s = "MOB " + uo.Position.ToString();
								SizeF size = gr.MeasureString(s, g.Font);
								Size deckSize = _RouteShape.Canvas.Size;
								int width = (int) size.Width;
								int height = (int) size.Height;
								// Centers the banner horizontally, 10 pixels above the canvas
								// bottom: an 800 by 600 canvas with 200 by 15 text gives cx 300
								// and cy 575.
								int cx = (deckSize.Width - width) >> 1;
								int cy = deckSize.Height - height - 10;
								gr.FillRectangle(Brushes.White, cx, cy, width, height);
								gr.DrawString(s, g.Font, Brushes.Black, cx, cy);
							}
						}
					}
				}
				if (_LinkID != Guid.Empty)
				{
					g.Pen = rr.GetSharedPen(RouteColorEnum.Target);
					g.Brush = null;
					g.DrawCircle(pos, 3);
				}

				if(_RadarRouteShape.DisplayAWpt == true)
				{
					if (rank == RoutePointRank.Current)
					{
						var rc = _RouteShape.Canvas as RadarCanvas;
						// Falls back to the voyage handler's position when the canvas is not a
						// RadarCanvas.
						GlobePoint myPos = rc == null ? SharedModuleManager.VoyageHandler.Position : rc.VesselPosition;
						g.Pen = g.GetSharedPen(PenColorEnum.RadarVesselPenIndex);
						float vesselPenWidth = g.Pen.Width;
						// The wide vessel-pen stroke is drawn first and the active-waypoint pen is
						// drawn over it; the shared pen's width is put back afterwards.
						g.Pen.Width = 6f;
						g.Brush = null;
						g.DrawCircle(Position, 14);
						g.DrawLine(Position, myPos, -1);
						g.Pen.Width = vesselPenWidth;

						g.Pen = g.GetSharedPen(PenColorEnum.RadarActiveWaypointPenForShipIndex);
						g.Brush = null;
						g.DrawCircle(Position, 14);
						g.DrawLine(Position, myPos, -1);
					}
				}
			}
			finally
			{
				g.Restore(state);
			}
		}
	}

	public class SearchByRadarRoutePointID : Layer.ISearch
	{
		private Guid _ID;

		public SearchByRadarRoutePointID(Guid id)
		{
			_ID = id;
		}

		/// <summary>
		/// Matches only RadarRoutePointShape instances whose route point ID equals the one given;
		/// any other shape returns false.
		/// </summary>
		public bool Match(IShape shape)
		{
			RadarRoutePointShape lrs = shape as RadarRoutePointShape;
			if (lrs == null)
			{
				return false;
			}
			return _ID == lrs.RoutePointID;
		}
	}
}
