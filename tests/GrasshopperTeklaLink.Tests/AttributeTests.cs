/*
 * Checks that the attribute components carry their values onto a beam and that their Expand
 * counterparts print those values back. Each script is run by Host.Define. In it, "name =
 * Component" places a component, "=" sets an input and "<-" wires an output into an input. "solve"
 * runs the solution and "tekla" lists the model. Host.Tekla parses that listing so the tests can
 * read single attributes by key. Multi-line expectations strip carriage returns first, so they
 * match the output whatever line endings it uses.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    public class AttributeTests
    {
        /// <summary>
        /// Shared beam script that several tests append. Its fixed HEA300 profile is cleared or
        /// overridden by tests that feed the profile another way.
        /// </summary>
        private const string Beam = @"
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0)
b.Profile = HEA300
";

        [Fact]
        public void PartAttributesReachTheBeamAndExpandBack()
        {
            // Clearing b.Profile after the appended Beam lines leaves the profile to come from pa,
            // so the test expects IPE200 on the beam rather than HEA300.
            string output = Host.Define(@"
u = Construct UDA
u.UDA Name = COMMENT
u.UDA Value = hello
pa = Part Attributes
pa.Name = GIRDER
pa.Profile = IPE200
pa.Material = S355J2
pa.Finish = PAINT
pa.Class = 5
pa.Phase = 2
pa.UDA <- u.UDA
ep = Expand Part Attributes
ep.Part Attributes <- pa.Part Attributes" + Beam + @"
b.Profile =
b.Part Attributes <- pa.Part Attributes
solve
tekla");

            var beam = Host.Tekla(output).Single(o => o.Type == "Beam");
            // The UDA built by Construct UDA is expected on the beam under the key "UDA.COMMENT",
            // with the value hello.
            Assert.Equal(new[] { "GIRDER", "IPE200", "S355J2", "PAINT", "5", "2", "hello" },
                new[] { "Name", "Profile", "Material", "Finish", "Class", "Phase", "UDA.COMMENT" }.Select(k => beam[k]));
            Assert.Contains("  Name {0}: GIRDER\n  Profile {0}: IPE200\n  Material {0}: S355J2\n  Finish {0}: PAINT\n" +
                "  Class {0}: 5\n  Phase {0}: 2\n  UDA {0}: COMMENT \"hello\"", output.Replace("\r", ""));
        }

        [Fact]
        public void PositionByNameOrNumberPlacesTheBeamAndExpandsBack()
        {
            // The menu line places its own Expand Position wired to po, which its "placed" message
            // below confirms, alongside the ep placed by name. Position Depth is given as the
            // number 1, and the test expects it to read back as FRONT.
            string output = Host.Define(@"
po = Position
po.Position Plane = LEFT
po.Position Depth = 1
po.Position Rotation = BELOW
po.Position Rotation Offset = 15
menu po.Position output Insert default recipient
ep = Expand Position
ep.Position <- po.Position output" + Beam + @"
b.Position <- po.Position output
solve
tekla");

            var beam = Host.Tekla(output).Single(o => o.Type == "Beam");
            Assert.Equal(new[] { "LEFT", "FRONT", "BELOW", "15" }, new[] { "Plane", "Depth", "Rotation", "RotationOffset" }.Select(k => beam["Position." + k]));
            Assert.Contains("placed Expand Position: Expand Position.Position <- po.Position output", output);
            // Plane offset was never set, so the expanded output is expected to show the default
            // 0.
            Assert.Contains("  Position Plane {0}: LEFT\n  Position Plane Offset {0}: 0\n  Position Rotation {0}: BELOW\n" +
                "  Position Rotation Offset {0}: 15\n  Position Depth {0}: FRONT", output.Replace("\r", ""));
        }

        [Fact]
        public void AnOlderDefinitionsHiddenPositionPlacedByItsGuidPositionsTheBeam()
        {
            // The component is placed by its GUID, and its input is named Plane Offset rather than
            // Position Plane Offset. With only that input set, the beam gets MIDDLE and BEHIND as
            // defaults, plus the offset 50.
            string output = Host.Define(@"
po = {5171b2f2-a02a-4ff1-b228-f4b77efef271}
po.Plane Offset = 50" + Beam + @"
b.Position <- po.Position output
solve
tekla");

            var beam = Host.Tekla(output).Single(o => o.Type == "Beam");
            Assert.Equal(new[] { "MIDDLE", "50", "BEHIND" }, new[] { "Plane", "PlaneOffset", "Depth" }.Select(k => beam["Position." + k]));
        }

        [Fact]
        public void AValueTheEnumLacksGivesThePositionsOwnMessage()
        {
            // SIDEWAYS is not one of the plane values, so the test expects the component's own
            // conversion message rather than a generic one.
            string output = Host.Define("po = Position\npo.Position Plane = SIDEWAYS\nsolve");

            Assert.Contains("  error: Cannot convert the Plane input to a valid position value.", output);
        }

        [Fact]
        public void NumberingAttributesReachTheBeamAndExpandBack()
        {
            // Name & SN feeds the part start number, so the value 10 arrives on the beam as
            // PartNumber.StartNumber.
            string output = Host.Define(@"
na = Numbering Attributes
na.Name Prefix = G
na.Name & SN = 10
na.Assembly Number Prefix = A
en = Expand Numbering Attributes
en.Numbering Attributes <- na.Numbering Attributes" + Beam + @"
b.Numbering Attributes <- na.Numbering Attributes
solve
tekla");

            var beam = Host.Tekla(output).Single(o => o.Type == "Beam");
            Assert.Equal(new[] { "G", "10", "A" }, new[] { "PartNumber.Prefix", "PartNumber.StartNumber", "AssemblyNumber.Prefix" }.Select(k => beam[k]));
            Assert.Contains("  Name Prefix {0}: G\n  Name & SN {0}: 10\n  Assembly Number Prefix {0}: A", output.Replace("\r", ""));
        }

        [Fact]
        public void NumberingAttributesWithoutAPartNumberStillGiveTheBeamTheirPourPhase()
        {
            // Name & SN is emptied, yet the pour phase 2 still reaches the beam, and the start
            // number falls back to 1.
            string output = Host.Define(@"
na = Numbering Attributes
na.Name & SN =
na.Pour Phase = 2" + Beam + @"
b.Numbering Attributes <- na.Numbering Attributes
solve
tekla");

            var beam = Host.Tekla(output).Single(o => o.Type == "Beam");
            Assert.Equal(new[] { "2", "1" }, new[] { beam["PourPhase"], beam["PartNumber.StartNumber"] });
        }

        [Fact]
        public void DeformingAttributesReachTheBeamAndExpandBack()
        {
            string output = Host.Define(@"
da = Deforming Attributes
da.Extra Angle (°) = 5
da.Cambering (mm) = 20
da.Start Point Offset X = 100
ed = Expand Deforming Attributes
ed.Deforming Attributes <- da.Deforming Attributes" + Beam + @"
b.Deforming Attributes <- da.Deforming Attributes
solve
tekla");

            var beam = Host.Tekla(output).Single(o => o.Type == "Beam");
            Assert.Equal(new[] { "5", "20", "100" }, new[] { "DeformingData.Angle", "DeformingData.Cambering", "StartPointOffset.Dx" }.Select(k => beam[k]));
            // These expectations fit on one line, so they need no carriage-return stripping.
            Assert.Contains("  Extra Angle (°) {0}: 5", output);
            Assert.Contains("  Cambering (mm) {0}: 20", output);
            Assert.Contains("  Start Point Offset X {0}: 100", output);
        }

        [Fact]
        public void ConstructUdaCombinesOneNameWithTheFirstValueOrSeparatesEachValue()
        {
            // The first solve runs with UDA combining in its default state. The menu then toggles
            // it, and the second solve runs again.
            string output = Host.Define(@"
u = Construct UDA
u.UDA Name = COMMENT
u.UDA Value = a; 7
eu = Expand UDAs
eu.UDA <- u.UDA
solve
menu u Combine UDAs
solve");

            // Splitting on the menu's "unchecked" report separates the first solve's output (index
            // 0) from the second's (index 1). Before the toggle, the single name COMMENT pairs
            // only with the first value a. After it, each value gets the name, and 7 is written
            // without quotes.
            string[] solutions = output.Split(new[] { "Combine UDAs: unchecked" }, System.StringSplitOptions.None);
            Assert.Contains("  UDA {0}: COMMENT \"a\"\n", solutions[0].Replace("\r", ""));
            Assert.Contains("  UDA {0}: COMMENT \"a\"; COMMENT 7", solutions[1]);
            // Expand UDAs reports the first value together with its type, here string for a.
            Assert.Contains("  UDA Value {0}: a\n  UDA Type {0}: string", solutions[0].Replace("\r", ""));
        }

        [Fact]
        public void ProfileAndMaterialCatalogsListTheCatalogAndGiveThePickedItem()
        {
            // Each dialog line comes before the double-click whose catalog dialog it answers. The
            // picks IPE300 and S275JR then travel through the wiring onto the beam.
            string output = Host.Define(@"
pc = Profile Catalog
mc = Material Catalog
dialog IPE300
dblclick pc
dialog S275JR
dblclick mc
pa = Part Attributes
pa.Material <- mc.Material
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0)
b.Profile <- pc.Profile
b.Part Attributes <- pa.Part Attributes
solve
tekla");

            Assert.Contains("dialog: Profile Catalog: HEA200; HEA300; HEB300; IPE200; IPE300; RHS200*100*8", output);
            Assert.Contains("dialog: Material Catalog: S235JR; S275JR; S355J2", output);
            var beam = Host.Tekla(output).Single(o => o.Type == "Beam");
            Assert.Equal(new[] { "IPE300", "S275JR" }, new[] { beam["Profile"], beam["Material"] });
        }

        [Fact]
        public void AutoValueListFillsWithTheValuesOfTheEnumOrFixedStringInputItFeeds()
        {
            // av feeds an enum input and fills with the three plane values; fs feeds a
            // fixed-string input and lists Model origin. The position output uses the first plane
            // item, MIDDLE.
            string output = Host.Define(@"
av = Auto Value List
po = Position
po.Position Plane <- av
sb = Set Base Point
solve
fs = Auto Value List
sb.Name <- fs
menu av Reload Values
solve");

            Assert.Contains("  items: MIDDLE; LEFT; RIGHT", output);
            Assert.Contains("  items: Model origin", output);
            Assert.Contains("  Position output {0}: MIDDLE(0.00), TOP(0.00), BEHIND(0.00)", output);
        }

        [Fact]
        public void AutoValueListFeedingCreateComponentsAttributeFileListsTheComponentsAttributeFiles()
        {
            string output = Host.Define(@"
k = Create Component
k.Component Item = ""End plate; 144""
av = Auto Value List
k.Attribute File <- av
solve");

            // The component named here has no attribute files, so the list shows index -1 and a
            // placeholder item.
            Assert.Contains("av (Auto Value List):\n  Auto Value List {0}: -1\n  items: [no attribute files found]", output.Replace("\r", ""));
        }

        [Fact]
        public void EnumAndFixedStringInputsOfferTheirValuesInTheirMenus()
        {
            // Picking RIGHT from the input's own menu sets the plane, and the position output
            // reflects it. The fixed-string input Name offers Model origin in the same way.
            string output = Host.Define(@"
po = Position
menu po.Position Plane RIGHT
sb = Set Base Point
solve
menu sb.Name Model origin
solve");

            Assert.Contains("RIGHT: checked", output);
            Assert.Contains("Model origin: checked", output);
            Assert.Contains("  Position output {0}: RIGHT(0.00), TOP(0.00), BEHIND(0.00)", output);
        }

        [Fact]
        public void InsertingADefaultSourceOrRecipientPlacesAndWiresIt()
        {
            // Three ways of inserting are tested: a menu on an input places a default source
            // (Profile Catalog), a double-click on an input places Part Attributes, and a menu on
            // an output places a Panel. None of the placed-messages may show a GUID.
            string output = Host.Define(Beam + @"
menu b.Profile Insert default source
dblclick b.Part Attributes
ep = Expand Position
menu ep.Position Plane Insert default recipient");

            Assert.Contains("placed Profile Catalog: b.Profile <- Profile Catalog.Profile", output);
            Assert.Contains("placed Part Attributes: b.Part Attributes <- Part Attributes.Part Attributes", output);
            Assert.Contains("placed Panel: Panel <- ep.Position Plane", output);
            Assert.DoesNotContain("GUID", output);
        }

        [Fact]
        public void ProvideFeedbackGivesTheLinkVersionAndItsMenuOpensTheFeedbackPage()
        {
            var (exitCode, output) = Host.Run("f = Provide Feedback\nsolve\nmenu f Give Feedback");

            Assert.Contains("  Link Version {0}: 2026.1.0", output);
            Assert.Contains("line 3: menu f Give Feedback: Cannot find the specified file", output);
            Assert.Equal(1, exitCode);
        }
    }
}
