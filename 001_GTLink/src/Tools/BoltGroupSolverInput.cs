/*
 * Generic base for solver inputs that create or update Tekla bolt groups from per-index lists of
 * axes, parts and bolt, hole and position attributes. Count decides how many groups are built, and
 * PreModifyObject fills each group before handing it to the shared base step. Existing groups keep
 * any property that no attribute supplies. New groups fall back to DefaultBoltAttributes.
 * BuildOutputObjects afterwards swaps in model objects whose type no longer matches the input
 * object. Subclasses call this PreModifyObject first and then set their own spacing data.
 */
using GTLink.Types;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using BoltHoleAttributes = GTLink.Types.BoltHoleAttributes;

namespace GTLink.Tools
{
    public abstract class BoltGroupSolverInput<T> : SolverInput<T>, ISolverInput where T : BoltGroup, new()
    {
        /// <summary>
        /// Each entry is a point list, and only its first and last points are used, as
        /// FirstPosition and SecondPosition.
        /// </summary>
        public IList<IList<Tekla.Structures.Geometry3d.Point>> BoltAxis { get; set; }
        public IList<Part> MainObjects { get; set; }
        /// <summary>
        /// For each index, the first part becomes PartToBeBolted and any further parts are added as
        /// other parts to bolt.
        /// </summary>
        public List<List<Part>> SecondaryObjects { get; set; }
        public List<BoltAttributes> BoltAttributes { get; set; }
        /// <summary>
        /// Used only for groups not yet in the model when no per-index BoltAttributes value is
        /// given. Size, CutLength, ExtraLength and StudLength are read with .Value, so they must be
        /// set in that case or the read throws.
        /// </summary>
        public BoltAttributes DefaultBoltAttributes { get; set; }
        public List<BoltGroupAttributes> BoltGroupAttributes { get; set; }
        public List<BoltHoleAttributes> BoltHoleAttributes { get; set; }
        public List<BoltPosition> BoltPositionAttributes { get; set; }

        public override int Count
        {
            get
            {
                // No main parts or no axes means nothing is built. Otherwise one group is built
                // per axis: for example, 3 axes and 1 main part give a Count of 3.
                if (MainObjects == null || !MainObjects.Any() || BoltAxis == null) return 0;

                return BoltAxis.Count;
            }
        }

        public override ModelObject NewModelObject()
        {
            return new T();
        }

        /// <summary>
        /// Checks the first visibleCount objects that already have a model identifier. It re-reads
        /// each one from the model, and where the model now holds a different type under that
        /// identifier, that model object replaces the input object in a copied list. Returns null
        /// when nothing was replaced, and the copied list otherwise.
        /// </summary>
        public override List<ModelObject> BuildOutputObjects(IList<ModelObject> objects, int visibleCount)
        {
            var outputObjects = new List<ModelObject>(objects);
            var retCommit = false;

            // Bounded by both visibleCount and objects.Count, so a visibleCount larger than the
            // list cannot index past its end.
            for (int i = 0; i < visibleCount && i < objects.Count; i++)
            {
                // test that modified object type is the same as in input
                if (objects[i].Identifier.IsValid())
                {
                    var resultObject = ModelInteractor.Model.SelectModelObject(objects[i].Identifier);
                    if (resultObject != null &&
                        resultObject.GetType() != objects[i].GetType())
                    {
                        outputObjects[i] = resultObject;
                        retCommit = true;
                    }
                }
            }
            
            if (!retCommit)
                return null;
            else
                return outputObjects;
        }

