/*
 * Turns Grasshopper curves into start and end points for creating beam-like Tekla parts, or reads
 * existing model objects to modify them. The curve tree, or the model objects if any are given,
 * sets the shape of the output tree. The endpoints, the beam type and the shared part attributes
 * go into one BeamSolverInput for the solver.
 */
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    /// <summary>
    /// Base of the components that create beams, columns, panels and footings along curves (start to end point),
    /// and of the component that modifies existing beams.
    /// </summary>
    public abstract class CreateBeamBaseComponent : CreatePartComponent
    {
        /// <summary>
        /// BEAM is kept for the constructor that takes no beam type.
        /// </summary>
        private readonly Beam.BeamTypeEnum _beamType = Beam.BeamTypeEnum.BEAM;

        public override bool ShowDeformingAttributesInput => true;

        protected CreateBeamBaseComponent(GH_InstanceDescription info, PartAttributes defaultAttributes, Beam.BeamTypeEnum beamType)
            : base(info, defaultAttributes)
        {
            _beamType = beamType;
        }

        /// <summary>
        /// Passes no default attributes and keeps the BEAM type.
        /// </summary>
        protected CreateBeamBaseComponent(GH_InstanceDescription info) : base(info, null)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Registered before the base class's inputs, so the curve input comes first.
            pManager.AddGeometryParameter(ParamInfos.Curve.Name, ParamInfos.Curve.NickName, ParamInfos.Curve.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;
            base.RegisterInputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            var result = new SolverInputs(false, false);
            var modelObjectGoos = GetInputModelObjectGoos(DA);

            // The input is empty only when there are no curves and also no existing model objects
            // to modify.
            if (!DA.GetDataTree(ParamInfos.Curve.Name, out GH_Structure<IGH_GeometricGoo> curves) || curves.DataCount == 0)
                if (modelObjectGoos == null)
                    result.EmptyInputs = true;

            // Outputs follow the shape of the model object input when it is given, otherwise the
            // shape of the curve tree.
            if (modelObjectGoos != null)
                SetOutputStructure(modelObjectGoos);
            else
                SetOutputStructure(curves);

            // Every curve in the flattened tree yields a start–end pair, or null when the curve
            // gives no endpoints.
            var endpoints = GeometryRhino2Tekla.GetCurveEndpoints(curves.FlattenData());
            if (endpoints.Any(e => e == null))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ParamInfos.Curve.Name + " input is null or invalid.");
                // The input is marked bad, but the null pairs are still passed on below.
                result.BadInputs = true;
            }

            var input = new BeamSolverInput
            {
                ModelObjects = modelObjectGoos?.Select(g => g.Value).ToList(),
                StartPoints = endpoints.Select(e => e?.Item1).ToList(),
                EndPoints = endpoints.Select(e => e?.Item2).ToList(),
                BeamType = _beamType
            };
            SetPartSolverInputAttributes(DA, input);
            result.Add(input);
            return result;
        }
    }
}
