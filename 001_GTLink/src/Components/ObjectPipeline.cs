/*
 * Collects Tekla model objects using three optional inputs: a selection filter, an object type and
 * a bounding box. A run toggle decides whether collection happens at all. GetObjects reads each
 * input in turn. If an input holds data that cannot be read, it reports a message and returns an
 * empty list. Filter text that looks like an inline definition is parsed and saved as a temporary
 * filter file in the model's attributes folder, then deleted after selection. With a bounding box,
 * selection happens in the box's own plane and type and filter are applied afterwards; without
 * one, a single selector call matches the given inputs.
 */
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;

namespace GTLink.Components
{
    public class ObjectPipeline : ObjectCollectorBase
    {
        // Declare inputs
        private SelectionFilterParam _filterParam;
        private EnumParam<ModelObject.ModelObjectEnum> _typeParam;
        private Param_Box _boundingBoxParam;
        private Param_Boolean _runParam;
        /// <summary>
        /// Path of the temporary filter file written during the current GetObjects call. When no
        /// temporary filter is used it stays null, and File.Exists(null) returns false, so nothing
        /// is deleted.
        /// </summary>
        private string _tempFilterFileName;

        public ObjectPipeline() : base(ParamInfos.ObjectPipeline)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // A number of different filters are tested in the solve instance method, so let them be null

            // Filter param
            _filterParam = new SelectionFilterParam(ParamInfos.PipelineSelectionFilter, GH_ParamAccess.item);
            pManager.AddParameter(_filterParam);
            pManager[pManager.ParamCount - 1].Optional = true;

            // Type param
            _typeParam = new EnumParam<ModelObject.ModelObjectEnum>(ParamInfos.PipelineObjectType, GH_ParamAccess.item);
            pManager.AddParameter(_typeParam);
            pManager[pManager.ParamCount - 1].Optional = true;

            // Bounding box param
            _boundingBoxParam = new Param_Box
            {
                Name = ParamInfos.PipelineRestrictingBoundingBox.Name,
                NickName = ParamInfos.PipelineRestrictingBoundingBox.NickName,
                Description = ParamInfos.PipelineRestrictingBoundingBox.Description,
                Access = GH_ParamAccess.item
            };
            pManager.AddParameter(_boundingBoxParam);
            pManager[pManager.ParamCount - 1].Optional = true;

            // Run param
            _runParam = new Param_Boolean
            {
                Name = ParamInfos.RunPipelineComponent.Name,
                NickName = ParamInfos.RunPipelineComponent.NickName,
                Description = ParamInfos.RunPipelineComponent.Description,
                Access = GH_ParamAccess.item
            };
            pManager.AddParameter(_runParam);
            // Persistent true means the component collects by default when nothing is connected to
            // the run input.
            _runParam.SetPersistentData(new GH_Boolean(true));
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override bool ShouldCollectObjects()
        {
            var doCollect = true;
            // With no data on the run input, collection goes ahead. Otherwise the first item
            // across all branches must be a GH_Boolean that is true; false or any other type stops
            // collection.
            if(_runParam.VolatileDataCount > 0)
            {
                doCollect = _runParam.VolatileData.AllData(true).FirstOrDefault() is GH_Boolean collect
                    && collect.Value;
            }

            return doCollect;
        }

        protected override void BeforeSolveInstance()
        {
            // Refreshes the filter names held by the filter parameter before each solution, ahead
            // of the base preparation.
            _filterParam.RefreshFilterNames(false);
            base.BeforeSolveInstance();
        }

