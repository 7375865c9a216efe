/*
 * Creates surface treatments on father parts, one per contour in ContourPointsCollection.
 * PreModifyObject checks the contour, binds the father, then sets the polygon and optional start
 * and end points. It picks the name, type, thickness and color per index. PostModifyObject runs
 * the base step and returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.SurfaceTreatment;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Tools
{
    internal class SurfaceTreatmentSolverInput : SolverInput<SurfaceTreatment>
    {
        /// <summary>
        /// Colors is a public field, unlike the other inputs, which are properties.
        /// </summary>
        public IList<SurfaceColorEnum> Colors;
        public IList<Part> FatherParts { get; set; }
        public IList<Contour> ContourPointsCollection { get; set; }
        public IList<Tuple<Point, Point>> EndpointsCollection { get; set; }
        public IList<string> Names { get; set; }
        public IList<SurfaceTypeEnum> Types { get; set; }
        public IList<double> Thicknesses { get; set; }

        /// <summary>
        /// The count is zero when there are no father parts or no contours; otherwise there is one
        /// treatment per contour.
        /// </summary>
        public override int Count => FatherParts == null || !FatherParts.Any() || ContourPointsCollection == null
            ? 0
            : ContourPointsCollection.Count;

        public override ModelObject NewModelObject()
        {
            return new SurfaceTreatment();
        }

        protected override void PreModifyObject(int i, SurfaceTreatment surface)
        {
            // A contour needs at least three points to form a polygon; fewer points throw an
            // exception with the count in the message.
            if (ContourPointsCollection[i].ContourPoints.Count < 3)
            {
                throw new Exception("Too few points (" + ContourPointsCollection[i].ContourPoints.Count +
                                    ") in surface contour.");
            }

            var father = FatherParts.ElementAtOrLast(i);
            var fatherInModel = surface.Father;
            // Fathers are compared by identifier ID, and a surface with no father counts as having
            // a different one.
            if (fatherInModel == null || fatherInModel.Identifier.ID != father.Identifier.ID)
            {
                // The father is different, so we should delete ourselves and create a new instance of a surface treatment
                surface.Delete();
            }

            surface.Father = father;

            surface.Polygon = ContourPointsCollection.ElementAtOrLast(i);
            if (EndpointsCollection != null && EndpointsCollection.Any())
            {
                var endpoints = EndpointsCollection.ElementAtOrLast(i);
                surface.StartPoint = endpoints.Item1;
                // When Item2 is null or compares equal to Item1, the end falls back to 1000 along
                // global X from the start, so a start of (0, 0, 0) gives an end of (1000, 0, 0).
                surface.EndPoint = endpoints.Item2 != null && endpoints.Item1 != endpoints.Item2
                    ? endpoints.Item2
                    : endpoints.Item1 + new Point(1000, 0, 0);
            }

            surface.Name = Names.ElementAtOrLast(i);
            surface.Type = Types.ElementAtOrLast(i);
            surface.Thickness = Thicknesses.ElementAtOrLast(i);
            surface.Color = Colors.ElementAtOrLast(i);

            base.PreModifyObject(i, surface);
        }

        protected override bool PostModifyObject(int i, SurfaceTreatment component)
        {
            base.PostModifyObject(i, component);
            return true;
        }
    }
}
