// Stand-in for RhinoCommon's Rhino.RhinoDoc: the open Rhino document; here always one, in millimetres.
using System;

namespace Rhino
{
    public class RhinoDoc
    {
        public static RhinoDoc ActiveDoc { get; } = new RhinoDoc();

        public UnitSystem ModelUnitSystem { get; set; } = UnitSystem.Millimeters;

        public static event EventHandler<DocumentEventArgs> NewDocument;
        public static event EventHandler<DocumentOpenEventArgs> EndOpenDocument;
        public static event EventHandler<DocumentEventArgs> DocumentPropertiesChanged;

        public string GetUnitSystemName(bool modelUnits, bool capitalize, bool singular, bool abbreviate)
        {
            string name = ModelUnitSystem == UnitSystem.Millimeters
                ? (abbreviate ? "mm" : singular ? "millimeter" : "millimeters")
                : (abbreviate ? "cu" : singular ? "custom unit" : "custom units");
            return capitalize && !abbreviate ? char.ToUpperInvariant(name[0]) + name.Substring(1) : name;
        }

        /// <summary>The document's custom unit: none is set, so an empty name and one metre.</summary>
        public void GetCustomUnitSystem(bool modelUnits, out string customUnitName, out double metersPerCustomUnit)
        {
            customUnitName = string.Empty;
            metersPerCustomUnit = 1.0;
        }
    }
}
