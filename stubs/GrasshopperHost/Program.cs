// gh-host: stands in for what Rhino, Grasshopper and Tekla Structures do around the plug-in.
//   mono gh-host.exe [--no-tekla] FOLDER [DEFINITION]
// It sets up what Tekla's installer leaves behind, opens an empty model in the Tekla stand-in (unless --no-tekla),
// loads every .gha in FOLDER through the component server, lists the libraries and runs the definition.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Grasshopper;
using Grasshopper.Kernel;
using Microsoft.Win32;

namespace GrasshopperHost
{
    public static class Program
    {
        public const string TeklaAssemblyName = "Tekla.Structures.Model";

        [STAThread]
        public static int Main(string[] args)
        {
            bool withTekla = !args.Contains("--no-tekla");
            string[] paths = args.Where(a => a != "--no-tekla").ToArray();
            if (paths.Length < 1 || paths.Length > 2)
            {
                Console.Error.WriteLine("usage: gh-host.exe [--no-tekla] FOLDER [DEFINITION]");
                return Exit(2);
            }

            string teklaDll = InstallTekla(Path.GetDirectoryName(typeof(Program).Assembly.Location));
            if (withTekla)
                StartTekla(teklaDll);

            // Grasshopper's window opens as it starts; the plug-ins add their menus to it
            new Grasshopper.GUI.GH_DocumentEditor();
            // The user answers what the plug-ins ask as they load (the loader's link-version dialog without Tekla)
            var definition = new Definition(Console.Out);
            Instances.ComponentServer.LoadLibraries(paths[0]);
            PrintLibraries(Console.Out);
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                new AssemblyName(e.Name).Name == TeklaAssemblyName ? Assembly.LoadFrom(teklaDll) : null;

            bool ok;
            using (TextReader lines = paths.Length > 1 ? File.OpenText(paths[1]) : Console.In)
                ok = definition.Run(lines);
            return Exit(ok ? 0 : 1);
        }

        /// <summary>
        /// What Tekla's installer leaves behind: the setup key with MainDir (under both names the code reads it by),
        /// whose 2026.0/bin folder holds Tekla's assemblies (here, the stand-in built beside gh-host). Returns the path
        /// of the Tekla stand-in.
        /// </summary>
        public static string InstallTekla(string hostFolder)
        {
            string mainDir = Path.Combine(hostFolder, "Tekla");
            string teklaDll = Directory.GetFiles(mainDir, TeklaAssemblyName + ".dll", SearchOption.AllDirectories).First();
            Version version = AssemblyName.GetAssemblyName(teklaDll).Version;
            // The loader reads the key under Trimble, the link (GetTSBinPath) under Brimeto: the same key under both
            foreach (string vendor in new[] { "Trimble", "Brimeto" })
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey($@"SOFTWARE\{vendor}\Tekla Structures\{version.Major}.{version.Minor}\setup"))
                    key.SetValue("MainDir", mainDir);
            return teklaDll;
        }

        private static string _modelFolder;

        /// <summary>Starts the Tekla stand-in and opens an empty model, as a user does before starting Grasshopper;
        /// the model gets a new folder of its own (with its attributes folder) under the temp folder, so runs at once
        /// don't share model files.</summary>
        public static void StartTekla(string teklaDll)
        {
            Assembly tekla = Assembly.LoadFrom(teklaDll);
            _modelFolder = Path.Combine(Path.GetTempPath(), "gh-host-model-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(_modelFolder, "attributes"));
            tekla.GetType("Tekla.Structures.StandIn.TeklaHost", true)
                .GetMethod("OpenModel")
                .Invoke(null, new object[] { "Model", _modelFolder });
        }

        public static void PrintLibraries(TextWriter output)
        {
            foreach (GH_AssemblyInfo library in Instances.ComponentServer.Libraries)
            {
                var proxies = Instances.ComponentServer.ObjectProxies.Where(p => p.LibraryGuid == library.Id).ToList();
                output.WriteLine($"library {library.Name}, version {library.Version}, id {library.Id}: " +
                    $"{proxies.Count(p => p.Kind == GH_ObjectType.Component)} components, " +
                    $"{proxies.Count(p => p.Kind == GH_ObjectType.Parameter)} parameters");
            }
            foreach (var category in Instances.ComponentServer.Categories)
                output.WriteLine($"category {category.Key}: short name {category.Value.ShortName}, symbol {category.Value.Symbol}" +
                    (category.Value.Icon != null ? $", icon {category.Value.Icon.Width}x{category.Value.Icon.Height}" : ""));
        }

        private static int Exit(int code)
        {
            Console.Out.Flush();
            if (_modelFolder != null)
                Directory.Delete(_modelFolder, true);
            // Ends the process even where a plug-in left a window open on another thread
            Environment.Exit(code);
            return code;
        }
    }
}
