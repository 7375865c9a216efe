/*
 * Picks an existing base point by name and can make it the current coordinate system in Tekla
 * Structures. The name input's choice list holds "Model origin" followed by every base point name
 * from ProjectInfo. It is rebuilt at registration when connected and again before each solve.
 * SolveInstance strips the extra lines from text copied from a base-point output and requires an
 * exact match against that list. It calls SetBasePoint only when the set-in-model toggle is true,
 * and outputs whatever GetBasePoint finds.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Filtering.Categories;
using Task = System.Threading.Tasks.Task;

namespace GTLink.Components
{
    public class SetBasePointComponent : TeklaComponentBase
    {
        /// <summary>
        /// Choice list rebuilt by RefreshBasePointNames. SolveInstance also uses it to validate the
        /// incoming name.
        /// </summary>
        Param_FixedString _basePointNamesParam;
        TeklaBasePointParam _teklaBasePointParam;

        public SetBasePointComponent()
          : base(ParamInfos.SetBasePointComponent) { }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            _basePointNamesParam = new Param_FixedString(ParamInfos.BasePointName, Grasshopper.Kernel.GH_ParamAccess.item);
            // The refresh task is started but not waited on here, so the list may still be filling
            // when registration continues.
            if (ModelInteractor.IsConnected())
                RefreshBasePointNames();
            pManager.AddParameter(_basePointNamesParam);
            pManager[pManager.ParamCount - 1].Optional = true;


            // Defaults to false, so choosing a name on its own only outputs the base point and
            // leaves the model unchanged.
            pManager.AddParameter(new Param_DoubleClickBoolean(ParamInfos.BasePointSetInModel, Grasshopper.Kernel.GH_ParamAccess.item, false));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            RegisterBasePointOutputParam(pManager, ParamInfos.BasePoint);
        }

        private void RegisterBasePointOutputParam(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager, Grasshopper.Kernel.GH_InstanceDescription basePointDescription)
        {
            _teklaBasePointParam = new TeklaBasePointParam(basePointDescription);
            pManager.AddParameter(_teklaBasePointParam);
        }

        public override void ComputeData()
        {
            if (!IsConnectedToTekla(true))
                return;

            base.ComputeData();
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Waiting makes the validation below see the current names. Exceptions inside the task
            // are swallowed, so after a failure the list may be stale or cleared.
            RefreshBasePointNames().Wait();
            BasePointAttributes basePointAttributes = new BasePointAttributes();
            //Name
            string name = null;
            if (!DA.GetData(ParamInfos.BasePointName.Name, ref name))
            { name = null; }
            //SetInModel
            bool setInModel = false;
            if (!DA.GetData(ParamInfos.BasePointSetInModel.Name, ref setInModel))
                setInModel = false;
            //if the output is read, remove the output object type and boundary label from the name
            if (name != null)
            {
                //starts with BP
                if (name.StartsWith("BasePoint\n"))
                {
                    // Removes the 10-character "BasePoint\n" prefix. For example,
                    // "BasePoint\nN\nT\nL" becomes "N\nT\nL". Dropping the last line gives "N\nT",
                    // and dropping the line before it gives "N".
                    name = name.Substring(10);
                    //Remove the last line (boundary label)
                    int lastIndexOfNewline = name.LastIndexOf("\n");
                    if (lastIndexOfNewline >= 0)
                    {
                        name = name.Substring(0, lastIndexOfNewline);
                    }
                    //Remove the second last line (object type)
                    int secondLastIndexOfNewline = name.LastIndexOf("\n");
                    if (secondLastIndexOfNewline >= 0)
                    {
                        name = name.Substring(0, secondLastIndexOfNewline);
                    }
                }
                //Check if the name is in the list of existing base points
                if (!_basePointNamesParam.FixedStrings.Any(s => s.Equals(name)))
                    name = null;
            }
            // The name is null here when the input was missing or did not exactly match a listed
            // name; the Equals check is case-sensitive.
            basePointAttributes.Name = name;
            if (basePointAttributes.Name == null)
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Warning, "No matching Base point name in model");
                return;
            }
            else
            {
                if (_basePointNamesParam.FixedStrings.Any(s => s.Contains(name)))
                {
                    
                    // The model is changed only when the toggle is true. Otherwise the matching
                    // base point is just output.
                    if (setInModel)
                    {
                        SetBasePoint(basePointAttributes.Name);
                    }
                }
                else
                {
                    AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Warning, "No matching Base point name in model");
                }
            }
            // For "Model origin", the output is null unless some base point's name contains that
            // text.
            BasePoint basePoint = GetBasePoint(name);
            DA.SetData(ParamInfos.BasePoint.Name, basePoint);
        }

        /// <summary>
        /// First checks whether any base point's name contains the text, then fetches one through
        /// GetBasePointByName. Returns null when the check fails or the lookup finds nothing.
        /// </summary>
        public BasePoint GetBasePoint(string name)
        {
            BasePoint boundBasePoint = null;
            if (ProjectInfo.GetBasePoints().Any(s => s.Name.Contains(name)))
            {
                // get the base point by name
                BasePoint basePoint = ProjectInfo.GetBasePointByName(name);

                if (basePoint != null)
                {
                    boundBasePoint = basePoint;
                }
            }
            return boundBasePoint;
        }
        /// <summary>
        /// When any base point's name contains the text, the one fetched by name becomes current.
        /// "Model origin" is handled only when no base point name contains it.
        /// </summary>
        public void SetBasePoint(string name)
        {
            //check if name exists in ProjectInfo base point names
            if (ProjectInfo.GetBasePoints().Any(s => s.Name.Contains(name)))
            {
                // get the base point by name
                BasePoint basePoint = ProjectInfo.GetBasePointByName(name);

                if (basePoint != null)
                {
                    // uncheck if existing base point and modify the new base point to current base point
                    if (basePoint.IsCurrentBasePoint)
                    {
                        // Uncheck existing current base point so that the current
                        // base point is only changed, not added.

                        basePoint.IsCurrentBasePoint = false;
                        basePoint.Modify();
                    }
                    // Switches the current coordinate system to the chosen base point.
                    ProjectInfo.SetCurrentCoordsysToBasePoint(basePoint);
                }

            }
            else if (name == "Model origin")
            {
                // set the model origin by creating a new transformation plane
                SetModelOrigin();

            }
        }
        /// <summary>
        /// A new TransformationPlane with no arguments is set as current. The changes are committed
        /// and every view is redrawn so the views show the new work plane.
        /// </summary>
        private void SetModelOrigin()
        {
            // Set the model origin by creating a new transformation plane
            TransformationPlane origoTransformationPlane = new TransformationPlane();
            ModelInteractor.Model.GetWorkPlaneHandler().SetCurrentTransformationPlane(origoTransformationPlane);

            // redraw all views
            ModelInteractor.Model.CommitChanges();
            ModelViewEnumerator modelViewEnumerator = ViewHandler.GetAllViews();
            while (modelViewEnumerator.MoveNext())
            {
                ViewHandler.RedrawView(modelViewEnumerator.Current);
            }
        }
        /// <summary>
        /// Runs on the thread pool. The list is cleared, then "Model origin" is added first and the
        /// base point names follow in the order GetBasePoints returns them. Any exception is
        /// swallowed, which can leave the list cleared or half filled.
        /// </summary>
        private Task RefreshBasePointNames()
        {


            return Task.Run(() =>
            {
                try
                {
                    var basePoints = ProjectInfo.GetBasePoints();
                    var basePointNames = new List<string>();
                    foreach (var basePoint in basePoints)
                    {
                        basePointNames.Add(basePoint.Name);
                    }

                    _basePointNamesParam.ClearFixedStrings();
                    _basePointNamesParam.AddFixedString("Model origin");
                    _basePointNamesParam.AddFixedStrings(basePointNames);

                }
                catch { }
            });

        }
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.quarternary;

        protected override Bitmap Icon => Properties.Resources.SetBasePoint;
    }
}
