/*
 * Gathers the inputs for creating Tekla bolts from a hidden Grasshopper component and packs them
 * into one solver input, whose type is chosen by the bolt group shape: array, circle or list. Main
 * parts and secondary parts are read as model objects. Curves and points are turned into lists of
 * Tekla points by GetPolyLinesForBeams, which calls GetBoundaryPoints, which in turn uses
 * FilterLoosePoints for bare points. Attribute lists that arrive empty are replaced with one
 * default entry, so each solver input carries at least one attribute of every kind. A missing main
 * part or curve input only sets the EmptyInputs flag; the solver input is still built.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GTLink.Components;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using BoltHoleAttributes = GTLink.Types.BoltHoleAttributes;
using GH_IO.Serialization;
using Point = Tekla.Structures.Geometry3d.Point;
using Arc = Rhino.Geometry.Arc;
using Line = Rhino.Geometry.Line;
using BoltArraySolverInput = GTLink.Tools.BoltArraySolverInput;
using GTLink.Properties;

namespace GTLink.Components
{
    public class CreateBoltComponentOBSOLETE : CreateModelObjectComponent
    {
        /// <summary>
        /// Set once in the constructor and passed to every solver input as DefaultBoltAttributes.
        /// </summary>
        private BoltAttributes _defaultAttributes;
        public CreateBoltComponentOBSOLETE()
          : base(GTLink.Tools.ParamInfos.CreateBoltComponent)
        {
            _defaultAttributes = GTLink.Tools.DefaultAttributes.Bolt;
        }

        /// <summary>
        /// Hidden exposure keeps the component off the Grasshopper toolbar while existing
        /// definitions that use it still load.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override Bitmap Icon => Resources.Bolt;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Every input is marked optional right after it is added, so GetSolverInput must
            // detect missing data itself; inputs are later fetched by these ParamInfos names, so
            // the names must match.
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.MainPart, GH_ParamAccess.list, GTLink.Tools.ParameterHelper.PartType));
            pManager.Params[pManager.ParamCount - 1].Optional = true;
            // Tree access matters here: the branch layout decides how GetListOfSecondaryParts
            // groups the secondary parts.
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.SecondaryPartOrParts, GH_ParamAccess.tree, GTLink.Tools.ParameterHelper.PartOrPartsType));
            pManager.Params[pManager.ParamCount - 1].Optional = true;

            // Read as a tree, but its branches are flattened into one list of loops in
            // GetSolverInput.
            pManager.AddGeometryParameter(ParamInfos.Curve.Name, ParamInfos.Curve.NickName, ParamInfos.Curve.Description, GH_ParamAccess.tree);
            pManager.Params[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new BoltAttributesParam(ParamInfos.BoltAttributes, GH_ParamAccess.list));
            pManager.Params[pManager.ParamCount - 1].Optional = true;

            // Single item; when nothing is connected, GetSolverInput builds its own array default
            // instead of using this empty instance.
            pManager.AddParameter(new BoltGroupAttributesParam(ParamInfos.BoltGroupAttributes, GH_ParamAccess.item));
            pManager.Params[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new BoltHoleAttributesParam(ParamInfos.BoltHoleAttributes, GH_ParamAccess.list));
            pManager.Params[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new BoltPositionParam(ParamInfos.BoltPosition, GH_ParamAccess.list));
            pManager.Params[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The bolt output is registered before the base outputs, so it is the first output.
            this.RegisterModelObjectOutputParam(pManager, GTLink.Tools.ParamInfos.TeklaBolt);
            base.RegisterOutputParams(pManager);
        }

        //!!!IMPORTANT!!! DO NOT USE the SolveInstance method, use GetSolverInput method instead
        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            // Both flags start false, and this method only ever sets EmptyInputs.
            var solverInputs = new SolverInputs(emptyInputs: false, badInputs: false);

            List<GH_Goo<BoltAttributes>> boltAttributesInput = new List<GH_Goo<BoltAttributes>>();
            // Placeholder only: it is either replaced by GetData or overwritten by the array
            // fallback below.
            var boltGroupAttributesInput = new BoltGroupAttributesGoo(new BoltGroupAttributes());
            List<GH_Goo<BoltHoleAttributes>> holeAttributes = new List<GH_Goo<BoltHoleAttributes>>();
            List<GH_Goo<BoltPosition>> boltPositions = new List<GH_Goo<BoltPosition>>();

            var mainPart = new GH_Structure<GH_Goo<ModelObject>>();
            var secondaryPartOrParts = new GH_Structure<GH_Goo<ModelObject>>();
            var polylines = new GH_Structure<IGH_GeometricGoo>();
   
            // An unconnected or empty curve input marks the inputs empty, but the method goes on
            // and still builds a solver input.
            if (!DA.GetDataTree(ParamInfos.Curve.Name, out polylines) ||
                polylines.DataCount == 0)
            {
                solverInputs.EmptyInputs = true;
            }

            if (!DA.GetDataTree(ParamInfos.MainPart.Name, out mainPart) ||
                mainPart.DataCount == 0)
            {
                solverInputs.EmptyInputs = true;
            }

            // These reads are not checked; an empty result is covered by the defaults added in
            // GetListOfSecondaryParts and GetDataFromInput.
            DA.GetDataTree(ParamInfos.SecondaryPartOrParts.Name, out secondaryPartOrParts);
            DA.GetDataList(ParamInfos.BoltAttributes.Name, boltAttributesInput);
            if (!DA.GetData(ParamInfos.BoltGroupAttributes.Name, ref boltGroupAttributesInput))
            {
                // Fallback group: an array with one spacing of 100 in X and one of 100 in Y.
                boltGroupAttributesInput = new BoltGroupAttributesGoo(new BoltGroupAttributes()
                {
                    Shape = BoltGroupAttributes.BoltShapeEnum.ARRAY, DistanceX = new List<double> { 100 }, DistanceY = new List<double> { 100 }
                });
            }
            DA.GetDataList(ParamInfos.BoltHoleAttributes.Name, holeAttributes);
            DA.GetDataList(ParamInfos.BoltPosition.Name, boltPositions);

            // Flattens the main part tree across branches and drops any model object that is not a
            // Part.
            var mainPartList = mainPart.Select(father => father.Value).OfType<Part>().ToList();
            var secondaryParts = GetListOfSecondaryParts(secondaryPartOrParts, mainPartList);
            var boltAttributes = GetDataFromInput(boltAttributesInput);
            var boltGroupAttributes = boltGroupAttributesInput.Value;
            var boltHoleAttributes = GetDataFromInput(holeAttributes);
            var boltPositionAttributes = GetDataFromInput(boltPositions);
            // Each curve branch becomes a list of point loops, and SelectMany joins them, so
            // BoltAxis holds one entry per loop regardless of which branch it came from.
            var boltAxis = GetPolyLinesForBeams(polylines, false, MaxControlPointCount, ToleranceMm).SelectMany(p=>p).ToList();

            // The group shape picks the solver input type; a shape outside these three adds
            // nothing, and the returned SolverInputs holds no entry.
            if (boltGroupAttributes.Shape == GTLink.Types.BoltGroupAttributes.BoltShapeEnum.ARRAY)
            {
                // The three branches fill identical fields and differ only in the solver input
                // class; the single group attribute is wrapped in a one-element list.
                var solverInput = new BoltArraySolverInput()
                {
                    MainObjects = mainPartList,
                    SecondaryObjects = secondaryParts,
                    BoltAxis = boltAxis,
                    BoltAttributes = boltAttributes,
                    DefaultBoltAttributes = this._defaultAttributes,
                    BoltHoleAttributes = boltHoleAttributes,
                    BoltPositionAttributes = boltPositionAttributes,
                    BoltGroupAttributes = new List<BoltGroupAttributes> {                                           boltGroupAttributes }
                };
                solverInputs.Add(solverInput);
            }
            else if (boltGroupAttributes.Shape == GTLink.Types.BoltGroupAttributes.BoltShapeEnum.CIRCLE)
            {
                var solverInput = new BoltCircleSolverInput()
                {
                    MainObjects = mainPartList,
                    SecondaryObjects = secondaryParts,
                    BoltAxis = boltAxis,
                    BoltAttributes = boltAttributes,
                    DefaultBoltAttributes = this._defaultAttributes,
                    BoltHoleAttributes = boltHoleAttributes,
                    BoltPositionAttributes = boltPositionAttributes,
                    BoltGroupAttributes = new List<BoltGroupAttributes> { boltGroupAttributes }
                };
                solverInputs.Add(solverInput);
            }
            else if (boltGroupAttributes.Shape == GTLink.Types.BoltGroupAttributes.BoltShapeEnum.LIST)
            {
                var solverInput = new BoltListSolverInput()
                {
                    MainObjects = mainPartList,
                    SecondaryObjects = secondaryParts,
                    BoltAxis = boltAxis,
                    BoltAttributes = boltAttributes,
                    DefaultBoltAttributes = this._defaultAttributes,
                    BoltHoleAttributes = boltHoleAttributes,
                    BoltPositionAttributes = boltPositionAttributes,
                    BoltGroupAttributes = new List<BoltGroupAttributes> { boltGroupAttributes }
                };
                solverInputs.Add(solverInput);
            }

            return solverInputs;
        }

        /// <summary>
        /// Copies each Value; an empty input becomes one default BoltAttributes, so the solver
        /// always has an attribute to use.
        /// </summary>
        private List<BoltAttributes> GetDataFromInput(List<GH_Goo<BoltAttributes>> input)
        {
            var boltAttributes = new List<BoltAttributes>();
            input.ForEach(attr => { boltAttributes.Add(attr.Value); });
            if (boltAttributes.Count == 0) boltAttributes.Add(new BoltAttributes());
            return boltAttributes;
        }
        
        /// <summary>
        /// Same pattern, but the empty-input default comes from the BoltGroupAttributes(true)
        /// constructor.
        /// </summary>
        private List<BoltGroupAttributes> GetDataFromInput(List<GH_Goo<BoltGroupAttributes>> input)
        {
            var boltAttributes = new List<BoltGroupAttributes>();
            input.ForEach(attr => { boltAttributes.Add(attr.Value); });
            if (boltAttributes.Count == 0) boltAttributes.Add(new BoltGroupAttributes(true));
            return boltAttributes;
        }

        /// <summary>
        /// Adds 270 to RotationOffset of each cloned position; for example, an offset of 30 becomes
        /// 300. The default added for empty input is not shifted, because it is appended after the
        /// shift loop runs.
        /// </summary>
        private List<BoltPosition> GetDataFromInput(List<GH_Goo<BoltPosition>> input)
        {
            var boltAttributes = new List<BoltPosition>();
            input.ForEach(attr => { boltAttributes.Add(attr.Value.Clone()); });
            boltAttributes.ForEach(attr => attr.Position.RotationOffset += 270);
            if (boltAttributes.Count == 0) boltAttributes.Add(new BoltPosition());
            return boltAttributes;
        }
        
        /// <summary>
        /// Same pattern for hole attributes, with a parameterless default when nothing is supplied.
        /// </summary>
        private List<BoltHoleAttributes> GetDataFromInput(List<GH_Goo<BoltHoleAttributes>> input)
        {
            var boltAttributes = new List<BoltHoleAttributes>();
            input.ForEach(attr => { boltAttributes.Add(attr.Value); });
            if (boltAttributes.Count == 0) boltAttributes.Add(new BoltHoleAttributes());
            return boltAttributes;
        }

        /// <summary>
        /// Returns one list of secondary parts per group, and always at least one list, which may
        /// be empty.
        /// </summary>
        private List<List<Part>> GetListOfSecondaryParts(GH_Structure<GH_Goo<ModelObject>> secondadryParts, List<Part> mainPartList)
        {
            List<List<Part>> result;

            // When there is a single branch but several main parts, each item becomes its own
            // one-part list. For example, branch {A, B} with two main parts gives [[A], [B]],
            // while with one main part it gives [[A, B]].
            if (secondadryParts.Branches.Count == 1 && mainPartList.Count > 1)
            {
                // Uses an "as" cast, so an item that is not a Part yields a list holding null
                // rather than being skipped.
                result = secondadryParts.Branches[0].Select(o => new List<Part>() { o.Value as Part }).ToList();
            } 
            else
            {
                // Otherwise there is one list per branch, keeping only items that are Parts.
                result = secondadryParts.Branches.Select(b => b.Select(o => o.Value).OfType<Part>().ToList()).ToList();
            }

            // An empty tree produces [[]], so callers never receive zero groups.
            if (result.Count == 0)
                result.Add(new List<Part>());

            return result;
        }

        /// <summary>
        /// Applies the per-branch overload to each branch and keeps the branch grouping in the
        /// outer list.
        /// </summary>
        public static IList<IList<IList<Point>>> GetPolyLinesForBeams(GH_Structure<IGH_GeometricGoo> boundaries,
                                                               bool openLoops = false, // if true keeps gaps between points open
                                                               int maxVertexCount = 99, // maximum amount of vertex per loop
                                                               decimal toleranceMm = 0.6M // amount of millimeters to determine if point are close enough
                                                               )
        {
            return boundaries.Branches.Select(b => GetPolyLinesForBeams(b,openLoops, maxVertexCount, toleranceMm)).ToList();    
        }
        public static IList<IList<Point>> GetPolyLinesForBeams(IEnumerable<IGH_GeometricGoo> boundaries,
                                                               bool openLoops = false, // if true keeps gaps between points open
                                                               int maxVertexCount = 99, // maximum amount of vertex per loop
                                                               decimal toleranceMm = 0.6M // amount of millimeters to determine if point are close enough
                                                               )
        {

            // A single distinct loose point is enough here, unlike the default of three in
            // GetBoundaryPoints, so one bare point still yields a one-point path.
            int minimumDistinctPoints = 1;
            // Circles are not expanded into full polygons on this path.
            var resultContourPoints = GetBoundaryPoints(boundaries, openLoops, maxVertexCount, toleranceMm, minimumDistinctPoints, false);
            foreach (var contourPoints in resultContourPoints)
            {
                // Only paths with more than two points can be closed loops that need the seam
                // adjustment.
                if (contourPoints.Count > 2)
                {
                    // For some reason, closed loops have a very small segment (about 0.0000000001)
                    // that causes TS to fail in solving - so, we push it closer to the curve
                    if (contourPoints[0] == contourPoints[contourPoints.Count-1] &&
                        ! (contourPoints is IList<ContourPoint>))
                    {
                        // Direction of the first segment, compared below with the direction of the
                        // closing segment.
                        var v1 = new Vector(contourPoints[1] - contourPoints[0]);
                        var v2 = new Vector(contourPoints[contourPoints.Count - 1] - contourPoints[contourPoints.Count - 2]);
                        v1.Normalize();
                        v2.Normalize();
                        // When the two segments are almost collinear, the seam already lies on a
                        // straight run and the loop is left unchanged.
                        if (Math.Abs(v1.Dot(v2)) < 0.999998)
                        {
                            // Because the last point equals the first, this is the midpoint of the
                            // first segment. For a square (0,0),(100,0),(100,100),(0,100),(0,0),
                            // it is (50,0), and the loop becomes
                            // (50,0),(100,0),(100,100),(0,100),(0,0),(50,0).
                            var newPoint = contourPoints[contourPoints.Count - 1] + 0.5 * new Vector(contourPoints[1] - contourPoints[0]);

                            // The start point is replaced and the same point is appended, so the
                            // loop stays closed but now starts and ends mid-segment instead of at
                            // a corner. The list is changed in place.
                            contourPoints[0] = newPoint;
                            contourPoints.Add(newPoint);
                        }                       
                    }
                }
            }
            return resultContourPoints;
        }

        /// <summary>
        /// Each line, arc or curve gives its own path in input order; bare points are pooled into
        /// one extra path at the end; goo of any other type is ignored.
        /// </summary>
        public static IList<IList<Point>> GetBoundaryPoints(IEnumerable<IGH_GeometricGoo> boundaries,
                                                            bool openLoops,                  // if true keeps gaps between points open
                                                            int maxVertexCount,              // maximum amount of vertex per loop
                                                            decimal toleranceMm,             // amount of millimeters to determine if point are close enough
                                                            int minLoosePointCount = 3,      // minimum amount of loose points to create a path
                                                            bool circlesAsFullPolygons = false
                                                            )
        {
            var result = new List<IList<Point>>();

            var loosePoints = new List<Point>();
            foreach (var refCurve in boundaries)
            {
                switch (refCurve)
                {
                    case GH_Point _:
                        var point = (refCurve as GH_Point).Value;
                        // Points are only collected here; whether they form a path is decided by
                        // FilterLoosePoints after the loop.
                        loosePoints.Add(GeometryHelper.GetTeklaPoint(point));
                        break;

                    case GH_Line _:
                        var line = (refCurve as GH_Line).Value;
                        result.Add(GeometryHelper.GetLineVertices(line));
                        break;

                    case GH_Arc _:
                        var arc = (refCurve as GH_Arc).Value;
                        // The arc is turned into vertices using the vertex limit, tolerance and
                        // circle setting passed in.
                        result.Add(GeometryHelper.GetArcVertices(arc, maxVertexCount, toleranceMm, circlesAsFullPolygons));
                        break;

                    case GH_Curve _:
                        var curve = (refCurve as GH_Curve).Value;
                        result.Add(GeometryHelper.GetCurveVertices(curve, openLoops, maxVertexCount, toleranceMm, circlesAsFullPolygons, false));
                        break;
                                           
                }
            }

            // The loose-point path is appended after every curve path, so it is always last in the
            // result.
            var loosePointContour = FilterLoosePoints(loosePoints, openLoops, maxVertexCount, minLoosePointCount);
            if (loosePointContour.Any())
            {
                result.Add(loosePointContour);
            }

            return result;
        }

        private static IList<Point> FilterLoosePoints(IList<Point> allPoints,
                                               bool openLoops,                  // if true keeps gaps between points open
                                               int maxVertexCount,               // maximum amount of vertex per loop
                                               int minimumDistinctPoints = 1     // minimum amount of distinct points to keep the path
                                               )
        {


            // Remove Duplicate points
            var sortedPoints = allPoints.ConsecutiveDistict().ToList();
            // Too few distinct points gives an empty list, which GetBoundaryPoints then skips;
            // with no points at all and a minimum of 1, nothing is added.
            if (sortedPoints.Count < minimumDistinctPoints)
            {
                return new List<Point>();
            }

            // Remove the last point if curve is open
            if (openLoops && sortedPoints.Count > 1 && (sortedPoints[0]).Equals(sortedPoints[sortedPoints.Count - 1]))
            {
                // For example, A,B,C,A becomes A,B,C when loops are kept open.
                sortedPoints.RemoveAt(sortedPoints.Count - 1);
            }

            // Ensure the count spanned is under the maximum allowed for contour plates
            if (sortedPoints.Count <= maxVertexCount)
                return sortedPoints;
            else
                return sortedPoints.Take(maxVertexCount).ToList();
        }
    }
}
