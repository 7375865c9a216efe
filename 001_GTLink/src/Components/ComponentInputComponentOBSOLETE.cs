/*
 * Hidden component that builds Tekla ComponentInput objects from a variable number of generic tree
 * inputs, with each input parameter acting as one input node. Branch i of every tree feeds the
 * i-th ComponentInput, so all trees must have the same branch count. Control points are first
 * turned into Rhino points. Model objects are added as input objects, and geometry is reduced to
 * merged boundary points added as one position, two positions or a polygon. Input parameters can
 * be added and removed through IGH_VariableParameterComponent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using GTLink.Tools;
using GTLink.Types;
using Rhino.Geometry;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class ComponentInputComponentOBSOLETE : TeklaComponentBase, IGH_VariableParameterComponent
    {
        public ComponentInputComponentOBSOLETE()
            : base(ParamInfos.ComponentInputComponent)
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(
               ParamInfos.ComponentInputInput.Name,
               ParamInfos.ComponentInputInput.NickName,
               ParamInfos.ComponentInputInput.Description,
               GH_ParamAccess.tree);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new ComponentInputParam(ParamInfos.ComponentInput, GH_ParamAccess.list));
        }

        /// <summary>
        /// Inputs can be added anywhere on the input side, but never on the output side.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Input) return true;
            return false;
        }

        /// <summary>
        /// At least one input must remain, so removal is refused when only one is left.
        /// </summary>
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Input && Params.Input.Count > 1) return true;
            return false;
        }

        /// <summary>
        /// Every added input is a generic tree parameter with the same name, nickname and
        /// description as the first one.
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            var param = new Grasshopper.Kernel.Parameters.Param_GenericObject()
            {
                Name = ParamInfos.ComponentInputInput.Name,
                NickName = ParamInfos.ComponentInputInput.NickName,
                Description = ParamInfos.ComponentInputInput.Description,
                Access = GH_ParamAccess.tree
            };
            // Expiring with recompute makes the solution rerun with the changed input count.
            ExpireSolution(true);
            return param;
        }


        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            ExpireSolution(true);
            return true;
        }

        public void VariableParameterMaintenance()
        { }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                // The array is jagged: input[node][branch][item].
                var input = new IGH_Goo[Params.Input.Count][][];
                for (int i = 0; i < Params.Input.Count; i++)
                {
                    GH_Structure<IGH_Goo> tree;
                    // If any tree cannot be read, the component stops without output.
                    if (!DA.GetDataTree(i, out tree))
                        return;
                    var branches = tree.Branches.Select(b => b.ToArray()).ToArray();
                    input[i] = branches;
                }
                // All trees must have the same branch count; for example, branch counts of 3 and 2
                // produce this error.
                if (input.Select(i => i.Length).Distinct().Count() != 1)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Inputs are not of equal length and/or not properly grafted");
                    return;
                }
                var results = new List<ComponentInputGoo>();
                // Each branch index produces one ComponentInput, built from that branch of every
                // node in node order.
                for (int i = 0; i < input[0].Length; i++)
                {
                    var componentInput = new ComponentInput();
                    for (int j = 0; j < input.Length; j++)
                    {
                        var signature = input[j][i];
                        // An empty or null branch adds nothing for that node but does not stop the
                        // solve.
                        if (signature == null || !signature.Any())
                            continue;
                        // Control points are converted to GH_Point, so they take the geometry path
                        // below instead of being added as model objects.
                        signature = signature.Select(inp => inp is GH_Goo<ModelObject> goo && goo.Value is ControlPoint cp ? new GH_Point(GeometryHelper.GetRhinoPoint(cp.Point)) as IGH_Goo : inp).ToArray(); //project control points to Rhino points
                        // Only the first item's type decides how the whole branch is treated, so
                        // every item must match it.
                        if (signature[0] is GH_Goo<ModelObject>)
                        {
                            var objs = signature.Select(g => (g as GH_Goo<ModelObject>).Value).ToList();
                            if (objs.Count == 1)
                                componentInput.AddInputObject(objs[0]);
                            else if (objs.Count > 1)
                                componentInput.AddInputObjects(new System.Collections.ArrayList(objs));
                        }
                        else if (signature[0] is IGH_GeometricGoo)
                        {
                            // The boundary points are merged; the 99 and 0.6M arguments go to
                            // GetMergedBoundaryPoints as written.
                            var points = GeometryRhino2Tekla.GetMergedBoundaryPoints(signature.Cast<IGH_GeometricGoo>(), false, 99, 0.6M);
                            // The point count selects the input form: one point gives a single
                            // position, two give a pair, and three or more give a polygon.
                            if (points.Count == 1)
                                componentInput.AddOneInputPosition(points[0]);
                            else if (points.Count == 2)
                                componentInput.AddTwoInputPositions(points[0], points[1]);
                            else if (points.Count > 2)
                                componentInput.AddInputPolygon(new Polygon
                                {
                                    Points = new System.Collections.ArrayList(points.ToList())
                                });
                        }
                        else if (signature[0] == null)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Empty input detected in input node " + j);
                            return;
                        }
                        else
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unrecognized object of type " + signature[0].TypeName + " detected in input node " + j);
                            return;
                        }
                    }
                    results.Add(new ComponentInputGoo(componentInput));
                }
                // The results line up with the branch indices.
                DA.SetDataList(ParamInfos.ComponentInput.Name, results);
            }
            catch (Exception ex)
            {
                // Any exception becomes an error message on the component, so the solve ends
                // without output rather than failing.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Resources.IconComponentInput;
    }
}
