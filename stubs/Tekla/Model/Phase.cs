// Stand-in for Tekla Structures' Phase: a numbered phase of the model, kept by the model by its number.
namespace Tekla.Structures.Model
{
    public class Phase
    {
        public Phase(int phaseNumber, string phaseName, string phaseComment, int isCurrentPhase)
        {
            PhaseNumber = phaseNumber;
            PhaseName = phaseName;
            PhaseComment = phaseComment;
            IsCurrentPhase = isCurrentPhase;
        }

        public int PhaseNumber { get; set; }
        public string PhaseName { get; set; }
        public string PhaseComment { get; set; }
        public int IsCurrentPhase { get; set; }

        public bool Select()
        {
            lock (ModelStore.Lock)
            {
                if (!ModelStore.Phases.TryGetValue(PhaseNumber, out Phase stored))
                    return false;
                PhaseName = stored.PhaseName;
                PhaseComment = stored.PhaseComment;
                IsCurrentPhase = stored.IsCurrentPhase;
                return true;
            }
        }

        public bool Insert()
        {
            lock (ModelStore.Lock)
            {
                if (!ModelStore.IsOpen || ModelStore.Phases.ContainsKey(PhaseNumber))
                    return false;
                ModelStore.Phases[PhaseNumber] = Copy();
                return true;
            }
        }

        public bool Modify()
        {
            lock (ModelStore.Lock)
            {
                if (!ModelStore.Phases.ContainsKey(PhaseNumber))
                    return false;
                ModelStore.Phases[PhaseNumber] = Copy();
                return true;
            }
        }

        public bool Delete()
        {
            lock (ModelStore.Lock)
                return ModelStore.Phases.Remove(PhaseNumber);
        }

        private Phase Copy() => new Phase(PhaseNumber, PhaseName, PhaseComment, IsCurrentPhase);
    }
}
