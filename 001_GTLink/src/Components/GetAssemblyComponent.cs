/*
 * Returns, for each input Tekla model object, either its direct assembly or an ancestor assembly
 * picked by a per-object integer level. The objects arrive already extracted by the base class.
 * Level 0 gives the direct assembly, a positive level climbs that many parents upward, and a
 * negative level counts down from the topmost assembly. The output list keeps one entry per input
 * object, null where no assembly exists at the requested level. Highlight requests from the base
 * class are passed on to the assembly output parameter.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class GetAssemblyComponent : DeconstructModelObjectBaseComponent
    {
        /// <summary>
        /// Kept as a field so the highlight overrides can reach the output parameter created during
        /// registration.
        /// </summary>
        private TeklaModelObjectParam _assemblyOutputParam;

        public GetAssemblyComponent() : base(ParamInfos.GetAssemblyComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            base.RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject, GH_ParamAccess.list);
            pManager.AddIntegerParameter(
                ParamInfos.AssemblyLevel.Name,
                ParamInfos.AssemblyLevel.NickName,
                ParamInfos.AssemblyLevel.Description,
                GH_ParamAccess.list,
                0
                );
            base.RegisterInputParams(pManager);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            _assemblyOutputParam=new TeklaModelObjectParam(ParamInfos.TeklaAssembly,GH_ParamAccess.list);
            pManager.AddParameter(_assemblyOutputParam);
        }
        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            List<Assembly> outputAssemblies = new List<Assembly>();
            var assemblyLevels = new List<GH_Integer>();
            // A failed read and an empty list both fall back to a single level of 0, so every
            // object gets its direct assembly.
            if(!DA.GetDataList(ParamInfos.AssemblyLevel.Name,assemblyLevels)|| !assemblyLevels.Any())
            {
                //This is in case the assembly level input is blank
                assemblyLevels.Add(new GH_Integer(0));
            }
            var assembliesLevels = assemblyLevels.Select(l => l.Value);
            for (int i =0;i< objects.Count;i++)
            {
                var inputObject = objects[i];
                int assemblyLevel = assembliesLevels.ElementAtOrLast(i); //choose the same index as the object index or the last assblylevel value if there are more objects than assemblylevels
                var returnAssembly = AssemblyHelper.GetAssembly(inputObject); //Get the direct assembly of the input
                // Each step replaces the assembly with its parent. If the chain ends before the
                // count reaches zero, the loop stops with returnAssembly null, so a too-large
                // positive level outputs null.
                if (assemblyLevel >0)
                {//going to the parent assemblies
                    for (int distance = assemblyLevel; distance > 0 && returnAssembly != null; returnAssembly = returnAssembly.GetAssembly(), distance--) { }
                }
                if (assemblyLevel < 0)
                {
                    List<Assembly> assemblies = new List<Assembly>();
                    // Collects the chain from the direct assembly upward, so the last element is
                    // the topmost assembly. For example, with chain [A, B, C], level -1 yields C,
                    // level -3 yields A, and level -4 exceeds the count of 3 and yields null.
                    for (;returnAssembly != null; returnAssembly = returnAssembly.GetAssembly())
                    {
                        assemblies.Add(returnAssembly);
                    }
                    assemblyLevel = Math.Abs(assemblyLevel);
                    if (assemblyLevel <= assemblies.Count)
                    {
                        returnAssembly = assemblies[assemblies.Count- assemblyLevel];
                    }
                    else
                    {
                        returnAssembly = null; //In this case it should return null, because there are less parent assemblies than the level value
                    }
                }
                // Null results are added too, so output index i always matches input object i.
                outputAssemblies.Add(returnAssembly);
            }

            DA.SetDataList(ParamInfos.TeklaAssembly.Name, outputAssemblies);
        }

        public override void HighlightObjects()
        {
            _assemblyOutputParam.HighlightObjects();
        }
        public override void UnHighlightObjects()
        {
            _assemblyOutputParam.UnHighlightObjects();
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Properties.Resources.IconGetAssembly;
    }
}
