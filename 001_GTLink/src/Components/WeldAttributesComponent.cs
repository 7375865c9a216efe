/*
 * Assembles one WeldAttributes value from thirteen optional item inputs and outputs it wrapped in
 * WeldAttributesGoo. Each input is read by its parameter name, and a failed read sets the field to
 * a fixed default. An unconnected component therefore still yields a complete set of attributes: a
 * fillet weld of size 6, no contour or finish, a null prefix and zero for every other number.
 */
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Model;


namespace GTLink.Components
{
    public class WeldAttributesComponent : TeklaComponentBase
    {
        public WeldAttributesComponent()
            : base(ParamInfos.WeldAttributesComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(
                ParamInfos.WeldPrefix.Name,
                ParamInfos.WeldPrefix.NickName,
                ParamInfos.WeldPrefix.Description,
                GH_ParamAccess.item);

            // The three enum inputs are read as plain objects and converted in SolveInstance, so
            // each falls back to its own default when conversion yields nothing.
            pManager.AddParameter(new EnumParam<BaseWeld.WeldTypeEnum>(ParamInfos.WeldType));
            
            pManager.AddNumberParameter(
                ParamInfos.WeldSize.Name,
                ParamInfos.WeldSize.NickName,
                ParamInfos.WeldSize.Description,
                GH_ParamAccess.item);
    
            pManager.AddNumberParameter(
                ParamInfos.WeldAdditionalSize.Name,
                ParamInfos.WeldAdditionalSize.NickName,
                ParamInfos.WeldAdditionalSize.Description,
                GH_ParamAccess.item);

            pManager.AddNumberParameter(
                ParamInfos.WeldAngle.Name,
                ParamInfos.WeldAngle.NickName,
                ParamInfos.WeldAngle.Description,
                GH_ParamAccess.item);

            pManager.AddParameter(new EnumParam<BaseWeld.WeldContourEnum>(ParamInfos.WeldContour));
            pManager.AddParameter(new EnumParam<BaseWeld.WeldFinishEnum>(ParamInfos.WeldFinish));

            pManager.AddNumberParameter(
                ParamInfos.WeldRootFace.Name,
                ParamInfos.WeldRootFace.NickName,
                ParamInfos.WeldRootFace.Description,
                GH_ParamAccess.item);

            pManager.AddNumberParameter(
                ParamInfos.WeldEffectiveThroat.Name,
                ParamInfos.WeldEffectiveThroat.NickName,
                ParamInfos.WeldEffectiveThroat.Description,
                GH_ParamAccess.item);

            pManager.AddNumberParameter(
                ParamInfos.WeldRootOpening.Name,
                ParamInfos.WeldRootOpening.NickName,
                ParamInfos.WeldRootOpening.Description,
                GH_ParamAccess.item);

            // The increment amount is the only integer input; the other measurements are read as
            // doubles.
            pManager.AddIntegerParameter(
                ParamInfos.WeldIncrementAmount.Name,
                ParamInfos.WeldIncrementAmount.NickName,
                ParamInfos.WeldIncrementAmount.Description,
                GH_ParamAccess.item);

            pManager.AddNumberParameter(
                ParamInfos.WeldLength.Name,
                ParamInfos.WeldLength.NickName,
                ParamInfos.WeldLength.Description,
                GH_ParamAccess.item);

            pManager.AddNumberParameter(
                ParamInfos.WeldPitch.Name,
                ParamInfos.WeldPitch.NickName,
                ParamInfos.WeldPitch.Description,
                GH_ParamAccess.item);
            
            // Runs after all inputs are added, so ParamCount covers every one of them and each
            // becomes optional; an input added later would also be made optional without further
            // code.
            for (int i = 0; i < pManager.ParamCount; i++)
                Params.Input[i].Optional = true;
        }
        
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new WeldAttributesParam(ParamInfos.WeldAttributes, GH_ParamAccess.item));
        }

        /// <summary>
        /// Reads straight into the fields of a new WeldAttributes by reference. Each failed read is
        /// followed by an explicit default, so the output never depends on what the WeldAttributes
        /// constructor or a partly failed read left in a field.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var weld = new WeldAttributes();

            // Prefix
            if (!DA.GetData(ParamInfos.WeldPrefix.Name, ref weld.Prefix))
                weld.Prefix = null;

            // Type
            object inputWeldType = null;
            // A failed read resets the object to null, so the default below is chosen by the ??
            // operator rather than by whatever GetData left behind.
            if (!DA.GetData(ParamInfos.WeldType.Name, ref inputWeldType))
                inputWeldType = null;
            // Whenever ObjectToEnumValue yields null, the weld type falls back to fillet.
            weld.Type =
                    inputWeldType.ObjectToEnumValue<BaseWeld.WeldTypeEnum>()
                    ?? BaseWeld.WeldTypeEnum.WELD_TYPE_FILLET;

            // Size
            if (!DA.GetData(ParamInfos.WeldSize.Name, ref weld.Size))
            {
                // Size is the only numeric field with a non-zero default; with no input the weld
                // gets size 6.
                weld.Size = 6;
            }

            // AdditionalSize
            if (!DA.GetData(ParamInfos.WeldAdditionalSize.Name, ref weld.AdditionalSize))
            {
                weld.AdditionalSize = 0;
            }

            // Angle
            if (!DA.GetData(ParamInfos.WeldAngle.Name, ref weld.Angle))
            {
                weld.Angle = 0;
            }

            // Contour
            object inputWeldContour = null;
            if (!DA.GetData(ParamInfos.WeldContour.Name, ref inputWeldContour))
                inputWeldContour = null;
            // Contour and finish follow the same pattern as the type, falling back to their NONE
            // members.
            weld.Contour =
                inputWeldContour.ObjectToEnumValue<BaseWeld.WeldContourEnum>()
                ?? BaseWeld.WeldContourEnum.WELD_CONTOUR_NONE;

            // Finish
            object inputWeldFinish = null;
            if (!DA.GetData(ParamInfos.WeldFinish.Name, ref inputWeldFinish))
                inputWeldFinish = null;
            weld.Finish =
                inputWeldFinish.ObjectToEnumValue<BaseWeld.WeldFinishEnum>()
                ?? BaseWeld.WeldFinishEnum.WELD_FINISH_NONE;

            // RootFace
            if (!DA.GetData(ParamInfos.WeldRootFace.Name, ref weld.RootFace))
            {
                weld.RootFace = 0;
            }

            // EffectiveThroat
            if (!DA.GetData(ParamInfos.WeldEffectiveThroat.Name, ref weld.EffectiveThroat))
            {
                weld.EffectiveThroat = 0;
            }

            // RootOpening
            if (!DA.GetData(ParamInfos.WeldRootOpening.Name, ref weld.RootOpening))
            {
                weld.RootOpening = 0;
            }

            // IncrementAmount
            if (!DA.GetData(ParamInfos.WeldIncrementAmount.Name, ref weld.IncrementAmount))
            {
                // Zero is written explicitly here too, as it is for root face, effective throat,
                // root opening, length and pitch.
                weld.IncrementAmount = 0;
            }

            // Length
            if (!DA.GetData(ParamInfos.WeldLength.Name, ref weld.Length))
            {
                weld.Length = 0;
            }

            // Pitch
            if (!DA.GetData(ParamInfos.WeldPitch.Name, ref weld.Pitch))
            {
                weld.Pitch = 0;
            }

            // The output is a single item wrapped in goo, so it can feed the list-access attribute
            // inputs of CreateWeldComponent.
            DA.SetData(ParamInfos.WeldAttributes.Name, new WeldAttributesGoo(weld));
        }

        /// <summary>
        /// Places the component in the quarternary exposure group, after the weld creation
        /// component's secondary group.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override Bitmap Icon => Properties.Resources.IconWeldAttributes;
    }
}
