/*
 * A catalog component for a phase number, which is kept as text in Value but output as an integer
 * list. Picking opens the phase picker at the current number and stores only a non-negative
 * result.
 */
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using GTLink.Catalog;
using GTLink.Tools;

namespace GTLink.Components
{
    public class PhaseCatalogComponent : CatalogBaseComponent
    {
        public PhaseCatalogComponent() : base(ParamInfos.PhaseCatalogComponent)
        {
        }

        protected override GH_InstanceDescription OutputInfo => ParamInfos.Phase;

        public override void PickFromCatalog()
        {
            // A Value that isn't an integer, or is null, opens the picker at phase 0; for example
            // "12" opens at 12 and "abc" opens at 0.
            int phase = Catalogs.PickPhase(int.TryParse(Value, out int current) ? current : 0);
            // A negative result counts as no pick, so the stored value stays as it was.
            if (phase >= 0)
                SetValue(phase.ToString());
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter(OutputInfo.Name, OutputInfo.NickName, OutputInfo.Description, GH_ParamAccess.list);
        }

        /// <summary>
        /// Outputs the stored text as one integer, parsed with the current culture's integer
        /// format.
        /// </summary>
        protected override IEnumerable<object> OutputValues => new object[] { int.Parse(Value) };

        protected override Bitmap Icon => Properties.Resources.PhaseCatalogGray;
    }
}
