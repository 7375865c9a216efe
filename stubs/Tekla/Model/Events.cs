// Stand-in for Tekla Structures' Events: handlers registered for model events. The stand-in raises ModelLoad
// when a model is opened again.
using System.Collections.Generic;

namespace Tekla.Structures.Model
{
    public class Events
    {
        private static readonly List<Events> Registered = new List<Events>();

        public delegate void ModelLoadDelegate();

        public event ModelLoadDelegate ModelLoad;

        public void Register()
        {
            lock (Registered)
                if (!Registered.Contains(this))
                    Registered.Add(this);
        }

        public void UnRegister()
        {
            lock (Registered)
                Registered.Remove(this);
        }

        internal static void RaiseModelLoad()
        {
            List<Events> registered;
            lock (Registered)
                registered = new List<Events>(Registered);
            foreach (Events events in registered)
                events.ModelLoad?.Invoke();
        }
    }
}
