// Stand-in for the suite's information status bar (Torrimex.Obdatra.Common.UI.InfoStatusBar), written from the Radar application's calls.
using System.Drawing;
using System.Windows.Forms;

namespace Torrimex.Obdatra.Common.UI
{
    /// <summary>A status bar whose panels it draws itself: text laid out as set, each panel framed in the border colour.</summary>
    public class InfoStatusBar : StatusBar
    {
        public InfoStatusBar()
        {
            BorderColor = Color.White;
            StringAlignment = StringAlignment.Near;
            LineAlignment = StringAlignment.Center;
            StringTrimming = StringTrimming.EllipsisCharacter;
        }

        public Color BorderColor { get; set; }

        public StringAlignment StringAlignment { get; set; }

        public StringAlignment LineAlignment { get; set; }

        public StringFormatFlags StringFormatFlags { get; set; }

        public StringTrimming StringTrimming { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            foreach (StatusBarPanel panel in Panels)
            {
                if (panel.Style != StatusBarPanelStyle.OwnerDraw)
                {
                    panel.Style = StatusBarPanelStyle.OwnerDraw;
                }
            }
            base.OnLayout(levent);
        }

        protected override void OnDrawItem(StatusBarDrawItemEventArgs sbdevent)
        {
            Rectangle bounds = sbdevent.Bounds;
            using (var back = new SolidBrush(BackColor))
            using (var fore = new SolidBrush(ForeColor))
            using (var border = new Pen(BorderColor))
            using (var format = new StringFormat(StringFormatFlags))
            {
                format.Alignment = StringAlignment;
                format.LineAlignment = LineAlignment;
                format.Trimming = StringTrimming;
                sbdevent.Graphics.FillRectangle(back, bounds);
                sbdevent.Graphics.DrawString(sbdevent.Panel.Text, Font, fore, bounds, format);
                sbdevent.Graphics.DrawRectangle(border, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }
            base.OnDrawItem(sbdevent);
        }
    }
}
