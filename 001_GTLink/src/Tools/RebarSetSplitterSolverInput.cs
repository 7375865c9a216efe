/*
 * Fills a RebarSplitter for the i-th rebar set, before the base class step runs. The input is
 * optional per-set splitter attributes plus shared lapping or cranking attributes. PreModifyObject
 * applies a lapping split, a cranking split or both in turn, and uses lapping when neither group
 * is given. Each Apply method reads the splitter attributes for index i. It then either updates a
 * splitter already in the model, keeping current values where input is missing, or fills a new one
 * with fixed defaults. The father set and curve come from FatherRebarSet and Curves for the same
 * index.
 */
using System.Collections.Generic;
using System.Linq;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    internal class RebarSetSplitterSolverInput : RebarSetBaseModifierSolverInput<RebarSplitter>
    {
        /// <summary>
        /// This list varies per index, while LappingAttributes and CrankingAttributes apply to
        /// every index alike.
        /// </summary>
        public IList<SplitterAttributes> SplitterRebarAttributes { get; set; }
        public LappingAttributes LappingAttributes { get; set; }
        public CrankingAttributes CrankingAttributes { get; set; }

        /// <summary>
        /// A fresh splitter has no valid Identifier until it is inserted, so the Apply methods fill
        /// it with defaults.
        /// </summary>
        public override ModelObject NewModelObject()
        {
            return new RebarSplitter();
        }

        /// <summary>
        /// With both groups set, the lapping pass runs first and the cranking pass then overwrites
        /// SplitType with CRANKING. Cranking therefore decides the split type, while the lapping
        /// data stays on the splitter.
        /// </summary>
        protected override void PreModifyObject(int i, RebarSplitter rebarSplitter)
        {
            if (LappingAttributes is not null)
                ApplySplitterAttributes(i, rebarSplitter);
            if (CrankingAttributes is not null)
                ApplyCrankingAttributes(i, rebarSplitter);

            if (LappingAttributes is null && CrankingAttributes is null)
                ApplySplitterAttributes(i, rebarSplitter);

            // The base step runs last, so it sees the fully populated splitter.
            base.PreModifyObject(i, rebarSplitter);
        }

        private void ApplySplitterAttributes(int i, RebarSplitter rebarSplitter) 
        {
            // The Any check keeps ElementAtOrLast from being called on an empty list. A null or
            // empty list gives null, so every per-set field falls back to its current or default
            // value.
            var splitterAttributes = (SplitterRebarAttributes is not null && SplitterRebarAttributes.Any()) 
                ? SplitterRebarAttributes.ElementAtOrLast(i) 
                : null;

            // modifiers are immutable after applying them, so there is a need to create a copy when modifying an existing object
            if (rebarSplitter.Identifier.IsValid())
            {
                // Per-set fields are replaced only when splitter attributes exist for this index;
                // otherwise the stored values stay.
                rebarSplitter.FollowEdges = splitterAttributes is not null ? splitterAttributes.FollowEdges : rebarSplitter.FollowEdges;
                rebarSplitter.Father = (RebarSet)FatherRebarSet.ElementAtOrLast(i);
                rebarSplitter.BarsAffected = splitterAttributes is not null ? splitterAttributes.BarsAffected : rebarSplitter.BarsAffected;
                rebarSplitter.FirstAffectedBar = splitterAttributes is not null ? splitterAttributes.FirstAffectedBar : rebarSplitter.FirstAffectedBar;
                rebarSplitter.Curve = Curves?.ElementAtOrLast(i)?.Item1 ?? rebarSplitter.Curve;

                // SplitType is set to LAPPING even if the existing splitter was a cranked one.
                rebarSplitter.SplitType = RebarSplitter.SplitTypeEnum.LAPPING;
                rebarSplitter.SplitOffset = splitterAttributes is not null ? splitterAttributes.SplitOffset : rebarSplitter.SplitOffset;
                // When LappingAttributes is null, as on the default path, the splitter's current
                // lapping values are kept.
                rebarSplitter.Lapping.LappingType = LappingAttributes?.LappingType ?? rebarSplitter.Lapping.LappingType;
                rebarSplitter.Lapping.LapLength = LappingAttributes?.LapLength ?? rebarSplitter.Lapping.LapLength;
                rebarSplitter.Lapping.LapSide = LappingAttributes?.LapSide ?? rebarSplitter.Lapping.LapSide;
                rebarSplitter.Lapping.LapPlacement = LappingAttributes?.LapPlacement ?? rebarSplitter.Lapping.LapPlacement;

                rebarSplitter.StaggerType = splitterAttributes is not null ? splitterAttributes.StaggerType : rebarSplitter.StaggerType;
                rebarSplitter.StaggerOffset = splitterAttributes is not null ? splitterAttributes.StaggerOffset : rebarSplitter.StaggerOffset;
            }
            else
            {
                // create new
                rebarSplitter.FollowEdges = splitterAttributes is not null ? splitterAttributes.FollowEdges : false;
                rebarSplitter.Father = (RebarSet)FatherRebarSet.ElementAtOrLast(i);
                rebarSplitter.BarsAffected = splitterAttributes is not null ? splitterAttributes.BarsAffected : RebarSplitter.BarsAffectedEnum.ALL;
                rebarSplitter.FirstAffectedBar = splitterAttributes is not null ? splitterAttributes.FirstAffectedBar : 0;
                rebarSplitter.Curve = Curves?.ElementAtOrLast(i)?.Item1;

                rebarSplitter.SplitType = RebarSplitter.SplitTypeEnum.LAPPING;
                rebarSplitter.SplitOffset = splitterAttributes is not null ? splitterAttributes.SplitOffset : 0;   
                // The default lapping is the APPROVED type on a user-defined side, with lap length
                // 0 and placement 0.
                rebarSplitter.Lapping.LappingType = LappingAttributes?.LappingType ?? RebarLapping.LappingTypeEnum.APPROVED;
                rebarSplitter.Lapping.LapLength = LappingAttributes?.LapLength ?? 0;
                rebarSplitter.Lapping.LapSide = LappingAttributes?.LapSide ?? RebarLapping.LapSideEnum.USER_DEFINED;
                rebarSplitter.Lapping.LapPlacement = LappingAttributes?.LapPlacement ?? 0;

                // A missing stagger type becomes enum value 0 through the cast.
                rebarSplitter.StaggerType = (RebarSplitter.StaggerTypeEnum)(splitterAttributes?.StaggerType ?? 0);
                rebarSplitter.StaggerOffset = splitterAttributes?.StaggerOffset ?? 0;
            }
        }

        /// <summary>
        /// Writes a cranked split using the same existing-or-new paths as ApplySplitterAttributes.
        /// The per-set fields come from the same splitter attributes for index i.
        /// </summary>
        private void ApplyCrankingAttributes(int i, RebarSplitter rebarSplitter)
        {
            var cranking = CrankingAttributes;
            var splitterAttributes = (SplitterRebarAttributes is not null && SplitterRebarAttributes.Any()) 
                ? SplitterRebarAttributes.ElementAtOrLast(i) 
                : null;

            // Maps the end-cranking setting onto the splitter's cranking type: DOUBLE stays
            // DOUBLE, and any other value becomes SINGLE.
            var numberOfCrankings = RebarCranking.CrankingTypeEnum.SINGLE;
            numberOfCrankings = RebarCranking.CrankingTypeEnum.SINGLE;
            // CrankingAttributes is read directly here; the only caller runs this method when it
            // is set.
            if (CrankingAttributes.CrankingType == RebarCrankingNullable.EndCrankingTypeEnum.DOUBLE)
            {
                numberOfCrankings = RebarCranking.CrankingTypeEnum.DOUBLE;
            }

            // modifiers are immutable after applying them, so there is a need to create a copy when modifying an existing object
            if (rebarSplitter.Identifier.IsValid())
            {
                rebarSplitter.FollowEdges = splitterAttributes is not null ? splitterAttributes.FollowEdges : rebarSplitter.FollowEdges;
                rebarSplitter.Father = (RebarSet)FatherRebarSet.ElementAtOrLast(i);
                rebarSplitter.BarsAffected = splitterAttributes?.BarsAffected ?? rebarSplitter.BarsAffected;
                rebarSplitter.FirstAffectedBar = splitterAttributes?.FirstAffectedBar ?? rebarSplitter.FirstAffectedBar;
                rebarSplitter.Curve = Curves?.ElementAtOrLast(i)?.Item1 ?? rebarSplitter.Curve; 
                
                // SplitType is set to CRANKING even if the existing splitter was a lapping one.
                rebarSplitter.SplitType = RebarSplitter.SplitTypeEnum.CRANKING;
                rebarSplitter.SplitOffset = splitterAttributes is not null ? splitterAttributes.SplitOffset : rebarSplitter.SplitOffset;
                // The crank count comes from the mapping above rather than straight from the
                // attributes, because the two enums differ in type.
                rebarSplitter.Cranking.CrankingType = numberOfCrankings;
                rebarSplitter.Cranking.CrankedDistance = cranking is not null ? cranking.CrankedDistance : rebarSplitter.Cranking.CrankedDistance;
                rebarSplitter.Cranking.CrankedLengthType = cranking is not null ? cranking.CrankedLengthType : rebarSplitter.Cranking.CrankedLengthType;
                rebarSplitter.Cranking.CrankedOffset = (cranking is not null ? cranking.CrankedOffset : rebarSplitter.Cranking.CrankedOffset);
                rebarSplitter.Cranking.CrankSide = cranking is not null ? cranking.CrankSide : rebarSplitter.Cranking.CrankSide;
                rebarSplitter.Cranking.CrankedRatio = cranking is not null ? cranking.CrankedRatio : rebarSplitter.Cranking.CrankedRatio;
                rebarSplitter.Cranking.CrankStraightLength = cranking is not null ? cranking.CrankedStraightLength : rebarSplitter.Cranking.CrankStraightLength;
                rebarSplitter.Cranking.CrankRotation = cranking is not null ? cranking.CrankRotation : rebarSplitter.Cranking.CrankRotation;

                rebarSplitter.StaggerType = splitterAttributes is not null ? splitterAttributes.StaggerType : rebarSplitter.StaggerType;
                rebarSplitter.StaggerOffset = splitterAttributes is not null ? splitterAttributes.StaggerOffset : rebarSplitter.StaggerOffset;
            }
            else
            {
                // create new
                rebarSplitter.FollowEdges = splitterAttributes is not null ? splitterAttributes.FollowEdges : false;
                rebarSplitter.Father = (RebarSet)FatherRebarSet.ElementAtOrLast(i);
                rebarSplitter.BarsAffected = splitterAttributes?.BarsAffected ?? RebarSplitter.BarsAffectedEnum.ALL;
                rebarSplitter.FirstAffectedBar = splitterAttributes?.FirstAffectedBar ?? 0;
                // On this path a new splitter keeps its own Curve when no curve entry is given.
                rebarSplitter.Curve = Curves?.ElementAtOrLast(i)?.Item1 ?? rebarSplitter.Curve; 

                rebarSplitter.SplitType = RebarSplitter.SplitTypeEnum.CRANKING;
                rebarSplitter.SplitOffset = splitterAttributes?.SplitOffset ?? 0;
                rebarSplitter.Cranking.CrankingType = numberOfCrankings;
                // Defaults for a new cranked split are distance, offset, straight length and
                // rotation 0, ratio 10, user-defined length type, and a crank on the splice side.
                rebarSplitter.Cranking.CrankedDistance = (cranking?.CrankedDistance ?? 0);
                rebarSplitter.Cranking.CrankedLengthType = (cranking?.CrankedLengthType ?? RebarCranking.CrankedLengthTypeEnum.USER_DEFINED);
                rebarSplitter.Cranking.CrankedOffset = cranking?.CrankedOffset ?? 0;
                rebarSplitter.Cranking.CrankSide = cranking?.CrankSide ?? RebarCranking.CrankSideEnum.SPLICE_SIDE;
                rebarSplitter.Cranking.CrankedRatio = cranking?.CrankedRatio ?? 10;
                rebarSplitter.Cranking.CrankStraightLength = (cranking?.CrankedStraightLength ?? 0);
                rebarSplitter.Cranking.CrankRotation = (cranking?.CrankRotation ?? 0);

                // A missing stagger type becomes enum value 0 through the cast, as on the lapping
                // path.
                rebarSplitter.StaggerType = (RebarSplitter.StaggerTypeEnum)(splitterAttributes?.StaggerType ?? 0);
                rebarSplitter.StaggerOffset = splitterAttributes?.StaggerOffset ?? 0;
            }
        }
    }
}
