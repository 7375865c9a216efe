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
    /// Base of the components that create booleans (cuts, additions, fittings, chamfers) attached to father parts.
    /// Registers and reads the father part input and passes the father parts through to an output.
    /// </summary>
    public abstract class CreateBooleanComponent : CreateModelObjectComponent
    {
        private GH_InstanceDescription _fatherInput;
        private GH_InstanceDescription _fatherOutput;

        protected CreateBooleanComponent(GH_InstanceDescription info) : base(info)
        {
        }

        protected void RegisterFatherInputParam(GH_InputParamManager pManager, GH_InstanceDescription father = null)
        {
            // With no description given, the father input is the cutting father part.
            _fatherInput = father ?? ParamInfos.CuttingFatherPart;
            pManager.AddParameter(new TeklaModelObjectParam(_fatherInput, GH_ParamAccess.list, typeof(Part)));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected void RegisterFatherOutputParam(GH_OutputParamManager pManager, GH_InstanceDescription father)
        {
            _fatherOutput = father;
            pManager.AddParameter(new TeklaModelObjectParam(father, GH_ParamAccess.list, true));
        }

        /// <summary>
        /// Reads the father parts into the solver input; false if there are none.
        /// </summary>
        protected bool SetBooleanSolverInputAttributes(IGH_DataAccess DA, IBooleanSolverInput input)
        {
            var fathers = new List<GH_Goo<ModelObject>>();
            // False when the input was not registered, returned no data, or holds only null
            // entries.
            if (_fatherInput == null || !DA.GetDataList(_fatherInput.Name, fathers) || !fathers.Any(f => f?.Value != null))
                return false;

            // A BooleanPart is replaced by its OperativePart. Null entries stay in the list as
            // null.
            input.FatherObjects = fathers.Select(f => f?.Value is BooleanPart b ? b.OperativePart : f?.Value).ToList();
            // The father output is written while inputs are read, so it is set even if the solve
            // later fails.
            if (_fatherOutput != null)
                DA.SetDataList(_fatherOutput.Name, input.FatherObjects.Select(o => new TeklaModelObjectGoo(o)));
            return true;
        }
    }
}
