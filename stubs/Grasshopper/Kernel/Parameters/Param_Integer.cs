// Stand-in for Grasshopper's Param_Integer: a parameter holding GH_Integer data, with optional named values.
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public class Param_Integer : GH_PersistentParam<GH_Integer>
    {
        private List<NamedValue> m_namedValues = new List<NamedValue>();

        public Param_Integer() : base(new GH_InstanceDescription("Integer", "Int", "Contains a collection of integer numbers", "Params", "Primitive")) { }

        public override Guid ComponentGuid => new Guid("258097bf-c337-4d4f-b863-e96d4f043a77");

        public bool HasNamedValues => m_namedValues.Count > 0;

        /// <summary>Names a value; a name given again replaces the older one.</summary>
        public void AddNamedValue(string name, int value)
        {
            m_namedValues.RemoveAll(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase));
            m_namedValues.Add(new NamedValue { Name = name, Value = value });
        }

        public void ClearNamedValues() => m_namedValues.Clear();

        private class NamedValue
        {
            public string Name;
            public int Value;
        }
    }
}
