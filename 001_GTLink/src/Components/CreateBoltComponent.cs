/*
 * Builds Tekla bolt groups (arrays, circles and XY lists) from parts, geometry and attribute
 * inputs, or modifies bolt groups that are passed in. GetSolverInput reads every input and turns
 * the geometry tree into one flat list of polylines through GetPolyLinesForBeams,
 * GetBoundaryPoints and FilterLoosePoints. It then sorts each index into array, circle or list by
 * the group attribute shape, or by the runtime type of each incoming bolt when modifying. Each
 * input list is filtered by those indexes into three solver inputs, one per bolt type. Output
 * filters are registered so results land back in the tree shape of the driving input.
 */
using GTLink.Tools;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Filtering;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using BoltHoleAttributes = GTLink.Types.BoltHoleAttributes;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Components
{
    /// <summary>
    /// Grasshopper component whose input indexes are split by bolt type, with one solver input
    /// built for each type.
    /// </summary>
    public class CreateBoltComponent : CreateModelObjectComponent
    {
        /// <summary>
        /// Fallback bolt attributes given to every solver input; set once in the constructor from
        /// DefaultAttributes.Bolt.
        /// </summary>
        BoltAttributes _defaultBoltAttributes;

        /// <summary>
        /// Parameterless constructor; chains to the description overload with
        /// ParamInfos.CreateBoltComponent.
        /// </summary>
        public CreateBoltComponent()
            : this(ParamInfos.CreateBoltComponent)
        {
        }

        public CreateBoltComponent(GH_InstanceDescription info)
            : base(info)
        {
            _defaultBoltAttributes = DefaultAttributes.Bolt;
        }

        /// <summary>
        /// All seven inputs are optional, so missing data is handled in GetSolverInput instead of
        /// by Grasshopper. Parts and curves are trees; the attribute inputs are read later with
        /// GetDataList.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.MainPart, GH_ParamAccess.tree, new[] { typeof(Part) }));
            // ParamCount - 1 addresses the parameter just added, so each Optional flag applies to
            // the line above it.
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.SecondaryPartOrParts, GH_ParamAccess.tree, new[] { typeof(Part) }));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddGeometryParameter(ParamInfos.Curve.Name, ParamInfos.Curve.NickName, ParamInfos.Curve.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new BoltAttributesParam(ParamInfos.BoltAttributes));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new BoltGroupAttributesParam(ParamInfos.BoltGroupAttributes));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new BoltHoleAttributesParam(ParamInfos.BoltHoleAttributes));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new BoltPositionParam(ParamInfos.BoltPosition));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The bolt output is registered before the base outputs, so it comes first on the
            // component.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaBolt);
            base.RegisterOutputParams(pManager);
        }

        /// <summary>
        /// Gathers and routes all inputs. Modification mode starts when GetInputModelObjectGooList
        /// returns a list; otherwise new bolts are created from curves and main parts. Conflicting
        /// shape and bolt type sets BadInputs. Three solver inputs are always added, even when a
        /// type has no indexes.
        /// </summary>
        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs inputs = new SolverInputs(false, false);
            List<GH_Goo<ModelObject>> modelObjects = GetInputModelObjectGooList(DA);
            // Everything below branches on this flag: it relaxes the emptiness checks and changes
            // how indexes are chosen.
            bool modifyingBolts = modelObjects != null;

            List<GH_Goo<BoltAttributes>> boltsAttributes = new List<GH_Goo<BoltAttributes>>();
            List<GH_Goo<BoltGroupAttributes>> boltGroupsAttributes = new List<GH_Goo<BoltGroupAttributes>>();
            List<GH_Goo<BoltHoleAttributes>> boltsHolesAttributes = new List<GH_Goo<BoltHoleAttributes>>();
            List<GH_Goo<BoltPosition>> boltsPositionAttributes = new List<GH_Goo<BoltPosition>>();

            // Curves are required only when creating; an existing bolt can be modified without new
            // geometry, so EmptyInputs is set just for the creation case.
            if (!DA.GetDataTree(ParamInfos.Curve.Name, out GH_Structure<IGH_GeometricGoo> boundaries) || boundaries.DataCount == 0)
            {
                if (!modifyingBolts)
                {
                    inputs.EmptyInputs = true;
                }
            }
            // The same rule applies to main parts: missing ones only mark the inputs empty when
            // not modifying.
            if (!DA.GetDataTree(ParamInfos.MainPart.Name, out GH_Structure<GH_Goo<ModelObject>> mainPart) || mainPart.DataCount == 0)
            {
                if (!modifyingBolts)
                {
                    inputs.EmptyInputs = true;
                }
            }
            DA.GetDataTree(ParamInfos.SecondaryPartOrParts.Name, out GH_Structure<GH_Goo<ModelObject>> secondary);
            DA.GetDataList(ParamInfos.BoltAttributes.Name, boltsAttributes);
            DA.GetDataList(ParamInfos.BoltGroupAttributes.Name, boltGroupsAttributes);
            DA.GetDataList(ParamInfos.BoltHoleAttributes.Name, boltsHolesAttributes);
            DA.GetDataList(ParamInfos.BoltPosition.Name, boltsPositionAttributes);

            // Flattens every branch of the main part tree into one list and drops values that are
            // not Part.
            List<Part> mainPartList = mainPart.Select(father => father.Value).OfType<Part>().ToList();
            List<List<Part>> secondaryPartList = GetListOfSecondaryParts(secondary, mainPartList);
            List<BoltAttributes> attributes = GetDataFromInput(boltsAttributes);
            List<BoltGroupAttributes> groupAttributes = GetDataFromInput(boltGroupsAttributes);
            List<BoltHoleAttributes> holesAttributes = GetDataFromInput(boltsHolesAttributes);
            List<BoltPosition> positionAttributes = GetDataFromInput(boltsPositionAttributes);
            // Each branch yields a list of polylines. SelectMany flattens them, so every polyline
            // in every branch becomes one bolt index. Example: branches with 2 and 1 curves give 3
            // axes.
            IList<IList<Point>> boltAxis = GetPolyLinesForBeams(boundaries, false, MaxControlPointCount, ToleranceMm).SelectMany(p => p).ToList();

            // Only axes and group attributes set the index count. Example: 3 axes and 1 group
            // attribute give indexes 0, 1 and 2.
            int longestList = Math.Max(boltAxis.Count, groupAttributes.Count);
            List<int> arrayIndexes = new List<int>();
            List<int> circleIndexes = new List<int>();
            List<int> listIndexes = new List<int>();

            for (int i = 0; i < longestList; i++)
            {
                // The shape for index i comes from ElementAtOrLastOrDefault on the group
                // attributes. A null result becomes the enum's default value through
                // GetValueOrDefault and goes through the same switch.
                switch ((groupAttributes?.ElementAtOrLastOrDefault(i)?.Shape).GetValueOrDefault())
                {
                    case BoltGroupAttributes.BoltShapeEnum.ARRAY:
                        arrayIndexes.Add(i);
                        break;
                    case BoltGroupAttributes.BoltShapeEnum.CIRCLE:
                        circleIndexes.Add(i);
                        break;
                    case BoltGroupAttributes.BoltShapeEnum.LIST:
                        listIndexes.Add(i);
                        break;
                    // Any shape outside the three known cases is treated as an array, with a
                    // warning naming the index.
                    default:
                        arrayIndexes.Add(i);
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"BoltGroupAttributes with unrecognized shape found at index {i}. Defaulting to BoltArray.");
                        break;
                }
            }

            Dictionary<int, ModelObject> preSelectedBoltArrays = null;
            Dictionary<int, ModelObject> preSelectedBoltCircles = null;
            Dictionary<int, ModelObject> preSelectedBoltLists = null;

            // When modifying, the incoming bolts decide the routing. Shape indexes are only used
            // here to detect a request to change a bolt's type.
            if (modifyingBolts)
            {
                //We're working with modifying BoltGroups
                List<ModelObject> allModelObjects = modelObjects.Select(g => g.Value).ToList();
                // Keys are positions in the flat model object list. Objects that are not
                // BoltArray, BoltCircle or BoltXYList get no entry and reach no solver.
                preSelectedBoltArrays = allModelObjects.Select((mo, i) => new { MO = mo, Index = i }).Where(mo => mo.MO is BoltArray).ToDictionary(mo => mo.Index, mo => mo.MO);
                preSelectedBoltCircles = allModelObjects.Select((mo, i) => new { MO = mo, Index = i }).Where(mo => mo.MO is BoltCircle).ToDictionary(mo => mo.Index, mo => mo.MO);
                preSelectedBoltLists = allModelObjects.Select((mo, i) => new { MO = mo, Index = i }).Where(mo => mo.MO is BoltXYList).ToDictionary(mo => mo.Index, mo => mo.MO);
                // Example: if index 2 holds a BoltArray but group attribute 2 has shape CIRCLE, 2
                // is in circleIndexes and this error fires. Indexes past longestList are in no
                // shape list, so they are not checked.
                if (preSelectedBoltArrays.Any(b => circleIndexes.Contains(b.Key) || listIndexes.Contains(b.Key)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"You're trying to convert a BoltArray into a BoltCircle or BoltXYList which is not permitted. Check that your BoltGroupAttributes shapes correspond to the type of bolt you're trying to modify.");
                    inputs.BadInputs = true;
                }
                if (preSelectedBoltCircles.Any(b => arrayIndexes.Contains(b.Key) || listIndexes.Contains(b.Key)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"You're trying to convert a BoltCircle into a BoltArray or BoltXYList which is not permitted. Check that your BoltGroupAttributes shapes correspond to the type of bolt you're trying to modify.");
                    inputs.BadInputs = true;
                }
                if (preSelectedBoltLists.Any(b => arrayIndexes.Contains(b.Key) || circleIndexes.Contains(b.Key)))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"You're trying to convert a BoltXYList into a BoltArray or BoltCircle which is not permitted. Check that your BoltGroupAttributes shapes correspond to the type of bolt you're trying to modify.");
                    inputs.BadInputs = true;
                }

                // Output branches mirror the incoming bolts when modifying, and the curve tree
                // when creating.
                SetOutputStructure(modelObjects);
            }
            else
            {
                SetOutputStructure(boundaries);
            }

            // The null-conditionals fall back to the shape lists only when the dictionaries were
            // never built, that is when creating.
            List<int> arrayModificationIndexes = preSelectedBoltArrays?.Keys?.ToList() ?? arrayIndexes;
            List<int> circleModificationIndexes = preSelectedBoltCircles?.Keys?.ToList() ?? circleIndexes;
            List<int> listModificationIndexes = preSelectedBoltLists?.Keys?.ToList() ?? listIndexes;

            // Every per-index list is filtered with the same indexes, so the k-th entry of each
            // list belongs to the same bolt. ModelObjects stays null when creating.
            BoltArraySolverInput gooArrayInput = new BoltArraySolverInput
            {
                ModelObjects = preSelectedBoltArrays?.Values.ToList(),
                MainObjects = FilterByIndexes(mainPartList, arrayModificationIndexes),
                SecondaryObjects = FilterByIndexes(secondaryPartList, arrayModificationIndexes),
                BoltAxis = FilterByIndexes(boltAxis, arrayModificationIndexes),
                BoltAttributes = FilterByIndexes(attributes, arrayModificationIndexes),
                DefaultBoltAttributes = _defaultBoltAttributes,
                BoltHoleAttributes = FilterByIndexes(holesAttributes, arrayModificationIndexes),
                BoltPositionAttributes = FilterByIndexes(positionAttributes, arrayModificationIndexes),
                BoltGroupAttributes = FilterByIndexes(groupAttributes, arrayModificationIndexes),
            };
            inputs.Add(gooArrayInput);

            BoltCircleSolverInput gooCircleInput = new BoltCircleSolverInput
            {
                ModelObjects = preSelectedBoltCircles?.Values.ToList(),
                MainObjects = FilterByIndexes(mainPartList, circleModificationIndexes),
                SecondaryObjects = FilterByIndexes(secondaryPartList, circleModificationIndexes),
                BoltAxis = FilterByIndexes(boltAxis, circleModificationIndexes),
                BoltAttributes = FilterByIndexes(attributes, circleModificationIndexes),
                DefaultBoltAttributes = _defaultBoltAttributes,
                BoltHoleAttributes = FilterByIndexes(holesAttributes, circleModificationIndexes),
                BoltPositionAttributes = FilterByIndexes(positionAttributes, circleModificationIndexes),
                BoltGroupAttributes = FilterByIndexes(groupAttributes, circleModificationIndexes),
            };
            inputs.Add(gooCircleInput);

            BoltListSolverInput gooListInput = new BoltListSolverInput
            {
                ModelObjects = preSelectedBoltLists?.Values.ToList(),
                MainObjects = FilterByIndexes(mainPartList, listModificationIndexes),
                SecondaryObjects = FilterByIndexes(secondaryPartList, listModificationIndexes),
                BoltAxis = FilterByIndexes(boltAxis, listModificationIndexes),
                BoltAttributes = FilterByIndexes(attributes, listModificationIndexes),
                DefaultBoltAttributes = _defaultBoltAttributes,
                BoltHoleAttributes = FilterByIndexes(holesAttributes, listModificationIndexes),
                BoltPositionAttributes = FilterByIndexes(positionAttributes, listModificationIndexes),
                BoltGroupAttributes = FilterByIndexes(groupAttributes, listModificationIndexes),
            };
            inputs.Add(gooListInput);

            // Filters are registered only for bolt types that received indexes. Each uses the
            // model object type that its solver input reports.
            if (arrayModificationIndexes.Any())
            {
                AddOutputStructureFilter(gooArrayInput.GetModelObjectType(), arrayModificationIndexes);
            }
            if (circleModificationIndexes.Any())
            {
                AddOutputStructureFilter(gooCircleInput.GetModelObjectType(), circleModificationIndexes);
            }
            if (listModificationIndexes.Any())
            {
                AddOutputStructureFilter(gooListInput.GetModelObjectType(), listModificationIndexes);
            }

            return inputs;
        }

        /// <summary>
        /// Picks source[i] for each index, reusing the last element when an index is out of range.
        /// Example: source [a, b] with indexes [0, 3] gives [a, b]. An empty source or empty index
        /// list gives an empty list, and the solver then sees no entries of that kind.
        /// </summary>
        private static List<T> FilterByIndexes<T>(IList<T> source, List<int> indexes)
        {

            if (source == null || source.Count == 0 || indexes.Count == 0)
                return new List<T>();
            return indexes.Select(i => i < source.Count ? source[i] : source[source.Count - 1]).ToList();
        }

        /// <summary>
        /// Method to extract BoltAttributes from Grasshopper input list.
        /// </summary>
        /// <param name="input">Grasshopper input list.</param>
        /// <returns>List of <see cref="BoltAttributes"/></returns>
        List<BoltAttributes> GetDataFromInput(List<GH_Goo<BoltAttributes>> input)
        {
            List<BoltAttributes> boltAttributes = new List<BoltAttributes>();
            // Copies the goo values in input order; an empty input gives an empty list.
            input.ForEach(attr => boltAttributes.Add(attr.Value));

            return boltAttributes;
        }

        /// <summary>
        /// Method to extract BoltGroupAttributes from Grasshopper input list.
        /// </summary>
        /// <param name="input">Grasshopper input list.</param>
        /// <returns>List of <see cref="BoltGroupAttributes"/></returns>
        List<BoltGroupAttributes> GetDataFromInput(List<GH_Goo<BoltGroupAttributes>> input)
        {
            List<BoltGroupAttributes> boltAttributes = new List<BoltGroupAttributes>();
            input.ForEach(attr => boltAttributes.Add(attr.Value));
            return boltAttributes;
        }
        /// <summary>
        /// Method to extract BoltPosition from Grasshopper input list.
        /// </summary>
        /// <param name="input">Grasshopper input list.</param>
        /// <returns>List of <see cref="BoltPosition"/></returns>
        List<BoltPosition> GetDataFromInput(List<GH_Goo<BoltPosition>> input)
        {
            List<BoltPosition> boltAttributes = new List<BoltPosition>();
            // Each position is Clone()d, and 270 is added to the RotationOffset of the clone, not
            // to the goo's Value object directly. There is no wrap-around: an offset of 0 becomes
            // 270, and 180 becomes 450.
            input.ForEach(attr => boltAttributes.Add(attr.Value.Clone()));
            boltAttributes.ForEach((attr) => attr.Position.RotationOffset += 270);
            return boltAttributes;
        }

        /// <summary>
        /// Method to extract BoltHolesAttributes from Grasshopper input list.
        /// </summary>
        /// <param name="input">Grasshopper input list.</param>
        /// <returns>List of <see cref="BoltHoleAttributes"/></returns>
        List<BoltHoleAttributes> GetDataFromInput(List<GH_Goo<BoltHoleAttributes>> input)
        {
            List<BoltHoleAttributes> boltAttributes = new List<BoltHoleAttributes>();
            input.ForEach(attr => boltAttributes.Add(attr.Value));
            return boltAttributes;
        }

        /// <summary>
        /// Split parts from GH tree in a list to match main part branch
        /// </summary>
        /// <param name="secondadryParts"></param>
        /// <param name="mainPartList"></param>
        /// <returns></returns>
        private List<List<Part>> GetListOfSecondaryParts(GH_Structure<GH_Goo<ModelObject>> secondadryParts, List<Part> mainPartList)
        {
            //A single branch of secondaries is split into one list per part when there are several main parts
            var tekParts = secondadryParts.Branches.Count == 1 && mainPartList.Count > 1 ?
                             secondadryParts.Branches[0]
                                                    .Select(o =>new List<Part>{ o.Value as Part}).ToList()
                            : secondadryParts.Branches.Select(b => b.Select(o => o.Value)
                                                             .OfType<Part>().ToList()).ToList();
            // With no branches at all, one empty list is added, so FilterByIndexes reuses it for
            // every index.
            if (tekParts.Count == 0)
            {
                tekParts.Add(new List<Part>());
            }
            return tekParts;
        }

        /// <summary>
        /// Gets Polylines for beams by combining points from closed curves and stand alone points. Polylines made from points are
        /// checked and corrected if line is open. Opening line will result in errors when using those polylines to create Bolts.
        /// </summary>
        /// <param name="boundaries">GH tree of geometry</param>
        /// <param name="openLoops">Skip check that should ensure that the polycurve is closed.</param>
        /// <param name="maxVertexCount">Maximum number of control points used to approximate a curved geometry stored in GH_Structure.</param>
        /// <param name="toleranceMm">Maximal length difference in millimeters used when approximating curved geometry.</param>
        /// <returns></returns>
        public static IList<IList<IList<Point>>> GetPolyLinesForBeams(GH_Structure<IGH_GeometricGoo> boundaries, bool openLoops = false, int maxVertexCount = 99, decimal toleranceMm = 0.6M)
        {
            // Keeps the tree layout: one inner list of polylines per branch, in branch order.
            return boundaries.Branches.Select(b =>
            {
                return GetPolyLinesForBeams(b, openLoops, maxVertexCount, toleranceMm);
            })
                .ToList();
        }
        /// <summary>
        /// Gets Polylines for many beams by combining points from closed curves and stand alone points. Polylines made from points are
        /// checked and corrected if line is open. Opening line will result in errors when using those polylines to create Bolts.
        /// </summary>
        /// <param name="boundaries">Geometry for a single beam</param>
        /// <param name="openLoops">Skip check that should ensure that the polycurve is closed.</param>
        /// <param name="maxVertexCount">Maximum number of control points used to approximate a curved geometry.</param>
        /// <param name="toleranceMm">Maximal length difference in millimeters used when approximating curved geometry.</param>
        /// <returns></returns>
        public static IList<IList<Point>> GetPolyLinesForBeams(IEnumerable<IGH_GeometricGoo> boundaries, bool openLoops = false, int maxVertexCount = 99, decimal toleranceMm = 0.6M)
        {
            // Passing 1 instead of the GetBoundaryPoints default of 3 lets a single loose point
            // still form a bolt axis.
            int minLoosePointCount = 1;
            IList<IList<Point>> polyline = GetBoundaryPoints(boundaries, openLoops, maxVertexCount, toleranceMm, minLoosePointCount);

            // Closed polylines are edited in place so they start and end at the middle of their
            // first segment rather than at a corner.
            foreach (var pl in polyline)
            {
                // Skips lists of two points or fewer, open lists whose first and last points
                // differ under ==, and contour point lists.
                if (pl.Count <= 2 ||
                    !(pl[0] == pl[pl.Count - 1])
                    || pl is IList<ContourPoint>)
                {
                    continue;
                }
                Tekla.Structures.Geometry3d.Vector vecA = new Tekla.Structures.Geometry3d.Vector(pl[1] - pl[0]);
                Tekla.Structures.Geometry3d.Vector vecB = new Tekla.Structures.Geometry3d.Vector(pl[pl.Count - 1] - pl[pl.Count - 2]);
                vecA.Normalize();
                vecB.Normalize();
                // If the first and last segments are parallel or anti-parallel (|dot| >= 0.999998,
                // within about 0.11 degrees), the shared start point is not a corner, so the
                // polyline is left as it is.
                if (System.Math.Abs(vecA.Dot(vecB)) >= 0.999998)
                {
                    continue;
                }
                // Example: square (0,0),(10,0),(10,10),(0,10),(0,0). The last point plus half of
                // the first segment is (5,0). The list becomes
                // (5,0),(10,0),(10,10),(0,10),(0,0),(5,0), so the closing point stays on the
                // original corner.
                var addition = pl[pl.Count - 1] + (Point)(0.5 * new Tekla.Structures.Geometry3d.Vector(pl[1] - pl[0]));
                pl[0] = addition;
                pl.Add(addition);
            }

            return polyline;
        }

        /// <summary>
        /// Each line, arc and curve becomes its own vertex list through GeometryHelper. Any other
        /// geometry type is ignored. All loose points are gathered into one more list, appended
        /// after the curve lists whatever the input order.
        /// </summary>
        public static IList<IList<Point>> GetBoundaryPoints(IEnumerable<IGH_GeometricGoo> boundaries, bool openLoops, int maxVertexCount, decimal toleranceMm, int minLoosePointCount = 3, bool circlesAsFullPolygons = false)
        {
            List<IList<Point>> result = new List<IList<Point>>();
            IList<Point> loosePoints = new List<Point>();
            foreach (var boundary in boundaries)
            {
                switch (boundary)
                {
                    case GH_Point geoPoint:
                        // Points are only collected here; they form one polyline in input order
                        // once the loop ends.
                        loosePoints.Add(GeometryHelper.GetTeklaPoint(geoPoint.Value));
                        break;
                    case GH_Line line:
                        result.Add(GeometryHelper.GetLineVertices(line.Value));
                        break;
                    case GH_Arc geoArc:
                        result.Add(GeometryHelper.GetArcVertices(geoArc.Value, maxVertexCount, toleranceMm, circlesAsFullPolygons));
                        break;
                    case GH_Curve geoCurve:
                        result.Add(GeometryHelper.GetCurveVertices(geoCurve.Value, openLoops, maxVertexCount, toleranceMm, circlesAsFullPolygons));
                        break;
                }
            }

            // If the filtered loose points are empty (for example, fewer than minLoosePointCount),
            // no list is added for them.
            IList<Point> loosePointList = FilterLoosePoints(loosePoints, openLoops, maxVertexCount, minLoosePointCount);
            if (loosePointList.Any())
                result.Add(loosePointList);
            return result;
        }

        /// <summary>
        /// All processing for loose points. Checking count, removing consecutive duplicates, removing closing point if needed.
        /// </summary>
        /// <param name="allPoints">Loose point collection</param>
        /// <param name="openLoops"></param>
        /// <param name="maxVertexCount"></param>
        /// <param name="minimumDistinctPoints"></param>
        /// <returns></returns>
        static IList<Point> FilterLoosePoints(IList<Point> allPoints, bool openLoops, int maxVertexCount, int minimumDistinctPoints = 1)
        {
            // ConsecutiveDistict runs first, so the count checks below use the reduced list.
            List<Point> loosePoints = allPoints.ConsecutiveDistict().ToList();

            // Too few points yields an empty list, and the caller then adds nothing.
            if (loosePoints.Count < minimumDistinctPoints)
            {
                return new List<Point>();
            }
            //Closing point is not needed for bolts. Checking for opened curve is skipped in this case.
            if (openLoops && loosePoints.Count > 1 && loosePoints[0].Equals(loosePoints[loosePoints.Count - 1]))
            {
                loosePoints.RemoveAt(loosePoints.Count - 1);
            }
            // Extra points are cut from the end. Example: 120 points with a maximum of 99 keep the
            // first 99.
            if (loosePoints.Count <= maxVertexCount)
            {
                return loosePoints;
            }
            else
            {
                return loosePoints.Take(maxVertexCount).ToList();
            }
        }

        /// <summary>
        /// Places the component in the secondary section of its ribbon tab.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => Properties.Resources.Bolt;
    }
}
