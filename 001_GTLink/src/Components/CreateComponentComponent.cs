/*
 * Reads the inputs for one kind of Tekla model object and hands the base class a single solver
 * input describing it; the base class does the creating. A catalog item name is looked up first,
 * and its type picks the solver input class: connections and details also get up vectors, custom
 * parts get positions, and components and seams get neither. Attribute texts are parsed into
 * attribute sets, and tree inputs are grouped per main object. A missing item name marks the
 * inputs empty. An unknown item, an attribute parse error or an unsupported type marks them bad
 * and adds an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Catalog;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Components
{
    /// <summary>
    /// Creates Tekla components, connections, details, seams and custom parts from a component catalog item.
    /// </summary>
    public class CreateComponentComponent : CreateModelObjectComponent
    {
        public CreateComponentComponent() : base(ParamInfos.CreateComponentComponent)
        {
            DeleteOnInputModifications = true;
            DeleteOnInputModificationsVisible = true;
        }

        /// <summary>
        /// Only the catalog item is required. Each later input is marked optional straight after it
        /// is added, because pManager[ParamCount - 1] is always the parameter just registered. The
        /// base class's parameters come after these eight.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Param_DoubleClickString(ParamInfos.ComponentItem, GH_ParamAccess.item, typeof(ComponentCatalogComponent)));
            pManager.AddTextParameter(ParamInfos.AttributeFile.Name, ParamInfos.AttributeFile.NickName, ParamInfos.AttributeFile.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.ComponentAttributes.Name, ParamInfos.ComponentAttributes.NickName, ParamInfos.ComponentAttributes.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.MainPart, GH_ParamAccess.list, typeof(ModelObject)));
            pManager[pManager.ParamCount - 1].Optional = true;
            // Secondaries and points use tree access so that each branch can become one group of
            // objects for one main object.
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.SecondaryPartOrParts, GH_ParamAccess.tree, typeof(ModelObject)));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddPointParameter(ParamInfos.PointOrPoints.Name, ParamInfos.PointOrPoints.NickName, ParamInfos.PointOrPoints.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new PositionParam(ParamInfos.Position, GH_ParamAccess.list));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddVectorParameter(ParamInfos.UpDirection.Name, ParamInfos.UpDirection.NickName, ParamInfos.UpDirection.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new ComponentInputParam(ParamInfos.ComponentInput, GH_ParamAccess.list));
            pManager[pManager.ParamCount - 1].Optional = true;

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The component's own output comes first, and the base class's outputs follow it.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaComponent);
            base.RegisterOutputParams(pManager);
        }

        /// <summary>
        /// Gets its result in four steps: it resolves the item, parses the attributes, groups the
        /// geometry inputs, and then fills a type-specific solver input. Any early return leaves
        /// the solver list of the result empty.
        /// </summary>
        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            var inputs = new SolverInputs(false, false);

            string componentItemInput = null;
            // When no item name is connected, the inputs are flagged empty, with no error.
            if (!DA.GetData(ParamInfos.ComponentItem.Name, ref componentItemInput))
            {
                inputs.EmptyInputs = true;
                return inputs;
            }
            ComponentItem componentItem = ComponentHelper.GetComponentItem(componentItemInput);
            if (componentItem == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"No component '{componentItemInput}' found in the component catalog.");
                inputs.BadInputs = true;
                return inputs;
            }

            var attributeFiles = new List<string>();
            DA.GetDataList(ParamInfos.AttributeFile.Name, attributeFiles);

            var attributes = new List<Tools.Attributes>();
            var attributeStrings = new List<string>();
            // Parsing runs only when attribute texts are given. With the warning suppressed, an
            // unreadable line is skipped rather than thrown, so the catch reports any other error
            // and stops the solve.
            if (DA.GetDataList(ParamInfos.ComponentAttributes.Name, attributeStrings))
            {
                try
                {
                    // Each input string becomes one attribute set, in input order.
                    attributes.AddRange(attributeStrings.Select(s => Tools.Attributes.Parse(s, true)));
                }
                catch (Exception ex)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Attributes parsing error: {ex.Message}");
                    inputs.BadInputs = true;
                    return inputs;
                }
            }

            var mainObjectGoos = new List<GH_Goo<ModelObject>>();
            DA.GetDataList(ParamInfos.MainPart.Name, mainObjectGoos);
            DA.GetDataTree(ParamInfos.SecondaryPartOrParts.Name, out GH_Structure<GH_Goo<ModelObject>> secondaryGoos);
            DA.GetDataTree(ParamInfos.PointOrPoints.Name, out GH_Structure<GH_Point> pointGoos);
            var positionGoos = new List<GH_Goo<Position>>();
            DA.GetDataList(ParamInfos.Position.Name, positionGoos);
            var upVectors = new List<GH_Vector>();
            DA.GetDataList(ParamInfos.UpDirection.Name, upVectors);
            var componentInputGoos = new List<GH_Goo<ComponentInput>>();
            DA.GetDataList(ParamInfos.ComponentInput.Name, componentInputGoos);

            // A single branch of secondaries or points is split one item a main object when there are several main objects
            var mainObjects = mainObjectGoos.Select(g => g.Value).ToList();
            // With three main objects and a single branch {A, B, C}, the groups become {A}, {B},
            // {C}, one for each main object. With one main object, that branch stays the single
            // group {A, B, C}. When there are several branches, each branch is one group.
            List<List<ModelObject>> secondaryObjectGroups = secondaryGoos.Branches.Count == 1 && mainObjects.Count > 1
                ? secondaryGoos.Branches[0].Select(o => new List<ModelObject> { o.Value }).ToList()
                : secondaryGoos.Branches.Select(b => b.Select(o => o.Value).ToList()).ToList();
            // Points follow the same grouping rule as secondaries, converted to Tekla points along
            // the way.
            List<List<Point>> pointGroups = pointGoos.Branches.Count == 1 && mainObjects.Count > 1
                ? pointGoos.Branches[0].Select(p => new List<Point> { GeometryHelper.GetTeklaPoint(p.Value) }).ToList()
                : pointGoos.Branches.Select(b => b.Select(p => GeometryHelper.GetTeklaPoint(p.Value)).ToList()).ToList();

            var positions = positionGoos.Select(p => p.Value).ToList();
            var teklaUpVectors = upVectors.Select(v => GeometryHelper.GetTeklaVector(v.Value)).ToList();
            IBaseComponentSolverInput solverInput;
            // Only these five catalog types can be created. Positions and up vectors are read for
            // every type but passed on only where the type uses them.
            switch (componentItem.Type)
            {
                case ComponentItem.ComponentTypeEnum.COMPONENT: solverInput = new ComponentSolverInput(); break;
                case ComponentItem.ComponentTypeEnum.CONNECTION: solverInput = new ConnectionSolverInput { UpVectors = teklaUpVectors }; break;
                case ComponentItem.ComponentTypeEnum.CUSTOM_PART: solverInput = new CustomPartSolverInput { Positions = positions }; break;
                case ComponentItem.ComponentTypeEnum.DETAIL: solverInput = new DetailSolverInput { UpVectors = teklaUpVectors }; break;
                case ComponentItem.ComponentTypeEnum.SEAM: solverInput = new SeamSolverInput(); break;
                default:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"ComponentItem type not supported: {componentItem.Type}");
                    inputs.BadInputs = true;
                    return inputs;
            }

            // Each solve creates objects from one catalog item. The lists are handed over as they
            // are, and their pairing with main objects is left to the solver input.
            solverInput.Items = new List<ComponentItem> { componentItem };
            solverInput.AttributeFiles = attributeFiles;
            solverInput.Attributes = attributes;
            solverInput.MainObjects = mainObjects;
            solverInput.SecondaryObjectGroups = secondaryObjectGroups;
            solverInput.PointGroups = pointGroups;
            solverInput.ComponentInputs = componentInputGoos.Select(c => c.Value).ToList();

            // Nothing to make, e.g. a connection without its main part: the main input is empty
            inputs.EmptyInputs = solverInput.Count == 0;
            // The solver input is added even when it is empty.
            inputs.Add(solverInput);
            return inputs;
        }

        /// <summary>
        /// Places this component in the fourth group of its tab.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Component;
    }
}
