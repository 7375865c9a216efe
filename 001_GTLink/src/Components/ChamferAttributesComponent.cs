using Grasshopper.Kernel;
using GTLink.Tools;
using System;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.Chamfer;

namespace GTLink.Components
{
    /// <summary>
    /// Creates chamfer returned by TeklaStructures model object
    /// </summary>
    public class ChamferAttributesComponent : TeklaComponentBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="ChamferAttributesComponent"/>.
        /// </summary>
        public ChamferAttributesComponent() : base(ParamInfos.ChamferAttributesComponent) { }

        /// <summary>
        /// Registers the input parameters for the ChamferAttributesComponent.
        /// </summary>
        /// <param name="pManager">Instance of the input parameter manager.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Types.EnumParam<ChamferTypeEnum>(ParamInfos.ChamferType));
            pManager.AddNumberParameter(ParamInfos.ChamferX.Name, ParamInfos.ChamferX.NickName, ParamInfos.ChamferX.Description);
            pManager.AddNumberParameter(ParamInfos.ChamferY.Name, ParamInfos.ChamferY.NickName, ParamInfos.ChamferY.Description);
            pManager.AddNumberParameter(ParamInfos.ChamferDz1.Name, ParamInfos.ChamferDz1.NickName, ParamInfos.ChamferDz1.Description);
            pManager.AddNumberParameter(ParamInfos.ChamferDz2.Name, ParamInfos.ChamferDz2.NickName, ParamInfos.ChamferDz2.Description);

            // Every input is optional, so the component outputs a chamfer even with nothing
            // connected.
            for (int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }
        }

        /// <summary>
        /// Registers the output parameters for the ChamferAttributesComponent.
        /// </summary>
        /// <param name="pManager">Instance of the output parameter manager.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ParamInfos.Chamfer.Name, ParamInfos.Chamfer.NickName, ParamInfos.Chamfer.Description);
        }

        /// <summary>
        /// Solves the instance of the ChamferAttributesComponent by setting the output value.
        /// </summary>
        /// <param name="DA">Instance of the data access object.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The type starts as CHAMFER_NONE, and each size starts at zero. These defaults are
            // used for any input that is missing.
            IConvertible chamferTypeObj = ChamferTypeEnum.CHAMFER_NONE;
            double x = 0;
            double y = 0;
            double dz1 = 0;
            double dz2 = 0;

            // A missing size gives 0 for that dimension rather than stopping the solve.
            if (!DA.GetData(ParamInfos.ChamferX.Name, ref x))
                x = 0;

            if (!DA.GetData(ParamInfos.ChamferY.Name, ref y))
                y = 0;

            if (!DA.GetData(ParamInfos.ChamferDz1.Name, ref dz1))
                dz1 = 0;

            if (!DA.GetData(ParamInfos.ChamferDz2.Name, ref dz2))
                dz2 = 0;

            DA.GetData(ParamInfos.ChamferType.Name, ref chamferTypeObj);
            // If the input cannot be converted to a ChamferTypeEnum, the default enum value is
            // used instead of raising an error.
            ChamferTypeEnum chamferType = EnumHelpers.ObjectToEnumValue<ChamferTypeEnum>(chamferTypeObj).GetValueOrDefault();

            var chamfer = new Chamfer
            {
                Type = chamferType,
                X = x,
                Y = y,
                DZ1 = dz1,
                DZ2 = dz2
            };

            // The "CHAMFER_" prefix is removed before title-casing, so CHAMFER_LINE is labelled
            // from "LINE".
            Message = EnumHelpers.ToTitleCase(EnumHelpers.ObjectToEnumValue<ChamferTypeEnum>(chamferType).ToString().Replace("CHAMFER_", ""));

            DA.SetData(ParamInfos.Chamfer.Name, chamfer);
        }

        /// <summary>
        /// Gets the exposure level for the user interface.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        /// <summary>
        /// Returns the icon (24px/48px) for current component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconChamfer;
    }
}
