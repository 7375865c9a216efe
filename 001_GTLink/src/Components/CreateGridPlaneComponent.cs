/*
 * Turns a list of planes, lines, curves or rectangles into coordinate systems and sizes for grid
 * planes, packaged as one GridPlaneSolverInput. Each geometry item is first mapped to a Rhino
 * plane. Where the user left sizes blank, sizes derived from that item are appended to the same
 * lists that user sizes would otherwise fill. The planes can then be stood upright and rotated so
 * that their former X axis becomes the normal, and finally they are converted to Tekla coordinate
 * systems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;

namespace GTLink.Components
{
    public class CreateGridPlaneComponent : CreateModelObjectComponent
    {
        public CreateGridPlaneComponent() : base(ParamInfos.CreateGridPlaneComponent) { }
        /// <summary>
        /// These fallback sizes are used without multiplying by GeometryHelper.Scale, unlike sizes
        /// the user gives.
        /// </summary>
        private double _defaultSizeHorizontalMm = 15000;
        /// <summary>
        /// This value is a margin added on top of the computed vertical extent, not a full size on
        /// its own.
        /// </summary>
        private double _defaultSizeVerticalMm = 100000;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(ParamInfos.GridPlane.Name, ParamInfos.GridPlane.NickName, ParamInfos.GridPlane.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.GridLabel.Name, ParamInfos.GridLabel.NickName, ParamInfos.GridLabel.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddNumberParameter(ParamInfos.GridPlaneSizeHorizontal.Name, ParamInfos.GridPlaneSizeHorizontal.NickName, ParamInfos.GridPlaneSizeHorizontal.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddNumberParameter(ParamInfos.GridPlaneSizeVertical.Name, ParamInfos.GridPlaneSizeVertical.NickName, ParamInfos.GridPlaneSizeVertical.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            // Both boolean inputs default to true when they are not connected, matching the local
            // defaults below.
            pManager.AddParameter(new Types.Param_DoubleClickBoolean(ParamInfos.GridPlaneAlignVertically, defaultValue: true));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new Types.Param_DoubleClickBoolean(ParamInfos.GridPlaneSwapAxes, defaultValue: true));
            pManager[pManager.ParamCount - 1].Optional = true;
            base.RegisterInputParams(pManager);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaGrid);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs ret = new SolverInputs();
            List<IGH_GeometricGoo> planeGeoms = new List<IGH_GeometricGoo>();
            List<string> labels = new List<string>();
            List<double> sizeHorizontalMm = new List<double>();
            List<double> sizeVerticalMm = new List<double>();
            var alignVertically = true;
            var swapAxes = true;

            // Get inputs
            if (!DA.GetDataList(ParamInfos.GridPlane.Name, planeGeoms) || planeGeoms.Count == 0)
            {
                ret.EmptyInputs = true;
            }
            DA.GetDataList(ParamInfos.GridLabel.Name, labels);
            // User sizes are multiplied by GeometryHelper.Scale, and the derived sizes below apply
            // the same factor to model lengths.
            if (DA.GetDataList(ParamInfos.GridPlaneSizeHorizontal.Name, sizeHorizontalMm)) sizeHorizontalMm = sizeHorizontalMm.Select(d => d * GeometryHelper.Scale).ToList();
            if (DA.GetDataList(ParamInfos.GridPlaneSizeVertical.Name, sizeVerticalMm)) sizeVerticalMm = sizeVerticalMm.Select(d => d * GeometryHelper.Scale).ToList();
            DA.GetData(ParamInfos.GridPlaneAlignVertically.Name, ref alignVertically);
            DA.GetData(ParamInfos.GridPlaneSwapAxes.Name, ref swapAxes);

            // These flags are fixed before the loop because the loop appends to these same lists.
            // Testing Any() inside the loop would turn true after the first appended default and
            // stop all further defaults.
            bool sizeHorizontalDefined = sizeHorizontalMm.Any();
            bool sizeVerticalDefined = sizeVerticalMm.Any();

            List<Rhino.Geometry.Plane> planes = planeGeoms.Select(p =>
            {
                Rhino.Geometry.Plane plane = new Rhino.Geometry.Plane();
                bool verticalAdded = false;
                // A plane input keeps its orientation. Only a horizontal default is added here, so
                // its vertical size comes from the check at the end.
                if (p is GH_Plane pl)
                {
                    plane = pl.Value;
                    if (!sizeHorizontalDefined) sizeHorizontalMm.Add(_defaultSizeHorizontalMm);
                }
                else if (p is GH_Line l)
                {
                    var line = l.Value;
                    var xAx = new Rhino.Geometry.Vector3d(line.To - line.From);
                    plane = new Rhino.Geometry.Plane(0.5 * (line.To + line.From), Rhino.Geometry.Vector3d.ZAxis, xAx);
                    if (!sizeHorizontalDefined)
                    {
                        xAx.Z = 0;
                        sizeHorizontalMm.Add(xAx.Length * GeometryHelper.Scale);
                    }
                }
                else if (p is GH_Curve c)
                {
                    var ps = c.Value.PointAtStart;
                    var pe = c.Value.PointAtEnd;
                    var xAx = new Rhino.Geometry.Vector3d(pe - ps);
                    plane = new Rhino.Geometry.Plane(0.5 * (ps + pe), Rhino.Geometry.Vector3d.ZAxis, xAx);
                    if (!sizeHorizontalDefined)
                    {
                        xAx.Z = 0;
                        sizeHorizontalMm.Add(xAx.Length * GeometryHelper.Scale);
                    }
                }
                else if (p is GH_Rectangle r)
                {
                    var rect = r.Value;
                    plane = rect.Plane;
                    plane.Origin = rect.Center;
                    if (!sizeHorizontalDefined)
                    {
                        sizeHorizontalMm.Add(rect.Width * GeometryHelper.Scale);
                    }
                    if (!sizeVerticalDefined)
                    {
                        sizeVerticalMm.Add(rect.Height * GeometryHelper.Scale);
                        verticalAdded = true;
                    }
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Can't convert geometry " + p?.GetType() + " to a plane.");
                    ret.BadInputs = true;
                }

                // Derived vertical size: a long line through the origin along the plane's X axis
                // is intersected with world XY, the distance from the origin to the hit is
                // doubled, and the fixed margin is added. For a line input centred at height 3, X
                // is world Z and the hit is 3 away, giving 6 × Scale + 100000.
                if (!sizeVerticalDefined && !verticalAdded)
                {
                    var vDir = 1e7 * plane.XAxis;
                    var line = new Rhino.Geometry.Line(plane.Origin + vDir, plane.Origin - vDir);
                    var t = 0.0;
                    Rhino.Geometry.Intersect.Intersection.LinePlane(line, Rhino.Geometry.Plane.WorldXY, out t);
                    var halfSize = new Rhino.Geometry.Vector3d(line.PointAt(t) - plane.Origin).Length;
                    sizeVerticalMm.Add(halfSize * 2 * GeometryHelper.Scale + _defaultSizeVerticalMm);
                }
                return plane;
            }).ToList();

            // Uprighting keeps the origin, sets X to world Z, and sets Y to the horizontal
            // direction across the old normal. When the old normal is within 2e-6 of vertical, the
            // cross product would be near zero, so the old Y axis is used instead.
            if (alignVertically)
            {
                planes = planes.Select(p =>
                {
                    var zNew = Rhino.Geometry.Vector3d.ZAxis;
                    Rhino.Geometry.Vector3d xNew;
                    if (1 - Math.Abs(p.ZAxis * Rhino.Geometry.Vector3d.ZAxis) < 2e-6)
                        xNew = p.YAxis;
                    else
                        xNew = Rhino.Geometry.Vector3d.CrossProduct(p.ZAxis, Rhino.Geometry.Vector3d.ZAxis);
                    return new Rhino.Geometry.Plane(p.Origin, zNew, xNew);
                }).ToList();
            }
            // Swapping uses the negated old normal as X and keeps Y, which makes the new normal
            // equal the old X axis. After uprighting, that new normal is world Z.
            if (swapAxes)
            {
                planes = planes.Select(p => new Rhino.Geometry.Plane(p.Origin, -p.ZAxis, p.YAxis)).ToList();
            }

            var coordinateSystems = planes.Select(p => p.GetTeklaCoordinateSystem()).ToList();

            if (planeGeoms.Count > 0 && !coordinateSystems.Any())
            {
                if (planeGeoms.First() == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ParamInfos.Points.Name + " input is null or invalid.");
                    ret.EmptyInputs = true;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No valid planes or lines in input");
                    ret.BadInputs = true;
                }
            }

            // SwapAxes is also handed to the solver, alongside planes that have already been
            // swapped.
            var input = new GridPlaneSolverInput
            {
                Planes = coordinateSystems,
                Labels = labels,
                SizesHorizontal = sizeHorizontalMm,
                SizesVertical = sizeVerticalMm,
                SwapAxes = swapAxes
            };
            ret.Add(input);
            return ret;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.GridPlane; }
        }
    }
}
