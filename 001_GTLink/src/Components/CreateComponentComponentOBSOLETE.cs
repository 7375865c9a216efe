/*
 * Collects the inputs needed to place one Tekla component, connection, custom part, detail or
 * seam, and packs them into a single solver input for the base class to run. GetSolverInput reads
 * seven inputs by parameter name, parses the attribute strings and converts Grasshopper points to
 * Tekla points. It then regroups secondary parts and points, and picks the solver input class from
 * the catalog item's type. A missing component item, an attribute parse failure or an unsupported
 * type stops the solve, and null is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel.Data;
using GTLink.Catalog;
using Grasshopper.Kernel.Types;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;

namespace GTLink.Components
{
    public class CreateComponentComponentOBSOLETE : CreateModelObjectComponent
    {
        public CreateComponentComponentOBSOLETE() : base(ParamInfos.CreateComponentComponentOLD)
        {
            DeleteOnInputModifications = true;
            DeleteOnInputModificationsVisible = true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            //0
            pManager.AddTextParameter(ParamInfos.ComponentItem.Name, ParamInfos.ComponentItem.NickName, ParamInfos.ComponentItem.Description, GH_ParamAccess.item);
            //1
            pManager.AddTextParameter(ParamInfos.AttributeFile.Name, ParamInfos.AttributeFile.NickName, ParamInfos.AttributeFile.Description, GH_ParamAccess.list);
            // Indexing with ParamCount - 1 targets the parameter just added, so every input except
            // the component item at index 0 is optional.
            pManager[pManager.ParamCount - 1].Optional = true;
            //2
            pManager.AddTextParameter(ParamInfos.ComponentAttributes.Name, ParamInfos.ComponentAttributes.NickName, ParamInfos.ComponentAttributes.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            //3
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.MainPart, GH_ParamAccess.list, new Type[] { typeof(Part) }));
            pManager[pManager.ParamCount - 1].Optional = true;
            //4
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.SecondaryPartOrParts, GH_ParamAccess.tree, new Type[] { typeof(Part) }));
            pManager[pManager.ParamCount - 1].Optional = true;
            //5
            pManager.AddPointParameter(ParamInfos.PointOrPoints.Name, ParamInfos.PointOrPoints.NickName, ParamInfos.PointOrPoints.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;
            //6
            pManager.AddParameter(new ComponentInputParam(ParamInfos.ComponentInput, GH_ParamAccess.list));
            pManager[pManager.ParamCount - 1].Optional = true;

            // The base class's own inputs are added after these seven, so indices 0 to 6 stay as
            // listed above.
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaComponent);

            base.RegisterOutputParams(pManager);
        }
        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs inputs = new SolverInputs(false, false);

            string componentItemInput = null;
            // The component item is the only required input; without it no solver input is built
            // and null is returned.
            if (!DA.GetData(ParamInfos.ComponentItem.Name, ref componentItemInput)) { inputs.EmptyInputs = true; return null; }

            List<string> attributeFiles = new List<string>();
            DA.GetDataList(ParamInfos.AttributeFile.Name, attributeFiles);

            List<Attributes> attributes = new List<Attributes>();
            List<string> attributeStrings = new List<string>();
            // Each string is parsed separately. The first one that throws adds an error, flags the
            // inputs as bad and returns null, so a partial attribute list never reaches the
            // solver.
            if (DA.GetDataList(ParamInfos.ComponentAttributes.Name, attributeStrings))
            {
                try
                {
                    foreach (string attributeString in attributeStrings)
                        attributes.Add(Tools.Attributes.Parse(attributeString, true));
                }
                catch (Exception ex)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Attributes parsing error: {ex.Message}");
                    inputs.BadInputs = true;
                    return null;
                }
            }

            List<GH_Goo<ModelObject>> mainPartOrPartsGooOld = new List<GH_Goo<ModelObject>>();
            DA.GetDataList(ParamInfos.MainPart.Name, mainPartOrPartsGooOld);


            GH_Structure<GH_Goo<ModelObject>> secondaryPartsOrPartsGoo;
            DA.GetDataTree(ParamInfos.SecondaryPartOrParts.Name, out secondaryPartsOrPartsGoo);

            GH_Structure<GH_Point> pointOrPointsGoo;
            DA.GetDataTree(ParamInfos.PointOrPoints.Name, out pointOrPointsGoo);

            List<GH_Goo<ComponentInput>> componentInputGooList = new List<GH_Goo<ComponentInput>>();
            DA.GetDataList(ParamInfos.ComponentInput.Name, componentInputGooList);

            // Convert Component Input
            ComponentItem componentItem = ComponentHelper.GetComponentItem(componentItemInput);

            List<ModelObject> mainParts = mainPartOrPartsGooOld.Select(b => b.Value).ToList();
            List<List<ModelObject>> secondaryParts;
            // With one secondary branch and several main parts, each part in that branch becomes
            // its own group. For example, main parts [A, B, C] and branch {x, y, z} give [[x],
            // [y], [z]], pairing one secondary part with each main part. Otherwise every branch is
            // kept as one group.
            if (secondaryPartsOrPartsGoo.Branches.Count == 1 && mainParts.Count > 1)
                secondaryParts = secondaryPartsOrPartsGoo.Branches[0].Select(o => new List<ModelObject>() { o.Value }).ToList();
            else
                secondaryParts = secondaryPartsOrPartsGoo.Branches.Select(b => b.Select(o => o.Value).ToList()).ToList();

            List<List<Tekla.Structures.Geometry3d.Point>> points;
            // Points follow the same pairing rule. With one branch and several main parts, each
            // point gets its own group. With a single main part, or several branches, each branch
            // stays one group of points.
            if (pointOrPointsGoo.Branches.Count == 1 && mainParts.Count > 1)
                points = pointOrPointsGoo.Branches[0].Select(p => new List<Tekla.Structures.Geometry3d.Point>() { GTLink.Tools.GeometryHelper.GetTeklaPoint(p.Value) }).ToList();
            else
                points = pointOrPointsGoo.Branches.Select(b => b.Select(p => GTLink.Tools.GeometryHelper.GetTeklaPoint(p.Value)).ToList()).ToList();

            var ComponentInputs = componentInputGooList.Select(b => b.Value).ToList();
            IBaseComponentSolverInput solverInput = null;
            // The catalog item's type decides which solver input class is created. Any type not
            // listed adds an error and returns null before any fields are set.
            switch (componentItem.Type)
            {
                case ComponentItem.ComponentTypeEnum.COMPONENT:
                    solverInput = new ComponentSolverInput(); break;
                case ComponentItem.ComponentTypeEnum.CONNECTION:
                    solverInput = new ConnectionSolverInput(); break;
                case ComponentItem.ComponentTypeEnum.CUSTOM_PART:
                    solverInput = new CustomPartSolverInput(); break;
                case ComponentItem.ComponentTypeEnum.DETAIL:
                    solverInput = new DetailSolverInput(); break;
                case ComponentItem.ComponentTypeEnum.SEAM:
                    solverInput = new SeamSolverInput();
                    break;
                default:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"ComponentItem type not supported: {componentItem.Type.ToString()}");
                    return null;
            }

            // The single catalog item is wrapped in a list, and the other collected lists are
            // assigned as built above.
            solverInput.Items = new List<ComponentItem> { componentItem };
            solverInput.AttributeFiles = attributeFiles;
            solverInput.Attributes = attributes;
            solverInput.MainObjects = mainParts;
            solverInput.SecondaryObjectGroups = secondaryParts;
            solverInput.PointGroups = points;
            solverInput.ComponentInputs = ComponentInputs;

            // Each solve yields exactly one solver input in the returned collection.
            inputs.Add(solverInput); return inputs;
        }

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while definitions that already
        /// contain it still load.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override System.Drawing.Bitmap Icon => GTLink.Properties.Resources.Component;
    }
}
