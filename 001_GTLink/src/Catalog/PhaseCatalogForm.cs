/*
 * Phase picker dialog over the phases of the connected Tekla model, read through ModelInteractor;
 * with no connection the list is empty. Each phase shows as "number name", and the one numbered
 * SelectedPhase is preselected. On OK, SelectedPhase takes the first picked phase's number, or the
 * typed text if it parses as an integer, e.g. "3" gives 3. Otherwise it keeps its value.
 */
using System.Collections.Generic;
using GTLink.Tools;
using Tekla.Structures.Model;

namespace GTLink.Catalog
{
    public class PhaseCatalogForm : CatalogFormBase
    {
        public PhaseCatalogForm() : base("Phase Catalog") { }

        public int SelectedPhase { get; set; }

        protected override IEnumerable<object> LoadItems()
        {
            if (!ModelInteractor.IsConnected()) yield break;
            foreach (Phase phase in ModelInteractor.Model.GetPhases())
                yield return phase;
        }

        protected override string Describe(object item) => $"{((Phase)item).PhaseNumber} {((Phase)item).PhaseName}";

        protected override bool IsSelected(object item) => ((Phase)item).PhaseNumber == SelectedPhase;

        protected override void Accept(IList<object> items, string text)
        {
            if (items.Count > 0)
                SelectedPhase = ((Phase)items[0]).PhaseNumber;
            else if (int.TryParse(text, out int phase))
                SelectedPhase = phase;
        }
    }
}
