/*
 * Holds an ordered, mutable list of ISolverInput values plus two flags describing the inputs. Each
 * constructor chains to the flag constructor so the list is created before any input is added.
 * Enumeration and indexing pass straight through to the list.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;


namespace GTLink.Tools
{
    public class SolverInputs : IEnumerable<ISolverInput>
    {
        public List<ISolverInput> Inputs;
        public bool EmptyInputs;
        public bool BadInputs;

        public SolverInputs(bool emptyInputs = false, bool badInputs = false)
        {
            Inputs = new List<ISolverInput>();
            EmptyInputs = emptyInputs;
            BadInputs = badInputs;
        }
        public SolverInputs(IEnumerable<ISolverInput> input, bool emptyInputs = false, bool badInputs = false) : this(emptyInputs, badInputs)
        {
            Inputs.AddRange(input);
        }
        public SolverInputs(ISolverInput input, bool emptyInputs = false, bool badInputs = false) : this(emptyInputs, badInputs)
        {
            Inputs.Add(input);
        }
        /// <summary>
        /// Throws for an index outside the list.
        /// </summary>
        public ISolverInput this[int index] => Inputs[index];
        public void Add(ISolverInput input)
        {
            Inputs.Add(input);
        }
        public bool Remove(ISolverInput input)
        {
            return Inputs.Remove(input);
        }
        public void RemoveNulls()
        {
            // Assigns a new filtered list, so any outside reference to the old Inputs list still
            // sees the nulls.
            Inputs = Inputs.Where(i => i != null).ToList();
        }

        // Summary:
        //     Returns an enumerator that iterates through the inputs
        public IEnumerator<ISolverInput> GetEnumerator()
        {
            return Inputs.GetEnumerator();
        }

        // Summary:
        //     Returns an enumerator that iterates through the inputs
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
