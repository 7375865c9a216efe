using GTLink.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GTLink.Tools
{
    /// <summary>
    /// this is just a wrapper for concurrency control of Model.CommitChanges()
    /// </summary>
    internal static class TeklaSolverService
    {
        static TeklaSolverService()
        {
        }

        static int _runningSolversCount = 0;

        static object _modelCommitLock = new object();

        /// <summary>
        /// Announces the start of some particular Tekla model editing
        /// </summary>
        internal static void SolvingStarted()
        {
            lock (_modelCommitLock)
            {
                GrasshopperUIModifier.SetTeklaMenuText($"{GrasshopperUIModifier.TeklaMenuText} ⭮");
                _runningSolversCount++;
            }
        }
        /// <summary>
        /// Announces the end of some particular Tekla model editing.
        /// Also, if this is the last running tekla editing, it will commit the whole model's changes.
        /// </summary>
        internal static void SolvingFinished(CancellationToken token = default, bool commitChanges = true, string debugId = "[NO_ID]")
        {
            bool lockHeld = false;
            try
            {
                bool firstTry = true;
                // Polls with TryEnter every 10 ms instead of blocking, so a cancelled token can
                // abandon the wait.
                while (!(lockHeld = Monitor.TryEnter(_modelCommitLock)))
                {
                    if (firstTry)
                    {
                        firstTry = false;
                    }
                    Thread.Sleep(10);
                    if (token != default && token.IsCancellationRequested)
                        return;
                }
                // The count is decremented only in the finally block, so a value of 1 here means
                // this caller is the last running solver. The whole model is then committed once,
                // not once per solver.
                if (_runningSolversCount <= 1)
                {
                    if (commitChanges)
                        ModelInteractor.CommitChanges();
                    GrasshopperUIModifier.RestoreTeklaMenuText();
                }
            }
            finally
            {
                // Runs even after an early return on cancellation, so each SolvingStarted call is
                // matched by one decrement.
                _runningSolversCount--;
                // Monitor.Exit on a lock that is not held throws SynchronizationLockException.
                if (lockHeld)
                {
                    Monitor.Exit(_modelCommitLock);
                }
            }
        }
    }
    /// <summary>
    /// Keeps track of component solver services, so we can
    /// Find out if async solvers are running, etc.
    /// </summary>
    internal static class SolverServiceTracker
    {
        public static HashSet<ComponentSolverService> ComponentSolverServices { get; private set; }
            = new HashSet<ComponentSolverService>();

        public static bool AddSolverService(ComponentSolverService service)
        {
            return ComponentSolverServices.Add(service);
        }
        public static bool RemoveSolverService(ComponentSolverService service)
        {
            return ComponentSolverServices.Remove(service);
        }
        public static bool AsyncSolversAreRunning()
        {
            return ComponentSolverServices.Where(s => s.IsSolvingAsync).ToList().Any();
        }
        public static bool AsyncSolversAreRunningExceptChildren(CreateModelObjectComponent component)
        {
            var children = component.Relationships.ChildModelObjectComponents;
            // Async solvers of this component's own children are left out of the check.
            return ComponentSolverServices.Any(s => s.IsSolvingAsync && !children.Contains(s.Component));
        }
    }
}
