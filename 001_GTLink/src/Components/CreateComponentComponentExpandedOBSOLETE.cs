/*
 * Builds one Tekla component, connection, custom part, detail or seam from Grasshopper inputs, and
 * hands the creation work to the CreateModelObjectComponent base class. It registers its own
 * inputs before the base class's inputs. GetSolverInput reads those inputs and looks up the
 * catalog item by name. It regroups the secondary parts and the points into per-instance groups,
 * then packs everything into a single solver input whose class depends on the item's type. The
 * component is hidden from the toolbar, and its output is the created Tekla component.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Catalog;
using GTLink.Tools;
using GTLink.Types;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Components {
    public class CreateComponentComponentExpandedOBSOLETE : CreateModelObjectComponent {
        public CreateComponentComponentExpandedOBSOLETE()
            : base(ParamInfos.CreateComponentComponentExpanded) {
            // Both properties are inherited from the base class; this constructor only turns them
            // on.
            DeleteOnInputModifications = true;
            DeleteOnInputModificationsVisible = true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddTextParameter(ParamInfos.ComponentItem.Name, ParamInfos.ComponentItem.NickName, ParamInfos.ComponentItem.Description, GH_ParamAccess.item);
            pManager.AddTextParameter(ParamInfos.AttributeFile.Name, ParamInfos.AttributeFile.NickName, ParamInfos.AttributeFile.Description, GH_ParamAccess.list);
            // `ParamCount - 1` always indexes the parameter added just before, so each flag line
            // must stay directly after its Add call.
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.ComponentAttributes.Name, ParamInfos.ComponentAttributes.NickName, ParamInfos.ComponentAttributes.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.MainPart, GH_ParamAccess.list, typeof(Part)));
            pManager[pManager.ParamCount - 1].Optional = true;
            // Flatten merges every incoming branch into one list, so main parts arrive as a single
            // flat list whatever the tree shape upstream.
            pManager[pManager.ParamCount - 1].DataMapping = GH_DataMapping.Flatten;
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.SecondaryPart, GH_ParamAccess.list, typeof(Part)));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager[pManager.ParamCount - 1].DataMapping = GH_DataMapping.Flatten;
            // Kept as a tree so that each branch can become one group of secondary parts; see the
            // grouping rules in GetSolverInput.
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.SecondaryParts, GH_ParamAccess.tree, typeof(Part)));
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddPointParameter(ParamInfos.InputPoint.Name, ParamInfos.InputPoint.NickName, ParamInfos.InputPoint.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager[pManager.ParamCount - 1].DataMapping = GH_DataMapping.Flatten;
            pManager.AddPointParameter(ParamInfos.InputNPoints.Name, ParamInfos.InputNPoints.NickName, ParamInfos.InputNPoints.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddParameter(new ComponentInputParam(ParamInfos.PluginInput, GH_ParamAccess.list));
            pManager[pManager.ParamCount - 1].Optional = true;
            // Called after this class's own parameters, so the base class's inputs appear after
            // PluginInput in the input list.
            base.RegisterInputParams(pManager);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaComponent);
            base.RegisterOutputParams(pManager);
        }

        /// <summary>
        /// Returns null when the name is absent, when any attribute string fails to parse, or when
        /// the item type is unhandled. Otherwise it returns a SolverInputs holding exactly one
        /// solver input.
        /// </summary>
        protected override SolverInputs GetSolverInput(IGH_DataAccess DA) {
            var solverInputs = new SolverInputs(false, false);
            string name = null;
            // The component name is the only required input. Without it, EmptyInputs is set and
            // solving stops here.
            if (!DA.GetData(ParamInfos.ComponentItem.Name, ref name)) {
                solverInputs.EmptyInputs = true;
                return null;
            }
            var attributeFiles = new List<string>();
            DA.GetDataList(ParamInfos.AttributeFile.Name, attributeFiles);
            var attributes = new List<Tools.Attributes>();
            var attributesStrings = new List<string>();
            // GetDataList returns false when nothing is connected, and the attribute list then
            // stays empty. The first string that fails to parse aborts the whole solve with an
            // error message.
            if (DA.GetDataList(ParamInfos.ComponentAttributes.Name, attributesStrings)) {
                try {
                    foreach (var attributeString in attributesStrings) {
                        attributes.Add(Tools.Attributes.Parse(attributeString, true));
                    }
                } catch (Exception e) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Attributes parsing error: " + e.Message);
                    solverInputs.BadInputs = true;
                    return null;
                }
            }
            List<GH_Goo<ModelObject>> mainObjectsGoos = new List<GH_Goo<ModelObject>>();
            DA.GetDataList(ParamInfos.MainPart.Name, mainObjectsGoos);
            List<GH_Goo<ModelObject>> secondaryObjectGoos = new List<GH_Goo<ModelObject>>();
            DA.GetDataList(ParamInfos.SecondaryPart.Name, secondaryObjectGoos);
            GH_Structure<GH_Goo<ModelObject>> secondaryObjectGroupsGoos;
            // Tree inputs are read with GetDataTree so their branch structure is preserved for
            // grouping.
            DA.GetDataTree(ParamInfos.SecondaryParts.Name, out secondaryObjectGroupsGoos);
            List<GH_Point> pointGoos = new List<GH_Point>();
            DA.GetDataList(ParamInfos.InputPoint.Name, pointGoos);
            GH_Structure<GH_Point> pointGroupGoos;
            DA.GetDataTree(ParamInfos.InputNPoints.Name, out pointGroupGoos);
            List<GH_Goo<ComponentInput>> componentInputGoos = new List<GH_Goo<ComponentInput>>();
            DA.GetDataList(ParamInfos.PluginInput.Name, componentInputGoos);

            // The catalog item resolved from the name decides which solver input class is built
            // below.
            var componentItem = ComponentHelper.GetComponentItem(name);
            var mainObjects = mainObjectsGoos.Select(b => b.Value).ToList();
            List<List<ModelObject>> secondaryObjectGroups;
            // A flat SecondaryPart list takes priority and makes one group per part: [A,B] becomes
            // [[A],[B]]. Next, a single-branch tree with more than one main part is split per
            // element: {A,B} with two main parts gives [[A],[B]]. In all other cases each branch
            // becomes one group: {A,B},{C} gives [[A,B],[C]], and {A,B} with one main part gives
            // [[A,B]].
            if (secondaryObjectGoos.Any())
                secondaryObjectGroups = secondaryObjectGoos.Select(o => new List<ModelObject>() { o.Value }).ToList();
            else if (secondaryObjectGroupsGoos.Branches.Count == 1 && mainObjects.Count > 1)
                secondaryObjectGroups = secondaryObjectGroupsGoos.Branches[0].Select(o => new List<ModelObject>() { o.Value }).ToList();
            else
                secondaryObjectGroups = secondaryObjectGroupsGoos.Branches.Select(b => b.Select(o => o.Value).ToList()).ToList();
            List<List<Point>> pointGroup;
            // Points follow the same three grouping rules as the secondary parts, with each
            // Grasshopper point converted to a Tekla point.
            if (pointGoos.Any())
                pointGroup = pointGoos.Select(p => new List<Point> { GeometryHelper.GetTeklaPoint(p.Value) }).ToList();
            else if (pointGroupGoos.Branches.Count == 1 && mainObjects.Count > 1)
                pointGroup = pointGroupGoos.Branches[0].Select(p => new List<Point> { GeometryHelper.GetTeklaPoint(p.Value) }).ToList();
            else
                pointGroup = pointGroupGoos.Branches.Select(b => b.Select(p => GeometryHelper.GetTeklaPoint(p.Value)).ToList()).ToList();
            var componentInputs = componentInputGoos.Select(b => b.Value).ToList();
            IBaseComponentSolverInput solverInput = null;
            // Each supported catalog type maps to its own solver input class. Any other type
            // reports an error and yields null.
            switch (componentItem.Type) {
                case ComponentItem.ComponentTypeEnum.COMPONENT:
                    solverInput = new ComponentSolverInput();
                    break;
                case ComponentItem.ComponentTypeEnum.CONNECTION:
                    solverInput = new ConnectionSolverInput();
                    break;
                case ComponentItem.ComponentTypeEnum.CUSTOM_PART:
                    solverInput = new CustomPartSolverInput();
                    break;
                case ComponentItem.ComponentTypeEnum.DETAIL:
                    solverInput = new DetailSolverInput();
                    break;
                case ComponentItem.ComponentTypeEnum.SEAM:
                    solverInput = new SeamSolverInput();
                    break;
                default:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ComponentItem type not supported: " + componentItem.Type.ToString());
                    return null;
            }
            // Items is a one-element list because this component creates a single catalog item per
            // solve.
            solverInput.Items = new List<ComponentItem>() { componentItem };
            solverInput.AttributeFiles = attributeFiles;
            solverInput.Attributes = attributes;
            solverInput.MainObjects = mainObjects;
            solverInput.SecondaryObjectGroups = secondaryObjectGroups;
            solverInput.PointGroups = pointGroup;
            solverInput.ComponentInputs = componentInputs;

            solverInputs.Add(solverInput);
            return solverInputs;
        }
        /// <summary>
        /// Hidden exposure keeps this component off the Grasshopper toolbar, while existing
        /// definitions that use it can still load it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override Bitmap Icon => Properties.Resources.Component;
    }
}
