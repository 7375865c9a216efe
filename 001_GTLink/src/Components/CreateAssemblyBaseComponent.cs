/*
 * Shared input handling for the components that build assemblies or cast units. It reads the main
 * parts, the secondary object tree and the names into one AssemblySolverInput, and marks empty or
 * bad input on the returned SolverInputs. A context-menu toggle chooses whether secondaries are
 * added as sub-assemblies; the toggle can be undone, re-runs the solution, and is saved with the
 * file. The subclass sets _assemblyTargetType, which is checked against each main part's current
 * assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    /// <summary>
    /// Base of the components that create assemblies or cast units from a main part and secondary objects.
    /// </summary>
    public abstract class CreateAssemblyBaseComponent : CreateModelObjectComponent
    {
        /// <summary>
        /// The assembly type the subclass creates; main parts that make another type get a warning.
        /// </summary>
        protected Assembly.AssemblyTypeEnum _assemblyTargetType;

        /// <summary>
        /// Add secondary parts with their own assemblies, as sub-assemblies, instead of as parts
        /// </summary>
        protected bool _addAsSubAssemblies;

        protected CreateAssemblyBaseComponent(GH_InstanceDescription info) : base(info)
        {
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendSeparator(menu);
            // The menu item's check mark shows the current _addAsSubAssemblies value.
            Menu_AppendItem(menu, ParamInfos.AssemblyCreationMode.Name, AssemblyCreationModeMenuItem_Clicked, true, _addAsSubAssemblies)
                .ToolTipText = ParamInfos.AssemblyCreationMode.Description;
        }

        private void AssemblyCreationModeMenuItem_Clicked(object sender, EventArgs e)
        {
            // The undo event is recorded before the flag flips, so undo restores the previous
            // mode.
            RecordUndoEvent(ParamInfos.AssemblyCreationMode.Name + " Changed");
            _addAsSubAssemblies = !_addAsSubAssemblies;
            // Re-solves so the assemblies are rebuilt in the new mode.
            ExpireSolution(true);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean(ParamInfos.AssemblyCreationMode.SaveName, _addAsSubAssemblies);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // TryGetBoolean is used so a file saved without this key still reads.
            reader.TryGetBoolean(ParamInfos.AssemblyCreationMode.SaveName, ref _addAsSubAssemblies);
            return base.Read(reader);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // These three inputs are registered before the base class's inputs, so they come first
            // on the component. Main parts accept only Part objects.
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.AssemblyMainPart, GH_ParamAccess.list, typeof(Part)));
            pManager[pManager.ParamCount - 1].Optional = true;
            // Secondaries are a tree, so each branch can hold the set of objects for one assembly.
            // They accept assemblable objects and whole assemblies.
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.AssemblySecondaries, GH_ParamAccess.tree, typeof(IAssemblable), typeof(Assembly)));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.AssemblyName.Name, ParamInfos.AssemblyName.NickName, ParamInfos.AssemblyName.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            base.RegisterInputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            // Both flags start false and are raised below; the caller decides what an empty or bad
            // input means.
            var result = new SolverInputs(false, false);

            var mainPartGoos = new List<GH_Goo<ModelObject>>();
            // A missing or empty main part list only marks the input as empty; reading continues
            // so secondaries and names are still collected.
            if (!DA.GetDataList(ParamInfos.AssemblyMainPart.Name, mainPartGoos) || !mainPartGoos.Any())
                result.EmptyInputs = true;

            // Items that are not Part objects become null here, which the next check reports.
            var mainParts = mainPartGoos.Select(g => g?.Value as Part).ToList();
            if (mainParts.Any(p => p == null))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ParamInfos.AssemblyMainPart.Name + " input is null or invalid.");
                result.BadInputs = true;
            }
            else if (mainParts.Any(p => p.GetAssembly()?.GetAssemblyType() != _assemblyTargetType))
            {
                // A main part with no assembly (GetAssembly returns null) also counts as not
                // matching the target type. This is only a remark and does not mark the input bad.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Some main parts don't make a " + _assemblyTargetType + ".");
            }

            // Each branch of the secondaries becomes its own list, with null items removed.
            DA.GetDataTree(ParamInfos.AssemblySecondaries.Name, out GH_Structure<GH_Goo<ModelObject>> secondaries);
            var names = new List<string>();
            // Names are optional; without them the list stays empty.
            DA.GetDataList(ParamInfos.AssemblyName.Name, names);

            result.Add(new AssemblySolverInput
            {
                MainParts = mainParts,
                Secondaries = secondaries?.Branches.Select(b => b.Where(g => g?.Value != null).Select(g => g.Value).ToList()).ToList(),
                Names = names,
                AddAsSubAssemblies = _addAsSubAssemblies
            });
            return result;
        }
    }
}
