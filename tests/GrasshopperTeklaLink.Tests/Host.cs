using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>
    /// gh-host started from the build's output folder, as the README's start command does, with a home folder of its
    /// own (so the link's settings and files start new), fed its definition on standard input.
    /// </summary>
    internal sealed class Host : IDisposable
    {
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();

        /// <summary>
        /// A null folder loads the plug-ins from the build folder itself; options go before the
        /// folder on the command line.
        /// </summary>
        public Host(string folder = null, string options = "")
        {
            // A new GUID per host keeps each run's home folder apart from earlier or leftover
            // ones, so the link never finds settings from another run.
            Home = Path.Combine(Path.GetTempPath(), "gtlink-home-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            var start = new ProcessStartInfo("mono",
                $"\"{Path.Combine(BuildFolder, "gh-host.exe")}\" {options} \"{folder ?? BuildFolder}\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["HOME"] = Home;
            // With XDG_CONFIG_HOME unset, the configuration folder falls back to HOME/.config,
            // which is inside the fresh home folder.
            start.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
            _process = Process.Start(start);
            // Both handlers run on pool threads, so they share one lock; standard output and error
            // end up interleaved in one log in the order they arrive.
            _process.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.ErrorDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        public static string BuildFolder
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // The build folder sits beside the solution file, so the search climbs from the
                // test binaries until it finds that file.
                while (!File.Exists(Path.Combine(dir, "GrasshopperTeklaLink.sln")))
                    dir = Path.GetDirectoryName(dir);
                return Path.Combine(dir, "build");
            }
        }

        /// <summary>The home folder the link sees (its settings and default attributes live under .config).</summary>
        public string Home { get; }

        public string Output
        {
            get { lock (_output) return _output.ToString(); }
        }

        public void Send(string lines)
        {
            // Trim drops the blank first line the verbatim definitions start with; one newline
            // then ends the last command.
            _process.StandardInput.Write(lines.Trim() + "\n");
            _process.StandardInput.Flush();
        }

        /// <summary>Waits until the output holds a text this many times.</summary>
        public void WaitFor(string text, int times = 1)
        {
            var stopwatch = Stopwatch.StartNew();
            // Regex.Escape makes the text count literally, so braces, parentheses and semicolons
            // in it need no escaping.
            while (Regex.Matches(Output, Regex.Escape(text)).Count < times)
            {
                // After two minutes the test fails and shows everything printed so far.
                Assert.True(stopwatch.Elapsed < TimeSpan.FromMinutes(2), $"gh-host never printed {text}:\n{Output}");
                Thread.Sleep(50);
            }
        }

        /// <summary>Ends the definition; returns gh-host's exit code.</summary>
        public int Finish()
        {
            // Closing standard input is what ends the definition for gh-host.
            _process.StandardInput.Close();
            Assert.True(_process.WaitForExit(180000), "gh-host did not end:\n" + Output);
            // The untimed wait also waits for the asynchronous readers to reach end of stream, so
            // Output is complete before the caller reads it.
            _process.WaitForExit();
            return _process.ExitCode;
        }

        public void Dispose()
        {
            // A failed assertion can leave the process running; it is killed before the home
            // folder is deleted.
            if (!_process.HasExited)
                _process.Kill();
            _process.Dispose();
            Directory.Delete(Home, true);
        }

        /// <summary>Runs a definition; returns the exit code and what gh-host printed.</summary>
        public static (int ExitCode, string Output) Run(string definition, string folder = null, bool again = true, string options = "")
        {
            using (var host = new Host(folder, options))
            {
                host.Send(definition);
                int exitCode = host.Finish();
                // Xvfb now and then refuses a connection; that run never reached the definition, so it runs once more.
                if (again && host.Output.Contains("Could not open display"))
                    return Run(definition, folder, false, options);
                return (exitCode, host.Output);
            }
        }

        /// <summary>Runs a definition that must run through; returns what gh-host printed.</summary>
        public static string Define(string definition)
        {
            var (exitCode, output) = Run(definition);
            // A run counts as failed on a non-zero exit code or when gh-host reports it was still
            // busy, with the whole output as the message.
            Assert.True(exitCode == 0 && !output.Contains("gh-host: still busy"), output);
            return output;
        }

        /// <summary>The objects of a `tekla` listing (the last one by default): type, ID and values.</summary>
        public static List<TeklaObject> Tekla(string output, int listing = -1)
        {
            // Each piece after the split starts right after "tekla: "; its first line is the
            // listing's header, such as "0 objects".
            string[] listings = output.Split(new[] { "\ntekla: " }, StringSplitOptions.None).Skip(1).ToArray();
            // A negative listing counts from the end: -1 is the last, -2 the one before; 0 is the
            // first.
            string last = listings[listing < 0 ? listings.Length + listing : listing];
            // Object lines are indented by two spaces; the first line without that indent ends the
            // listing.
            return last.Split('\n').Skip(1).TakeWhile(l => l.StartsWith("  ")).Select(l => new TeklaObject(l.Trim())).ToList();
        }
    }

    /// <summary>
    /// One object line of a listing: type, then numeric ID, then name=value pairs.
    /// </summary>
    internal class TeklaObject
    {
        public TeklaObject(string line)
        {
            string[] words = line.Split(' ');
            Type = words[0];
            // int.Parse throws when the second word is not a number, so every line handed in must
            // carry an ID.
            Id = int.Parse(words[1]);
            // A value is a quoted text (quotes dropped), a bracketed list kept with its brackets
            // and spaces, or a run of non-spaces; the lazy name stops at the first '='. For
            // Contour=[(0,0,0); (1000,0,0)] the value is the whole bracketed text. A repeated name
            // keeps the last value.
            foreach (Match m in Regex.Matches(line, @"(\S+?)=(""[^""]*""|\[[^\]]*\]|\S+)"))
                Values[m.Groups[1].Value] = m.Groups[2].Value.Trim('"');
        }

        public string Type { get; }
        public int Id { get; }
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        /// <summary>
        /// A name the object lacks gives null rather than an exception, so asserts can compare
        /// against it.
        /// </summary>
        public string this[string name] => Values.TryGetValue(name, out string value) ? value : null;
    }
}
