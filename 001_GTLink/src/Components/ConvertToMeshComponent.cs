/*
 * Converts each incoming Tekla model object into Rhino meshes and outputs them as a data tree,
 * with one branch for each input object. The solid creation type comes from an optional input that
 * defaults to RAW. After the loop, the component's message shows that type in title case. An
 * object that yields no valid mesh raises an error and gets a branch holding a single null, so
 * branch indices still match the input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Tekla.Structures.Model;

using GTLink.Tools;
using static Tekla.Structures.Model.Solid;

namespace GTLink.Components
{
    public class ConvertToMeshComponent : DeconstructModelObjectBaseComponent
    {
        /// <summary>
        /// Passed to GetMeshes on every solve; nothing in this class reassigns these two flags, so
        /// splitting stays on and recursion stays off.
        /// </summary>
        private bool _recursive = false;
        private bool _splitComponents = true;
        /// <summary>
        /// Captured at registration so that SolveInstance can ask for this output's target path and
        /// write the finished tree to it.
        /// </summary>
        private int _meshParamIndex;

        public ConvertToMeshComponent()
          : base(ParamInfos.ConvertToMeshComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject, typeof(ModelObject));
            pManager.AddParameter(new Types.EnumParam<SolidCreationTypeEnum>(ParamInfos.SolidCreationType, GH_ParamAccess.item, SolidCreationTypeEnum.RAW));
            pManager[pManager.ParamCount - 1].Optional = true;

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterOutputParams(pManager);

            _meshParamIndex = pManager.AddMeshParameter(ParamInfos.SolidMesh.Name, ParamInfos.SolidMesh.NickName, ParamInfos.SolidMesh.Description, GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var iteration = DA.Iteration;
            object userData = null;
            DA.GetData(ParamInfos.SolidCreationType.Name, ref userData);
            // Falls back to RAW when the input is empty or cannot be read as a
            // SolidCreationTypeEnum.
            SolidCreationTypeEnum solidType = userData.ObjectToEnumValue<SolidCreationTypeEnum>() ?? SolidCreationTypeEnum.RAW;
            var tree = new GH_Structure<GH_Mesh>();
            for (int i = 0; i < objects.Count; i++)
            {
                var obj = objects[i];
                var meshes = GeometryTekla2Rhino.GetMeshes(obj, solidType, _splitComponents, _recursive, true)
                    .Where(m => m.IsValid)
                    .Select(m => new GH_Mesh(m))
                    .ToList();
                if (!meshes.Any())
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Couldn't convert " + obj.GetType().ToShortString() + " to Mesh.");
                    // Keeps one null item so the failed object still occupies its own branch at
                    // index i.
                    meshes = new List<GH_Mesh> { null };
                }
                // The object index is appended to the iteration's target path, so iteration path
                // {0} and the third object give branch {0;2}.
                GH_Path p = DA.ParameterTargetPath(_meshParamIndex).AppendElement(i);
                tree.AppendRange(meshes, p);
            }
            // Values outside the enum's defined members show a fixed placeholder instead of a
            // title-cased name.
            string titleCaseSolidType = Enum.IsDefined(typeof(SolidCreationTypeEnum), solidType) ? EnumHelpers.ToTitleCase(solidType.ToString()) : "[Invalid solid type]";
            Message = titleCaseSolidType;

            DA.SetDataTree(_meshParamIndex, tree);
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ModelObjectMesh;
    }
}
