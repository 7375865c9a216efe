/*
 * Builds a 200 thick concrete slab with a rebar set inside it from constants, then adds splitters,
 * end details and property modifiers, each set up by attribute builder components. It checks the
 * model dump that Host.Tekla parses. The slab gets id 101 and the set 103, so later objects refer
 * to the set as #103. Some tests rewrite RebarSet with Replace, so the lines they target must stay
 * as written. Inputs that fail are checked for their message and for the absence of any object.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>Rebar sets, their splitters, end details and property modifiers, and their attribute builders.</summary>
    public class RebarSetTests
    {
        /// <summary>
        /// A 6000 x 3000 slab with profile 200. It has no solve of its own, so RebarSet or the test
        /// adds one.
        /// </summary>
        private const string Slab = @"
s = Create Slab
s.Boundary = (0,0,0)-(6000,0,0)-(6000,3000,0)-(0,3000,0)-(0,0,0)
s.Profile = 200
";

        /// <summary>
        /// The leg surface lies 50 inside the slab edges at z -50. The guideline runs along Y from
        /// y 50 to 2950 with a target spacing of 150.
        /// </summary>
        private const string RebarSet = Slab + @"
ga = Guideline Attributes
ga.Rebar Spacings = 150
sa = Surface Attributes
sa.Leg Face Layer Order Number = 2
rs = Create Rebar Set
rs.Rebar Father Part <- s.Tekla Slab
rs.Rebar Set Surface = (50,50,-50)-(5950,50,-50)-(5950,2950,-50)-(50,2950,-50)-(50,50,-50)
rs.Rebar Set Guideline = (50,50,-50)-(50,2950,-50)
rs.Guideline Attributes <- ga.Guideline Attributes
rs.Surface Attributes <- sa.Surface Attributes
solve
";

        [Fact]
        public void CreateRebarSetPutsASetWithItsLegFaceAndGuidelineInTheFather()
        {
            string output = Host.Define(RebarSet + "tekla");

            Assert.Contains("  Tekla Rebar Set {0}: RebarSet 103", output);
            var set = Host.Tekla(output).Single(o => o.Type == "RebarSet");
            // The set points at the slab, id 101.
            Assert.Equal("#101", set["FatherPart"]);
            Assert.Equal("[(50,50,-50); (5950,50,-50); (5950,2950,-50); (50,2950,-50)]", set["LegFaces[0].Contour"]);
            Assert.Equal("2", set["LegFaces[0].LayerOrderNumber"]);
            Assert.Equal("[(50,50,-50); (50,2950,-50)]", set["Guidelines[0].Curve"]);
            Assert.Equal("150", set["Guidelines[0].Spacing.TargetSpace"]);
            // A 2900 guideline at a target spacing of 150 needs 20 spaces of 145 each, which gives
            // 21 bars.
            Assert.Equal("21", set["Bars"]);
        }

        [Fact]
        public void AFlippedLegSurfaceKeepsItsTrianglesTurnedTheOtherWay()
        {
            // The surface is given as a mesh, and Flip Bar Side takes the place of the layer order
            // line.
            string output = Host.Define(RebarSet.Replace("sa.Leg Face Layer Order Number = 2", "sa.Flip Bar Side = true")
                .Replace("rs.Rebar Set Surface = ", "rs.Rebar Set Surface = mesh ") + "tekla");

            var surface = Host.Tekla(output).Single(o => o.Type == "RebarLegSurfaceObject");
            // The quad becomes two triangles whose vertex order runs the other way because of the
            // flip.
            Assert.Equal("[(5950,50,-50); (50,50,-50); (50,2950,-50)]", surface["Polymesh.Faces[0].Vertices"]);
            Assert.Equal("[(50,2950,-50); (5950,2950,-50); (5950,50,-50)]", surface["Polymesh.Faces[1].Vertices"]);
        }

        [Fact]
        public void DeleteIfInputIsModifiedMakesTheSetAnewWhenTheFatherChanges()
        {
            // With the option on, changing the slab profile makes the set get deleted and created
            // again.
            string output = Host.Define(RebarSet + @"
menu rs Delete If Input Is Modified
s.Profile = 250
solve
tekla");

            Assert.Contains("Delete If Input Is Modified: checked", output);
            // One set remains, with id 104, so the old set 103 was removed rather than modified.
            Assert.Equal(new[] { 104 }, Host.Tekla(output).Where(o => o.Type == "RebarSet").Select(o => o.Id));
        }

        [Fact]
        public void CreateRebarSetSplitterLapsTheSetAlongTheCurve()
        {
            // The splitter cuts along x 3000, across the set, using lapping and splitter
            // attributes.
            string output = Host.Define(RebarSet + @"
la = Lapping Attributes
la.Lap Length = 600
la.Lap Placement = PERPENDICULAR_TO_LEG_FACE
spa = Splitter Attributes
spa.Split Offset = 100
spa.Stagger Type = STAGGER_LEFT
sp = Create Rebar Set Splitter
sp.Rebar Set Father <- rs.Tekla Rebar Set
sp.Rebar Set Modifier Curve = (3000,0,-50)-(3000,3000,-50)
sp.Lapping Cranking Attributes <- la.Lapping Attributes
sp.Splitter Attributes <- spa.Splitter Attributes
solve
tekla");

            Assert.Contains("  Splitter {0}: RebarSplitter 104", output);
            var splitter = Host.Tekla(output).Single(o => o.Type == "RebarSplitter");
            // Father is set #103, the curve is kept as given, and the split type is LAPPING with
            // the given lap length, offset, placement and stagger.
            Assert.Equal(new[] { "#103", "[(3000,0,-50); (3000,3000,-50)]", "LAPPING", "600", "100", "PERPENDICULAR_TO_LEG_FACE", "STAGGER_LEFT" },
                new[] { splitter["Father"], splitter["Curve"], splitter["SplitType"], splitter["Lapping.LapLength"], splitter["SplitOffset"],
                    splitter["Lapping.LapPlacement"], splitter["StaggerType"] });
        }

        [Fact]
        public void CreateRebarSetEndDetailCranksTheEndsAtBothSidesOfTheSet()
        {
            // ed acts on rs with end detail attributes. rm is a second set whose surface is a
            // mesh, and em on it has cranking attributes only.
            string output = Host.Define(RebarSet + @"
ca = Cranking Attributes
ca.Straight Length = 300
ca.Cranking Type = DOUBLE
eda = End Detail Attributes
eda.Adjustment Length = 50
eda.Adjustment Type = END_OFFSET
ed = Create Rebar Set End Detail
ed.Rebar Set Father <- rs.Tekla Rebar Set
ed.End Modifier Attributes <- ca.Cranking Attributes
ed.End Detail Attributes <- eda.End Detail Attributes
rm = Create Rebar Set
rm.Rebar Father Part <- s.Tekla Slab
rm.Rebar Set Surface = mesh (50,50,-50)-(5950,50,-50)-(5950,2950,-50)-(50,2950,-50)-(50,50,-50)
rm.Rebar Set Guideline = (50,50,-50)-(50,2950,-50)
rm.Guideline Attributes <- ga.Guideline Attributes
em = Create Rebar Set End Detail
em.Rebar Set Father <- rm.Tekla Rebar Set
em.End Modifier Attributes <- ca.Cranking Attributes
solve
tekla");

            // With no curve, one end detail a fifth of a millimetre inside each end of the bars (x 50 to 5950)
            var details = Host.Tekla(output).Where(o => o.Type == "RebarEndDetailModifier" && o["Father"] == "#103").ToList();
            // The x of each curve is read between the leading "[(" and the first comma, giving
            // 5949.8 at one end and 50.2 at the other.
            Assert.Equal(new[] { "5949.8", "50.2" }, details.Select(d => d["Curve"].Substring(2, d["Curve"].IndexOf(',') - 2)));
            Assert.All(details, d => Assert.Equal(new[] { "#103", "CRANKING", "DOUBLE", "300", "50", "END_OFFSET" }, new[] { d["Father"], d["EndType"],
                d["RebarCranking.CrankingType"], d["RebarCranking.CrankStraightLength"], d["RebarLengthAdjustment.AdjustmentLength"], d["RebarLengthAdjustment.AdjustmentType"] }));
            // On a leg surface of two triangles the first and last bars lie on the edges of its faces: the ends still line up
            Assert.Equal(new[] { "[(50.2,50,-50); (50.2,1500,-50); (50.2,2950,-50)]", "[(5949.8,50,-50); (5949.8,1500,-50); (5949.8,2950,-50)]" },
                Host.Tekla(output).Where(o => o.Type == "RebarEndDetailModifier" && o["Father"] != "#103").Select(d => d["Curve"]).OrderBy(c => c));
        }

        [Fact]
        public void CreateRebarSetPropertyModifierGivesTheBarsItCrossesOtherProperties()
        {
            // The property modifier crosses the set at y 1500 and gives the bars it crosses size
            // 16.
            string output = Host.Define(RebarSet + @"
ra = Rebar Attributes
ra.Rebar Size = 16
pma = Property Modifier Attributes
pma.First Affected = 2
pma.Grouping Type = MANUAL
pma.Modify Distribution = true
pma.Affect Whole Bar Plane = true
pm = Create Rebar Set Property Modifier
pm.Rebar Set Father <- rs.Tekla Rebar Set
pm.Rebar Set Modifier Curve = (0,1500,-50)-(6000,1500,-50)
pm.Rebar Attributes Modifier <- ra.Rebar Attributes
pm.Property Modifier Attributes <- pma.Property Modifier Attributes
pm.Guideline Attributes <- ga.Guideline Attributes
solve
tekla");

            Assert.Contains("  Property Modifier {0}: RebarPropertyModifier 104", output);
            var modifier = Host.Tekla(output).Single(o => o.Type == "RebarPropertyModifier");
            // Size 16 comes with a bending radius of 64; the first affected bar and the grouping
            // type are as given.
            Assert.Equal(new[] { "#103", "16", "64", "2", "MANUAL" }, new[] { modifier["Father"], modifier["RebarProperties.Size"],
                modifier["RebarProperties.BendingRadius"], modifier["FirstAffectedBar"], modifier["GroupingType"] });
            // Modify Distribution spaces the bars it affects as its Guideline Attributes say
            Assert.Equal(new[] { "True", "150" }, new[] { modifier["AffectsWholeBarPlane"], modifier["SpacingOverride.TargetSpace"] });
        }

        [Fact]
        public void GuidelineExcludeTypeFirstLeavesTheFirstBarOut()
        {
            // Adds Exclude Type First to the guideline, and an end detail with no curve.
            string output = Host.Define(RebarSet.Replace("ga.Rebar Spacings = 150", "ga.Rebar Spacings = 150\nga.Rebar Exclude Type = EXCLUDE_TYPE_FIRST") + @"
ed = Create Rebar Set End Detail
ed.Rebar Set Father <- rs.Tekla Rebar Set
solve
tekla");

            var set = Host.Tekla(output).Single(o => o.Type == "RebarSet");
            // Leaving out the first bar drops the count from 21 to 20.
            Assert.Equal(new[] { "EXCLUDE_TYPE_FIRST", "20" }, new[] { set["Guidelines[0].Spacing.ExcludeType"], set["Bars"] });
            // With no curve, an end detail runs through the first, middle and last bar: the first one space (145) past y 50
            Assert.Equal("[(50.2,195,-50); (50.2,1645,-50); (50.2,2950,-50)]", Host.Tekla(output).Last(o => o.Type == "RebarEndDetailModifier")["Curve"]);
        }

        [Fact]
        public void LegFacesOfOneBranchMakeOneSetInTheirOrderAndCloseShapeIsKept()
        {
            // Two leg faces, a vertical one at x 5950 and then the horizontal one, go into a
            // single set, with the Graft menu item applied to the surface input.
            string output = Host.Define(Slab + @"
rs = Create Rebar Set
rs.Rebar Father Part <- s.Tekla Slab
rs.Rebar Set Surface = (5950,50,-50)-(5950,2950,-50)-(5950,2950,50)-(5950,50,50)-(5950,50,-50); (50,50,-50)-(5950,50,-50)-(5950,2950,-50)-(50,2950,-50)-(50,50,-50)
menu rs.Rebar Set Surface Graft
rs.Rebar Set Guideline = (50,50,-50)-(50,2950,-50)
rs.Close Shape = true
solve
tekla");

            var set = Host.Tekla(output).Single(o => o.Type == "RebarSet");
            // The leg faces keep the order they were given in: the vertical face comes first.
            Assert.Equal("[(5950,50,-50); (5950,2950,-50); (5950,2950,50); (5950,50,50)]", set["LegFaces[0].Contour"]);
            Assert.Equal("[(50,50,-50); (5950,50,-50); (5950,2950,-50); (50,2950,-50)]", set["LegFaces[1].Contour"]);
            Assert.Equal("True", set["CloseShape"]);
        }

        [Fact]
        public void ALegSurfaceThatIsNotFlatOrNoneGivesAMessageAndNoSet()
        {
            // rs lifts one corner to z 50, so its surface is not flat; n has no surface at all.
            string output = Host.Define(Slab + @"
rs = Create Rebar Set
rs.Rebar Father Part <- s.Tekla Slab
rs.Rebar Set Surface = (50,50,-50)-(5950,50,-50)-(5950,2950,50)-(50,2950,-50)-(50,50,-50)
rs.Rebar Set Guideline = (50,50,-50)-(50,2950,-50)
n = Create Rebar Set
n.Rebar Father Part <- s.Tekla Slab
n.Rebar Set Guideline = (50,50,-50)-(50,2950,-50)
solve
tekla").Replace("\r", "");

            Assert.Contains("  error: System.Exception: Failed to insert Rebar Set # 0.", output);
            // n gives an empty output and a remark about empty main inputs, not an error.
            Assert.Contains("n (Create Rebar Set):\n  Tekla Rebar Set {0}: \n  remark: Main input(s) are empty", output);
            // Neither component leaves a set in the model.
            Assert.DoesNotContain(Host.Tekla(output), o => o.Type == "RebarSet");
        }

        [Fact]
        public void AModifierCurveOffTheSetIsKeptAsGivenAndNoCurveMakesNoPropertyModifier()
        {
            // pm's curve lies at y 5000, beyond the bars at y 50 to 2950; n has no curve.
            string output = Host.Define(RebarSet + @"
pm = Create Rebar Set Property Modifier
pm.Rebar Set Father <- rs.Tekla Rebar Set
pm.Rebar Set Modifier Curve = (0,5000,-50)-(6000,5000,-50)
n = Create Rebar Set Property Modifier
n.Rebar Set Father <- rs.Tekla Rebar Set
solve
tekla").Replace("\r", "");

            var modifier = Host.Tekla(output).Single(o => o.Type == "RebarPropertyModifier");
            // The curve is stored as given even though it misses the bars.
            Assert.Equal(new[] { "#103", "[(0,5000,-50); (6000,5000,-50)]" }, new[] { modifier["Father"], modifier["Curve"] });
            // n makes no modifier, only a remark.
            Assert.Contains("n (Create Rebar Set Property Modifier):\n  Property Modifier {0}: \n  remark: Main input(s) are empty", output);
        }
    }
}
