// Stand-in for the suite's route symbols (Torrimex.Obdatra.SharedUI), written from the Radar application's calls.

using System;
using System.Collections.Generic;
using System.Drawing;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.UICanvas;

namespace Torrimex.Obdatra.SharedUI
{
    /// <summary>
    /// A route on the canvas: the legs between its point symbols (which lie on the layer as shapes of
    /// their own). The leg being sailed is drawn in the active colour; legs already sailed only with ShowPast.
    /// </summary>
    public class RouteShape : IShape
    {
        private readonly List<RoutePointShape> _points = new List<RoutePointShape>();

        /// <param name="defaultPenIndex">the pen of the legs in the suite's palette (here the route resources give the pens)</param>
        public RouteShape(Canvas canvas, Guid routeID, int defaultPenIndex)
        {
            Canvas = canvas;
            ID = routeID;
            ShowPast = true;
        }

        public Canvas Canvas { get; }

        /// <summary>The id of the route shown.</summary>
        public Guid ID { get; }

        /// <summary>The resource group (pens and brushes) the canvas gives to routes.</summary>
        public int ResourceGroupNumber
        {
            get { return Canvas.ResourceGroupNumber("Route"); }
        }

        /// <summary>Whether the legs already sailed are drawn.</summary>
        public bool ShowPast { get; set; }

        /// <summary>Whether only the leg to the point steered to (and that point) is drawn.</summary>
        public bool ShowCurrentWaypointOnly { get; set; }

        public string Label
        {
            get
            {
                Route route = Route();
                return route != null ? route.Name : string.Empty;
            }
            set { }
        }

        /// <summary>The route shown, or null when it is gone.</summary>
        public Route Route()
        {
            return SharedModuleManager.RouteHandler.Route(ID);
        }

        /// <summary>Adds the next point symbol of the route.</summary>
        public void Append(RoutePointShape point)
        {
            _points.Add(point);
        }

        /// <summary>A route is not picked on this display.</summary>
        public virtual bool Contains(IGlobeContext g, GlobePoint p)
        {
            return false;
        }

        /// <summary>A route is not moved on this display.</summary>
        public void Move(GlobePoint pos)
        {
        }

        public void OnRemove()
        {
        }

        public virtual void Draw(IGlobeContext g)
        {
            RouteResources resources = RouteResources.Instance(ResourceGroupNumber);
            VoyageHandler voyage = SharedModuleManager.VoyageHandler;
            IGraphicsSettings saved = g.Save();
            try
            {
                for (int i = 1; i < _points.Count; i++)
                {
                    RoutePointRank to = voyage.Rank(_points[i].RoutePointID);
                    bool active = to == RoutePointRank.Current;
                    if ((ShowCurrentWaypointOnly && !active) || (!ShowPast && to == RoutePointRank.Reached))
                    {
                        continue;
                    }
                    g.Pen = resources.GetSharedPen(active ? RouteColorEnum.ActiveLeg : RouteColorEnum.Leg);
                    g.DrawLine(_points[i - 1].Position, _points[i].Position, 0);
                }
            }
            finally
            {
                g.Restore(saved);
            }
        }
    }

    /// <summary>A point of a route on the canvas: a circle in the colour of its rank, with its name.</summary>
    public class RoutePointShape : IShape
    {
        private const int Radius = 12;

        /// <summary>The route symbol the point belongs to.</summary>
        protected RouteShape _RouteShape;

        /// <summary>The id of the route point shown.</summary>
        protected Guid _RoutePointID;

        /// <summary>The id of an object the point is linked to (a tracked target); Guid.Empty for none.</summary>
        protected Guid _LinkID;

        public RoutePointShape(RouteShape rs, RoutePoint rp)
            : this(rs, rp.Position)
        {
            _RoutePointID = rp.ID;
        }

        public RoutePointShape(RouteShape rs, GlobePoint pos)
        {
            _RouteShape = rs;
            Position = pos;
        }

        public GlobePoint Position { get; }

        public Guid RoutePointID
        {
            get { return _RoutePointID; }
            set { _RoutePointID = value; }
        }

