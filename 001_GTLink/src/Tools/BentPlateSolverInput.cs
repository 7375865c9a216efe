/*
 * Builds bent plates for the solver, taking geometry either from ordered lists of existing parts
 * joined pairwise or from ordered contour lists joined as legs with optional bend radii. Part
 * lists win whenever any are given, and Count follows the same priority, so contour data is
 * ignored then. PreModifyObject fills the plate for index i and then hands it to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;

namespace GTLink.Tools
{
    class BentPlateSolverInput
        : PartSolverInput<BentPlate>
    {
        public IList<List<Part>> PlateCollections { get; set; }
        public IList<IList<Contour>> ContourCollections { get; set; }
        public IList<IList<double>> RadiusCollections { get; set; }

        public override int Count
        {
            get
            {
                // Part lists take priority; with none, the count of contour lists decides, and
                // null gives 0.
                if (PlateCollections != null && PlateCollections.Any())
                    return PlateCollections.Count;

                return ContourCollections == null ? 0 : ContourCollections.Count;
            }
        }

        public override ModelObject NewModelObject()
        {
            return new BentPlate();
        }

        protected override void PreModifyObject(int i, BentPlate bentPlate)
        {
            if (PlateCollections != null && PlateCollections.Any())
            {
                // Chains the parts in order: for parts A, B, C the first pass joins A and B, the
                // second joins that result with C; a list holding one part joins nothing.
                for (int j = 1; j < PlateCollections[i].Count; j++)
                {
                    Part partA = j == 1 ? PlateCollections[i][j-1] : bentPlate;
                    Part partB = PlateCollections[i][j];

                    bentPlate = Operation.CreateBentPlateByParts(partA, partB);
                }
            }
            else if (ContourCollections != null && ContourCollections.Any())
            {
                ConnectiveGeometry connectiveGeometry = null;
                IList<Contour> contourCollection = ContourCollections.ElementAtOrLast(i);

                for (int j = 0; j < contourCollection.Count; j++)
                {
                    Contour contour = contourCollection[j];

                    // The first contour seeds the geometry, and each later contour is added to it
                    // as a leg.
                    if (j == 0)
                    {
                        connectiveGeometry = new ConnectiveGeometry(contour);
                    }
                    else
                    {
                        double radius = -1;

                        if (RadiusCollections != null && RadiusCollections.Any())
                        {
                            IList<double> radiusCollection = RadiusCollections.ElementAtOrLast(i);

                            if (radiusCollection != null && radiusCollection.Any())
                            {
                                // Leg j uses radius j-1, clamped to the last radius: with radii
                                // [10] and three contours, both legs get 10. A radius left at -1,
                                // or a negative one in the list, takes the AddLeg overload without
                                // a radius.
                                radius = radiusCollection[Math.Min(j - 1, radiusCollection.Count - 1)];
                            }
                        }

                        BentPlateGeometrySolver solver = new BentPlateGeometrySolver();

                        if (radius < 0)
                            connectiveGeometry = solver.AddLeg(connectiveGeometry, contour);
                        else
                            connectiveGeometry = solver.AddLeg(connectiveGeometry, contour, radius);
                    }
                }

                bentPlate.Geometry = connectiveGeometry;
            }

            base.PreModifyObject(i, bentPlate);
        }
    }
}
