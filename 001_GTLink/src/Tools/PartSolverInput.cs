/*
 * Applies per-index inputs to each Tekla part before the solver writes it. PreModifyObject runs
 * the attribute, numbering, position and deforming steps for index i in that order, then passes
 * the part to the base step. Each list is read for index i through ElementAtOrLastOrDefault, and a
 * null list or entry leaves the matching part values alone. Values from DefaultPartAttributes are
 * used only when the part's Identifier is not valid, so parts already in the model are not reset
 * to defaults. Setting PartAttributes also fills PhaseNumbers and UDAs from the same entries.
 */
using System.Collections.Generic;
using System.Linq;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// Base of the part solver inputs: applies profile, material, class, name, numbering, position and deforming per part.
    /// New parts fall back to <see cref="DefaultPartAttributes"/>, existing parts keep their values.
    /// </summary>
    public abstract class PartSolverInput<T> : SolverInput<T>, IPartSolverInput where T : Part, new()
    {
        private IList<PartAttributes> _partAttributes;
        public IList<PartAttributes> PartAttributes
        {
            get => _partAttributes;
            set
            {
                // Assigning null stores null but leaves PhaseNumbers and UDAs as they were.
                if (value != null)
                {
                    // Both lists keep one slot per entry, null where an entry or its value is
                    // null, so their indices stay aligned with the parts. If no entry has a value,
                    // the property is set to null rather than to a list of nulls.
                    var phaseNumbers = value.Select(a => a?.Phase).ToList();
                    PhaseNumbers = phaseNumbers.Any(p => p != null) ? phaseNumbers : null;
                    var udas = value.Select(a => a?.UDAs).ToList();
                    UDAs = udas.Any(u => u != null) ? udas : null;
                }
                _partAttributes = value;
            }
        }

        public PartAttributes DefaultPartAttributes { get; set; }

        public IList<Position> Positions { get; set; }

        public IList<NumberingAttributes> NumberingAttributes { get; set; }

        public IList<DeformingAttributes> DeformingAttributes { get; set; }

        public IList<string> Profiles { get; set; }

        protected override void PreModifyObject(int i, T part)
        {
            ApplyPartAttributes(i, part);
            ApplyNumberingAttributes(i, part);

            // The part gets a Clone of the input position, not the input instance itself.
            var position = Positions?.ElementAtOrLastOrDefault(i);
            if (position != null)
                part.Position = position.Clone();

            ApplyDeformingAttributes(i, part);
            // The base step runs only after every part field above has been set.
            base.PreModifyObject(i, part);
        }

        private void ApplyPartAttributes(int i, T part)
        {
            var attributes = PartAttributes?.ElementAtOrLastOrDefault(i);
            // For an existing part, defaults is null, so only explicit attributes change it.
            var defaults = part.Identifier.IsValid() ? null : DefaultPartAttributes ?? new PartAttributes();

            // A Profile input given empty stays empty; only without one do the attributes and defaults apply
            var profile = Profiles != null ? Profiles.ElementAtOrLastOrDefault(i) ?? "" : null;
            if (Profiles == null)
                profile = attributes?.Profile ?? defaults?.Profile;

            // A null profile leaves ProfileString unchanged. This happens when there is no
            // Profiles input, no profile attribute, and the part already exists.
            if (profile != null) part.Profile.ProfileString = profile;
            // Material, class, name and finish each take the first non-null of the attribute, the
            // default and the part's current value.
            part.Material.MaterialString = attributes?.Material ?? defaults?.Material ?? part.Material.MaterialString;
            part.Class = attributes?.Class ?? defaults?.Class ?? part.Class;
            part.Name = attributes?.Name ?? defaults?.Name ?? part.Name;
            part.Finish = attributes?.Finish ?? defaults?.Finish ?? part.Finish;
        }

        private void ApplyNumberingAttributes(int i, T part)
        {
            var numbering = NumberingAttributes?.ElementAtOrLastOrDefault(i);
            // Unlike ApplyPartAttributes, this has no empty-attributes fallback. For a new part
            // without DefaultPartAttributes, the part's current series serves as the fallback.
            var defaults = part.Identifier.IsValid() ? null : DefaultPartAttributes;

            part.PartNumber = GetNumberingSeries(numbering?.PartNumber, numbering?.PartNumberPrefixIsNull ?? false, defaults?.PartNumber ?? part.PartNumber);
            part.AssemblyNumber = GetNumberingSeries(numbering?.AssemblyNumber, numbering?.AssemblyNumberPrefixIsNull ?? false, defaults?.AssemblyNumber ?? part.AssemblyNumber);
            part.CastUnitType = numbering?.CastUnitType ?? defaults?.CastUnitType ?? part.CastUnitType;
            part.PourPhase = numbering?.PourPhase ?? defaults?.PourPhase ?? part.PourPhase;
        }

        /// <summary>
        /// The input series where given; a missing prefix or start number is taken from the fallback.
        /// </summary>
        private static NumberingSeries GetNumberingSeries(NumberingSeries input, bool prefixIsNull, NumberingSeries fallback)
        {
            // When there is no input series, the result is the fallback's Clone, or null when the
            // fallback is null.
            if (input == null)
                return fallback?.Clone();

            // Example: input ("P", 0) with fallback ("B", 5) gives ("P", 5); the same with
            // prefixIsNull gives ("B", 5); input (null, 0) with no fallback gives ("", 1).
            return new NumberingSeries(
                prefixIsNull ? fallback?.Prefix ?? "" : input.Prefix ?? "",
                input.StartNumber > 0 ? input.StartNumber : fallback?.StartNumber ?? 1);
        }

        private void ApplyDeformingAttributes(int i, T part)
        {
            var deforming = DeformingAttributes?.ElementAtOrLastOrDefault(i);
            if (deforming == null)
                return;

            // DeformingData is set for any part type. Offsets are set only on Beam and Brep, and
            // other part types ignore them. A null offset keeps the part's own.
            if (deforming.DeformingData != null)
                part.DeformingData = deforming.DeformingData;

            if (part is Beam beam)
            {
                if (deforming.StartPointOffset != null)
                    beam.StartPointOffset = deforming.StartPointOffset.Clone();
                if (deforming.EndPointOffset != null)
                    beam.EndPointOffset = deforming.EndPointOffset.Clone();
            }
            else if (part is Brep item)
            {
                if (deforming.StartPointOffset != null)
                    item.StartPointOffset = deforming.StartPointOffset.Clone();
                if (deforming.EndPointOffset != null)
                    item.EndPointOffset = deforming.EndPointOffset.Clone();
            }
        }
    }
}
