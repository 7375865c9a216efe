using GTLink.Components;
using System.Collections.Generic;
using System.Linq;

namespace GTLink.Tools
{
    /// <summary>
    /// Keeps track of the <see cref="Solver"/>s of one component across its sync and async iterations,
    /// so the component and <see cref="SolverServiceTracker"/> can tell whether it is still solving.
    /// </summary>
    internal class ComponentSolverService
    {
        /// <summary>
        /// Every member touches the collections only under this one lock, so sync and async
        /// iteration calls may come from different threads.
        /// </summary>
        private readonly object _lock = new object();
        private readonly List<Solver> _solvers = new List<Solver>();
        /// <summary>
        /// Sets, not lists: a solver reported as started twice is one entry and is cleared by a
        /// single Remove.
        /// </summary>
        private readonly HashSet<Solver> _iterationSolvers = new HashSet<Solver>();
        private readonly HashSet<Solver> _asyncSolvers = new HashSet<Solver>();
        private int _solveDepth;

        public ComponentSolverService(CreateModelObjectComponent component)
        {
            Component = component;
        }

        public CreateModelObjectComponent Component { get; }

        public IEnumerable<Solver> AllSolvers
        {
            // Returns a copy, so callers can enumerate it while solvers are still being added.
            get { lock (_lock) return _solvers.ToList(); }
        }

        /// <summary>
        /// True while the component is in SolveInstance or one of its iteration solvers has not finished.
        /// </summary>
        public bool IsSolving
        {
            get { lock (_lock) return _solveDepth > 0 || _iterationSolvers.Any(); }
        }

        public bool IsSolvingAsync
        {
            get { lock (_lock) return _asyncSolvers.Any(); }
        }

        public void SolvingStarted()
        {
            lock (_lock) _solveDepth++;
        }

        public void SolvingFinished()
        {
            // Clamped at zero. An unmatched SolvingFinished would otherwise leave -1, and the next
            // SolvingStarted would give 0, so IsSolving would read false while solving.
            lock (_lock) _solveDepth = System.Math.Max(0, _solveDepth - 1);
        }

        public void AddSolver(Solver solver)
        {
            lock (_lock) _solvers.Add(solver);
        }

        public void IterationSolverStarted(Solver solver)
        {
            lock (_lock) _iterationSolvers.Add(solver);
        }

        /// <summary>The solver's iteration is over, its async part too (it may have failed or been cancelled).</summary>
        public void IterationSolverFinished(Solver solver)
        {
            lock (_lock)
            {
                _iterationSolvers.Remove(solver);
                // The solver also leaves the async set here, so an async part that ended without
                // AsyncIterationSolvingFinished stops counting as running.
                _asyncSolvers.Remove(solver);
            }
        }

        public void AsyncIterationSolvingStarted(Solver solver)
        {
            lock (_lock) _asyncSolvers.Add(solver);
        }

        public void AsyncIterationSolvingFinished(Solver solver)
        {
            lock (_lock) _asyncSolvers.Remove(solver);
        }

        /// <summary>
        /// True if another async solver of this component is still running.
        /// </summary>
        public bool OtherSolversRunning(Solver solver)
        {
            // The asking solver is excluded, so a solver can learn whether it is the last async
            // one of this component.
            lock (_lock) return _asyncSolvers.Any(s => s != solver);
        }
    }
}
