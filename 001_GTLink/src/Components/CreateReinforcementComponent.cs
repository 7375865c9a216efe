/*
 * Shared input code for components that create reinforcement in father parts. Subclasses register
 * the father input where they choose. The rebar, hook and cover attribute inputs are added ahead
 * of the base inputs. SetReinforcementSolverInputAttributes copies the fathers and the attribute
 * lists into the solver input and reports whether a father can be found.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    /// <summary>
    /// Base of the components that create reinforcement in father parts.
    /// Registers the father part input and the rebar, hook and cover attribute inputs.
    /// </summary>
    public abstract class CreateReinforcementComponent : CreateModelObjectComponent
    {
        /// <summary>
        /// Never null after construction: a null argument is replaced by new RebarAttributes.
        /// </summary>
        protected RebarAttributes _defaultRebarAttributes;

        protected CreateReinforcementComponent(GH_InstanceDescription info, RebarAttributes defaultAttributes) : base(info)
        {
            _defaultRebarAttributes = defaultAttributes ?? new RebarAttributes();
        }

        protected void RegisterFatherInputParam(GH_InputParamManager pManager)
        {
            // Any model object is accepted as a father, not only parts.
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.RebarFatherPart, GH_ParamAccess.list, typeof(ModelObject)));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new RebarAttributesParam(ParamInfos.RebarAttributes, GH_ParamAccess.list));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new HookAttributesParam(ParamInfos.HookAttributes, GH_ParamAccess.list));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new CoverAttributesParam(ParamInfos.CoverAttributes, GH_ParamAccess.list));
            pManager[pManager.ParamCount - 1].Optional = true;
            base.RegisterInputParams(pManager);
        }

        /// <summary>
        /// Reads the father parts and the attribute inputs into the solver input.
        /// False if there is neither a father part nor an existing reinforcement to take it from.
        /// </summary>
        protected bool SetReinforcementSolverInputAttributes(IGH_DataAccess DA, IReinforcementSolverInput input, bool hasFatherModel)
        {
            var fathers = new List<GH_Goo<ModelObject>>();
            // FatherObjects is written only when at least one item has a value. Null items among
            // them keep their index.
            if (DA.GetDataList(ParamInfos.RebarFatherPart.Name, fathers) && fathers.Any(f => f?.Value != null))
                input.FatherObjects = fathers.Select(f => f?.Value).ToList();

            // Each attribute list is null when its input is absent or empty, while
            // DefaultRebarAttributes is always supplied alongside.
            input.RebarAttributes = GetAttributes<RebarAttributes>(DA, ParamInfos.RebarAttributes);
            input.DefaultRebarAttributes = _defaultRebarAttributes;
            input.HookAttributes = GetAttributes<HookAttributes>(DA, ParamInfos.HookAttributes);
            input.CoverAttributes = GetAttributes<CoverAttributes>(DA, ParamInfos.CoverAttributes);

            // hasFatherModel lets a call succeed without fathers. For example, fathers [null,
            // null] leave FatherObjects unset and the result equals hasFatherModel.
            return hasFatherModel || input.FatherObjects != null;
        }

        protected List<T> GetAttributes<T>(IGH_DataAccess DA, GH_InstanceDescription description)
        {
            var goos = new List<GH_Goo<T>>();
            // Null is returned instead of an empty list, so "no input" can be told apart from a
            // list of values.
            if (!DA.GetDataList(description.Name, goos) || !goos.Any())
                return null;

            // A null item becomes default(T) in its place, so indexes stay aligned with the input
            // items.
            return goos.Select(g => g == null ? default : g.Value).ToList();
        }
    }
}
