/*
 * Builds CurvedRebarGroup objects, one per entry in Polygons, which sets Count. Each object gets
 * its polygon when polygons are given, and then the base class runs its shared point and attribute
 * steps.
 */
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal class CurvedRebarGroupSolverInput : BaseRebarGroupSolverInput<CurvedRebarGroup>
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
            return new CurvedRebarGroup();
        }

        protected override void PreModifyObject(int i, CurvedRebarGroup rebars)
        {
            if (Polygons != null && Polygons.Any())
                rebars.Polygon = Polygons.ElementAtOrLast(i);

            base.PreModifyObject(i, rebars);
        }
    }
}
