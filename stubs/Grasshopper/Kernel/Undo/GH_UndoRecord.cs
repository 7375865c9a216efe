// Stand-in for Grasshopper's undo records: named groups of actions (undo is not kept here).
using System.Collections.Generic;

namespace Grasshopper.Kernel.Undo
{
    public abstract class GH_UndoAction { }

    public class GH_UndoRecord
    {
        private readonly List<GH_UndoAction> m_actions = new List<GH_UndoAction>();

        public GH_UndoRecord(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public void AddAction(GH_UndoAction action) => m_actions.Add(action);
    }
}
