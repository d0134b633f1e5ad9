/*
 * Draws radar graphics in a GDI context, taking the vessel position and radar range from the
 * canvas to build clip regions and outline shapes. SetPPIClip clips drawing to a circle around the
 * vessel, sized by range. The frame and north-indicator setters first replace the clip with that
 * circle and then cut an inner shape out of it, so each one stands in for SetPPIClip rather than
 * following it. FindPath builds a rounded box that frames a text label at a map point.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using Torrimex.Obdatra.UICanvas;
using Torrimex.Toolkit.ExceptionManagement;

namespace Torrimex.Obdatra.Applications.Radar
{
    public class RadarGlobeContext : GdiSmallAreaContext
    {
        /// <summary>
        /// Vessel position source, the same object as the canvas.
        /// </summary>
        private SharedLocalModules.IVesselInfo vInfo;
        /// <summary>
        /// Range source, the same object as the canvas.
        /// </summary>
        private SharedLocalModules.IRangeInfo rInfo;
        
        /// <summary>
        /// A null canvas makes both casts yield null, so the first check throws. The Courier New
        /// font set here is the one FindPath measures label text with.
        /// </summary>
        public RadarGlobeContext(System.Drawing.Graphics graphics, RadarCanvas canvas) : base(graphics)
        {
            this._Canvas = canvas;
            vInfo = (SharedLocalModules.IVesselInfo)canvas;
            if(vInfo == null)
            {
                throw new ApplicationException("RadarGlobeContext Exception: Canvas should implement IVesselInfo");
            }
            rInfo = (SharedLocalModules.IRangeInfo)canvas;
            if(rInfo == null)
            {
                throw new ApplicationException("RadarGlobeContext Exception: Canvas should implement IRangeInfo");
            }

			this.Font = new Font("Courier New",10.0f);
		}

        
        #region Graphic Path Calculation

        private GraphicsPath GetPPIGraphicsPath()
        {
            int pixelRange = Math.Min(this.Size.Height - 30, this.Size.Width);
            Point vesselPosition = base.ToDev(vInfo.VesselPosition);

            GraphicsPath gp = new GraphicsPath();
            gp.AddRectangle(new Rectangle(vesselPosition.X, vesselPosition.Y, pixelRange, pixelRange));
            return gp;
        }
        private GraphicsPath GetStatusBarGraphicsPath()
        {
            GraphicsPath gp = new GraphicsPath();
            gp.AddRectangle(new Rectangle(0, 0, this.Size.Width, 30));
            return gp;
        }

        /// <summary>
        /// Returns a square centred on the vessel, inset by a fraction of the display. The 30
        /// pixels taken from the height match the status bar strip. Example: a 800x630 area gives
        /// pixelRange 600 and half 300. With percent 0.95 the inset is (int)(300*0.05/2) = 7, so
        /// the square's side is 586.
        /// </summary>
        private GraphicsPath GetSmallPPIGraphicsPath(double percent)
        {
            int pixelRange = Math.Min(this.Size.Height - 30, this.Size.Width);
			
            // vessel position
            Point vesselPosition = this.ToDev(vInfo.VesselPosition);
            int halfPixelRange = pixelRange / 2;
            vesselPosition.X -= halfPixelRange;
            vesselPosition.Y -= halfPixelRange;

            // calculate path points
            int halfPixelRangeOfIndicatorBox = (int)(halfPixelRange * (1.0 - percent) / 2.0);

            GraphicsPath gp = new GraphicsPath();
            gp.AddRectangle(new Rectangle(vesselPosition.X + halfPixelRangeOfIndicatorBox,
                                          vesselPosition.Y + halfPixelRangeOfIndicatorBox,
                                          pixelRange - 2 * halfPixelRangeOfIndicatorBox,
                                          pixelRange - 2 * halfPixelRangeOfIndicatorBox)); 
            return gp;
        }

        #endregion

        #region Set Clip

        /// <summary>
        /// The radius in pixels is range divided by MetersPerPixel. It is capped at the vessel's
        /// smaller device coordinate so the circle cannot pass the left or top edge. Example: 6000
        /// m at 20 m/pixel gives 300. With the vessel at (250,400) it is capped to 250, which gives
        /// an ellipse at (0,150) of size 500. CombineMode.Replace discards any earlier clip.
        /// </summary>
        public void SetPPIClip()
        {
            Point vesselPos = this.ToDev(vInfo.VesselPosition);

            //calculate standard pixel range
            int metersRange = Convert.ToInt32(rInfo.Range); 
            int stdPixelRange = (int)(metersRange / MetersPerPixel);	//standarded pixel range
            double dev = Math.Min(vesselPos.X, vesselPos.Y);
            if(stdPixelRange > dev)
            {
                stdPixelRange = (int)dev;
            }
            int stdSizeInPixel = stdPixelRange * 2;				        //size in pixel

            //calculate the coner for ellipse	
            vesselPos.Offset(-stdPixelRange,-stdPixelRange);

            //add the ellipes and set it as clip
            GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(vesselPos.X, vesselPos.Y, stdSizeInPixel, stdSizeInPixel);
            base.Graphics.SetClip(gp, CombineMode.Replace);
            gp.Dispose();
        }

        /// <summary>
        /// Keeps only the parts of the PPI circle that lie outside the 95% square from
        /// GetSmallPPIGraphicsPath.
        /// </summary>
        public void SetPPIFrameClip()
        {
            //set the inner clip for the ppi small globe.
            SetPPIClip();

            //create a small globe and exclude it
            GraphicsPath gp = GetSmallPPIGraphicsPath(0.95); //95% << 100%
            base.Graphics.SetClip(gp, CombineMode.Exclude);
            gp.Dispose();
        }


        /// <summary>
        /// Excludes a circle 40 pixels smaller in radius, leaving a 40-pixel ring at the PPI edge
        /// where the north indicator can draw. This radius does not get the edge cap that
        /// SetPPIClip applies.
        /// </summary>
        public void SetClipForNorthIndicator()
        {
            // just add north indicator into PPI
            SetPPIClip();
			
            //calculate standard pixel range
            int metersRange = Convert.ToInt32(rInfo.Range); 
            int stdPixelRange = (int)(metersRange / MetersPerPixel);	//standarded pixel range
            int stdSizeInPixel = stdPixelRange * 2;				        //size in pixel

            //calculate the coner for ellipse	
            Point vesselPos = this.ToDev(vInfo.VesselPosition);
            vesselPos.Offset(-stdPixelRange,-stdPixelRange);

			GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(vesselPos.X + 40, vesselPos.Y + 40, stdSizeInPixel - 80, stdSizeInPixel - 80);
            base.Graphics.SetClip(gp, CombineMode.Exclude);
            gp.Dispose();
        }

        public void SetStatusBarClip()
        {
        }

        /// <summary>
        /// The default clip is the PPI circle.
        /// </summary>
        public void SetClip()
        {
            this.SetPPIClip();
        }

        /// <summary>
        /// Removes any clip. Call this after clipped drawing so later items are not cut.
        /// </summary>
        public void ResetClip()
        {
            base.Graphics.ResetClip();
        }

        #endregion
		
        #region Render Geographic Items
        
        /// <summary>
        /// Builds a closed rounded rectangle whose corner arcs have radius delta. The origin moves
        /// 5 pixels right and down from rec, and the box shrinks by delta. Example: rec
        /// (100,50,80,20) with delta 10 gives corners (105,55) to (175,65). The outline then spans
        /// x 95..185 and y 45..75. If an exception occurs it is published and the path is returned
        /// as built so far. The caller owns the returned path.
        /// </summary>
        public GraphicsPath FindPath(RectangleF rec, int delta)
        {   
            GraphicsPath gp = new GraphicsPath();
			
            try
            {
                SizeF sizeF = new SizeF(rec.Width, rec.Height);
                int boxWidth = (int)sizeF.Width - delta;
                int boxHeight = (int)sizeF.Height - delta;
				
                //Calculate four angle, the upleft as origin.
                Point[] cornerArr = new Point[4];
                cornerArr[0] = new Point( Convert.ToInt32(rec.X), Convert.ToInt32(rec.Y));
                cornerArr[0].X += 5;
                cornerArr[0].Y += 5;
                cornerArr[1] = new Point(cornerArr[0].X + boxWidth, cornerArr[0].Y);
                cornerArr[2] = new Point(cornerArr[0].X + boxWidth, cornerArr[0].Y + boxHeight);
                cornerArr[3] = new Point(cornerArr[0].X , cornerArr[0].Y + boxHeight);
				
                //Create bounding rectangle. based as upleft angle.
                Rectangle ul = new Rectangle(cornerArr[0].X - delta, cornerArr[0].Y - delta, 2 * delta, 2 * delta);
                Rectangle ur = new Rectangle(cornerArr[1].X - delta, cornerArr[1].Y - delta, 2 * delta, 2 * delta);
                Rectangle dr = new Rectangle(cornerArr[2].X - delta, cornerArr[2].Y - delta, 2 * delta, 2 * delta);
                Rectangle dl = new Rectangle(cornerArr[3].X - delta, cornerArr[3].Y - delta, 2 * delta, 2 * delta);
                
                //Add the arc for each angle, and the line between two angles.
                gp.AddArc(ul, 180, 90);
                gp.AddLine(cornerArr[0].X + delta, cornerArr[0].Y - delta, cornerArr[1].X - delta, cornerArr[1].Y - delta);
                gp.AddArc(ur, 270, 90);
                gp.AddLine(cornerArr[1].X + delta, cornerArr[1].Y + delta, cornerArr[2].X + delta, cornerArr[2].Y - delta);
                gp.AddArc(dr, 0, 90);
                gp.AddLine(cornerArr[2].X - delta, cornerArr[2].Y + delta, cornerArr[3].X + delta, cornerArr[3].Y + delta);
                gp.AddArc(dl, 90, 90);
                gp.AddLine(cornerArr[3].X - delta, cornerArr[3].Y - delta, cornerArr[0].X - delta, cornerArr[0].Y + delta);
                
                gp.CloseAllFigures();
			}
			catch(Exception ex)
			{
				ExceptionManager.Publish(ex);
			}
			
            return gp;
        }
		
        /// <summary>
        /// Measures the text with the context font from the device point of pos, then frames it
        /// with a 10-pixel corner radius.
        /// </summary>
        public GraphicsPath FindPath(Geo.GlobePoint pos, string text)
        {   
            RectangleF rec = new RectangleF(this.ToDev(pos), this.Graphics.MeasureString(text, this.Font, new PointF(0,0), StringFormat.GenericDefault));
            return this.FindPath(rec, 10);
        }
        #endregion
    }
}
