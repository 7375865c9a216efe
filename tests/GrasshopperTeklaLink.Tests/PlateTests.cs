/*
 * Drives script text through Host.Define, which sets up components, inputs and commands and prints
 * what each component outputs. Each test then asserts on that text, or on the model dump that
 * Host.Tekla parses from it after a tekla command. The three constants are starting scripts that
 * each end in solve. Tests append modify components, menu clicks or dumps to them. Some tests
 * rewrite a constant with Replace to build a failing variant.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>Contour, bent and lofted plates and slabs, their modify components, Deconstruct Plate and the Tekla Plate
    /// and Tekla Face parameters.</summary>
    public class PlateTests
    {
        /// <summary>
        /// A closed 1000 by 500 rectangle in the XY plane, given as five polyline points, the last
        /// repeating the first.
        /// </summary>
        private const string Plate = @"
p = Create Plate
p.Boundary = (0,0,0)-(1000,0,0)-(1000,500,0)-(0,500,0)-(0,0,0)
p.Profile = PL20
solve
";

        /// <summary>
        /// Two legs share the edge (0,0,0)-(1000,0,0): one rises in Z and one runs toward negative
        /// Y. The no-shared-edge test edits the second leg by exact string replacement, so that
        /// text must stay as written.
        /// </summary>
        private const string BentPlate = @"
bp = Create Bent Plate
bp.Bent Plate Boundaries = (0,0,0)-(1000,0,0)-(1000,0,500)-(0,0,500)-(0,0,0); (0,0,0)-(1000,0,0)-(1000,-500,0)-(0,-500,0)-(0,0,0)
bp.Bent Plate Radius = 20
bp.Profile = PL10
solve
";

        /// <summary>
        /// Two straight base curves, the second 1000 along Y and starting 500 higher; the lofted
        /// plate passes through both.
        /// </summary>
        private const string LoftedPlate = @"
lp = Create Lofted Plate
lp.Lofted Plate Base Curves = (0,0,0)-(2000,0,0); (0,1000,500)-(2000,1000,0)
lp.Profile = PL15
solve
";

        /// <summary>
        /// Returns the last two-space-indented line for the given object type, so when a script
        /// dumps the model twice the later state is read. Last throws if there is no such line,
        /// which fails the test.
        /// </summary>
        private static string Line(string output, string type) => output.Split('\n').Last(l => l.StartsWith("  " + type + " "));

        [Fact]
        public void CreatePlateMakesAContourPlateThroughTheCorners()
        {
            string output = Host.Define(Plate + "tekla");

            Assert.Contains("  Tekla Plate {0}: ContourPlate 101", output);
            // The closing point is dropped: five boundary points become four contour points.
            Assert.Contains("Contour=[(0,0,0); (1000,0,0); (1000,500,0); (0,500,0)] Profile=PL20", Line(output, "ContourPlate"));
        }

        [Fact]
        public void OrientPlateTurnsAClockwiseBoundaryCounterclockwiseUnlessSetFalse()
        {
            // Both boundaries run clockwise seen from +Z; p keeps the default orientation and q
            // turns it off.
            string output = Host.Define(@"
p = Create Plate
p.Boundary = (0,0,0)-(0,500,0)-(1000,500,0)-(1000,0,0)-(0,0,0)
q = Create Plate
q.Boundary = (0,0,0)-(0,500,0)-(1000,500,0)-(1000,0,0)-(0,0,0)
q.Orient Plate = false
solve
tekla");

            var plates = output.Split('\n').Where(l => l.StartsWith("  ContourPlate ")).ToList();
            // p is reversed to counterclockwise, starting from the same first point, while q keeps
            // its order.
            Assert.Contains(plates, l => l.Contains("Contour=[(0,0,0); (1000,0,0); (1000,500,0); (0,500,0)]"));
            Assert.Contains(plates, l => l.Contains("Contour=[(0,0,0); (0,500,0); (1000,500,0); (1000,0,0)]"));
        }

        [Fact]
        public void CreateSlabMakesAConcreteSlab()
        {
            string output = Host.Define(@"
s = Create Slab
s.Boundary = (0,0,3000)-(6000,0,3000)-(6000,3000,3000)-(0,3000,3000)-(0,0,3000)
solve
tekla");

            var slab = Host.Tekla(output).Single(o => o.Type == "ContourPlate");
            // With only a boundary given, the slab gets SLAB as its type and name and C30/37 as
            // its material.
            Assert.Equal(new[] { "SLAB", "C30/37", "SLAB" }, new[] { slab["Type"], slab["Material"], slab["Name"] });
            Assert.Contains("  Tekla Slab {0}: ContourPlate 101", output);
        }

        [Fact]
        public void CreateBentPlateJoinsTheBoundariesAsLegsWithTheRadius()
        {
            string output = Host.Define(BentPlate + "tekla");

            Assert.Contains("  Tekla Bent Plate {0}: BentPlate 101", output);
            Assert.Contains("Geometry=[[(0,0,0); (1000,0,0); (1000,0,500); (0,0,500)]; [(0,0,0); (1000,0,0); (1000,-500,0); (0,-500,0)]] Profile=PL10",
                Line(output, "BentPlate"));
            // The radius is printed at the end of the dump line, so EndsWith checks it after
            // trailing whitespace is trimmed.
            Assert.EndsWith(" Geometry.Radius=[20]", Line(output, "BentPlate").TrimEnd());
        }

        [Fact]
        public void ABentPlateWhoseBoundariesShareNoEdgeIsNotMadeThoughItsProfileExists()
        {
            // The second leg is moved 100 along Y, so the two boundaries have no common edge while
            // PL10 is still given.
            string output = Host.Define(BentPlate.Replace("(0,0,0)-(1000,0,0)-(1000,-500,0)-(0,-500,0)-(0,0,0)", "(0,100,0)-(1000,100,0)-(1000,-500,0)-(0,-500,0)-(0,100,0)") + "tekla");

            Assert.Contains("  error: System.Exception: Failed to insert Bent Plate # 0. Check that input values are valid", output);
            // The failed insert leaves nothing at all in the model.
            Assert.Empty(Host.Tekla(output));
        }

        [Fact]
        public void CreateLoftedPlateAndSlabLoftThroughTheBaseCurvesOfEachBranch()
        {
            // The Lofted Slab input holds two branches split by |, so it lofts two slabs. Its
            // Profile is set only after the first solve, and the second solve must pick it up.
            string output = Host.Define(LoftedPlate + @"
ls = Create Lofted Slab
ls.Lofted Plate Base Curves = (0,0,0)-(2000,0,0); (0,1000,500)-(2000,1000,0) | (5000,0,0)-(7000,0,0); (5000,1000,0)-(7000,1000,0)
solve
ls.Profile = 300
solve
tekla");

            var lofted = Host.Tekla(output).Where(o => o.Type == "LoftedPlate").ToList();
            // Dump order is lp first, then the two slab branches: the plate keeps PL15 and S235JR,
            // and both slabs take 300 and C30/37.
            Assert.Equal(new[] { "PL15", "300", "300" }, lofted.Select(l => l["Profile"]));
            Assert.Equal(new[] { "S235JR", "C30/37", "C30/37" }, lofted.Select(l => l["Material"]));
            // Splitting BaseCurves on spaces and taking index 1 gives the second base curve with
            // its closing bracket. The third entry shows that the second branch lofted through its
            // own curves.
            Assert.Equal(new[] { "(0,1000,500)-(2000,1000,0)]", "(0,1000,500)-(2000,1000,0)]", "(5000,1000,0)-(7000,1000,0)]" },
                lofted.Select(l => l["BaseCurves"].Split(' ')[1]));
        }

        [Fact]
        public void ModifyPlateChangesThePlateItIsGiven()
        {
            // m is wired to p's output, so it acts on plate 101 instead of making a new one.
            string output = Host.Define(Plate + "m = Modify Plate\nm.Tekla Plate <- p.Tekla Plate\nm.Profile = PL30\nsolve\ntekla");

            // Taking the substring from m's section makes the id check read m's output, not p's.
            Assert.Contains("  Tekla Plate {0}: ContourPlate 101", output.Substring(output.IndexOf("m (Modify Plate)")));
            Assert.Equal("PL30", Host.Tekla(output).Single(o => o.Type == "ContourPlate")["Profile"]);
            // Single above already allows only one ContourPlate; the total count of 2 pins down
            // the rest of the dump as well.
            Assert.Equal(2, Host.Tekla(output).Count);
        }

        [Fact]
        public void ModifyPlateGivenABeamSaysSoAndChangesNothing()
        {
            string output = Host.Define(BeamTests.TwoBeams + "m = Modify Plate\nm.Tekla Plate <- b.Tekla Beam\nm.Profile = PL30\nsolve\ntekla");

            // The parameter rejects the beam with a conversion error; no object takes PL30, and
            // the model keeps its four objects.
            Assert.Contains("  error: Tekla Plate param: Input object of type Beam could not be converted to Contour Plate", output);
            Assert.All(Host.Tekla(output), o => Assert.NotEqual("PL30", o["Profile"]));
            Assert.Equal(4, Host.Tekla(output).Count);
        }

        [Fact]
        public void ModifyBentPlateChangesTheBentPlateItIsGiven()
        {
            string output = Host.Define(BentPlate + "m = Modify Bent Plate\nm.Tekla Bent Plate <- bp.Tekla Bent Plate\nm.Profile = PL12\nsolve\ntekla");

            // One bent plate, still id 101, now with the new profile: it was changed in place.
            Assert.Equal(new[] { "BentPlate 101 PL12" }, Host.Tekla(output).Where(o => o.Type == "BentPlate").Select(o => $"{o.Type} {o.Id} {o["Profile"]}"));
            Assert.Equal(2, Host.Tekla(output).Count);
        }

        [Fact]
        public void ModifyLoftedPlateChangesTheLoftedPlateItIsGiven()
        {
            string output = Host.Define(LoftedPlate + @"
m = Modify Lofted Plate
m.Tekla Lofted Plate <- lp.Tekla Lofted Plate
m.Lofted Plate Base Curves = (0,0,0)-(2000,0,0); (0,1000,800)-(2000,1000,800)
solve
tekla");

            Assert.Contains("LoftedPlate 101 ", output);
            // The second base curve now lies at z 800 along its whole length, while the profile
            // stays PL15.
            Assert.Contains("BaseCurves=[(0,0,0)-(2000,0,0); (0,1000,800)-(2000,1000,800)] FaceType=FACETYPE_SMOOTH Profile=PL15", Line(output, "LoftedPlate"));
            Assert.Equal(2, Host.Tekla(output).Count);
        }

        [Fact]
        public void DeconstructPlateGivesTheClosedBoundaryAndThePlateType()
        {
            string output = Host.Define(Plate + "d = Deconstruct Plate\nd.Tekla Plate <- p.Tekla Plate\nsolve");

            // The boundary comes back closed, repeating the first point, unlike the four-point
            // contour in the model.
            Assert.Contains("  Boundary {0}: PolylineCurve (0,0,0)-(1000,0,0)-(1000,500,0)-(0,500,0)-(0,0,0)", output);
            Assert.Contains("  Profile {0}: PL20", output);
            // Create Plate yields the PLATE type, in contrast with SLAB from Create Slab.
            Assert.Contains("  Plate Type {0}: PLATE", output);
        }

        [Fact]
        public void TheTeklaPlateParamTakesTheSelectionAPickOrAnUpstreamComponent()
        {
            // s takes the current selection, object 101, through its menu; k clears the selection
            // and takes a pick; u reads p's output. All three must hold the same plate.
            string output = Host.Define(Plate + @"
s = Tekla Plate
select 101
menu s Set one Contour Plate
k = Tekla Plate
select
pick 101
menu k Set Multiple Contour Plates
u = Tekla Plate
u <- p.Tekla Plate
solve").Replace("\r", "");

            Assert.Contains("s (Tekla Plate):\n  Tekla Plate {0}: ContourPlate 101", output);
            Assert.Contains("k (Tekla Plate):\n  Tekla Plate {0}: ContourPlate 101", output);
            Assert.Contains("u (Tekla Plate):\n  Tekla Plate {0}: ContourPlate 101", output);
        }

        [Fact]
        public void APickedFaceBecomesItsClosedOutlineAndADoubleClickRecreatesIt()
        {
            // The pick gives plate 101 and a point on it at z 10. Set one Tekla Face turns that
            // face into a polycurve in the model, and the double-click then makes it again.
            string output = Host.Define(Plate + @"
f = Tekla Face
pick 101; (500,250,10)
menu f Set one Tekla Face
solve
tekla
dblclick f
solve
tekla");

            // Four segments tracing the plate face at z 10: the same 1000 by 500 rectangle as the
            // boundary.
            const string outline = "Geometry=(0,0,10)-(1000,0,10) (1000,0,10)-(1000,500,10) (1000,500,10)-(0,500,10) (0,500,10)-(0,0,10)";
            // The first creation has id 103 and appears in the first dump.
            Assert.Contains("ControlPolycurve 103 ", output);
            Assert.Contains(outline, output);
            // Single shows that after the double-click only one ControlPolycurve exists, now with
            // id 104, so the earlier one is gone.
            var recreated = Host.Tekla(output).Single(o => o.Type == "ControlPolycurve");
            Assert.Equal(104, recreated.Id);
            // Line reads the later dump, so this checks the recreated curve.
            Assert.Contains(outline, Line(output, "ControlPolycurve"));
        }

        [Fact]
        public void BoundariesBecomeContourPoints()
        {
            // c gives a surface, n three loose points, l a closed polyline of six corners limited
            // to four control points, and o an open polyline.
            string output = Host.Define(@"
c = Create Plate
c.Boundary = surface (0,0,0)-(1000,0,0)-(1000,500,0)-(0,500,0)-(0,0,0)
n = Create Plate
n.Boundary = (0,0,0); (1000,0,0); (1000,500,0)
l = Create Plate
l.Boundary = (0,0,0)-(1000,0,0)-(1000,250,0)-(1000,500,0)-(500,500,0)-(0,500,0)-(0,0,0)
menu l Limit control points = 4
o = Create Plate
o.Boundary = (0,0,0)-(1000,0,0)-(1000,500,0)-(0,500,0)
solve
tekla");

            var contours = output.Split('\n').Where(l => l.StartsWith("  ContourPlate ")).Select(l => l.Substring(l.IndexOf("Contour="))).ToList();
            Assert.Contains(contours, c => c.StartsWith("Contour=[(0,0,0); (1000,0,0); (1000,500,0); (0,500,0)]"));
            Assert.Contains(contours, c => c.StartsWith("Contour=[(0,0,0); (1000,0,0); (1000,500,0)]"));
            // With the limit of 4, l's six corners come out as three contour points, keeping
            // (500,500,0) from the top edge.
            Assert.Contains(contours, c => c.StartsWith("Contour=[(0,0,0); (1000,0,0); (500,500,0)]"));
            // Only three plates are made; o produces none.
            Assert.Equal(3, contours.Count);
            // o's boundary does not return to its start, so its output is empty and it reports an
            // error.
            Assert.Contains("o (Create Plate):\n  Tekla Plate {0}: \n  error: Unable to extract enough boundary points from supplied geometry.", output.Replace("\r", ""));
        }
    }
}
