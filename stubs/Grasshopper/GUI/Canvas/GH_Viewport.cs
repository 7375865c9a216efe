// Stand-in for Grasshopper's GH_Viewport: the part of the canvas a control shows, at a zoom.
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI.Canvas
{
    public class GH_Viewport
    {
        private readonly Control m_control;
        private PointF m_origin;

        internal GH_Viewport(Control control)
        {
            m_control = control;
        }

        public float Zoom { get; set; } = 1f;
        public int Width => m_control.Width;
        public int Height => m_control.Height;

        /// <summary>The canvas rectangle the control shows.</summary>
        public RectangleF VisibleRegion => new RectangleF(m_origin, new SizeF(Width / Zoom, Height / Zoom));

        /// <summary>Centres the view on a point given in zoomed canvas units.</summary>
        public void Focus(PointF point) => m_origin = new PointF((point.X - Width / 2f) / Zoom, (point.Y - Height / 2f) / Zoom);

        /// <summary>Control coordinates to canvas coordinates.</summary>
        public PointF UnprojectPoint(PointF point) => new PointF(m_origin.X + point.X / Zoom, m_origin.Y + point.Y / Zoom);

        /// <summary>Canvas coordinates to control coordinates.</summary>
        public PointF ProjectPoint(PointF point) => new PointF((point.X - m_origin.X) * Zoom, (point.Y - m_origin.Y) * Zoom);
    }
}
