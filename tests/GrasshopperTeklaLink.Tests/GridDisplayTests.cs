using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>Grids, construction objects, surface treatments and objects, base points and what the Tekla views show.</summary>
    public class GridDisplayTests
    {
        [Fact]
        public void CreateGridPutsOneGridOfTheDistinctSortedCoordinatesInTekla()
        {
            string output = Host.Define(@"
g = Create Grid
g.Points = (12000,0,0); (0,4000,0); (6000,0,3000); (0,0,0); (6000,0,0)
g.Grid Label X = A B C
solve
tekla");

            var grid = Host.Tekla(output).Single();
            Assert.Equal("Grid", grid.Type);
            Assert.Equal("0.00 6000.00 6000.00", grid["CoordinateX"]);
            Assert.Equal("0.00 4000.00", grid["CoordinateY"]);
            Assert.Equal("0.00 3000.00", grid["CoordinateZ"]);
            Assert.Equal("A B C", grid["LabelX"]);
            Assert.Equal("1 2", grid["LabelY"]);
            Assert.Equal("0 +3000", grid["LabelZ"]);
        }

        [Fact]
        public void CreateBasePointUpdatesTheSameBasePoint()
        {
            string output = Host.Define(@"
bp = Create Base Point
bp.Name = BP1
bp.Location In Model Point = (1000,2000,0)
solve
bp.Location In Model Point = (1000,2500,0)
bp.Angle To North = 90
solve
tekla");

            Assert.Contains("  Base Point {0}: BasePoint BP1 {1000, 2000, 0} 0", output);
            Assert.Contains("  Base Point {0}: BasePoint BP1 {1000, 2500, 0} 90", output);
            Assert.Contains("base points: 1\n  BasePoint Guid=", output);
            Assert.Contains(" Name=BP1 LocationInModelX=1000 LocationInModelY=2500 AngleToNorth=1.571\n", output);
        }

        [Fact]
        public void TextDisplayDrawsItsTextInTheViewsAndRedrawingReplacesIt()
        {
            string output = Host.Define(@"
t = Text Display
t.Location Point = (0,0,1000)
t.Text = hello
solve
tekla
t.Text =
solve
tekla");

            string[] listings = output.Split(new[] { "\ntekla: " }, System.StringSplitOptions.None);
            Assert.Contains("views show: 2\n  PolyLine [(0,0,0); (0,0,1)] Color=(1,0,1,1) Width=1 Type=Solid\n  Text hello (0,0,1000) Color=(0.353,0.353,0.353,1)\n", listings[1]);
            Assert.Contains("views show: 2\n  PolyLine [(0,0,0); (0,0,1)] Color=(1,0,1,1) Width=1 Type=Solid\n  Text \"* NO TEXT *\" (0,0,1000)", listings[2]);
        }
    }
}
