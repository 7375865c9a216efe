/*
 * Prepares contour plates for the solver, setting each plate's contour from the list entry for its
 * index and handling the inserted plate according to Orient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    class PlateSolverInput
        : PartSolverInput<ContourPlate>
    {
        public IList<Contour> ContourPointsCollection { get; set; }
        public bool Orient { get; set; }

        public override int Count
        {
            get { return ContourPointsCollection == null ? 0 : ContourPointsCollection.Count; }
        }

        public override ModelObject NewModelObject()
        {
            return new ContourPlate();
        }

        protected override void PreModifyObject(int i, ContourPlate plate)
        {
            if (ContourPointsCollection != null && ContourPointsCollection.Any())
            {
                Contour contourCollection = ContourPointsCollection.ElementAtOrLast(i);

                // A plate contour needs at least three points; fewer throws, and the message
                // includes the count found.
                if (contourCollection.ContourPoints.Count < 3)
                    throw new Exception("Too few points (" + contourCollection.ContourPoints.Count + ") in plate contour.");

                plate.Contour = contourCollection;
            }

            base.PreModifyObject(i, plate);
        }

        protected override bool PostInsertObject(int i, ContourPlate plate)
        {
            bool result = base.PostInsertObject(i, plate);

            // With Orient on, the base result is returned after selecting the plate; with it off,
            // the plate is modified and selected, and false is returned whatever the base
            // reported.
            if (Orient)
            {
                plate.Select();
                return result;
            }
            else
            {
                plate.Modify();
                plate.Select();
                return false;
            }
        }
    }
}
