using Tekla.Structures.Model;

namespace GTLink.Types
{
    /// <summary>
    /// Bolt settings (catalog item, type, lengths and assembly) copied into Tekla bolt groups by the bolt solver inputs;
    /// what is left unset (null) keeps the group's own value, or the default for a new group.
    /// </summary>
    public class BoltAttributes
    {
        public string Standard { get; set; }
        public double? Size { get; set; }
        public BoltGroup.BoltTypeEnum? BoltType { get; set; }
        /// <summary>True connects as sub-assembly, false as secondary part.</summary>
        public bool? ConnectAs { get; set; }
        public BoltGroup.BoltThreadInMaterialEnum? BoltThreadInMaterial { get; set; }
        public double? CutLength { get; set; }
        public double? ExtraLength { get; set; }
        public double? StudLength { get; set; }
        public bool? Bolt { get; set; }
        public bool? Washer1 { get; set; }
        public bool? Washer2 { get; set; }
        public bool? Washer3 { get; set; }
        public bool? Nut1 { get; set; }
        public bool? Nut2 { get; set; }

        /// <summary>
        /// Sets the bolt assembly from a bit mask: 1 bolt, 2/4/8 washers 1-3, 16/32 nuts 1-2.
        /// </summary>
        public void SetAssemblySettings(int assembly)
        {
            // Only the low six bits are read and every flag is assigned, so none stays null after
            // this call. For example 35 (1 + 2 + 32) turns on bolt, washer 1 and nut 2 and turns
            // off washers 2 and 3 and nut 1.
            Bolt = (assembly & 1) != 0;
            Washer1 = (assembly & 2) != 0;
            Washer2 = (assembly & 4) != 0;
            Washer3 = (assembly & 8) != 0;
            Nut1 = (assembly & 16) != 0;
            Nut2 = (assembly & 32) != 0;
        }
    }
}
