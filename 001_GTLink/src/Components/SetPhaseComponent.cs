/*
 * Assigns Tekla phases to model objects. Phase numbers and optional names are paired by index, and
 * repeated numbers are collapsed. Each phase is then looked up in the model: it is inserted if
 * missing, or renamed and modified if found. The original number list, duplicates included, is
 * mapped back to phase objects, and each input object takes its phase by index. Components also
 * pass their phase on to all of their children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Tools;
using Tekla.Structures.Model;
using GTLink.Types;

namespace GTLink.Components
{
    public class SetPhaseComponent : DeconstructModelObjectBaseComponent
    {
        public SetPhaseComponent() : base(ParamInfos.SetPhaseComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(
                pManager,
                ParamInfos.TeklaModelObject,
                GH_ParamAccess.list);

            pManager.AddParameter(
                new Param_DoubleClickInteger(
                    ParamInfos.PhaseNumber,
                    GH_ParamAccess.list,
                    typeof(PhaseCatalogComponent),
                    null
                )
            );
            pManager.AddTextParameter(ParamInfos.PhaseName.Name, ParamInfos.PhaseName.NickName,
                ParamInfos.PhaseName.Description, GH_ParamAccess.list);
            // Names are optional. When a name is missing, a new phase gets a generated name and an
            // existing phase keeps its model name.
            pManager[pManager.ParamCount - 1].Optional = true;

            // The base inputs are registered after the phase inputs.
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaModelObject);
        }

        protected override void SolveInstance(
            IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var phaseNumbers = new List<int>();
            DA.GetDataList(ParamInfos.PhaseNumber.Name, phaseNumbers);

            // An empty phase number input leaves all objects unchanged and raises no message.
            if (phaseNumbers == null || !phaseNumbers.Any())
            {
                return;
            }

            // Checked before any phase is read or written, so a single zero or negative number
            // stops the whole solve.
            if (phaseNumbers.Any(n => n <= 0))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "Phase numbers must be positive integers. There are phase numbers that are zero or less than zero in the input.");
                return;
            }

            var phaseNames = new List<string>();
            DA.GetDataList(ParamInfos.PhaseName.Name, phaseNames);

            var phases = new List<Phase>();

            // Names are paired by index through ElementAtOrLastOrDefault. DistinctBy keeps only
            // the first pair for each number, so a name given to a later repeat of a number is
            // dropped.
            var phaseNumberAndNames = phaseNumbers
                .Select((n, i) => new {number = n, name = phaseNames.ElementAtOrLastOrDefault(i)})
                .DistinctBy(p => p.number)
                .ToList();

            // Compares distinct numbers with the count of names. For example, numbers [1, 1] with
            // names ["A", "B"] give one distinct pair against two names, so the warning is raised.
            if (phaseNumberAndNames.Count < phaseNames.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                    "There are more phase names than distinct phase numbers. Not all phase names will be used.");
            }

            var phaseDict = new Dictionary<int, Phase>();

            foreach (var item in phaseNumberAndNames)
            {
                var num = item.number;
                // The generated name is only written when the phase is new. For an existing phase,
                // a null item.name leaves its model name unchanged.
                var name = item.name ?? "Phase " + item.number;
                var phase = new Phase(num, name, "[Grasshopper generated]", 0);

                // Select looks up the phase by its number. If it is not found, the phase is
                // inserted with the name, comment and value given above.
                if (!phase.Select())
                {
                    phase.Insert();
                }
                else
                {
                    if (item.name != null)
                    {
                        phase.PhaseName = item.name;
                    }

                    // Modify runs even when no new name was given.
                    phase.Modify();
                }

                phaseDict[item.number] = phase;
            }

            // Maps the full input list back to phase objects so their indices line up with the
            // objects. For example, numbers [2, 2, 7] give [P2, P2, P7], where P2 is the single
            // phase object built for number 2.
            phases = phaseNumbers.Select(i => phaseDict[i]).ToList();

            for (var i = 0; i < objects.Count; i++)
            {
                var obj = objects[i];
                // Takes the phase at the object's index through ElementAtOrLast, so the phase list
                // may be shorter than the object list.
                var phase = phases.ElementAtOrLast(i);
                SetPhase(obj, phase);
            }
        }
        
        /// <summary>
        /// Skips the object when the phase is null. For a BaseComponent, the phase is set on the
        /// component first and then on every child returned by GetAllChildren with components
        /// exploded.
        /// </summary>
        private void SetPhase(ModelObject obj, Phase phase)
        {
            if (phase != null)
            {
                obj.SetPhase(phase);

                if (obj is BaseComponent)
                {
                    var children = AssemblyHelper.GetAllChildren(obj, explodeComponents: true);

                    foreach (var child in children)
                    {
                        child.SetPhase(phase);
                    }
                }
            }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.IconSetPhase; }
        }
    }
}
