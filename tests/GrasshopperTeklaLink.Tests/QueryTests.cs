/*
 * Exercises components that read from or write to objects already in the model, starting from
 * constants that create one or two HEA300 beams with ids 101 and 103. Each test wires outputs to
 * inputs and solves. It then checks the printed outputs, where paths such as {0;1} hold the second
 * beam's value, or the model dump from Host.Tekla. Several tests solve twice, so the second stage
 * reads what the first wrote: phases, UDAs and filters.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>Reading and querying the model: report properties, phases, UDAs, solids, pipelines, GUIDs and filters.</summary>
    public class QueryTests
    {
        /// <summary>
        /// One 6000 long beam along X, id 101.
        /// </summary>
        private const string OneBeam = @"
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0)
b.Profile = HEA300
solve
";

        /// <summary>
        /// Two parallel beams 3000 apart in Y, made by one component, with ids 101 and 103.
        /// </summary>
        private const string TwoBeams = @"
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0); (0,3000,0)-(6000,3000,0)
b.Profile = HEA300
solve
";

        [Fact]
        public void GetReportPropertyReadsLengthWeightAndTheProfileNamedByObjectProperty()
        {
            // opc gets its property from a dialog answered with PROFILE, string and
            // ReportProperty, then feeds both p and e.
            string output = Host.Define(TwoBeams + @"
r = Get Report Property
r.Tekla Model Object <- b.Tekla Beam
r.Property Name = LENGTH
w = Get Report Property
w.Tekla Model Object <- b.Tekla Beam
w.Property Name = WEIGHT
opc = Object Property
dialog PROFILE; string; ReportProperty
dblclick opc
p = Get Report Property
p.Tekla Model Object <- b.Tekla Beam
p.Property Name <- opc.Property Name
e = Expand Object Properties
e.Object to expand <- opc.Property Name
solve");

            // {0;1} is the second beam; its LENGTH is 6000, the length of its curve.
            Assert.Contains("  Property Value {0;1}: 6000", output);
            // Reading from w's section makes sure 500.53 is the first beam's WEIGHT and not
            // another component's output.
            Assert.Contains("w (Get Report Property):\n  Property Value {0;0}: 500.53", output.Replace("\r", ""));
            Assert.Contains("  Property Value {0;1}: HEA300", output);
            // The Object Property dialog lists the available properties with value type and kind,
            // so LENGTH and WEIGHT appear as float report properties.
            string dialog = output.Split('\n').Single(l => l.StartsWith("dialog: Object Property: "));
            Assert.Contains("; LENGTH; float; ReportProperty; ", dialog);
            Assert.Contains("; WEIGHT; float; ReportProperty", dialog);
            // Expand Object Properties splits the chosen property into name, value type and
            // property type outputs.
            Assert.Contains("  Property Name {0}: PROFILE\n  Property Value Type {0}: string\n  Property Type {0}: ReportProperty",
                output.Replace("\r", ""));
        }

        [Fact]
        public void SetPhaseCreatesThePhaseThatGetPhaseAndPhaseCatalogReadBack()
        {
            // Set Phase takes one number and name per beam, and the second solve reads them back.
            // Phase Catalog's dialog is answered with 2 Second.
            string output = Host.Define(TwoBeams + @"
ph = Set Phase
ph.Tekla Model Object <- b.Tekla Beam
ph.Phase Number = 2; 3
ph.Phase Name = Second; Third
solve
gp = Get Phase
gp.Tekla Model Object <- ph.Tekla Model Object
pc = Phase Catalog
dialog 2 Second
dblclick pc
solve
tekla");

            // The catalog lists the existing phase 1 together with the two phases Set Phase made.
            Assert.Contains("dialog: Phase Catalog: 1 Phase 1; 2 Second; 3 Third", output);
            // Phase Catalog outputs the chosen phase number, 2.
            Assert.Contains("  Phase {0}: 2", output);
            Assert.Contains("  Phase Number {0;1}: 3", output);
            Assert.Contains("  Phase Name {0;1}: Third", output);
            // In the model, beam 101 gets phase 2 and beam 103 phase 3.
            Assert.Equal(new[] { "2", "3" }, Host.Tekla(output).Where(o => o.Type == "Beam").Select(b => b["Phase"]));
        }

        [Fact]
        public void SetUdaWritesUdasThatGetUdaValueAndGetAllUdasReadBack()
        {
            // u uses Combine UDAs with one name and two values, so each beam gets its own comment.
            // After a second solve, Get UDA Value, Get All UDAs and Get Report Property read it
            // back.
            string output = Host.Define(TwoBeams + @"
u = Construct UDA
menu u Combine UDAs
u.UDA Name = comment
u.UDA Value = abc; def
su = Set UDA
su.Tekla Model Object <- b.Tekla Beam
su.UDA <- u.UDA
solve
gu = Get UDA Value
gu.Tekla Model Object <- su.Tekla Model Object
gu.UDA Name = comment
ga = Get All UDAs
ga.Tekla Model Object <- su.Tekla Model Object
r = Get Report Property
r.Tekla Model Object <- su.Tekla Model Object
r.Property Name = comment
solve
tekla");

            Assert.Contains("  UDA Value {0;1}: def", output);
            Assert.Contains("r (Get Report Property):\n  Property Value {0;0}: abc", output.Replace("\r", ""));
            Assert.Contains("  UDAs {0;1}: comment \"def\"", output);
            // Pairing one name with two values must not raise the warning about extra sets of
            // attributes.
            Assert.DoesNotContain("more sets of input attributes", output);
            // Beam 101 holds abc and beam 103 holds def.
            Assert.Equal(new[] { "abc", "def" }, Host.Tekla(output).Where(o => o.Type == "Beam").Select(b => b["UDA.comment"]));
        }

        [Fact]
        public void ConvertToBrepAndMeshGiveTheClosedSolidWhereItIsAndBoundingBoxItsBox()
        {
            // An item made from a box drawn between (0,0,0) and (1000,500,300) is converted as
            // well, to compare its position.
            string output = Host.Define(TwoBeams + @"
br = Convert To Brep
br.Tekla Model Object <- b.Tekla Beam
me = Convert To Mesh
me.Tekla Model Object <- b.Tekla Beam
bb = Bounding Box
bb.Tekla Model Object <- b.Tekla Beam
i = Create Item
i.Item Geometry = box (0,0,0) (1000,500,300)
i.Item Location = (0,0,0)
bi = Convert To Brep
bi.Tekla Model Object <- i.Tekla Item
solve");

            // The first beam's brep spans 0 to 6000 along X, ±145 in Y and ±150 in Z.
            Assert.Contains("  Solid Brep {0;0;0}: Closed Brep (0,-145,-150)-(6000,145,150)", output);
            Assert.Contains("  Solid Mesh {0;1;0}: Mesh", output);
            // With no plane given, each box is 6000 x 300 x 290, centred at x 3000 on its beam;
            // compare 6000 x 290 x 300 when the world XY plane is given below.
            Assert.Contains("  Box {0}: Box (C:3000,0,0) 6000 x 300 x 290; Box (C:3000,3000,0) 6000 x 300 x 290", output);
            // An item's solid comes back where its geometry was drawn
            Assert.Contains("bi (Convert To Brep):\n  Solid Brep {0;0}: Closed Brep (0,0,0)-(1000,500,300)", output.Replace("\r", ""));
        }

        [Fact]
        public void ObjectPipelineFindsTheBeamsByTypeAndGetObjectByGuidFindsThemAgain()
        {
            // Object Type 1 collects the beams, and their GUID report properties feed Get Object
            // By GUID.
            string output = Host.Define(TwoBeams + @"
op = Object Pipeline
op.Object Type = 1
r = Get Report Property
r.Tekla Model Object <- op.Tekla Model Object
r.Property Name = GUID
g = Get Object By GUID
g.Guid <- r.Property Value
solve");

            // The pipeline lists both beams in one branch.
            Assert.Contains("op (Object Pipeline):\n  Tekla Model Object {0}: Beam 101; Beam 103\n", output.Replace("\r", ""));
            // The GUID of the second beam, at {0;1}, leads back to Beam 103.
            Assert.Contains("  Tekla Model Object {0;1}: Beam 103", output);
        }

        [Fact]
        public void ObjectPipelineNotRunCollectsOnDoubleClickAndUpdateParameter()
        {
            // With Run Pipeline false, op stays empty until a double-click collects. Beam c, added
            // later, is only seen after Update Parameter.
            string output = Host.Define(OneBeam + @"
op = Object Pipeline
op.Object Type = 1
op.Run Pipeline = false
solve
dblclick op
solve
c = Create Steel Beam
c.Curve = (0,3000,0)-(6000,3000,0)
c.Profile = HEA300
solve
menu op Update Parameter
solve").Replace("\r", "");

            // After the first solve op prints no data: the next section, b, follows at once.
            Assert.Contains("op (Object Pipeline):\nb (", output);
            // After the double-click op holds beam 101, and still only that once c has added beam
            // 103, since c's section follows directly.
            Assert.Contains("op (Object Pipeline):\n  Tekla Model Object {0}: Beam 101\nc (", output);
            Assert.Contains("op (Object Pipeline):\n  Tekla Model Object {0}: Beam 101; Beam 103\n", output);
        }

        [Fact]
        public void CreateSelectionFilterWritesTheFilterThatGetFilterExpressionAndObjectPipelineRead()
        {
            // The first solve writes the filter. The second solve reads it by name in Get Filter
            // expression and uses it in Object Pipeline.
            string output = Host.Define(TwoBeams + @"
cf = Create Selection Filter
cf.Filter Expression = (Part.Name == ""BEAM"")
cf.Filter Name = beams
solve
gf = Get Filter expression
gf.Selection Filter <- cf.Created Filter Name
op = Object Pipeline
op.Selection filter <- cf.Created Filter Name
solve");

            Assert.Contains("  Created Filter Name {0}: beams", output);
            Assert.Contains("  Filter Name {0}: beams", output);
            // The expression is returned with its property path in upper case.
            Assert.Contains("  Expression {0}: (PART.NAME == \"BEAM\")", output);
            // The filter's raw group string must name the part class, the NAME property and the
            // value BEAM; the regex skips the text between them.
            Assert.Matches(@"SObjGrpString \{0\}: TITLE_OBJECT_GROUP .* PART +co_part +proNAME .* BEAM ", output);
            Assert.Contains("  Tekla Model Object {0}: Beam 101; Beam 103", output);
            // No warning may appear anywhere from cf's section onward.
            Assert.DoesNotContain("warning", output.Substring(output.IndexOf("cf (")));
        }

        [Fact]
        public void GetFatherAndGetChildrenFollowABooleanCut()
        {
            // c crosses b at x 3000 and serves as the operative part of the cut.
            string output = Host.Define(OneBeam + @"
c = Create Steel Beam
c.Curve = (3000,-500,0)-(3000,500,0)
c.Profile = HEA300
solve
cut = Boolean Cut
cut.Cutting Father Part <- b.Tekla Beam
cut.Cutting Operative Part <- c.Tekla Beam
solve
fa = Get Father
fa.Tekla Model Object <- cut.Tekla Boolean Cut
ch = Get Children
ch.Tekla Model Object <- b.Tekla Beam
solve");

            // The cut's father is beam b, id 101.
            Assert.Contains("  Tekla Father {0}: Beam 101", output);
            // b's child is the boolean part 105 made from the cut, not beam c (103).
            Assert.Contains("  Tekla Children {0;0}: BooleanPart 105", output);
        }

        [Fact]
        public void GetCoordinateSystemTurnsTheLocalPlaneUpOnlyWhenAlignedWithZ()
        {
            string output = Host.Define(TwoBeams + @"
cs = Get Coordinate System
cs.Tekla Model Object <- b.Tekla Beam
cz = Get Coordinate System
cz.Tekla Model Object <- b.Tekla Beam
cz.Align With Z = false
solve");

            // By default, the local plane of the second beam, at y 3000, has its Z pointing up.
            Assert.Contains("  Local Plane {0;1}: O(0, 3000, 0) Z(0, 0, 1)", output);
            // With Align With Z false, the same beam's plane keeps Z at (0,-1,0).
            Assert.Contains("  Local Plane {0;1}: O(0, 3000, 0) Z(0, -1, 0)", output);
        }

        [Fact]
        public void ReportPropertiesAreReadByValueTypeAndAreNullWhereTheObjectLacksThem()
        {
            // i gives its value type inside the name as ID; int, and f and s read LENGTH with
            // types 2 and 3. n asks for a property that does not exist, and e leaves the name
            // empty.
            string output = Host.Define(TwoBeams + @"
i = Get Report Property
i.Tekla Model Object <- b.Tekla Beam
i.Property Name = ""ID; int""
f = Get Report Property
f.Tekla Model Object <- b.Tekla Beam
f.Property Name = LENGTH
f.Property Value Type = 2
s = Get Report Property
s.Tekla Model Object <- b.Tekla Beam
s.Property Name = LENGTH
s.Property Value Type = 3
n = Get Report Property
n.Tekla Model Object <- b.Tekla Beam
n.Property Name = NOSUCH
e = Get Report Property
e.Tekla Model Object <- b.Tekla Beam
e.Property Name =
solve");

            // Reading ID returns the object ids 101 and 103.
            Assert.Contains("i (Get Report Property):\n  Property Value {0;0}: 101\n  Property Value {0;1}: 103", output.Replace("\r", ""));
            Assert.Contains("f (Get Report Property):\n  Property Value {0;0}: 6000", output.Replace("\r", ""));
            // LENGTH read with type 3 yields null, the same as the missing property below.
            Assert.Contains("s (Get Report Property):\n  Property Value {0;0}: <null>", output.Replace("\r", ""));
            Assert.Contains("n (Get Report Property):\n  Property Value {0;0}: <null>", output.Replace("\r", ""));
            // An empty name is not collected at all: the PN input warns instead of the component
            // returning null.
            Assert.Contains("e (Get Report Property):\n  warning: Input parameter PN failed to collect data", output.Replace("\r", ""));
        }

        [Fact]
        public void UdasOfEachTypeAreWrittenAndReadBackWithTheirTypes()
        {
            // Four UDAs, one for each type 1 to 4, are set on both beams and read back with the
            // same types.
            string output = Host.Define(TwoBeams + @"
u = Construct UDA
u.UDA Name = count; width; note; when
u.UDA Value = 7; 2.5; abc; 86400
u.UDA Type = 1; 2; 3; 4
su = Set UDA
su.Tekla Model Object <- b.Tekla Beam
su.UDA <- u.UDA
solve
gu = Get UDA Value
gu.Tekla Model Object <- su.Tekla Model Object
gu.UDA Name = count; width; note; when
gu.UDA Type = 1; 2; 3; 4
solve
tekla");

            // The first three come back as 7, 2.5 and abc; the fourth, stored as 86400, is
            // returned as a date and time.
            Assert.Contains("  UDA Value {0;0}: 7\n  UDA Value {0;1}: 2.5\n  UDA Value {0;2}: abc\n  UDA Value {0;3}: 01/02/1970 00:00:00",
                output.Replace("\r", ""));
            var beam = Host.Tekla(output).First(o => o.Type == "Beam");
            // In the model, the four UDAs hold their values as given, including 86400.
            Assert.Equal(new[] { "7", "2.5", "abc", "86400" }, new[] { "count", "width", "note", "when" }.Select(n => beam["UDA." + n]));
        }

        [Fact]
        public void ABoundingBoxOfObjectsFarApartIsOneBoxAnObjectUnlessUnionBoxIsChecked()
        {
            // The beams lie 50000 apart in Y, measured in the world XY plane.
            string output = Host.Define(@"
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0); (0,50000,0)-(6000,50000,0)
b.Profile = HEA300
solve
bb = Bounding Box
bb.Tekla Model Object <- b.Tekla Beam
bb.Plane = plane (0,0,0) <1,0,0> <0,1,0>
solve
menu bb Create union box
solve");

            // Without union, each beam gets its own box, 6000 x 290 x 300 in this plane.
            Assert.Contains("  Box {0}: Box (C:3000,0,0) 6000 x 290 x 300; Box (C:3000,50000,0) 6000 x 290 x 300", output);
            // With Create union box the two become one box. Its centre is at y (0 + 50000) / 2 =
            // 25000, and its width is 50000 + 2 x 145 = 50290.
            Assert.Contains("  Box {0}: Box (C:3000,25000,0) 6000 x 50290 x 300", output);
        }

        [Fact]
        public void AFilterExpressionThatDoesNotParseGivesAnErrorAndNoFilter()
        {
            string output = Host.Define(TwoBeams + @"
cf = Create Selection Filter
cf.Filter Expression = (Part.Name BEAM)
cf.Filter Name = bad
solve");

            // A missing operator gives an empty name output and a parse error that names the
            // position.
            Assert.Contains("  Created Filter Name {0}: \n  error: Filter expression could not be parsed: unexpected text at position 2",
                output.Replace("\r", ""));
        }
    }
}
