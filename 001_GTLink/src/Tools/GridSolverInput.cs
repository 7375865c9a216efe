/*
 * Builds one Tekla grid per point set in PointsCollection. X and Y values are sorted, merged
 * within the grid tolerance and turned into spacings, while Z values stay absolute levels; all are
 * written as two-decimal strings. Labels come from the label lists when given, or are generated
 * from the coordinate counts. After modification the grid is moved onto Plane when one is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;
using CoordinateSystem = Tekla.Structures.Geometry3d.CoordinateSystem;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Tools
{
    internal class GridSolverInput : SolverInput<Grid>
    {
        /// <summary>
        /// Fixes the decimal separator to a dot, so "F2" output such as 3000.00 does not depend on
        /// the current culture.
        /// </summary>
        private NumberFormatInfo _nfi = new NumberFormatInfo {NumberDecimalSeparator = "."};

        public IList<IEnumerable<Point>> PointsCollection { get; set; }
        public CoordinateSystem Plane { get; set; }
        public IList<string> LabelsX { get; set; }
        public IList<string> LabelsY { get; set; }
        public IList<string> LabelsZ { get; set; }
        public bool AddZeroLevel { get; set; }
        public override int Count => PointsCollection == null ? 0 : PointsCollection.Count;
        public override ModelObject NewModelObject()
        {
            return new Grid();
        }

        protected override void PreModifyObject(int i, Grid grid)
        {
            var points = PointsCollection[i];
            // For example, X values 2000, 5000, 5000, 9000 become levels 2000, 5000, 9000, then
            // spacings 2000, 3000, 4000, written as "2000.00 3000.00 4000.00".
            var coordinateX = GetRelativeDistances(GetDistinctDistances(points.Select(p => p.X))); // make relative coordinates
            var coordinateY = GetRelativeDistances(GetDistinctDistances(points.Select(p => p.Y)));
            var coordinateZList = points.Select(p => p.Z).ToList();
            if(AddZeroLevel)
            {
                coordinateZList.Add(0); // zero z-level is added to the set of points if needed (config)
            }
            var coordinateZ = GetDistinctDistances(coordinateZList); // distinct z levels are enough. No need to create relative ones for height
            
            grid.CoordinateX = string.Join(" ", coordinateX.Select(d => d.ToString("F2", _nfi)));
            grid.CoordinateY = string.Join(" ", coordinateY.Select(d => d.ToString("F2", _nfi)));
            grid.CoordinateZ = string.Join(" ", coordinateZ.Select(d => d.ToString("F2", _nfi)));
            
            // Generated X labels take one letter per coordinate starting at A, and Take stops
            // after Z. Generated Y labels count up from 1.
            grid.LabelX = LabelsX != null && LabelsX.Any() ? LabelsX.ElementAtOrLast(i) : string.Join(" ", "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Take(coordinateX.Count));
            grid.LabelY = LabelsY != null && LabelsY.Any() ? LabelsY.ElementAtOrLast(i) : string.Join(" ", Enumerable.Range(1, coordinateY.Count));
            // Generated Z labels are cut to whole numbers and positive ones get a "+", so 3500.7
            // gives "+3500" and 0 gives "0".
            grid.LabelZ = LabelsZ != null && LabelsZ.Any() ? LabelsZ.ElementAtOrLast(i) : string.Join(" ", coordinateZ.Select(d => 
                    (d > 0 ? "+" : "") + ((int) d).ToString())
                );
        }

        private List<double> GetRelativeDistances(IEnumerable<double> distances)
        {
            // The first spacing is measured from zero, so it is the offset of the first line from
            // the grid origin.
            var prevValue = 0.0;
            // The lambda updates prevValue as it runs, so ToList evaluates it once, in order.
            return distances.Select(d =>
            {
                var current = d - prevValue;
                prevValue = d;
                return current;
            }).ToList();
        }

        /// <summary>
        /// A value is kept only when it is more than the tolerance above the last kept value. With
        /// tolerance t, the values 0, 0.6t and 1.2t keep 0 and 1.2t.
        /// </summary>
        private IEnumerable<double> GetDistinctDistances(IEnumerable<double> distances)
        {
            // Starting from double.MinValue lets the smallest value pass the gap check.
            var prevValue = double.MinValue;
            return distances
                .Distinct()
                .OrderBy(d => d)
                .Where(d =>
                {
                    if (d - prevValue > GeometryHelper.TeklaGridLevelTolerance)
                    {
                        prevValue = d;
                        return true;
                    }

                    return false;
                })
                .ToList();
        }

        protected override bool PostModifyObject(int i, Grid grid)
        {
            if (Plane != null)
            {
                // Move the grid to its plane
                var gridCoordSystem = grid.GetCoordinateSystem();
                var targetCoordSystem = Plane;
                Operation.MoveObject(grid, gridCoordSystem, targetCoordSystem);
            }
            return false;
        }
    }
}
