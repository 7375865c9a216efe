/*
 * Adds a row of six toggle boxes beneath the normal Grasshopper component box. Box i stands for
 * bit 1 << i of CurrentAssembly and is filled dark when that bit is set. Layout enlarges the
 * bounds to make room for the row, and Render draws the boxes from the mask. A left click on a box
 * flips its bit, records an undo step and expires the owner's solution, so the component's next
 * SolveInstance reads the new mask.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;

namespace GTLink.Components
{
    /// <summary>
    /// Component attributes with a row of toggles under the component for the bolt assembly (bolt, washers, nuts).
    /// </summary>
    public class BoltAttributesComponentAttributes : GH_ComponentAttributes
    {
        private static readonly string[] Labels = { "B", "W1", "W2", "W3", "N1", "N2" };
        private static readonly Font LabelFont = new Font(FontFamily.GenericSansSerif, 5f);
        /// <summary>
        /// Side of one toggle cell in canvas units; each box is inset 2 units on every side, giving
        /// a 16-unit square.
        /// </summary>
        private const float Cell = 20f;
        private readonly TeklaComponentBase _owner;
        private RectangleF _row;

        public BoltAttributesComponentAttributes(TeklaComponentBase owner) : base(owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Mask in effect before any click or read; AssemblyGiven stays false until the setter
        /// runs.
        /// </summary>
        private int _currentAssembly = 19;

        /// <summary>Bolt assembly bit mask: 1 bolt, 2/4/8 washers 1-3, 16/32 nuts 1-2 (see BoltAttributes.SetAssemblySettings).</summary>
        public int CurrentAssembly
        {
            get => _currentAssembly;
            // Any assignment marks the mask as given, even one that stores the same value.
            set { _currentAssembly = value; AssemblyGiven = true; }
        }

        /// <summary>Whether the assembly was set (a toggle clicked, or read); until then the bolts keep their own.</summary>
        public bool AssemblyGiven { get; private set; }

        protected override void Layout()
        {
            base.Layout();
            var bounds = Bounds;
            // The row needs at least 6 × 20 = 120 units, so a narrower component is widened to
            // 120. The row starts at the old bottom and is Cell + 4 = 24 high, and the bounds grow
            // by that height.
            float width = Math.Max(bounds.Width, Labels.Length * Cell);
            _row = new RectangleF(bounds.X, bounds.Bottom, width, Cell + 4);
            Bounds = new RectangleF(bounds.X, bounds.Y, width, bounds.Height + _row.Height);
        }

        private RectangleF Toggle(int i)
        {
            // Boxes are centred in the row; with a 160-wide row, left = X + (160 − 120) / 2 = X +
            // 20, and box i starts at left + 20i + 2.
            float left = _row.X + (_row.Width - Labels.Length * Cell) / 2;
            return new RectangleF(left + i * Cell + 2, _row.Y + 2, Cell - 4, Cell - 4);
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            // The toggles are drawn only in the Objects channel, on top of what the base rendering
            // drew there.
            if (channel != GH_CanvasChannel.Objects) return;
            var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            for (int i = 0; i < Labels.Length; i++)
            {
                var box = Toggle(i);
                bool on = (CurrentAssembly & (1 << i)) != 0;
                graphics.FillRectangle(on ? Brushes.DimGray : Brushes.White, box);
                graphics.DrawRectangle(Pens.Black, box.X, box.Y, box.Width, box.Height);
                graphics.DrawString(Labels[i], LabelFont, on ? Brushes.White : Brushes.Black, box, format);
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                for (int i = 0; i < Labels.Length; i++)
                {
                    if (!Toggle(i).Contains(e.CanvasLocation)) continue;
                    // The undo step is recorded before the bit changes, so undoing restores the
                    // previous mask.
                    _owner.RecordUndoEvent("Bolt Assembly Changed");
                    // XOR flips only bit i, e.g. a mask of 3 clicked on W1 (i = 1) gives 3 ^ 2 =
                    // 1.
                    CurrentAssembly ^= 1 << i;
                    // Re-solving at once makes SolveInstance apply the new mask to the output.
                    _owner.ExpireSolution(true);
                    return GH_ObjectResponse.Handled;
                }
            }
            // Other buttons, and clicks outside the boxes, fall through to the default component
            // handling.
            return base.RespondToMouseDown(sender, e);
        }
    }
}
