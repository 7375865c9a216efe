/*
 * Creates one Tekla grid per coordinate system in Planes, with a single 0.00 coordinate on each
 * axis, sized by the horizontal and vertical size lists. PreModifyObject sets the name, labels,
 * coordinates and extents in the grid's own system around the origin. PostModifyObject then moves
 * the finished grid onto Planes[i]. SwapAxes changes which axes receive the extents.
 */
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;
using CoordinateSystem = Tekla.Structures.Geometry3d.CoordinateSystem;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Tools
{
    internal class GridPlaneSolverInput : SolverInput<Grid>
    {
        public IList<CoordinateSystem> Planes { get; set; }
        public IList<string> Labels { get; set; }
        public IList<double> SizesHorizontal { get; set; }
        public IList<double> SizesVertical { get; set; }
        public bool SwapAxes { get; set; }
        public override int Count => Planes == null ? 0 : Planes.Count;
        public override ModelObject NewModelObject()
        {
            return new Grid();
        }

        protected override void PreModifyObject(int i, Grid grid)
        {
            // A non-empty Labels list gives Labels[i], or an empty label past its end. An empty
            // list numbers grids from 1, so i = 0 gives "Grid 1".
            var label = Labels.Any() ? Labels.Count > i ? Labels[i] : "" : (i + 1).ToString();
            grid.Name = "Grid " + label;
            grid.CoordinateX = "0.00";
            grid.CoordinateY = "0.00";
            grid.CoordinateZ = "0.00";
            grid.IsMagnetic = false;
            grid.Origin = new Point();
            if (SwapAxes)
            {
                grid.LabelX = label;
                grid.LabelY = "";
                grid.LabelZ = label; // else the bottom label refuses to go away
                grid.ExtensionLeftX = 0.0;
                // Each extent is half the size on both sides, so a horizontal size of 6000 extends
                // 3000 left and 3000 right along Y, a span of 6000.
                grid.ExtensionLeftY = 0.5 * SizesHorizontal.ElementAtOrLast(i);
                grid.ExtensionLeftZ = 0.5 * SizesVertical.ElementAtOrLast(i);
                grid.ExtensionRightX = 0.0;
                grid.ExtensionRightY = 0.5 * SizesHorizontal.ElementAtOrLast(i);
                grid.ExtensionRightZ = 0.5 * SizesVertical.ElementAtOrLast(i);
                return;
            }

            grid.LabelX = label;
            grid.LabelY = "";
            grid.LabelZ = label; // else the bottom label refuses to go away
            // Without swapping, the vertical size spans X, the horizontal size spans Y, and Z gets
            // no extent.
            grid.ExtensionLeftX = 0.5 * SizesVertical.ElementAtOrLast(i);
            grid.ExtensionLeftY = 0.5 * SizesHorizontal.ElementAtOrLast(i);
            grid.ExtensionLeftZ = 0.0;
            grid.ExtensionRightX = 0.5 * SizesVertical.ElementAtOrLast(i);
            grid.ExtensionRightY = 0.5 * SizesHorizontal.ElementAtOrLast(i);
            grid.ExtensionRightZ = 0.0;
        }

        protected override bool PostModifyObject(int i, Grid grid)
        {
            // Move the grid to its plane
            var gridCoordSystem = grid.GetCoordinateSystem();
            var targetCoordSystem = Planes[i];
            // The move maps the grid from its current coordinate system onto the target plane, so
            // the grid has to be built around the origin first.
            Operation.MoveObject(grid, gridCoordSystem, targetCoordSystem);

            return false;
        }
    }
}
