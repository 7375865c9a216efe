/*
 * Builds RebarGroup objects, one per polygon group in PolygonGroups, which sets Count. When groups
 * are given, the stirrup type is resolved first because it decides how many polygons of the group
 * are used.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.RebarGroup;

namespace GTLink.Tools
{
    internal class RebarGroupSolverInput : BaseRebarGroupSolverInput<RebarGroup>
    {
        public IList<ArrayList> PolygonGroups { get; set; }

        public override int Count
        {
            get
            {
                return FatherObjects == null || FatherObjects.Any() == false || PolygonGroups == null ? 0 : PolygonGroups.Count;
            }
        }

        public override ModelObject NewModelObject()
        {
            return new RebarGroup();
        }

        protected override void PreModifyObject(int i, RebarGroup rebars)
        {
            if (PolygonGroups != null && PolygonGroups.Any())
            {
                rebars.StirrupType = GetRebarStirrupType(i, rebars);

                // SINGLE_POLYGON keeps only the group's first polygon, so a group of three yields
                // a one-item list; the group must then hold at least one polygon.
                if (rebars.StirrupType == RebarGroupStirrupTypeEnum.SINGLE_POLYGON)
                    rebars.Polygons = new ArrayList { PolygonGroups.ElementAtOrLast(i)[0] };
                else
                    rebars.Polygons = PolygonGroups.ElementAtOrLast(i);
            }

            base.PreModifyObject(i, rebars);
        }
    }
}
