using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// Input for assemblies and cast units: a main part per assembly, its secondaries and name.
    /// </summary>
    internal class AssemblySolverInput : SolverInput<Assembly>
    {
        public IList<Part> MainParts { get; set; }
        public IList<List<ModelObject>> Secondaries { get; set; }
        public IList<string> Names { get; set; }

        /// <summary>
        /// Secondary parts are added with their own assemblies, as sub-assemblies, instead of as parts.
        /// </summary>
        public bool AddAsSubAssemblies { get; set; }

        /// <summary>
        /// The count comes from MainParts alone. Shorter Secondaries or Names lists do not limit
        /// it.
        /// </summary>
        public override int Count => MainParts == null ? 0 : MainParts.Count;

        public override ModelObject NewModelObject() => new Assembly();

        protected override void PreModifyObject(int i, Assembly assembly)
        {
            assembly.SetMainPart(MainParts.ElementAtOrLast(i));
            // Without names, or with a null entry, the assembly keeps its current name.
            assembly.Name = Names?.ElementAtOrLastOrDefault(i) ?? assembly.Name;

            // The assembly holds just what it is given: members of an earlier solve are taken out first.
            foreach (ModelObject member in assembly.GetSecondaries().Cast<ModelObject>().Concat(assembly.GetSubAssemblies().Cast<ModelObject>()).ToList())
                assembly.Remove(member);

            // Past the end of Secondaries, or without it, ElementAtOrDefault gives null, so the
            // assembly gets no members.
            foreach (var secondary in Secondaries?.ElementAtOrDefault(i) ?? new List<ModelObject>())
            {
                if (secondary is Assembly subAssembly)
                    assembly.Add(subAssembly);
                else if (AddAsSubAssemblies && secondary is Part part)
                {
                    // As Add To Assembly: a part that isn't its assembly's main part leaves it for an assembly of its own.
                    var partsAssembly = part.GetAssembly();
                    if (!partsAssembly.GetMainPart().Identifier.Equals(part.Identifier))
                    {
                        // Modify commits the removal. The part's assembly is then read again, so
                        // the assembly added below is the one now holding the part, not the one it
                        // left.
                        partsAssembly.Remove(part);
                        partsAssembly.Modify();
                        partsAssembly = part.GetAssembly();
                    }
                    assembly.Add(partsAssembly);
                }
                else if (secondary is IAssemblable assemblable)
                    assembly.Add(assemblable);
            }

            // Runs last, so the shared step sees the assembly with its final members.
            base.PreModifyObject(i, assembly);
        }
    }
}
