// Stand-in for Grasshopper's GH_Document: the objects on a canvas and the solutions that compute them.
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Undo;

namespace Grasshopper.Kernel
{
    public class GH_Document
    {
        private readonly List<IGH_DocumentObject> m_objects = new List<IGH_DocumentObject>();
        private readonly List<GH_ScheduleDelegate> m_callbacks = new List<GH_ScheduleDelegate>();

        public IList<IGH_DocumentObject> Objects => m_objects.AsReadOnly();
        public int ObjectCount => m_objects.Count;

        /// <summary>The object that holds this document, a cluster; null for a document of its own.</summary>
        public IGH_DocumentObject Owner { get; internal set; }

        public bool Enabled { get; set; } = true;
        public bool IsModified { get; set; }
        public GH_ProcessStep SolutionState { get; private set; } = GH_ProcessStep.PostProcess;
        public GH_UndoUtil UndoUtil { get; } = new GH_UndoUtil();

        public event EventHandler<GH_SolutionEventArgs> SolutionStart;
        public event EventHandler<GH_SolutionEventArgs> SolutionEnd;

        public bool AddObject(IGH_DocumentObject obj, bool update) => AddObject(obj, update, int.MaxValue);

        /// <summary>Adds an object at an index (clamped); it is solved by the next solution.</summary>
        public bool AddObject(IGH_DocumentObject obj, bool update, int index)
        {
            // The update argument is ignored in this stub; in Grasshopper, true makes the document
            // compute a new solution.
            if (obj == null || m_objects.Contains(obj))
                return false;
            m_objects.Insert(Math.Max(0, Math.Min(index, m_objects.Count)), obj);
            if (obj is GH_DocumentObject d)
                d.m_document = this;
            IsModified = true;
            obj.AddedToDocument(this);
            return true;
        }

        /// <summary>Removes an object, dropping its wires and expiring what depended on it.</summary>
        public bool RemoveObject(IGH_DocumentObject obj, bool update)
        {
            if (!m_objects.Remove(obj))
                return false;
            var parameters = obj is IGH_Component c ? c.Params.ToList() : obj is IGH_Param p ? new List<IGH_Param> { p } : new List<IGH_Param>();
            foreach (var param in parameters)
            {
                param.RemoveAllSources();
                foreach (var recipient in param.Recipients.ToList())
                    recipient.RemoveSource(param);
            }
            obj.RemovedFromDocument(this);
            if (obj is GH_DocumentObject d)
                d.m_document = null;
            IsModified = true;
            if (update)
                NewSolution(false);
            return true;
        }

        public void RemoveObjects(IEnumerable<IGH_DocumentObject> objects, bool update)
        {
            foreach (var obj in objects.ToList())
                RemoveObject(obj, false);
            if (update)
                NewSolution(false);
        }

        /// <summary>The object with that instance id; unless topLevelOnly, component parameters count too.</summary>
        public IGH_DocumentObject FindObject(Guid id, bool topLevelOnly)
        {
            var all = topLevelOnly ? m_objects : m_objects.Concat(m_objects.OfType<IGH_Component>().SelectMany(c => c.Params));
            return all.FirstOrDefault(o => o.InstanceGuid == id);
        }

        /// <summary>The component with that instance id, or the component owning a parameter with that id.</summary>
        public IGH_Component FindComponent(Guid id) =>
            m_objects.OfType<IGH_Component>().FirstOrDefault(c => c.InstanceGuid == id || c.Params.Any(p => p.InstanceGuid == id));

        public List<IGH_ActiveObject> ActiveObjects() => m_objects.OfType<IGH_ActiveObject>().ToList();

        public void DeselectAll()
        {
            foreach (var obj in m_objects)
                obj.Attributes.Selected = false;
        }

        /// <summary>Expires every object without solving.</summary>
        public void ExpireSolution()
        {
            foreach (var obj in m_objects)
                obj.ExpireSolution(false);
        }

        /// <summary>Computes every expired object, upstream objects first; with expireAllObjects, all of them.
        /// Does nothing while a solution runs or when the document is disabled.</summary>
        public void NewSolution(bool expireAllObjects)
        {
            if (SolutionState != GH_ProcessStep.PostProcess || !Enabled)
                return;
            if (expireAllObjects)
                ExpireSolution();
            SolutionState = GH_ProcessStep.PreProcess;
            try
            {
                SolutionStart?.Invoke(this, new GH_SolutionEventArgs(this));
                SolutionState = GH_ProcessStep.Process;
                foreach (var obj in m_objects.OfType<GH_ActiveObject>().ToList())
                    Solve(obj);
            }
            finally
            {
                SolutionState = GH_ProcessStep.PostProcess;
            }
            SolutionEnd?.Invoke(this, new GH_SolutionEventArgs(this));
        }

        private void Solve(GH_ActiveObject obj)
        {
            if (obj.m_phase != GH_ActiveObject.Phase.Blank)
                return;
            obj.m_phase = GH_ActiveObject.Phase.Computing;
            var inputs = obj is IGH_Component c ? c.Params.Input : obj is IGH_Param p ? new List<IGH_Param> { p } : new List<IGH_Param>();
            foreach (var source in inputs.SelectMany(i => i.Sources).ToList())
            {
                var upstream = (source as IGH_ParamKernel)?.Owner ?? (IGH_DocumentObject)source;
                if (upstream is GH_ActiveObject active && active.OnPingDocument() == this)
                    Solve(active);
            }
            try
            {
                if (!obj.Locked)
                    obj.ComputeData();
            }
            catch (Exception e)
            {
                obj.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
            }
            obj.m_phase = GH_ActiveObject.Phase.Computed;
        }

        public void ScheduleSolution(int delay) => ScheduleSolution(delay, null);

        /// <summary>Asks for a solution later; the callback runs just before it. The delay is not kept: the host decides when.</summary>
        public void ScheduleSolution(int delay, GH_ScheduleDelegate callback)
        {
            lock (m_callbacks)
            {
                HasScheduledSolution = true;
                if (callback != null)
                    m_callbacks.Add(callback);
            }
        }

        // host: whether a solution was scheduled and not run yet.
        public bool HasScheduledSolution { get; private set; }

        // host: runs the scheduled callbacks, then a solution.
        public void RunScheduledSolution()
        {
            List<GH_ScheduleDelegate> callbacks;
            lock (m_callbacks)
            {
                callbacks = m_callbacks.ToList();
                m_callbacks.Clear();
                HasScheduledSolution = false;
            }
            foreach (var callback in callbacks)
                callback(this);
            NewSolution(false);
        }
    }
}
