/*
 * Gathers the input for one rebar property modifier and hands it to the shared modifier solver
 * pipeline in the base class. The base class registers the common inputs first. This component
 * then adds three optional attribute inputs, and its own model-object output goes ahead of the
 * base outputs. On each solve, GetSolverInput fills one RebarSetPropertyModifierSolverInput. The
 * base helper supplies the shared fields, and the three getters add the user lists, each paired
 * with a default captured at construction.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GTLink.Components
{
    public class CreateRebarSetPropertyModifierComponent : CreateRebarSetModifierBaseComponent
    {
        /// <summary>
        /// Read once in the constructor and then copied into every solver input as the default for
        /// the matching list input.
        /// </summary>
        private RebarAttributes _defaultRebarAttributes;
        private GuidelineAttributes _defaultGuideLineAttributes;
        private PropertyModifierAttributes _defaultPropertyModifierAttributes;

        public CreateRebarSetPropertyModifierComponent() :
          base(ParamInfos.CreateRebarSetPropertyModifierComponent)
        {
            _defaultRebarAttributes = DefaultAttributes.Rebar;
            _defaultGuideLineAttributes = DefaultAttributes.GuideLine;
            _defaultPropertyModifierAttributes = DefaultAttributes.PropertyModifier;
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Start of Old Inputs
            base.RegisterInputParams(pManager);

            // Start of New Inputs
            pManager.AddParameter(
              new RebarAttributesParam(ParamInfos.RebarAttributesModifier, GH_ParamAccess.list));
            // Each added input is the last one registered, so ParamCount - 1 addresses the
            // parameter just created.
            pManager[pManager.ParamCount - 1].Optional = true;

            // Tree access, unlike the two list inputs beside it. GetGuideLineAttributes later
            // flattens the tree into one list.
            pManager.AddParameter(
              new GuidelineAttributesParam(ParamInfos.GuidelineAttributes, GH_ParamAccess.tree));
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(
              new PropertyModifierAttributesParam(ParamInfos.PropertyModifierAttributes,
              GH_ParamAccess.list));
            pManager[pManager.ParamCount - 1].Optional = true;
            
        }

        /// <summary>
        /// The modifier output is registered before the base outputs, so it comes first on the
        /// component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // New Outputs
            RegisterModelObjectOutputParam(pManager, ParamInfos.PropertyModifier);

            // Old Outputs
            base.RegisterOutputParams(pManager);
        }

        /// <summary>
        /// Returns an empty list when the input is missing or holds no items. A null item becomes a
        /// fresh RebarAttributes, so the list keeps its length and order; three inputs with the
        /// second null yield three entries.
        /// </summary>
        private List<RebarAttributes> GetRebarAttributes(IGH_DataAccess DA)
        {
            List<RebarAttributes> rebarAttributes = new List<RebarAttributes>();
            List<GH_Goo<RebarAttributes>> lappingGooList = new List<GH_Goo<RebarAttributes>>();
            if (DA.GetDataList(ParamInfos.RebarAttributesModifier.Name, lappingGooList) &&
                 lappingGooList.Any())
                rebarAttributes = lappingGooList.Select(
                  a => a is null ? new RebarAttributes() : a.Value).ToList();

            return rebarAttributes;
        }

        /// <summary>
        /// Follows the same rules as GetRebarAttributes. Null items become a new
        /// PropertyModifierAttributes, and a missing or empty input gives an empty list.
        /// </summary>
        private List<PropertyModifierAttributes> GetPropertyModifierAttributes(IGH_DataAccess DA)
        {
            List<PropertyModifierAttributes> propertyModifierAttributes =
              new List<PropertyModifierAttributes>();
            List<GH_Goo<PropertyModifierAttributes>> crankingGooList =
              new List<GH_Goo<PropertyModifierAttributes>>();
            if (DA.GetDataList(ParamInfos.PropertyModifierAttributes.Name, crankingGooList) &&
                crankingGooList.Any())
                propertyModifierAttributes = crankingGooList.Select(
                  a => a is null ? new PropertyModifierAttributes() : a.Value).ToList();

            return propertyModifierAttributes;
        }

        /// <summary>
        /// Enumerating the GH_Structure walks every item across all branches, so the result is one
        /// flat list and the branch paths are dropped. A missing or empty tree returns an empty
        /// list.
        /// </summary>
        private List<GuidelineAttributes> GetGuideLineAttributes(IGH_DataAccess DA)
        {
            List<GuidelineAttributes> guidelineAttributes = new List<GuidelineAttributes>();
            GH_Structure<GH_Goo<GuidelineAttributes>> guidelineAttributesTree =
              new GH_Structure<GH_Goo<GuidelineAttributes>>();
            if (DA.GetDataTree(ParamInfos.GuidelineAttributes.Name, out guidelineAttributesTree) &&
                guidelineAttributesTree.Any())
                guidelineAttributes = guidelineAttributesTree.Select(
                  a => a is null ? new GuidelineAttributes() : a.Value).ToList();

            return guidelineAttributes;
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            var solverInputs = new SolverInputs();

            var solverInput = new RebarSetPropertyModifierSolverInput();

            // Fills the fields shared by all modifiers, including FatherRebarSet and Curves, which
            // the emptiness check below relies on. Middle is the default curve location for this
            // modifier.
            SetRebarSetBaseModifierSolverInputAttributes(DA, solverInput,
              ModifierCurveDefaultLocationEnum.Middle);

            solverInput.RebarAttributes = GetRebarAttributes(DA);
            solverInput.DefaultRebarAttributes = _defaultRebarAttributes;

            solverInput.PropertyModifierAttributes = GetPropertyModifierAttributes(DA);
            solverInput.DefaultPropertyModifierAttributes = _defaultPropertyModifierAttributes;

            solverInput.GuidelineAttributes = GetGuideLineAttributes(DA);
            solverInput.DefaultGuidelineAttributes = _defaultGuideLineAttributes;

            // A missing father rebar set, no curves, or a null guideline list marks the whole set
            // as empty. The input is still added either way.
            if (solverInput.FatherRebarSet == null || solverInput.Curves.Count == 0 ||
              solverInput.GuidelineAttributes == null)
                solverInputs.EmptyInputs = true;

            solverInputs.Add(solverInput);

            return solverInputs;
        }

        /// <summary>
        /// tertiary places the component in the third group of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Resources.PropertyModifier;

    }
}
