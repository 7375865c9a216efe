/*
 * Exercises Tekla components. It creates them from a catalog item or a plug-in input and reads
 * back their attributes, input types, input objects and children with Deconstruct Component. It
 * also covers chaining Set Component Attribute and feeding the Tekla Component param. Parts
 * creates a beam (101) and a column (103), and EndPlate adds an End plate (144) connection between
 * them as id 105. Connections are listed with an On property that references the parts they join.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>Tekla components: create, deconstruct, set attributes, plug-in input and the Tekla Component param.</summary>
    public class ComponentTests
    {
        /// <summary>
        /// b1 is the beam and b2 the column; the column serves as the main part in the connections
        /// below.
        /// </summary>
        private const string Parts = @"
b1 = Create Steel Beam
b1.Curve = (0,0,0)-(6000,0,0)
b1.Profile = HEA300
b2 = Create Steel Column
b2.Curve = (0,0,-3000)-(0,0,0)
b2.Profile = HEB300
solve
";

        /// <summary>
        /// The doubled quotes in the verbatim string write literal quote marks into the script
        /// around an item text that contains a semicolon.
        /// </summary>
        private const string EndPlate = Parts + @"
k = Create Component
k.Component Item = ""End plate; 144""
k.Main Part <- b2.Tekla Column
k.Secondary Part/Parts <- b1.Tekla Beam
k.Attribute File = standard
k.Component Attributes = tpl1=20
solve
";

        /// <summary>
        /// Both parts list with the object type Beam, so the column and the beam are told apart by
        /// their Type property; Single asserts there is exactly one of each.
        /// </summary>
        private static int Id(string output, string type) =>
            Host.Tekla(output).Single(o => o.Type == "Beam" && o["Type"] == type).Id;

        [Fact]
        public void CreateComponentMakesAConnectionThatDeconstructComponentReadsBack()
        {
            string output = Host.Define(EndPlate + "d = Deconstruct Component\nd.Tekla Component <- k.Tekla Component\nsolve\ntekla");

            int column = Id(output, "COLUMN"), beam = Id(output, "BEAM");
            var connection = Host.Tekla(output).Single(o => o.Type == "Connection");
            Assert.Equal("End plate", connection["Name"]);
            Assert.Equal("144", connection["Number"]);
            // On lists the main part (the column) before the secondary part (the beam).
            Assert.Equal($"[#{column}; #{beam}]", connection["On"]);
            Assert.Contains("  Component Item {0}: End plate; 144; CONNECTION", output);
            // Deconstruct lists the attributes sorted by name, including ones the script never
            // set.
            Assert.Contains("  Component Attributes {0}: group_no -100 position_type 0 tpl1 20", output);
            Assert.Contains("  Component Input Types {0;0}: Main Part; Secondary Part/Parts", output);
            // Input objects sit one level deeper than input types: {0;0;0} is the first input and
            // {0;0;1} the second.
            Assert.Contains($"  Component Input Objects {{0;0;0}}: Beam {column}\n  Component Input Objects {{0;0;1}}: Beam {beam}", output.Replace("\r", ""));
        }

        [Fact]
        public void TheComponentCatalogGivesTheItemPickedInItsDialog()
        {
            string output = Host.Define(Parts + @"
cat = Component Catalog
dialog End plate (144)
dblclick cat
k = Create Component
k.Component Item <- cat.Component Item
k.Main Part <- b2.Tekla Column
k.Secondary Part/Parts <- b1.Tekla Beam
solve
tekla");

            // The dialog line echoes the catalog's items, and the picked End plate (144) turns
            // into the item text with its type CONNECTION.
            Assert.Contains("dialog: Component Catalog: End plate (144); Bolted gusset (11); Base plate (1004)", output);
            Assert.Contains("  Component Item {0}: End plate; 144; CONNECTION", output);
            Assert.Equal("End plate", Host.Tekla(output).Single(o => o.Type == "Connection")["Name"]);
        }

        [Fact]
        public void SetComponentAttributeGivesEachComponentItsOwnAttributesAndPhase()
        {
            // Two columns and two beams give two End plate connections from k. The value "tpl1=40;
            // phase=2" splits at the semicolon into two attribute sets, one per component. The
            // first connection gets tpl1=40 and the second gets phase=2.
            string output = Host.Define(@"
c = Create Steel Column
c.Curve = (0,0,-3000)-(0,0,0); (6000,0,-3000)-(6000,0,0)
c.Profile = HEB300
b = Create Steel Beam
b.Curve = (0,0,0)-(3000,0,0); (6000,0,0)-(3000,0,0)
b.Profile = IPE300
solve
k = Create Component
k.Component Item = ""End plate; 144""
k.Main Part <- c.Tekla Column
k.Secondary Part/Parts <- b.Tekla Beam
dt = Create Component
dt.Component Item = ""Base plate; 1004""
dt.Main Part <- c.Tekla Column
dt.Point/s = (0,0,-3000)
solve
sa = Set Component Attribute
sa.Tekla Component <- k.Tekla Component
sa.Component Attributes = tpl1=40; phase=2
sp = Set Component Attribute
sp.Tekla Component <- sa.Tekla Component
sp.Component Attributes = position_type=3
d = Deconstruct Component
d.Tekla Component <- sp.Tekla Component
ss = Set Component Attribute
ss.Tekla Component <- sp.Tekla Component
ss.Attribute File = standard
ss.Component Attributes = tpl2=5
ds = Deconstruct Component
ds.Tekla Component <- ss.Tekla Component
sd = Set Component Attribute
sd.Tekla Component <- dt.Tekla Component
sd.Component Attributes = detail_type=2
dd = Deconstruct Component
dd.Tekla Component <- sd.Tekla Component
solve
tekla");

            // The single set position_type=3 reaches both components, while tpl1 40 stays with the
            // first only.
            Assert.Contains("  Component Attributes {0;0}: group_no 0 position_type 3 tpl1 40 zsuunta 7\n  Component Attributes {0;1}: group_no 0 position_type 3 zsuunta 7\n",
                output.Replace("\r", ""));
            // The standard attribute file gives the component's defaults: tpl1 is no longer set
            Assert.Contains("  Component Attributes {0;0}: group_no 0 position_type 3 tpl2 5 zsuunta 7", output);
            // The base plate chain sets its own detail_type 2 and leaves the connections'
            // attributes alone.
            Assert.Contains("  Component Attributes {0;1}: detail_type 2 group_no 0 position_type 0 zsuunta 7", output);
            // No warning about more sets of attributes appears, because the two sets match the two
            // components.
            Assert.DoesNotContain("more sets of input attributes", output);
            // Phase is null on the first connection and "2" on the second, the one that got the
            // second set.
            Assert.Equal(new[] { null, "2" }, Host.Tekla(output).Where(o => o.Type == "Connection").Select(o => o["Phase"]));
        }

        [Fact]
        public void DeconstructComponentExplodesSubcomponentsAndOrdersThem()
        {
            // s is a Stairs plug-in with connection k as its main part, so k gets it as a child
            // with id 106.
            string output = Host.Define(EndPlate + @"
s = Create Component
s.Component Item = ""Stairs; 71""
s.Main Part <- k.Tekla Component
s.Point/s = (0,0,0); (1000,0,0)
d = Deconstruct Component
d.Tekla Component <- k.Tekla Component
solve
menu d Order created objects by input access
solve
menu d Explode subcomponents
solve");

            // Each piece after index 0 holds d's output from one solve, followed by the echo of
            // the next menu toggle. That is why "checked" for ordering is in piece 1 and for
            // exploding in piece 2.
            string[] solves = output.Replace("\r", "").Split(new[] { "d (Deconstruct Component):" }, 0);
            Assert.Contains("Order created objects by input access: checked", solves[1]);
            // With ordering on, the child is the stairs component 106. Once subcomponents are
            // exploded, the children branch is empty.
            Assert.Contains("  Component Children {0;0}: Component 106\n", solves[2]);
            Assert.Contains("Explode subcomponents: checked", solves[2]);
            Assert.Contains("  Component Children {0;0}: \n", solves[3]);
        }

        [Fact]
        public void SetupPluginTakesTheInputTypesOfTheSelectedPlugin()
        {
            // k is a Stairs made first so that 105 exists to select. Setup Plugin reads that
            // plug-in's input types and gives ci the numbered inputs 1 Object and 2 Points.
            string output = Host.Define(Parts + @"
k = Create Component
k.Component Item = ""Stairs; 71""
k.Main Part <- b2.Tekla Column
k.Point/s = (0,0,0); (1000,0,0)
solve
select 105
ci = Component Input
menu ci Setup Plugin
ci.1 Object <- b1.Tekla Beam
ci.2 Points = (0,0,0); (0,2000,0)
k2 = Create Component
k2.Component Item = ""Stairs; 71""
k2.Component Input <- ci.Plugin Input
d = Deconstruct Component
d.Tekla Component <- k2.Tekla Component
solve
tekla");

            Assert.Contains("  Plugin Input {0}: Plugin Input (2)", output);
            Assert.Contains("  Component Input Types {0;0}: Input 1 Object; Input 2 Points", output);
            Assert.Contains("  Component Input Objects {0;0;1}: (0,0,0); (0,2000,0)", output);
            // k2 (106) is made from ci alone and refers only to beam b1, which was given to input
            // 1.
            Assert.Equal($"[#{Id(output, "BEAM")}]", Host.Tekla(output).Single(o => o.Id == 106)["On"]);
        }

        [Fact]
        public void TheTeklaComponentParamTakesTheSelectionAPickOrAnUpstreamComponent()
        {
            // p takes the current selection of 105. The empty `select` clears the selection, so
            // q's Set Multiple takes the pick. r is fed from k. All three must give the same
            // connection.
            string output = Host.Define(EndPlate + @"
p = Tekla Component
select 105
menu p Set one Tekla Component
q = Tekla Component
select
pick 105
menu q Set Multiple Tekla Components
r = Tekla Component
r <- k.Tekla Component
solve").Replace("\r", "");

            Assert.Contains("p (Tekla Component):\n  Tekla Component {0}: Connection 105", output);
            Assert.Contains("q (Tekla Component):\n  Tekla Component {0}: Connection 105", output);
            Assert.Contains("r (Tekla Component):\n  Tekla Component {0}: Connection 105", output);
        }

        [Fact]
        public void AnItemTheCatalogLacksOrAConnectionWithoutMainPartMakesNothing()
        {
            // n names an item the catalog lacks and gets an error; m lacks its main part and gets
            // a remark. Neither inserts a connection.
            string output = Host.Define(Parts + @"
n = Create Component
n.Component Item = ""Nothing; 999""
n.Main Part <- b2.Tekla Column
m = Create Component
m.Component Item = ""End plate; 144""
m.Secondary Part/Parts <- b1.Tekla Beam
solve
tekla");

            Assert.Contains("  error: No component 'Nothing; 999' found in the component catalog.", output);
            Assert.Contains("m (Create Component):\n  Tekla Component {0}: \n  remark: Main input(s) are empty", output.Replace("\r", ""));
            Assert.DoesNotContain(Host.Tekla(output), o => o.Type == "Connection");
        }

        [Fact]
        public void AnAttributeWithoutAValueIsSkippedByCreateAndRefusedBySet()
        {
            // Neither tpl1 nor tpl2 carries an "=value".
            string output = Host.Define(Parts + @"
k = Create Component
k.Component Item = ""End plate; 144""
k.Main Part <- b2.Tekla Column
k.Secondary Part/Parts <- b1.Tekla Beam
k.Component Attributes = tpl1
solve
sa = Set Component Attribute
sa.Tekla Component <- k.Tekla Component
sa.Component Attributes = tpl2
d = Deconstruct Component
d.Tekla Component <- k.Tekla Component
solve");

            Assert.Contains("  Tekla Component {0}: Connection 105", output);
            // Set Component Attribute fails the solution on tpl2, while Create skips tpl1 and
            // still inserts connection 105.
            Assert.Contains("  error: Solution exception:Can't read the attribute \"tpl2\"", output);
            // Neither attribute appears among those read back.
            Assert.Contains("  Component Attributes {0}: group_no 0 position_type 0\n", output.Replace("\r", ""));
        }

        [Fact]
        public void APluginTakesOnlyInputOfItsCatalogInputTypes()
        {
            // Handrail is given without a number. w gives a Stairs plug-in a secondary part, which
            // its catalog input types do not take, so only the handrail on beam b1 is inserted.
            string output = Host.Define(Parts + @"
h = Create Component
h.Component Item = Handrail
h.Main Part <- b1.Tekla Beam
h.Point/s = (0,0,0); (1000,0,0)
solve
w = Create Component
w.Component Item = ""Stairs; 71""
w.Main Part <- b2.Tekla Column
w.Secondary Part/Parts <- b1.Tekla Beam
w.Point/s = (0,0,0); (1000,0,0)
solve
tekla");

            Assert.Contains("  error: System.Exception: Failed to insert Component # 0.", output);
            var component = Host.Tekla(output).Single(o => o.Type == "Component");
            Assert.Equal("Handrail", component["Name"]);
            Assert.Equal($"[#{Id(output, "BEAM")}]", component["On"]);
        }
    }
}
