/*
 * Reads every user-defined attribute of each incoming model object and outputs one attribute
 * collection per object, in input order. Properties are fetched into a Hashtable and converted
 * with Tools.Attributes.Parse. For component objects, each entry that parsed as a string is then
 * read again through GetAttribute and its value replaced.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using GTLink.Components;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public class GetAllUDAsComponent : DeconstructModelObjectBaseComponent
    {
        public GetAllUDAsComponent() : base(ParamInfos.GetAllUDAsComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject);

            // Base class inputs are registered after the model object input, so the model object
            // stays the first input.
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.UDAsOutput.Name, ParamInfos.UDAsOutput.NickName, ParamInfos.UDAsOutput.Description, GH_ParamAccess.list);
        }

        /// <summary>
        /// The base class supplies the model objects already taken from the input; this override
        /// only reads their attributes.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            List<Attributes> outputData = new List<Attributes>();

            foreach (ModelObject modelObject in objects)
            {
                System.Collections.Hashtable propHashTable = new System.Collections.Hashtable();
                modelObject.GetAllUserProperties(ref propHashTable);
                Attributes attributes = Tools.Attributes.Parse(propHashTable);

                if (modelObject is Tekla.Structures.Model.BaseComponent)
                {
                    Tekla.Structures.Model.BaseComponent component = modelObject as Tekla.Structures.Model.BaseComponent;
                    // The loop iterates a copy made by ToList because it writes back into
                    // attributes through the indexer. Changing a collection while enumerating it
                    // directly would break the enumeration.
                    foreach (var attribute in attributes.ToList())
                    {
                        if (attribute.Value is string)
                        {
                            // The value starts empty, and whatever GetAttribute leaves in it
                            // replaces the entry.
                            string value = "";
                            component.GetAttribute(attribute.Key, ref value);
                            attributes[attribute.Key] = value;
                        }
                    }
                }

                outputData.Add(attributes);
            }


            DA.SetDataList(ParamInfos.UDAsOutput.Name, outputData);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconGetAllUDAs;
    }
}
