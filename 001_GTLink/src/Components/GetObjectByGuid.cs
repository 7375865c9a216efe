/*
 * Looks up Tekla model objects by Guid and hands them to the collector base class, which outputs
 * them as a tree. Each input Guid is wrapped in an Identifier and selected from the current model.
 * Guids that cannot be resolved produce an error message and a null entry rather than being
 * dropped. Because ShouldCollectObjects is not overridden here, every solve repeats the lookup.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using Tekla.Structures;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class GetObjectByGuid : ObjectCollectorBase
    {
        public GetObjectByGuid() : base(ParamInfos.GetObjectByGuid) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_Guid() { Name = ParamInfos.Guid.Name, NickName = ParamInfos.Guid.NickName, Description = ParamInfos.Guid.Description, Access = GH_ParamAccess.list });
        }
        protected override IList<ModelObject> GetObjects(IGH_DataAccess DA)
        {
            var outputList = new List<ModelObject>();
            var inputGuids = new List<Guid>();
            DA.GetDataList(ParamInfos.Guid.Name, inputGuids);
            foreach (var guid in inputGuids)
            {
                var identifier = new Identifier(guid);
                var modelObject = ModelInteractor.Model.SelectModelObject(identifier);
                // The object is added before the null check, so unresolved Guids still occupy
                // their position and outputs stay aligned with inputs.
                outputList.Add(modelObject);
                if (modelObject is null)
                {
                    // An empty Guid gets a generic message, since there is no meaningful value to
                    // report.
                    if (guid == Guid.Empty)
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "There's an invalid or empty Guid in the input");
                    else
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Didn't find an object with the Guid \"" + guid.ToString() +"\"");
                }
            }

            return outputList;
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override Bitmap Icon => Properties.Resources.ObjectsByGUID;
    }
}
