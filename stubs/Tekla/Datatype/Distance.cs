// Stand-in for Tekla Structures' Datatype.Distance: a length in millimetres, written in the model's distance unit.
using System.Globalization;

namespace Tekla.Structures.Datatype
{
    public struct Distance
    {
        public enum UnitType
        {
            Millimeter,
            Centimeter,
            Meter,
            Inch,
            Foot,
            SurveyInch,
            SurveyFoot
        }

        private readonly double _millimeters;

        public Distance(double millimeters)
        {
            _millimeters = millimeters;
        }

        /// <summary>The length in the model's unit (millimetres here, see <see cref="Settings"/>).</summary>
        public override string ToString() => _millimeters.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
