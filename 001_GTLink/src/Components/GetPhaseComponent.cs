/*
 * Reads the phase of each Tekla model object and outputs its number, name and comment as three
 * parallel lists, one entry per input object. When an object's phase cannot be read, the entries
 * are -1 and null, so the three lists stay index-aligned with the input.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using System.Collections.Generic;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Phase = Tekla.Structures.Model.Phase;
using Point = Rhino.Geometry.Point;

namespace GTLink.Components
{
    public class GetPhaseComponent : DeconstructModelObjectBaseComponent
    {
        public GetPhaseComponent() : base(ParamInfos.GetPhaseComponent) { }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Only the model object input is registered; unlike the other deconstruct components,
            // base.RegisterInputParams is not called here.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter(ParamInfos.PhaseNumber.Name, ParamInfos.PhaseNumber.NickName, ParamInfos.PhaseNumber.Description, GH_ParamAccess.list);
            pManager.AddTextParameter(ParamInfos.PhaseName.Name, ParamInfos.PhaseName.NickName, ParamInfos.PhaseName.Description, GH_ParamAccess.list);
            pManager.AddTextParameter(ParamInfos.PhaseComment.Name, ParamInfos.PhaseComment.NickName, ParamInfos.PhaseComment.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            List<int> phaseNumbers = new List<int>();
            List<string> phaseNames = new List<string>();
            List<string> phaseComments = new List<string>();
            foreach (var obj in objects)
            {
                // GetPhase reports success; on success, all three fields come from the same Phase
                // instance.
                if (obj.GetPhase(out Phase phase))
                {
                    phaseNumbers.Add(phase.PhaseNumber);
                    phaseNames.Add(phase.PhaseName);
                    phaseComments.Add(phase.PhaseComment);
                }
                else
                {
                    // -1 marks a missing phase, with null for name and comment, so no entry is
                    // skipped.
                    phaseNumbers.Add(-1);
                    phaseNames.Add(null);
                    phaseComments.Add(null);
                }
            }
            // Outputs are set by name; the names must match those used in RegisterOutputParams.
            DA.SetDataList(ParamInfos.PhaseNumber.Name, phaseNumbers);
            DA.SetDataList(ParamInfos.PhaseName.Name, phaseNames);
            DA.SetDataList(ParamInfos.PhaseComment.Name, phaseComments);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconGetPhase;
    }
}
