/*
 * Grasshopper component that creates steel assemblies in the Tekla model by reusing the base
 * assembly component, choosing only the assembly type, sub-assembly mode, outputs, toolbar tier
 * and icon.
 */
using Tekla.Structures.Model;

using Grasshopper.Kernel;


using GTLink.Tools;
using GTLink.Properties;
using System.Drawing;

namespace GTLink.Components
{
    public class CreateAssemblyComponent : CreateAssemblyBaseComponent
    {
        /// <inheritdoc cref="TeklaComponentBase(ComponentParamInfo)"/>
        public CreateAssemblyComponent()
            : base(ParamInfos.CreateAssemblyComponent)
        {
            _assemblyTargetType = Assembly.AssemblyTypeEnum.STEEL_ASSEMBLY;
            _addAsSubAssemblies = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Registered before the base call so the assembly output comes first among the
            // outputs.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaAssembly);
            base.RegisterOutputParams(pManager);
        }

        /// <inheritdoc />
        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Resources.Assembly;
    }
}
