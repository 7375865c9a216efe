/*
 * Gathers the input for one rebar splitter and passes it through the shared modifier solver
 * pipeline of the base class. A single optional generic input may carry either lapping or cranking
 * attributes. GetSolverInput tells the two apart by their Goo type and fills only the matching
 * field. Splitter attribute items arrive as a list, and the component's splitter output is listed
 * ahead of the base outputs.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GTLink.Components
{
    public class CreateRebarSetSplitterComponent : CreateRebarSetModifierBaseComponent
    {
        public CreateRebarSetSplitterComponent() :
          base(ParamInfos.CreateRebarSetSplitterComponent)
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Start of Old Inputs
            base.RegisterInputParams(pManager);

            // Start of New Inputs
            pManager.AddGenericParameter(ParamInfos.LappingCrankingAttributes.Name,
              ParamInfos.LappingCrankingAttributes.NickName,
              ParamInfos.LappingCrankingAttributes.Description, GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(
              new SplitterAttributesParam(ParamInfos.SplitterAttributes,
              GH_ParamAccess.list));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // New Outputs
            RegisterModelObjectOutputParam(pManager, ParamInfos.Splitter);

            // Old Outputs
            base.RegisterOutputParams(pManager);
        }

        /// <summary>
        /// A missing or empty input yields an empty list. Null items are replaced by a new
        /// SplitterAttributes so that positions stay aligned.
        /// </summary>
        private List<SplitterAttributes> GetSplitterRebarAttributes(IGH_DataAccess DA)
        {
            List<SplitterAttributes> splitterRebarAttributes = new List<SplitterAttributes>();
            List<GH_Goo<SplitterAttributes>> splitterRebarAttributesGooList =
              new List<GH_Goo<SplitterAttributes>>();
            if (DA.GetDataList(ParamInfos.SplitterAttributes.Name,
                splitterRebarAttributesGooList) && splitterRebarAttributesGooList.Any())
                splitterRebarAttributes = splitterRebarAttributesGooList.Select(
                  a => a is null ? new SplitterAttributes() : a.Value).ToList();

            return splitterRebarAttributes;
        }

        /// <summary>
        /// Returns null when nothing is connected, because GetData leaves the reference at its
        /// initial value in that case.
        /// </summary>
        private Object GetLapOrCrankAttributeObjects(IGH_DataAccess DA)
        {
            Object lappingCrankingAttributes = null;
            DA.GetData(ParamInfos.LappingCrankingAttributes.Name, ref lappingCrankingAttributes);
            return lappingCrankingAttributes;
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            var solverInputs = new SolverInputs();

            var solverInput = new RebarSetSplitterSolverInput();

            SetRebarSetBaseModifierSolverInputAttributes(DA, solverInput,
              ModifierCurveDefaultLocationEnum.Middle);

            Object lappingCrankingAttributes = GetLapOrCrankAttributeObjects(DA);
            // Lapping and cranking exclude each other: a match sets one field and clears the
            // other. When the object is null or of another type, neither branch runs and both
            // fields keep whatever the solver input already holds.
            if (lappingCrankingAttributes is LappingAttributesGoo)
            {
                solverInput.LappingAttributes =
                  ((LappingAttributesGoo)lappingCrankingAttributes).Value;
                solverInput.CrankingAttributes = null;
            }

            if (lappingCrankingAttributes is CrankingAttributesGoo)
            {
                solverInput.LappingAttributes = null;
                solverInput.CrankingAttributes =
                  ((CrankingAttributesGoo)lappingCrankingAttributes).Value;
            }

            solverInput.SplitterRebarAttributes = GetSplitterRebarAttributes(DA);

            // Only the father rebar set and the curves decide emptiness here. Absent lapping,
            // cranking, or splitter attributes do not.
            if (solverInput.FatherRebarSet == null || solverInput.Curves.Count == 0)
                solverInputs.EmptyInputs = true;

            solverInputs.Add(solverInput);

            return solverInputs;
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Resources.Splitter;

    }
}
