/*
 * Serves as the base input for reinforcement solvers. Before each modify it sets the father
 * object, keeping the current one when none is given, applies cover attributes, and then runs the
 * base step. Assigning RebarAttributes also derives per-index PhaseNumbers and UDAs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// The reinforcement solver input.
    /// </summary>
    internal abstract class ReinforcementSolverInput<T> : SolverInput<T>, IReinforcementSolverInput where T : Reinforcement, new()
    {
        #region IReinforcementSolverInput

        /// <inheritdoc />
        public IList<ModelObject> FatherObjects { get; set; }

        private IList<RebarAttributes> _rebarAttributes;
        /// <inheritdoc />
        public IList<RebarAttributes> RebarAttributes 
        { 
            get => _rebarAttributes;
            set
            {
                // Each derived list is kept only when it has a non-null entry, and it becomes null
                // otherwise. A null value leaves PhaseNumbers and UDAs as they were.
                if (value != null)
                {
                    var phaseNumbers = value.Select(a => a?.Phase).ToList();
                    PhaseNumbers = phaseNumbers.Any(p => p != null) ? phaseNumbers : null;
                    var udas = value.Select(a => a?.UDAs).ToList();
                    UDAs = udas.Any(u => u != null) ? udas : null;
                }
                _rebarAttributes = value;
            }
        }

        /// <inheritdoc />
        public RebarAttributes DefaultRebarAttributes { get; set; }
        /// <inheritdoc />
        public IList<HookAttributes> HookAttributes { get; set; }
        /// <inheritdoc />
        public IList<CoverAttributes> CoverAttributes { get; set; }

        #endregion

        /// <inheritdoc />
        protected override void PreModifyObject(int i, T reinforcement)
        {
            var rebar = (Reinforcement)reinforcement;
            // When the FatherObjects lookup gives null, the reinforcement keeps its current
            // father.
            rebar.Father = FatherObjects?.ElementAtOrLast(i) ?? rebar.Father;
            ApplyCoverAttributes(i, reinforcement);
            base.PreModifyObject(i, reinforcement);
        }

        private void ApplyCoverAttributes(int i, T reinforcement)
        {
            // With no cover list, or a null entry for i, all offsets stay as they are.
            if (CoverAttributes == null || !CoverAttributes.Any()) return;

            var coverAttributes = CoverAttributes.ElementAtOrLast(i);
            if (coverAttributes == null) return;

            // The offsets are copied into a new ArrayList rather than sharing the source
            // collection.
            reinforcement.OnPlaneOffsets = new ArrayList(coverAttributes.OnPlaneOffsets);
            reinforcement.FromPlaneOffset = coverAttributes.FromPlaneOffset;
            reinforcement.StartPointOffsetType = coverAttributes.StartPointOffsetType;
            reinforcement.StartPointOffsetValue = coverAttributes.StartPointOffsetValue;
            reinforcement.EndPointOffsetType = coverAttributes.EndPointOffsetType;
            reinforcement.EndPointOffsetValue = coverAttributes.EndPointOffsetValue;
    
            // Group start and end plane offsets apply only to BaseRebarGroup reinforcements.
            if (reinforcement is BaseRebarGroup rebarGroup)
            {
                rebarGroup.StartFromPlaneOffset = coverAttributes.StartFromPlaneOffset;
                rebarGroup.EndFromPlaneOffset = coverAttributes.EndFromPlaneOffset;
            }
        }
    }
}