        protected override IList<ModelObject> GetObjects(IGH_DataAccess DA)
        {
            // Reset on every call so a path left from an earlier solution is not reused or
            // deleted.
            _tempFilterFileName = null;
            List<ModelObject> objectsMatchingFilter = new List<ModelObject>();

            // Filter name
            string filterName = null;
            bool filterNameProvided;
            // If GetData fails and the parameter has no data, the input is simply unconnected and
            // no filter is used. If it fails while data is present, the value could not be read,
            // so the method warns and returns the empty list.
            if (!DA.GetData<string>(ParamInfos.PipelineSelectionFilter.Name, ref filterName))
            {
                filterNameProvided = false;
                if (_filterParam.VolatileDataCount > 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Filter name was null or invalid");
                    return objectsMatchingFilter;
                }
            }
            else
            {
                filterNameProvided = true;
                // Trimming stops leading whitespace from hiding a "(" and stops a trailing newline
                // from making a plain name look like a multi-line expression.
                filterName = filterName.Trim();

                // Maybe the input is not a filter name, but a definition of a temporary filter?
                Tekla.Structures.TeklaStructuresInternal.Filtering.FilterExpressionParserType? parserType = null;

                // This first case is a bit of a guess work - if the expression starts with a parenthesis
                // or has just one line, it is likely to be condition instead of a filter name
                if (filterName.StartsWith("("))
                    parserType = Tekla.Structures.TeklaStructuresInternal.Filtering.FilterExpressionParserType.Condition;
                else if (filterName.Contains("\n"))
                    parserType = Tekla.Structures.TeklaStructuresInternal.Filtering.FilterExpressionParserType.FilterExpression;

                // For example, "(PROFILE = HEA300)" is parsed as a Condition, text spanning two
                // lines as a FilterExpression, and a single word is kept as a filter name.
                if(parserType != null)
                {
                    // Input string is likely text defining a temporary filter - try to parse it

                    // Parse the text into logical expression
                    string parseErrors = null;
                    var filterExpression = FilterHelper.Parse(filterName, parserType, ref parseErrors);
                    if (parseErrors != null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, parseErrors);
                        return objectsMatchingFilter;
                    }

                    // Save the logical structure of the temporary filter (definition) into the "attributes" folder
                    filterName = "[TemporaryFilter]";
                    // The temporary filter is written under the name "[TemporaryFilter]" in the
                    // model's attributes folder. Because filterName now holds that name, the
                    // selector calls below use the temporary filter.
                    _tempFilterFileName = System.IO.Path.Combine(System.IO.Path.Combine(ModelInteractor.ModelPath, "attributes"), filterName);
                    // The path returned by CreateFilter replaces the one built above, and that
                    // returned path is the file deleted after selection.
                    _tempFilterFileName = FilterHelper.CreateFilter(filterExpression, _tempFilterFileName, ref parseErrors);
                    if (parseErrors != null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, parseErrors);
                        return objectsMatchingFilter;
                    }
                }
                else
                {
                    // Not likely to be a temporary filter definition
                    if (_filterParam.StringExists(filterName) == false)
                    {
                        // An unknown name only gives a remark; selection still runs with that
                        // name.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "No filter with that name found");
                    }
                }
            }

