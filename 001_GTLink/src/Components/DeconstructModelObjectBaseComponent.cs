/*
 * Base class for components that read Tekla model objects from one input parameter and let a
 * subclass extract data from them. SolveInstance collects the input in the access mode the
 * subclass registered and normalises it to a tree. It turns that tree into a flat list of model
 * objects filtered by the allowed types, hands the list to the abstract SolveInstance overload,
 * and finally passes the original input goo through to the output parameter. The access mode
 * stored when the input is registered is reused for the output, so the input must be registered
 * first. The context menu offers a recompute command and an optional delete-if-empty toggle, which
 * is saved with the document.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Model;
using GTLink.Tools;
using GTLink.Properties;
using Tekla.Structures.Geometry3d;
using GH_IO.Serialization;
using GH_IO.Types;

namespace GTLink.Components
{
    public abstract class DeconstructModelObjectBaseComponent : TeklaComponentBase
    {
        #region Properties
        /// <summary>
        /// Together with DeleteIfInputIsEmptyVisible, this decides whether an empty input stops the
        /// solve with a warning. If either one is true, the subclass still runs, with a null object
        /// list.
        /// </summary>
        public bool DeleteIfInputIsEmpty
        {
            get { return _deleteIfInputIsEmpty; }
            protected set
            {
                _deleteIfInputIsEmpty = value;
            }
        }
        /// <summary>
        /// Controls whether the delete toggle appears in the context menu. The toggle stays hidden
        /// unless a subclass sets this.
        /// </summary>
        public bool DeleteIfInputIsEmptyVisible
        {
            get { return _deleteIfInputIsEmptyVisible; }
            protected set
            {
                _deleteIfInputIsEmptyVisible = value;
            }
        }
        public GH_InstanceDescription DeleteIfInputIsEmptyDescription { get; protected set; }
        /// <summary>
        /// The allowed model object types used to filter the input. A null or empty array means no
        /// type filter is applied.
        /// </summary>
        private System.Type[] _modelObjectInputTypes;
        /// <summary>
        /// Defaults to list access until a subclass registers the input, and the output parameter
        /// reuses whatever value is held here.
        /// </summary>
        private GH_ParamAccess _modelObjectAccess = GH_ParamAccess.list;
        private GTLink.Types.TeklaModelObjectParam _modelObjectInputParam;
        private GTLink.Types.TeklaModelObjectParam _modelObjectOutputParam;
        private bool _deleteIfInputIsEmpty;
        private bool _deleteIfInputIsEmptyVisible;
        #endregion
        public DeconstructModelObjectBaseComponent(GH_InstanceDescription info) : base(info)
        {
            _deleteIfInputIsEmpty = false;
            _deleteIfInputIsEmptyVisible = false;
            DeleteIfInputIsEmptyDescription = ParamInfos.DeleteIfInputIsEmpty;
        }
        #region Overrides
        #region UI
        public override void CreateAttributes()
        {
            m_attributes = new DeconstructModelObjectBaseComponentAttributes(this);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);

            Menu_AppendItem(menu, ParamInfos.RecomputeComponent.Name, RecomputeComponentMenuItem_Clicked, Resources.Menu_Refresh).ToolTipText = ParamInfos.RecomputeComponent.Description;
            AppendAdditionalCommands(menu);
            Menu_AppendSeparator(menu);

            if (_deleteIfInputIsEmptyVisible)
                Menu_AppendItem(menu, DeleteIfInputIsEmptyDescription.Name, DeleteIfInputIsEmptyMenuItem_Clicked, true, _deleteIfInputIsEmpty).ToolTipText = DeleteIfInputIsEmptyDescription.Description;
        }
        protected virtual void AppendAdditionalCommands(ToolStripDropDown menu)
        {
        }
        #endregion
        #region Event Handling
        private void RecomputeComponentMenuItem_Clicked(object sender, EventArgs e)
        {
            RefreshModelObjectInput(true);
        }

        private void DeleteIfInputIsEmptyMenuItem_Clicked(object sender, EventArgs e)
        {
            // The undo record is taken before the flag is flipped, so undoing restores the earlier
            // state.
            RecordUndoEvent(ParamInfos.DeleteIfInputIsEmpty.SaveName + " Changed");
            _deleteIfInputIsEmpty = !_deleteIfInputIsEmpty;
            ExpireSolution(true);
        }
        #endregion
        #region IO
        public override bool Write(GH_IWriter writer)
        {
            writer.SetBoolean(ParamInfos.DeleteIfInputIsEmpty.SaveName, _deleteIfInputIsEmpty);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            // If the key is missing, the field keeps its current value.
            reader.TryGetBoolean(ParamInfos.DeleteIfInputIsEmpty.SaveName, ref _deleteIfInputIsEmpty);
            return base.Read(reader);
        }
        #endregion
        #region Working with Params
        /// <summary>
        /// Left empty because subclasses register their own inputs, normally through
        /// RegisterModelObjectInputParam.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
        }
        protected virtual GTLink.Types.TeklaModelObjectParam RegisterModelObjectInputParam(GH_InputParamManager pManager, GH_InstanceDescription inputDescription, params System.Type[] types)
        {
            // This overload registers the input with item access.
            return RegisterModelObjectInputParam(pManager, inputDescription, GH_ParamAccess.item, types);
        }
        protected virtual GTLink.Types.TeklaModelObjectParam RegisterModelObjectInputParam(GH_InputParamManager pManager, GH_InstanceDescription inputDescription, GH_ParamAccess access, params System.Type[] types)
        {
            _modelObjectAccess = access;
            _modelObjectInputTypes = types;
            _modelObjectInputParam = new GTLink.Types.TeklaModelObjectParam(inputDescription, _modelObjectAccess, types);
            pManager.AddParameter(_modelObjectInputParam);
            // The input is marked optional so that an empty input still reaches SolveInstance,
            // where the delete-if-empty logic decides what happens.
            pManager[pManager.ParamCount - 1].Optional = true;
            return _modelObjectInputParam;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected virtual TeklaModelObjectParam RegisterModelObjectOutputParam(GH_OutputParamManager pManager, GH_InstanceDescription outputDescription)
        {
            // Uses the access mode stored when the input was registered. Calling this before
            // RegisterModelObjectInputParam gives the output the default list access.
            _modelObjectOutputParam = new GTLink.Types.TeklaModelObjectParam(outputDescription, _modelObjectAccess, true);
            pManager.AddParameter(_modelObjectOutputParam);
            return _modelObjectOutputParam;
        }

        protected GH_Structure<GH_Goo<ModelObject>> GetModelObjectInputGoo(IGH_DataAccess DA)
        {
            // Every access mode is normalised to one tree, with list and item data placed on path
            // {0}. A null return means nothing usable was collected, which is not the same as an
            // empty tree.
            GH_Structure<GH_Goo<ModelObject>> collectedObjects = new GH_Structure<GH_Goo<ModelObject>>();
            if (_modelObjectAccess == GH_ParamAccess.tree)
            {
                if (!DA.GetDataTree(_modelObjectInputParam.Name, out collectedObjects) || !collectedObjects.Any())
                    return null;
            }
            else if (_modelObjectAccess == GH_ParamAccess.list)
            {
                List<GH_Goo<ModelObject>> collectedObjectList = new List<GH_Goo<ModelObject>>();
                if (!DA.GetDataList(_modelObjectInputParam.Name, collectedObjectList) || !collectedObjectList.Any())
                    return null;
                collectedObjects.AppendRange(collectedObjectList, new GH_Path(0));
            }
            else if (_modelObjectAccess == GH_ParamAccess.item)
            {
                GH_Goo<ModelObject> collectedObject = null;
                if (!DA.GetData(_modelObjectInputParam.Name, ref collectedObject) ||
                    collectedObject == null)
                    return null;
                collectedObjects.Append(collectedObject, new GH_Path(0));
            }
            return collectedObjects;
        }
        protected IList<ModelObject> GetModelObjectInput(GH_Structure<GH_Goo<ModelObject>> gooObjects)
        {
            // Null goo or an invalid identifier becomes a null entry rather than being removed, so
            // positions still line up with the flattened input.
            var objects = gooObjects.Select(go => go == null || !go.Value.Identifier.IsValid() ? null : go.Value);
            if (_modelObjectInputTypes != null && _modelObjectInputTypes.Any())
            {
                // For part deconstruct components, a BooleanPart is swapped for its operative
                // part. BooleanPart is also removed from the stored type list itself, so this
                // narrowing holds for later solves too.
                if (typeof(DeconstructPartComponent).IsAssignableFrom(GetType()))
                {
                    objects = objects.Select(o => o is BooleanPart bp ? bp.OperativePart : o);
                    _modelObjectInputTypes = _modelObjectInputTypes.Where(t => t != typeof(BooleanPart)).ToArray();
                }
                // Entries whose type matches none of the allowed types become null. For example,
                // with types {Beam}, the input [beam, contour plate, invalid beam] becomes [beam,
                // null, null].
                objects = objects.Select(o => o == null || !_modelObjectInputTypes.Any(t => t.IsAssignableFrom(o.GetType())) ? null : o);
            }
            // The query is deferred, so all the filters run here, after the type list has been
            // narrowed.
            return objects.ToList();
        }

        protected void SetModelObjectOutputGoo(IGH_DataAccess DA, GH_Structure<GH_Goo<ModelObject>> objects)
        {
            if (_modelObjectOutputParam != null && objects != null)
            {
                // The input goo is passed through unchanged. List access flattens the tree, and
                // item access keeps only its first element.
                if (_modelObjectOutputParam.Access == GH_ParamAccess.tree)
                    DA.SetDataTree(Params.IndexOfOutputParam(_modelObjectOutputParam.Name), objects);
                else if (_modelObjectOutputParam.Access == GH_ParamAccess.list)
                    DA.SetDataList(_modelObjectOutputParam.Name, objects.ToList());
                else if (_modelObjectOutputParam.Access == GH_ParamAccess.item)
                    DA.SetData(_modelObjectOutputParam.Name, objects.FirstOrDefault());
            }
        }
        #endregion
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IList<ModelObject> objects = null;
            var gooObjects = GetModelObjectInputGoo(DA);
            if (gooObjects == null)
            {
                // The solve stops only when the delete option is neither shown nor enabled.
                // Otherwise the subclass is called with a null list, which it must handle.
                if (!DeleteIfInputIsEmptyVisible && !DeleteIfInputIsEmpty)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Input parameter {_modelObjectInputParam.Name} failed to collect data");
                    return;
                }
            }
            else
            {
                objects = GetModelObjectInput(gooObjects);
                // A list that holds only nulls raises a warning but does not stop the solve, and
                // the subclass receives those null entries.
                if (!objects.Any(o => o != null))
                {
                    string inputTypeNames = (_modelObjectInputTypes == null ? "" : string.Join(" or ", _modelObjectInputTypes.Select(t => t.ToShortString())));
                    string errorMessage = "Failed to collect Tekla objects" + (!string.IsNullOrWhiteSpace(inputTypeNames) ? $" of type {inputTypeNames}" : "");
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, errorMessage);
                }
            }
            SolveInstance(DA, objects);
            // This runs after the subclass, so the output is set last. When there is no input goo,
            // the output is left unset.
            SetModelObjectOutputGoo(DA, gooObjects);
        }
        protected abstract void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects);
        #endregion

        /// <summary>
        /// Delegates to the input parameter, which must already be registered. The same applies to
        /// the identifier and highlight methods below.
        /// </summary>
        public void RefreshModelObjectInput(bool recompute = true)
        {
            _modelObjectInputParam.RefreshModelObjects(recompute);
        }

        public void UpdateObjectIdentifiers()
        {
            _modelObjectInputParam.UpdateObjectIdentifiers(true);
        }

        public virtual List<ModelObject> GetObjects()
        {
            // Returns an empty list when no output parameter was registered.
            return _modelObjectOutputParam?.GetReferencedModelObjects().ToList() ?? new List<ModelObject>();
        }

        public virtual void HighlightObjects()
        {
            _modelObjectInputParam.HighlightObjects();
        }
        public virtual void UnHighlightObjects()
        {
            _modelObjectInputParam.UnHighlightObjects();
        }
    }
}
