// gh-host: runs a definition, a line at a time (see the README for the lines).
using System;
using System.IO;
using System.Linq;
using Tekla.Structures.StandIn;

namespace GrasshopperHost
{
    public class Definition
    {
        private readonly TextWriter _output;

        public Definition(TextWriter output)
        {
            _output = output;
        }

        /// <summary>Runs every line; false when a line could not be carried out.</summary>
        public bool Run(TextReader lines)
        {
            string line;
            int number = 0;
            while ((line = lines.ReadLine()) != null)
            {
                number++;
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                try
                {
                    RunLine(line);
                }
                catch (Exception ex)
                {
                    _output.WriteLine($"line {number}: {line}: {ex.Message}");
                    return false;
                }
            }
            return true;
        }

        public void RunLine(string line)
        {
            if (line == "tekla")
                PrintTekla();
            else
                throw new InvalidOperationException("not a definition line");
        }

        private void PrintTekla()
        {
            if (!TeklaHost.IsModelOpen)
            {
                _output.WriteLine("tekla: no model open");
                return;
            }
            var objects = TeklaHost.Objects;
            _output.WriteLine($"tekla: {objects.Count} objects");
            foreach (var modelObject in objects)
                _output.WriteLine("  " + TeklaHost.Describe(modelObject));
        }
    }
}
