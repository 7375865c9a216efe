/*
 * Drives gh-host through Host.Define with short text definitions that create, modify, deconstruct
 * and bake items, shapes and profiles. Each test then checks the printed component outputs, the
 * catalog additions and the objects that Host.Tekla parses from a `tekla` listing. Every test
 * starts its own gh-host with a fresh home folder, so catalog entries and settings never carry
 * over from one test to the next. Tests that reuse CubeItems append their own lines after its
 * solve.
 */
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>Items, shapes, profiles and profile contours.</summary>
    public class ItemTests
    {
        /// <summary>
        /// One Create Concrete Item with two locations and one profile, so every test built on it
        /// starts with two items.
        /// </summary>
        private const string CubeItems = @"
i = Create Concrete Item
i.Item Location = (0,0,0); (0,2000,0)
i.Profile = CUBE100
solve
";

        [Fact]
        public void CreateItemMakesAShapeOfTheBoxAndPlacesIt()
        {
            string output = Host.Define(@"
de = Deforming Attributes
de.Start Point Offset X = 25
de.End Point Offset Z = -40
i = Create Item
i.Item Geometry = box (0,0,0) (1000,500,300)
i.Item Location = (0,0,0)
i.Deforming Attributes <- de.Deforming Attributes
solve
tekla");

            // Single fails unless exactly one Brep is listed, so this also checks that only one
            // item was made.
            var item = Host.Tekla(output).Single(o => o.Type == "Brep");
            Assert.Equal("(0,0,0)", item["StartPoint"]);
            Assert.Equal("S235JR", item["Material"]);
            // The box becomes a catalog shape of its own, named by the item's Profile value and
            // sized 1000 x 500 x 300 like the box.
            Assert.Contains($"catalog adds: 1\n  shape {item["Profile"]} 1000 x 500 x 300", output);
            // The component prints the same ID that the listing gives the item.
            Assert.Contains("  Tekla Item {0}: Brep " + item.Id, output);
            // The item gets the deforming offsets a beam gets
            Assert.Equal(new[] { "25", "-40" }, new[] { item["StartPointOffset.Dx"], item["EndPointOffset.Dz"] });
        }

        [Fact]
        public void CreateConcreteItemPlacesACatalogShape()
        {
            string output = Host.Define(CubeItems + "tekla");

            var items = Host.Tekla(output).Where(o => o.Type == "Brep").ToList();
            // The items follow the order of the locations in the input.
            Assert.Equal(new[] { "(0,0,0)", "(0,2000,0)" }, items.Select(i => i["StartPoint"]));
            Assert.All(items, i => Assert.Equal("CUBE100", i["Profile"]));
            // Create Concrete Item gives C30/37, where Create Item gives S235JR.
            Assert.All(items, i => Assert.Equal("C30/37", i["Material"]));
        }

        [Fact]
        public void ModifyItemMovesTheItemItIsGiven()
        {
            string output = Host.Define(CubeItems + @"
m = Modify Item
m.Tekla Item <- i.Tekla Item
m.Item Location = (500,0,0)
solve
tekla");

            var items = Host.Tekla(output).Where(o => o.Type == "Brep").ToList();
            // One location is applied to both items, so both now start at (500,0,0).
            Assert.Equal(new[] { "(500,0,0)", "(500,0,0)" }, items.Select(i => i["StartPoint"]));
            // The search starts at m's own section, so the IDs matched are what Modify Item passes
            // on, not i's earlier output.
            Assert.Contains("  Tekla Item {0}: " + string.Join("; ", items.Select(i => "Brep " + i.Id)), output.Substring(output.IndexOf("m (Modify Item)")));
        }

        [Fact]
        public void DeconstructItemGivesItsLineAndShape()
        {
            string output = Host.Define(CubeItems + @"
d = Deconstruct Item
d.Tekla Item <- i.Tekla Item
solve");

            // Both items are printed under the path {0;1}.
            Assert.Contains("  Line {0;1}: Line (L:1000)", output);
            Assert.Contains("  Profile {0;1}: CUBE100", output);
        }

        [Fact]
        public void CreateShapeAddsTheNamedShapeToTheCatalog()
        {
            string output = Host.Define(@"
sh = Create Shape
sh.Shape Geometry = box (0,0,0) (400,400,400)
sh.Shape Name = BOX1
solve
tekla");

            Assert.Contains("  Shape {0}: BOX1", output);
            // A single box of 400 per side becomes one catalog shape named BOX1.
            Assert.Contains("catalog adds: 1\n  shape BOX1 400 x 400 x 400", output);
        }

        [Fact]
        public void CreateShapeReplacesItsRenamedShapeUnlessItKeepsAll()
        {
            string output = Host.Define(@"
sh = Create Shape
sh.Shape Geometry = box (0,0,0) (400,400,400)
sh.Shape Name = BOX1
solve
sh.Shape Name = BOX2
solve
tekla
menu sh Keep all inserted shapes
sh.Shape Name = BOX3
solve
tekla");

            // The count of 1 and the newline right after BOX2 show that the rename replaced BOX1
            // instead of adding a second shape.
            Assert.Contains("catalog adds: 1\n  shape BOX2 400 x 400 x 400\n", output);
            // With Keep all inserted shapes set, the rename to BOX3 keeps BOX2, so the count rises
            // to 2.
            Assert.Contains("catalog adds: 2\n  shape BOX2 400 x 400 x 400\n  shape BOX3 400 x 400 x 400", output);
        }

        [Fact]
        public void BakingKeepsTheItemsShapeNameOrBakesACopyOfTheShape()
        {
            string output = Host.Define(@"
c = Create Concrete Item
c.Item Location = (0,0,0)
c.Profile = CUBE100
solve
menu c Bake To Tekla And Keep Shape Name
tekla
menu c Bake To Tekla
tekla");

            // Listing 0 is the first `tekla`, taken after the bake that keeps the shape name.
            Assert.Equal("CUBE100", Host.Tekla(output, 0).Single(o => o.Type == "Brep")["Profile"]);
            // The last listing follows the plain bake, whose item refers to a copy of the shape.
            var copy = Host.Tekla(output).Last(o => o.Type == "Brep");
            Assert.StartsWith("_", copy["Profile"]);
            // The copy keeps CUBE100's 100 x 100 x 100 size.
            Assert.Contains($"  shape {copy["Profile"]} 100 x 100 x 100", output);
        }

        [Fact]
        public void TheProfileAndShapeCatalogsGiveWhatIsPicked()
        {
            string output = Host.Define(@"
pc = Profile Catalog
dialog IPE300
dblclick pc
sc = Shape Catalog
dialog BLOCK1000*500*300
dblclick sc
b = Create Steel Beam
b.Curve = (0,0,0)-(3000,0,0)
b.Profile <- pc.Profile
i = Create Item
i.Item Location = (0,0,0)
i.Profile <- sc.Shape
solve
tekla");

            // The beam and the item carry exactly the names picked in the two catalog dialogs.
            Assert.Equal("IPE300", Host.Tekla(output).Single(o => o.Type == "Beam")["Profile"]);
            Assert.Equal("BLOCK1000*500*300", Host.Tekla(output).Single(o => o.Type == "Brep")["Profile"]);
        }

        [Fact]
        public void ACreatedProfileWithAHoleIsABeamProfileWithItsContour()
        {
            string output = Host.Define(@"
pr = Create Profile
pr.Profile Outline = (0,0,0)-(200,0,0)-(200,100,0)-(0,100,0)-(0,0,0)
pr.Profile Holes = (50,25,0)-(150,25,0)-(150,75,0)-(50,75,0)-(50,25,0)
pr.Profile Name = MYHOLE
solve
b = Create Steel Beam
b.Curve = (0,0,0)-(3000,0,0)
b.Profile <- pr.Profile
pc = Profile Contour
pc.Profile <- pr.Profile
solve
tekla");

            Assert.Equal("MYHOLE", Host.Tekla(output).Single(o => o.Type == "Beam")["Profile"]);
            // The 200 x 100 outline with one hole becomes one catalog profile.
            Assert.Contains("catalog adds: 1\n  profile MYHOLE 200 x 100 holes 1", output);
            // The contour is moved so the outline spans x -200..0 and y -50..50: for example,
            // (200,100) becomes (0,50).
            Assert.Contains("  Profile Outline {0}: PolylineCurve (-200,-50,0)-(0,-50,0)-(0,50,0)-(-200,50,0)-(-200,-50,0)", output);
            // The hole is moved by the same offset, (150,75) becoming (-50,25), and its points are
            // listed in the opposite order.
            Assert.Contains("  Profile Holes {0}: PolylineCurve (-150,-25,0)-(-150,25,0)-(-50,25,0)-(-50,-25,0)-(-150,-25,0)", output);
        }

        [Fact]
        public void AProfileNameWithASlashIsAddedToTheCatalog()
        {
            string output = Host.Define(@"
pr = Create Profile
pr.Profile Outline = (0,0,0)-(200,0,0)-(200,100,0)-(0,100,0)-(0,0,0)
pr.Profile Name = MY/PROFILE
ms = Create Profile Multi-Section
ms.Profile Outline List = (0,0,0)-(200,0,0)-(200,100,0)-(0,100,0)-(0,0,0); (0,0,0)-(400,0,0)-(400,100,0)-(0,100,0)-(0,0,0)
ms.Profile Name = MY/TAPER
solve
tekla");

            Assert.DoesNotContain("error:", output);
            // Carriage returns are dropped, so the expected lines match whatever line ends gh-host
            // prints.
            Assert.Contains("\n  profile MY/PROFILE 200 x 100\n", output.Replace("\r", ""));
            // With two outlines, the sections sit at positions 0 and 1.
            Assert.Contains("\n  profile MY/TAPER 200 x 100 at 0; 400 x 100 at 1\n", output.Replace("\r", ""));
        }

        [Fact]
        public void CreateProfileMultiSectionAddsABeamProfile()
        {
            string output = Host.Define(@"
ms = Create Profile Multi-Section
ms.Profile Outline List = (0,0,0)-(200,0,0)-(200,100,0)-(0,100,0)-(0,0,0); (0,0,0)-(300,0,0)-(300,100,0)-(0,100,0)-(0,0,0); (0,0,0)-(400,0,0)-(400,100,0)-(0,100,0)-(0,0,0)
ms.Profile Name = TAPER1
solve
b = Create Steel Beam
b.Curve = (0,0,0)-(3000,0,0)
b.Profile <- ms.Profile
solve
tekla");

            Assert.Equal("TAPER1", Host.Tekla(output).Single(o => o.Type == "Beam")["Profile"]);
            // With three outlines, the positions are spread evenly: 0, 0.5 and 1.
            Assert.Contains("\n  profile TAPER1 200 x 100 at 0; 300 x 100 at 0.5; 400 x 100 at 1\n", output.Replace("\r", ""));
        }

        [Fact]
        public void ProfileContourGivesTheClosedOutlineOrSaysTheProfileIsUnknown()
        {
            string output = Host.Define(@"
pc = Profile Contour
pc.Profile = HEA300
pu = Profile Contour
pu.Profile = NOSUCH
solve");

            // HEA300's contour spans x -300..0 and y -145..145, and is closed by ending at its
            // first point (-300,-145,0).
            Assert.Contains("  Profile Outline {0}: PolylineCurve (-300,-145,0)-(0,-145,0)-(0,-131,0)-(-145.75,-131,0)-(-145.75,131,0)-(0,131,0)-(0,145,0)-(-300,145,0)-(-300,131,0)-(-154.25,131,0)-(-154.25,-131,0)-(-300,-131,0)-(-300,-145,0)", output);
            // An unknown name gives an error on that component only, while the other Profile
            // Contour still gives its outline.
            Assert.Contains("  error: The profile \"NOSUCH\" does not exist.", output);
        }

        [Fact]
        public void AnOpenBrepGivesAWarningAnUnknownShapeOrNoInputNoItem()
        {
            string output = Host.Define(@"
o = Create Item
o.Item Geometry = surface (0,0,0)-(1000,0,0)-(1000,500,0)-(0,500,0)-(0,0,0)
x = Create Item
x.Item Location = (0,4000,0)
x.Profile = NOSUCHSHAPE
e = Create Item
solve
tekla");

            Assert.Contains("  warning: Mesh not closed. This normally results in a non-solid item in Tekla.", output);
            Assert.Contains("  error: System.Exception: Failed to insert Item # 0. The profile \"NOSUCHSHAPE\" does not exist.", output);
            // A Create Item with no input gives an empty output and a remark, not an error.
            Assert.Contains("e (Create Item):\n  Tekla Item {0}: \n  remark: Main input(s) are empty", output);
            var item = Host.Tekla(output).Single(o => o.Type == "Brep");
            // x fails to insert and e makes nothing, so the only Brep in the listing must be o's.
            Assert.Contains("o (Create Item):\n  Tekla Item {0}: Brep " + item.Id, output);
        }

        [Fact]
        public void TheItemParamTakesTheSelectionAPickOrAnUpstreamComponent()
        {
            string output = Host.Define(CubeItems + @"
p = Tekla Item
select 103
menu p Set one Item
q = Tekla Item
select
pick 101; 103
menu q Set Multiple Items
r = Tekla Item
r <- i.Tekla Item
solve");

            // Set one Item takes the current selection, object 103.
            Assert.Contains("p (Tekla Item):\n  Tekla Item {0}: Brep 103", output);
            // Set Multiple Items takes the picked objects in the order they were picked.
            Assert.Contains("q (Tekla Item):\n  Tekla Item {0}: Brep 101; Brep 103", output);
            // Wired to i, the param passes on both of its items.
            Assert.Contains("r (Tekla Item):\n  Tekla Item {0}: Brep 101; Brep 103", output);
        }
    }
}
