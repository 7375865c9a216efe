/*
 * Drives the host with text scripts that build a concrete beam and reinforce it, then checks the
 * host's printed component outputs and its listings of the Tekla model. Scripts are built from the
 * constants by concatenation and string Replace, so each Replace's search text must match the
 * constant character for character, newlines included, or the script runs unchanged. The father
 * beam is listed as #101 and the first rebar object as 103. Objects are looked up by type with
 * Single, which throws when a listing holds none or more than one.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>Single rebars, rebar groups, their attribute builders and the Tekla Rebar param.</summary>
    public class RebarTests
    {
        /// <summary>
        /// Base of every script in this class; the Father assertions expect this beam to be listed
        /// as #101.
        /// </summary>
        private const string Beam = @"
b = Create Concrete Beam
b.Curve = (0,0,0)-(6000,0,0)
b.Profile = 500*300
";

        // The hook shapes by Tekla's number (1 HOOK_90_DEGREES) and by name
        private const string SingleRebar = Beam + @"
ra = Rebar Attributes
ra.Rebar Size = 16
ra.Rebar Grade = B500B
h = Hooks Attributes
h.Start Hook Shape = 1
h.End Hook Shape = HOOK_135_DEGREES
sr = Create Single Rebar
sr.Rebar Father Part <- b.Tekla Beam
sr.Single Bar Shape Polygon = (50,-100,-200)-(5950,-100,-200)
sr.Rebar Attributes <- ra.Rebar Attributes
sr.Hook Attributes <- h.Hook Attributes
solve
tekla
";

        /// <summary>
        /// Two closed rectangles, one near each end of the beam, with a single 200 spacing; later
        /// tests rewrite this text, so its polygon and solve substrings must stay as they are.
        /// </summary>
        private const string RebarGroup = Beam + @"
ga = Rebar Group Attributes
ga.Rebar Spacings = 200
rg = Create Rebar Group
rg.Rebar Father Part <- b.Tekla Beam
rg.Rebar Group Shape Polygon = (50,-100,-200)-(50,-100,200)-(50,100,200)-(50,100,-200)-(50,-100,-200); (5950,-100,-200)-(5950,-100,200)-(5950,100,200)-(5950,100,-200)-(5950,-100,-200)
rg.Rebar Group Attributes <- ga.Rebar Group Attributes
solve
tekla
";

        [Fact]
        public void CreateSingleRebarPutsABarWithItsAttributesAndAHookShapePerEndInTheFather()
        {
            string output = Host.Define(SingleRebar);

            // The component's own output names model id 103, which the listing below must agree
            // with.
            Assert.Contains("  Tekla Single Rebar {0}: SingleRebar 103", output);
            var bar = Host.Tekla(output).Single(o => o.Type == "SingleRebar");
            Assert.Equal("#101", bar["Father"]);
            Assert.Equal("[(50,-100,-200); (5950,-100,-200)]", bar["Polygon"]);
            Assert.Equal(new[] { "16", "B500B", "[64]" }, new[] { bar["Size"], bar["Grade"], bar["RadiusValues"] });
            // Shape 1 given as a number must come out as the same enum name that a shape given by
            // name would.
            Assert.Equal("HOOK_90_DEGREES", bar["StartHook.Shape"]);
            Assert.Equal("HOOK_135_DEGREES", bar["EndHook.Shape"]);
        }

        [Fact]
        public void HookAttributesGiveBothEndsTheSameHook()
        {
            // Swaps the per-end Hooks Attributes for one Hook Attributes component with only a
            // length, which the bar must apply as a custom hook at both ends.
            string output = Host.Define(SingleRebar.Replace("h = Hooks Attributes\nh.Start Hook Shape = 1\nh.End Hook Shape = HOOK_135_DEGREES",
                "h = Hook Attributes\nh.Hook Length = 100"));

            var bar = Host.Tekla(output).Single(o => o.Type == "SingleRebar");
            Assert.Equal(new[] { "CUSTOM_HOOK", "100", "CUSTOM_HOOK", "100" },
                new[] { bar["StartHook.Shape"], bar["StartHook.Length"], bar["EndHook.Shape"], bar["EndHook.Length"] });
        }

        [Fact]
        public void CreateRebarGroupSpreadsBarsBetweenTwoPolygons()
        {
            string output = Host.Define(RebarGroup);

            Assert.Contains("  Tekla Rebar Group {0}: RebarGroup 103", output);
            var group = Host.Tekla(output).Single(o => o.Type == "RebarGroup");
            Assert.Equal("#101", group["Father"]);
            // Only the second polygon is checked, and EndPoint is expected to equal that polygon's
            // first vertex.
            Assert.Equal("[(5950,-100,-200); (5950,-100,200); (5950,100,200); (5950,100,-200); (5950,-100,-200)]", group["Polygons[1]"]);
            Assert.Equal("(5950,-100,-200)", group["EndPoint"]);
            Assert.Equal("[200]", group["Spacings"]);
            // Given only spacings, the group is expected to use exact spacing with flexible gaps
            // at both ends.
            Assert.Equal("SPACING_TYPE_EXACT_SPACE_FLEX_AT_BOTH", group["SpacingType"]);
        }

        [Fact]
        public void ModifyRebarGroupChangesTheGroupItIsGiven()
        {
            // The appended lines reuse the name ra and give the modifier only the existing group
            // and a rebar size.
            string output = Host.Define(RebarGroup + @"
mr = Modify Rebar Group
mr.Tekla Rebar Group <- rg.Tekla Rebar Group
ra = Rebar Attributes
ra.Rebar Size = 16
mr.Rebar Attributes <- ra.Rebar Attributes
solve
tekla");

            // Searching from the last "mr (" heading confines the check to the modifier's own
            // output, since rg printed the same line earlier.
            Assert.Contains("  Tekla Rebar Group {0}: RebarGroup 103", output.Substring(output.LastIndexOf("mr (", System.StringComparison.Ordinal)));
            var group = Host.Tekla(output).Single(o => o.Type == "RebarGroup");
            // One group with the original id 103 shows the modifier changed it in place: the size
            // is new, while the spacings carried over.
            Assert.Equal(new object[] { 103, "16", "[64]", "[200]" }, new object[] { group.Id, group["Size"], group["RadiusValues"], group["Spacings"] });
        }

        [Fact]
        public void ModifySingleRebarChangesTheBarItIsGivenAndCreatesNone()
        {
            // ms is given the existing bar and a polygon moved to y 100; n gets a father and a
            // polygon but no bar, so it has nothing to modify.
            string output = Host.Define(SingleRebar + @"
ms = Modify Single Rebar
ms.Tekla Single Rebar <- sr.Tekla Single Rebar
ms.Single Bar Shape Polygon = (50,100,-200)-(5950,100,-200)
n = Modify Single Rebar
n.Rebar Father Part <- b.Tekla Beam
n.Single Bar Shape Polygon = (50,100,-200)-(5950,100,-200)
solve
tekla");

            // The missing bar input on n shows up as this warning, and Single below proves that n
            // made no second bar.
            Assert.Contains("  warning: Input parameter Tekla Single Rebar failed to collect data", output);
            var bar = Host.Tekla(output).Single(o => o.Type == "SingleRebar");
            // Id 103 and size 16 from the original, together with the new polygon, show that ms
            // changed the bar in place.
            Assert.Equal(new object[] { 103, "[(50,100,-200); (5950,100,-200)]", "16" }, new object[] { bar.Id, bar["Polygon"], bar["Size"] });
        }

        [Fact]
        public void CoverAttributesOffsetTheLegsAndEndsOfTheBar()
        {
            // The polygon is a U shape: down 200 at x 50, along the bottom, then back up at x
            // 5950.
            string output = Host.Define(Beam + @"
ca = Cover Attributes
ca.Start Point Offset = 40
ca.Start Point Offset Type = OFFSET_TYPE_LEG_LENGTH
ca.End Point Offset = 60
ca.On Plane Offsets = 30
sr = Create Single Rebar
sr.Rebar Father Part <- b.Tekla Beam
sr.Single Bar Shape Polygon = (50,-100,0)-(50,-100,-200)-(5950,-100,-200)-(5950,-100,0)
sr.Cover Attributes <- ca.Cover Attributes
bb = Bounding Box
bb.Tekla Model Object <- sr.Tekla Single Rebar
solve
tekla");

            var bar = Host.Tekla(output).Single(o => o.Type == "SingleRebar");
            Assert.Equal(new[] { "[30]", "40", "60" }, new[] { bar["OnPlaneOffsets"], bar["StartPointOffsetValue"], bar["EndPointOffsetValue"] });
            Assert.Equal("OFFSET_TYPE_LEG_LENGTH", bar["StartPointOffsetType"]);
            // Legs 30 inside (x 80 to 5920, bottom at z -170), a start leg 40 long (up to z -130), the end 60 down from z 0, a bar 12 thick
            Assert.Contains("  Box {0}: Box (C:3000,-100,-118) 5852 x 12 x 116", output);
        }

        [Fact]
        public void AGroupsStartAndEndFromPlaneCoversLayItsBarsInsideThem()
        {
            // Moves both polygons onto the beam's end faces at x 0 and 6000, and inserts the cover
            // attributes and a bounding box before the script's only solve. "(5950," does not
            // contain "(50,", so the first Replace touches only the start polygon. The From Plane
            // Offset list gives the start value first, then the end value.
            string output = Host.Define(RebarGroup.Replace("(50,", "(0,").Replace("(5950,", "(6000,").Replace("solve", @"ca = Cover Attributes
ca.From Plane Offset = 25; 35
rg.Cover Attributes <- ca.Cover Attributes
bb = Bounding Box
bb.Tekla Model Object <- rg.Tekla Rebar Group
solve"));

            var group = Host.Tekla(output).Single(o => o.Type == "RebarGroup");
            Assert.Equal(new[] { "25", "35" }, new[] { group["StartFromPlaneOffset"], group["EndFromPlaneOffset"] });
            // Bars from x 25 to 5965 (200 apart, 70 at both ends), 12 thick
            Assert.Contains("  Box {0}: Box (C:2995,0,0) 5952 x 212 x 412", output);
        }

        [Fact]
        public void ReinforcementCatalogListsTheCatalogAndGivesThePickedGradeAndSize()
        {
            // Catalog c is answered with an existing size and double-clicked, and only its Rebar
            // Size is wired. Catalog n is answered with size 99.
            string output = Host.Define(SingleRebar.Replace("ra.Rebar Size = 16\nra.Rebar Grade = B500B",
                "c = Reinforcement Catalog\ndialog B500B; 20\ndblclick c\nra.Rebar Size <- c.Rebar Size\nn = Reinforcement Catalog\ndialog B500B; 99\ndblclick n"));

            // The dialog lists grade and size pairs; this catalog has no size 14, which a later
            // test relies on.
            Assert.Contains("dialog: Reinforcement Catalog: B500B; 8; B500B; 10; B500B; 12; B500B; 16; B500B; 20; B500B; 25", output);
            var bar = Host.Tekla(output).Single(o => o.Type == "SingleRebar");
            Assert.Equal(new[] { "20", "B500B", "[140]" }, new[] { bar["Size"], bar["Grade"], bar["RadiusValues"] });
            // A second catalog answered with a size the catalog lacks picks nothing, not the first catalog's pick
            Assert.Contains("n (Reinforcement Catalog):\n  Rebar Size {0}: \n", output.Replace("\r", ""));
        }

        [Fact]
        public void TheRebarParamTakesTheSelectionAPickOrAnUpstreamComponent()
        {
            // The Replace adds a second polygon to the bar's input, giving bars 103 and 104. p
            // takes the preselected 104, q starts from an empty selection and picks both, and r is
            // wired to the component.
            string output = Host.Define(SingleRebar.Replace("(5950,-100,-200)\n", "(5950,-100,-200); (50,100,-200)-(5950,100,-200)\n") + @"
p = Tekla Rebar
select 104
menu p Set one
q = Tekla Rebar
select
pick 103; 104
menu q Set Multiple
r = Tekla Rebar
r <- sr.Tekla Single Rebar
solve").Replace("\r", "");

            Assert.Contains("p (Tekla Rebar):\n  Tekla Rebar {0}: SingleRebar 104", output);
            Assert.Contains("q (Tekla Rebar):\n  Tekla Rebar {0}: SingleRebar 103; SingleRebar 104", output);
            Assert.Contains("r (Tekla Rebar):\n  Tekla Rebar {0}: SingleRebar 103; SingleRebar 104", output);
        }

        [Fact]
        public void ASizeTheCatalogLacksOrNoShapePolygonGivesAMessageAndNoRebar()
        {
            // Size 14 is missing from the catalog listed above, so inserting the bar fails; n has
            // a father but no polygon.
            string output = Host.Define(SingleRebar.Replace("ra.Rebar Size = 16", "ra.Rebar Size = 14") + @"
n = Create Single Rebar
n.Rebar Father Part <- b.Tekla Beam
solve
tekla");

            Assert.Contains("  error: System.Exception: Failed to insert Single Rebar # 0.", output);
            // An empty main input gives a remark and an empty output rather than an error.
            Assert.Contains("n (Create Single Rebar):\n  Tekla Single Rebar {0}: \n  remark: Main input(s) are empty", output.Replace("\r", ""));
            // Neither failure may leave a bar in the model.
            Assert.DoesNotContain(Host.Tekla(output), o => o.Type == "SingleRebar");
        }

        [Fact]
        public void AGroupFromOnePolygonSpreadsItAlongTheRebarRange()
        {
            // Deletes the second polygon from the shape input and inserts a Rebar Range line
            // before solve.
            string output = Host.Define(RebarGroup.Replace("; (5950,-100,-200)-(5950,-100,200)-(5950,100,200)-(5950,100,-200)-(5950,-100,-200)", "")
                .Replace("solve", "rg.Rebar Range = (50,0,0)-(2050,0,0)\nsolve"));

            var group = Host.Tekla(output).Single(o => o.Type == "RebarGroup");
            // With one polygon, the group is expected to be polygonal stirrups running from the
            // range's start to its end, with no second polygon listed (null).
            Assert.Equal(new[] { "STIRRUP_TYPE_POLYGONAL", "(50,0,0)", "(2050,0,0)", null },
                new[] { group["StirrupType"], group["StartPoint"], group["EndPoint"], group["Polygons[1]"] });
        }
    }
}
