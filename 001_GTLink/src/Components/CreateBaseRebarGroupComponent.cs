using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Components
{
    /// <summary>
    /// Base of the components that create rebar groups: adds the rebar range and the group attribute inputs.
    /// </summary>
    public abstract class CreateBaseRebarGroupComponent : CreateReinforcementComponent
    {
        protected RebarGroupAttributes _defaultGroupAttributes;

        protected CreateBaseRebarGroupComponent(GH_InstanceDescription info, RebarAttributes defaultRebar, RebarGroupAttributes defaultGroup)
            : base(info, defaultRebar)
        {
            _defaultGroupAttributes = defaultGroup;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Registered before the base inputs, so the range and group attribute inputs come
            // first on the component. Both are optional, and an empty range gives an empty point
            // list.
            pManager.AddCurveParameter(ParamInfos.RebarRange.Name, ParamInfos.RebarRange.NickName, ParamInfos.RebarRange.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new RebarGroupAttributesParam(ParamInfos.RebarGroupAttributes, GH_ParamAccess.list));
            pManager[pManager.ParamCount - 1].Optional = true;
            base.RegisterInputParams(pManager);
        }

        /// <summary>
        /// The points of each range curve: start and end of a line, the vertices of a polyline,
        /// or the vertices with tangents (<see cref="GeometryHelper.CurveVertex"/>) of an arc or circle.
        /// </summary>
        protected IList<IList<Point>> GetRangePoints(IGH_DataAccess DA)
        {
            var curves = new List<Rhino.Geometry.Curve>();
            // With no range data, this returns an empty list rather than failing.
            if (!DA.GetDataList(ParamInfos.RebarRange.Name, curves))
                return new List<IList<Point>>();

            // Null curves are dropped before conversion, so after a null entry the result indexes
            // no longer match the input list.
            return curves.Where(c => c != null)
                .Select(c => GeometryHelper.GetCurveVerticesAndTangents(c, true, MaxControlPointCount, ToleranceMm))
                .ToList();
        }

        protected bool SetBaseRebarGroupSolverInputAttributes(IGH_DataAccess DA, IBaseRebarGroupSolverInput input, bool isRepair)
        {
            input.GroupAttributes = GetAttributes<RebarGroupAttributes>(DA, ParamInfos.RebarGroupAttributes);
            input.DefaultGroupAttributes = _defaultGroupAttributes;
            return SetReinforcementSolverInputAttributes(DA, input, isRepair);
        }

        /// <summary>
        /// Keeps the per-group inputs of the given group indexes (and the last one of each attribute list, which is the fallback).
        /// </summary>
        protected void FilterBaseRebarGroupAttributes(IBaseRebarGroupSolverInput input, IEnumerable<int> indexes)
        {
            // Start and end points keep only the listed indexes. Unlike the attribute lists below,
            // their last item is not kept as a fallback.
            input.StartPoints = input.StartPoints?.Where((p, i) => indexes.Contains(i)).ToList();
            input.EndPoints = input.EndPoints?.Where((p, i) => indexes.Contains(i)).ToList();
            input.FatherObjects = Filter(input.FatherObjects, indexes);
            input.RebarAttributes = Filter(input.RebarAttributes, indexes);
            input.HookAttributes = Filter(input.HookAttributes, indexes);
            input.CoverAttributes = Filter(input.CoverAttributes, indexes);
            input.GroupAttributes = Filter(input.GroupAttributes, indexes);
        }

        private static IList<T> Filter<T>(IList<T> list, IEnumerable<int> indexes)
        {
            // The last item is always kept as the fallback. Example: four items and indexes {0, 2}
            // give items 0, 2 and 3. A null list stays null.
            return list?.Where((a, i) => i == list.Count - 1 || indexes.Contains(i)).ToList();
        }
    }
}
