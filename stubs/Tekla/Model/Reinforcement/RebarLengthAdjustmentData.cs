// Stand-in for Tekla Structures' RebarLengthAdjustmentData: only named by the project.
namespace Tekla.Structures.Model
{
    public class RebarLengthAdjustmentData
    {
    }

    // Stand-in for Tekla Structures' RebarLengthAdjustmentDataNullable: how an end detail lengthens or shortens the bars.
    public class RebarLengthAdjustmentDataNullable
    {
        public enum LengthAdjustmentTypeEnum
        {
            NO_ADJUSTMENT,
            END_OFFSET,
            LEG_LENGTH
        }

        public LengthAdjustmentTypeEnum? AdjustmentType { get; set; }
        public double? AdjustmentLength { get; set; }
    }
}