        /// <summary>The user object (waypoint) the point stands at, or Guid.Empty.</summary>
        public Guid WaypointID
        {
            get
            {
                RoutePoint point = Point();
                return point != null ? point.WaypointID : Guid.Empty;
            }
        }

        public string Label
        {
            get
            {
                RoutePoint point = Point();
                return point != null ? point.Name : string.Empty;
            }
            set { }
        }

        /// <summary>A route point is not picked on this display.</summary>
        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            return false;
        }

        /// <summary>A route point is not moved on this display.</summary>
        public void Move(GlobePoint pos)
        {
        }

        public void OnRemove()
        {
        }

        public virtual void Draw(IGlobeContext g)
        {
            Route route = _RouteShape.Route();
            if (route == null)
            {
                return;
            }
            RoutePointRank rank = SharedModuleManager.VoyageHandler.Rank(_RoutePointID);
            IGraphicsSettings saved = g.Save();
            try
            {
                Pen pen;
                Brush brush;
                Brush brushLabel;
                bool showLabel = GetPenAndBrush(rank, route, out pen, out brush, out brushLabel);
                g.Pen = pen;
                g.Brush = brush;
                g.DrawCircle(Position, Radius);
                if (showLabel)
                {
                    DrawLabel(g, rank, brushLabel);
                }
            }
            finally
            {
                g.Restore(saved);
            }
        }

        /// <summary>
        /// The pen and fill of the point's circle and the brush of its name, by its rank: the point steered
        /// to in the active colour, points passed in the past colour. True when the name is to be shown
        /// (the points still to come, and the single point of a go-to route).
        /// </summary>
        protected bool GetPenAndBrush(RoutePointRank rank, Route route, out Pen pen, out Brush brush, out Brush brushLabel)
        {
            RouteResources resources = RouteResources.Instance(_RouteShape.ResourceGroupNumber);
            RouteColorEnum colour = rank == RoutePointRank.Current ? RouteColorEnum.ActiveWaypoint
                : rank == RoutePointRank.Reached ? RouteColorEnum.PastWaypoint
                : RouteColorEnum.Waypoint;
            pen = resources.GetSharedPen(colour);
            brush = resources.GetSharedBrush(colour);
            brushLabel = resources.GetSharedBrush(RouteColorEnum.Label);
            return rank == RoutePointRank.Current || rank == RoutePointRank.NotReached || route.IsTemporary;
        }

        /// <summary>The point's name beside it, in the brush given (the active point's in bold).</summary>
        protected void DrawLabel(IGlobeContext g, RoutePointRank rank, Brush brushLabel)
        {
            string name = Label;
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            Font font = g.Font ?? SystemFonts.DefaultFont;
            using (var labelFont = new Font(font, rank == RoutePointRank.Current ? FontStyle.Bold : FontStyle.Regular))
            {
                Point at = g.ToDev(Position);
                g.Graphics.DrawString(name, labelFont, brushLabel, at.X + Radius + 2, at.Y + Radius / 2);
            }
        }

