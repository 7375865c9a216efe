/*
 * Checks that the Tekla Model Object and Tekla Beam parameters fill in three ways: from the
 * current selection through a menu item, from picked objects, and from an upstream component's
 * output, each ending up with the expected beams.
 */
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>The Tekla Model Object and Tekla Beam parameters.</summary>
    public class ParamTests
    {
        [Fact]
        public void TheParamsTakeTheSelectionAPickOrAnUpstreamComponent()
        {
            string output = Host.Define(BeamTests.TwoBeams + @"
p = Tekla Model Object
select 103
menu p Set one Model Object
q = Tekla Beam
select
pick 101; 103
menu q Set Multiple Beams
r = Tekla Beam
r <- b.Tekla Beam
solve");

            Assert.Contains("p (Tekla Model Object):\n  Tekla Model Object {0}: Beam 103", output.Replace("\r", ""));
            Assert.Contains("q (Tekla Beam):\n  Tekla Beam {0}: Beam 101; Beam 103", output.Replace("\r", ""));
            Assert.Contains("r (Tekla Beam):\n  Tekla Beam {0}: Beam 101; Beam 103", output.Replace("\r", ""));
        }
    }
}
