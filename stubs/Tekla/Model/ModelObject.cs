// Stand-in for Tekla Structures' ModelObject: the base of everything in the model. Insert gives a new ID and GUID
// and stores a copy; Select reads the stored copy back; Modify replaces it; Delete removes it.
using System;

namespace Tekla.Structures.Model
{
    public abstract class ModelObject
    {
        public Identifier Identifier { get; set; } = new Identifier();

        public virtual bool Insert()
        {
            if (!ModelStore.IsOpen)
                return false;
            Identifier = new Identifier(ModelStore.NewId()) { GUID = Guid.NewGuid() };
            ModelStore.Put(Copy());
            return true;
        }

        public virtual bool Select()
        {
            ModelObject stored = ModelStore.Find(Identifier);
            if (stored == null || stored.GetType() != GetType())
                return false;
            StandIn.Copier.CopyInto(stored, this);
            return true;
        }

        public virtual bool Modify()
        {
            ModelObject stored = ModelStore.Find(Identifier);
            if (stored == null || stored.GetType() != GetType())
                return false;
            Identifier = new Identifier(stored.Identifier.ID) { GUID = stored.Identifier.GUID };
            ModelStore.Put(Copy());
            return true;
        }

        public virtual bool Delete() => ModelStore.Remove(Identifier);

        internal ModelObject Copy() => (ModelObject)StandIn.Copier.Clone(this);
    }
}
