// Stand-in for Tekla Structures' BaseWeld: the base of welds, which join a main object to a secondary one.
// Its solid is a square prism as wide as the weld above (6 mm when none) along the weld's line.
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public abstract class BaseWeld : ModelObject
    {
        public enum WeldTypeEnum
        {
            WELD_TYPE_NONE,
            WELD_TYPE_EDGE_FLANGE,
            WELD_TYPE_SQUARE_GROOVE_SQUARE_BUTT,
            WELD_TYPE_BEVEL_GROOVE_SINGLE_V_BUTT,
            WELD_TYPE_BEVEL_GROOVE_SINGLE_BEVEL_BUTT,
            WELD_TYPE_SINGLE_V_BUTT_WITH_BROAD_ROOT_FACE,
            WELD_TYPE_SINGLE_BEVEL_BUTT_WITH_BROAD_ROOT_FACE,
            WELD_TYPE_U_GROOVE_SINGLE_U_BUTT,
            WELD_TYPE_J_GROOVE_J_BUTT,
            WELD_TYPE_BEVEL_BACKING,
            WELD_TYPE_FILLET,
            WELD_TYPE_PLUG,
            WELD_TYPE_SPOT,
            WELD_TYPE_SEAM,
            WELD_TYPE_SLOT,
            WELD_TYPE_FLARE_BEVEL_GROOVE,
            WELD_TYPE_FLARE_V_GROOVE,
            WELD_TYPE_CORNER_FLANGE
        }

        public enum WeldContourEnum
        {
            WELD_CONTOUR_NONE,
            WELD_CONTOUR_FLUSH,
            WELD_CONTOUR_CONVEX,
            WELD_CONTOUR_CONCAVE
        }

        public enum WeldFinishEnum
        {
            WELD_FINISH_NONE,
            WELD_FINISH_GRIND,
            WELD_FINISH_MACHINE,
            WELD_FINISH_CHIP,
            WELD_FINISH_FINISHED_WELD,
            WELS_FINISH_SMOOTH_TRANSITION
        }

        public enum WeldIntermittentTypeEnum
        {
            CONTINUOUS,
            CHAIN_INTERMITTENT,
            STAGGERED_INTERMITTENT
        }

        public enum WeldPlacementTypeEnum
        {
            PLACEMENT_AUTO,
            PLACEMENT_MAIN,
            PLACEMENT_SECONDARY
        }

        public enum WeldPreparationTypeEnum
        {
            PREPARATION_NONE,
            PREPARATION_AUTO,
            PREPARATION_MAIN,
            PREPARATION_SECONDARY
        }

        public enum WeldProcessTypeEnum
        {
            WELD_PROCESS_NONE,
            WELD_PROCESS_SMAW,
            WELD_PROCESS_SAW,
            WELD_PROCESS_GMAW,
            WELD_PROCESS_FCAW,
            WELD_PROCESS_ESW,
            WELD_PROCESS_EGW
        }

        public enum WeldNDTInspectionEnum
        {
            WELD_NDT_INSPECTION_NONE,
            WELD_NDT_INSPECTION_A,
            WELD_NDT_INSPECTION_B,
            WELD_NDT_INSPECTION_C,
            WELD_NDT_INSPECTION_D,
            WELD_NDT_INSPECTION_E
        }

        public enum WeldElectrodeClassificationEnum
        {
            WELD_ELECTRODE_CLASSIFICATION_NONE,
            WELD_ELECTRODE_CLASSIFICATION_35,
            WELD_ELECTRODE_CLASSIFICATION_42,
            WELD_ELECTRODE_CLASSIFICATION_50,
            WELD_ELECTRODE_CLASSIFICATION_E60XX,
            WELD_ELECTRODE_CLASSIFICATION_E70XX,
            WELD_ELECTRODE_CLASSIFICATION_E80XX,
            WELD_ELECTRODE_CLASSIFICATION_E90XX
        }

        public ModelObject MainObject { get; set; }
        public ModelObject SecondaryObject { get; set; }
        public bool AroundWeld { get; set; }
        public bool ShopWeld { get; set; }
        public bool ConnectAssemblies { get; set; }
        public WeldIntermittentTypeEnum IntermittentType { get; set; }
        public WeldPlacementTypeEnum Placement { get; set; }
        public WeldPreparationTypeEnum Preparation { get; set; }
        public WeldNDTInspectionEnum NDTInspection { get; set; }
        public WeldElectrodeClassificationEnum ElectrodeClassification { get; set; }
        public double ElectrodeStrength { get; set; }
        public double ElectrodeCoefficient { get; set; }
        public WeldProcessTypeEnum ProcessType { get; set; }
        public string ReferenceText { get; set; } = string.Empty;
        public string PrefixAboveLine { get; set; } = string.Empty;
        public WeldTypeEnum TypeAbove { get; set; }
        public double SizeAbove { get; set; }
        public double AdditionalSizeAbove { get; set; }
        public double AngleAbove { get; set; }
        public WeldContourEnum ContourAbove { get; set; }
        public WeldFinishEnum FinishAbove { get; set; }
        public double RootFaceAbove { get; set; }
        public double EffectiveThroatAbove { get; set; }
        public double RootOpeningAbove { get; set; }
        public int IncrementAmountAbove { get; set; }
        public double LengthAbove { get; set; }
        public double PitchAbove { get; set; }
        public string PrefixBelowLine { get; set; } = string.Empty;
        public WeldTypeEnum TypeBelow { get; set; }
        public double SizeBelow { get; set; }
        public double AdditionalSizeBelow { get; set; }
        public double AngleBelow { get; set; }
        public WeldContourEnum ContourBelow { get; set; }
        public WeldFinishEnum FinishBelow { get; set; }
        public double RootFaceBelow { get; set; }
        public double EffectiveThroatBelow { get; set; }
        public double RootOpeningBelow { get; set; }
        public int IncrementAmountBelow { get; set; }
        public double LengthBelow { get; set; }
        public double PitchBelow { get; set; }

        public Solid GetSolid() => new Solid(Prisms.Along(new[] { WeldLine() }, SizeAbove > 0 ? SizeAbove : 6));

        /// <summary>The points the weld runs through.</summary>
        internal abstract IList<Point> WeldLine();

        internal override IEnumerable<ModelObject> HangsOn() => new[] { MainObject, SecondaryObject };

        internal override IEnumerable<Point> ExtentPoints() => WeldLine();
    }
}
