/*
 * Holds the weld input lists and writes them onto one Tekla weld at index i. Each list is looked
 * up by i with ElementAtOrLast or ElementAtOrLastOrDefault. Setting CommonAttributes also fills
 * PhaseNumbers and UDAs from it. ApplyWeldThings connects the parts and applies the common and
 * tail values; ApplyWeldAttributes applies the symbol values above and below the line. Both are
 * protected, for derived inputs to call for each weld.
 */
using System.Collections.Generic;
using System.Linq;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// Base class that holds the input shared by <see cref="WeldSolverInput"/> and <see cref="PolygonWeldSolverInput"/>.
    /// </summary>
    public abstract class BaseWeldSolverInput<T> : SolverInput<T>, IBaseWeldSolverInput where T : BaseWeld, new()
    {
        public IList<ModelObject> MainPart { get; set; }

        public IList<ModelObject> SecondaryPart { get; set; }

        private IList<WeldCommonAttributes> _commonAttributes;
        /// <summary>
        /// Setting a null list changes only the backing field and leaves PhaseNumbers and UDAs as
        /// they were.
        /// </summary>
        public IList<WeldCommonAttributes> CommonAttributes
        {
            get => _commonAttributes;
            set
            {
                if (value != null)
                {
                    // Phases and UDAs are taken item by item, with null for a null item; for
                    // example [a with phase 2, null] gives [2, null]. A list that holds only nulls
                    // is replaced by null.
                    var phaseNumbers = value.Select(a => a?.Phase).ToList();
                    PhaseNumbers = phaseNumbers.Any(p => p != null) ? phaseNumbers : null;
                    var udas = value.Select(a => a?.UDAs).ToList();
                    UDAs = udas.Any(u => u != null) ? udas : null;
                }
                _commonAttributes = value;
            }
        }

        public IList<WeldAttributes> AttributesAbove { get; set; }

        public IList<WeldAttributes> AttributesBelow { get; set; }

        public IList<WeldTailInformationAttributes> TailInformationAttributes { get; set; }

        /// <summary>
        /// Connects the weld to its parts and applies the common and tail information attributes.
        /// Without a secondary part the main part is welded to itself.
        /// </summary>
        protected void ApplyWeldThings(int i, T weld)
        {
            // MainPart is indexed without a null check, so it must hold at least one item.
            weld.MainObject = MainPart.ElementAtOrLast(i);
            // A null or empty SecondaryPart list welds the main part to itself.
            weld.SecondaryObject = SecondaryPart != null && SecondaryPart.Any() ? SecondaryPart.ElementAtOrLast(i) : weld.MainObject;

            // A missing common or tail item leaves the weld's current values in place, so a weld
            // that is being modified keeps those settings.
            var common = CommonAttributes?.ElementAtOrLastOrDefault(i);
            if (common != null)
            {
                weld.AroundWeld = common.WeldAround;
                weld.ShopWeld = common.WeldWorkshop;
                weld.IntermittentType = common.WeldShape;
                weld.ConnectAssemblies = common.ConnectAsssemblies;
                weld.Placement = common.WeldPlacement;
                weld.Preparation = common.WeldPreparation;
            }

            var tail = TailInformationAttributes?.ElementAtOrLastOrDefault(i);
            if (tail != null)
            {
                weld.NDTInspection = tail.NDTInspection;
                weld.ElectrodeClassification = tail.ElectrodeClassification;
                weld.ElectrodeStrength = tail.ElectrodeStrength;
                weld.ElectrodeCoefficient = tail.ElectrodeCoefficient;
                weld.ProcessType = tail.ProcessType;
                // A null reference text keeps the weld's current text; the other tail values are
                // copied as given.
                weld.ReferenceText = tail.ReferenceText ?? weld.ReferenceText;
            }
        }

        /// <summary>
        /// Applies the weld attributes above and below the line. A new weld without attributes gets a 6 mm fillet weld above.
        /// </summary>
        protected virtual void ApplyWeldAttributes(int i, T weld)
        {
            var above = AttributesAbove?.ElementAtOrLastOrDefault(i);
            // An identifier that isn't valid marks a weld not yet in the model. Only such a weld
            // gets the default fillet; an existing weld without above attributes keeps its own.
            if (above == null && !weld.Identifier.IsValid())
                above = new WeldAttributes { Type = BaseWeld.WeldTypeEnum.WELD_TYPE_FILLET, Size = 6 };

            if (above != null)
            {
                // Only the prefix falls back to the weld's own value when null; every other
                // above-line value overwrites the weld.
                weld.PrefixAboveLine = above.Prefix ?? weld.PrefixAboveLine;
                weld.TypeAbove = above.Type;
                weld.SizeAbove = above.Size;
                weld.AdditionalSizeAbove = above.AdditionalSize;
                weld.AngleAbove = above.Angle;
                weld.ContourAbove = above.Contour;
                weld.FinishAbove = above.Finish;
                weld.RootFaceAbove = above.RootFace;
                weld.EffectiveThroatAbove = above.EffectiveThroat;
                weld.RootOpeningAbove = above.RootOpening;
                weld.IncrementAmountAbove = above.IncrementAmount;
                weld.LengthAbove = above.Length;
                weld.PitchAbove = above.Pitch;
            }

            // Below-line attributes have no default, so without them the weld's below side stays
            // as it is.
            var below = AttributesBelow?.ElementAtOrLastOrDefault(i);
            if (below != null)
            {
                weld.PrefixBelowLine = below.Prefix ?? weld.PrefixBelowLine;
                weld.TypeBelow = below.Type;
                weld.SizeBelow = below.Size;
                weld.AdditionalSizeBelow = below.AdditionalSize;
                weld.AngleBelow = below.Angle;
                weld.ContourBelow = below.Contour;
                weld.FinishBelow = below.Finish;
                weld.RootFaceBelow = below.RootFace;
                weld.EffectiveThroatBelow = below.EffectiveThroat;
                weld.RootOpeningBelow = below.RootOpening;
                weld.IncrementAmountBelow = below.IncrementAmount;
                weld.LengthBelow = below.Length;
                weld.PitchBelow = below.Pitch;
            }
        }
    }
}
