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
            WELD_TYPE_FILLET
        }

        public enum WeldContourEnum
        {
            WELD_CONTOUR_NONE
        }

        public enum WeldFinishEnum
        {
            WELD_FINISH_NONE
        }

        public enum WeldIntermittentTypeEnum
        {
        }

        public enum WeldPlacementTypeEnum
        {
        }

        public enum WeldPreparationTypeEnum
        {
        }

        public enum WeldProcessTypeEnum
        {
        }

        public enum WeldNDTInspectionEnum
        {
        }

        public enum WeldElectrodeClassificationEnum
        {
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
