/*
 * Outputs the child objects of each Tekla model object as a data tree. The base component supplies
 * the objects for each solution, and AssemblyHelper.GetAllChildren collects the children of each
 * one. Each object's children go into their own branch, whose path is the current target path with
 * the object's index appended. Highlighting works on the objects currently held by the output
 * parameter.
 */
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class GetChildrenComponent : DeconstructModelObjectBaseComponent
    {
        /// <summary>
        /// Kept as a field so HighlightObjects and UnHighlightObjects can act on the children this
        /// parameter currently holds.
        /// </summary>
        private TeklaModelObjectParam _childrenOutputParam;
        private int _childrenOutputParamIndex;

        public GetChildrenComponent() : base(ParamInfos.GetChildrenComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The model object input is registered before the base inputs, so it is the first
            // input on the component.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject);
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            _childrenOutputParam = new TeklaModelObjectParam(ParamInfos.TeklaChildren, GH_ParamAccess.tree);
            _childrenOutputParamIndex = pManager.AddParameter(_childrenOutputParam);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var newIteration = DA.Iteration;
            var teklaModelObjectTree = new GH_Structure<TeklaModelObjectGoo>();

            for (int i = 0; i < objects.Count; i++)
            {
                var nestedModelObjects = AssemblyHelper.GetAllChildren(objects[i]);
                // For example, a target path of {0} and the third object (i = 2) give the branch
                // {0;2}, so children of different objects never share a branch.
                var path = DA.ParameterTargetPath(_childrenOutputParamIndex).AppendElement(i);

                teklaModelObjectTree.AppendRange(nestedModelObjects.Select(c => new TeklaModelObjectGoo(c)), path);
            }

            // The whole tree is set in one call, with all the branches built above.
            DA.SetDataTree(_childrenOutputParamIndex, teklaModelObjectTree);
        }

        public override void HighlightObjects() => _childrenOutputParam.HighlightObjects();
        public override void UnHighlightObjects() => _childrenOutputParam.UnHighlightObjects();

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Properties.Resources.IconGetChildren;
    }
}
