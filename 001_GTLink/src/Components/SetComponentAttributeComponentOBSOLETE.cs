/*
 * Writes attribute values onto existing Tekla components and commits each change to the model.
 * Each non-blank input string is parsed into one Tools.Attributes set. Sets are matched to
 * components by index, and the last set is reused for any components past the end of the list.
 * Every double, int or string value is written with SetAttribute, and then connections and details
 * take position type, detail type and direction fields from the same set before Modify is called.
 * All model writes run between SolvingStarted and SolvingFinished, with the latter in a finally
 * block.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;
using Tekla.Structures;
using Tekla.Structures.Model;
using System.Collections.Generic;
using GTLink.Tools;
using GTLink.Properties;
using System.Linq;
using Tekla.Structures.Catalogs;

namespace GTLink.Components
{
    public class SetComponentAttributeComponentOBSOLETE : DeconstructModelObjectBaseComponent
    {
        public SetComponentAttributeComponentOBSOLETE()
            : base(ParamInfos.SetComponentAttributeComponent) { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterModelObjectInputParam(pManager, ParamInfos.TeklaComponent, typeof(BaseComponent));
            pManager.AddTextParameter(ParamInfos.ComponentAttributes.Name, ParamInfos.ComponentAttributes.NickName, ParamInfos.ComponentAttributes.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaComponent);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var components = objects.Cast<BaseComponent>().ToList();
            var tmpValue = new List<string>();

            DA.GetDataList(ParamInfos.ComponentAttributes.Name, tmpValue);
            // With no attribute text at all, the method returns before touching any component.
            if (tmpValue == null || !tmpValue.Any()) return;
            var attributes = new List<Tools.Attributes>();
            foreach (var val in tmpValue)
            {
                Tools.Attributes attribute = null;
                // A blank string still adds a null entry, which keeps each set's index aligned
                // with its component.
                if (!string.IsNullOrWhiteSpace(val))
                {
                    attribute = Tools.Attributes.Parse(val, false);
                }
                attributes.Add(attribute);
            }
            // More sets than components only produces a warning, and the extra sets are never
            // read.
            if (attributes.Count > objects.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "There are more sets of input attributes than there are input components.\n    If all the input attributes should apply to the same component, they must be in the same text string, separated by newlines (i.e attributes should be grouped as multiline data, NOT as lists).");
            }
            try
            {
                TeklaSolverService.SolvingStarted();
                for (int i = 0; i < objects.Count; i++)
                {
                    var comp = components[i];
                    // check if we don't have any more attributes left
                    var attribs = attributes[Math.Min(i, attributes.Count - 1)];
                    // The index is clamped to the last set. With three components and one string,
                    // all three use set 0. A null set skips its component entirely, including
                    // Modify.
                    if (attribs == null) continue;
                    // Values of any type other than double, int or string are skipped without a
                    // message.
                    foreach (var item in attribs)
                    {
                        // item is string key, object value
                        if (item.Value is double)
                        {
                            comp.SetAttribute(item.Key, (double)item.Value);
                        }
                        else if (item.Value is int)
                        {
                            comp.SetAttribute(item.Key, (int)item.Value);
                        }
                        else if (item.Value is string)
                        {
                            comp.SetAttribute(item.Key, (string)item.Value);
                        }
                    }

                    // There are additional attributes to be set for the connections and details
                    if (comp is Connection)
                    {
                        // These run after the generic loop, so position_type and zsuunta have
                        // already been written as plain attributes as well.
                        ApplyPositionTypeAndDirection(comp as Connection, attribs);
                    }
                    else if (comp is Detail)
                    {
                        ApplyDetailTypeAndDirection(comp as Detail, attribs);
                    }

                    // Modify pushes the changed attributes and properties into the Tekla model;
                    // without this call the edits are not applied there.
                    comp.Modify(); 
                }
            }
            finally
            {
                TeklaSolverService.SolvingFinished();
            }
        }

        private void ApplyPositionTypeAndDirection(Connection connection, Tools.Attributes attributes)
        {
            if (attributes.ContainsKey("position_type") && attributes["position_type"] is int)
            { 
                // The int is cast straight to PositionTypeEnum by its numeric value, with no range
                // check.
                connection.PositionType = (PositionTypeEnum)attributes["position_type"];
            }

            // Only the presence of an int under this key matters; its value is not read here. The
            // connection is told to take its direction from the attribute file.
            if (attributes.ContainsKey("zsuunta") && attributes["zsuunta"] is int)
            {
                connection.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTE_FILE;
            }
        }

        private void ApplyDetailTypeAndDirection(Detail detail, Tools.Attributes attributes)
        {
            if (attributes.ContainsKey("detail_type") && attributes["detail_type"] is int)
            {
                // detail_type is applied only to details; connections have no matching step.
                detail.DetailType = (DetailTypeEnum)attributes["detail_type"];
            }

            if (attributes.ContainsKey("position_type") && attributes["position_type"] is int)
            { 
                detail.PositionType = (PositionTypeEnum)attributes["position_type"];
            }

            // Same presence-only check as for connections: the detail then takes its direction
            // from the attribute file.
            if (attributes.ContainsKey("zsuunta") && attributes["zsuunta"] is int)
            {
                detail.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTE_FILE;
            }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override Bitmap Icon
        {
            get { return Resources.IconSetComponentAttribute; }
        }
    }
}
