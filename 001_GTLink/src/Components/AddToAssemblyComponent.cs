using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    /// <summary>
    /// GH Component for adding an object to an assembly
    /// </summary>
    public class AddToAssemblyComponent : DeconstructModelObjectBaseComponent
    {
        /// <summary>
        /// Guid of the Tekla Structures plugin running the component; when set, changes are not committed by the component
        /// </summary>
        public string TSPluginGuid { get; set; }

        /// <summary>
        /// Plugin configuration value for adding object as child assembly or a part
        /// </summary>
        protected bool _addAsSubAssemblies;
        /// <summary>
        /// This is passed as the enabled flag of the creation-mode menu item.
        /// </summary>
        protected bool _addAsSubAssembliesEnabled = true;

        /// <summary>
        /// Constructor for the component, inherits specifications from DeconstructModelObjectBaseComponent
        /// </summary>
        public AddToAssemblyComponent()
            : base
            (
                ParamInfos.AddToAssemblyComponent
            )
        {
            // The label is set from the start, so a new component shows "As parts" before its
            // first solve.
            SetAssemblyCreationTypeMessage();
        }

        /// <summary>
        /// Adds component selection path, for adding objects to an assemly as children or parts
        /// </summary>
        /// <param name="menu"></param>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendSeparator(menu);

            var menu_item = Menu_AppendItem(menu, ParamInfos.AssemblyCreationMode.Name, new EventHandler(AssemblyCreationModeMenuItem_Clicked), _addAsSubAssembliesEnabled, _addAsSubAssemblies);
            menu_item.ToolTipText = ParamInfos.AssemblyCreationMode.Description;
        }

        /// <summary>
        /// Method for setting and checking what input type to use when adding objects and updating the message
        /// </summary>
        private void AssemblyCreationModeMenuItem_Clicked(object sender, EventArgs e)
        {
            // The undo event is recorded before the toggle, so undo restores the previous mode.
            RecordUndoEvent(ParamInfos.AssemblyCreationMode.Name + " Changed");
            _addAsSubAssemblies = !_addAsSubAssemblies;
            SetAssemblyCreationTypeMessage();
            // The solution is re-run so the outputs follow the new creation mode straight away.
            ExpireSolution(true);
        }

        /// <summary>
        /// Inherited method to write the component state.
        /// Writes chosen assembly creation type into GH file,
        /// therefore current value is kept between sessions
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key must match the one used in Read, or saved files reopen in the default mode.
            writer.SetBoolean(ParamInfos.AssemblyCreationMode.SaveName, _addAsSubAssemblies);
            return base.Write(writer);
        }

        /// <summary>
        /// Inherited method to read the component state
        /// Reads last saved assembly creation type representing the
        /// GH file last state
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // If the file has no saved mode, the field keeps its current value. The label is
            // refreshed because the constructor ran before the value was read.
            reader.TryGetBoolean(ParamInfos.AssemblyCreationMode.SaveName, ref _addAsSubAssemblies);
            SetAssemblyCreationTypeMessage();
            return base.Read(reader);
        }

        /// <summary>
        /// Sets the message based on assembly creation mode
        /// </summary>
        private void SetAssemblyCreationTypeMessage()
        {
            Message = _addAsSubAssemblies ? "As sub-assemblies" : "As parts";
        }

        /// <summary>
        /// Inherited method to register the component's input parameters.
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaAssembly, GH_ParamAccess.list, typeof(Assembly));
            pManager.AddParameter(new Types.TeklaModelObjectParam(ParamInfos.TeklaAssemblableOrAssembly,
                GH_ParamAccess.list, new Type[] { typeof(IAssemblable), typeof(Assembly) }));
        }

        /// <summary>
        /// Inherited method to define output parameter(s) for the GH-Component
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaAssembly);
        }

        /// <summary>
        /// Main function of component, adds Tekla Structures objects to an assembly. Inputs
        /// defined assembly and array of Tekla Structures objects to add that objects in the array
        /// will be added to the selected assembly.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            // The input tree is read whole so that each branch can be paired with one assembly by
            // its position.
            GH_Structure<GH_Goo<ModelObject>> input = null;
            if (!DA.GetDataTree(ParamInfos.TeklaAssemblableOrAssembly.Name, out input) ||
                input == null || !input.Any()) // null/empty pre-check in GetDataTree does not work in a consistent way
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                    "No object provided to add to assembly.");
                return;
            }

            // Branch i is added to assembly i. An assembly without a matching branch is skipped,
            // and branches beyond the assembly count are ignored.
            for (int i = 0; i < objects.Count; i++)
            {
                var parentAssembly = objects[i] as Assembly;
                var objPath = input.Branches.ElementAtOrDefault(i);

                if (objPath is null)
                    continue;

                // A single null item rejects its whole branch, so that assembly is left unchanged.
                if (objPath.Any(a => a is null))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                                "Input object is null or not assemblable");
                    continue;
                }

                // Selecting the assembly loads its current state before parts are read from it or
                // changed.
                parentAssembly.Select();
                foreach (var obj in objPath.Select(p => p.Value))
                {
                    // An assembly input is always nested as a child, whatever the creation mode
                    // is.
                    if (obj is Assembly childAssembly)
                    {
                        parentAssembly.Add(childAssembly);
                        continue;
                    }

                    // If the object is the parent's current main part, the first secondary part
                    // becomes the main part before removal. If there are no secondaries, the main
                    // part stays unchanged.
                    if (((Tekla.Structures.Model.Object)parentAssembly.GetMainPart()).Identifier.Equals(((Tekla.Structures.Model.Object)obj).Identifier))
                    {
                        var newMainPart = parentAssembly.GetSecondaries().ToArray().FirstOrDefault() as Part;
                        if (newMainPart != null)
                        {
                            parentAssembly.SetMainPart(newMainPart);
                        }
                    }

                    // The object is removed first so that it ends up in the parent only once,
                    // whether it was already there or not.
                    parentAssembly.Remove(obj); // make sure part is removed from previous assembly

                    // In sub-assembly mode the part is taken out of its own assembly, and that
                    // change is saved. The assembly the part then reports is nested as a child
                    // instead of the bare part.
                    if (_addAsSubAssemblies && obj is Part assemblyAsPart)
                    {
                        var partsParentAssembly = assemblyAsPart.GetAssembly();
                        partsParentAssembly.Remove(assemblyAsPart);
                        partsParentAssembly.Modify();

                        var newAssembly = assemblyAsPart.GetAssembly();
                        parentAssembly.Add(newAssembly);
                    }
                    else
                        parentAssembly.Add(obj as IAssemblable);
                }
                // One Modify per assembly saves every addition and removal made for its branch.
                parentAssembly.Modify();
            }

            // Inside a Tekla Structures plugin the commit is left to the plugin. Standalone, the
            // component commits all assemblies at once after the loop.
            if (TSPluginGuid == null) ModelInteractor.CommitChanges();
        }
        protected override void AfterSolveInstance()
        {
            // The mode label is applied again after every solve, so it keeps showing the current
            // creation mode.
            SetAssemblyCreationTypeMessage();
            base.AfterSolveInstance();
        }

        /// <summary>
        /// Sets the exposure for the user interface.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Returns the icon (24px/48px) for current component.
        /// </summary>
        protected override Bitmap Icon => Properties.Resources.AddToAssembly;
    }
}
