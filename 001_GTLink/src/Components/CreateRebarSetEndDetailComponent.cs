/*
 * Builds the inputs for creating rebar set end details in the model from a Grasshopper component.
 * The base class supplies the father rebar set and modifier curve inputs; this class adds a side
 * choice, hook or cranking attributes, and end detail attributes. `GetSolverInput` turns the side
 * into a default curve location and lets the base helper fill the curves and fathers. It then
 * attaches whichever attribute kind converts, and marks the inputs empty when no father set came
 * through. Each solve yields exactly one `RebarSetEndDetailSolverInput`.
 */
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GTLink.Components
{
    public class CreateRebarSetEndDetailComponent : CreateRebarSetModifierBaseComponent
    {
        public CreateRebarSetEndDetailComponent()
          : base(ParamInfos.CreateRebarSetEndDetailComponent)
        {
        }

        /// <summary>
        /// The base inputs (father sets, modifier curves, then the generic model object inputs) are
        /// registered first, so the three inputs below always come last; all three are optional.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
            pManager.AddParameter(new EnumParam<EndModifierSide>(ParamInfos.EndDetailSide, GH_ParamAccess.item));
            pManager.Last().Optional = true;
            // This input takes any object, and `GetSolverInput` later decides whether it holds
            // hook or cranking attributes.
            pManager.AddParameter(new Param_DoubleClickGeneric(ParamInfos.EndModifierAttributes, GH_ParamAccess.item, typeof(HookAttributesComponent)));
            pManager.Last().Optional = true;
            pManager.AddParameter(new EndDetailAttributesParam(ParamInfos.EndDetailAttributes, GH_ParamAccess.item));
            pManager.Last().Optional = true;
        }

        /// <summary>
        /// The end detail output is registered before the base outputs, so it is always the first
        /// output.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.RebarSetEndDetail);
            base.RegisterOutputParams(pManager);
        }
        /// <summary>
        /// Returns null both when the input cannot be read and when it holds no items, so callers
        /// test for null only; otherwise it unwraps each goo to its model object.
        /// </summary>
        private List<Tekla.Structures.Model.ModelObject> GetFatherObjects(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            List<Grasshopper.Kernel.Types.GH_Goo<Tekla.Structures.Model.ModelObject>> fatherObjects = new List<Grasshopper.Kernel.Types.GH_Goo<Tekla.Structures.Model.ModelObject>>();

            if (!DA.GetDataList<Grasshopper.Kernel.Types.GH_Goo<Tekla.Structures.Model.ModelObject>>(ParamInfos.RebarSetFather.Name, fatherObjects) || !fatherObjects.Any())
            {
                return null;
            }

            return fatherObjects.Select((Grasshopper.Kernel.Types.GH_Goo<Tekla.Structures.Model.ModelObject> b) => b.Value).ToList();
        }
        private object GetEndModifierAttributeObjects(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            object attribute = null;
            DA.GetData(ParamInfos.EndModifierAttributes.Name, ref attribute);
            return attribute;
        }
        /// <summary>
        /// If the input is not connected, `GetData` leaves the fresh goo in place, so the result is
        /// that goo's default `Value`.
        /// </summary>
        private EndDetailAttributes GetEndDetailAttributes(IGH_DataAccess DA)
        {
            EndDetailAttributesGoo goo = new EndDetailAttributesGoo();
            DA.GetData(ParamInfos.EndDetailAttributes.Name, ref goo);
            return goo.Value;
        }
        /// <summary>
        /// Every solve yields one solver input, whose curves and fathers are flattened to one entry
        /// per contour by the base helper.
        /// </summary>
        protected override SolverInputs GetSolverInput(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            SolverInputs solverInputs = new SolverInputs(false, false);
            RebarSetEndDetailSolverInput solverInput = new RebarSetEndDetailSolverInput();
            object attribute = null;
            // When the side is not supplied, null goes to `ObjectToEnumValue`, and
            // `GetValueOrDefault` then falls back to the enum's default value.
            if (!DA.GetData(ParamInfos.EndDetailSide.Name, ref attribute))
            {
                attribute = null;
            }
            
            EndModifierSide endModifierSide = attribute.ObjectToEnumValue<EndModifierSide>().GetValueOrDefault();
            ModifierCurveDefaultLocationEnum curveLocation;
            // The side selects which default contours the base class generates when no curves are
            // connected; any unmatched value maps to `None`, which yields no default contours.
            switch (endModifierSide)
            {
                case EndModifierSide.End:
                    curveLocation = ModifierCurveDefaultLocationEnum.End;
                    break;
                case EndModifierSide.Start:
                    curveLocation = ModifierCurveDefaultLocationEnum.Start;
                    break;
                case EndModifierSide.Both:
                    curveLocation = ModifierCurveDefaultLocationEnum.StartAndEnd;
                    break;
                default:
                    curveLocation = ModifierCurveDefaultLocationEnum.None;
                    break;
            }
            // The helper's bool result is not checked here. With `allowEmptyFatherInput` false it
            // returns early without assigning `FatherRebarSet`, and the null test below catches
            // that case.
            SetRebarSetBaseModifierSolverInputAttributes(DA, solverInput, curveLocation, allowEmptyFatherInput: false);
            object objAttributes = GetEndModifierAttributeObjects(DA);
            HookAttributesGoo hookAttributes = new HookAttributesGoo();
            // Hook attributes are tried first, so an object that converts to both kinds is used as
            // hooks; each branch clears the other kind. If neither converts, both properties stay
            // as they were created.
            if (hookAttributes.CastFrom(objAttributes))
            {
                solverInput.HookAttributes = hookAttributes.Value;
                solverInput.CrankingAttributes = null;
            }
            else
            {
                CrankingAttributesGoo crankingAttributes = new CrankingAttributesGoo();
                if (crankingAttributes.CastFrom(objAttributes))
                {
                    solverInput.HookAttributes = null;
                    solverInput.CrankingAttributes = crankingAttributes.Value;
                }
            }
            solverInput.EndDetailAttributes = GetEndDetailAttributes(DA);
            // Null means the base helper found no father rebar sets, because on success it always
            // assigns a list built with `ToList`.
            if (solverInput.FatherRebarSet == null)
            {
                solverInputs.EmptyInputs = true;

            }
            solverInputs.Add(solverInput);

            return solverInputs;
        }
        /// <summary>
        /// Places the component in the tertiary group of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.tertiary;
            }
        }
        protected override Bitmap Icon
        {
            get
            {
                return Resources.EndDetail;
            }
        }
    }
}
