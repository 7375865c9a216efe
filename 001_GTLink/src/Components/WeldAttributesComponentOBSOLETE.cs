/*
 * Collects weld settings from twelve optional inputs into one WeldAttributes value and outputs it
 * wrapped in WeldAttributesGoo, in a component hidden from the toolbar. SolveInstance reads each
 * input by name straight into the matching field. When an input gives no data, it writes a fixed
 * default into that field instead. Text and numbers fall back to null, 6.0 or zero. The three enum
 * inputs arrive as plain objects and go through EnumHelpers.ObjectToEnumValue, whose nullable
 * result is replaced by a fallback when empty.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class WeldAttributesComponentOBSOLETE : TeklaComponentBase
    {
        public WeldAttributesComponentOBSOLETE() : base(ParamInfos.WeldAttributesComponent) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconWeldAttributes;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.WeldPrefix.Name, ParamInfos.WeldPrefix.NickName, ParamInfos.WeldPrefix.Description, GH_ParamAccess.item);
            // Enum inputs use EnumParam typed to the BaseWeld enums, and are read back in
            // SolveInstance as untyped objects.
            pManager.AddParameter(new EnumParam<BaseWeld.WeldTypeEnum>(ParamInfos.WeldType, GH_ParamAccess.item));
            pManager.AddNumberParameter(ParamInfos.WeldSize.Name, ParamInfos.WeldSize.NickName, ParamInfos.WeldSize.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.WeldAngle.Name, ParamInfos.WeldAngle.NickName, ParamInfos.WeldAngle.Description, GH_ParamAccess.item);
            pManager.AddParameter(new EnumParam<BaseWeld.WeldContourEnum>(ParamInfos.WeldContour, GH_ParamAccess.item));
            pManager.AddParameter(new EnumParam<BaseWeld.WeldFinishEnum>(ParamInfos.WeldFinish, GH_ParamAccess.item));
            pManager.AddNumberParameter(ParamInfos.WeldRootFace.Name, ParamInfos.WeldRootFace.NickName, ParamInfos.WeldRootFace.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.WeldEffectiveThroat.Name, ParamInfos.WeldEffectiveThroat.NickName, ParamInfos.WeldEffectiveThroat.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.WeldRootOpening.Name, ParamInfos.WeldRootOpening.NickName, ParamInfos.WeldRootOpening.Description, GH_ParamAccess.item);
            pManager.AddIntegerParameter(ParamInfos.WeldIncrementAmount.Name, ParamInfos.WeldIncrementAmount.NickName, ParamInfos.WeldIncrementAmount.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.WeldLength.Name, ParamInfos.WeldLength.NickName, ParamInfos.WeldLength.Description, GH_ParamAccess.item);
            pManager.AddNumberParameter(ParamInfos.WeldPitch.Name, ParamInfos.WeldPitch.NickName, ParamInfos.WeldPitch.Description, GH_ParamAccess.item);

            // Every input registered above becomes optional. The component therefore solves with
            // nothing connected and relies on the defaults written in SolveInstance.
            for (int i = 0; i < pManager.ParamCount; i++) pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new WeldAttributesParam(ParamInfos.WeldAttributes, GH_ParamAccess.item));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Fields of this object are passed by ref into GetData, which C# allows only for
            // fields and locals, not properties.
            WeldAttributes wa = new WeldAttributes();

            // Each failed read is followed by an explicit fallback assignment rather than relying
            // on whatever the field already holds. Here a missing prefix becomes null.
            if (!DA.GetData(ParamInfos.WeldPrefix.Name, ref wa.Prefix))
                wa.Prefix = null;

            object weldTypeObject = null;
            if (!DA.GetData(ParamInfos.WeldType.Name, ref weldTypeObject))
                weldTypeObject = null;
            // A null conversion result falls back to a fillet weld type.
            wa.Type = EnumHelpers.ObjectToEnumValue<BaseWeld.WeldTypeEnum>(weldTypeObject) ?? BaseWeld.WeldTypeEnum.WELD_TYPE_FILLET;

            // Size is the only numeric input with a non-zero default, 6.0. Angle and every later
            // number fall back to 0.
            if (!DA.GetData(ParamInfos.WeldSize.Name, ref wa.Size))
                wa.Size = 6.0;

            if (!DA.GetData(ParamInfos.WeldAngle.Name, ref wa.Angle))
                wa.Angle = 0.0;

            object weldContourObject = null;
            if (!DA.GetData(ParamInfos.WeldContour.Name, ref weldContourObject))
                weldContourObject = null;
            // GetValueOrDefault yields the enum member whose value is 0 when the conversion gives
            // null. Finish below follows the same rule.
            wa.Contour = EnumHelpers.ObjectToEnumValue<BaseWeld.WeldContourEnum>(weldContourObject).GetValueOrDefault();

            object weldFinishObject = null;
            if (!DA.GetData(ParamInfos.WeldFinish.Name, ref weldFinishObject))
                weldFinishObject = null;
            wa.Finish = EnumHelpers.ObjectToEnumValue<BaseWeld.WeldFinishEnum>(weldFinishObject).GetValueOrDefault();

            if (!DA.GetData(ParamInfos.WeldRootFace.Name, ref wa.RootFace))
                wa.RootFace = 0.0;

            if (!DA.GetData(ParamInfos.WeldEffectiveThroat.Name, ref wa.EffectiveThroat))
                wa.EffectiveThroat = 0.0;

            if (!DA.GetData(ParamInfos.WeldRootOpening.Name, ref wa.RootOpening))
                wa.RootOpening = 0.0;

            // IncrementAmount is read as an integer to match its integer parameter, with 0 as the
            // fallback.
            if (!DA.GetData(ParamInfos.WeldIncrementAmount.Name, ref wa.IncrementAmount))
                wa.IncrementAmount = 0;

            if (!DA.GetData(ParamInfos.WeldLength.Name, ref wa.Length))
                wa.Length = 0.0;

            if (!DA.GetData(ParamInfos.WeldPitch.Name, ref wa.Pitch))
                wa.Pitch = 0.0;

            // The assembled attributes are set as a single item on the one output registered
            // above.
            DA.SetData(ParamInfos.WeldAttributes.Name, new WeldAttributesGoo(wa));
        }

    }
}
