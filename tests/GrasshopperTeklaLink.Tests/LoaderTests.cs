/*
 * Checks how gh-host brings in the link through its loader in three runs. The first uses the build
 * folder as is. The second copies the loader into a temporary folder beside two empty assemblies
 * that share the link's name but differ in version. The third passes --no-tekla, so no model is
 * open and the link must report that it is not connected.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

namespace GrasshopperTeklaLink.Tests
{
    public class LoaderTests
    {
        [Fact]
        public void StartLoadsTheLinkThroughTheLoader()
        {
            string output = Host.Define("tekla");

            // The version is matched with \d+ and the component count with exactly three digits,
            // so the test holds across small builds.
            Assert.Matches(@"library Grasshopper-Tekla Link 2026\.\d+\.\d+, version 2026\.\d+\.\d+, id 1986a658-f3fb-48c1-a4e4-a6c5a61e0361: \d{3} components, \d+ parameters", output);
            Assert.Contains("category Tekla 2026: short name Tekla, symbol T, icon 16x16", output);
            Assert.Contains("tekla: 0 objects", output);
        }

        [Fact]
        public void LoaderPicksTheLinkForTheLoadedTeklaVersion()
        {
            string folder = Path.Combine(Path.GetTempPath(), "gtlink-loader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(Host.BuildFolder, "GrasshopperTeklaLink.Loader.gha"), Path.Combine(folder, "GrasshopperTeklaLink.Loader.gha"));
            // Both files carry the assembly name GrasshopperTeklaLink, so only their versions tell
            // them apart.
            WriteLinkDll(folder, "GrasshopperTeklaLink2027.dll", new Version(2027, 0, 5));
            WriteLinkDll(folder, "GrasshopperTeklaLink2026.dll", new Version(2026, 1, 3));

            // An empty definition, so the output holds little more than what loading prints.
            var (exitCode, output) = Host.Run("", folder);

            Assert.Equal(0, exitCode);
            // The loader must take the 2026 file and never load the 2027 one.
            Assert.Contains("library GrasshopperTeklaLink, version 2026.1.3.0", output);
            Assert.DoesNotContain("version 2027", output);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StartWithoutTeklaSaysTheModelIsNotOpen()
        {
            var (exitCode, output) = Host.Run("b = Create Steel Beam\nb.Curve = (0,0,0)-(6000,0,0)\nsolve\ntekla", options: "--no-tekla");

            Assert.Equal(0, exitCode);
            Assert.Contains("dialog: Grasshopper-Tekla Link version: Grasshopper-Tekla Link 2026", output);
            Assert.Contains("error: Not connected to Tekla Structures 2026.", output);
            // The hint names 2026, the version this link targets.
            Assert.Contains("* Did you mean to use something else than 2026?", output);
            // With Tekla absent, the message must not be the one about running outside of Tekla.
            Assert.DoesNotContain("outside of the Tekla", output);
            Assert.Contains("tekla: no model open", output);
        }

        /// <summary>An empty assembly named like the link, with the given version.</summary>
        private static void WriteLinkDll(string folder, string fileName, Version version)
        {
            var name = new AssemblyName("GrasshopperTeklaLink") { Version = version };
            // AssemblyBuilderAccess.Save lets the dynamic assembly be written to disk in the given
            // folder.
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, folder);
            assembly.DefineDynamicModule("GrasshopperTeklaLink", fileName);
            // Only the manifest is written, under fileName in that folder; the assembly holds no
            // types.
            assembly.Save(fileName);
        }
    }
}
