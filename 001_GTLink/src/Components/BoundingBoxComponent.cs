/*
 * Computes Rhino boxes that enclose the vertices of Tekla model objects, either one box per object
 * or a single box around all of them. A context-menu toggle picks the mode; the flag is saved to
 * and loaded from the Grasshopper file and is shown as the component message. Each box is aligned
 * to an input plane when one is supplied; otherwise the object's own coordinate system is used,
 * taken from the main part for assemblies. Vertices come from GeometryTekla2Rhino using the chosen
 * solid creation type, which defaults to RAW.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Model;
using Plane = Rhino.Geometry.Plane;

namespace GTLink.Components
{
    public class BoundingBoxComponent : DeconstructModelObjectBaseComponent
    {
        /// <summary>
        /// When true, SolveInstance builds one box around every input object's vertices; when
        /// false, it builds one box per object, in input order.
        /// </summary>
        private bool _unionBox;
        /// <summary>
        /// Passed to the menu item as its enabled state.
        /// </summary>
        private bool _unionBoxEnabled = true;

        public BoundingBoxComponent() : base(ParamInfos.BoundingBoxComponent)
        {
            // Sets the message at construction so the canvas shows the mode before the first
            // solve.
            SetUnionBoxMessage();
        }

        /// <summary>
        /// Adds a Separator and the create union box option.
        /// </summary>
        /// <param name="menu">The component context menu.</param>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, ParamInfos.CreateUnionBox.Name, CreateUnionBoxMenuItem_Clicked, _unionBoxEnabled, _unionBox).ToolTipText = ParamInfos.CreateUnionBox.Description;
        }

        /// <summary>
        /// Handles the click on Create Union Box context menu option.
        /// </summary>
        private void CreateUnionBoxMenuItem_Clicked(object sender, EventArgs e)
        {
            // The undo record is taken before the flag flips, so undo returns to the previous
            // mode.
            RecordUndoEvent(ParamInfos.CreateUnionBox.Name + " Changed");
            _unionBox = !_unionBox;
            SetUnionBoxMessage();
            // Expiring the solution reruns SolveInstance, so the output switches to the new mode
            // at once.
            ExpireSolution(true);
        }

        /// <summary>
        /// Writes the settings to the component file (.ghx or .gh).
        /// </summary>
        /// <returns>True on success; otherwise, false.</returns>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key must match the one used in Read, or saved files reopen in the default mode.
            writer.SetBoolean(ParamInfos.CreateUnionBox.SaveName, _unionBox);
            return base.Write(writer);
        }

        /// <summary>
        /// Reads the settings from the component file (.ghx or .gh).
        /// </summary>
        /// <returns>True on success; otherwise, false.</returns>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // TryGetBoolean leaves _unionBox unchanged if the key is absent, so the constructor's
            // value stays. The message is set again because the constructor set it before the
            // stored value was read.
            reader.TryGetBoolean(ParamInfos.CreateUnionBox.SaveName, ref _unionBox);
            SetUnionBoxMessage();
            return base.Read(reader);
        }

        /// <summary>
        /// Sets the component message to "Union Box" or "Per Object" - depending on option.
        /// </summary>
        private void SetUnionBoxMessage()
        {
            Message = _unionBox ? "Union Box" : "Per Object";
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The model object input is registered first and takes a whole list, because union
            // mode needs every object at once.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaModelObject, GH_ParamAccess.list);
            base.RegisterInputParams(pManager);

            pManager.AddPlaneParameter(ParamInfos.Plane.Name, ParamInfos.Plane.NickName, ParamInfos.Plane.Description, GH_ParamAccess.item);
            // Optional so the plane can be omitted; the box then follows each object's coordinate
            // system.
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new EnumParam<Tekla.Structures.Model.Solid.SolidCreationTypeEnum>(ParamInfos.SolidCreationType, Tekla.Structures.Model.Solid.SolidCreationTypeEnum.RAW));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBoxParameter(ParamInfos.Box.Name, ParamInfos.Box.NickName, ParamInfos.Box.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            Plane plane = new Plane();
            bool useManualPlane = false;
            // The flag is set when no plane arrives or the plane equals a default-constructed
            // Plane. In that case the plane is later taken from the objects.
            if (!DA.GetData(ParamInfos.Plane.Name, ref plane) || plane == new Plane())
                useManualPlane = true;

            object solidCreationTypeAsObject = null;
            DA.GetData(ParamInfos.SolidCreationType.Name, ref solidCreationTypeAsObject);
            // If the input cannot be turned into the enum, the null result falls back to RAW.
            Tekla.Structures.Model.Solid.SolidCreationTypeEnum solidCreationType = solidCreationTypeAsObject.ObjectToEnumValue<Tekla.Structures.Model.Solid.SolidCreationTypeEnum>() ?? Tekla.Structures.Model.Solid.SolidCreationTypeEnum.RAW;

            List<Box> boxes = new List<Box>();
            if (_unionBox)
            {
                // In union mode the single box uses the coordinate system of the first object in
                // the list.
                if (useManualPlane)
                    plane = GetRhinoPlane(objects.First());
                // SelectMany joins every object's vertices into one sequence, so the box encloses
                // all of them in the chosen plane.
                var pts = objects.SelectMany(obj => GeometryTekla2Rhino.GetVertices(obj, solidCreationType, true).Select(p => p.GetRhinoPoint()));
                boxes.Add(new Box(plane, pts));
            }
            else
            {
                foreach (var obj in objects)
                {
                    // Each object gets its own plane here, so boxes of differently oriented parts
                    // follow their own axes.
                    if (useManualPlane)
                        plane = GetRhinoPlane(obj);

                    var pts = GeometryTekla2Rhino.GetVertices(obj, solidCreationType, true).Select(p => p.GetRhinoPoint());
                    boxes.Add(new Box(plane, pts));
                }
            }

            SetUnionBoxMessage();
            DA.SetDataList(ParamInfos.Box.Name, boxes);
        }

        private Plane GetRhinoPlane(ModelObject obj)
        {
            Plane plane = new Plane();
            // For an assembly the main part's coordinate system is used; if GetMainPart returns
            // null, the assembly's own is used.
            var coordSys = ((obj is Assembly assembly) ? assembly.GetMainPart() ?? obj : obj).GetCoordinateSystem();
            if (coordSys != null)
                plane = coordSys.GetRhinoPlane();
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Didn't get the coordinate system for the {obj.GetType().ToShortString()}");

            return plane;
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override System.Drawing.Bitmap Icon => Properties.Resources.BoundingBox;
    }
}
