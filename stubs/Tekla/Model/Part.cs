// Stand-in for Tekla Structures' Part: the base of beams, plates and items. A part gets an assembly of its own when
// inserted; its solid is the plain geometry of its input, its weight that volume times its material's density; its bolts, welds, components and surface objects are the
// objects that hang on it.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public abstract class Part : ModelObject, IAssemblable
    {
        public enum CastUnitTypeEnum
        {
            PRECAST,
            CAST_IN_PLACE
        }

        public Profile Profile { get; set; } = new Profile();
        public Material Material { get; set; } = new Material();
        public string Name { get; set; } = string.Empty;
        public string Class { get; set; } = string.Empty;
        public string Finish { get; set; } = string.Empty;
        public Position Position { get; set; } = new Position();
        public NumberingSeries PartNumber { get; set; } = new NumberingSeries();
        public NumberingSeries AssemblyNumber { get; set; } = new NumberingSeries();
        public CastUnitTypeEnum CastUnitType { get; set; }
        public DeformingData DeformingData { get; set; } = new DeformingData();
        public int PourPhase { get; set; }

        /// <summary>The faces of the part's plain geometry, one loop each.</summary>
        internal abstract List<List<Point>> Faces();

        public Solid GetSolid() => new Solid(Faces());

        public Solid GetSolid(Solid.SolidCreationTypeEnum solidCreationType) => GetSolid();

        internal override IEnumerable<Point> ExtentPoints() => Faces().SelectMany(f => f);

        /// <summary>What Tekla needs of a part to take it into the model: a profile.</summary>
        internal virtual bool Acceptable() => !string.IsNullOrWhiteSpace(Profile?.ProfileString);

        public override bool Modify() => Acceptable() && base.Modify();

        public override bool Insert()
        {
            lock (ModelStore.Lock)
            {
                if (!Acceptable() || !base.Insert())
                    return false;
                Assembly.OwnAssembly(this);
                return true;
            }
        }

        public override bool Delete()
        {
            lock (ModelStore.Lock)
            {
                if (ModelStore.Find(Identifier) == null)
                    return false;
                Assembly.Leave(Identifier.ID);
                return base.Delete();
            }
        }

        public Assembly GetAssembly() => Assembly.Of(Identifier.ID);

        public ModelObjectEnumerator GetBolts() => Children(ModelObjectEnum.BOLT_GROUP, ModelObjectEnum.BOLT_BOLT_CIRCLE, ModelObjectEnum.BOLT_LIST);

        public ModelObjectEnumerator GetWelds() => Children(ModelObjectEnum.WELD, ModelObjectEnum.POLYGON_WELD, ModelObjectEnum.LOGICAL_WELD);

        public ModelObjectEnumerator GetComponents() => new ModelObjectEnumerator(GetChildren().Cast<ModelObject>().Where(o => o is BaseComponent));

        public ModelObjectEnumerator GetSurfaceObjects() => Children(ModelObjectEnum.SURFACE_OBJECT);

        private ModelObjectEnumerator Children(params ModelObjectEnum[] types) =>
            new ModelObjectEnumerator(GetChildren().Cast<ModelObject>().Where(o => types.Any(o.ObjectIsEnumType)));

        internal override object Report(string name)
        {
            switch (name)
            {
                case "PROFILE": return Profile?.ProfileString;
                case "MATERIAL": return Material?.MaterialString;
                case "NAME": return Name;
                case "CLASS": return Class;
                case "FINISH": return Finish;
                case "PART_POS": return PartNumber?.Prefix + PartNumber?.StartNumber;
                case "ASSEMBLY_POS": return AssemblyNumber?.Prefix + AssemblyNumber?.StartNumber;
                case "LENGTH": return Extent(GetCoordinateSystem().AxisX);
                case "COG_X": return Middle(p => p.X);
                case "COG_Y": return Middle(p => p.Y);
                case "COG_Z": return Middle(p => p.Z);
                case "WEIGHT": return CatalogData.Densities.TryGetValue(Material?.MaterialString ?? string.Empty, out double density) ? Volume() * density * 1e-9 : (object)null;
                default: return base.Report(name);
            }
        }

        /// <summary>The volume (mm3) of the part's plain geometry, from its faces.</summary>
        internal virtual double Volume() =>
            System.Math.Abs(Faces().Sum(f => Enumerable.Range(1, f.Count - 2).Sum(i => new Vector(f[0]).Dot(new Vector(f[i]).Cross(new Vector(f[i + 1])))))) / 6;

        /// <summary>How far the part reaches along the direction.</summary>
        private double Extent(Vector direction)
        {
            direction.Normalize();
            List<double> along = ExtentPoints().Select(p => new Vector(p).Dot(direction)).ToList();
            return along.Count == 0 ? 0 : along.Max() - along.Min();
        }

        /// <summary>The middle of the part's bounding box in one coordinate.</summary>
        private object Middle(System.Func<Point, double> coordinate)
        {
            List<double> values = ExtentPoints().Select(coordinate).ToList();
            return values.Count == 0 ? (object)null : (values.Max() + values.Min()) / 2;
        }
    }
}
