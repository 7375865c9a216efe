/*
 * Builds a part-attribute set from seven optional Grasshopper inputs and emits it as a single
 * PartAttributesGoo output. SolveInstance reads each input by its registered name into a fresh
 * PartAttributes, leaving a field null when its input has no data. The text of the user-defined
 * attribute input is parsed into the UDAs field. If parsing fails, an error is reported and
 * nothing is output.
 */
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using GTLink.Types;
using GTLink.Tools;
using System;
using System.Drawing;
using Tekla.Structures.Datatype;
using T3D = Tekla.Structures.Geometry3d;

namespace GTLink.Components
{
    public class PartAttributesComponent: TeklaComponentBase
    {
        public PartAttributesComponent() : base(ParamInfos.PartAttributesComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.Name.Name, ParamInfos.Name.NickName, ParamInfos.Name.Description, GH_ParamAccess.item);
            pManager.AddParameter(new Param_DoubleClickString(ParamInfos.Profile, GH_ParamAccess.item, typeof(ProfileCatalogComponent)));
            pManager.AddParameter(new Param_DoubleClickString(ParamInfos.Material, GH_ParamAccess.item, typeof(MaterialCatalogComponent)));
            pManager.AddTextParameter(ParamInfos.Finish.Name, ParamInfos.Finish.NickName, ParamInfos.Finish.Description, GH_ParamAccess.item);
            pManager.AddTextParameter(ParamInfos.Class.Name, ParamInfos.Class.NickName, ParamInfos.Class.Description, GH_ParamAccess.item);
            pManager.AddParameter(new Param_DoubleClickInteger(ParamInfos.Phase, GH_ParamAccess.item, typeof(PhaseCatalogComponent)));
            pManager.AddTextParameter(ParamInfos.UDAInput.Name, ParamInfos.UDAInput.NickName, ParamInfos.UDAInput.Description, GH_ParamAccess.item);

            // Every input is marked optional, so the component still solves when only a few
            // attributes are wired, for example just Profile and Material.
            for (int i = 0; i < pManager.ParamCount; i++)
                pManager[i].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PartAttributesParam(ParamInfos.PartAttributes));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            PartAttributes attr = new PartAttributes();

            // GetData returns false when the input holds no data, and the field is then set back
            // to null explicitly rather than left at whatever the ref call wrote.
            if (!DA.GetData(ParamInfos.Name.Name, ref attr.Name))
                attr.Name = null;
            if (!DA.GetData(ParamInfos.Profile.Name, ref attr.Profile))
                attr.Profile = null;
            if (!DA.GetData(ParamInfos.Material.Name, ref attr.Material))
                attr.Material = null;
            if (!DA.GetData(ParamInfos.Finish.Name, ref attr.Finish))
                attr.Finish = null;
            if (!DA.GetData(ParamInfos.Class.Name, ref attr.Class))
                attr.Class = null;
            if (!DA.GetData(ParamInfos.Phase.Name, ref attr.Phase))
                attr.Phase = null;

            string udaInput = null;
            // UDAs is only assigned when text arrives, so an unwired input leaves it at the
            // PartAttributes default.
            if (DA.GetData(ParamInfos.UDAInput.Name, ref udaInput))
            {
                try
                {
                    attr.UDAs = Tools.Attributes.Parse(udaInput, true);
                }
                catch (Exception ex)
                {
                    // Returning here skips SetData, so a malformed UDA string yields no output
                    // instead of attributes missing their UDAs.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "UDA parsing error: " + ex.Message);
                    return;
                }
            }

            DA.SetData(ParamInfos.PartAttributes.Name, new PartAttributesGoo(attr));
        }

        /// <summary>
        /// Secondary exposure places the component in the second group of its ribbon panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override Bitmap Icon => Properties.Resources.IconAttributes;
    }
}
