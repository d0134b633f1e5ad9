/*
 * Draws the active route on the radar canvas: route and point shapes go on a RouteData layer and
 * user object shapes on a RouteDetails layer. It also fills the route shape's details text from
 * four navigation channels. Both layers are shown only while the radar is in MainTransmit and the
 * canvas's route or waypoint display is on. Route and user object events arrive through
 * RouteUpdate and UserObjectUpdate, while RestoreState and CreateLayers rebuild from the voyage
 * handler's current route. InitLayers must run first, because SaveState, RestoreState and
 * UpdateDetails index the observer dictionary it creates.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using Torrimex.Obdatra.ClientChannelHandling;
using Torrimex.Obdatra.ClientChannels;
using Torrimex.Obdatra.Common.UI;

using Torrimex.Obdatra.SharedLocalModules;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.UICanvas;
using Torrimex.Obdatra.Geo;
using Torrimex.Obdatra.GlobalEvent;
using Torrimex.Obdatra.SharedUI;
using Torrimex.Toolkit.DisposableBase;
using pbe = Torrimex.Obdatra.EventMediatorPublishableEvents;

namespace Torrimex.Obdatra.Applications.Radar
{
	public class WaypointAndRouteController : RadarLayerController
	{
		#region Constructor

		public WaypointAndRouteController(RadarCanvas canvas)
			: base(canvas, RadarLayerEnum.RoutePlanning.ToString(), false)
		{}

		#endregion

		#region OBSERVERS MANAGEMENT

        /// <summary>
        /// Channel names; each is both a key in _observers and the name looked up in the client
        /// channel collection.
        /// </summary>
        private const string TTG = "Nav.Waypoint.Next.TTG";
        private const string RANGE = "Nav.Waypoint.Next.Distance";
        private const string BEARING = "Nav.Dest.WP.Bearing";
        private const string WPTNAME = "Nav.Waypoint.Next.Name";

        /// <summary>
        /// One observer per channel name, created by SetUpObservers; each one raises UpdateDetails
        /// when its channel changes.
        /// </summary>
        [Disposable]
		private Dictionary<string, ApplicationChannelObserver> _observers;

		#endregion

		#region Public Methods


        public override void InitLayers()
        {
            SetUpObservers();
            
            base.InitLayers();
        }

        public override void SaveState()
        {
            // Both layers are emptied and the observers detached, so channel changes stop
            // rewriting the details text until RestoreState reattaches them.
            ClearLayers();

            UnSubscribeToChannel(TTG, _observers[TTG]);
            UnSubscribeToChannel(RANGE, _observers[RANGE]);
            UnSubscribeToChannel(BEARING, _observers[BEARING]);
            UnSubscribeToChannel(WPTNAME, _observers[WPTNAME]);
        }

        public override void RestoreState()
        {
            // Rebuild order: recompute the layers, redraw the current route and its user objects,
            // then reattach the observers so UpdateDetails sees the new route shape.
            ClearLayers();

            RestoreCurrentLayersState();
            GetCurrentActiveRoute();

            SubscribeToChannel(TTG, _observers[TTG]);
            SubscribeToChannel(RANGE, _observers[RANGE]);
            SubscribeToChannel(BEARING, _observers[BEARING]);
            SubscribeToChannel(WPTNAME, _observers[WPTNAME]);
        }

        public override void CreateLayers()
        {
            try
            {
                GetDetailsLayer();
                GetRouteLayer();
                GetCurrentActiveRoute();
            }
            catch (Exception exc)
            {
                // A failure is kept in _LastError as well as published; any layers created before
                // the failure stay in place.
                _LastError = exc.Message;
                Toolkit.ExceptionManagement.ExceptionManager.Publish(exc);
            }
        }

        private void RestoreCurrentLayersState()
        {
            // The getters create any missing layer and recompute each layer's Enabled flag.
            GetRouteLayer();
            GetDetailsLayer();
        }

		public void DisplayWaypoint( bool display )
		{
            // The flag goes on the route shape, if one exists. The layer getters then recompute
            // Enabled from the canvas flags and radar status rather than from the shape, and the
            // route's user objects are refreshed.
            RadarRouteShape rs = GetRouteSymbol();

            if (rs != null)
            {
                rs.DisplayAWpt = display;
            }

            GetRouteLayer();
            GetDetailsLayer();

            UpdateUserObjectsOnTheRoute();
		}

        public void DisplayRoute(bool display)
        {
            RadarRouteShape rs = GetRouteSymbol();

            if (rs != null)
            {
                rs.DisplayRoute = display;
            }

            GetRouteLayer();
            GetDetailsLayer();

            UpdateUserObjectsOnTheRoute();
        }

        public void DisplayDetails(bool display)
        {
            RadarRouteShape rs = GetRouteSymbol();

            if (rs != null)
            {
                rs.DisplayDetails = display;
            }

            GetRouteLayer();
            GetDetailsLayer();

            UpdateUserObjectsOnTheRoute();
        }

		public void RouteUpdate(Guid id, LocalRouteEventTypeEnum type, string settingsID)
		{
            try
			{
				Layer layer = GetRouteLayer();
				Layer l;

				// The existing shape is searched by route ID across the whole canvas, so
				// routeShape is null when this route isn't drawn.
				RadarRouteShape routeShape = (RadarRouteShape)_Canvas.FindFirst(new SearchByRadarRouteID(id), out l);

				// Currently there is no support for multiple routes.
				switch( type )
				{
					// Only the voyage's current route is redrawn: any drawn shape for it is
					// removed and a fresh one is built from the route handler's data.
					case LocalRouteEventTypeEnum.ActiveRouteChanged :
							// if this is the current route
						if( SharedModuleManager.VoyageHandler.CurrentRouteID == id  )
						{
                            if (routeShape != null)
                            {
                                RemoveRouteShape(routeShape, layer);
                            }

							AddRouteShape( id, layer ); 
						}
						break ;

					case LocalRouteEventTypeEnum.RouteAdded :
						// A route that is already drawn is left as is; otherwise it is drawn and
						// the user objects on the current route are refreshed.
						if( routeShape == null )
						{
							AddRouteShape(id, layer);
						    UpdateUserObjectsOnTheRoute();
						}

						break ;

					case LocalRouteEventTypeEnum.RouteDeleted :
						if( routeShape != null )
						{
							RemoveRouteShape(routeShape, layer);
						}
                        // User object shapes are cleared whether or not the deleted route was
                        // drawn.
                        DeleteUserObjects();

						break ;
				}
			}
			catch( Exception e )
			{
				Toolkit.ExceptionManagement.ExceptionManager.Publish( e ) ;
			}
		}

		public void UserObjectUpdate( Guid id, LocalUserObjectEventTypeEnum type, string settingsID )
		{
			RadarUserObjectShape uo;
            // Set when the object is a waypoint of the current route ranked Primary, Secondary or
            // Tertiary, or when the route is temporary and id isn't one of its waypoints.
            // Otherwise the event is ignored, and nothing happens at all without a current route.
            bool waypointWholeRoute = false;

			Guid currentRouteId = SharedModuleManager.VoyageHandler.CurrentRouteID;

			if(currentRouteId != Guid.Empty)
			{
				Route currentRoute = SharedModuleManager.RouteHandler.Route(currentRouteId);
				if( currentRoute != null)
				{
					RoutePoint rp = currentRoute.Waypoint(id);
				    if (rp != null)
				    {
				        RoutePointRank rankTmp = SharedModuleManager.VoyageHandler.Rank(rp.ID);
				        if (rankTmp == RoutePointRank.Primary || rankTmp == RoutePointRank.Secondary ||
				            rankTmp == RoutePointRank.Tertiary)
				        {
				            waypointWholeRoute = true;
				        }
				    }
				    else if (currentRoute.IsTemporary)
                    {
                        waypointWholeRoute = true;
                    }
				}
				if(!waypointWholeRoute)
				{
					return;
				}

				Layer uLayer = _Canvas.GetLayer(RadarLayerEnum.RouteDetails.ToString());

				// Only the first shape with this user object ID is used; it is found across the
				// whole canvas but added and removed on the RouteDetails layer.
				IList shapesFound = _Canvas.Find(new SearchByUserObjectID(id));

				if( shapesFound.Count == 0 )
				{
					uo = null ;
				}
				else
				{
					uo = (RadarUserObjectShape) shapesFound[0] ;
				}

				switch( type )
				{
					case LocalUserObjectEventTypeEnum.Add:
						if(uo == null)
						{
							uLayer.Add( new RadarUserObjectShape( _Canvas, id ) ) ;
						}
						break;

					case LocalUserObjectEventTypeEnum.Delete:
						if(uo != null)
						{
							uLayer.Remove( uo ) ;
						}
						break;

					case LocalUserObjectEventTypeEnum.Update:
						// Update replaces any existing shape with a new one, so a missing shape is
						// simply added.
						if(uLayer != null)
						{
							if(uo != null)
							{
								uLayer.Remove( uo ) ;
							}

							uLayer.Add( new RadarUserObjectShape( _Canvas, id ) ) ;
						}
						break;
				}
			}
		}
        #endregion

        #region Non Public Methods
        private void ClearLayers()
        {
            Layer routeLayer = GetRouteLayer();
            if (routeLayer != null) { routeLayer.Clear(); }

            routeLayer = GetDetailsLayer();
            if (routeLayer != null) { routeLayer.Clear(); }
        }

        protected override void RefreshLayers(bool clear)
        {
            // Both layers are emptied, then the radar's current status is passed to StatusChanged.
            ClearLayers(); 

            RadarStatusEnum status = SharedModuleManager.RadarHandler.Status;
            StatusChanged( status );
        }

        private RadarRouteShape GetRouteSymbol()
        {
            Layer layer;
            RadarRouteShapeSearch rrss = new RadarRouteShapeSearch();

            // Returns the first RadarRouteShape found anywhere on the canvas, or null when none is
            // drawn.
            IShape rs = _Canvas.FindFirst(rrss, out layer);

            return rs as RadarRouteShape;
        }

        private Layer GetDetailsLayer()
        {
            Layer layer = _Canvas.GetLayer(RadarLayerEnum.RouteDetails.ToString());
            if (layer == null)
            {
                layer = new Layer(RadarLayerEnum.RouteDetails.ToString());
                _Canvas.Add(layer);
            }
            RadarStatusEnum status = SharedModuleManager.RadarHandler.Status;

            // The details layer needs all three conditions: details on, route or waypoint display
            // on, and MainTransmit. For example, details on, route off and waypoint on with the
            // radar in MainTransmit enables it, while any other radar status disables it.
            layer.Enabled = _Canvas.ActiveRouteDetailsOn &&
                            (_Canvas.ActiveRouteOn || _Canvas.ActiveWaypointOn) &&
                            status == RadarStatusEnum.MainTransmit;

            return layer;
        }

        private Layer GetRouteLayer()
        {
            Layer layer = _Canvas.GetLayer(RadarLayerEnum.RouteData.ToString());
            // The layer is created on first use and added to the canvas, so the caller always gets
            // a layer back.
            if (layer == null)
            {
                layer = new Layer(RadarLayerEnum.RouteData.ToString());
                _Canvas.Add(layer);
            }
            layer.Enabled = (_Canvas.ActiveRouteOn || _Canvas.ActiveWaypointOn) &&
                            SharedModuleManager.RadarHandler.Status == RadarStatusEnum.MainTransmit;

            return layer;
        }

        private void UpdateUserObjectsOnTheRoute()
        {
            Guid currentRouteId = SharedModuleManager.VoyageHandler.CurrentRouteID;
            // Without a current route there are no user objects to refresh.
            if (currentRouteId.Equals(Guid.Empty))
            {
                return;
            }

            Route currentRoute = SharedModuleManager.RouteHandler.Route(currentRouteId);

            if (currentRoute != null)
            {
                int count = currentRoute.Count;

                for (int i = 0; i < count; i++)
                {
                    // Points tied to a waypoint are refreshed by that ID. On a temporary route,
                    // points without one are matched to a user object through the route point.
                    // Each refresh passes through UserObjectUpdate's rank check.
                    Guid uoIdTmp = currentRoute.Point(i).WaypointID;

                    if (!uoIdTmp.Equals(Guid.Empty))
                    {
                        UserObjectUpdate(uoIdTmp, LocalUserObjectEventTypeEnum.Update, String.Empty);
                    }
                    else if (currentRoute.IsTemporary)
                    {
                        RoutePoint rp = currentRoute.Point(i);
                        GlobePoint gp = rp.Position;
                        UserObject uo = SharedModuleManager.UserObjectHandler.UserObject(rp);

                        if (uo != null)
                        {
                            UserObjectUpdate(uo.ID, LocalUserObjectEventTypeEnum.Update, String.Empty);
                        }
                    }
                }
            }
        }

        private void DeleteUserObjects()
        {
            Layer uLayer = _Canvas.GetLayer(RadarLayerEnum.RouteDetails.ToString());

            if (uLayer != null)
            {
                // Every shape on the details layer is removed, and its Enabled flag is recomputed
                // from the details flag and the radar status.
                uLayer.Clear();
                uLayer.Enabled = _Canvas.ActiveRouteDetailsOn &&
                                 SharedModuleManager.RadarHandler.Status == RadarStatusEnum.MainTransmit;
            }
        }

        private void AddRouteShape(Guid id, Layer ly)
        {
            try
            {
                // The route shape takes the canvas's current display flags, then gets one point
                // shape per route point in route order, each also placed on the layer.
                RadarRouteShape routeShape = new RadarRouteShape(_Canvas, id, 1);
                ly.Add(routeShape);
                routeShape.DisplayRoute = _Canvas.ActiveRouteOn;
                routeShape.DisplayAWpt = _Canvas.ActiveWaypointOn;
                routeShape.DisplayDetails = _Canvas.ActiveRouteDetailsOn;
                Route r = SharedModuleManager.RouteHandler.Route(id);

                // If the route handler has no route for id, r.Count throws; the exception is
                // published, and the route shape already added stays on the layer without points.
                int len = r.Count;
                for (int i = 0; i < len; i++)
                {
                    RoutePoint rp = r.Point(i);

                    RadarRoutePointShape rprs = new RadarRoutePointShape(routeShape, rp.Position);
                    rprs.RoutePointID = rp.ID;
                    routeShape.Append(rprs);
                    ly.Add(rprs);
                }
            }
            catch ( Exception exc )
            {
                Toolkit.ExceptionManagement.ExceptionManager.Publish( exc ) ;
            }
        }

       
        private void RemoveRouteShape(RadarRouteShape rs, Layer ly)
        {
            // Clearing the whole layer also removes the point shapes that AddRouteShape placed
            // next to the route shape.
            ly.Clear();
        }

        private void GetCurrentActiveRoute()
        {
            Guid id = SharedModuleManager.VoyageHandler.CurrentRouteID;

            // With no current route the route layer is simply emptied; otherwise the route is
            // redrawn as an active route change and its user objects are refreshed.
            if (id == Guid.Empty)
            {
                Layer ly = GetRouteLayer();

                ly.Clear();

                return;
            }

            RouteUpdate( id, LocalRouteEventTypeEnum.ActiveRouteChanged, string.Empty );
            UpdateUserObjectsOnTheRoute();
        }

        private void UpdateDetails(object sender, EventArgs e)
        {
            RadarStatusEnum status = SharedModuleManager.RadarHandler.Status;

            // The text is rebuilt only while transmitting, with a route shape present and details
            // on; otherwise the previous details stay.
            if (status == RadarStatusEnum.MainTransmit)
            {
                RadarRouteShape rs = GetRouteSymbol();
                if (rs != null && _Canvas.ActiveRouteDetailsOn)
                {
                    StringBuilder sb = new StringBuilder();
                    Route route = rs.Route();
                    // Lines in order: the route name, unless the route is temporary or route
                    // display is off. Then, with waypoint display on, come waypoint name, range
                    // with its display unit, bearing and time to go, each as title then value. Any
                    // observer whose Channel is null is skipped, and the last line has no trailing
                    // newline.
                    if (_Canvas.ActiveRouteOn && route != null && !route.IsTemporary)
                    {
                        sb.AppendFormat("{0}{1}", route.Name, Environment.NewLine);
                    }
                    if (_Canvas.ActiveWaypointOn)
                    {
                        IClientChannel channel = _observers[WPTNAME].Channel;
                        if (channel != null)
                        {
                            sb.AppendFormat("{0} {1}{2}", channel.DisplayTitle, channel.TextValue, Environment.NewLine);
                        }
                        channel = _observers[RANGE].Channel;
                        if (channel != null)
                        {
                            sb.AppendFormat("{0} {1}{2}{3}", channel.DisplayTitle, channel.TextValue,
                                            channel.ChannelUnitInfo.CurrentDisplayUnitDisplayString,
                                            Environment.NewLine);
                        }
                        channel = _observers[BEARING].Channel;
                        if (channel != null)
                        {
                            sb.AppendFormat("{0} {1}{2}", channel.DisplayTitle, channel.TextValue, Environment.NewLine);
                        }
                        channel = _observers[TTG].Channel;
                        if (channel != null)
                        {
                            sb.AppendFormat("{0} {1}", channel.DisplayTitle, channel.TextValue);
                        }
                    }

                    rs.Details = sb.ToString();
                }
            }
        }

        private void SetUpObservers()
        {
            // Replaces the dictionary with four fresh observers, each wired to UpdateDetails.
            _observers = new Dictionary<string, ApplicationChannelObserver>();

            _observers.Add(TTG, new ApplicationChannelObserver());
            _observers.Add(RANGE, new ApplicationChannelObserver());
            _observers.Add(BEARING, new ApplicationChannelObserver());
            _observers.Add(WPTNAME, new ApplicationChannelObserver());

            _observers[TTG].ChannelChanged += new EventHandler(UpdateDetails);
            _observers[RANGE].ChannelChanged += new EventHandler(UpdateDetails);
            _observers[BEARING].ChannelChanged += new EventHandler(UpdateDetails);
            _observers[WPTNAME].ChannelChanged += new EventHandler(UpdateDetails);
        }

        private void SubscribeToChannel(string channelName, IClientChannelObserver observer)
        {
            ClientChannelHandler channelHandler = ClientChannelHandler.Instance;

            // Does nothing when there is no channel collection or no channel of that name, so the
            // observer then never fires.
            if (channelHandler.ClientChannels != null)
            {
                IClientChannel channel = channelHandler.ClientChannels[channelName];

                if (channel != null)
                {
                    channel.Attach(observer);
                }
            }
        }

        private void UnSubscribeToChannel(string channelID, IClientChannelObserver observer)
        {
            // Mirrors SubscribeToChannel; a missing channel leaves nothing to detach.
            ClientChannelHandler channelHandler = ClientChannelHandler.Instance;

            if (channelHandler.ClientChannels != null)
            {
                IClientChannel channel = channelHandler.ClientChannels[channelID];

                if (channel != null)
                {
                    channel.Detach(observer);
                }
            }
        }
    }
		#endregion
}
