/*
 * Grasshopper component that creates precast cast units through the same base assembly component,
 * differing from the steel assembly component only in assembly type, sub-assembly mode, output,
 * toolbar tier and icon.
 */
using Tekla.Structures.Model;

using Grasshopper.Kernel;


using GTLink.Tools;
using GTLink.Properties;
using System.Drawing;

namespace GTLink.Components
{
    public class CreateCastUnitComponent : CreateAssemblyBaseComponent
    {
        /// <inheritdoc cref="TeklaComponentBase(ComponentParamInfo)"/>
        public CreateCastUnitComponent() : base(ParamInfos.CreateCastUnitComponent)
        {
            _assemblyTargetType = Assembly.AssemblyTypeEnum.PRECAST_ASSEMBLY;
            // Unlike the steel assembly component, the sub-assembly flag handed to the base class
            // is off.
            _addAsSubAssemblies = false;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaCastUnit);
            base.RegisterOutputParams(pManager);
        }

        /// <inheritdoc />
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override Bitmap Icon => Resources.CastUnit;
    }
}
