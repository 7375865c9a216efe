/*
 * Holds three process-wide lock objects, each created once in a static field and exposed
 * read-only, so callers locking on the same property serialize solver-finished, shape catalog and
 * component insertion work.
 */
using System;

namespace GTLink.Tools
{
    public static class Locks
    {
        private static object _solverFinishedLock = new Object();
        private static object _shapeCatalogLock = new object();
        private static object _componentInsertionLock = new Object();
        public static object SolverFinishedLock
        {
            get { return _solverFinishedLock; }
        }

        public static object ShapeCatalogLock
        {
            get { return _shapeCatalogLock; }
        }

        public static object ComponentInsertionLock
        {
            get { return _componentInsertionLock; }
        }
    }
}
