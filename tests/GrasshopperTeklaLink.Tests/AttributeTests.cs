using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    public class AttributeTests
    {
        [Fact]
        public void PositionByNameOrNumberPlacesTheBeamAndExpandsBack()
        {
            string output = Host.Define(@"
po = Position
po.Position Plane = LEFT
po.Position Depth = 1
po.Position Rotation Offset = 15
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0)
b.Profile = HEA300
b.Position <- po.Position output
ep = Expand Position
ep.Position <- po.Position output
solve
tekla");

            var beam = Host.Tekla(output).Single(o => o.Type == "Beam");
            Assert.Equal("LEFT", beam["Position.Plane"]);
            Assert.Equal("FRONT", beam["Position.Depth"]);
            Assert.Contains("  Position Plane {0}: LEFT", output);
            Assert.Contains("  Position Rotation Offset {0}: 15", output);
        }

        [Fact]
        public void AValueTheEnumLacksGivesThePositionsOwnMessage()
        {
            string output = Host.Define("po = Position\npo.Position Plane = SIDEWAYS\nsolve");

            Assert.Contains("  error: Cannot convert the Plane input to a valid position value.", output);
        }
    }
}
