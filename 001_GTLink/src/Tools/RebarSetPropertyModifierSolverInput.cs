/*
 * Fills a RebarPropertyModifier for index i before the solver writes it. It attaches the modifier
 * to its father rebar set and curve, copies the modifier settings, then overrides rebar properties
 * one field at a time. When a per-index entry is missing, new modifiers fall back to the Default
 * attributes, while existing ones keep their values. Guideline attributes matter only when
 * ModifyDistribution is on.
 */
using System.Collections.Generic;
using System.Linq;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// Input for rebar property modifiers: change the rebar properties of the bars of a rebar set crossed by a curve.
    /// </summary>
    internal class RebarSetPropertyModifierSolverInput : RebarSetBaseModifierSolverInput<RebarPropertyModifier>
    {
        public IList<RebarAttributes> RebarAttributes { get; set; }
        public RebarAttributes DefaultRebarAttributes { get; set; }
        public IList<PropertyModifierAttributes> PropertyModifierAttributes { get; set; }
        public PropertyModifierAttributes DefaultPropertyModifierAttributes { get; set; }
        public IList<GuidelineAttributes> GuidelineAttributes { get; set; }
        public GuidelineAttributes DefaultGuidelineAttributes { get; set; }

        public override ModelObject NewModelObject()
        {
            return new RebarPropertyModifier();
        }

        protected override void PreModifyObject(int i, RebarPropertyModifier modifier)
        {
            // A modifier whose Identifier is not valid counts as new. Only new modifiers take the
            // Default rebar and modifier attributes.
            var isNew = !modifier.Identifier.IsValid();
            var rebarAttributes = RebarAttributes?.ElementAtOrLastOrDefault(i) ?? (isNew ? DefaultRebarAttributes : null);
            var modifierAttributes = PropertyModifierAttributes?.ElementAtOrLastOrDefault(i) ?? (isNew ? DefaultPropertyModifierAttributes : null);

            // FatherRebarSet must hold a RebarSet at the index read, because the cast has no
            // fallback. Curve keeps its current value when Curves or its entry is null.
            modifier.Father = (RebarSet)FatherRebarSet.ElementAtOrLast(i);
            modifier.Curve = Curves?.ElementAtOrLast(i)?.Item1 ?? modifier.Curve;

            if (modifierAttributes != null)
            {
                modifier.BarsAffected = modifierAttributes.BarsAffected;
                modifier.FirstAffectedBar = modifierAttributes.FirstAffectedBar;
                modifier.GroupingType = modifierAttributes.GroupingType;
                modifier.AffectsWholeBarPlane = modifierAttributes.AffectWholeBarPlane;
                // With ModifyDistribution off, SpacingOverride is cleared to null. With it on, the
                // spacing comes from this index's guideline attributes or else from
                // DefaultGuidelineAttributes, even for existing modifiers.
                modifier.SpacingOverride = modifierAttributes.ModifyDistribution
                    ? RebarSetSolverInput.GetRebarSpacingFromGuideLineAttributes(GuidelineAttributes?.ElementAtOrLastOrDefault(i) ?? DefaultGuidelineAttributes)
                    : null;
            }

            if (rebarAttributes != null)
            {
                var properties = modifier.RebarProperties;
                properties.Name = rebarAttributes.Name ?? properties.Name;
                properties.Size = rebarAttributes.Size ?? properties.Size;
                properties.Grade = rebarAttributes.Grade ?? properties.Grade;
                // Only the first radius value becomes the bending radius. Class counts as given
                // only when above zero, so 0 keeps the current class.
                properties.BendingRadius = rebarAttributes.RadiusValues?.FirstOrDefault() ?? properties.BendingRadius;
                properties.Class = rebarAttributes.Class > 0 ? rebarAttributes.Class : properties.Class;
                properties.NumberingSeries = rebarAttributes.NumberingSeries ?? properties.NumberingSeries;
            }

            base.PreModifyObject(i, modifier);
        }
    }
}
