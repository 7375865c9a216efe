// Stand-in for RhinoCommon's Rhino.RhinoMath: constants and unit conversion.
namespace Rhino
{
    /// <summary>
    /// Every unit but millimetres counts as a metre here; Rhino gives each unit its own scale, 25.4
    /// millimetres to the inch.
    /// </summary>
    public static class RhinoMath
    {
        /// <summary>The number Rhino uses for "no value".</summary>
        public const double UnsetValue = -1.23432101234321e+308;

        /// <summary>The factor that turns lengths in unit system "from" into lengths in "to".</summary>
        public static double UnitScale(UnitSystem from, UnitSystem to) => MetersPer(from) / MetersPer(to);

        // A custom unit is one metre, as RhinoDoc.GetCustomUnitSystem answers.
        static double MetersPer(UnitSystem units) => units == UnitSystem.Millimeters ? 0.001 : 1.0;
    }
}
