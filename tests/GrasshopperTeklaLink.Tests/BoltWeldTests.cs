/*
 * Builds a steel beam and a plate, feeds bolt and weld builder components into Create Bolt Group,
 * Modify Bolt and Create Weld, solves, and checks the Tekla objects that a `tekla` command lists
 * afterwards. Each test runs one script through Host.Define and reads the returned text two ways.
 * It reads it directly, and it reads it through Host.Tekla, which gives objects with a Type, an Id
 * and string properties that read null when a property is absent. BoltGroup appends its wiring to
 * BeamAndPlate, so every test using it starts from the same two parts made in the same solve as
 * the bolts.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    public class BoltWeldTests
    {
        /// <summary>
        /// The plate lies in the plane z=150 and its boundary closes on its first point; the bolt
        /// curves and the weld curve below are drawn in that plane, inside the plate's x range 0 to
        /// 300.
        /// </summary>
        private const string BeamAndPlate = @"
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0)
b.Profile = HEA300
p = Create Plate
p.Boundary = (0,-200,150)-(300,-200,150)-(300,200,150)-(0,200,150)-(0,-200,150)
p.Profile = PL20
";

        /// <summary>
        /// Bolt Distance X = 80; 80 is a list of two spacings, echoed later as BoltDistX=[80; 80].
        /// The script ends with `tekla`, so a test that appends more steps gets a first listing
        /// (index 0) and a last one.
        /// </summary>
        private const string BoltGroup = BeamAndPlate + @"
ba = Bolt Attributes
ba.Bolt Size = 20
ba.Bolt Type = BOLT_TYPE_WORKSHOP
ba.Bolt Thread In Material = THREAD_IN_MATERIAL_YES
ga = Bolt Group Attributes
ga.Bolt Distance X = 80; 80
bg = Create Bolt Group
bg.Main Part <- b.Tekla Beam
bg.Secondary Part/Parts <- p.Tekla Plate
bg.Curve = (50,0,150)-(250,0,150)
bg.Bolt Attributes <- ba.Bolt Attributes
bg.Bolt Group Attributes <- ga.Bolt Group Attributes
solve
tekla
";

        [Fact]
        public void CreateBoltGroupBoltsThePlateToTheBeamWithTheBuildersValues()
        {
            string output = Host.Define(BoltGroup);

            var model = Host.Tekla(output);
            // Single also asserts that exactly one bolt array was made.
            var bolts = model.Single(o => o.Type == "BoltArray");
            // References to other model objects are listed as '#' followed by the id, so this pins
            // the beam as the part bolted to and the plate as the part bolted.
            Assert.Equal("#" + model.Single(o => o.Type == "Beam").Id, bolts["PartToBoltTo"]);
            Assert.Equal("#" + model.Single(o => o.Type == "ContourPlate").Id, bolts["PartToBeBolted"]);
            // The end of the bolt curve (250,0,150) becomes SecondPosition.
            Assert.Equal("(250,0,150)", bolts["SecondPosition"]);
            Assert.Equal(new[] { "20", "BOLT_TYPE_WORKSHOP", "THREAD_IN_MATERIAL_YES" }, new[] { bolts["BoltSize"], bolts["BoltType"], bolts["ThreadInMaterial"] });
            Assert.Contains(" BoltDistX=[80; 80] ", output);
            // {0} is the single data tree branch of the component output, which names the created
            // array by its id.
            Assert.Contains("  Tekla Bolt Group {0}: BoltArray " + bolts.Id, output);
        }

        [Fact]
        public void ModifyBoltChangesTheGivenGroupAndCreatesNone()
        {
            // The Replace adds Connect As and Cut Length to the first builder, and it only matches
            // because the script uses "\n" line ends and the exact text of the size line.
            string output = Host.Define(BoltGroup.Replace("ba.Bolt Size = 20\n", "ba.Bolt Size = 20\nba.Bolt Connect As = AS_SUB_ASSEMBLY\nba.Bolt Cut Length = 80\n") + @"
mb = Modify Bolt
mb.Tekla Bolt Group <- bg.Tekla Bolt Group
ba2 = Bolt Attributes
ba2.Bolt Size = 24
mb.Bolt Attributes <- ba2.Bolt Attributes
solve
tekla");

            var bolts = Host.Tekla(output).Single(o => o.Type == "BoltArray");
            // Listing 0 follows the first solve and the last listing follows Modify Bolt, so equal
            // ids show that the group was changed in place and not replaced.
            Assert.Equal(Host.Tekla(output, 0).Single(o => o.Type == "BoltArray").Id, bolts.Id);
            Assert.Equal("24", bolts["BoltSize"]);
            // The search starts at the Modify Bolt heading, so it checks the modifier's own output
            // and not the creator's.
            Assert.Contains("  Tekla Bolt Group {0}: BoltArray " + bolts.Id, output.Substring(output.IndexOf("mb (Modify Bolt)")));
            // What the second builder leaves unset stays as it was: connected as sub-assembly, cut length 80, the default washer 3
            Assert.Equal(new[] { "True", "80", "True", null }, new[] { bolts["ConnectAssemblies"], bolts["CutLength"], bolts["Washer3"], bolts["Washer1"] });
        }

        [Fact]
        public void HoleAndPositionBuildersGoIntoTheGroup()
        {
            // Hole and position builders are wired into a group that has no bolt attributes
            // builder and no secondary part.
            string output = Host.Define(BeamAndPlate + @"
ha = Bolt Hole Attributes
ha.Bolt Hole Tolerance = 3
ha.Bolt Hole Type = 1
ha.Bolt Hole Depth = 10
ha.Bolt Special Holes = Slotted; 20
bp = Bolt Position
bp.Start Point Offset X = 40
bg = Create Bolt Group
bg.Main Part <- b.Tekla Beam
bg.Curve = (50,0,150)-(250,0,150)
bg.Bolt Hole Attributes <- ha.Bolt Hole Attributes
bg.Bolt Position <- bp.Bolt Position
solve
tekla");

            var bolts = Host.Tekla(output).Single(o => o.Type == "BoltArray");
            Assert.Equal("3", bolts["Tolerance"]);
            // Hole type 1 is listed as a blind plain hole, which is why the depth 10 shows up as
            // BlindHoleDepth.
            Assert.Equal("PLAIN_HOLE_BLIND", bolts["PlainHoleType"]);
            Assert.Equal("10", bolts["BlindHoleDepth"]);
            // Slotted; 20 sets the first special hole and leaves Hole2 absent.
            Assert.Equal("True", bolts["Hole1"]);
            Assert.Null(bolts["Hole2"]);
            // The position builder's Start Point Offset X lands in the Dx of StartPointOffset.
            Assert.Equal("40", bolts["StartPointOffset.Dx"]);
        }

        [Fact]
        public void ModifyBoltWithoutHoleAttributesKeepsTheBlindHoles()
        {
            // The hole builder feeds only Create Bolt Group, and the second solve runs Modify Bolt
            // with bolt attributes alone, so the blind hole set the first time has to survive that
            // modification.
            string output = Host.Define(BeamAndPlate + @"
ha = Bolt Hole Attributes
ha.Bolt Hole Type = 1
ha.Bolt Hole Depth = 10
bg = Create Bolt Group
bg.Main Part <- b.Tekla Beam
bg.Curve = (50,0,150)-(250,0,150)
bg.Bolt Hole Attributes <- ha.Bolt Hole Attributes
solve
mb = Modify Bolt
mb.Tekla Bolt Group <- bg.Tekla Bolt Group
ba = Bolt Attributes
ba.Bolt Size = 24
mb.Bolt Attributes <- ba.Bolt Attributes
solve
tekla");

            var bolts = Host.Tekla(output).Single(o => o.Type == "BoltArray");
            Assert.Equal(new[] { "24", "PLAIN_HOLE_BLIND", "10" }, new[] { bolts["BoltSize"], bolts["PlainHoleType"], bolts["BlindHoleDepth"] });
        }

        [Fact]
        public void TheGroupAttributesShapeGivesACircleOrAnXYList()
        {
            // The two group-attribute builders and the two identical curves give two groups: shape
            // 1 gives a circle and shape 2 gives an XY list.
            string output = Host.Define(BeamAndPlate + @"
gc = Bolt Group Attributes
gc.Bolt Shape = 1
gc.Bolt Distance X = 6
gc.Bolt Distance Y = 120
gl = Bolt Group Attributes
gl.Bolt Shape = 2
gl.Bolt Distance X = 0; 100
gl.Bolt Distance Y = 0; 50
bg = Create Bolt Group
bg.Main Part <- b.Tekla Beam
bg.Curve = (50,0,150)-(250,0,150); (50,0,150)-(250,0,150)
bg.Bolt Group Attributes <- gc.Bolt Group Attributes
bg.Bolt Group Attributes <- gl.Bolt Group Attributes
solve
tekla");

            var circle = Host.Tekla(output).Single(o => o.Type == "BoltCircle");
            // For a circle, Bolt Distance X is read as the number of bolts (6) and Bolt Distance Y
            // as the diameter (120).
            Assert.Equal("6", circle["NumberOfBolts"]);
            Assert.Equal("120", circle["Diameter"]);
            // Single here checks that exactly one XY list exists, and the distance lists are
            // checked in the printed output instead.
            var list = Host.Tekla(output).Single(o => o.Type == "BoltXYList");
            Assert.Contains(" BoltDistX=[0; 100] BoltDistY=[0; 50]", output);
        }

        [Fact]
        public void ABoltTheCatalogLacksOrNoMainPartGivesAMessageAndNoBolts()
        {
            // Two failures happen in one solve: bg asks for standard 7968 at size 12, which the
            // catalog is expected to lack, and bn has a secondary part but no main part.
            string output = Host.Define(BeamAndPlate + @"
ba = Bolt Attributes
ba.Bolt Standard = 7968
ba.Bolt Size = 12
bg = Create Bolt Group
bg.Main Part <- b.Tekla Beam
bg.Curve = (50,0,150)-(250,0,150)
bg.Bolt Attributes <- ba.Bolt Attributes
bn = Create Bolt Group
bn.Secondary Part/Parts <- p.Tekla Plate
bn.Curve = (50,0,150)-(250,0,150)
solve
tekla");

            // The failed insert shows up as an error line in the output and does not escape Define
            // as an exception.
            Assert.Contains("  error: System.Exception: Failed to insert Bolt Array # 0.", output);
            // A missing main part is not an error: the output is an empty branch followed by a
            // remark.
            Assert.Contains("bn (Create Bolt Group):\n  Tekla Bolt Group {0}: \n  remark: Main input(s) are empty", output);
            // StartsWith("Bolt") covers any bolt object type, so neither group may leave an array,
            // circle or list behind.
            Assert.DoesNotContain(Host.Tekla(output), o => o.Type.StartsWith("Bolt"));
        }

        [Fact]
        public void TheBoltCatalogGivesTheBoltPicked()
        {
            // The `dialog` line comes before the double click that opens the catalog and gives the
            // choice that dialog returns.
            string output = Host.Define(BeamAndPlate + @"
bc = Bolt Catalog
dialog 7968 24
dblclick bc
ba = Bolt Attributes
ba.Bolt Standard <- bc.Bolt Standard
bg = Create Bolt Group
bg.Main Part <- b.Tekla Beam
bg.Curve = (50,0,150)-(250,0,150)
bg.Bolt Attributes <- ba.Bolt Attributes
solve
tekla");

            // The catalog outputs standard and size as one two-item list, and wiring only Bolt
            // Standard into the builder sets both BoltStandard and BoltSize.
            Assert.Contains("  Bolt Standard {0}: 7968; 24", output);
            var bolts = Host.Tekla(output).Single(o => o.Type == "BoltArray");
            Assert.Equal("7968", bolts["BoltStandard"]);
            Assert.Equal("24", bolts["BoltSize"]);
        }

        [Fact]
        public void CreateWeldMakesAPolygonWeldAlongTheCurveWithTheSizeAbove()
        {
            string output = Host.Define(BeamAndPlate + @"
wa = Weld Attributes
wa.Weld Size = 8
wa.Weld Type = WELD_TYPE_BEVEL_GROOVE_SINGLE_V_BUTT
wa.Weld Additional Size = 4
w = Create Weld
w.Weld Main Part <- b.Tekla Beam
w.Weld Secondary Part <- p.Tekla Plate
w.Weld Curve = (0,-200,150)-(300,-200,150)
w.Weld Attributes Above <- wa.Weld Attributes
solve
tekla");

            var model = Host.Tekla(output);
            var weld = model.Single(o => o.Type == "PolygonWeld");
            // The two-point weld curve becomes the polygon of the weld.
            Assert.Contains(" Polygon=[(0,-200,150); (300,-200,150)] ", output);
            Assert.Equal("#" + model.Single(o => o.Type == "Beam").Id, weld["MainObject"]);
            Assert.Equal("#" + model.Single(o => o.Type == "ContourPlate").Id, weld["SecondaryObject"]);
            // Attributes wired to Weld Attributes Above fill only the Above values.
            Assert.Equal(new[] { "8", "WELD_TYPE_BEVEL_GROOVE_SINGLE_V_BUTT" }, new[] { weld["SizeAbove"], weld["TypeAbove"] });
            Assert.Equal("4", weld["AdditionalSizeAbove"]);
        }

        [Fact]
        public void CommonAndTailBuildersFillAWeldWhichNeedsASecondaryPart()
        {
            // w has a secondary part but no curve and gives a plain Weld, not a PolygonWeld. wn
            // lacks the secondary part and gives only a remark.
            string output = Host.Define(BeamAndPlate + @"
wc = Weld Common Attributes
wc.Weld Around = false
wc.Weld Position = WELD_POSITION_MINUS_Z
wc.Weld Placement = PLACEMENT_MAIN
wt = Weld TailInformation Attributes
wt.Weld Reference Text = REF1
wt.Weld NDT Inspection = WELD_NDT_INSPECTION_B
wt.Weld Electrode Classification = WELD_ELECTRODE_CLASSIFICATION_E70XX
wt.Weld Process Type = WELD_PROCESS_GMAW
w = Create Weld
w.Weld Main Part <- b.Tekla Beam
w.Weld Secondary Part <- p.Tekla Plate
w.Weld Common Attributes <- wc.Weld Common Attributes
w.Weld Tail Information Attributes <- wt.Weld Tail Information Attributes
wn = Create Weld
wn.Weld Main Part <- b.Tekla Beam
solve
tekla");

            var weld = Host.Tekla(output).Single(o => o.Type == "Weld");
            // Weld Around = false leaves AroundWeld out of the listing entirely.
            Assert.Null(weld["AroundWeld"]);
            // Expected values and property keys pair up by position across the two arrays.
            Assert.Equal(new[] { "REF1", "WELD_POSITION_MINUS_Z", "PLACEMENT_MAIN", "WELD_NDT_INSPECTION_B", "WELD_ELECTRODE_CLASSIFICATION_E70XX", "WELD_PROCESS_GMAW" },
                new[] { "ReferenceText", "Position", "Placement", "NDTInspection", "ElectrodeClassification", "ProcessType" }.Select(k => weld[k]));
            Assert.Contains("wn (Create Weld):\n  Tekla Weld {0}: \n  remark: Main input(s) are empty", output);
        }
    }
}