        protected override void PreModifyObject(int index, T boltGroup)
        {
            try
            {
                // Select reads the stored properties of an existing group from the model, so the
                // keep-current fallbacks below use the model's values.
                if (boltGroup.Identifier.IsValid())
                {
                    boltGroup.Select();
                }

                if (BoltAxis != null && BoltAxis.Any())
                {
                    boltGroup.FirstPosition = BoltAxis.ElementAtOrLast(index).First();
                    boltGroup.SecondPosition = BoltAxis.ElementAtOrLast(index).Last();
                }

                // If no main part is available for this index, the group keeps its current
                // PartToBoltTo.
                boltGroup.PartToBoltTo = MainObjects.ElementAtOrLastOrDefault(index) ?? boltGroup.PartToBoltTo;

                // Cleared before refilling so that other parts from an earlier run do not pile up.
                boltGroup.OtherPartsToBolt.Clear();
                List<Part> secondaries = SecondaryObjects.ElementAtOrLast(index);
                if (secondaries != null && secondaries.Any())
                {
                    // For example, secondaries [A, B, C] make A the part to be bolted and add B
                    // and C as other parts.
                    boltGroup.PartToBeBolted = secondaries[0];

                    foreach (Part secondaryPart in secondaries.Skip(1))
                    {
                        boltGroup.AddOtherPartToBolt(secondaryPart);
                    }
                }
                else
                {
                    // With no secondaries, the main part is used as the part to be bolted as well.
                    // If there is no main part either, the current value is kept.
                    boltGroup.PartToBeBolted = MainObjects.ElementAtOrLastOrDefault(index) ?? boltGroup.PartToBeBolted;
                }

                BoltAttributes? boltAttributes = BoltAttributes?.ElementAtOrLastOrDefault(index);
                BoltHoleAttributes? boltHoleAttributes = BoltHoleAttributes?.ElementAtOrLastOrDefault(index);
                BoltPosition? boltPosition = BoltPositionAttributes?.ElementAtOrLastOrDefault(index)?.Clone();

                // Set only non default properties on existing object
                if (boltGroup.Identifier.IsValid())
                {
                    // Each ?? keeps the value loaded by Select when there is no attribute entry
                    // for this index or the entry's field is null.
                    boltGroup.BoltStandard = boltAttributes?.Standard ?? boltGroup.BoltStandard;
                    boltGroup.BoltSize = boltAttributes?.Size ?? boltGroup.BoltSize;
                    boltGroup.BoltType = boltAttributes?.BoltType ?? boltGroup.BoltType;
                    boltGroup.ConnectAssemblies = boltAttributes?.ConnectAs ?? boltGroup.ConnectAssemblies;
                    boltGroup.ThreadInMaterial = boltAttributes?.BoltThreadInMaterial ?? boltGroup.ThreadInMaterial;
                    boltGroup.CutLength = boltAttributes?.CutLength ?? boltGroup.CutLength;
                    boltGroup.ExtraLength = boltAttributes?.ExtraLength ?? boltGroup.ExtraLength;
                    boltGroup.Length = boltAttributes?.StudLength ?? boltGroup.Length;
                    boltGroup.Bolt = boltAttributes?.Bolt ?? boltGroup.Bolt;
                    boltGroup.Washer1 = boltAttributes?.Washer1 ?? boltGroup.Washer1;
                    boltGroup.Washer2 = boltAttributes?.Washer2 ?? boltGroup.Washer2;
                    boltGroup.Washer3 = boltAttributes?.Washer3 ?? boltGroup.Washer3;
                    boltGroup.Nut1 = boltAttributes?.Nut1 ?? boltGroup.Nut1;
                    boltGroup.Nut2 = boltAttributes?.Nut2 ?? boltGroup.Nut2;

                    boltGroup.Position = boltPosition?.Position ?? boltGroup.Position;
                    boltGroup.StartPointOffset = boltPosition?.StartPointOffset ?? boltGroup.StartPointOffset;
                    boltGroup.EndPointOffset = boltPosition?.EndPointOffset ?? boltGroup.EndPointOffset;

                    boltGroup.Tolerance = boltHoleAttributes?.Tolerance ?? boltGroup.Tolerance;
                    // A BLIND hole type gives a blind plain hole and every other type gives a
                    // through-plate hole. Without hole attributes the current setting stays.
                    boltGroup.PlainHoleType = boltHoleAttributes == null ? boltGroup.PlainHoleType : boltHoleAttributes.Type == GTLink.Types.BoltGroupAttributes.BoltHoleTypeEnum.BLIND ? BoltGroup.BoltPlainHoleTypeEnum.PLAIN_HOLE_BLIND : BoltGroup.BoltPlainHoleTypeEnum.PLAIN_HOLE_THROUGH_PLATE;
                    boltGroup.BlindHoleDepth = boltHoleAttributes?.Depth ?? boltGroup.BlindHoleDepth;
                }
                else
                {

                    // A new group always has its position and hole values written, taken from
                    // default-constructed objects when no entry exists.
                    boltPosition ??= new();
                    boltHoleAttributes ??= new();

                    // GetValueOrDefault gives the type's default when a default attribute is
                    // unset, while the .Value reads throw in that case.
                    boltGroup.BoltStandard = boltAttributes?.Standard ?? DefaultBoltAttributes.Standard;
                    boltGroup.BoltSize = boltAttributes?.Size ?? DefaultBoltAttributes.Size!.Value;
                    boltGroup.BoltType = boltAttributes?.BoltType ?? DefaultBoltAttributes.BoltType.GetValueOrDefault();
                    boltGroup.ConnectAssemblies = boltAttributes?.ConnectAs ?? DefaultBoltAttributes.ConnectAs.GetValueOrDefault();
                    boltGroup.ThreadInMaterial = boltAttributes?.BoltThreadInMaterial ?? DefaultBoltAttributes.BoltThreadInMaterial.GetValueOrDefault();
                    boltGroup.CutLength = boltAttributes?.CutLength ?? DefaultBoltAttributes.CutLength!.Value;
                    boltGroup.ExtraLength = boltAttributes?.ExtraLength ?? DefaultBoltAttributes.ExtraLength!.Value;
                    boltGroup.Length = boltAttributes?.StudLength ?? DefaultBoltAttributes.StudLength!.Value;
                    boltGroup.Bolt = boltAttributes?.Bolt ?? DefaultBoltAttributes.Bolt.GetValueOrDefault();
                    boltGroup.Washer1 = boltAttributes?.Washer1 ?? DefaultBoltAttributes.Washer1.GetValueOrDefault();
                    boltGroup.Washer2 = boltAttributes?.Washer2 ?? DefaultBoltAttributes.Washer2.GetValueOrDefault();
                    boltGroup.Washer3 = boltAttributes?.Washer3 ?? DefaultBoltAttributes.Washer3.GetValueOrDefault();
                    boltGroup.Nut1 = boltAttributes?.Nut1 ?? DefaultBoltAttributes.Nut1.GetValueOrDefault();
                    boltGroup.Nut2 = boltAttributes?.Nut2 ?? DefaultBoltAttributes.Nut2.GetValueOrDefault();

                    boltGroup.Position = boltPosition.Position;
                    boltGroup.StartPointOffset = boltPosition.StartPointOffset;
                    boltGroup.EndPointOffset = boltPosition.EndPointOffset;

                    boltGroup.Tolerance = boltHoleAttributes.Tolerance;
                    boltGroup.PlainHoleType = boltHoleAttributes.Type == GTLink.Types.BoltGroupAttributes.BoltHoleTypeEnum.BLIND ? BoltGroup.BoltPlainHoleTypeEnum.PLAIN_HOLE_BLIND : BoltGroup.BoltPlainHoleTypeEnum.PLAIN_HOLE_THROUGH_PLATE;
                    boltGroup.BlindHoleDepth = boltHoleAttributes.Depth;
                }

                // Special holes are applied only when there are at least five entries, one for
                // each of the Hole1 to Hole5 flags. A flag is true when its entry's type is
                // anything but Normal.
                if (boltHoleAttributes is { SpecialHolesList.Count: >= 5 })
                {
                    boltGroup.Hole1 = boltHoleAttributes.SpecialHolesList[0].Type != BoltSpecialHole.SpecialHoleType.Normal;
                    boltGroup.Hole2 = boltHoleAttributes.SpecialHolesList[1].Type != BoltSpecialHole.SpecialHoleType.Normal;
                    boltGroup.Hole3 = boltHoleAttributes.SpecialHolesList[2].Type != BoltSpecialHole.SpecialHoleType.Normal;
                    boltGroup.Hole4 = boltHoleAttributes.SpecialHolesList[3].Type != BoltSpecialHole.SpecialHoleType.Normal;
                    boltGroup.Hole5 = boltHoleAttributes.SpecialHolesList[4].Type != BoltSpecialHole.SpecialHoleType.Normal;

                    var tekHoleAttributes = new List<Tekla.Structures.Model.BoltHoleAttributes>();
                    // Every entry gets a Tekla hole attribute. With SameSettings, all of them copy
                    // entry 0: for example, 5 entries with SameSettings give five identical
                    // attributes built from the first entry's type, expansions and offsets.
                    for (int j = 0; j < boltHoleAttributes.SpecialHolesList.Count; j++)
                    {
                        var specialHoleIndex = boltHoleAttributes.SameSettings ? 0 : j;

                        var tekHoleAttribute = new Tekla.Structures.Model.BoltHoleAttributes
                        {
                            HoleType = GetsBoltHoleType(boltHoleAttributes.SpecialHolesList[specialHoleIndex].Type),
                            LongHoleX = boltHoleAttributes.SpecialHolesList[specialHoleIndex].ExpansionX,
                            LongHoleY = boltHoleAttributes.SpecialHolesList[specialHoleIndex].ExpansionY,
                            SlotOffsetX = boltHoleAttributes.SpecialHolesList[specialHoleIndex].OffsetX,
                            SlotOffsetY = boltHoleAttributes.SpecialHolesList[specialHoleIndex].OffsetY,
                        };

                        tekHoleAttributes.Add(tekHoleAttribute);
                    }

                    boltGroup.BoltHolesAttributes = tekHoleAttributes;
                }

                // The shared base step runs only after all bolt, part and hole properties are set
                // on the group.
                base.PreModifyObject(index, boltGroup);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Maps Oversized, Slotted and NoHole to the matching Tekla types, and Tapped to the
        /// stud-welded plate surface type. Any other value, Normal included, falls through to
        /// slotted.
        /// </summary>
        private BoltGroup.BoltHoleTypeEnum GetsBoltHoleType(BoltSpecialHole.SpecialHoleType specialHoleType)
        {
            return specialHoleType switch
            {
                BoltSpecialHole.SpecialHoleType.Oversized => BoltGroup.BoltHoleTypeEnum.BOLT_HOLE_TYPE_OVERSIZED,
                BoltSpecialHole.SpecialHoleType.Slotted => BoltGroup.BoltHoleTypeEnum.BOLT_HOLE_TYPE_SLOTTED,
                BoltSpecialHole.SpecialHoleType.Tapped => BoltGroup.BoltHoleTypeEnum.BOLT_HOLE_TYPE_STUD_WELDED_PLATE_SURFACE,
                BoltSpecialHole.SpecialHoleType.NoHole => BoltGroup.BoltHoleTypeEnum.BOLT_HOLE_TYPE_NO_HOLE,
                _ => BoltGroup.BoltHoleTypeEnum.BOLT_HOLE_TYPE_SLOTTED,
            };
        }

        protected override bool PostModifyObject(int index, T boltGroup)
        {
            return base.PostModifyObject(index, boltGroup);
        }
    }
}
