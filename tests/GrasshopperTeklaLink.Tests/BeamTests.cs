/*
 * Checks the basic Create Steel Beam round trip: beams inserted with their ids, input changes that
 * modify the same beams or delete surplus ones, messages for bad input, and reading beams back
 * with Deconstruct Beam.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    public class BeamTests
    {
        /// <summary>
        /// Two beams from one component, solved and listed once; BeamFamilyTests reuse it. The
        /// tests expect ids 101 and 103 for these beams.
        /// </summary>
        internal const string TwoBeams = @"
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0); (0,3000,0)-(6000,3000,500)
b.Profile = HEA300
solve
tekla
";

        [Fact]
        public void CreateSteelBeamPutsBeamsInTekla()
        {
            string output = Host.Define(TwoBeams);

            var beams = Host.Tekla(output).Where(o => o.Type == "Beam").ToList();
            Assert.Equal(new[] { 101, 103 }, beams.Select(b => b.Id));
            Assert.All(beams, b => Assert.Equal("HEA300", b["Profile"]));
            Assert.All(beams, b => Assert.Equal("BEAM", b["Type"]));
            Assert.Equal("(6000,3000,500)", beams[1]["EndPoint"]);
            Assert.Contains("  Tekla Beam {0}: Beam 101; Beam 103", output);
        }

        [Fact]
        public void ChangedInputsModifyTheSameBeamsAndFewerDeleteTheRest()
        {
            // Listing 1, after the profile change, keeps ids 101 and 103. Listing 2, with one
            // curve, keeps only 101, shortened to end at 5000. With two curves again, the last
            // listing has two IPE200 beams, because the profile input still holds IPE200.
            string output = Host.Define(TwoBeams + @"
b.Profile = IPE200
solve
tekla
b.Curve = (0,0,0)-(5000,0,0)
solve
tekla
b.Curve = (0,0,0)-(5000,0,0); (0,1000,0)-(4000,1000,0)
solve
tekla");

            var modified = Host.Tekla(output, 1).Where(o => o.Type == "Beam").ToList();
            Assert.Equal(new[] { 101, 103 }, modified.Select(b => b.Id));
            Assert.All(modified, b => Assert.Equal("IPE200", b["Profile"]));
            var fewer = Host.Tekla(output, 2).Where(o => o.Type == "Beam").ToList();
            Assert.Equal(new[] { 101 }, fewer.Select(b => b.Id));
            Assert.Equal("(5000,0,0)", fewer[0]["EndPoint"]);
            Assert.Equal(2, Host.Tekla(output).Count(o => o.Type == "Beam" && o["Profile"] == "IPE200"));
        }

        [Fact]
        public void AnEmptyProfileOrAMissingPointGivesAMessageInsteadOfABeam()
        {
            // b has an empty profile and c has a curve that is a single point. Each is expected to
            // give its own insert error, and the model stays empty.
            string output = Host.Define(@"
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0)
b.Profile = """"
c = Create Steel Beam
c.Curve = (0,0,0)
c.Profile = HEA300
solve
tekla");

            Assert.Contains("  error: System.Exception: Failed to insert Beam # 0. The profile \"\" does not exist.", output);
            Assert.Contains("  error: System.Exception: Failed to insert Beam # 0. Check that input values are valid", output);
            Assert.Empty(Host.Tekla(output));
        }

        [Fact]
        public void DeconstructBeamReadsTheBeamsBack()
        {
            // Each beam's data comes out on its own branch, so {0;1} is the second beam with its
            // raised end point.
            string output = Host.Define(TwoBeams + "d = Deconstruct Beam\nd.Tekla Beam <- b.Tekla Beam\nsolve");

            Assert.Contains("  Curve {0;1}: LineCurve (0,3000,0)-(6000,3000,500)", output);
            Assert.Contains("  Profile {0;0}: HEA300", output);
            Assert.Contains("  Beam Type {0;1}: BEAM", output);
        }
    }
}
