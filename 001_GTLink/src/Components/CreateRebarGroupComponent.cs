/*
 * Converts Rhino geometry into Tekla rebar group solver inputs for a Grasshopper component.
 * GetSolverInput reads optional existing model objects (repair mode) and the shape tree, then
 * turns each geometry item into Tekla polygons. It sorts each item index into a polygon, curved or
 * circular group, and derives range points when none are given. In repair mode it rejects geometry
 * whose kind differs from the object at the same index. It always returns three solver inputs in a
 * fixed order (polygon, curved, circle), and the output filters below rely on those positions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using GTLink.Tools;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Solid;
using Point = Tekla.Structures.Geometry3d.Point;
using Polygon = Tekla.Structures.Model.Polygon;
using Vector = Tekla.Structures.Geometry3d.Vector;

namespace GTLink.Components
{
    public class CreateRebarGroupComponent : CreateBaseRebarGroupComponent
    {
        /// <summary>
        /// Parameterless constructor that Grasshopper uses, delegating with this component's
        /// registered description.
        /// </summary>
        public CreateRebarGroupComponent() : this(ParamInfos.CreateRebarGroupComponent)
        { }
        public CreateRebarGroupComponent(GH_InstanceDescription info)
            : base(info, DefaultAttributes.Rebar, DefaultAttributes.RebarGroup)
        {
            // Exposes the control point setting whose value, MaxControlPointCount, is later passed
            // to GeometryRhino2Tekla.GetPolygons.
            MaxControlPointCountVisible = true;
        }
        #region Inputs/Outputs

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The father input is registered before the shape input, so it comes first in the
            // component's input order.
            RegisterFatherInputParam(pManager);

            pManager.AddGeometryParameter(ParamInfos.RebarGroupShapePolygon.Name, ParamInfos.RebarGroupShapePolygon.NickName, ParamInfos.RebarGroupShapePolygon.Description, GH_ParamAccess.tree);
            // The shape is optional so that existing rebar groups can be modified without new
            // geometry.
            pManager[pManager.ParamCount - 1].Optional = true;
            // Flatten mapping merges all incoming branches into one list before solving.
            pManager[pManager.ParamCount - 1].DataMapping = GH_DataMapping.Flatten;

            // Base rebar group inputs are registered after the shape input.
            base.RegisterInputParams(pManager);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The rebar group output comes before the outputs added by the base class.
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaRebarGroup);
            base.RegisterOutputParams(pManager);
        }

        #endregion
        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInputs = new SolverInputs(false, false);
            List<Grasshopper.Kernel.Types.GH_Goo<ModelObject>> repairGooList = GetInputModelObjectGooList(DA);
            // Supplying existing model objects switches the component into repair mode, where
            // geometry edits those objects instead of creating new ones.
            bool isRepair = repairGooList != null;
            if (!DA.GetDataTree(ParamInfos.RebarGroupShapePolygon.Name, out GH_Structure<IGH_GeometricGoo> geoms) || geoms.DataCount == 0)
            {
                // A missing or empty shape counts as empty input only when creating; in repair
                // mode the objects can still be updated from attributes alone.
                if (!isRepair)
                {
                    solverInputs.EmptyInputs = true;
                }
            }
            if (isRepair)
            {
                // Output branches mirror either the repair objects or the geometry tree, so
                // results line up with whichever input drives the solve.
                SetOutputStructure(repairGooList, false);
            }
            else
            {
                SetOutputStructure(geoms, true, false);
            }




            // Each entry of the result holds the polygons of one geometry item, and its position
            // becomes the key used in the dictionaries below.
            IList<IList<Polygon>> result = GeometryRhino2Tekla.GetPolygons(geoms, schemaMode: false, MaxControlPointCount, ToleranceMm);

            if (geoms.DataCount > 0)
            {
                if (!result.Any() || !result[0].Any())
                {
                    // A null first item is treated as no input and only warns; real geometry that
                    // yields no polygons is an error and aborts by returning null.
                    if (geoms.First() == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ParamInfos.RebarGroupShapePolygon.Name + " input is null or invalid.");
                        solverInputs.EmptyInputs = true;
                    }
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to extract enough boundary points from supplied geometry.");
                        solverInputs.BadInputs = true;
                        return null;
                    }
                }
            }
            IList<IList<Point>> rangePoints = GetRangePoints(DA);
            if (!rangePoints.Any() && result.Any() && result[0].Any())
            {
                // When no range points are given and objects are being created, defaults are built
                // per item. The start is the first vertex of the first polygon. The end is the
                // first vertex of the last polygon, or, with a single polygon, the start offset by
                // (2000, 2000, 20000). For example, a start of (0,0,0) gives an end of
                // (2000,2000,20000).
                if (!isRepair)
                {

                    rangePoints = new List<IList<Point>>(result.Select(l => new List<Point>() { (Point)l[0].Points[0], l.Count > 1 ? (Point)l[l.Count - 1].Points[0] : (Point)l[0].Points[0] + new Point(2000, 2000, 20000) }));
                }
            }


            Dictionary<int, IList<Polygon>> normalPolygonLists = new Dictionary<int, IList<Polygon>>();
            Dictionary<int, Polygon> curvedPolygonList = new Dictionary<int, Polygon>();
            Dictionary<int, Polygon> circlePolygonList = new Dictionary<int, Polygon>();
            List<RebarGroup.RebarGroupStirrupTypeEnum> groupStirrupTypesIn = new List<RebarGroup.RebarGroupStirrupTypeEnum>();

            for (int i = 0; i < result.Count; i++)
            {
                IList<Polygon> polygonList = result[i];
                if (polygonList.Any())
                {
                    // With no range points at all an empty list is used, so the count checks below
                    // see zero.
                    IList<Point> vertexRanges = !rangePoints.Any() ? new List<Point>() : rangePoints.ElementAtOrLast(i);

                    // A single three-point polygon whose middle point is a ContourPoint, with at
                    // most two range points, becomes a curved group.
                    if (vertexRanges.Count <= 2 && polygonList.Count == 1 && polygonList[0].Points.Count == 3 && polygonList[0].Points[1] is ContourPoint)
                    {
                        curvedPolygonList.Add(i, polygonList[0]);
                    }
                    else if (vertexRanges.Count <= 2 && polygonList.Count == 1 && polygonList[0].Points.Count == 4 && polygonList[0].Points[0] is ContourPoint)
                    {
                        // The last point is dropped, so the circle is stored with three points.
                        polygonList[0].Points.RemoveAt(polygonList[0].Points.Count - 1);
                        circlePolygonList.Add(i, polygonList[0]);
                    }
                    else
                    {
                        // The -1 cast marks "no stirrup type override" and is replaced only when
                        // one polygon is spread over more than two range points.
                        RebarGroup.RebarGroupStirrupTypeEnum sT = (RebarGroup.RebarGroupStirrupTypeEnum)(-1);

                        // With more than two range points, one copy of the single polygon is
                        // placed at each range point.
                        if (vertexRanges.Count > 2 && polygonList.Count == 1)
                        {
                            List<Polygon> newPolygonList = new List<Polygon>();
                            // Range points that are CurveVertex objects carry tangents, which
                            // selects the multiplanar layout.
                            if (vertexRanges is IList<GeometryHelper.CurveVertex>)
                            {
                                sT = RebarGroup.RebarGroupStirrupTypeEnum.STIRRUP_TYPE_PER_MULTIPLANAR;
                                List<Point> polygonPoints = polygonList[0].Points.ToArray().Cast<Point>().ToList();
                                Point polygonStart = polygonPoints[0];
                                Vector tan1 = (vertexRanges[0] as GeometryHelper.CurveVertex).Tangent;
                                // The rotation axis is perpendicular to both the first tangent and
                                // the chord from the first to the second range point.
                                Vector inter = tan1.Cross(new Vector(vertexRanges[1] - vertexRanges[0]));
                                inter.Normalize();
                                foreach (Point rangePoint in vertexRanges)
                                {
                                    Vector tan2 = (rangePoint as GeometryHelper.CurveVertex).Tangent;
                                    // Each copy is rotated by the angle between its tangent and
                                    // the first tangent; the sign comes from which side of the
                                    // axis their cross product points.
                                    double ang = tan2.GetAngleBetween(tan1);
                                    if (tan2.Cross(tan1).Dot(inter) < 0)
                                    {
                                        ang = -ang;
                                    }
                                    Matrix transformer = MatrixFactory.Rotate(ang, inter);

                                    // Points are moved relative to the polygon's first point,
                                    // rotated, then translated so that first point lands on the
                                    // range point.
                                    Polygon newPolygon = new Polygon() { Points = new System.Collections.ArrayList(polygonPoints.Select(p => transformer.Transform(p - polygonStart) + rangePoint).ToArray()) };
                                    newPolygonList.Add(newPolygon);
                                }


                            }
                            else
                            {
                                // Without tangents every copy is only translated, giving a
                                // per-face layout. For example, points (0,0,0) and (100,0,0) with
                                // range point (0,0,500) become (0,0,500) and (100,0,500).
                                sT = RebarGroup.RebarGroupStirrupTypeEnum.STIRRUP_TYPE_PER_FACE;
                                var polygonPoints = polygonList[0].Points.ToArray().Cast<Point>();
                                var polygonStart = polygonPoints.First();
                                foreach (Point rangePoint in vertexRanges)
                                {
                                    Polygon newPolygon = new Polygon() { Points = new System.Collections.ArrayList(polygonPoints.Select(p => p - polygonStart + rangePoint).ToArray()) };
                                    newPolygonList.Add(newPolygon);
                                }
                            }
                            normalPolygonLists.Add(i, newPolygonList);
                        }
                        else
                        {
                            // With two or fewer range points, or several polygons, the polygons
                            // are used unchanged.
                            normalPolygonLists.Add(i, polygonList);
                        }
                        // One stirrup type is added per normal group, in the same loop order as
                        // the entries of normalPolygonLists.
                        groupStirrupTypesIn.Add(sT);
                    }
                }
            }
            Dictionary<int, ModelObject> repairMOs = null;
            Dictionary<int, ModelObject> converterCurvedMOs = null;
            Dictionary<int, ModelObject> converterCircleMOs = null;
            if (isRepair)
            {
                List<ModelObject> modelObjects = repairGooList.Select(g => g.Value).ToList();
                // Repair objects are keyed by their input position and split by type, so they can
                // be compared with the geometry categories at the same index.
                repairMOs = modelObjects.Select((mo, i) => new { MO = mo, Index = i }).Where(mo => mo.MO is RebarGroup).ToDictionary(mo => mo.Index, mo => mo.MO);
                converterCurvedMOs = modelObjects.Select((mo, i) => new { MO = mo, Index = i }).Where(mo => mo.MO is CurvedRebarGroup).ToDictionary(mo => mo.Index, mo => mo.MO);
                converterCircleMOs = modelObjects.Select((mo, i) => new { MO = mo, Index = i }).Where(mo => mo.MO is CircleRebarGroup).ToDictionary(mo => mo.Index, mo => mo.MO);

                // An object at index i must match the category of the geometry at index i; a kind
                // mismatch sets BadInputs but solving still continues to build inputs.
                if (repairMOs.Any(b => curvedPolygonList.ContainsKey(b.Key) || circlePolygonList.ContainsKey(b.Key)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You're trying to convert a rebar into a curved or circular bar which is not permitted. Check that your input curves correspond to the type of rebar you're trying to modify.");
                    solverInputs.BadInputs = true;
                }
                if (converterCurvedMOs.Any(b => circlePolygonList.ContainsKey(b.Key) || normalPolygonLists.ContainsKey(b.Key)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You're trying to convert a curved rebar into a polygon or a circular bar which is not permitted. Check that your input curves correspond to the type of rebar you're trying to modify.");
                    solverInputs.BadInputs = true;
                }
                if (converterCircleMOs.Any(b => normalPolygonLists.ContainsKey(b.Key) || curvedPolygonList.ContainsKey(b.Key)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You're trying to convert a circular rebar into a curved or polygon bar which is not permitted. Check that your input curves correspond to the type of rebar you're trying to modify.");
                    solverInputs.BadInputs = true;
                }
            }

            // In repair mode the indices come from the positions of each object type; when
            // creating, the repair dictionaries are null and the geometry category keys are used.
            List<int> inds1 = repairMOs?.Keys.ToList() ?? normalPolygonLists?.Keys.ToList();
            List<int> inds2 = converterCurvedMOs?.Keys.ToList() ?? curvedPolygonList?.Keys.ToList();
            List<int> inds3 = converterCircleMOs?.Keys.ToList() ?? circlePolygonList?.Keys.ToList();

            {
                RebarGroupSolverInput input = new RebarGroupSolverInput
                {
                    ModelObjects = repairMOs?.Values.ToList(),
                    PolygonGroups = normalPolygonLists.Values.Select(g => new System.Collections.ArrayList(g.ToArray())).ToList(),
                    GroupStirrupTypeOverrides = groupStirrupTypesIn,
                    StartPoints = rangePoints.Select(g => g.FirstOrDefault()).ToList(),
                    EndPoints = rangePoints.Select(g => g.LastOrDefault()).ToList(),
                };
                // A false return from the base attribute reader marks the whole solve as having
                // empty inputs.
                if (!SetBaseRebarGroupSolverInputAttributes(DA, input, isRepair))
                {
                    solverInputs.EmptyInputs = true;
                }
                // This category's indices are passed to FilterBaseRebarGroupAttributes only when
                // another category also has items; when all items are of one kind the call is
                // skipped.
                if (inds1 is not null && (inds2 is not null && inds2.Any() || inds3 is not null && inds3.Any()))
                {
                    FilterBaseRebarGroupAttributes(input, inds1);
                }
                // Added first; the output filter below reads it back at position 0.
                solverInputs.Add(input);
            }
            {
                // Curved groups take one polygon each, with no stirrup type overrides.
                CurvedRebarGroupSolverInput input = new CurvedRebarGroupSolverInput()
                {

                    ModelObjects = converterCurvedMOs?.Values.ToList(),
                    Polygons = curvedPolygonList.Values.ToList(),
                    StartPoints = rangePoints.Select(g => g.FirstOrDefault()).ToList(),
                    EndPoints = rangePoints.Select(g => g.LastOrDefault()).ToList(),
                };
                if (!SetBaseRebarGroupSolverInputAttributes(DA, input, isRepair))
                {
                    solverInputs.EmptyInputs = true;
                }
                if (inds2 is not null && (inds3 is not null && inds3.Any() || inds1 is not null && inds1.Any()))
                {
                    FilterBaseRebarGroupAttributes(input, inds2);
                }
                // Added second, matching the cast at position 1 below.
                solverInputs.Add(input);
            }
            {
                // Circular groups take the three-point polygons trimmed above.
                CircleRebarGroupSolverInput input = new CircleRebarGroupSolverInput()
                {
                    ModelObjects = converterCircleMOs?.Values.ToList(),
                    Polygons = circlePolygonList.Values.ToList(),
                    StartPoints = rangePoints.Select(g => g.FirstOrDefault()).ToList(),
                    EndPoints = rangePoints.Select(g => g.LastOrDefault()).ToList(),
                };
                if (!SetBaseRebarGroupSolverInputAttributes(DA, input, isRepair))
                {
                    solverInputs.EmptyInputs = true;
                }
                if (inds3 is not null && (inds1 is not null && inds1.Any() || inds2 is not null && inds2.Any()))
                {
                    FilterBaseRebarGroupAttributes(input, inds3);
                }
                // Added third, matching the cast at position 2 below.
                solverInputs.Add(input);
            }
            // Registers the item indices for each model object type, so each solver's results can
            // be mapped back to the input positions they came from.
            if (inds1 is not null && inds1.Any())
            {
                AddOutputStructureFilter(((RebarGroupSolverInput)solverInputs[0]).GetModelObjectType(), inds1);
            }
            if (inds2 is not null && inds2.Any())
            {
                AddOutputStructureFilter(((CurvedRebarGroupSolverInput)solverInputs[1]).GetModelObjectType(), inds2);
            }
            if (inds3 is not null && inds3.Any())
            {
                AddOutputStructureFilter(((CircleRebarGroupSolverInput)solverInputs[2]).GetModelObjectType(), inds3);
            }
            return solverInputs;
        }

        /// <summary>
        /// Places the component in the secondary section of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override Bitmap Icon => Resources.ReinforcementSet;
    }
}
