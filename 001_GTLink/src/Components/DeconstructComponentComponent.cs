/*
 * Grasshopper component that breaks Tekla components (Component, Connection, CustomPart, Detail,
 * Seam) into an identifier string, a description, user attributes, child objects, and the input
 * types and objects they were built from. Two context-menu toggles decide whether sub-components
 * are exploded when gathering children and whether children are sorted. The toggles are kept in
 * fields, saved with the document and shown in Message. For each component, children, input types
 * and input objects go into trees whose paths add the component index to the target path, and
 * input objects add an input index as well. Attributes come out as one text per component.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GTLink.Catalog;
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Components
{
    public class DeconstructComponentComponent : DeconstructModelObjectBaseComponent
    {
        #region Private Properties

        /// <summary>
        /// Toggled from the context menu; both default to false in the constructor and are
        /// persisted by Write and Read.
        /// </summary>
        private bool _explodeSubComponents;
        private bool _orderCreatedObjects;

        /// <summary>
        /// These output indices are captured at registration so SolveInstance can address outputs
        /// by index.
        /// </summary>
        private int _attributesOutputParamIndex;
        private int _childrenOutputParamIndex;
        private int _inputObjectsOutputParamIndex;
        private int _inputTypesOutputParamIndex;

        #endregion Private Properties

        #region Properties

        protected override Bitmap Icon => Resources.DeconstructComponent;

        #endregion Properties

        #region Constructors

        public DeconstructComponentComponent()
          : base(ParamInfos.DeconstructComponentComponent)
        {
            _explodeSubComponents = false;
            _orderCreatedObjects = false;
            // The message is set here so a newly placed component already shows its current mode.
            SetSubComponentsMessage();
        }

        #endregion Constructors

        #region Private Methods

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, ParamInfos.ExplodeSubComponents.Name, ExplodeSubComponentsMenuItem_Clicked, true, _explodeSubComponents).ToolTipText = ParamInfos.ExplodeSubComponents.Description;
            Menu_AppendItem(menu, ParamInfos.OrderCreatedObjects.Name, OrderCreatedObjectsMenuItem_Clicked, true, _orderCreatedObjects).ToolTipText = ParamInfos.OrderCreatedObjects.Description;
        }

        private void ExplodeSubComponentsMenuItem_Clicked(object sender, System.EventArgs e)
        {
            // The undo event is recorded before the flip, so undoing restores the previous value.
            RecordUndoEvent($"{ParamInfos.ExplodeSubComponents.Name} Changed");

            _explodeSubComponents = !_explodeSubComponents;
            SetSubComponentsMessage();
            // Expiring with recompute reruns the solve under the new setting; the order-objects
            // handler below follows the same sequence.
            ExpireSolution(true);
        }

        private void OrderCreatedObjectsMenuItem_Clicked(object sender, System.EventArgs e)
        {
            RecordUndoEvent($"{ParamInfos.OrderCreatedObjects.Name} Changed");

            _orderCreatedObjects = !_orderCreatedObjects;
            SetSubComponentsMessage();
            ExpireSolution(true);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean(ParamInfos.ExplodeSubComponents.SaveName, _explodeSubComponents);
            writer.SetBoolean(ParamInfos.OrderCreatedObjects.SaveName, _orderCreatedObjects);

            // The component's own flags are written before the base class state.
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // If a key is missing, TryGetBoolean leaves the field at its constructor value of
            // false.
            reader.TryGetBoolean(ParamInfos.ExplodeSubComponents.SaveName, ref _explodeSubComponents);
            reader.TryGetBoolean(ParamInfos.OrderCreatedObjects.SaveName, ref _orderCreatedObjects);

            // The message is refreshed here because Read changes the flags without going through
            // the menu handlers.
            SetSubComponentsMessage();

            return base.Read(reader);
        }

        private void SetSubComponentsMessage()
        {
            // With both flags true the message is "Explode sub-components" followed by a new line
            // and "Order created objects"; with both false it is only "Don't explode sub-comps".
            Message = (_explodeSubComponents ? $"Explode sub-components" : $"Don't explode sub-comps") +
                (_orderCreatedObjects ? "\nOrder created objects" : "");
        }

        #endregion Private Methods

        #region Protected Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The type filter accepts only BaseComponent, which the Cast in SolveInstance relies
            // on.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaComponent, new System.Type[]
            {
                typeof(Tekla.Structures.Model.BaseComponent)
            });

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(ParamInfos.ComponentItem.Name, ParamInfos.ComponentItem.NickName, ParamInfos.ComponentItem.Description, GH_ParamAccess.item);
            pManager.AddTextParameter(ParamInfos.ComponentDescritpion.Name, ParamInfos.ComponentDescritpion.NickName, ParamInfos.ComponentDescritpion.Description, GH_ParamAccess.item);
            _attributesOutputParamIndex = pManager.AddTextParameter(ParamInfos.ComponentAttributesOutput.Name, ParamInfos.ComponentAttributesOutput.NickName, ParamInfos.ComponentAttributesOutput.Description, GH_ParamAccess.list);
            _childrenOutputParamIndex = pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.ComponentChildren, GH_ParamAccess.list));
            _inputTypesOutputParamIndex = pManager.AddTextParameter(ParamInfos.ComponentInputTypes.Name, ParamInfos.ComponentInputTypes.NickName, ParamInfos.ComponentInputTypes.Description, GH_ParamAccess.list);
            _inputObjectsOutputParamIndex = pManager.AddGenericParameter(ParamInfos.ComponentInputObjects.Name, ParamInfos.ComponentInputObjects.NickName, ParamInfos.ComponentInputObjects.Description, GH_ParamAccess.list);

            base.RegisterOutputParams(pManager);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var iteration = DA.Iteration;

            // Cast throws for any object that is not a BaseComponent.
            var components = objects.Cast<BaseComponent>().ToList();
            // These queries are lazy and only run when passed to SetDataList at the end.
            var componentStrings = components.Select(c => ComponentHelper.GetComponentString(c));
            var componentDescriptions = components.Select(c => ComponentHelper.GetComponentDescription(c));

            var attributesOutput = new GH_Structure<GH_String>();
            var childrenOutput = new GH_Structure<TeklaModelObjectGoo>();
            var inputTypesOutput = new GH_Structure<GH_String>();
            var inputObjectsOutput = new GH_Structure<IGH_Goo>();

            for (int i = 0; i < components.Count; i++)
            {
                BaseComponent component = components[i];

                var attributesHashtable = new System.Collections.Hashtable();
                component.GetAllUserProperties(ref attributesHashtable);

                var attributes = GTLink.Tools.Attributes.Parse(attributesHashtable);

                // Keys starting with xs_command_ or xs_nobjects_ are dropped from the output. The
                // keys are copied with ToList first so the dictionary can be changed while
                // looping.
                foreach (var attrToRemoveKey in (from k in attributes.Keys where k.StartsWith("xs_command_") || k.StartsWith("xs_nobjects_") select k).ToList())
                {
                    attributes.Remove(attrToRemoveKey);
                }

                // String-valued attributes are read again with the string overload of
                // GetAttribute, and their values are replaced. The snapshot allows writing to the
                // dictionary during the loop.
                foreach (var kvp in attributes.ToList())
                {
                    if (kvp.Value is string)
                    {
                        var val = "";
                        component.GetAttribute(kvp.Key, ref val);
                        attributes[kvp.Key] = val;
                    }
                }

                // Control points are always excluded from the children, whatever the toggles are
                // set to.
                var children = AssemblyHelper.GetComponentChildren(component, _explodeSubComponents).Where(c => !(c is ControlPoint));

                if (_orderCreatedObjects)
                {
                    // ObjectLabel is a non-public property read by reflection. Ties are broken by
                    // type name and then by the GUID string, which gives a repeatable order.
                    var labelProperty = typeof(ModelObject).GetProperty("ObjectLabel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    children = children.OrderBy(c => labelProperty.GetValue(c)).ThenBy(c => c.GetType().ToString()).ThenBy(c => c.Identifier.GUID.ToString());
                }

                // The child path is the target path plus the component index; for example, target
                // {0} and the third component give {0;2}.
                var path = DA.ParameterTargetPath(_childrenOutputParamIndex).AppendElement(i);
                childrenOutput.AppendRange(children.Select(c => new TeklaModelObjectGoo(c)), path);

                if (component is Component)
                {
                    ComponentInput input = (component as Component).GetComponentInput();
                    // A missing input is replaced by an empty one so the loop simply produces no
                    // items.
                    if (input == null)
                        input = new ComponentInput();

                    var inputNum = 0;
                    foreach (InputItem inputItem in input)
                    {
                        var inputType = inputItem.GetInputType();

                        inputTypesOutput.Append(new GH_String(inputType.ToTitleCase()), path);
                        var data = inputItem.GetData();
                        // A single value is wrapped in an ArrayList so single and multiple data
                        // share one conversion path.
                        var dataList = data is System.Collections.ArrayList ? (data as System.Collections.ArrayList) : new System.Collections.ArrayList() { data };

                        // Model objects become TeklaModelObjectGoo, Tekla points become GH_Point,
                        // and anything else is wrapped. Each input item gets its own sub-branch,
                        // such as {0;2;1} for the second input of the third component.
                        inputObjectsOutput.AppendRange(dataList.ToArray().Select(d => d is ModelObject ? new TeklaModelObjectGoo(d as ModelObject) as IGH_Goo : (d is Point ? new GH_Point(GeometryHelper.GetRhinoPoint((d as Point))) as IGH_Goo : new GH_ObjectWrapper(d))), path.AppendElement(inputNum));

                        inputNum++;
                    }
                }
                else if (component is Connection)
                {
                    var connection = component as Connection;

                    // Connections get fixed labels: the main part goes on sub-branch 0 and the
                    // secondary parts on sub-branch 1.
                    inputTypesOutput.Append(new GH_String(ParamInfos.MainPart.Name), path);
                    inputObjectsOutput.Append(new TeklaModelObjectGoo(connection.GetPrimaryObject()), path.AppendElement(0));

                    inputTypesOutput.Append(new GH_String(ParamInfos.SecondaryPartOrParts.Name), path);

                    inputObjectsOutput.AppendRange(connection.GetSecondaryObjects().ToArray().Cast<ModelObject>().Select(m => new TeklaModelObjectGoo(m)), path.AppendElement(1));

                    // These values are added to the attributes so they appear in the attribute
                    // text written at the end of the loop.
                    attributes["position_type"] = (int)connection.PositionType;
                    attributes["group_no"] = connection.Class;

                    // The extra note is added only when the position type differs from the enum's
                    // default value.
                    if (connection.PositionType != default(Tekla.Structures.PositionTypeEnum))
                        inputTypesOutput.Append(new GH_String($"Non-default attribute: position_type {((int)connection.PositionType).ToString()}"), path);
                }
                else if (component is CustomPart)
                {
                    var customPart = component as CustomPart;

                    // A custom part lists one input type, with its start and end points together
                    // on sub-branch 0.
                    inputTypesOutput.Append(new GH_String(ParamInfos.InputPointOrLine.Name), path);
                    Point startPoint = null, endPoint = null;
                    customPart.GetStartAndEndPositions(ref startPoint, ref endPoint);
                    inputObjectsOutput.AppendRange(new GH_Point[] { new GH_Point(GeometryHelper.GetRhinoPoint(startPoint)), new GH_Point(GeometryHelper.GetRhinoPoint(endPoint)) }, path.AppendElement(0));
                }
                else if (component is Detail)
                {
                    var detail = component as Detail;
                    inputTypesOutput.Append(new GH_String(ParamInfos.MainPart.Name), path);
                    inputObjectsOutput.Append(new TeklaModelObjectGoo(detail.GetPrimaryObject()), path.AppendElement(0));

                    inputTypesOutput.Append(new GH_String(ParamInfos.InputPoint.Name), path);
                    // A missing reference point is appended as null, which keeps sub-branch 1
                    // present.
                    inputObjectsOutput.Append((detail.GetReferencePoint() != null ? new GH_Point(GeometryHelper.GetRhinoPoint(detail.GetReferencePoint())) : null), path.AppendElement(1));

                    attributes["detail_type"] = (int)detail.DetailType;
                    attributes["position_type"] = (int)detail.PositionType;
                    attributes["group_no"] = detail.Class;

                    // As with connections, a note is added only for a non-default detail type.
                    if (detail.DetailType != default(Tekla.Structures.DetailTypeEnum))
                        inputTypesOutput.Append(new GH_String($"Non-default attribute: detail_type {((int)detail.DetailType).ToString()}"), path);
                }
                else if (component is Seam)
                {
                    var seam = component as Seam;

                    inputTypesOutput.Append(new GH_String(ParamInfos.MainPart.Name), path);
                    inputObjectsOutput.Append(new TeklaModelObjectGoo(seam.GetPrimaryObject()), path.AppendElement(0));

                    inputTypesOutput.Append(new GH_String(ParamInfos.SecondaryPartOrParts.Name), path);
                    inputObjectsOutput.AppendRange(seam.GetSecondaryObjects().ToArray().Cast<ModelObject>().Select(m => new TeklaModelObjectGoo(m)), path.AppendElement(1));

                    inputTypesOutput.Append(new GH_String(ParamInfos.InputNPoints.Name), path);
                    // The seam's polygon points are converted to Rhino points on sub-branch 2,
                    // after the main and secondary parts.
                    inputObjectsOutput.AppendRange(seam.GetInputPolygon().Points.ToArray().Select(p => new GH_Point(GeometryHelper.GetRhinoPoint(p as Point))), path.AppendElement(2));

                    attributes["group_no"] = seam.Class;
                }

                // This is appended without a path, giving one attribute text per component in loop
                // order.
                attributesOutput.Append(new GH_String(attributes.ToString(true)));
            }

            // The first two outputs are set by name; the others use the indices stored at
            // registration.
            DA.SetDataList(ParamInfos.ComponentItem.Name, componentStrings);
            DA.SetDataList(ParamInfos.ComponentDescritpion.Name, componentDescriptions);
            DA.SetDataList(_attributesOutputParamIndex, attributesOutput);
            DA.SetDataTree(_childrenOutputParamIndex, childrenOutput);
            DA.SetDataTree(_inputTypesOutputParamIndex, inputTypesOutput);
            DA.SetDataTree(_inputObjectsOutputParamIndex, inputObjectsOutput);
        }

        #endregion Protected Methods
    }
}
