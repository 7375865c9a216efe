/*
 * Lists kinds of unit or value; Undefined is 0, so default(UnitType) is Undefined.
 */
namespace GTLink.Tools
{
    public enum UnitType
    {
        Undefined,
        Length,
        Area,
        Mass,
        Volume,
        Date,
        Angle,
        MomentOfInertia,
        Density,
        Force,
        Double,
        DateTimeString
    }
}
