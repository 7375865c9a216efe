// Stand-in for Grasshopper's GH_ActiveObject: a document object that takes part in solutions and raises messages.
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel
{
    public abstract class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
    {
        internal enum Phase
        {
            Blank,
            Computing,
            Computed
        }

        private readonly List<GH_RuntimeMessage> m_messages = new List<GH_RuntimeMessage>();
        private bool m_locked;
        internal Phase m_phase = Phase.Blank;

        protected GH_ActiveObject(IGH_InstanceDescription tag) : base(tag) { }

        protected GH_ActiveObject(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory) { }

        /// <summary>A locked object keeps no data and is skipped by solutions.</summary>
        public bool Locked
        {
            get => m_locked;
            set
            {
                if (m_locked == value)
                    return;
                m_locked = value;
                ExpireSolution(false);
            }
        }

        public GH_RuntimeMessageLevel RuntimeMessageLevel
        {
            get
            {
                lock (m_messages)
                    return m_messages.Count == 0 ? GH_RuntimeMessageLevel.Blank : m_messages.Max(m => m.Type);
            }
        }

        public IList<string> RuntimeMessages(GH_RuntimeMessageLevel level)
        {
            lock (m_messages)
                return m_messages.Where(m => m.Type == level).Select(m => m.Message).ToList();
        }

        public virtual void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
        {
            lock (m_messages)
                if (!m_messages.Any(m => m.Type == level && m.Message == text))
                    m_messages.Add(new GH_RuntimeMessage(text, level));
        }

        public virtual void ClearRuntimeMessages()
        {
            lock (m_messages)
                m_messages.Clear();
        }

        /// <summary>Forgets the results of the last solution, messages included.</summary>
        public virtual void ClearData() => ClearRuntimeMessages();

        public virtual void CollectData() { }
        public virtual void ComputeData() { }

        /// <summary>Marks the object for the next solution, clears its data and expires what depends on it;
        /// with recompute, starts a new solution of its document.</summary>
        public override void ExpireSolution(bool recompute)
        {
            if (m_phase == Phase.Computed)
            {
                m_phase = Phase.Blank;
                ClearData();
                ExpireDownStreamObjects();
            }
            base.ExpireSolution(recompute);
        }

        protected virtual void ExpireDownStreamObjects() { }
    }
}
