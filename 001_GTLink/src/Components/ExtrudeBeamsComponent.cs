/*
 * Gathers a point list and a fitting type for beam extrusion, adds the shared part attributes from
 * the base class, and returns them as one BeamExtruderSolverInput. An empty point list only marks
 * the inputs as empty, while a single point is an error. The fitting type falls back to
 * SpiritLevel whenever it is missing or cannot be converted to the enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Tools;

namespace GTLink.Components
{
    public class ExtrudeBeamsComponent : CreatePartComponent
    {
        public ExtrudeBeamsComponent() : base(ParamInfos.ExtrudeBeamsComponent, DefaultAttributes.BeamExtruder) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(ParamInfos.Points.Name, ParamInfos.Points.NickName, ParamInfos.Points.Description, GH_ParamAccess.list, null);
            pManager[pManager.ParamCount - 1].Optional = true;
            // The fitting type is registered after the base inputs, so it sits at the end of the
            // component's input list.
            base.RegisterInputParams(pManager);
            pManager.AddParameter(new Types.EnumParam<BeamExtruderSolverInput.FittingTypeEnum>(ParamInfos.FittingType, defaultValue: BeamExtruderSolverInput.FittingTypeEnum.SpiritLevel));
            pManager[pManager.ParamCount - 1].Optional = true;            
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaBeams);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs ret = new SolverInputs();
            List<Rhino.Geometry.Point3d> points = new List<Rhino.Geometry.Point3d>();
            object fitting = null;

            if (!DA.GetDataList(ParamInfos.Points.Name, points) || !points.Any())
            {
                ret.EmptyInputs = true;
            }
            // A failed read resets fitting to null so that the enum conversion below falls back to
            // SpiritLevel.
            if (!DA.GetData(ParamInfos.FittingType.Name, ref fitting))
            {
                fitting = null;
            }

            // At least two points are required, and the case of zero points has already been
            // handled as empty input.
            if (points.Any() && points.Count < 2)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Not enough points in input");
                ret.BadInputs = true;
            }

            BeamExtruderSolverInput input = new BeamExtruderSolverInput
            {
                Points = points.Select(p => p.GetTeklaPoint()).ToList(),
                FittingType = EnumHelpers.ObjectToEnumValue<BeamExtruderSolverInput.FittingTypeEnum>(fitting) ?? BeamExtruderSolverInput.FittingTypeEnum.SpiritLevel
            };
            // The base-class part attributes are set on this input before it is added.
            SetPartSolverInputAttributes(DA, input);
            ret.Add(input);
            return ret;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.BeamExtruder; }
        }
    }
}
