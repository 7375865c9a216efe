/*
 * Covers creating grids, grid planes, construction objects, surface treatments, surface objects
 * and base points, plus the display components that draw into the Tekla views. Model objects are
 * read from `tekla` listings through Host.Tekla. Drawings are read from the "views show:" block in
 * each listing, through the Views helper. Several tests solve twice to check whether an object is
 * changed in place or remade with a new id.
 */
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
            // Each axis takes the distinct sorted coordinates of the points. x gets 0, 6000, 12000
            // from the five values.
            string output = Host.Define(@"
g = Create Grid
g.Points = (12000,0,0); (0,4000,0); (6000,0,3000); (0,0,0); (6000,0,0)
g.Grid Label X = A B C
solve
tekla");

            var grid = Host.Tekla(output).Single();
            Assert.Equal("Grid", grid.Type);
            // A coordinate list is the first value followed by the spacings: 0, 6000, 12000 lists
            // as 0.00 6000.00 6000.00.
            Assert.Equal("0.00 6000.00 6000.00", grid["CoordinateX"]);
            Assert.Equal("0.00 4000.00", grid["CoordinateY"]);
            Assert.Equal("0.00 3000.00", grid["CoordinateZ"]);
            Assert.Equal("A B C", grid["LabelX"]);
            // Y and Z labels were not given: Y is numbered from 1, and Z gets the levels 0 and
            // +3000.
            Assert.Equal("1 2", grid["LabelY"]);
            Assert.Equal("0 +3000", grid["LabelZ"]);
        }

        [Fact]
        public void CreateGridPlaneTurnsEachGridPlaneUpToItsLine()
        {
            // Two lines give two grid planes, labelled A and 1. The second solve sets Swap Axes to
            // false and lists them again.
            string output = Host.Define(@"
gp = Create Grid Plane
gp.Grid Plane = (0,0,0)-(6000,0,0); (0,0,0)-(0,4000,0)
gp.Grid Label = A; 1
solve
tekla
gp.Swap Axes = false
solve
tekla");

            var planes = Host.Tekla(output, 0);
            Assert.Equal(new[] { "A", "1" }, planes.Select(p => p["LabelX"]));
            // Each plane is centred on its line, at the midpoints (3000,0,0) and (0,2000,0), and
            // extends half the line length (3000 and 2000) along its Y.
            Assert.Equal(new[] { "(3000,0,0)", "(0,2000,0)" }, planes.Select(p => p["Origin"]));
            // AxisX is the line direction turned a quarter turn in the XY plane: (1,0,0) becomes
            // (0,-1,0) and (0,1,0) becomes (1,0,0).
            Assert.Equal(new[] { "(0,-1,0)", "(1,0,0)" }, planes.Select(p => p["AxisX"]));
            Assert.Equal(new[] { "3000", "2000" }, planes.Select(p => p["ExtensionLeftY"]));
            Assert.Equal("50000", planes[0]["ExtensionLeftZ"]);
            var unswapped = Host.Tekla(output).First();
            // Without the swap, AxisX is vertical and the 50000 extension moves from Z to X.
            Assert.Equal("(0,0,1)", unswapped["AxisX"]);
            Assert.Equal("50000", unswapped["ExtensionLeftX"]);
            Assert.Null(unswapped["ExtensionLeftZ"]);
        }

        [Fact]
        public void CreateConstructionObjectMakesAControlObjectOfEachGeometry()
        {
            string output = Host.Define(@"
co = Create Construction Object
co.Control Object Geometry = (0,0,0); (0,0,0)-(1000,0,0); arc (0,0,0) (500,500,0) (1000,0,0); circle (0,0,0) (1000,1000,0) (2000,0,0); plane (0,0,0) <1,0,0> <0,1,0>; (0,0,0)-(1000,0,0)-(1000,1000,0)
co.Control Object Color = YELLOW
co.Control Object Line Type = 0
solve
tekla");

            // ToDictionary by type also asserts that no type occurs twice, so each of the six
            // geometries gives exactly one control object.
            var objects = Host.Tekla(output).ToDictionary(o => o.Type);
            Assert.Equal(new[] { "ControlArc", "ControlCircle", "ControlLine", "ControlPlane", "ControlPoint", "ControlPolycurve" }, objects.Keys.OrderBy(k => k));
            Assert.Contains(" Geometry=arc (0,0,0)-(500,500,0)-(1000,0,0) ", output);
            // The circle is given by three points, and Point1 holds its centre: (1000,0,0) is 1000
            // from each of the three.
            Assert.Equal("(1000,0,0)", objects["ControlCircle"]["Point1"]);
            Assert.Equal("(0,0,0)-(1000,0,0)", objects["ControlLine"]["Line"]);
            // The three-point polyline is listed as its two segments.
            Assert.Contains(" Geometry=(0,0,0)-(1000,0,0) (1000,0,0)-(1000,1000,0) ", output);
            Assert.Equal(new[] { "YELLOW", "YELLOW" }, new[] { objects["ControlPolycurve"]["Color"], objects["ControlLine"]["Color"] });
            // Line Type 0 lists as SOLID.
            Assert.Equal("SOLID", objects["ControlArc"]["LineType"]);
        }

        [Fact]
        public void GeometryThatNoControlObjectTakesGivesAnErrorAndNoObject()
        {
            // A vector gives no points for any control object to take.
            string output = Host.Define(@"
co = Create Construction Object
co.Control Object Geometry = <0,0,1>
solve
tekla");

            Assert.Contains("  error: Unable to extract points from supplied geometry.", output);
            Assert.Empty(Host.Tekla(output));
        }

        /// <summary>
        /// The treatment boundary lies at z=100, inside the slab's outline; the slab has no Profile
        /// set here.
        /// </summary>
        private const string SlabWithTreatment = @"
s = Create Slab
s.Boundary = (0,0,0)-(6000,0,0)-(6000,3000,0)-(0,3000,0)-(0,0,0)
st = Create Surface Treatment
st.Tekla Part <- s.Tekla Slab
st.Boundary = (100,100,100)-(1000,100,100)-(1000,1000,100)-(100,1000,100)-(100,100,100)
";

        [Fact]
        public void CreateSurfaceTreatmentPutsItOnThePartAndIsMadeAnewWhenThePartChangesOrIsAnother()
        {
            // Listing 0 is the first solve. Listing 1 follows a boundary change while Delete If
            // Input Is Modified is still on. Listing 2 follows a second change after the menu
            // turned it off. The last listing follows moving the treatment to slab o.
            string output = Host.Define(SlabWithTreatment + @"
st.Surface Direction = (100,100,100)-(100,1000,100)
st.Name = TOPPING
st.Surface Treatment Thickness = 20
st.Surface Treatment Type = TILE_SURFACE
st.Surface Treatment Color = CYAN
st.UDA = comment wet
solve
tekla
s.Boundary = (0,0,0)-(7000,0,0)-(7000,3000,0)-(0,3000,0)-(0,0,0)
solve
tekla
menu st Delete If Input Is Modified
s.Boundary = (0,0,0)-(8000,0,0)-(8000,3000,0)-(0,3000,0)-(0,0,0)
solve
tekla
o = Create Slab
o.Boundary = (0,0,0)-(6000,0,0)-(6000,3000,0)-(0,3000,0)-(0,0,0)
o.Profile = 300
solve
menu st.Tekla Part Disconnect
st.Tekla Part <- o.Tekla Slab
solve
tekla");

            var treatment = Host.Tekla(output, 0).Single(o => o.Type == "SurfaceTreatment");
            Assert.Equal("#101", treatment["Father"]);
            Assert.Contains(" Polygon=[(100,100,100); (1000,100,100); (1000,1000,100); (100,1000,100)] ", output);
            // EndPoint is the end of the Surface Direction line, (100,1000,100).
            Assert.Equal("(100,1000,100)", treatment["EndPoint"]);
            Assert.Equal("TOPPING", treatment["Name"]);
            Assert.Equal("20", treatment["Thickness"]);
            Assert.Equal(new[] { "TILE_SURFACE", "CYAN" }, new[] { treatment["Type"], treatment["Color"] });
            // "comment wet" with a space sets the same kind of UDA that "comment=edge" sets
            // elsewhere.
            Assert.Equal("wet", treatment["UDA.comment"]);
            int remade = Host.Tekla(output, 1).Single(o => o.Type == "SurfaceTreatment").Id;
            // With the option on, changing the father remade the treatment with a new id.
            Assert.NotEqual(treatment.Id, remade);
            Assert.Contains("Delete If Input Is Modified: unchecked", output);
            // With the option off, the next change keeps the remade treatment's id.
            Assert.Equal(remade, Host.Tekla(output, 2).Single(o => o.Type == "SurfaceTreatment").Id);
            // Profile 300 tells slab o apart from slab s.
            var other = Host.Tekla(output).Single(o => o.Type == "ContourPlate" && o["Profile"] == "300");
            Assert.Equal("#" + other.Id, Host.Tekla(output).Single(o => o.Type == "SurfaceTreatment")["Father"]);
            Assert.DoesNotContain("Failed to modify", output);
        }

        [Fact]
        public void CreateSurfaceObjectPutsTheSurfaceOnItsFather()
        {
            // Two meshes lie over two slabs, and both surfaces are first created with s as their
            // father.
            string output = Host.Define(@"
s = Create Slab
s.Boundary = (0,0,0)-(6000,0,0)-(6000,3000,0)-(0,3000,0)-(0,0,0)
s2 = Create Slab
s2.Boundary = (0,5000,0)-(6000,5000,0)-(6000,8000,0)-(0,8000,0)-(0,5000,0)
so = Create Surface Object
so.Father Part <- s.Tekla Slab
so.Surface = mesh (0,0,100)-(1000,0,100)-(1000,1000,100)-(0,1000,100)-(0,0,100); mesh (0,5000,100)-(1000,5000,100)-(1000,6000,100)-(0,6000,100)-(0,5000,100)
so.Name = FORM
so.Class = 5
so.Concrete Cover = 30
solve
so.Father Part <- s2.Tekla Slab
menu so Smart Auto Associate Surfaces
solve
tekla");

            Assert.Contains("Smart Auto Associate Surfaces: checked", output);
            // Turned on after creating, the surface over the second slab moves to it, with its values
            var model = Host.Tekla(output);
            // SurfaceAt finds a surface by the y of its first vertex and SlabAt finds a slab by
            // its first contour point, so the pairing does not depend on ids.
            TeklaObject SurfaceAt(string y) => model.Single(o => o.Type == "SurfaceObject" && o["Polymesh.Vertices"].StartsWith("[(0," + y + ",100)"));
            string SlabAt(string y) => "#" + model.Single(o => o.Type == "ContourPlate" && o["Contour"].StartsWith("[(0," + y + ",0)")).Id;
            Assert.Equal(SlabAt("0"), SurfaceAt("0")["Father"]);
            Assert.Equal(SlabAt("5000"), SurfaceAt("5000")["Father"]);
            var surface = SurfaceAt("5000");
            Assert.Contains(" Polymesh.Vertices=[(0,0,100); (1000,0,100); (1000,1000,100); (0,1000,100)] ", output);
            Assert.Equal("FORM", surface["Name"]);
            Assert.Equal("5", surface["Class"]);
            // Concrete Cover is stored in the UDA __CovThickFace.
            Assert.Equal("30", surface["UDA.__CovThickFace"]);
        }

        [Fact]
        public void CreateBasePointUpdatesTheSameBasePoint()
        {
            // The second solve moves the point and sets its angle. A single base point in the
            // listing shows it was updated and not added. The angle 90 in degrees is stored as
            // 1.571 radians.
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
        public void ABasePointTurnedToNorthIsAnUprightPlane()
        {
            string output = Host.Define(@"
bp = Create Base Point
bp.Name = BP1
bp.Location In Model Point = (1000,2000,0)
bp.Angle To North = 90
pl = Plane
pl <- bp.Base Point
solve");

            // The plane's normal stays Z up whatever the angle to north.
            Assert.Contains("  Plane {0}: O(1000, 2000, 0) Z(0, 0, 1)", output);
        }

        /// <summary>
        /// sb's Name is left to each test, to match or miss BP1.
        /// </summary>
        private const string BasePoint = @"
bp = Create Base Point
bp.Name = BP1
bp.Location In Model Point = (1000,2000,0)
bp.Angle To North = 90
solve
sb = Set Base Point
sb.Set In Model = true
";

        [Fact]
        public void SetBasePointSetsTheWorkPlaneToIt()
        {
            string output = Host.Define(BasePoint + "sb.Name = BP1\nsolve\ntekla");

            Assert.Contains("sb (Set Base Point):\n  Base Point {0}: BasePoint BP1 {1000, 2000, 0} 90", output);
            // With angle to north 90, the work plane sits at the base point location with
            // X=(0,1,0) and Y=(-1,0,0).
            Assert.Contains(" IsCurrentBasePoint=True\nwork plane: (1000,2000,0) X=(0,1,0) Y=(-1,0,0)\n", output);
        }

        [Fact]
        public void SetBasePointWithANameThatDoesNotExistWarnsAndLeavesTheWorkPlane()
        {
            string output = Host.Define(BasePoint + "sb.Name = BP9\nsolve\ntekla");

            Assert.Contains("sb (Set Base Point):\n  Base Point {0}: \n  warning: No matching Base point name in model", output);
            // A name that does not exist only warns and sets no work plane.
            Assert.DoesNotContain("work plane:", output);
        }

        [Fact]
        public void PointDisplayShowsColumnMarkersOrControlPoints()
        {
            // The default point type draws column markers, Beams of type COLUMN at each point.
            // Point Type 0 draws control points instead, and the last listing holds only those, so
            // the markers were removed.
            string output = Host.Define(@"
pd = Point Display
pd.Point = (0,0,0); (100,0,0)
solve
tekla
pd.Point Type = 0
solve
tekla");

            Assert.Contains("  Point {0}: (0,0,0); (100,0,0)", output);
            var markers = Host.Tekla(output, 0).Where(o => o.Type == "Beam").ToList();
            Assert.Equal(new[] { "(0,0,0)", "(100,0,0)" }, markers.Select(m => m["StartPoint"]));
            Assert.All(markers, m => Assert.Equal("COLUMN", m["Type"]));
            var points = Host.Tekla(output);
            Assert.Equal(new[] { "ControlPoint", "ControlPoint" }, points.Select(p => p.Type));
            Assert.Equal("(100,0,0)", points[1]["Point"]);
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

            // listings[1] and listings[2] follow the two `tekla` commands. An empty Text draws the
            // placeholder "* NO TEXT *" at the same point.
            string[] listings = output.Split(new[] { "\ntekla: " }, System.StringSplitOptions.None);
            Assert.Contains("views show: 2\n  PolyLine [(0,0,0); (0,0,1)] Color=(1,0,1,1) Width=1 Type=Solid\n  Text hello (0,0,1000) Color=(0.353,0.353,0.353,1)\n", listings[1]);
            Assert.Contains("views show: 2\n  PolyLine [(0,0,0); (0,0,1)] Color=(1,0,1,1) Width=1 Type=Solid\n  Text \"* NO TEXT *\" (0,0,1000)", listings[2]);
        }

        /// <summary>What the views show, as `tekla` lists it (the last listing by default).</summary>
        private static string Views(string output, int listing = -1)
        {
            // Splitting on "views show: " leaves the text before any block at index 0, so -1 picks
            // the last block through Length + listing (with 3 pieces that is index 2). The block
            // is cut at the next "tekla: " line, and the count that followed "views show: "
            // becomes its first line.
            string[] listings = output.Split(new[] { "\nviews show: " }, System.StringSplitOptions.None);
            return listings[listing < 0 ? listings.Length + listing : listing].Split(new[] { "\ntekla: " }, System.StringSplitOptions.None)[0].TrimEnd();
        }

        [Fact]
        public void PolylineDisplayDrawsThePolylineAndRedrawGraphicsReplacesIt()
        {
            string output = Host.Define(@"
pd = Polyline Display
pd.Curve = (0,0,0)-(1000,0,0)-(1000,1000,0)
pd.Polyline Thickness = 3
solve
menu pd Redraw Graphics
tekla");

            // Redraw Graphics replaces the drawing, so the polyline appears once and the count is
            // 1.
            Assert.Equal("1\n  PolyLine [(0,0,0); (1000,0,0); (1000,1000,0)] Color=(1,0,1,1) Width=3 Type=DASHDOT", Views(output));
        }

        [Fact]
        public void MeshDisplayDrawsTheMeshAndDoubleClickRedrawsIt()
        {
            string output = Host.Define(@"
md = Mesh Display
md.Mesh To Display = mesh (0,0,0)-(1000,0,0)-(1000,1000,0)-(0,1000,0)-(0,0,0)
solve
dblclick md
tekla");

            // The quad mesh is drawn as 2 triangles over its four vertices.
            Assert.Equal("2\n  PolyLine [(0,0,0); (0,0,1)] Color=(1,0,1,1) Width=1 Type=DASHDOT\n" +
                "  Mesh 2 triangles [(0,0,0); (1000,0,0); (1000,1000,0); (0,1000,0)] Color=(1,0,1,0.498)", Views(output));
        }

        [Fact]
        public void ColorDisplayColoursTheObjects()
        {
            string output = Host.Define(@"
co = Create Construction Object
co.Control Object Geometry = (0,0,0); (100,0,0)
cd = Color Display
cd.Tekla Model Object <- co.Tekla Control Object
cd.Display Color = Red
solve
tekla");

            // The two control points are 101 and 102: control objects take one id each, unlike
            // parts.
            Assert.Equal("2\n  Color #101 (1,0,0,1)\n  Color #102 (1,0,0,1)", Views(output));
        }

        [Fact]
        public void DistanceDisplayDrawsADimensionBetweenTheTwoPoints()
        {
            string output = Host.Define(@"
dd = Distance Display
dd.Start Point = (0,0,0)
dd.End Point = (3000,0,0)
dd.Mark Offset = 500
solve
tekla");

            // Mark Offset 500 moves the dimension line to y=-500, with legs back to both points,
            // and writes the length 3000 at the midpoint (1500,-500,0).
            Assert.Equal("2\n  PolyLine [(0,0,0); (0,-500,0); (3000,-500,0); (3000,0,0)] Color=(0.353,0.353,0.353,1) Width=1 Type=Solid\n" +
                "  Text 3000 (1500,-500,0) Color=(0.353,0.353,0.353,1)", Views(output));
        }

        [Fact]
        public void PickedPointsLinesAndPolylinesBecomeControlObjectsThatDoubleClickRemakes()
        {
            string output = Host.Define(@"
pt = Tekla Point
pick (0,0,0); (500,500,0)
menu pt Set Multiple Tekla Points
ln = Tekla Line
pick (0,0,0); (1000,0,0)
pick (0,1000,0); (1000,1000,0)
menu ln Set Multiple Tekla Lines
pl = Tekla Polyline
pick (0,0,0); (1000,0,0); (1000,1000,0)
menu pl Set one Tekla Polyline
solve
dblclick ln
solve
tekla");

            Assert.Contains("  Tekla Point {0}: ControlPoint 101; ControlPoint 102", output);
            Assert.Contains("  Tekla Line {0}: ControlLine 103; ControlLine 104", output);
            Assert.Contains("  Tekla Polyline {0}: ControlPolycurve 105", output);
            Assert.Contains("  Tekla Line {0}: ControlLine 106; ControlLine 107", output);
            var objects = Host.Tekla(output);
            Assert.Equal(new[] { 101, 102, 105, 106, 107 }, objects.Select(o => o.Id));
            // objects[4] is 107, remade from the second picked line.
            Assert.Equal("(0,1000,0)-(1000,1000,0)", objects[4]["Line"]);
        }

        [Fact]
        public void ControlObjectParamsTakeTheirTypeFromTheSelectionPicksAndUpstream()
        {
            string output = Host.Define(@"
co = Create Construction Object
co.Control Object Geometry = (0,0,0)
solve
cl = Create Construction Object
cl.Control Object Geometry = (0,0,0)-(1000,0,0)
solve
cp = Tekla Control Point
select 101; 102
menu cp Set Multiple
ln = Tekla Control Line
pick 102
menu ln Set one
up = Tekla Control Point
up <- ln
solve");

            Assert.Contains("cp (Tekla Control Point):\n  Tekla Control Point {0}: ControlPoint 101\n", output);
            Assert.Contains("ln (Tekla Control Line):\n  Tekla Control Line {0}: ControlLine 102\n", output);
            Assert.Contains("  error: Tekla Control Point param: Input object of type Tekla Line could not be converted to Tekla Point", output);
        }

        [Fact]
        public void APickedTeklaLineOrAConstructionLineIsTheCurveOfABeam()
        {
            string output = Host.Define(@"
ln = Tekla Line
pick (0,0,0); (6000,0,0)
menu ln Set one Tekla Line
cl = Create Construction Object
cl.Control Object Geometry = (0,3000,0)-(6000,3000,0)
b = Create Steel Beam
b.Curve <- ln
b.Curve <- cl.Tekla Control Object
b.Profile = HEA300
solve
tekla");

            Assert.DoesNotContain("Data conversion failed", output);
            // The picked Tekla Line and the construction line both convert to beam curves, giving
            // beams that start at (0,0,0) and (0,3000,0).
            Assert.Equal(new[] { "(0,0,0)", "(0,3000,0)" }, Host.Tekla(output).Where(o => o.Type == "Beam").Select(b => b["StartPoint"]));
        }

        [Fact]
        public void ATeklaLineOrPolylineParamTakesTheSameControlObjectTwice()
        {
            string output = Host.Define(@"
ln = Tekla Line
pick (0,0,0); (1000,0,0)
menu ln Set one Tekla Line
l3 = Tekla Line
l3 <- ln
l2 = Tekla Line
l2 <- ln
l2 <- l3
pl = Tekla Polyline
pick (0,0,0); (1000,0,0); (1000,1000,0)
menu pl Set one Tekla Polyline
p3 = Tekla Polyline
p3 <- pl
p2 = Tekla Polyline
p2 <- pl
p2 <- p3
solve");

            Assert.DoesNotContain("error:", output);
            Assert.Contains("l2 (Tekla Line):\n  Tekla Line {0}: ControlLine 101; ControlLine 101\n", output.Replace("\r", ""));
            Assert.Contains("p2 (Tekla Polyline):\n  Tekla Polyline {0}: ControlPolycurve 102; ControlPolycurve 102", output.Replace("\r", ""));
        }
    }
}
