/*
 * Checks the context menu actions that creating components share, using Create Steel Beam:
 * regenerating, zooming, baking, deleting, running in the background and deleting on empty input.
 * Most tests start from BeamTests.TwoBeams, which the ids show creates beams 101 and 103, and
 * compare the beam ids in a `tekla` listing.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>The context menu that every object-creating component shares.</summary>
    public class CreateMenuTests
    {
        /// <summary>
        /// listing is passed on to Host.Tekla: -1 means the last listing, and 0 and up pick earlier
        /// ones.
        /// </summary>
        private static int[] BeamIds(string output, int listing = -1) =>
            Host.Tekla(output, listing).Where(o => o.Type == "Beam").Select(o => o.Id).ToArray();

        [Fact]
        public void RegenerateAndDoubleClickFindTheSameBeamsThroughTheirGuids()
        {
            string output = Host.Define(BeamTests.TwoBeams + "menu b Regenerate Objects\ndblclick b\ntekla");

            // The ids stay 101 and 103 after Regenerate and a double click, so the existing beams
            // are found again and not inserted anew.
            Assert.Equal(new[] { 101, 103 }, BeamIds(output));
        }

        [Fact]
        public void ZoomToTeklaObjectsSelectsTheBeamsInTekla()
        {
            string output = Host.Define(BeamTests.TwoBeams + @"
menu b Zoom To Tekla Objects
p = Tekla Model Object
menu p Set Multiple Model Objects
solve");

            Assert.Contains("  Tekla Model Object {0}: Beam 101; Beam 103", output);
        }

        [Fact]
        public void DeleteRemovesTheBeamsButNotThoseBaked()
        {
            // Baking detaches 101 and 103 from b, so the IPE200 solve makes new beams 105 and 107,
            // and Delete removes only those two.
            string output = Host.Define(BeamTests.TwoBeams + @"
menu b Bake To Tekla
b.Profile = IPE200
solve
menu b Delete tekla beams in Tekla
solve
tekla");

            Assert.Contains("  Tekla Beam {0}: Beam 105; Beam 107", output);
            Assert.Equal(new[] { 101, 103 }, BeamIds(output));
            // After the delete, the last solve prints b's heading with no output lines before the
            // listing.
            Assert.EndsWith("b (Create Steel Beam):", output.Substring(0, output.LastIndexOf("\ntekla:")).TrimEnd());
        }

        [Fact]
        public void RunInBackgroundOffSolvesInTheForeground()
        {
            string output = Host.Define("b = Create Steel Beam\nmenu b Run In Background\nb.Curve = (0,0,0)-(6000,0,0)\nsolve");

            Assert.Contains("Run In Background: unchecked", output);
            Assert.Contains("  Tekla Beam {0}: Beam 101", output);
        }

        [Fact]
        public void AnEmptyInputDeletesTheBeamsOnlyWithDeleteIfInputIsEmpty()
        {
            string output = Host.Define(BeamTests.TwoBeams + @"
b.Curve =
solve
tekla
menu b Delete If Input Is Empty
solve
tekla");

            // Listing 1 follows the empty solve without the option, and both beams are still
            // there; after the option is checked, the last listing has none.
            Assert.Equal(new[] { 101, 103 }, BeamIds(output, 1));
            Assert.Contains("Delete If Input Is Empty: checked", output);
            Assert.Contains("Main input(s) are empty. Any previously generated objects were deleted from the Tekla model.", output);
            Assert.Empty(BeamIds(output));
        }
    }
}
