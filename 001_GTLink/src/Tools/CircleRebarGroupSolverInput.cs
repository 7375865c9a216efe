/*
 * Builds CircleRebarGroup objects, one per entry in Polygons, which also sets Count. When polygons
 * are given, each object gets its polygon and a stirrup type from GetRebarStirrupType, translated
 * to the circle enum. The shared point and attribute steps run after that.
 */
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.CircleRebarGroup;
using static Tekla.Structures.Model.RebarGroup;

namespace GTLink.Tools
{
    internal class CircleRebarGroupSolverInput : BaseRebarGroupSolverInput<CircleRebarGroup>
    {
        public IList<Polygon> Polygons { get; set; }

        public override int Count
        {
            get
            {
                return FatherObjects == null || FatherObjects.Any() == false || Polygons == null ? 0 : Polygons.Count;
            }
        }

        public override ModelObject NewModelObject()
        {
            return new CircleRebarGroup();
        }

        protected override void PreModifyObject(int i, CircleRebarGroup rebars)
        {
            if (Polygons != null && Polygons.Any())
            {
                rebars.Polygon = Polygons.ElementAtOrLast(i);
                // SINGLE_POLYGON maps across, and every other resolved value becomes
                // MULTIPLE_POLYGONS.
                var stirrupType = GetRebarStirrupType(i, rebars) == RebarGroupStirrupTypeEnum.SINGLE_POLYGON ? CircleRebarGroupStirrupTypeEnum.SINGLE_POLYGON : CircleRebarGroupStirrupTypeEnum.MULTIPLE_POLYGONS;
                rebars.StirrupType = stirrupType;
            }

            base.PreModifyObject(i, rebars);
        }
    }
}
