/*
 * Reads optional inputs into one RebarAttributes and outputs it wrapped in a RebarAttributesGoo.
 * Size and grade strings are looked up in the reinforcement catalog in that order, so a match on
 * either can fill in size, grade and bend radius. Radius values given directly are read afterwards
 * and replace the catalog radius. Missing inputs become null or a sentinel: class -1, no numbering
 * series, no phase. A UDA string that fails to parse stops the solve with an error and sets no
 * output.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Catalogs;

namespace GTLink.Components
{
    /// <summary>
    /// This component takes various component options as inputs
    /// and constructs rebar attributes to be used in reinforcement geometry components.
    /// </summary>
    public class RebarAttributesComponent : TeklaComponentBase
    {
        public RebarAttributesComponent() : base(ParamInfos.RebarAttributesComponent) {}

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.Name.Name, ParamInfos.Name.NickName, ParamInfos.Name.Description, GH_ParamAccess.item);
            pManager.AddParameter(new Param_DoubleClickString(ParamInfos.RebarSize, GH_ParamAccess.item, typeof(ReinforcementCatalogComponent)));
            pManager.AddParameter(new Param_DoubleClickString(ParamInfos.RebarGrade, GH_ParamAccess.item, typeof(ReinforcementCatalogComponent)));
            pManager.AddNumberParameter(ParamInfos.RebarRadius.Name, ParamInfos.RebarRadius.NickName, ParamInfos.RebarRadius.Description, GH_ParamAccess.list);
            pManager.AddIntegerParameter(ParamInfos.Class.Name, ParamInfos.Class.NickName, ParamInfos.Class.Description, GH_ParamAccess.item);
            pManager.AddTextParameter(ParamInfos.RebarPrefix.Name, ParamInfos.RebarPrefix.NickName, ParamInfos.RebarPrefix.Description, GH_ParamAccess.item);
            pManager.AddIntegerParameter(ParamInfos.RebarStartNumber.Name, ParamInfos.RebarStartNumber.NickName, ParamInfos.RebarStartNumber.Description, GH_ParamAccess.item);
            pManager.AddParameter(new Param_DoubleClickInteger(ParamInfos.Phase, GH_ParamAccess.item, typeof(PhaseCatalogComponent)));
            pManager.AddTextParameter(ParamInfos.UDAInput.Name, ParamInfos.UDAInput.NickName, ParamInfos.UDAInput.Description, GH_ParamAccess.item);

            // Every input is optional, so the component solves with any subset connected.
            for(int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new RebarAttributesParam(ParamInfos.RebarAttributes, GH_ParamAccess.item));
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var rebarAttr = new RebarAttributes();

            // GetData writes straight into the field by ref; a missing input resets it to null.
            if (!DA.GetData(ParamInfos.Name.Name, ref rebarAttr.Name))
            {
                rebarAttr.Name = null;
            }

            if (!DA.GetData(ParamInfos.RebarSize.Name, ref rebarAttr.Size))
            {
                rebarAttr.Size = null;
            }
            else
            {
                // On a catalog match the catalog's size replaces the typed string and grade and
                // bend radius are filled in; without a match the typed size is kept as is.
                RebarItem rebarItem = Catalog.ReinforcementHelper.GetRebarItem(rebarAttr.Size);

                if (rebarItem != null)
                {
                    rebarAttr.Size = rebarItem.Size;
                    rebarAttr.Grade = rebarItem.Grade;
                    rebarAttr.RadiusValues = new[] { rebarItem.BendRadius };
                }
            }


            // The null branch runs only when the grade input is missing and no grade was set by
            // the size lookup. For example, if the size resolves and the grade input is
            // unconnected, the else branch looks up the catalog grade string again; a match
            // overwrites grade and radius and keeps the size because it is not null.
            if (!DA.GetData(ParamInfos.RebarGrade.Name, ref rebarAttr.Grade) && string.IsNullOrWhiteSpace(rebarAttr.Grade))
            {
                rebarAttr.Grade = null;
            }
            else
            {
                RebarItem rebarItem = Catalog.ReinforcementHelper.GetRebarItem(rebarAttr.Grade);

                if (rebarItem != null)
                {
                    if (rebarAttr.Size == null)
                    {
                        rebarAttr.Size = rebarItem.Size;
                    }

                    rebarAttr.Grade = rebarItem.Grade;
                    rebarAttr.RadiusValues = new[] { rebarItem.BendRadius };
                }
            }

            var radiusValues = new List<double>();

            // A non-empty radius list overrides any bend radius taken from the catalog.
            if (DA.GetDataList(ParamInfos.RebarRadius.Name, radiusValues) && radiusValues.Any())
            {
                rebarAttr.RadiusValues = radiusValues.ToArray();
            }

            if (!DA.GetData(ParamInfos.Class.Name, ref rebarAttr.Class))
            {
                // -1 marks the class as not given.
                rebarAttr.Class = -1;
            }

            string startNumberPrefix = null ;
            var startNumber = 0;

            if (!DA.GetData(ParamInfos.RebarPrefix.Name, ref startNumberPrefix))
            {
                startNumberPrefix = null;
            }

            if (!DA.GetData(ParamInfos.RebarStartNumber.Name, ref startNumber))
            {
                // int.MinValue marks a missing start number so it can be told apart from any
                // connected value.
                startNumber = int.MinValue;
            }

            // No series is created only when there is no prefix and the start number is negative
            // or missing. With prefix "A" and no start number the series is ("A", 1); with start
            // number 5 and no prefix it is (null, 5).
            if (startNumberPrefix == null && startNumber < 0)
            {
                rebarAttr.NumberingSeries = null;
            }
            else
            {
                rebarAttr.NumberingSeries = new Tekla.Structures.Model.NumberingSeries(startNumberPrefix, startNumber > int.MinValue ? startNumber : 1);
            }

            if (!DA.GetData(ParamInfos.Phase.Name, ref rebarAttr.Phase))
            {
                rebarAttr.Phase = null;
            }
            
            string udaString = null;
            // UDAs are parsed only when a string is supplied; otherwise the field is left as
            // constructed.
            if (DA.GetData(ParamInfos.UDAInput.Name, ref udaString))
            {
                try
                {
                    rebarAttr.UDAs = Tools.Attributes.Parse(udaString, true);
                }
                catch (Exception ex)
                {
                    // Returning here skips SetData, so a parse error produces no attributes
                    // output.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"UDA parsing error: {ex.Message}");
                    return;
                }
            }

            DA.SetData(ParamInfos.RebarAttributes.Name, new RebarAttributesGoo(rebarAttr));
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconRebarAttributes;
    }
}
