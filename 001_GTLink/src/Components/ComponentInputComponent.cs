/*
 * Builds Tekla plugin ComponentInput objects from a variable set of generic list inputs. A menu
 * command or a call to SetupInputsFromSelectedTeklaPlugin reads a plugin chosen in Tekla and
 * rebuilds one input per plugin input item, naming each after its input type. SolveInstance reads
 * every input as a data tree and builds one ComponentInput per branch index, adding each input's
 * branch in order. The nicknames written during setup decide how a branch is added: as positions,
 * a polygon, or one or more objects. The setup step is therefore what links the Grasshopper params
 * to the plugin's expected input types.
 */
using GTLink.Tools;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Datatype;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public class ComponentInputComponent : TeklaComponentBase, IGH_VariableParameterComponent
    {
        public ComponentInputComponent() : base(ParamInfos.ComponentInputComponent) { }
        public override void CreateAttributes() { m_attributes = new ComponentInputComponentAttributes(this); }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            var synchWithPluginMenuItem = Menu_AppendItem(menu, ParamInfos.SetupInputsFromSelectedTeklaPlugin.Name, SetupInputsFromSelectedTeklaPluginMenuItem_Clicked, Properties.Resources.Menu_Synchronize);

            // Check if Input params have connections, i.e. disable the menu item if that is the case
            if (Params.Input.Any(i => i.SourceCount > 0))
            {
                synchWithPluginMenuItem.Enabled = false;
                synchWithPluginMenuItem.ToolTipText = "Disabled - Remove all input connections before trying to setup the input params";
            }
            else
            {
                synchWithPluginMenuItem.Enabled = true;
                synchWithPluginMenuItem.ToolTipText = ParamInfos.SetupInputsFromSelectedTeklaPlugin.Description;
            }
        }

        void SetupInputsFromSelectedTeklaPluginMenuItem_Clicked(object sender, EventArgs e)
        {
            SetupInputsFromSelectedTeklaPlugin();
        }

        public void SetupInputsFromSelectedTeklaPlugin()
        {
            // The same connection check is repeated here because this method is public and can be
            // reached without the menu.
            foreach (var inp in Params.Input)
            {
                // Abort with error message if any input parameter has connections
                if (inp.Sources.Count > 0)
                {
                    ClearRuntimeMessages();
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Remove all input connections before trying to setup the input params.");
                    return;
                }
            }

            var objs = ModelInteractor.GetSelectedObjects(true);

            // If no plugin was previously selected in Tekla, prompt user to select plugin in Tekla
            if (objs == null || !objs.Any() || !objs.Any(c => c is Component))
                objs = PickerHelper.GetModelObjectsFromTekla(this, Picker.PickObjectEnum.PICK_ONE_OBJECT, "Pick a plugin to read input types from");

            // This second test covers both an empty selection and a picker that returned nothing
            // or no Component; either way nothing is changed.
            if (objs == null || !objs.Any() || !objs.Any(c => c is Component))
            {
                ClearRuntimeMessages();
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No plugin was selected in Tekla for reading input types from. Select a plugin in the Tekla Structures user interface and hit the setup button again.");
                return;
            }

            // Only the first Component in the selection is used, even when several are selected.
            var componentInput = (objs.First(c => c is Component) as Component).GetComponentInput();

            if (componentInput == null)
            {
                ClearRuntimeMessages();
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The selected plugin in Tekla has no inputs.");
                return;
            }

            // Clearing the list leaves Params.Input empty, so the loop below registers a fresh
            // Param_GenericObject for each plugin input item.
            Params.Input.RemoveAll(p => true);

            var inputs = componentInput.Cast<InputItem>().ToList();
            for (int x = 0; x < inputs.Count; x++)
            {
                var inputItem = inputs[x];
                InputItem.InputTypeEnum inputType = inputItem.GetInputType();

                // For example, an enum name such as INPUT_N_OBJECTS becomes "N OBJECTS" before
                // title-casing. SolveInstance later turns the nickname back into N_OBJECTS and
                // matches it with Contains.
                var inputName = inputType.ToString().Replace("INPUT_", "").Replace("_", " ").ToTitleCase();
                IGH_Param param;

                if (Params.Input.Count > x)
                    param = Params.Input[x];
                else
                {
                    param = new Param_GenericObject();
                    AddInput(param);
                }

                param.Name = inputName;
                param.NickName = inputName;
                // The index in the description records which plugin input position this param
                // feeds.
                param.Description = inputName + " (" + x + ")";
                // List access lets each branch carry several items, such as multiple points or
                // objects for one plugin input.
                param.Access = GH_ParamAccess.list;
            }

            for (int i = Params.Input.Count - 1; i >= inputs.Count; i--)
                RemoveInput(Params.Input[i]);

            // The canvas is told that the param layout changed, and the solution is then
            // recomputed with the new inputs.
            Params.OnParametersChanged();

            ExpireSolution(true);
        }

        /// <summary>
        /// A single placeholder input exists until setup replaces it.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Add default parameters to prompt the user to use the VariableParamMaintenance if no input items have been pressent in the Tekla plugin
            pManager.AddGenericParameter(ParamInfos.ComponentInputInput.Name, ParamInfos.ComponentInputInput.NickName, ParamInfos.ComponentInputInput.Description, GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ParamInfos.PluginInput.Name, ParamInfos.PluginInput.NickName, ParamInfos.PluginInput.Description, GH_ParamAccess.item);
        }

        #region variable input methods
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Input)
                return true;
            else
                return false;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            // At least one input must always remain. SolveInstance depends on inputLists[0] and
            // needs at least one input to compare branch counts.
            if (side == GH_ParameterSide.Input)
            {
                if (Params.Input.Count > 1)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            // Inputs added by hand get the placeholder names. Their nicknames contain none of the
            // type keywords that SolveInstance looks for, unless the user renames them.
            var param = new Param_GenericObject()
            {
                Name = ParamInfos.ComponentInputInput.Name,
                NickName = ParamInfos.ComponentInputInput.NickName,
                Description = ParamInfos.ComponentInputInput.Description,
                Access = GH_ParamAccess.list
            };

            ExpireSolution(true);

            return param;
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            ExpireSolution(true);
            return true;
        }

        public void VariableParameterMaintenance()
        {
        }

        void AddInput(IGH_Param param)
        {
            Params.RegisterInputParam(param);
        }

        /// <summary>
        /// Any exception thrown while unregistering is swallowed, so the removal loop keeps going.
        /// </summary>
        void RemoveInput(IGH_Param param)
        {
            try
            {
                Params.UnregisterInputParameter(param);
            }
            catch
            {

            }
        }
        #endregion variable input methods


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // The array is indexed as [input][branch][item], holding each input's tree
                // flattened to arrays of branches.
                IGH_Goo[][][] inputLists = new IGH_Goo[Params.Input.Count][][];

                for (int i = 0; i < Params.Input.Count; i++) // loop through each input
                {
                    // If any tree cannot be read, the solve ends with no output and no message.
                    if (!DA.GetDataTree<IGH_Goo>(i, out GH_Structure<IGH_Goo> tree))
                        return;

                    IGH_Goo[][] branchesGoo = tree.Branches.Select(b => b.ToArray()).ToArray();

                    inputLists[i] = branchesGoo;
                }

                // Make sure each input has the same number of branches and the list in each branch has the same length!
                if (inputLists.Select(i => i.Length).Distinct().Count() != 1)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Inputs are not of equal length and/or not properly grafted");
                    return;
                }

                var generatedInputs = new List<Types.ComponentInputGoo>();

                // Each branch index produces one ComponentInput. Branch k of every input
                // contributes to the k-th output item.
                for (int branchIndex = 0; branchIndex < inputLists[0].Length; branchIndex++) // loop through each input node
                {
                    var componentInput = new ComponentInput();

                    for (int inputIndex = 0; inputIndex < inputLists.Length; inputIndex++) // loop through each input
                    {
                        var inputBranch = inputLists[inputIndex][branchIndex];

                        // if input has at least one item
                        if (inputBranch != null && inputBranch.Any())
                        {
                            // Tekla control points become Rhino points first. A branch that starts
                            // with one is then handled by the geometry path below, not the
                            // model-object path.
                            inputBranch = inputBranch.Select(inp =>
                            {
                                if (inp is GH_Goo<ModelObject>)
                                {
                                    if (((GH_Goo<ModelObject>)inp).Value is ControlPoint cp)
                                        return new GH_Point(GeometryHelper.GetRhinoPoint(cp.Point));
                                    else
                                        return inp;
                                }
                                else
                                    return inp;
                            }).ToArray();

                            // For example, a nickname of "2 Points" becomes 2_POINTS and "Polygon"
                            // becomes POLYGON. These matched names pick the point or polygon
                            // handling.
                            var currentInputTypeName = Params.Input[inputIndex].NickName.ToUpperInvariant().Replace(" ", "_");

                            if (inputBranch[0] is GH_Goo<ModelObject>)
                            {
                                var objects = inputBranch.Select(g => ((GH_Goo<ModelObject>)g).Value).ToList();

                                // For point or polygon types, model objects are reduced to Tekla
                                // points. A ControlLine adds both of its end points and a
                                // ControlPolycurve adds its vertices. Other object types add
                                // nothing.
                                if (currentInputTypeName.Contains("POINT") || currentInputTypeName.Contains("POLY"))
                                {
                                    var points = new List<Tekla.Structures.Geometry3d.Point>();

                                    foreach (var obj in objects)
                                    {
                                        if (obj is ControlPoint cp)
                                        {
                                            points.Add(cp.Point);
                                        }
                                        else if (obj is ControlLine cl)
                                        {
                                            points.Add(cl.Line.Point1);
                                            points.Add(cl.Line.Point2);
                                        }
                                        else if (obj is ControlPolycurve polycurve)
                                        {
                                            var vertices = GeometryHelper.GetCurveVertices(GeometryHelper.GetRhinoPolyCurve(polycurve.Geometry), false, 99, Convert.ToDecimal(0.6), false, false);
                                            points.AddRange(vertices);
                                        }
                                    }

                                    // A POLY name always yields a polygon, whatever the point
                                    // count. Otherwise the count decides. For example, one
                                    // ControlLine under "2 Points" gives two points and therefore
                                    // AddTwoInputPositions, while zero points add nothing.
                                    if (currentInputTypeName.Contains("POLY"))
                                    {
                                        // Remove consecutives points with the same location
                                        points = points.ConsecutiveDistictBy(p => p.GetHashCode()).ToList();

                                        componentInput.AddInputPolygon(new Tekla.Structures.Model.Polygon() { Points = new System.Collections.ArrayList(points.ToList()) });
                                    }
                                    else if (points.Count == 1)
                                        componentInput.AddOneInputPosition(points[0]);
                                    else if (points.Count == 2)
                                        componentInput.AddTwoInputPositions(points[0], points[1]);
                                    else if (points.Count > 2)
                                    {
                                        // Remove consecutives points with the same location
                                        points = points.ConsecutiveDistictBy(p => p.GetHashCode()).ToList();

                                        componentInput.AddInputPolygon(new Tekla.Structures.Model.Polygon() { Points = new System.Collections.ArrayList(points.ToList()) });
                                    }
                                }
                                else if (objects.Count == 1)
                                {
                                    if (currentInputTypeName.Contains("N_OBJECT") || currentInputTypeName.Contains("OBJECTS"))
                                        componentInput.AddInputObjects(new System.Collections.ArrayList(objects));
                                    else
                                        componentInput.AddInputObject(objects[0]);
                                }
                                else if (objects.Count > 1)
                                {
                                    componentInput.AddInputObjects(new System.Collections.ArrayList(objects));
                                }
                            }
                            else if (inputBranch[0] is IGH_GeometricGoo)
                            {
                                // Rhino geometry in the branch is merged into one set of boundary
                                // points. The same count rule as above applies: 1 point is a
                                // position, 2 are two positions, and more form a polygon. Here the
                                // name is not checked for POLY.
                                var points = GeometryRhino2Tekla.GetMergedBoundaryPoints(inputBranch.Cast<IGH_GeometricGoo>(), false, 99, Convert.ToDecimal(0.6));

                                if (points.Count == 1)
                                    componentInput.AddOneInputPosition(points[0]);
                                else if (points.Count == 2)
                                    componentInput.AddTwoInputPositions(points[0], points[1]);
                                else if (points.Count > 2)
                                {
                                    componentInput.AddInputPolygon(new Tekla.Structures.Model.Polygon() { Points = new System.Collections.ArrayList(points.ToList()) });
                                }
                            }
                            else if (inputBranch[0] == null)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Empty input detected in input node " + inputIndex);
                                return;
                            }
                            else
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unrecognized object of type " + inputBranch[0].TypeName + " detected in input node " + inputIndex);
                                return;
                            }
                        }
                    }

                    // The ComponentInput is wrapped in a goo so it can travel on Grasshopper
                    // wires.
                    generatedInputs.Add(new Types.ComponentInputGoo(componentInput));
                }

                DA.SetDataList(ParamInfos.PluginInput.Name, generatedInputs);
            }
            catch (Exception ex)
            {
                // Any exception from the conversion or from Tekla calls is reported as an error,
                // and no output is set.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }
        }

        #region Properties
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.IconComponentInput;
            }
        }

        /// <summary>
        /// Exposure places the component in the fifth group of its toolbar tab.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        #endregion
    }
}
