/*
 * Provides the shared base for the legacy part readers (beam, item, plate). It adds a profile text
 * output and a helper that fills it. Subclasses register their own parameters and then call into
 * this class, and their SolveInstance calls SolvePartAttributes after writing their geometry.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public abstract class GetPartComponentOBSOLETE : DeconstructModelObjectBaseComponent
    {
        public GetPartComponentOBSOLETE(GH_InstanceDescription info) : base(info)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The base outputs are registered before Profile, so the profile output always comes
            // after them.
            base.RegisterOutputParams(pManager);
            pManager.AddTextParameter(
                Tools.ParamInfos.Profile.Name,
                Tools.ParamInfos.Profile.NickName,
                Tools.ParamInfos.Profile.Description,
                GH_ParamAccess.list);
        }

        /// <summary>
        /// Casts each object to Part, so every object passed in must be a Part. The resulting list
        /// stays index-aligned with the input objects.
        /// </summary>
        protected void SolvePartAttributes(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            // Profile
            var profiles = objects.Cast<Part>().Select(p => p.Profile.ProfileString);
            DA.SetDataList(Tools.ParamInfos.Profile.Name, profiles);
        }
    }
}
