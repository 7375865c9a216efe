// Stand-in for Tekla Structures' BoltGroup: bolts through a part and the parts bolted to it. The bolts lie on the line
// from FirstPosition to SecondPosition (the group's x axis, horizontal y axis, bolts along z), placed by the shape.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public abstract class BoltGroup : ModelObject
    {
        public enum BoltHoleTypeEnum
        {
            BOLT_HOLE_TYPE_OVERSIZED,
            BOLT_HOLE_TYPE_SLOTTED,
            BOLT_HOLE_TYPE_STUD_WELDED_PLATE_SURFACE,
            BOLT_HOLE_TYPE_NO_HOLE
        }

        public enum BoltPlainHoleTypeEnum
        {
            PLAIN_HOLE_THROUGH_PLATE,
            PLAIN_HOLE_BLIND
        }

        public enum BoltThreadInMaterialEnum
        {
            THREAD_IN_MATERIAL_NO,
            THREAD_IN_MATERIAL_YES,
            AUTO_BASED // named by the link, not among Tekla's documented members
        }

        public enum BoltTypeEnum
        {
            BOLT_TYPE_SITE,
            BOLT_TYPE_WORKSHOP
        }

        // The distances of an array or the coordinates of a list; read and written by reflection too.
        internal List<double> _BoltDistX = new List<double>();
        internal List<double> _BoltDistY = new List<double>();

        public Part PartToBoltTo { get; set; }
        public Part PartToBeBolted { get; set; }
        public ArrayList OtherPartsToBolt { get; } = new ArrayList();
        public Point FirstPosition { get; set; } = new Point();
        public Point SecondPosition { get; set; } = new Point();
        public Position Position { get; set; } = new Position();
        public Offset StartPointOffset { get; set; } = new Offset();
        public Offset EndPointOffset { get; set; } = new Offset();
        public string BoltStandard { get; set; } = string.Empty;
        public double BoltSize { get; set; }
        public BoltTypeEnum BoltType { get; set; }
        public BoltThreadInMaterialEnum ThreadInMaterial { get; set; }
        public bool ConnectAssemblies { get; set; }
        public double CutLength { get; set; }
        public double ExtraLength { get; set; }
        public double Length { get; set; }
        public double Tolerance { get; set; }
        public BoltPlainHoleTypeEnum PlainHoleType { get; set; }
        public double BlindHoleDepth { get; set; }
        public List<BoltHoleAttributes> BoltHolesAttributes { get; set; } = new List<BoltHoleAttributes>();
        public bool Bolt { get; set; } = true;
        public bool Washer1 { get; set; }
        public bool Washer2 { get; set; }
        public bool Washer3 { get; set; }
        public bool Nut1 { get; set; }
        public bool Nut2 { get; set; }
        public bool Hole1 { get; set; }
        public bool Hole2 { get; set; }
        public bool Hole3 { get; set; }
        public bool Hole4 { get; set; }
        public bool Hole5 { get; set; }

        public void AddOtherPartToBolt(Part part) => OtherPartsToBolt.Add(part);

        /// <summary>Tekla takes a bolt group only with a bolt of its catalog (standard and size).</summary>
        private bool InCatalog() => Catalogs.CatalogData.Bolts.Any(b => b.Standard == BoltStandard && b.Size == BoltSize);

        public override bool Insert() => InCatalog() && base.Insert();

        public override bool Modify() => InCatalog() && base.Modify();

        /// <summary>Each bolt a square prism as wide as the bolt, as long as the bolt's length (or three times its size).</summary>
        public Solid GetSolid() => GetSolid(false);

        public Solid GetSolid(bool highAccuracy)
        {
            CoordinateSystem cs = GetCoordinateSystem();
            Vector z = cs.AxisX.Cross(cs.AxisY);
            z.Normalize((Length > 0 ? Length : 3 * BoltSize) / 2);
            return new Solid(Prisms.Along(BoltPositions().Select(p => new List<Point> { p - z, p + z }), BoltSize > 0 ? BoltSize : 20));
        }

        /// <summary>The group's plane: origin at FirstPosition moved by StartPointOffset, x towards SecondPosition, y horizontal.</summary>
        public override CoordinateSystem GetCoordinateSystem()
        {
            var x = new Vector(SecondPosition - FirstPosition);
            if (x.Normalize() == 0)
                x = new Vector(1, 0, 0);
            Vector y = new Vector(0, 0, 1).Cross(x);
            if (y.Normalize() == 0)
                y = new Vector(0, 1, 0);
            Vector z = x.Cross(y);
            Point origin = FirstPosition + x * StartPointOffset.Dx + y * StartPointOffset.Dy + z * StartPointOffset.Dz;
            return new CoordinateSystem(origin, x, y);
        }

        /// <summary>The bolts' centres in the group's plane, as (x, y) pairs.</summary>
        internal abstract IEnumerable<double[]> LocalPositions();

        internal List<Point> BoltPositions()
        {
            CoordinateSystem cs = GetCoordinateSystem();
            return LocalPositions().Select(p => cs.Origin + cs.AxisX * p[0] + cs.AxisY * p[1]).ToList();
        }

        internal override IEnumerable<ModelObject> HangsOn() =>
            new ModelObject[] { PartToBoltTo, PartToBeBolted }.Concat(OtherPartsToBolt.OfType<ModelObject>());

        internal override IEnumerable<Point> ExtentPoints() => BoltPositions();
    }
}
