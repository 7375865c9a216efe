/*
 * Exercises commands of the Tekla main menu through host scripts and checks what the model
 * listings, component outputs and status messages show afterwards. Most tests start from a steel
 * beam with a deconstructor wired to it. They read a beam's profile from the n-th model listing,
 * where listings are counted from zero in the order the script requests them.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>The "Tekla" main menu.</summary>
    public class TeklaMenuTests
    {
        /// <summary>
        /// No profile is set, so the beam carries the default profile, which the tests expect to be
        /// HEA300.
        /// </summary>
        private const string BeamAndDeconstruct = @"
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0)
solve
d = Deconstruct Beam
d.Tekla Beam <- b.Tekla Beam
";

        /// <summary>
        /// Single throws unless that listing holds exactly one beam.
        /// </summary>
        private static string Profile(string output, int listing) => Host.Tekla(output, listing).Single(o => o.Type == "Beam")["Profile"];

        [Fact]
        public void DisableAndEnableTheTeklaComponents()
        {
            string output = Host.Define(BeamAndDeconstruct + @"
menu Tekla > Disable Tekla Model-Changing Components
b.Profile = IPE200
solve
tekla
menu Tekla > Enable All Tekla Components
solve
tekla
menu Tekla > Disable Tekla Model-Creating Components
b.Profile = IPE300
solve
tekla
menu Tekla > Enable All Tekla Components
tekla");

            // Listing 0 keeps HEA300 because changes are blocked, and listing 1 follows the solve
            // after re-enabling. Listing 2 keeps IPE200 while creating components are disabled.
            // Listing 3 is taken after re-enabling with no solve in between, yet must show IPE300.
            Assert.Equal("HEA300", Profile(output, 0));
            Assert.Equal("IPE200", Profile(output, 1));
            Assert.Equal("IPE200", Profile(output, 2));
            Assert.Contains("d (Deconstruct Beam):\n  Curve {0}: LineCurve (0,0,0)-(6000,0,0)\n  Profile {0}: IPE200", output.Replace("\r", ""));
            Assert.Equal("IPE300", Profile(output, 3));
        }

        [Fact]
        public void RecomputeKeepsTheBeamsThatSelectAllAndFindComponentsReach()
        {
            // Recompute must keep the beam's id 101. Find selects b's component from the selected
            // beam, and after the selection is cleared, Select All feeds the model object param.
            string output = Host.Define(BeamAndDeconstruct + @"
menu Tekla > Recompute Tekla Components
tekla
select 101
menu Tekla > Find Components Of Selected Objects
select
menu Tekla > Select All Tekla Objects
p = Tekla Model Object
menu p Set Multiple Model Objects
solve");

            Assert.Equal(101, Host.Tekla(output).Single(o => o.Type == "Beam").Id);
            Assert.Contains("b (Create Steel Beam) selected:", output);
            Assert.Contains("  Tekla Model Object {0}: Beam 101", output);
        }

        [Fact]
        public void BakeAllKeepsTheBeamsThatDeleteAllRemovesOtherwise()
        {
            // Delete All empties listing 0, but once the changed beam is baked, a second Delete
            // All leaves it in listing 1.
            string output = Host.Define(BeamAndDeconstruct + @"
menu Tekla > Delete All Tekla Objects
tekla
b.Profile = IPE200
solve
menu Tekla > Bake All To Tekla
menu Tekla > Delete All Tekla Objects
tekla");

            Assert.Empty(Host.Tekla(output, 0));
            Assert.Equal("IPE200", Profile(output, 1));
        }

        [Fact]
        public void DeleteUnusedShapesDeletesTheShapesNoItemUses()
        {
            string output = Host.Define(@"
s = Create Shape
s.Shape Geometry = box (0,0,0) (100,200,300)
solve
menu Tekla > Delete Unused Shapes
menu Tekla > Delete Unused Shapes");

            Assert.Matches(@"Shape \{0\}: _\w+_0", output);
            // The second run finds nothing left to delete.
            Assert.Contains("status: Deleted 1 unused shapes from the Shape Catalog\nstatus: Deleted 0 unused shapes", output.Replace("\r", ""));
        }

        [Fact]
        public void MinimizeWhenPickingToggles()
        {
            string output = Host.Define("menu Tekla > Minimize Rhino/Grasshopper When Picking\nmenu Tekla > Minimize Rhino/Grasshopper When Picking");

            // The first toggle reports unchecked and the second reports checked.
            Assert.Matches(@"When Picking: unchecked\s(.*\s)*Minimize Rhino/Grasshopper When Picking: checked", output);
        }

        [Fact]
        public void DefaultAttributeValuesAreWrittenReloadedAndReset()
        {
            using (var host = new Host())
            {
                // WaitFor holds until this listing appears, so the defaults file has been written
                // before it is read.
                host.Send("menu Tekla > Modify Default Attribute Values\ntekla");
                host.WaitFor("tekla: 0 objects");
                string file = Path.Combine(host.Home, ".config", "GTLink", "DefaultAttributes.txt");
                Assert.Contains("SteelBeam.Profile=HEA300", File.ReadAllLines(file));
                // Overwriting the file with one entry lets the reload be seen in beam b's profile.
                File.WriteAllText(file, "SteelBeam.Profile=IPE300\n");

                host.Send(@"
menu Tekla > Reload Default Attribute Values
b = Create Steel Beam
b.Curve = (0,0,0)-(6000,0,0)
solve
tekla
menu Tekla > Reset Default Attribute Values
c = Create Steel Beam
c.Curve = (0,1000,0)-(6000,1000,0)
solve
tekla");
                Assert.Equal(0, host.Finish());

                Assert.Equal("IPE300", Host.Tekla(host.Output, 1).Single(o => o.Type == "Beam")["Profile"]);
                Assert.Contains("message: Reset attributes: Reset the default attributes file?", host.Output);
                // Reset asks for confirmation, restores the HEA300 default for beam c and rewrites
                // the file with it.
                Assert.Equal("HEA300", Host.Tekla(host.Output).Last(o => o.Type == "Beam")["Profile"]);
                Assert.Contains("SteelBeam.Profile=HEA300", File.ReadAllLines(file));
            }
        }

        [Fact]
        public void TheVersionLabelIsDisabled()
        {
            // Run returns the exit code along with the output; choosing the disabled version item
            // ends the script with code 1.
            var (exitCode, output) = Host.Run("menu Tekla > Grasshopper-Tekla Link 2026.");

            Assert.Equal(1, exitCode);
            Assert.Matches(@"the menu item Grasshopper-Tekla Link 2026\.\d+\.\d+ is disabled", output);
        }
    }
}
