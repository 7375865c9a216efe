// Stand-in for Grasshopper's GH_Attributes<T>: an object's place on the canvas (nothing is drawn here).
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel
{
    public abstract class GH_Attributes<T> : IGH_Attributes where T : IGH_DocumentObject
    {
        private IGH_Attributes m_parent;

        protected GH_Attributes(T owner)
        {
            Owner = owner;
        }

        public T Owner { get; }
        public IGH_DocumentObject DocObject => Owner;

        /// <summary>A component parameter's parent is its component's attributes.</summary>
        public IGH_Attributes Parent
        {
            get => m_parent ?? (Owner as IGH_ParamKernel)?.Owner?.Attributes;
            set => m_parent = value;
        }

        public IGH_Attributes GetTopLevel => Parent?.GetTopLevel ?? this;
        public virtual RectangleF Bounds { get; set; }
        public virtual PointF Pivot { get; set; }
        public virtual bool Selected { get; set; }
        public virtual PointF InputGrip => new PointF(Bounds.Left, Bounds.Top + Bounds.Height / 2);
        public virtual PointF OutputGrip => new PointF(Bounds.Right, Bounds.Top + Bounds.Height / 2);

        /// <summary>
        /// In this stub ExpireLayout does nothing, unlike Grasshopper, which marks the layout as
        /// expired so it is laid out again before the next redraw.
        /// </summary>
        public void ExpireLayout() { }
        public void PerformLayout() => Layout();

        /// <summary>A plain box at the pivot.</summary>
        protected virtual void Layout()
        {
            Bounds = new RectangleF(Pivot.X, Pivot.Y, 50, 20);
        }

        /// <summary>Nothing is drawn here.</summary>
        protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) { }

        public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;

        public virtual GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
    }
}
