using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>Runs gh-host from the build's output folder, as the README's start command does.</summary>
    internal static class Host
    {
        public static string BuildFolder
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "GrasshopperTeklaLink.sln")))
                    dir = Path.GetDirectoryName(dir);
                return Path.Combine(dir, "build");
            }
        }

        /// <summary>Runs gh-host on a folder with a definition; returns its exit code and what it printed.</summary>
        public static (int ExitCode, string Output) Run(string folder, string definition, bool withTekla = true)
        {
            string definitionFile = Path.GetTempFileName();
            File.WriteAllText(definitionFile, definition);
            var start = new ProcessStartInfo("mono",
                $"\"{Path.Combine(BuildFolder, "gh-host.exe")}\" {(withTekla ? "" : "--no-tekla ")}\"{folder}\" \"{definitionFile}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(120000), "gh-host did not end");
                File.Delete(definitionFile);
                return (process.ExitCode, output);
            }
        }
    }
}
