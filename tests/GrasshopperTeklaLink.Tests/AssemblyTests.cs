using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>Assemblies and cast units: create, add to, get and deconstruct.</summary>
    public class AssemblyTests
    {
        /// <summary>
        /// A column, two beams (the beam's two curves make two parts) and a plate, each solved into
        /// the model with an assembly of its own.
        /// </summary>
        private const string Parts = @"
c = Create Steel Column
c.Curve = (0,0,0)-(0,0,3000)
c.Profile = HEB200
b = Create Steel Beam
b.Curve = (0,0,3000)-(6000,0,3000); (0,0,1500)-(3000,0,1500)
b.Profile = IPE200
p = Create Plate
p.Boundary = (0,-100,3000)-(200,-100,3000)-(200,100,3000)-(0,100,3000)-(0,-100,3000)
p.Profile = PL10
solve
";

        /// <summary>
        /// FRAME takes the column as main part and both beams as secondaries; by default the beams'
        /// own assemblies join as sub-assemblies, not as parts.
        /// </summary>
        private const string Frame = Parts + @"
a = Create Assembly
a.Assembly Main Part <- c.Tekla Column
a.Assembly Secondaries <- b.Tekla Beam
a.Assembly Name = FRAME
solve
";

        /// <summary>
        /// "#ID" is how a listed object's references to other model objects read, so this compares
        /// directly with values such as MainPart.
        /// </summary>
        private static string Ref(TeklaObject o) => "#" + o.Id;

        /// <summary>
        /// A column is a Beam object whose Type is COLUMN, so type and part type together tell
        /// columns from beams.
        /// </summary>
        private static List<TeklaObject> Of(List<TeklaObject> model, string type, string partType = null) =>
            model.Where(o => o.Type == type && (partType == null || o["Type"] == partType)).ToList();

        /// <summary>The assembly whose main part is the object.</summary>
        private static TeklaObject AssemblyOf(List<TeklaObject> model, TeklaObject part) =>
            model.Single(o => o.Type == "Assembly" && o["MainPart"] == Ref(part));

        [Fact]
        public void CreateAssemblyTakesTheBeamsAssembliesAsSubAssemblies()
        {
            var model = Host.Tekla(Host.Define(Frame + "tekla"));

            var frame = model.Single(o => o["Name"] == "FRAME");
            Assert.Equal(Ref(Of(model, "Beam", "COLUMN").Single()), frame["MainPart"]);
            var beamAssemblies = Of(model, "Beam", "BEAM").Select(b => Ref(AssemblyOf(model, b)));
            Assert.Equal("[" + string.Join("; ", beamAssemblies) + "]", frame["SubAssemblies"]);
            // FRAME, the two beams' assemblies and the plate's own assembly.
            Assert.Equal(4, model.Count(o => o.Type == "Assembly"));

            // On a new solve the assembly holds just the parts it is given: beam 105, dropped from the input, leaves it
            string output = Host.Define(@"
c = Create Steel Column
c.Curve = (0,0,0)-(0,0,3000)
solve
b = Create Steel Beam
b.Curve = (0,0,3000)-(4000,0,3000); (0,0,1500)-(2500,0,1500)
solve
s = Tekla Beam
pick 103; 105
menu s Set Multiple
a = Create Assembly
a.Assembly Main Part <- c.Tekla Column
a.Assembly Secondaries <- s
solve
tekla
pick 103
menu s Set Multiple
solve
tekla");
            // Index 0 is the model listed by the first "tekla"; without an index the last listing
            // is read.
            var before = Host.Tekla(output, 0);
            var after = Host.Tekla(output);
            // Column 101 and beams 103 and 105; the second pick drops 105 from the Set Multiple
            // input.
            string Own(List<TeklaObject> m, int id) => Ref(AssemblyOf(m, m.Single(o => o.Id == id)));
            Assert.Equal(new[] { $"[{Own(before, 103)}; {Own(before, 105)}]", $"[{Own(after, 103)}]" },
                new[] { before, after }.Select(m => AssemblyOf(m, m.Single(o => o.Id == 101))["SubAssemblies"]));
        }

        [Fact]
        public void AsPartsTheBeamsJoinTheAssemblyAndAMissingMainPartGivesNone()
        {
            string output = Host.Define(Parts + @"
a = Create Assembly
menu a Create assemblies with Tekla Structures
a.Assembly Main Part <- c.Tekla Column
a.Assembly Secondaries <- b.Tekla Beam
n = Create Assembly
n.Assembly Secondaries <- p.Tekla Plate
solve
tekla");

            // The menu item toggles from its default, so Create Assembly adds parts as secondaries
            // from here on.
            Assert.Contains("Create assemblies with Tekla Structures: unchecked", output);
            var model = Host.Tekla(output);
            var beams = Of(model, "Beam", "BEAM");
            var frame = AssemblyOf(model, Of(model, "Beam", "COLUMN").Single());
            Assert.Equal("[" + string.Join("; ", beams.Select(Ref)) + "]", frame["Secondaries"]);
            // Only FRAME and the plate's own assembly; n, lacking a main part, makes none and only
            // remarks.
            Assert.Equal(2, model.Count(o => o.Type == "Assembly"));
            Assert.Contains("n (Create Assembly):\n  Tekla Assembly {0}: \n  remark: Main input(s) are empty", output.Replace("\r", ""));
        }

        [Fact]
        public void CreateCastUnitMakesAPrecastAssemblyOfConcreteParts()
        {
            string output = Host.Define(@"
c = Create Concrete Column
c.Curve = (0,0,0)-(0,0,3000)
c.Profile = 400*400
b = Create Concrete Beam
b.Curve = (0,0,3000)-(6000,0,3000)
b.Profile = 300*500
solve
u = Create Cast Unit
u.Assembly Main Part <- c.Tekla Column
u.Assembly Secondaries <- b.Tekla Beam
u.Assembly Name = CU
d = Deconstruct Assembly
d.Tekla Assembly <- u.Tekla Cast Unit
solve
tekla");

            var model = Host.Tekla(output);
            // Single also asserts that the cast unit is the only assembly listed.
            var unit = model.Single(o => o.Type == "Assembly");
            Assert.Equal(Ref(Of(model, "Beam", "COLUMN").Single()), unit["MainPart"]);
            Assert.Equal("[" + Ref(Of(model, "Beam", "BEAM").Single()) + "]", unit["Secondaries"]);
            Assert.Contains("  Assembly Type {0}: PRECAST_ASSEMBLY", output);
        }

        [Fact]
        public void ASecondaryAlreadyInAnotherAssemblyLeavesIt()
        {
            var model = Host.Tekla(Host.Define(Frame + @"
x = Create Cast Unit
x.Assembly Main Part <- p.Tekla Plate
x.Assembly Secondaries <- b.Tekla Beam
solve
tekla"));

            var beams = Of(model, "Beam", "BEAM");
            var unit = AssemblyOf(model, Of(model, "ContourPlate").Single());
            Assert.Equal("[" + string.Join("; ", beams.Select(Ref)) + "]", unit["Secondaries"]);
            var frame = model.Single(o => o["Name"] == "FRAME");
            // Both beam assemblies left FRAME for the cast unit, so FRAME lists no sub-assemblies.
            Assert.Null(frame["SubAssemblies"]);
            Assert.Equal(2, model.Count(o => o.Type == "Assembly"));

            // As sub-assemblies, a secondary part of another assembly leaves it and joins in an assembly of its own
            model = Host.Tekla(Host.Define(@"
c1 = Create Steel Column
c1.Curve = (0,0,0)-(0,0,3000)
c2 = Create Steel Column
c2.Curve = (8000,0,0)-(8000,0,3000)
b1 = Create Steel Beam
b1.Curve = (0,0,3000)-(4000,0,3000)
b2 = Create Steel Beam
b2.Curve = (0,0,1500)-(2500,0,1500)
solve
a = Create Assembly
menu a Create assemblies with Tekla Structures
a.Assembly Main Part <- c1.Tekla Column
a.Assembly Secondaries <- b1.Tekla Beam
a.Assembly Secondaries <- b2.Tekla Beam
a.Assembly Name = FIRST
solve
a2 = Create Assembly
a2.Assembly Main Part <- c2.Tekla Column
a2.Assembly Secondaries <- b1.Tekla Beam
a2.Assembly Name = SECOND
solve
tekla"));
            // Parts are told apart by start point: (0,0,0) is c1, (8000,0,0) c2, (0,0,3000) b1 and
            // (0,0,1500) b2.
            TeklaObject At(string start) => model.Single(o => o["StartPoint"] == start);
            var first = model.Single(o => o["Name"] == "FIRST");
            var second = model.Single(o => o["Name"] == "SECOND");
            Assert.Equal(new[] { Ref(At("(0,0,0)")), "[" + Ref(At("(0,0,1500)")) + "]", Ref(At("(8000,0,0)")), "[" + Ref(AssemblyOf(model, At("(0,0,3000)"))) + "]" },
                new[] { first["MainPart"], first["Secondaries"], second["MainPart"], second["SubAssemblies"] });
        }

        [Fact]
        public void DeconstructAssemblyGivesTheMainPartAndSubAssemblies()
        {
            string output = Host.Define(Frame + "d = Deconstruct Assembly\nd.Tekla Assembly <- a.Tekla Assembly\nsolve\ntekla");

            var model = Host.Tekla(output);
            var column = Of(model, "Beam", "COLUMN").Single();
            var beams = Of(model, "Beam", "BEAM");
            Assert.Contains("  Assembly Name {0}: FRAME", output);
            Assert.Contains("  Assembly Type {0}: STEEL_ASSEMBLY", output);
            Assert.Contains($"  Main Part {{0}}: Beam {column.Id}", output);
            // The beams were added as sub-assemblies, so Secondaries gives their assemblies while
            // Assembly gives all parts, main part first.
            Assert.Contains("  Secondaries {0;0}: " + string.Join("; ", beams.Select(b => "Assembly " + AssemblyOf(model, b).Id)), output);
            Assert.Contains("  Assembly {0;0}: " + string.Join("; ", beams.Prepend(column).Select(o => "Beam " + o.Id)), output);
        }

        [Fact]
        public void GetAssemblyGivesTheOwnAssemblyAtLevelZeroAndTheParentAtOne()
        {
            string output = Host.Define(Frame + "g = Get Assembly\ng.Tekla Model Object <- b.Tekla Beam\ng.Assembly Level = 0; 1\nsolve\ntekla");

            var model = Host.Tekla(output);
            var beams = Of(model, "Beam", "BEAM");
            var frame = model.Single(o => o["Name"] == "FRAME");
            // Level 0 gives the beam's own assembly, level 1 FRAME, which holds it.
            Assert.Contains($"  Tekla Assembly {{0}}: Assembly {AssemblyOf(model, beams[0]).Id}; Assembly {frame.Id}", output);
        }

        [Fact]
        public void AnAssemblyLevelAboveTheTopGivesNothingAndANegativeOneCountsFromTheTop()
        {
            string output = Host.Define(Frame + "g = Get Assembly\ng.Tekla Model Object <- b.Tekla Beam\ng.Assembly Level = 2; -1\nsolve\ntekla");

            var frame = Host.Tekla(output).Single(o => o["Name"] == "FRAME");
            // Level 2 is above FRAME, the top, so it gives null; -1 gives the top itself.
            Assert.Contains($"  Tekla Assembly {{0}}: <null>; Assembly {frame.Id}", output);
        }

        [Fact]
        public void AddToAssemblyPutsThePlateInTheAssembly()
        {
            var model = Host.Tekla(Host.Define(Frame + @"
ad = Add To Assembly
ad.Tekla Assembly <- a.Tekla Assembly
ad.Tekla Assemblable/Assembly <- p.Tekla Plate
solve
tekla"));

            var frame = model.Single(o => o["Name"] == "FRAME");
            Assert.Equal("[" + Ref(Of(model, "ContourPlate").Single()) + "]", frame["Secondaries"]);
            // The plate's own assembly is gone once the plate is a part of FRAME, leaving FRAME
            // and the two beam assemblies.
            Assert.Equal(3, model.Count(o => o.Type == "Assembly"));
        }

        [Fact]
        public void AsSubAssembliesThePlatesAssemblyJoinsAndAnAssemblyIsNotAddedToItselfAtAnyDepth()
        {
            string output = Host.Define(Frame + @"
ad = Add To Assembly
menu ad Create assemblies with Tekla Structures
ad.Tekla Assembly <- a.Tekla Assembly
ad.Tekla Assemblable/Assembly <- p.Tekla Plate
self = Add To Assembly
self.Tekla Assembly <- a.Tekla Assembly
self.Tekla Assemblable/Assembly <- a.Tekla Assembly
g = Get Assembly
g.Tekla Model Object <- b.Tekla Beam
loop = Add To Assembly
loop.Tekla Assembly <- g.Tekla Assembly
loop.Tekla Assemblable/Assembly <- a.Tekla Assembly
solve
top = Get Assembly
top.Tekla Model Object <- b.Tekla Beam
top.Assembly Level = -1
d = Deconstruct Assembly
d.Tekla Assembly <- a.Tekla Assembly
solve
tekla");

            // For Add To Assembly the default is the other way round, so toggling it adds the
            // plate's assembly as a sub-assembly.
            Assert.Contains("Create assemblies with Tekla Structures: checked", output);
            var model = Host.Tekla(output);
            var frame = model.Single(o => o["Name"] == "FRAME");
            var subAssemblies = Of(model, "Beam", "BEAM").Concat(Of(model, "ContourPlate")).Select(o => Ref(AssemblyOf(model, o)));
            Assert.Equal("[" + string.Join("; ", subAssemblies) + "]", frame["SubAssemblies"]);
            Assert.Equal(4, model.Count(o => o.Type == "Assembly"));
            // top gives FRAME for both beams; neither self nor loop changed FRAME, since each
            // would put FRAME inside itself.
            Assert.Contains($"  Tekla Assembly {{0}}: Assembly {frame.Id}; Assembly {frame.Id}\n", output.Replace("\r", ""));
            Assert.Contains("  Assembly Name {0}: FRAME", output);
        }
    }
}
