/*
 * Draws a 3 x 3 grid of cells under a Grasshopper component and turns clicks on it into a position
 * made of one column flag and one row flag. Layout makes the component's bounds larger to fit the
 * grid. Render shades each cell from the picked, allowed and actual positions. A left click
 * records an undo step, stores the new position and expires the owner's solution so that it is
 * computed again. InputPosition and ActualPosition are only read here; they are set from outside
 * this class.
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
    /// Component attributes with a 3 x 3 position picker under the component: columns are the plane (left, center,
    /// right), rows the depth (top = front, mid, bottom = behind). A click picks the position used where no input is given.
    /// </summary>
    public class PositionComponentAttributes : GH_ComponentAttributes
    {
        /// <summary>
        /// These are flags so that one value can hold a column and a row; for example Center |
        /// Bottom is 2 + 32 = 34. Default (0) means no position.
        /// </summary>
        [Flags]
        public enum Position
        {
            Default = 0,
            Left = 1,
            Center = 2,
            Right = 4,
            Top = 8,
            Mid = 16,
            Bottom = 32,
        }

        /// <summary>
        /// The array order matches the grid, with column 0 as Left and row 0 as Top, so Columns[c]
        /// | Rows[r] is the position of cell (c, r).
        /// </summary>
        private static readonly Position[] Columns = { Position.Left, Position.Center, Position.Right };
        private static readonly Position[] Rows = { Position.Top, Position.Mid, Position.Bottom };
        private const float Cell = 14f;
        private readonly TeklaComponentBase _owner;
        /// <summary>
        /// Set by Layout. Both rendering and hit testing use it, so it is empty until the first
        /// layout.
        /// </summary>
        private RectangleF _grid;

        public PositionComponentAttributes(TeklaComponentBase owner) : base(owner)
        {
            _owner = owner;
        }

        /// <summary>The position picked on the component.</summary>
        public Position CurrentPosition { get; set; } = Position.Center | Position.Bottom;

        /// <summary>The positions the inputs allow (all three of an axis without input).</summary>
        public Position InputPosition { get; set; }

        /// <summary>The position the last solution used.</summary>
        public Position ActualPosition { get; set; }

        protected override void Layout()
        {
            base.Layout();
            var bounds = Bounds;
            // Centers a 42 x 42 grid (3 cells of 14) horizontally, 2 units below the component's
            // own bounds.
            _grid = new RectangleF(bounds.X + (bounds.Width - 3 * Cell) / 2, bounds.Bottom + 2, 3 * Cell, 3 * Cell);
            // Makes the bounds taller by the grid height plus 4, which leaves 2 units below the
            // grid and makes the grid part of the component.
            Bounds = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height + _grid.Height + 4);
        }

        private RectangleF CellBounds(int column, int row) => new RectangleF(_grid.X + column * Cell, _grid.Y + row * Cell, Cell, Cell);

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            if (channel != GH_CanvasChannel.Objects) return;
            // The position of the last solution takes priority over the clicked one; the clicked
            // one is shown only while no solution has set a position.
            var shown = ActualPosition != Position.Default ? ActualPosition : CurrentPosition;
            for (int column = 0; column < 3; column++)
            {
                for (int row = 0; row < 3; row++)
                {
                    var cell = CellBounds(column, row);
                    bool selected = shown.HasFlag(Columns[column]) && shown.HasFlag(Rows[row]);
                    // With no input restriction every cell is allowed; otherwise a cell must match
                    // both a column flag and a row flag of InputPosition. Fill order is selected
                    // (dark gray), then allowed (white), else light gray.
                    bool allowed = InputPosition == Position.Default || (InputPosition.HasFlag(Columns[column]) && InputPosition.HasFlag(Rows[row]));
                    graphics.FillRectangle(selected ? Brushes.DimGray : allowed ? Brushes.White : Brushes.LightGray, cell);
                    graphics.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
                }
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left && _grid.Contains(e.CanvasLocation))
            {
                // Clamps the index to the last column or row. For example, an X offset of 30 / 14
                // = 2.14 gives column 2.
                int column = Math.Min(2, (int)((e.CanvasLocation.X - _grid.X) / Cell));
                int row = Math.Min(2, (int)((e.CanvasLocation.Y - _grid.Y) / Cell));
                // The undo step is recorded before the change, so undoing brings back the previous
                // position.
                _owner.RecordUndoEvent("Position Changed");
                CurrentPosition = Columns[column] | Rows[row];
                // Passing true recomputes the solution straight away, so the new position takes
                // effect.
                _owner.ExpireSolution(true);
                return GH_ObjectResponse.Handled;
            }
            return base.RespondToMouseDown(sender, e);
        }
    }
}
