/*
 * Converts each input Tekla model object into Rhino meshes and outputs them as a data tree with
 * one branch per object. SolveInstance receives the objects already gathered by the base component
 * and asks GeometryTekla2Rhino.GetMeshes for smart-solid meshes. It drops invalid meshes and
 * appends the rest under the path {iteration; object index}. The mesh output index is stored
 * during output registration, so that registration must run before any solve.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Tools;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.Solid;
using GTLink.Properties;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Runtime;

namespace GTLink.Components
{
    public class ConvertToMeshComponentOBSOLETE : DeconstructModelObjectBaseComponent
    {
        private bool _recursive;
        private int _meshParamIndex;
        /// <summary>
        /// _recursive and _splitComponents are passed straight through as flags to GetMeshes for
        /// every object.
        /// </summary>
        private bool _splitComponents = true;
        public ConvertToMeshComponentOBSOLETE()
            : base(ParamInfos.ConvertToMeshComponent)
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject, typeof(ModelObject));
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterOutputParams(pManager);
            // Base outputs are registered first, so the mesh output's index comes after theirs and
            // is kept in a field rather than assumed.
            _meshParamIndex = pManager.AddMeshParameter(ParamInfos.SolidMesh.Name, ParamInfos.SolidMesh.NickName, ParamInfos.SolidMesh.Description, GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            int index = DA.Iteration;
            var allMeshes = new GH_Structure<GH_Mesh>();
            for (int i = 0; i < objects.Count; i++)
            {
                ModelObject item = objects[i];
                var sortedMeshes = GeometryTekla2Rhino.GetMeshes(item, SolidCreationTypeEnum.SMART, _splitComponents, _recursive, true) // default is smart solid
                   .Where(m => m.IsValid).Select(m => new GH_Mesh(m))
                   .ToList();
                // An object with no valid mesh still gets a branch holding one null. In iteration
                // 2, if only objects 0 and 2 convert, paths {2;0}, {2;1} and {2;2} all exist.
                if (!sortedMeshes.Any())
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Couldn't convert " + item.GetType().ToShortString() + " to Mesh.");
                    sortedMeshes = new List<GH_Mesh>() { null }; // add some null to our output, so the indices stay the same (can't set data at index with no items in list)
                }
                allMeshes.AppendRange(sortedMeshes, new GH_Path(index, i));
            }
            // all objects done 
            DA.SetDataTree(_meshParamIndex, allMeshes);
        }

        public override GH_Exposure Exposure
        {
            // Hidden exposure keeps the component off the Grasshopper toolbar.
            get { return GH_Exposure.hidden; }
        }


        protected override Bitmap Icon
        {
            get { return Resources.ModelObjectMesh; }
        }
    }
}
