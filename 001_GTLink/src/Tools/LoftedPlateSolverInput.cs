/*
 * Prepares lofted plates for the solver: each index i receives base curves and, when face types
 * are given, a face type, both chosen through ElementAtOrLast before the base class takes over.
 */
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    class LoftedPlateSolverInput
        : PartSolverInput<LoftedPlate>
    {
        public IList<List<ICurve>> BaseCurvesCollection { get; set; }
        public IList<LoftedPlate.LoftedPlateFaceTypeEnum> FaceTypes { get; set; }

        public override int Count
        {
            // Only the base curve lists set the count; face types never extend it.
            get { return BaseCurvesCollection == null ? 0 : BaseCurvesCollection.Count; }
        }

        public override ModelObject NewModelObject()
        {
            return new LoftedPlate();
        }

        protected override void PreModifyObject(int i, LoftedPlate loftedPlate)
        {
            if (BaseCurvesCollection != null && BaseCurvesCollection.Any())
            {
                loftedPlate.BaseCurves = BaseCurvesCollection.ElementAtOrLast(i);
            }

            // With no face types, the plate keeps the face type it already has.
            if (FaceTypes != null && FaceTypes.Any())
            {
                loftedPlate.FaceType = FaceTypes.ElementAtOrLast(i);
            }

            base.PreModifyObject(i, loftedPlate);
        }
    }
}
