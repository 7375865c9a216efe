/*
 * Provides the shared inputs and solver-input setup for components that modify rebar sets. These
 * components take father rebar sets and optional modifier curves. Connected geometry is converted
 * to Tekla contours, one group per tree branch. When no geometry is connected, default contours
 * are derived from each father set's first, middle and last bars at the start, end or both.
 * `SetRebarSetBaseModifierSolverInputAttributes` flattens these groups into parallel lists of
 * (contour, index in group) and matching father set, which a derived component's `GetSolverInput`
 * then extends with its own attributes.
 */
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public abstract class CreateRebarSetModifierBaseComponent : CreateModelObjectComponent
    {
        public CreateRebarSetModifierBaseComponent(GH_InstanceDescription info)
          : base(info)
        {

        }

        /// <summary>
        /// The father input accepts only `RebarSet` objects. The curve input reads as a tree with
        /// `Graft` mapping, so each incoming item gets its own branch before conversion. These two
        /// inputs are registered before the base class inputs, which fixes their positions for
        /// derived classes.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.RebarSetFather
                , GH_ParamAccess.list
                , new[]
                {
                    typeof(RebarSet)
                }
                ));
            pManager.Last().Optional = true;

            pManager.AddGeometryParameter(ParamInfos.RebarSetModifierCurve.Name
                , ParamInfos.RebarSetModifierCurve.NickName
                , ParamInfos.RebarSetModifierCurve.Description
                , GH_ParamAccess.tree
                );
            pManager.Last().Optional = true;
            pManager.Last().DataMapping = GH_DataMapping.Graft;
            base.RegisterInputParams(pManager);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterOutputParams(pManager);
        }
        /// <summary>
        /// Yields null for a missing or empty input, which
        /// `SetRebarSetBaseModifierSolverInputAttributes` treats as "no fathers".
        /// </summary>
        private List<ModelObject> GetFatherObjects(IGH_DataAccess DA)
        {
            List<GH_Goo<ModelObject>> fatherObjects = new List<GH_Goo<ModelObject>>();

            if (!DA.GetDataList<GH_Goo<ModelObject>>(ParamInfos.RebarSetFather.Name, fatherObjects) || !fatherObjects.Any() )
            {
                return null;
            }

            return fatherObjects.Select((GH_Goo<ModelObject> b) => b.Value).ToList();
        }
        /// <summary>
        /// Returns one contour group per father set when no curve data is connected (or the tree
        /// holds zero items), otherwise the groups produced from the curve tree. A null father list
        /// with no curves gives an empty result.
        /// </summary>
        private IList<IList<Contour>> GetRebarSetModifierCurves(IGH_DataAccess DA, List<ModelObject> rebarSets, ModifierCurveDefaultLocationEnum defaultCurveLocation)
        {
            IList<IList<Contour>> curves = new List<IList<Contour>>();
            GH_Structure<IGH_GeometricGoo> contourStructure;
            if (!DA.GetDataTree(ParamInfos.RebarSetModifierCurve.Name, out contourStructure) || contourStructure.DataCount == 0)
            {
                var fatherRebarSets = rebarSets;

                // The `foreach` casts each model object to `RebarSet`, relying on the father
                // input's type restriction; a null list is replaced by an empty sequence.
                foreach (RebarSet fatherRebarSet in fatherRebarSets ?? Enumerable.Empty<ModelObject>())
                {
                    List<Contour> rebarSetContours = GetRebarSetCurves(fatherRebarSet, defaultCurveLocation);
                    curves.Add(rebarSetContours);
                }
            }
            else
            {
                bool convertLinesToArcs = true;
                // User curves go through `GetContours` with line-to-arc conversion on, limited by
                // `MaxControlPointCount` and `ToleranceMm`.
                curves = GeometryRhino2Tekla.GetContours(contourStructure, convertLinesToArcs, MaxControlPointCount, ToleranceMm, false);
            }
            return curves;
        }
        /// <summary>
        /// Fills `Curves` and `FatherRebarSet` on the solver input as two lists of equal length,
        /// where entry i of one belongs to entry i of the other. Returns false, leaving the solver
        /// input untouched, only when empty fathers are disallowed and none were given.
        /// </summary>
        protected bool SetRebarSetBaseModifierSolverInputAttributes(IGH_DataAccess DA, IRebarSetBaseModifierSolverInput solverInput, 
            ModifierCurveDefaultLocationEnum defaultCurveLocation = ModifierCurveDefaultLocationEnum.None, 
            bool allowEmptyFatherInput = true)
        {
            List<ModelObject> fatherObjects = GetFatherObjects(DA);
            if (!allowEmptyFatherInput )
            {
                if (fatherObjects == null || !fatherObjects.Any() )
                {
                    return false;
                }
            }
            
            IList<IList<Contour>> rebarSetModifierCurves = GetRebarSetModifierCurves(DA, fatherObjects, defaultCurveLocation);
            
            // flatten the list of (list of contour)

            List<Tuple<Contour , int>> curvesFlatten = rebarSetModifierCurves
                .Select((group) => group.Select( (c, sideIndex) => new Tuple<Contour , int> (c, sideIndex)))
                .SelectMany(s => s)
                .ToList()
                ;
             

            // Each group index selects a father via `ElementAtOrLast`, repeated once per contour
            // in that group, so this list lines up with `curvesFlatten` above. Example with two
            // fathers and `StartAndEnd`: groups [[s0,e0],[s1,e1]] give curves
            // (s0,0),(e0,1),(s1,0),(e1,1) and fathers f0,f0,f1,f1.
            List <ModelObject> rebarSets = rebarSetModifierCurves
                .Select((group, index) => Enumerable.Repeat(fatherObjects.ElementAtOrLast(index), group.Count))
                .SelectMany(s => s)
                .ToList()
            ;

            solverInput.Curves = curvesFlatten; 
            solverInput.FatherRebarSet = rebarSets;
            return true;
        }
        /// <summary>
        /// Derives default contours from the bars of one rebar set. Each contour is a three-point
        /// polyline through the first, middle and last bar, built at the bars' start ends and at
        /// their end ends. Which of the two contours is returned depends on `defaultCurveLocation`.
        /// </summary>
        private List<Contour> GetRebarSetCurves(RebarSet rebarSet, ModifierCurveDefaultLocationEnum defaultCurveLocation)
        {
            List<Contour> rebarSetContours = new List<Contour>();

            List<SingleRebar> singleRebars = new List<SingleRebar>();
            var iterator = rebarSet.GetReinforcements();
            if (iterator != null)
            {
                while (iterator.MoveNext())
                {
                    // Each reinforcement is added with `as SingleRebar`, so any that is not a
                    // `SingleRebar` enters the list as null.
                    singleRebars.Add(iterator.Current as SingleRebar);
                }
            }
            // A set with no reinforcements, or a null iterator, returns an empty list, which later
            // contributes no curves and no fathers for this set.
            if (singleRebars.Any() )
            {
                int singleRebarsCount = singleRebars.Count;
                SingleRebar firstRebar = singleRebars[0];
                // The middle index is count / 2: for 5 bars it is 2. For 2 bars it is 1, the same
                // bar as the last; for 1 bar, all three picks are the same bar.
                SingleRebar midRebar = singleRebars[singleRebarsCount / 2];
                SingleRebar lastRebar = singleRebars[singleRebarsCount - 1];
                // Every bar polygon needs at least two points here. The start line runs from point
                // 0 to point 1, and the end line from the last point to the second-to-last, so
                // both lines point into the bar.
                Point point1_rebar1 = firstRebar.Polygon.Points[0] as Point;
                Point point_end_rebar1 = firstRebar.Polygon.Points[firstRebar.Polygon.Points.Count - 1] as Point;
                Point point1_rebar2 = midRebar.Polygon.Points[0] as Point;
                Point point_end_rebar2 = midRebar.Polygon.Points[midRebar.Polygon.Points.Count - 1] as Point;
                Point point1_rebar3 = lastRebar.Polygon.Points[0] as Point;
                Point point_end_rebar3 = lastRebar.Polygon.Points[lastRebar.Polygon.Points.Count - 1] as Point;
                Point point2_rebar1 = firstRebar.Polygon.Points[1] as Point;
                Point point2_rebar2 = midRebar.Polygon.Points[1] as Point;
                Point point2_rebar3 = lastRebar.Polygon.Points[1] as Point;
                Point point_end_1_rebar1 = firstRebar.Polygon.Points[firstRebar.Polygon.Points.Count - 2] as Point;
                Point point_end_1_rebar2 = midRebar.Polygon.Points[midRebar.Polygon.Points.Count - 2] as Point;
                Point point_end_1_rebar3 = lastRebar.Polygon.Points[lastRebar.Polygon.Points.Count - 2] as Point;
                Line firstLine = new Line(point1_rebar1, point2_rebar1);
                Line midLine = new Line(point1_rebar2, point2_rebar2);
                Line lastLine = new Line(point1_rebar3, point2_rebar3);
                Line end_firstLine = new Line(point_end_rebar1, point_end_1_rebar1);
                Line end_midLine = new Line(point_end_rebar2, point_end_1_rebar2);
                Line end_lastLine = new Line(point_end_rebar3, point_end_1_rebar3);

                // Each point is projected onto a line that passes through that same point, so the
                // projection returns the bar's own start or end point.
                Point point1_planar1 = Projection.PointToLine(point1_rebar1, firstLine);
                Point point1_planar2 = Projection.PointToLine(point1_rebar2, midLine);
                Point point1_planar3 = Projection.PointToLine(point1_rebar3, lastLine);
                Point point2_planar1 = Projection.PointToLine(point_end_rebar1, end_firstLine);
                Point point2_planar2 = Projection.PointToLine(point_end_rebar2, end_midLine);
                Point point2_planar3 = Projection.PointToLine(point_end_rebar3, end_lastLine);
                double firstX = firstLine.Direction.X;
                double firstY = firstLine.Direction.Y;
                double firstZ = firstLine.Direction.Z;
                double midX = midLine.Direction.X;
                double midY = midLine.Direction.Y;
                double midZ = midLine.Direction.Z;
                double lastX = lastLine.Direction.X;
                double lastY = lastLine.Direction.Y;
                double lastZ = lastLine.Direction.Z;
                double endFirstX = end_firstLine.Direction.X;
                double endFirstY = end_firstLine.Direction.Y;
                double endFirstZ = end_firstLine.Direction.Z;
                double endMidX = end_midLine.Direction.X;
                double endMidY = end_midLine.Direction.Y;
                double endMidZ = end_midLine.Direction.Z;
                double endLastX = end_lastLine.Direction.X;
                double endLastY = end_lastLine.Direction.Y;
                double endLastZ = end_lastLine.Direction.Z;
                // Each direction component is divided by 5; the zero checks do not change the
                // result, since zero divided by 5 is still zero. A direction of (10, 0, 0) becomes
                // (2, 0, 0).
                if (firstX != 0.0)
                {
                    firstX /= 5.0;
                }

                if (firstY != 0.0)
                {
                    firstY /= 5.0;
                }

                if (firstZ != 0.0)
                {
                    firstZ /= 5.0;
                }

                if (midX != 0.0)
                {
                    midX /= 5.0;
                }

                if (midY != 0.0)
                {
                    midY /= 5.0;
                }

                if (midZ != 0.0)
                {
                    midZ /= 5.0;
                }

                if (lastX != 0.0)
                {
                    lastX /= 5.0;
                }

                if (lastY != 0.0)
                {
                    lastY /= 5.0;
                }

                if (lastZ != 0.0)
                {
                    lastZ /= 5.0;
                }

                if (endFirstX != 0.0)
                {
                    endFirstX /= 5.0;
                }

                if (endFirstY != 0.0)
                {
                    endFirstY /= 5.0;
                }

                if (endFirstZ != 0.0)
                {
                    endFirstZ /= 5.0;
                }

                if (endMidX != 0.0)
                {
                    endMidX /= 5.0;
                }

                if (endMidY != 0.0)
                {
                    endMidY /= 5.0;
                }

                if (endMidZ != 0.0)
                {
                    endMidZ /= 5.0;
                }

                if (endLastX != 0.0)
                {
                    endLastX /= 5.0;
                }

                if (endLastY != 0.0)
                {
                    endLastY /= 5.0;
                }

                if (endLastZ != 0.0)
                {
                    endLastZ /= 5.0;
                }

                // Each end point is moved along its line by one fifth of the direction vector,
                // which shifts it into the bar and away from its tip.
                point1_planar1 = new Point(point1_planar1.X + firstX, point1_planar1.Y + firstY, point1_planar1.Z + firstZ);
                point1_planar2 = new Point(point1_planar2.X + midX, point1_planar2.Y + midY, point1_planar2.Z + midZ);
                point1_planar3 = new Point(point1_planar3.X + lastX, point1_planar3.Y + lastY, point1_planar3.Z + lastZ);
                point2_planar1 = new Point(point2_planar1.X + endFirstX, point2_planar1.Y + endFirstY, point2_planar1.Z + endFirstZ);
                point2_planar2 = new Point(point2_planar2.X + endMidX, point2_planar2.Y + endMidY, point2_planar2.Z + endMidZ);
                point2_planar3 = new Point(point2_planar3.X + endLastX, point2_planar3.Y + endLastY, point2_planar3.Z + endLastZ);
                ContourPoint startPoint1 = new ContourPoint(new Point(point1_planar1), null);
                ContourPoint startPoint2 = new ContourPoint(new Point(point1_planar2), null);
                ContourPoint startPoint3 = new ContourPoint(new Point(point1_planar3), null);
                ContourPoint endPoint1 = new ContourPoint(new Point(point2_planar1), null);
                ContourPoint endPoint2 = new ContourPoint(new Point(point2_planar2), null);
                ContourPoint endPoint3 = new ContourPoint(new Point(point2_planar3), null);
                // Both contours keep the bar order first, middle, last, and their points carry no
                // chamfer (null).
                Contour startContour = new Contour();
                Contour endContour = new Contour();
                startContour.AddContourPoint(startPoint1);
                startContour.AddContourPoint(startPoint2);
                startContour.AddContourPoint(startPoint3);
                endContour.AddContourPoint(endPoint1);
                endContour.AddContourPoint(endPoint2);
                endContour.AddContourPoint(endPoint3);
                // `None`, or any other location, adds nothing, so the returned list can hold zero,
                // one or two contours; with two, start comes before end, which sets their index in
                // the flattened list to 0 and 1.
                if (defaultCurveLocation == ModifierCurveDefaultLocationEnum.Start)
                {
                    rebarSetContours.Add(startContour);
                }
                else if (defaultCurveLocation == ModifierCurveDefaultLocationEnum.End)
                {
                    rebarSetContours.Add(endContour);
                }
                else if (defaultCurveLocation == ModifierCurveDefaultLocationEnum.StartAndEnd)
                {
                    rebarSetContours.Add(startContour);
                    rebarSetContours.Add(endContour);
                }
            }
            return rebarSetContours;
        }
    }
}
