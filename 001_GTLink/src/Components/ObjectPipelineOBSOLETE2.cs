/*
 * Collects Tekla model objects for Grasshopper, filtered by an optional saved selection filter
 * name and an optional object type. The filter input's fixed choices come from filter files in the
 * standard property directories, loaded at registration when a model is connected and reloaded on
 * every solve. GetObjects turns the two inputs into flags, chooses the matching selector query,
 * copies each enumerated object into the list returned to the base collector, and sets the
 * component message to the filter and type used.
 */
using Grasshopper.Kernel;
using GTLink.Types;
using System.Collections.Generic;
using System.Windows.Forms;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model;
using Grasshopper.Kernel.Types;
using Tekla.Structures.Datatype;
using System.Drawing;
using GTLink.Tools;

namespace GTLink.Components
{
    public class ObjectPipelineOBSOLETE2 : ObjectCollectorBase
    {
        /// <summary>
        /// Held so the fixed strings can be reloaded during solves and typed names can be looked up
        /// with StringExists.
        /// </summary>
        private Param_FixedString _filterParam;

        public ObjectPipelineOBSOLETE2() : base(ParamInfos.ObjectPipeline) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            _filterParam = new Param_FixedString(ParamInfos.PipelineSelectionFilter, GH_ParamAccess.item);
            // Without a connection the filter input is registered with no choices; the next solve
            // fills them.
            if (ModelInteractor.IsConnected())
            {
                RefreshFilterNames();
            }
            pManager.AddParameter(_filterParam);
            pManager[pManager.ParamCount - 1].Optional = true;
            // The type input is registered with multiselection enabled; GetObjects reads one item
            // from it and converts that value through EnumHelpers.
            pManager.AddParameter(new EnumParam<ModelObject.ModelObjectEnum>(ParamInfos.PipelineObjectType, GH_ParamAccess.item, 1, null, multiselection: true));
            pManager[pManager.ParamCount - 1].Optional = true;
        }


        /// <summary>
        /// Clears the filter choices and adds the names of "SObjGrp" files from every standard
        /// property directory; exceptions are swallowed and no message is shown.
        /// </summary>
        private void RefreshFilterNames()
        {
            try
            {
                var filterDirs = EnvironmentFiles.GetStandardPropertyFileDirectories();

                List<string> nameList = EnvironmentFiles.GetMultiDirectoryFileList(filterDirs, "SObjGrp");
                _filterParam.ClearFixedStrings();
                _filterParam.AddFixedStrings(nameList);
            }
            catch { }
        }


        protected override IList<ModelObject> GetObjects(IGH_DataAccess DA)
        {
            List<ModelObject> objects = new List<ModelObject>();

            // Reloading here lets filters created since the component was placed pass the name
            // check that follows.
            RefreshFilterNames();

            bool filterNameDefined;
            string filterName = null;
            // Empty or whitespace names count as no filter; a name not among the choices raises a
            // warning but is still used.
            if (!DA.GetData(ParamInfos.PipelineSelectionFilter.Name, ref filterName) || string.IsNullOrWhiteSpace(filterName))
            {
                filterNameDefined = false;
            }
            else
            {
                filterNameDefined = true;
                if (!_filterParam.StringExists(filterName))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No filter with that name found");
                }
            }


            bool objTypeDefined;
            // Minus one marks an unresolved type; it is kept when conversion yields null.
            ModelObject.ModelObjectEnum objType = (ModelObject.ModelObjectEnum)(-1);
            object objTypeObj = null;
            if (!DA.GetData(ParamInfos.PipelineObjectType.Name, ref objTypeObj))
            {
                objTypeDefined = false;
            }
            else
            {
                objTypeDefined = true;
                objType = EnumHelpers.ObjectToEnumValue<ModelObject.ModelObjectEnum>(objTypeObj) ?? (ModelObject.ModelObjectEnum)(-1);
                // Even when the type is unresolved, objTypeDefined stays true and the typed
                // queries receive the sentinel.
                if (objType == (ModelObject.ModelObjectEnum)(-1))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No object type with that name found");
                }
            }

            Tekla.Structures.Model.ModelObjectEnumerator enumerator;
            ModelObjectSelector selector = ModelInteractor.Model.GetModelObjectSelector();
            // Type and filter, type only, filter only, or the whole model when neither is given.
            if (objTypeDefined)
            {
                if (filterNameDefined)
                {
                    enumerator = selector.GetFilteredObjectsWithType(objType, filterName);
                }
                else
                {
                    enumerator = selector.GetAllObjectsWithType(objType);
                }
            }
            else
            {
                if (filterNameDefined)
                {
                    enumerator = selector.GetObjectsByFilterName(filterName);
                }
                else
                {
                    enumerator = selector.GetAllObjects();
                }
            }

            enumerator.SelectInstances = false;
            foreach (ModelObject obj in enumerator)
            {
                objects.Add(obj);
            }

            // For filter "Walls" and no type, the message shows "Walls" above "[all types]"; an
            // unresolved type gives an empty second line.
            string filterLog = filterNameDefined ? filterName : "[no filter]";
            string typeLog = objTypeDefined ? (objType != (ModelObject.ModelObjectEnum)(-1) ? objType.ToString().ToTitleCase() : "") : "[all types]";
            Message = filterLog + "\n" + typeLog;
            return objects;
        }

        public override GH_Exposure Exposure => (GH_Exposure)(-1);
        protected override Bitmap Icon => Properties.Resources.ObjectPipeline;
    }

}
