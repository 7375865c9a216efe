using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using GrasshopperHost;
using Tekla.Structures.StandIn;

namespace GrasshopperTeklaLink.Tests
{
    /// <summary>
    /// Runs definitions in this process the way gh-host does: one UI thread that owns Grasshopper's editor and pumps its
    /// messages, the link loaded once through the component server, and a new empty Tekla model for each run.
    /// </summary>
    internal static class Gh
    {
        private static readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();

        static Gh()
        {
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                new GH_DocumentEditor();
                string link = typeof(GTLink.GrasshopperTeklaLinkInfo).Assembly.Location;
                if (!Instances.ComponentServer.Libraries.Any(l => l.Id == new Guid("1986a658-f3fb-48c1-a4e4-a6c5a61e0361")))
                    typeof(GH_ComponentServer).GetMethod("LoadGHA", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(Instances.ComponentServer, new object[] { new GH_ExternalFile(link), false });
                ready.Set();
                foreach (Action action in _work.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
        }

        /// <summary>Opens a new empty model in Tekla and runs the definition in a new document.</summary>
        public static Run Define(string definition) => new Run().Then(definition);

        public class Run
        {
            private readonly StringWriter _output = new StringWriter();
            private Definition _definition;

            internal Run()
            {
                OnUiThread(() =>
                {
                    TeklaHost.OpenModel("Model", Path.Combine(Path.GetTempPath(), "gtlink-model-" + Guid.NewGuid().ToString("N")));
                    _definition = new Definition(_output);
                });
            }

            public string Output => _output.ToString();

            public T Object<T>(string name) where T : IGH_DocumentObject => (T)_definition[name];

            /// <summary>Runs more lines; fails the test when a line can't be carried out.</summary>
            public Run Then(string definition)
            {
                bool ok = false;
                OnUiThread(() => ok = _definition.Run(new StringReader(definition)));
                if (!ok)
                    throw new InvalidOperationException("the definition stopped: " + Output);
                return this;
            }

            /// <summary>The output from here on.</summary>
            public string Next(string definition)
            {
                int start = Output.Length;
                Then(definition);
                return Output.Substring(start);
            }
        }

        private static void OnUiThread(Action action)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            _work.Add(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null)
                throw new InvalidOperationException(error.Message, error);
        }
    }
}
