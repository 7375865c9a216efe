/*
 * Builds Tekla RebarSet objects from parallel per-index input lists: leg geometry groups,
 * guideline contours, and rebar, leg-surface and guideline attributes. Before each modify it
 * applies rebar properties, then guidelines, then leg objects, and then runs the base step; after
 * the modify it applies the leg objects again. A leg group made of Contours becomes LegFaces
 * stored on the set, which is then modified. A group made of FacetedBreps becomes separately
 * inserted RebarLegSurfaceObjects. Guideline attributes are turned into a RebarSpacing by a static
 * helper that other code can also call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GTLink.Types;
using Rhino.Geometry;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Vector = Tekla.Structures.Geometry3d.Vector;

namespace GTLink.Tools
{
    internal class RebarSetSolverInput : SolverInput<RebarSet>, IRebarSetSolverInput
    {
        #region IRebarSetSolverInput

        public override int Count
        {
            get
            {
                // The result is zero when there are no leg groups or no guidelines at all.
                // Otherwise it is one set per leg object group, so Guidelines may be shorter than
                // LegObjectGroups.
                if (LegObjectGroups == null || Guidelines == null || !Guidelines.Any()) return 0;
                return LegObjectGroups.Count;
            }
        }

        public IList<Part> FatherParts { get; set; }
        public IList<List<object>> LegObjectGroups { get; set; }
        public IList<IList<Contour>> Guidelines { get; set; }
        
        private IList<RebarAttributes> _rebarAttributes;
        public IList<RebarAttributes> RebarAttributes
        {
            get => _rebarAttributes;
            set
            {
                // PhaseNumbers and UDAs are derived per index from the attributes. Each list is
                // kept only if at least one entry is non-null; otherwise it becomes null. For
                // example, [{Phase=2}, null] gives PhaseNumbers [2, null]. Assigning null leaves
                // both lists as they were.
                if (value != null)
                {
                    var phaseNumbers = value.Select(a => a?.Phase).ToList();
                    PhaseNumbers = phaseNumbers.Any(p => p != null) ? phaseNumbers : null;
                    var udas = value.Select(a => a?.UDAs).ToList();
                    UDAs = udas.Any(u => u != null) ? udas : null;
                }
                _rebarAttributes = value;
            }
        }

        public RebarAttributes DefaultRebarAttributes { get; set; }

        public IList<List<LegSurfaceAttributes>> LegSurfaceAttributes { get; set; }
        public LegSurfaceAttributes DefaultLegSurfaceAttributes { get; set; }
        public IList<List<GuidelineAttributes>> GuidelineAttributes { get; set; }
        public GuidelineAttributes DefaultGuidelineAttributes { get; set; }
        public IList<bool> CloseShape { get; set; }

        #endregion

        /// <inheritdoc />
        public override ModelObject NewModelObject()
        {
            return new RebarSet();
        }

        protected override void PreModifyObject(int i, RebarSet rebarSet)
        {
            // Properties come first, then guidelines, then legs; ApplyLegObjects ends by modifying
            // the set itself for contour legs.
            ApplyRebarAttributes(i, rebarSet);
            ApplyGuidelines(i, rebarSet);
            ApplyLegObjects(i, rebarSet);
            base.PreModifyObject(i, rebarSet);
        }

        protected override bool PostModifyObject(int i, RebarSet rebarSet)
        {
            // Leg objects are rebuilt against the modified set. The base result is discarded and
            // true is always returned.
            ApplyLegObjects(i, rebarSet);
            base.PostModifyObject(i, rebarSet);
            return true;
        }

        private void ApplyRebarAttributes(int i, RebarSet rebarSet)
        {
            // Attributes are null when the list is null or empty, which triggers the fallbacks
            // below.
            var attributes = RebarAttributes != null && RebarAttributes.Any() ? RebarAttributes.ElementAtOrLast(i) : null;

            // An existing set (valid identifier) keeps its current value for any property the
            // attributes leave null.
            if (rebarSet.Identifier.IsValid())
            {
                rebarSet.RebarProperties.Name = attributes?.Name ?? rebarSet.RebarProperties.Name;
                rebarSet.RebarProperties.Size = attributes?.Size ?? rebarSet.RebarProperties.Size;
                rebarSet.RebarProperties.Grade = attributes?.Grade ?? rebarSet.RebarProperties.Grade;
                // Only the first radius value is used.
                rebarSet.RebarProperties.BendingRadius = attributes?.RadiusValues?.FirstOrDefault() ?? rebarSet.RebarProperties.BendingRadius;
                // Class is taken only when it is greater than zero. A Class of 0 or null
                // attributes keeps the current or default class.
                rebarSet.RebarProperties.Class = attributes?.Class > 0 ? attributes.Class : rebarSet.RebarProperties.Class;
                rebarSet.RebarProperties.NumberingSeries = attributes?.NumberingSeries ?? rebarSet.RebarProperties.NumberingSeries;
                rebarSet.CloseShape = CloseShape?.ElementAtOrLast(i) ?? rebarSet.CloseShape;
            }
            else
            {
                // A new set falls back to DefaultRebarAttributes. That object must then be
                // non-null, with at least one RadiusValues entry and a NumberingSeries.
                rebarSet.RebarProperties.Name = attributes?.Name ?? DefaultRebarAttributes.Name;
                rebarSet.RebarProperties.Size = attributes?.Size ?? DefaultRebarAttributes.Size;
                rebarSet.RebarProperties.Grade = attributes?.Grade ?? DefaultRebarAttributes.Grade;
                rebarSet.RebarProperties.BendingRadius = attributes?.RadiusValues?.FirstOrDefault() ?? DefaultRebarAttributes.RadiusValues[0];
                rebarSet.RebarProperties.Class = attributes?.Class > 0 ? attributes.Class : DefaultRebarAttributes.Class;
                // A fresh NumberingSeries is built from the default's prefix and start number
                // rather than reusing the default instance.
                rebarSet.RebarProperties.NumberingSeries = attributes?.NumberingSeries ?? new NumberingSeries(DefaultRebarAttributes.NumberingSeries.Prefix, DefaultRebarAttributes.NumberingSeries.StartNumber);
                rebarSet.CloseShape = CloseShape?.ElementAtOrLast(i) ?? false;
            }
        }

        private void ApplyLegObjects(int i, RebarSet rebarSet)
        {
            var fatherPart = FatherParts != null && FatherParts.Any() ? FatherParts.ElementAtOrLast(i) : null;
            if (fatherPart != null)
            {
                rebarSet.FatherPart = fatherPart;
            }

            // Leg faces are cleared and existing leg surface objects deleted before new ones are
            // added, so the second call from PostModifyObject rebuilds the legs rather than adding
            // to them.
            rebarSet.LegFaces.Clear();

            var existingLegs = rebarSet.GetRebarLegSurfaces();
            if (existingLegs != null)
            {
                foreach (RebarLegSurfaceObject leg in existingLegs)
                {
                    leg.Delete();
                }
            }

            
            var attributes = LegSurfaceAttributes != null && LegSurfaceAttributes.Any() ? LegSurfaceAttributes.ElementAtOrLast(i) : null;
            // A missing, empty, or null-first attribute list is replaced by a one-entry list
            // holding the defaults.
            if (attributes == null || !attributes.Any() || attributes[0] == null)
                attributes = [DefaultLegSurfaceAttributes];

            // LegObjectGroups is indexed directly, so i must be below its count. The group must be
            // non-empty.
            var objectGroup = LegObjectGroups[i];

            // The first element's type decides the path; every element must be of that type, or
            // Cast throws when enumerated.
            if (objectGroup[0] is Contour)
            {
                ApplyLegFaces(rebarSet, objectGroup.Cast<Contour>(), attributes);
            }
            else
            {
                // fatherPart may be null here when FatherParts is null or empty.
                ApplyLegSurfaces(rebarSet, fatherPart, objectGroup.Cast<FacetedBrep>(), attributes);
            }
        }

        private void ApplyLegFaces(RebarSet rebarSet, IEnumerable<Contour> contours, List<LegSurfaceAttributes> legSurfaceAttributesList)
        {
            var j = 0;
            foreach (var contour in contours)
            {
                // A null entry falls back to the defaults field by field.
                var legSurfaceAttributes = legSurfaceAttributesList.ElementAtOrLast(j);
                var legFace = new RebarLegFace()
                {
                    LayerOrderNumber = legSurfaceAttributes?.LayerOrderNumber ?? DefaultLegSurfaceAttributes.LayerOrderNumber,
                    AdditonalOffset = legSurfaceAttributes?.AdditionalOffset ?? DefaultLegSurfaceAttributes.AdditionalOffset,
                    Reversed = legSurfaceAttributes?.Reversed ?? DefaultLegSurfaceAttributes.Reversed,
                    Contour = contour
                };
                rebarSet.LegFaces.Add(legFace);
                j += 1;
            }
            // The faces are written to the model by this Modify call.
            rebarSet.Modify();
        }

        private void ApplyLegSurfaces(RebarSet rebarSet, Part fatherPart, IEnumerable<FacetedBrep> surfaces, List<LegSurfaceAttributes> legSurfaceAttributesList)
        {
            var j = 0;
            foreach (var surface in surfaces)
            {
                // Here a null entry is replaced wholesale by the defaults.
                var legSurfaceAttributes = legSurfaceAttributesList.ElementAtOrLast(j) ?? DefaultLegSurfaceAttributes;
                var c = surface;
                if (legSurfaceAttributes.Reversed)
                {
                    // Reversal is done by rebuilding the brep with every loop's vertex order
                    // reversed.
                    c = ReverseFacetedBrep(surface);
                }
                var surfaceObject = new RebarLegSurfaceObject()
                {
                    Polymesh = c,
                    RebarSet = rebarSet,
                    Father = fatherPart,
                    LayerNumber = legSurfaceAttributes.LayerOrderNumber,
                    AdditionalOffset = legSurfaceAttributes.AdditionalOffset,
                    CreateHoles = legSurfaceAttributes.CreateHoles
                };
                // Each surface is inserted as its own object tied to the set through RebarSet.
                surfaceObject.Insert();
                j += 1;
            }
        }

        private FacetedBrep ReverseFacetedBrep(FacetedBrep brep)
        {
            // Vertex positions are kept as they are. Outer loops and each inner loop are reversed,
            // and inner loops stay under the same dictionary key.
            var vertices = brep.Vertices.ToArray();
            var outerLoops = brep.OuterWires.Select(wire => wire.Reverse().ToArray()).ToArray();
            var innerLoops = brep.InnerWires
                .ToDictionary(
                    kvp => kvp.Key,
                    kvp => kvp.Value.Select(innerWire => innerWire.Reverse().ToArray()).ToArray()
                );

            return new FacetedBrep(vertices, outerLoops, innerLoops);
        }

        private void ApplyGuidelines(int i, RebarSet rebarSet)
        {
            // j counts guidelines within this set and picks their attributes.
            var j = 0;
            rebarSet.Guidelines.Clear();

            // When no guideline list is found for i, the set ends up with no guidelines.
            var guidelines = Guidelines?.ElementAtOrLast(i);
            var guidelineAttributes = GuidelineAttributes != null && GuidelineAttributes.Any() ? GuidelineAttributes.ElementAtOrLast(i) : null;
            if (guidelines != null)
            {
                foreach (var curve in guidelines)
                {
                    var rebarGuidelineObject = new RebarGuideline() { Curve = curve };
                    // A missing or null entry falls back to DefaultGuidelineAttributes, which must
                    // then be non-null.
                    var a = guidelineAttributes?.ElementAtOrLastOrDefault(j) ?? DefaultGuidelineAttributes;
                    rebarGuidelineObject.Spacing = GetRebarSpacingFromGuideLineAttributes(a);

                    rebarGuidelineObject.FollowEdges = a.FollowEdges;
                    rebarGuidelineObject.ChamferType = (int)a.ChamferType;

                    // The inherit flags are set on the spacing after it is built, so they apply to
                    // every spacing type.
                    rebarGuidelineObject.Spacing.InheritOffsetsFromPrimary = a.InheritOffsetsFromPrimary;
                    rebarGuidelineObject.Spacing.InheritFromPrimary = a.InheritSpacingsFromPrimary;

                    rebarSet.Guidelines.Add(rebarGuidelineObject);
                    j += 1;
                }
            }
        }

        /// <summary>
        /// Maps one GuidelineAttributes to a RebarSpacing, choosing the construction by SpacingType
        /// and then overwriting the shared fields.
        /// </summary>
        public static RebarSpacing GetRebarSpacingFromGuideLineAttributes(GuidelineAttributes guideLineAttributes)
        {
            RebarSpacing rebarSpacing;
            // A TargetSpace of 0 is replaced by 200.
            double spacing = guideLineAttributes.TargetSpace != 0 ? guideLineAttributes.TargetSpace : 200;
            RebarSpacing.ExcludeTypeEnum excludeType = (RebarSpacing.ExcludeTypeEnum)guideLineAttributes.ExcludeType;
            if (guideLineAttributes.SpacingType == BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_NUMBER)
            {
                // Exact number of bars: only the bar count is set.
                rebarSpacing = new RebarSpacing()
                {
                    Type = RebarSpacing.SpacingType.ExactNumberOfBars,
                    NumberOfBars = guideLineAttributes.NumbersOfBars
                };
            }
            else if (guideLineAttributes.SpacingType == BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_UNDEFINED)
            {
                rebarSpacing = RebarSpacing.Create(RebarSpacing.SpacingType.Between,
                    new RebarSpacing.Offset(true, 0), new RebarSpacing.Offset(true, 0), spacing);
            }
            else if (guideLineAttributes.SpacingType == BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACINGS)
            {
                // Each listed spacing becomes an element for one bar. If NumbersOfBars exceeds the
                // list, the last spacing is repeated for the remaining bars. For example, spacings
                // [100,150] with 5 bars give (1,100), (1,150), (3,150).
                rebarSpacing = new RebarSpacing
                {
                    Type = RebarSpacing.SpacingType.Multiple,
                    ExactElements = guideLineAttributes.Spacings != null && guideLineAttributes.Spacings.Any()
                        ? guideLineAttributes.Spacings
                            .Select(s => new RebarSpacing.ExactSpacing.Element(1, s))
                            .ToList()
                        : []
                };
                if (guideLineAttributes.Spacings != null && guideLineAttributes.Spacings.Any()
                    && guideLineAttributes.NumbersOfBars > guideLineAttributes.Spacings.Count)
                {
                    rebarSpacing.ExactElements.Add(new RebarSpacing.ExactSpacing.Element(
                        guideLineAttributes.NumbersOfBars - guideLineAttributes.Spacings.Count,
                        guideLineAttributes.Spacings.Last()));
                }
            }
            else
            {
                // Any other spacing type is passed straight to Create together with the start and
                // end offsets.
                rebarSpacing = RebarSpacing.Create(guideLineAttributes.SpacingType,
                    new RebarSpacing.Offset(false, guideLineAttributes.StartOffset)
                    , new RebarSpacing.Offset(false, guideLineAttributes.EndOffset), spacing);
            }

            // These assignments run for every branch, so StartOffset and EndOffset from the
            // attributes replace the zero offsets of the undefined case.
            rebarSpacing.TargetSpace = spacing;
            rebarSpacing.ExactSpace = spacing;
            rebarSpacing.StartOffset = guideLineAttributes.StartOffset;
            rebarSpacing.EndOffset = guideLineAttributes.EndOffset;
            rebarSpacing.ExcludeType = excludeType;
            return rebarSpacing;
        }

    }
}
