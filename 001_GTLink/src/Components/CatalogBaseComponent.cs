using System.Collections.Generic;
using GH_IO.Serialization;
using Grasshopper.Kernel;

namespace GTLink.Components
{
    /// <summary>
    /// A component that outputs a value picked from a Tekla catalog: double-clicking it opens the catalog
    /// (<see cref="PickFromCatalog"/>); the value is saved with the component.
    /// </summary>
    public abstract class CatalogBaseComponent : TeklaComponentBase
    {
        protected CatalogBaseComponent(GH_InstanceDescription info) : base(info)
        {
        }

        /// <summary>The picked value, as the catalog string the inputs it feeds read.</summary>
        public string Value { get; private set; }

        /// <summary>Descriptor of the output.</summary>
        protected abstract GH_InstanceDescription OutputInfo { get; }

        /// <summary>The output items made from <see cref="Value"/>.</summary>
        protected virtual IEnumerable<object> OutputValues => new object[] { Value };

        public abstract void PickFromCatalog();

        public override void CreateAttributes()
        {
            m_attributes = new CatalogBaseComponentAttributes(this);
        }

        /// <summary>Keeps a picked value; null (cancelled) and empty values are ignored.</summary>
        protected void SetValue(string value)
        {
            // An unchanged value is ignored too, so re-picking the current item adds no undo step
            // and triggers no new solve.
            if (string.IsNullOrWhiteSpace(value) || value == Value) return;
            // Undo is recorded before the change, so undo restores the previous value.
            RecordUndoEvent(Name + " Changed");
            Value = value;
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(OutputInfo.Name, OutputInfo.NickName, OutputInfo.Description, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // With no value, the message prompts for a pick and the output stays empty.
            Message = Value ?? "Double-click to pick";
            if (Value != null)
                DA.SetDataList(0, OutputValues);
        }

        public override bool Write(GH_IWriter writer)
        {
            // Read uses the same key "CatalogValue". Changing it stops saved files from restoring
            // the pick.
            if (Value != null)
                writer.SetString("CatalogValue", Value);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            string value = null;
            // Set directly, with no undo record and no expire; the next solve outputs it.
            if (reader.TryGetString("CatalogValue", ref value))
                Value = value;
            return base.Read(reader);
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
    }
}
