/*
 * Covers the components that create beam-like parts and the ones that change existing beams. These
 * include two-point beams, columns, panels and footings with their defaults, extruded chains with
 * fittings, Modify Beam, Split Beams with its unsplit menus, and Calculate Rotation. The tests
 * read Host.Tekla(output, n) as the listing of the n-th tekla command, counting from 0, and the
 * call without an index as the last listing. Comparisons across states depend on that reading.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    public class BeamFamilyTests
    {
        /// <summary>
        /// Shared split script: one 6000-long beam along y = 6000 is split at x = 2000 and x =
        /// 4000. It ends with the first tekla listing.
        /// </summary>
        private const string SplitC = @"
c = Create Steel Beam
c.Curve = (0,6000,0)-(6000,6000,0)
c.Profile = HEA300
s = Split Beams
s.Beam To Split <- c.Tekla Beam
s.Split Point = (2000,6000,0); (4000,6000,0)
solve
tekla
";

        [Fact]
        public void SteelBeam2PtMakesBeamsBetweenThePointPairs()
        {
            // Start and end points pair by index, so two of each make two beams. The second end
            // point lifts that beam to z = 500.
            string output = Host.Define(@"
b = Create Steel Beam 2Pt
b.Start Point = (0,0,0); (0,3000,0)
b.End Point = (6000,0,0); (6000,3000,500)
b.Profile = IPE300
solve
tekla");

            var beams = Host.Tekla(output).Where(o => o.Type == "Beam").ToList();
            Assert.Equal(new[] { "(0,0,0)-(6000,0,0)", "(0,3000,0)-(6000,3000,500)" }, beams.Select(b => b["StartPoint"] + "-" + b["EndPoint"]));
            Assert.All(beams, b => Assert.Equal("IPE300", b["Profile"]));
            Assert.Contains("  Tekla Beam {0}: Beam 101; Beam 103", output);
        }

        [Fact]
        public void WithoutEndPointsEachBeamEndsAtTheNextStartPoint()
        {
            // Three start points with no end points: each beam ends at the next start point, and
            // the last wraps round from (3000,3000,0) back to (0,0,0).
            string output = Host.Define(@"
b = Create Steel Beam 2Pt
b.Start Point = (0,0,0); (3000,0,0); (3000,3000,0)
solve
tekla");

            Assert.Equal(new[] { "(0,0,0)-(3000,0,0)", "(3000,0,0)-(3000,3000,0)", "(3000,3000,0)-(0,0,0)" },
                Host.Tekla(output).Where(o => o.Type == "Beam").Select(b => b["StartPoint"] + "-" + b["EndPoint"]));
        }

        [Fact]
        public void ConcreteBeam2PtGetsTheConcreteDefaults()
        {
            // Only points are given, so type, profile and material all come from the concrete
            // defaults.
            string output = Host.Define(@"
k = Create Concrete Beam 2Pt
k.Start Point = (0,0,0)
k.End Point = (5000,0,0)
solve
tekla");

            var beam = Host.Tekla(output).Single(o => o.Type == "Beam");
            Assert.Equal(new[] { "BEAM", "300*500", "C30/37", "(5000,0,0)" }, new[] { beam["Type"], beam["Profile"], beam["Material"], beam["EndPoint"] });
            Assert.Contains("  Tekla Beam {0}: Beam 101", output);
        }

        [Theory]
        [InlineData("Create Steel Column", "Tekla Column", "COLUMN", "HEA300", "S235JR", "COLUMN")]
        [InlineData("Create Concrete Column", "Tekla Column", "COLUMN", "500*500", "C30/37", "COLUMN")]
        [InlineData("Create Concrete Beam", "Tekla Beam", "BEAM", "300*500", "C30/37", "BEAM")]
        [InlineData("Create Panel", "Tekla Panel", "PANEL", "200*3000", "C30/37", "PANEL")]
        [InlineData("Create Pad Footing", "Tekla Pad Footing", "PAD_FOOTING", "1500*1500", "C30/37", "PAD FOOTING")]
        [InlineData("Create Strip Footing", "Tekla Strip Footing", "STRIP_FOOTING", "500*500", "C30/37", "STRIP FOOTING")]
        public void EachCreateComponentMakesItsTypeWithItsDefaults(string component, string outputName, string type, string profile, string material, string name)
        {
            // Each component gets a vertical curve 4000 long. Every one of them lists as an object
            // of type Beam and is told apart by its Type attribute. For footings, Name uses a
            // space where Type uses an underscore.
            string output = Host.Define($"p = {component}\np.Curve = (0,0,0)-(0,0,4000)\nsolve\ntekla");

            var part = Host.Tekla(output).Single(o => o.Type == "Beam");
            Assert.Equal(new[] { type, profile, material, name, "(0,0,4000)" }, new[] { part["Type"], part["Profile"], part["Material"], part["Name"], part["EndPoint"] });
            Assert.Contains($"  {outputName} {{0}}: Beam 101", output);
        }

        [Fact]
        public void AnEmptyCurveGivesTheComponentsMessageAndNoColumn()
        {
            // No curve is given, so the component is expected to give a remark rather than an
            // error, and nothing reaches the model.
            string output = Host.Define("p = Create Steel Column\np.Profile = HEA300\nsolve\ntekla");

            Assert.Contains("  remark: Main input(s) are empty or not connected to anything.", output);
            Assert.Empty(Host.Tekla(output));
        }

        [Fact]
        public void ExtrudeBeamsMakesAChainFittedAtTheInnerPointsUnlessFittingTypeIsNone()
        {
            // Three points give two beams meeting at (6000,0,3000). The first listing, with the
            // default fitting type, also holds fittings fathered by #101 and #104, whose plane Y
            // axis points down. After Fitting Type is set to 2 and the solution runs again, the
            // last listing keeps both beams but has no fittings.
            string output = Host.Define(@"
e = Extrude Beams
e.Points = (0,0,3000); (6000,0,3000); (6000,3000,3000)
e.Profile = HEA200
solve
tekla
e.Fitting Type = 2
solve
tekla");

            var fitted = Host.Tekla(output, 0);
            Assert.Equal(new[] { "(0,0,3000)-(6000,0,3000)", "(6000,0,3000)-(6000,3000,3000)" },
                fitted.Where(o => o.Type == "Beam").Select(b => b["StartPoint"] + "-" + b["EndPoint"]));
            Assert.Equal(new[] { "#101", "#104" }, fitted.Where(o => o.Type == "Fitting").Select(f => f["Father"]));
            Assert.All(fitted.Where(o => o.Type == "Fitting"), f => Assert.Equal("(0,0,-1)", f["Plane.AxisY"]));
            Assert.Contains("  Tekla Beams {0}: Beam 101; Beam 104", output);
            Assert.Equal(2, Host.Tekla(output).Count(o => o.Type == "Beam"));
            Assert.DoesNotContain(Host.Tekla(output), o => o.Type == "Fitting");
        }

        [Fact]
        public void ModifyBeamChangesTheGivenBeamsOnlyAndCannotBake()
        {
            // Three curves are given, but only the two beams from b change. They keep ids 101 and
            // 103, and the third curve makes no new beam. The disabled Bake To Tekla menu item
            // ends the run with exit code 1.
            var (exitCode, output) = Host.Run(BeamTests.TwoBeams + @"
m = Modify Beam
m.Tekla Beam <- b.Tekla Beam
m.Curve = (0,0,500)-(5000,0,500); (0,3000,500)-(5000,3000,500); (0,6000,500)-(5000,6000,500)
m.Profile = IPE400
solve
tekla
menu m Bake To Tekla");

            var beams = Host.Tekla(output).Where(o => o.Type == "Beam").ToList();
            Assert.Equal(new[] { 101, 103 }, beams.Select(b => b.Id));
            Assert.All(beams, b => Assert.Equal("IPE400", b["Profile"]));
            Assert.Equal("(0,3000,500)-(5000,3000,500)", beams[1]["StartPoint"] + "-" + beams[1]["EndPoint"]);
            // The search starts at the Modify Beam heading so that the match comes from m's output
            // and not from b's identical line.
            Assert.Contains("  Tekla Beam {0}: Beam 101; Beam 103", output.Substring(output.IndexOf("m (Modify Beam)")));
            Assert.Equal(1, exitCode);
            Assert.Contains("the menu item Bake To Tekla is disabled", output);
        }

        [Fact]
        public void SplitBeamsSplitsEndToEndAndItsMenuUnsplits()
        {
            // Listing 0 holds the three pieces after the split; the menu then joins them back into
            // one beam.
            string output = Host.Define(SplitC + "menu s Unsplit beams\ntekla");

            var split = Host.Tekla(output, 0).Where(o => o.Type == "Beam").ToList();
            // The original beam keeps id 101 and is cut to 0–2000. In the expected order, the
            // piece 4000–6000 comes before 2000–4000, and New Beam lists Beam 105 before Beam 103.
            Assert.Equal(new[] { "(0,6000,0)-(2000,6000,0)", "(4000,6000,0)-(6000,6000,0)", "(2000,6000,0)-(4000,6000,0)" },
                split.Select(b => b["StartPoint"] + "-" + b["EndPoint"]));
            Assert.Contains("  First Beam {0}: Beam 101\n  New Beam {0;0}: Beam 105; Beam 103\n", output.Replace("\r", ""));
            var unsplit = Host.Tekla(output).Single(o => o.Type == "Beam");
            Assert.Equal("(0,6000,0)-(6000,6000,0)", unsplit["StartPoint"] + "-" + unsplit["EndPoint"]);
        }

        [Fact]
        public void ASplitPointOffABeamLeavesThatBeamWhole()
        {
            // The split point lies on the first beam only. The second beam stays whole, and only
            // one new beam, 105, is made.
            string output = Host.Define(@"
c = Create Steel Beam
c.Curve = (0,0,0)-(6000,0,0); (0,3000,0)-(6000,3000,0)
s = Split Beams
s.Beam To Split <- c.Tekla Beam
s.Split Point = (3000,0,0)
solve
tekla");

            Assert.Equal(new[] { "(0,0,0)-(3000,0,0)", "(0,3000,0)-(6000,3000,0)", "(3000,0,0)-(6000,0,0)" },
                Host.Tekla(output).Where(o => o.Type == "Beam").Select(b => b["StartPoint"] + "-" + b["EndPoint"]));
            Assert.Contains("  New Beam {0;0}: Beam 105", output);
        }

        [Fact]
        public void EmptySplitPointsUnsplitOnlyWhenTheMenuSaysSo()
        {
            // Emptying the split points only warns, and listing 1 still holds three pieces. Only
            // after the "if input is empty" menu does the last listing hold a single beam, ending
            // again at (6000,6000,0).
            string output = Host.Define(SplitC + "s.Split Point =\nsolve\ntekla\nmenu s Unsplit beams if input is empty\ntekla");

            Assert.Contains("  warning: Main input(s) are empty or not connected to anything.", output);
            Assert.Equal(3, Host.Tekla(output, 1).Count(o => o.Type == "Beam"));
            Assert.Equal("(6000,6000,0)", Host.Tekla(output).Single(o => o.Type == "Beam")["EndPoint"]);
        }

        [Fact]
        public void DeleteAllTeklaObjectsUnsplitsFirst()
        {
            // Listing 0 holds the three split pieces, and after the delete-all menu the last
            // listing is expected to be empty.
            string output = Host.Define(SplitC + "menu Tekla > Delete All Tekla Objects\ntekla");

            Assert.Equal(3, Host.Tekla(output, 0).Count(o => o.Type == "Beam"));
            Assert.Empty(Host.Tekla(output));
        }

        [Fact]
        public void CalculateRotationTurnsTheProfileToTheUpVectorOrSaysWhyNot()
        {
            // The beam axis runs along X. An up vector halfway between +Y and +Z gives 315. An up
            // vector along the axis itself gives 0, together with the out-of-bounds error.
            string output = Host.Define(@"
r = Calculate Rotation
r.Beam Axis = <6000,0,0>
r.OrientationUpVector = <0,1,1>
x = Calculate Rotation
x.Beam Axis = <6000,0,0>
x.OrientationUpVector = <1,0,0>
solve");

            Assert.Contains("r (Calculate Rotation):\n  Beam Rotation Angle {0}: 315\n", output.Replace("\r", ""));
            Assert.Contains("x (Calculate Rotation):\n  Beam Rotation Angle {0}: 0\n  error: The required rotation was out of bounds.", output.Replace("\r", ""));
        }
    }
}
