/*
 * Fills a RebarEndDetailModifier for the i-th rebar set from optional hook, cranking and general
 * end detail attributes, before the base class step runs. PreModifyObject chooses which attribute
 * groups to apply. Each Apply method then writes the father set, curve, affected bars, end type
 * and detail data into the modifier. Each Apply method has two paths: a modifier already in the
 * model keeps its current value for any input left null, while a new one falls back to fixed
 * defaults. The father set and curve for index i come from FatherRebarSet and Curves through
 * ElementAtOrLast.
 */
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// Hook, cranking and end detail attributes are the same for every index; only Curves and
    /// FatherRebarSet give per-index values.
    /// </summary>
    internal class RebarSetEndDetailSolverInput : RebarSetBaseModifierSolverInput<RebarEndDetailModifier>
    {
        /// <summary>
        /// Holds separate StartHook and EndHook data; the curve's end flag decides which one is
        /// used.
        /// </summary>
        public HookAttributes HookAttributes { get; set; }
        public CrankingAttributes CrankingAttributes { get; set; }
        /// <summary>
        /// When this is null, FollowEdges, bar selection and length adjustment are kept or
        /// defaulted, and ALIGN_BARS is not written.
        /// </summary>
        public EndDetailAttributes EndDetailAttributes { get; set; }

        /// <summary>
        /// A fresh modifier has no valid Identifier until it is inserted, so the Apply methods take
        /// their create-new path for it.
        /// </summary>
        public override ModelObject NewModelObject()
        {
            return new RebarEndDetailModifier();
        }

        /// <summary>
        /// Both groups can run in turn. With hook and cranking attributes both set, the hook pass
        /// writes EndType HOOK and the cranking pass then overwrites it with CRANKING, while the
        /// hook data stays on the modifier.
        /// </summary>
        protected override void PreModifyObject(int i, RebarEndDetailModifier endDetail)
        {
            // Apply Hook and Cranking objects whenever attributes are provided
            if (HookAttributes is not null)
                ApplyHookAttributes(i, endDetail);
            if (CrankingAttributes is not null)
                ApplyCrankingAttributes(i, endDetail);

            // Apply hook attributes by default if neither attribute is supplied
            if (HookAttributes is null && CrankingAttributes is null)
                ApplyHookAttributes(i, endDetail);

            // The base step runs last, so it sees the fully populated modifier.
            base.PreModifyObject(i, endDetail);
        }

        private void ApplyHookAttributes(int i, RebarEndDetailModifier endDetail)
        {
            // Item2 of the curve entry flags the bar end. A value of 1 selects EndHook; any other
            // value, or a null Curves or entry, selects StartHook.
            var endFlag = Curves?.ElementAtOrLast(i)?.Item2 == 1;
            var hookAttributes = endFlag ? HookAttributes?.EndHook : HookAttributes?.StartHook;

            // When EndDetailAttributes is null this holds int.MinValue, but ALIGN_BARS is then not
            // written, so that value never reaches the model.
            int align_bars = EndDetailAttributes is not null ? (int)EndDetailAttributes.AlignBarEnds : int.MinValue;

            // modifiers are immutable after applying them, so there is a need to create a copy when modifying an existing object
            if (endDetail.Identifier.IsValid())
            {
                // Each general setting falls back to the modifier's current value when
                // EndDetailAttributes is null.
                endDetail.FollowEdges = EndDetailAttributes?.FollowEdges ?? endDetail.FollowEdges;
                // Father is reassigned on every call and cast to RebarSet, so the entry for index
                // i must be a RebarSet or the cast throws.
                endDetail.Father = (RebarSet)FatherRebarSet.ElementAtOrLast(i);
                endDetail.BarsAffected = EndDetailAttributes?.BarsAffected ?? endDetail.BarsAffected;
                endDetail.FirstAffectedBar = EndDetailAttributes?.FirstAffectedBar ?? endDetail.FirstAffectedBar;
                endDetail.Curve = Curves?.ElementAtOrLast(i)?.Item1 ?? endDetail.Curve;

                endDetail.EndType = RebarEndDetailModifier.EndTypeEnum.HOOK;

                // A null hookAttributes (no HookAttributes, or no hook for the chosen end) leaves
                // every hook field as it is.
                endDetail.RebarHook.Shape = hookAttributes is not null ? hookAttributes.Shape : endDetail.RebarHook.Shape;
                endDetail.RebarHook.Angle = hookAttributes is not null ? hookAttributes.Angle : endDetail.RebarHook.Angle;
                endDetail.RebarHook.Length = hookAttributes is not null ? hookAttributes.Length : endDetail.RebarHook.Length;
                endDetail.RebarHook.Radius = hookAttributes is not null ? hookAttributes.Radius : endDetail.RebarHook.Radius;
                endDetail.RebarHook.Rotation = hookAttributes is not null ? hookAttributes.Rotation : endDetail.RebarHook.Rotation;
                // Length adjustment is all or nothing: if EndDetailAttributes is present, both
                // type and length are overwritten; otherwise both are kept.
                endDetail.RebarLengthAdjustment.AdjustmentType = EndDetailAttributes is not null ? EndDetailAttributes.AdjustmentType : endDetail.RebarLengthAdjustment.AdjustmentType;
                endDetail.RebarLengthAdjustment.AdjustmentLength = EndDetailAttributes is not null ? EndDetailAttributes.AdjustmentLength : endDetail.RebarLengthAdjustment.AdjustmentLength;
                if (EndDetailAttributes is not null) endDetail.SetUserProperty("ALIGN_BARS", align_bars);
            }
            else
            {
                // create new
                endDetail.FollowEdges = EndDetailAttributes?.FollowEdges ?? false;
                endDetail.Father = (RebarSet)FatherRebarSet.ElementAtOrLast(i);
                endDetail.BarsAffected = EndDetailAttributes?.BarsAffected ?? 0;
                endDetail.FirstAffectedBar = EndDetailAttributes?.FirstAffectedBar ?? 0;
                // There is no fallback here, so a missing curve entry leaves Curve null.
                endDetail.Curve = Curves?.ElementAtOrLast(i)?.Item1;

                endDetail.EndType = RebarEndDetailModifier.EndTypeEnum.HOOK;

                // Without hook data, a new hook is a 135-degree shape with angle, length, radius
                // and rotation all 0.
                endDetail.RebarHook.Shape = hookAttributes?.Shape ?? Tekla.Structures.Model.RebarHookData.RebarHookShapeEnum.HOOK_135_DEGREES;
                endDetail.RebarHook.Angle = hookAttributes?.Angle ?? 0 ;
                endDetail.RebarHook.Length = hookAttributes?.Length ?? 0;
                endDetail.RebarHook.Radius = hookAttributes?.Radius ?? 0;
                endDetail.RebarHook.Rotation = hookAttributes?.Rotation ?? 0;
                // A missing adjustment type becomes enum value 0 through the cast.
                endDetail.RebarLengthAdjustment.AdjustmentType = (RebarLengthAdjustmentDataNullable.LengthAdjustmentTypeEnum)(EndDetailAttributes?.AdjustmentType ?? 0);
                endDetail.RebarLengthAdjustment.AdjustmentLength = EndDetailAttributes?.AdjustmentLength ?? 0;
                if (EndDetailAttributes is not null) endDetail.SetUserProperty("ALIGN_BARS", align_bars);
            }
        }

        /// <summary>
        /// Follows the same two paths as ApplyHookAttributes, but for a cranked end. The same
        /// cranking data is used whatever the curve's end flag says.
        /// </summary>
        private void ApplyCrankingAttributes(int i, RebarEndDetailModifier endDetail)
        {
            var crankingAttributes = CrankingAttributes;
            int align_bars = EndDetailAttributes is not null ? (int)EndDetailAttributes.AlignBarEnds : int.MinValue;
            // modifiers are immutable after applying them, so there is a need to create a copy when modifying an existing object
            if (endDetail.Identifier.IsValid())
            {
                endDetail.FollowEdges = EndDetailAttributes?.FollowEdges ?? endDetail.FollowEdges;
                endDetail.Father = (RebarSet)FatherRebarSet.ElementAtOrLast(i);
                endDetail.BarsAffected = EndDetailAttributes?.BarsAffected ?? endDetail.BarsAffected;
                endDetail.FirstAffectedBar = EndDetailAttributes?.FirstAffectedBar ?? endDetail.FirstAffectedBar;
                endDetail.Curve = Curves?.ElementAtOrLast(i)?.Item1 ?? endDetail.Curve;

                endDetail.EndType = RebarEndDetailModifier.EndTypeEnum.CRANKING;

                // The only caller runs this with CrankingAttributes set, so these conditions
                // always take the supplied values.
                endDetail.RebarCranking.CrankedDistance = crankingAttributes is not null ? crankingAttributes.CrankedDistance : endDetail.RebarCranking.CrankedDistance;
                endDetail.RebarCranking.CrankedLengthType = crankingAttributes is not null ? crankingAttributes.CrankedLengthType : endDetail.RebarCranking.CrankedLengthType;
                endDetail.RebarCranking.CrankedOffset = crankingAttributes is not null ? crankingAttributes.CrankedOffset : endDetail.RebarCranking.CrankedOffset;
                endDetail.RebarCranking.CrankedRatio = crankingAttributes is not null ? crankingAttributes.CrankedRatio : endDetail.RebarCranking.CrankedRatio;
                endDetail.RebarCranking.CrankStraightLength = crankingAttributes is not null ? crankingAttributes.CrankedStraightLength : endDetail.RebarCranking.CrankStraightLength;
                endDetail.RebarCranking.CrankRotation = crankingAttributes is not null ? crankingAttributes.CrankRotation : endDetail.RebarHook.Rotation;
                endDetail.RebarCranking.CrankingType = crankingAttributes.CrankingType;
                endDetail.RebarLengthAdjustment.AdjustmentType = EndDetailAttributes is not null ? EndDetailAttributes.AdjustmentType : endDetail.RebarLengthAdjustment.AdjustmentType;
                endDetail.RebarLengthAdjustment.AdjustmentLength = EndDetailAttributes is not null ? EndDetailAttributes.AdjustmentLength : endDetail.RebarLengthAdjustment.AdjustmentLength;
                if (EndDetailAttributes is not null) endDetail.SetUserProperty("ALIGN_BARS", align_bars);
            }
            else
            {
                // create new
                endDetail.FollowEdges = EndDetailAttributes?.FollowEdges ?? false;
                endDetail.Father = (RebarSet)FatherRebarSet.ElementAtOrLast(i);
                endDetail.BarsAffected = EndDetailAttributes?.BarsAffected ?? 0;
                endDetail.FirstAffectedBar = EndDetailAttributes?.FirstAffectedBar ?? 0;
                endDetail.Curve = Curves?.ElementAtOrLast(i)?.Item1;

                endDetail.EndType = RebarEndDetailModifier.EndTypeEnum.CRANKING;

                // Defaults for a new cranked end are distance 100, offset 50, ratio 10, straight
                // length 500, user-defined length type and double cranking.
                endDetail.RebarCranking.CrankedDistance = crankingAttributes?.CrankedDistance ?? 100;
                endDetail.RebarCranking.CrankedLengthType = crankingAttributes?.CrankedLengthType ?? RebarCranking.CrankedLengthTypeEnum.USER_DEFINED;
                endDetail.RebarCranking.CrankedOffset = crankingAttributes?.CrankedOffset ?? 50;
                endDetail.RebarCranking.CrankedRatio = crankingAttributes?.CrankedRatio ?? 10;

                endDetail.RebarCranking.CrankingType = crankingAttributes?.CrankingType ?? RebarCrankingNullable.EndCrankingTypeEnum.DOUBLE;

                endDetail.RebarCranking.CrankStraightLength = (crankingAttributes?.CrankedStraightLength ?? 500);
                endDetail.RebarCranking.CrankRotation = crankingAttributes?.CrankRotation ?? 0;
                endDetail.RebarLengthAdjustment.AdjustmentType = (RebarLengthAdjustmentDataNullable.LengthAdjustmentTypeEnum)(EndDetailAttributes?.AdjustmentType ?? 0);
                endDetail.RebarLengthAdjustment.AdjustmentLength = (EndDetailAttributes?.AdjustmentLength ?? 0);
                if (EndDetailAttributes is not null) endDetail.SetUserProperty("ALIGN_BARS", align_bars);
            }
        }
    }
}
