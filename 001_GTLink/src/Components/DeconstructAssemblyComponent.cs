
/*
 * Grasshopper component that splits Tekla assemblies into their name, type, main part, secondaries
 * and full object set. Each solve casts the inputs to assemblies, warns on null or invalid entries
 * and drops the nulls. It then asks AssemblyHelper for each assembly's data. Flat values go to
 * list outputs, while secondaries and all objects go to trees with one branch per assembly, using
 * output indices stored when the outputs were registered.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using Tekla.Structures.Model;
using System.Drawing;
using GTLink.Types;
using System.Collections.Generic;

using System;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;
using GTLink.Properties;
using System.Linq;

namespace GTLink.Components
{
    public class DeconstructAssemblyComponent : DeconstructModelObjectBaseComponent
    {
        /// <summary>
        /// Indices returned at registration, used later to address the two tree outputs and to
        /// build their branch paths.
        /// </summary>
        private int _secondariesOutputParamIndex;
        private int _allObjectsOutputParamIndex;

        /// <inheritdoc cref="TeklaComponentBase(ComponentParamInfo)"/>
        public DeconstructAssemblyComponent()
            : base(ParamInfos.DeconstructAssemblyComponent)
        {

        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The input accepts only Assembly objects, which the cast in SolveInstance depends on,
            // since Cast would throw on any other type.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaAssembly, new Type[] { typeof(Assembly) });
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.AssemblyName.Name, ParamInfos.AssemblyName.NickName, ParamInfos.AssemblyName.Description, GH_ParamAccess.list);
            pManager.AddTextParameter(ParamInfos.AssemblyType.Name, ParamInfos.AssemblyType.NickName, ParamInfos.AssemblyType.Description, GH_ParamAccess.list);
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.AssemblyMainPartOutput, GH_ParamAccess.list));
            // Tree outputs because each assembly yields a variable number of objects.
            _secondariesOutputParamIndex = pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.AssemblySecondariesOutput, GH_ParamAccess.tree, true));
            _allObjectsOutputParamIndex = pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.AssemblyAllObjectsOutput, GH_ParamAccess.tree, true));
            base.RegisterOutputParams(pManager);
        }

        private Attributes GetUDAs(ModelObject obj)
        {
            var hashtable = new System.Collections.Hashtable();
            obj.GetAllUserProperties(ref hashtable);
            return Tools.Attributes.Parse(hashtable);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var iteration = DA.Iteration;

            var assemblies = objects.Cast<Assembly>().ToList();

            // The warning covers both null entries and invalid identifiers, but only null entries
            // are removed next; assemblies with invalid identifiers stay in the list.
            if (assemblies.Any(a => a == null || !a.Identifier.IsValid()))
            {
                var message = "One of the input assemblies is missing or invalid.";
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message);
                assemblies = assemblies.Where(a => a != null).ToList();
            }

            var names = new List<string>(assemblies.Count);
            var types = new List<string>(assemblies.Count);
            var mainParts = new List<ModelObject>(assemblies.Count);
            var secondaries = new GH_Structure<TeklaModelObjectGoo>();
            var allObjectsTree = new GH_Structure<TeklaModelObjectGoo>();

            for (int i = 0; i < assemblies.Count; i++)
            {
                var assembly = assemblies[i];
                names.Add(assembly.Name);
                // The enum value is stored as its name text for the text output.
                types.Add(assembly.GetAssemblyType().ToString());

                var assemblyData = AssemblyHelper.GetAssemblyData(assembly);
                mainParts.Add(assemblyData.MainPart);

                // The branch path is the target path with the loop index appended, so with target
                // {0} the third kept assembly lands at {0;2}. Both trees share this path, so
                // secondaries and all objects line up per assembly.
                var branchPath = DA.ParameterTargetPath(_secondariesOutputParamIndex).AppendElement(i);
                secondaries.AppendRange(assemblyData.Secondaries.Select(s => new TeklaModelObjectGoo(s)), branchPath);
                allObjectsTree.AppendRange(assemblyData.AllObjects.Select(o => new TeklaModelObjectGoo(o)), branchPath);
            }

            // List outputs are addressed by their registered names, so these must match the names
            // used in RegisterOutputParams.
            DA.SetDataList(ParamInfos.AssemblyName.Name, names);
            DA.SetDataList(ParamInfos.AssemblyType.Name, types);
            DA.SetDataList(ParamInfos.AssemblyMainPartOutput.Name, mainParts);
            DA.SetDataTree(_secondariesOutputParamIndex, secondaries);
            DA.SetDataTree(_allObjectsOutputParamIndex, allObjectsTree);
        }

        protected override Bitmap Icon => Resources.DeconstructAssembly;
    }
}