            // Type
            ModelObject.ModelObjectEnum objectType = (ModelObject.ModelObjectEnum)(-1);
            object typeArg = null;
            bool typeProvided;
            // Same pattern as the filter input: unconnected means all types, while data that
            // cannot be read gives a remark and an empty result.
            if (!DA.GetData<object>(ParamInfos.PipelineObjectType.Name, ref typeArg))
            {
                typeProvided = false;
                if(_typeParam.VolatileDataCount > 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Type was null or invalid");
                    return objectsMatchingFilter;
                }
            }
            else
            {
                typeProvided = true;

                // A value that does not convert maps to -1, which is not a named member and serves
                // as the no-match marker; typeProvided stays true.
                objectType = (ModelObject.ModelObjectEnum)(typeArg.ObjectToEnumValue<ModelObject.ModelObjectEnum>() ?? (ModelObject.ModelObjectEnum) (-1));
                if (objectType == (ModelObject.ModelObjectEnum)(-1))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "No object type with that name found");
                }
            }

            // Bounding box
            Box boundingBox = new Box();
            bool boundingBoxProvided;
            // Same pattern again: an unconnected box means no spatial restriction, while a box
            // that cannot be read ends the call with an empty list.
            if (!DA.GetData(ParamInfos.PipelineRestrictingBoundingBox.Name, ref boundingBox))
            {
                boundingBoxProvided = false;
                if (_boundingBoxParam.VolatileDataCount > 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "The provided bounding box is null or invalid");
                    return objectsMatchingFilter;
                }
            }
            else
            {
                boundingBoxProvided = true;
            }

            // Get objects using inputs
            ModelObjectSelector selector = ModelInteractor.Model.GetModelObjectSelector();
            ModelObjectEnumerator modelObjectsMatchingToInput;
            if (boundingBoxProvided == true)
            {
                // Tekla Structures does not provide a method to select objects within a bounding box based on a specific
                // coordinate system. As such - we need to temporarily change the coordinate system set by the user.
                // We will change it back when we are done

                var workPlaneHandler = ModelInteractor.Model.GetWorkPlaneHandler();
                // The user's current plane is saved so the finally block can restore it even if
                // selection throws.
                var oldCs = workPlaneHandler.GetCurrentTransformationPlane();

                // The box intervals are expressed in the box's own plane, so making that plane
                // current lets the interval ends serve directly as local corner points. For
                // example, X [0,2], Y [0,3] and Z [0,1] give the corners (0,0,0) and (2,3,1).
                TransformationPlane plane = new TransformationPlane(
                    GeometryHelper.GetTeklaCoordinateSystem(boundingBox.Plane));
                try
                {
                    workPlaneHandler.SetCurrentTransformationPlane(plane);

                    // Rotate rhinocommon box to the same coordinate system as the tekla boundingbox is set in
                    Rhino.Geometry.Point3d pt1 = new Rhino.Geometry.Point3d(boundingBox.X.T0, boundingBox.Y.T0, boundingBox.Z.T0);
                    Rhino.Geometry.Point3d pt2 = new Rhino.Geometry.Point3d(boundingBox.X.T1, boundingBox.Y.T1, boundingBox.Z.T1);

                    Tekla.Structures.Geometry3d.Point teklaPoint1 = GeometryHelper.GetTeklaPoint(pt1);
                    Tekla.Structures.Geometry3d.Point teklaPoint2 = GeometryHelper.GetTeklaPoint(pt2);

                    modelObjectsMatchingToInput = selector.GetObjectsByBoundingBox(teklaPoint1, teklaPoint2);
                }
                finally
                {
                    // Restores the saved plane so the user's coordinate system is unchanged after
                    // collection.
                    workPlaneHandler.SetCurrentTransformationPlane(oldCs);
                }
                // Set on the returned enumerator before it is iterated.
                modelObjectsMatchingToInput.SelectInstances = false;
                foreach (var objectMatching in modelObjectsMatchingToInput)
                {
                    objectsMatchingFilter.Add(objectMatching as ModelObject);
                }

                // In the bounding box path there is no combined selector call, so type and then
                // filter are applied to each collected object afterwards.
                if (typeProvided)
                {
                    objectsMatchingFilter = objectsMatchingFilter.Where(o => o.ObjectIsEnumType(objectType)).ToList();
                }
                if (filterNameProvided)
                {
                    objectsMatchingFilter = objectsMatchingFilter.Where(o => Operation.ObjectMatchesToFilter(o, filterName)).ToList();
                }
            }
            else
            {
                // Retrieve the object according to the filter and the type provided or non of them
                if (typeProvided)
                {
                    // Without a box, one selector call is chosen by which inputs were given: both,
                    // type only, filter only, or neither (all objects).
                    if (filterNameProvided)
                    {
                        modelObjectsMatchingToInput = selector.GetFilteredObjectsWithType(objectType, filterName);
                    }
                    else
                    {
                        modelObjectsMatchingToInput = selector.GetAllObjectsWithType(objectType);
                    }
                }
                else if (filterNameProvided)
                {
                    modelObjectsMatchingToInput = selector.GetObjectsByFilterName(filterName);
                }
                else
                {
                    modelObjectsMatchingToInput = selector.GetAllObjects();
                }

                modelObjectsMatchingToInput.SelectInstances = false;
                foreach (var objectMatching in modelObjectsMatchingToInput)
                {
                    objectsMatchingFilter.Add(objectMatching as ModelObject);
                }
            }

            // Remove the temporary filter, if it exists
            if (System.IO.File.Exists(_tempFilterFileName))
                System.IO.File.Delete(_tempFilterFileName);

            // Update message
            var displayFilterName = filterNameProvided ? filterName : "[no filter]";
            // The first message line shows the filter name, "[TemporaryFilter]" for inline
            // definitions, or "[no filter]". The second shows the type, an empty line when the
            // type did not match, or "[all types]" when no type was given.
            var displayTypeName = typeProvided ? ((int)objectType != -1 ? objectType.ToString().ToTitleCase() : "") : "[all types]";
            Message = $"{displayFilterName}" +
                       "\n" +
                      $"{displayTypeName}";

            // The list is empty on every early exit above, so callers always receive a list.
            return objectsMatchingFilter;
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override Bitmap Icon => Properties.Resources.ObjectPipeline;
    }
}
