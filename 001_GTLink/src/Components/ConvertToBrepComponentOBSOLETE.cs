/*
 * Converts each Tekla model object that the base class passes in into Rhino Breps and outputs them
 * as one data tree. Each object gets its own branch, keyed by the solve iteration and the object's
 * position in the input list. An object that yields no valid Brep gets an error message and a
 * single null item. The component is hidden from the toolbar.
 */
using System.Collections.Generic;
using System.Linq;

using Tekla.Structures.Model;

using Grasshopper.Kernel;

using Rhino;
using Rhino.Collections;
using Rhino.Geometry;

using GTLink.Tools;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace GTLink.Components
{
    public class ConvertToBrepComponentOBSOLETE : DeconstructModelObjectBaseComponent
    {
        /// <summary>
        /// Neither flag is changed in the shown code, so conversion always runs with recursion off
        /// and component splitting on.
        /// </summary>
        bool _recursive;
        int _brepParamIndex;
        bool _splitComponents = true;

        /// <summary>
        /// Each implementation of GH_Component must provide a public constructor that calls the base class constructor.
        /// </summary>
        public ConvertToBrepComponentOBSOLETE()
          : base(ParamInfos.ConvertToBrepComponent)
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject, typeof(ModelObject));
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            base.RegisterOutputParams(pManager);
            // The returned index is kept so SolveInstance can write the whole tree by index rather
            // than by name.
            _brepParamIndex = pManager.AddBrepParameter(ParamInfos.SolidBrep.Name, ParamInfos.SolidBrep.NickName, ParamInfos.SolidBrep.Description, GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var iteration = DA.Iteration;
            var treeBreps = new GH_Structure<GH_Brep>();
            for (int i = 0; i < objects.Count; i++)
            {
                var obj = objects[i];

                // Invalid Breps are dropped before wrapping, so an object whose only results are
                // invalid counts as not converted.
                var converted = GeometryTekla2Rhino.GetBreps(obj, Solid.SolidCreationTypeEnum.NORMAL, _splitComponents, _recursive, true).Where(b => b.IsValid).Select(b => new GH_Brep(b)).ToList();
                if (!converted.Any())
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Couldn't convert {obj.GetType().ToShortString()} to Brep.");
                    // A null item keeps the branch present, so branch paths still match input
                    // positions when a conversion fails.
                    converted = new List<GH_Brep>() { null };
                }

                // The path is {iteration; object index}; for example, the fourth object in the
                // third iteration lands in branch {2;3}.
                treeBreps.AppendRange(converted, new GH_Path(new int[] { iteration, i }));
            }

            DA.SetDataTree(_brepParamIndex, treeBreps);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.ModelObjectBrep; }
        }
    }
}
