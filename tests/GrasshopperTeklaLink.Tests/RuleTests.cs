/*
 * Checks the helper rules directly in the test process (enum conversion and attribute text
 * parsing) and, through a host script, how item inputs are matched across data trees.
 */
using System;
using System.Linq;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>The rules the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void EnumValuesAreReadFromNamesNumbersGooAndValueListText()
        {
            // Names match regardless of case, value-list text such as "Yes (1)" is accepted, and
            // numbers, Grasshopper integers and a value of a different enum type convert too;
            // unknown names and out-of-range numbers give null, not an exception.
            Assert.Equal(AlignBarEnds.Yes, "yes".ObjectToEnumValue<AlignBarEnds>());
            Assert.Equal(AlignBarEnds.Yes, "Yes (1)".ObjectToEnumValue<AlignBarEnds>());
            Assert.Equal(AlignBarEnds.No, 0.ObjectToEnumValue<AlignBarEnds>());
            Assert.Equal(AlignBarEnds.Yes, new GH_Integer(1).ObjectToEnumValue<AlignBarEnds>());
            Assert.Equal(EndModifierSide.End, EnumHelpers.ObjectToEnumValue<EndModifierSide>(ModifierCurveDefaultLocationEnum.End));
            Assert.Null("Maybe".ObjectToEnumValue<AlignBarEnds>());
            Assert.Null(7.ObjectToEnumValue<AlignBarEnds>());
        }

        [Fact]
        public void AttributesAreParsedWithTheirTypes()
        {
            // Quoted text stays a string, 3.5 becomes a double and 2 an int, and either a space or
            // an equals sign separates a name from its value. A name with no value throws, unless
            // the second argument is true, which gives an empty result instead.
            var attributes = Attributes.Parse("comment \"A beam\"\nweight 3.5\nphase=2");

            Assert.Equal("A beam", attributes["comment"]);
            Assert.Equal(3.5, attributes["weight"]);
            Assert.Equal(2, attributes["phase"]);
            Assert.Throws<FormatException>(() => Attributes.Parse("comment"));
            Assert.Empty(Attributes.Parse("comment", true));
        }

        [Fact]
        public void ItemInputsAreMatchedLongestListBranchByBranch()
        {
            // Names A;B | C and curves 2 | 1 make three beams, with branch 1's beam listed under
            // path {1}; the single material is reused for every beam.
            string output = Host.Define(@"
a = Part Attributes
a.Name = A; B | C
a.Material = S355J2
b = Create Steel Beam
b.Curve = (0,0,0)-(1000,0,0); (0,1000,0)-(1000,1000,0) | (0,2000,0)-(1000,2000,0)
b.Part Attributes <- a.Part Attributes
solve
tekla");

            Assert.Contains("  Tekla Beam {1}: Beam 105", output);
            var beams = Host.Tekla(output).Where(o => o.Type == "Beam").ToList();
            Assert.Equal(new[] { "A", "B", "C" }, beams.Select(b => b["Name"]));
            Assert.All(beams, b => Assert.Equal("S355J2", b["Material"]));
        }
    }
}
