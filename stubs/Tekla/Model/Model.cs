// Stand-in for Tekla Structures' Model: the connection to the model open in Tekla Structures (here, the in-memory store).

using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Model
{
    public class Model
    {
        public bool GetConnectionStatus() => ModelStore.IsOpen;

        public bool CommitChanges() => ModelStore.IsOpen;

        public ModelInfo GetInfo() => new ModelInfo { ModelName = ModelStore.Name, ModelPath = ModelStore.Path };

        public WorkPlaneHandler GetWorkPlaneHandler() => new WorkPlaneHandler();

        /// <summary>Copies of the model's phases, by number.</summary>
        public List<Phase> GetPhases()
        {
            lock (ModelStore.Lock)
                return ModelStore.Phases.Values.Select(p => new Phase(p.PhaseNumber, p.PhaseName, p.PhaseComment, p.IsCurrentPhase)).ToList();
        }

        public ModelObjectSelector GetModelObjectSelector() => new ModelObjectSelector();

        /// <summary>A copy of the object with this identifier (by ID, else by GUID); null when the model has none.</summary>
        public ModelObject SelectModelObject(Identifier identifier) => ModelStore.Find(identifier)?.Copy();

        public Identifier GetIdentifierByGUID(string guid)
        {
            ModelObject stored = ModelStore.Find(new Identifier(guid));
            return stored == null ? new Identifier() : new Identifier(stored.Identifier.ID) { GUID = stored.Identifier.GUID };
        }

        public string GetGUIDByIdentifier(Identifier identifier)
        {
            ModelObject stored = ModelStore.Find(identifier);
            return stored == null ? string.Empty : stored.Identifier.GUID.ToString();
        }
    }

    public class ModelInfo
    {
        public string ModelName { get; set; } = string.Empty;
        public string ModelPath { get; set; } = string.Empty;
    }
}
