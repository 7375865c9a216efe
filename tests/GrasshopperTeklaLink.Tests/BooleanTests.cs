/*
 * Drives boolean add and cut, cut with plane, fitting and the edge and corner chamfer components
 * through scripts, and checks both their printed outputs and the model that `tekla` lists. The
 * asserted ids come from creation order. Each part takes two ids, so beam b is 101, the cutter c
 * is 103, and the id just after a part, such as 102, is its assembly. Beam, Cutter and Column each
 * end in `solve`, so concatenating them creates the parts in that order before the component under
 * test runs.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>Boolean add and cut, cut with plane, fitting, edge and corner chamfers.</summary>
    public class BooleanTests
    {
        /// <summary>
        /// The beam runs along x from 0 to 6000 at y=0, and the cutter and cut planes below are
        /// placed along that span.
        /// </summary>
        private const string Beam = @"
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0)
b.Profile = HEA300
solve
";

        /// <summary>
        /// The cutter crosses the beam at right angles at x=3000.
        /// </summary>
        private const string Cutter = @"
c = Create Steel Beam
c.Curve = (3000,-500,0)-(3000,500,0)
c.Profile = D100
solve
";

        /// <summary>
        /// A vertical column from z=0 up to z=3000 at (0,3000).
        /// </summary>
        private const string Column = @"
col = Create Steel Column
col.Curve = (0,3000,0)-(0,3000,3000)
col.Profile = HEB200
solve
";

        [Fact]
        public void BooleanAddAttachesThePartAndDeletesIt()
        {
            // Boolean Add takes the beam as father and the cutter as operative part, all in one
            // line with "\n" separators.
            string output = Host.Define(Beam + Cutter + "a = Boolean Add\na.Attaching Father Part <- b.Tekla Beam\na.Attaching Operative Part <- c.Tekla Beam\nsolve\ntekla");

            // Removing "\r" lets the expected "\n" match whatever line ends the output uses. The
            // boolean part is 105, the next id after the cutter's pair.
            Assert.Contains("  Attaching Father Part {0}: Beam 101\n  Tekla Boolean Add {0}: BooleanPart 105", output.Replace("\r", ""));
            var added = Host.Tekla(output).Single(o => o.Type == "BooleanPart");
            Assert.Equal(new[] { "BOOLEAN_ADD", "#103", "#101" }, new[] { added["Type"], added["OperativePart"], added["Father"] });
            // Id 103, the operative part, is gone after the add.
            Assert.DoesNotContain(Host.Tekla(output), o => o.Id == 103);
        }

        [Fact]
        public void BooleanCutCutsTheFatherAndDeletesTheOperativePartWhenAsked()
        {
            // d is a second cutter at x=4000 with id 105, and only x sets Delete Operative Part,
            // so c (103) must remain and d (105) must be deleted.
            string output = Host.Define(Beam + Cutter + @"
d = Create Steel Beam
d.Curve = (4000,-500,0)-(4000,500,0)
d.Profile = D100
solve
k = Boolean Cut
k.Cutting Father Part <- b.Tekla Beam
k.Cutting Operative Part <- c.Tekla Beam
x = Boolean Cut
x.Cutting Father Part <- b.Tekla Beam
x.Cutting Operative Part <- d.Tekla Beam
x.Delete Operative Part = true
solve
tekla");

            // Ordering by the operative part reference makes the check independent of listing
            // order; "#103" sorts before "#105" as strings.
            var cuts = Host.Tekla(output).Where(o => o.Type == "BooleanPart").OrderBy(o => o["OperativePart"]).ToList();
            Assert.Equal(new[] { "BOOLEAN_CUT #103 #101", "BOOLEAN_CUT #105 #101" }, cuts.Select(o => $"{o["Type"]} {o["OperativePart"]} {o["Father"]}"));
            Assert.Contains(Host.Tekla(output), o => o.Id == 103);
            Assert.DoesNotContain(Host.Tekla(output), o => o.Id == 105);
        }

        [Fact]
        public void ABooleanCutWithNoOperativePartSaysSoAndCutsNothing()
        {
            string output = Host.Define(Beam + "k = Boolean Cut\nk.Cutting Father Part <- b.Tekla Beam\nsolve\ntekla");

            Assert.Contains("  remark: Main input(s) are empty or not connected to anything.", output);
            // Two objects remain: the beam and its assembly, which is the 102 that
            // AFatherThatIsNotAPartIsRefused selects.
            Assert.Equal(2, Host.Tekla(output).Count);
        }

        [Fact]
        public void CutWithPlaneCutsTheFatherAndFlipPlaneTurnsThePlane()
        {
            // Both planes are spanned by y and z and so stand across the beam axis. p cuts at
            // x=5000, and f cuts at x=1000 with its plane flipped.
            string output = Host.Define(Beam + @"
p = Cut With Plane
p.Cutting Father Part <- b.Tekla Beam
p.Plane = plane (5000,0,0) <0,1,0> <0,0,1>
f = Cut With Plane
f.Cutting Father Part <- b.Tekla Beam
f.Plane = plane (1000,0,0) <0,1,0> <0,0,1>
f.Flip Plane = true
solve
tekla");

            var cuts = Host.Tekla(output).Where(o => o.Type == "CutPlane").OrderBy(o => o["Plane.Origin"]).ToList();
            // Ordering by origin puts the x=1000 cut first. Its AxisY (0,0,-5000) against
            // (0,0,5000) shows that the flip reverses the plane's Y axis and keeps its length.
            Assert.Equal(new[] { "(1000,0,0) (0,0,-5000) #101", "(5000,0,0) (0,0,5000) #101" }, cuts.Select(o => $"{o["Plane.Origin"]} {o["Plane.AxisY"]} {o["Father"]}"));
            Assert.Contains("  Cutting Father Part {0}: Beam 101\n  Tekla Cut Plane {0}: CutPlane", output.Replace("\r", ""));
        }

        [Fact]
        public void FittingCutsTheBeamsNearerEndAtThePlaneWhileItExists()
        {
            // The fitting plane is horizontal at z=2800, 200 below the column top, so LENGTH reads
            // 2800. The menu step then deletes the fitting, and the next solve reads 3000 again.
            string output = Host.Define(Column.Replace("HEB200", "HEB300") + @"
f = Fitting
f.Fitting Father Part <- col.Tekla Column
f.Plane = plane (0,3000,2800) <1,0,0> <0,1,0>
r = Get Report Property
r.Tekla Model Object <- col.Tekla Column
r.Property Name = LENGTH
solve
tekla
menu f Delete tekla fittings in Tekla
r.Property Name = LENGTH
solve");

            var column = Host.Tekla(output).Single(o => o.Type == "Beam");
            // The column's listed end points stay at 0 and 3000; the fitting shortens the column
            // without moving them.
            Assert.Equal(new[] { "(0,3000,0)", "(0,3000,3000)" }, new[] { column["StartPoint"], column["EndPoint"] });
            Assert.Equal("#101", Host.Tekla(output).Single(o => o.Type == "Fitting")["Father"]);
            Assert.Contains("  Fitting Father Part {0}: Beam 101\n  Tekla Fitting {0}: Fitting 103", output.Replace("\r", ""));
            Assert.Contains("  Property Value {0}: 2800", output);
            // LastIndexOf finds the report from the solve after the fitting was deleted.
            Assert.Contains("  Property Value {0}: 3000", output.Substring(output.LastIndexOf("r (Get Report Property)")));
        }

        [Fact]
        public void APlaneThatMissesTheBeamFitsNothingAndLeavesTheOtherCutsBe()
        {
            // The fitting plane at z=100 is parallel to the beam axis, so it fails, while the cut
            // plane in the same solve is still inserted as 103.
            string output = Host.Define(Beam + @"
f = Fitting
f.Fitting Father Part <- b.Tekla Beam
f.Plane = plane (0,0,100) <1,0,0> <0,1,0>
p = Cut With Plane
p.Cutting Father Part <- b.Tekla Beam
p.Plane = plane (5000,0,0) <0,1,0> <0,0,1>
solve
tekla");

            Assert.Contains("  error: System.Exception: Failed to insert Fitting # 0.", output);
            Assert.DoesNotContain(Host.Tekla(output), o => o.Type == "Fitting");
            // EndPoint still at (6000,0,0) shows that the failed fitting changed nothing on the
            // beam.
            Assert.Equal("(6000,0,0)", Host.Tekla(output).Single(o => o.Type == "Beam")["EndPoint"]);
            Assert.Contains("  Tekla Cut Plane {0}: CutPlane 103", output);
        }

        [Fact]
        public void AFatherThatIsNotAPartIsRefused()
        {
            // select 102 takes the beam's assembly into o, and the Cutting Father Part param
            // refuses it because it is not a part.
            string output = Host.Define(Beam + @"
o = Tekla Model Object
select 102
menu o Set one Model Object
p = Cut With Plane
p.Cutting Father Part <- o
p.Plane = plane (5000,0,0) <0,1,0> <0,0,1>
solve
tekla");

            Assert.Contains("  error: Cutting Father Part param: Input object of type Assembly could not be converted to Part", output);
            Assert.DoesNotContain(Host.Tekla(output), o => o.Type == "CutPlane");
        }

        [Fact]
        public void CreateEdgeChamferChamfersAnEdgeButNotALineOffTheEdges()
        {
            // e's line at y=-145, z=150 is accepted as a part edge. x's line is the beam axis,
            // which lies on no edge, so its insert fails.
            string output = Host.Define(Beam + @"
e = Create Edge Chamfer
e.Tekla Chamferable Part <- b.Tekla Beam
e.Line = (0,-145,150)-(6000,-145,150)
e.Chamfer Distance X = 20
e.Chamfer Distance Y = 10
e.First Bevel Dimension = 5
e.Name = Edge
e.UDA = comment=edge
x = Create Edge Chamfer
x.Tekla Chamferable Part <- b.Tekla Beam
x.Line = (0,0,0)-(6000,0,0)
solve
tekla");

            var chamfer = Host.Tekla(output).Single(o => o.Type == "EdgeChamfer");
            // Distances X and Y become Chamfer.X and Chamfer.Y, the line ends become FirstEnd and
            // SecondEnd, and "comment=edge" sets UDA.comment.
            Assert.Equal(new[] { "Edge", "CHAMFER_LINE", "20", "10", "(0,-145,150)", "(6000,-145,150)", "5", "#101", "edge" },
                new[] { "Name", "Chamfer.Type", "Chamfer.X", "Chamfer.Y", "FirstEnd", "SecondEnd", "FirstBevelDimension", "Father", "UDA.comment" }.Select(k => chamfer[k]));
            Assert.Contains("  error: System.Exception: Failed to insert Edge Chamfer # 0. Check that the chamfer input line is on a part edge.", output);
        }

        [Fact]
        public void CreateCornerChamferSetsTheChamferOnTheGivenCornersOnly()
        {
            // Two boundaries give two plates, 101 and 103. In "1; 7 | 2" the bar separates the
            // per-plate index lists. Corners count from 0, so index 1 on the first plate is
            // (1000,0,500) and index 2 on the second plate is (1000,500,0). Index 7 has no corner
            // on a four-point contour and gives no chamfer and no error.
            string output = Host.Define(@"
p = Create Plate
p.Boundary = (0,0,500)-(1000,0,500)-(1000,500,500)-(0,500,500)-(0,0,500); (0,0,0)-(1000,0,0)-(1000,500,0)-(0,500,0)-(0,0,0)
p.Profile = PL20
solve
ch = Chamfer Attributes
ch.Chamfer Type = CHAMFER_LINE
ch.Chamfer X = 50
ch.Chamfer Y = 50
c = Create Corner Chamfer
c.Tekla Chamferable Part <- p.Tekla Plate
c.Chamfer Corner Indicies = 1; 7 | 2
c.Chamfers <- ch.Chamfer
solve
tekla");

            Assert.Contains("Contour=[(0,0,500); (1000,0,500) CHAMFER_LINE 50x50; (1000,500,500); (0,500,500)]", output);
            Assert.Contains("Contour=[(0,0,0); (1000,0,0); (1000,500,0) CHAMFER_LINE 50x50; (0,500,0)]", output);
            Assert.Contains("  Tekla Chamferable Part {0}: ContourPlate 101; ContourPlate 103", output);
            Assert.DoesNotContain("error", output.Substring(output.IndexOf("c (Create Corner Chamfer)")));
        }
    }
}
