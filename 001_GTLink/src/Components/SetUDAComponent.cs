/*
 * Writes user-defined attributes to each incoming model object. Each input text string is parsed
 * separately, and object i then receives the set at index i. The last set is reused for any
 * objects beyond the number of sets. When there are more sets than objects, a warning is raised
 * and the extra sets are not applied.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public class SetUDAComponent : DeconstructModelObjectBaseComponent
    {
        public SetUDAComponent() : base(ParamInfos.SetUDAComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject, GH_ParamAccess.list);

            pManager.AddTextParameter(ParamInfos.UDAInput.Name, ParamInfos.UDAInput.NickName, ParamInfos.UDAInput.Description, GH_ParamAccess.list);
            // The input is optional so the component can run with only model objects connected;
            // with no strings it returns without writing anything.
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaModelObject);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            List<string> attributeStrings = new List<string>();
            DA.GetDataList(ParamInfos.UDAInput.Name, attributeStrings);

            if (attributeStrings == null || !attributeStrings.Any())
            {
                return;
            }

            List<Attributes> attributes = new List<Attributes>();
            foreach (string text in attributeStrings)
            {
                Attributes current = null;
                // Blank strings still add a null entry so that later sets keep their index.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    current = Tools.Attributes.Parse(text, false);
                }

                attributes.Add(current);
            }


            // Because the string list was checked to be non-empty, attributes holds at least one
            // entry here, so the index below never goes negative.
            if (attributes.Count > objects.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "There are more sets of input attributes than there are input model objects.\n    If all the input attributes should apply to the same component, they must be in the same text string, separated by newlines (i.e attributes should be grouped as multiline data, NOT as lists).");
            }

            for (int i = 0; i < objects.Count; i++)
            {
                ModelObject modelObject = objects[i];
                // For example, three objects with two sets give indices 0, 1, 1, and three objects
                // with one set give 0, 0, 0.
                Attributes attributes2 = attributes[Math.Min(i, attributes.Count - 1)];
                AttributesIO.SetUDAs(modelObject, attributes2, true);
            }
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconSetUDA;
    }
}
