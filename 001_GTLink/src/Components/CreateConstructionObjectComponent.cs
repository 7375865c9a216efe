/*
 * Creates Tekla control (construction) objects from Rhino geometry, with optional per-item colors
 * and line types. GetSolverInput reads the geometry and converts it into points, lines, circles,
 * arcs, polycurves and planes via GeometryRhino2Tekla.GetControlObjectInput, using the base
 * class's MaxControlPointCount and ToleranceMm. Each kind becomes its own solver input for the
 * inherited creation logic. The same color and line-type lists are attached to every one of them.
 * Empty or unusable geometry is signalled through the EmptyInputs and BadInputs flags rather than
 * by throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Tekla.Structures.Model;
using GTLink.Types;
using GTLink.Properties;
using System.Drawing;
using GTLink.Tools;

namespace GTLink.Components
{
    public class CreateConstructionObjectComponent : CreateModelObjectComponent
    {
        public CreateConstructionObjectComponent()
          : base(ParamInfos.CreateConstructionObjectComponent)
        {
            // Needed because MaxControlPointCount is passed to the geometry conversion in
            // GetSolverInput.
            MaxControlPointCountVisible = true;

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(ParamInfos.ControlObjectGeometry.Name, ParamInfos.ControlObjectGeometry.NickName, ParamInfos.ControlObjectGeometry.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new EnumParam<ControlObjectColorEnum>(ParamInfos.ControlObjectColor, GH_ParamAccess.list, default(ControlObjectColorEnum)));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new EnumParam<ControlObjectLineType>(ParamInfos.ControlObjectLineType, GH_ParamAccess.list, ControlObjectLineType.DashedLine));
            pManager[pManager.ParamCount - 1].Optional = true;

            // These three inputs are registered before the base inputs, so they occupy the first
            // parameter slots.
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaControlObject);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInputs = new SolverInputs();

            List<Grasshopper.Kernel.Types.IGH_GeometricGoo> gmList = new List<Grasshopper.Kernel.Types.IGH_GeometricGoo>();
            List<object> colorsIn = new List<object>();
            List<object> lineTypesIn = new List<object>();

            // Missing geometry only sets EmptyInputs; the method still goes on and builds the
            // solver inputs.
            if (!DA.GetDataList(ParamInfos.ControlObjectGeometry.Name, gmList) || !gmList.Any())
            {
                solverInputs.EmptyInputs = true;
            }
            DA.GetDataList(ParamInfos.ControlObjectColor.Name, colorsIn);
            DA.GetDataList(ParamInfos.ControlObjectLineType.Name, lineTypesIn);

            // Entries that do not map to the enum fall back to the enum default for colors and to
            // DashedLine for line types, so neither list contains an unset entry.
            List<ControlObjectColorEnum> colors = colorsIn.Select(c => c.ObjectToEnumValue<ControlObjectColorEnum>() ?? default(ControlObjectColorEnum)).ToList();
            List<ControlObjectLineType> lineTypes = lineTypesIn.Select(l => l.ObjectToEnumValue<ControlObjectLineType>() ?? ControlObjectLineType.DashedLine).ToList();

            GeometryHelper.ControlObjectInput controlObject = GeometryRhino2Tekla.GetControlObjectInput(gmList, MaxControlPointCount, ToleranceMm);
            // Geometry was supplied but nothing was extracted. A null first item counts as empty
            // input with a warning; anything else is bad input with an error.
            if (gmList.Any() && controlObject.Count() == 0)
            {
                if (gmList.First() == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ParamInfos.ControlObjectGeometry.Name + " input is null or invalid.");
                    solverInputs.EmptyInputs = true;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to extract points from supplied geometry.");
                    solverInputs.BadInputs = true;
                }
            }

            // One solver input per geometry kind; each receives its list from the converted
            // control object, whether or not that list has items.
            var pointInput = new ControlPointSolverInput { Points = controlObject.Points };
            solverInputs.Add(pointInput);
            var lineInput = new ControlLineSolverInput { Lines = controlObject.Lines };
            solverInputs.Add(lineInput);
            var circleInput = new ControlCircleSolverInput { Circles = controlObject.Circles };
            solverInputs.Add(circleInput);
            var arcInput = new ControlArcSolverInput { Arcs = controlObject.Arcs };
            solverInputs.Add(arcInput);
            var polycurveInput = new ControlPolycurveSolverInput { Polycurves = controlObject.Polycurves };
            solverInputs.Add(polycurveInput);
            var planeInput = new ControlPlaneSolverInput { Planes = controlObject.Planes };
            solverInputs.Add(planeInput);

            if (!solverInputs.Any())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to extract construction object input from supplied geometry.");
            }

            // Every solver input gets the same color and line-type lists, so styling is shared
            // across all geometry kinds.
            foreach (IControlObjectSolverInput input in solverInputs)
            {
                input.Colors = colors;
                input.LineTypes = lineTypes;
            }

            return solverInputs;
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Resources.ControlObject;
    }
}