        private RoutePoint Point()
        {
            Route route = _RouteShape.Route();
            int index = route != null ? route.IndexOf(_RoutePointID) : -1;
            return index >= 0 ? route.Point(index) : null;
        }
    }

    /// <summary>A user object (a waypoint) on the canvas: its mark and, as its flags say, its name.</summary>
    public class UserObjectShape : IShape
    {
        private const int Size = 6;

        private readonly Canvas _canvas;

        public UserObjectShape(Canvas canvas, Guid id)
        {
            _canvas = canvas;
            ID = id;
        }

        /// <summary>The id of the user object shown.</summary>
        public Guid ID { get; }

        /// <summary>The user object's position; GlobePoint.Zero when it is gone.</summary>
        public GlobePoint Position
        {
            get
            {
                UserObject userObject = SharedModuleManager.UserObjectHandler.UserObject(ID);
                return userObject != null ? userObject.Position : GlobePoint.Zero;
            }
        }

        public string Label
        {
            get
            {
                UserObject userObject = SharedModuleManager.UserObjectHandler.UserObject(ID);
                return userObject != null ? userObject.Name : string.Empty;
            }
            set { }
        }

        /// <summary>A user object is not picked on this display.</summary>
        public bool Contains(IGlobeContext g, GlobePoint p)
        {
            return false;
        }

        /// <summary>A user object is not moved on this display.</summary>
        public void Move(GlobePoint pos)
        {
        }

        public void OnRemove()
        {
        }

        public virtual void Draw(IGlobeContext g)
        {
            UserObject userObject = SharedModuleManager.UserObjectHandler.UserObject(ID);
            if (userObject == null)
            {
                return;
            }
            RouteResources resources = RouteResources.Instance(_canvas.ResourceGroupNumber("UserObject"));
            Point at = g.ToDev(userObject.Position);
            if ((userObject.DisplayFlags & UserObjectFlags.ShowSymbol) != 0)
            {
                Point[] diamond =
                {
                    new Point(at.X, at.Y - Size), new Point(at.X + Size, at.Y),
                    new Point(at.X, at.Y + Size), new Point(at.X - Size, at.Y),
                };
                g.Graphics.DrawPolygon(resources.GetSharedPen(RouteColorEnum.Waypoint), diamond);
            }
            if ((userObject.DisplayFlags & UserObjectFlags.ShowName) != 0 && !string.IsNullOrEmpty(userObject.Name))
            {
                g.Graphics.DrawString(userObject.Name, g.Font ?? SystemFonts.DefaultFont, resources.GetSharedBrush(RouteColorEnum.Label),
                    at.X + Size + 2, at.Y - Size - 14);
            }
        }
    }

    /// <summary>Finds the symbol of a user object.</summary>
    public class SearchByUserObjectID : Layer.ISearch
    {
        private readonly Guid _id;

        public SearchByUserObjectID(Guid id)
        {
            _id = id;
        }

        public bool Match(IShape shape)
        {
            var userObject = shape as UserObjectShape;
            return userObject != null && userObject.ID == _id;
        }
    }

    /// <summary>The colours of routes and user objects.</summary>
    public enum RouteColorEnum
    {
        Leg,
        ActiveLeg,
        Waypoint,
        ActiveWaypoint,
        PastWaypoint,
        Label,
        Target,
        RouteArrow
    }

    /// <summary>The pens and brushes of routes and user objects, one set per resource group.</summary>
    public class RouteResources
    {
        private static readonly Dictionary<int, RouteResources> _groups = new Dictionary<int, RouteResources>();

        private readonly Dictionary<RouteColorEnum, Pen> _pens = new Dictionary<RouteColorEnum, Pen>();
        private readonly Dictionary<RouteColorEnum, Brush> _brushes = new Dictionary<RouteColorEnum, Brush>();

        private RouteResources()
        {
            Set(RouteColorEnum.Leg, Color.DeepSkyBlue, 2f);
            Set(RouteColorEnum.ActiveLeg, Color.Orange, 2f);
            Set(RouteColorEnum.Waypoint, Color.DeepSkyBlue, 2f);
            Set(RouteColorEnum.ActiveWaypoint, Color.Orange, 2f);
            Set(RouteColorEnum.PastWaypoint, Color.Gray, 1f);
            Set(RouteColorEnum.Label, Color.White, 1f);
            Set(RouteColorEnum.Target, Color.Red, 2f);
            Set(RouteColorEnum.RouteArrow, Color.Orange, 1f);
        }

        public static RouteResources Instance(int resourceGroup)
        {
            lock (_groups)
            {
                RouteResources resources;
                if (!_groups.TryGetValue(resourceGroup, out resources))
                {
                    resources = new RouteResources();
                    _groups.Add(resourceGroup, resources);
                }
                return resources;
            }
        }

        public Pen GetSharedPen(RouteColorEnum colour)
        {
            return _pens[colour];
        }

        /// <summary>A see-through brush of the colour (for fills), solid for labels.</summary>
        public Brush GetSharedBrush(RouteColorEnum colour)
        {
            return _brushes[colour];
        }

        private void Set(RouteColorEnum colour, Color color, float width)
        {
            _pens[colour] = new Pen(color, width);
            _brushes[colour] = new SolidBrush(colour == RouteColorEnum.Label ? color : Color.FromArgb(60, color));
        }
    }
}
