// Stand-in for Grasshopper's data access during a component solution (GH_StructureIterator): inputs matched
// longest-list, branch by branch; item and list outputs filled under the path of the driving input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel
{
    internal sealed class GH_IterationAccess : IGH_DataAccess
    {
        private readonly GH_Component m_owner;
        private readonly List<IGH_Param> m_inputs, m_outputs, m_matched;
        private readonly IGH_Param m_driver;
        private readonly int m_branchCount;
        private readonly bool m_graftLists;
        private int m_branch, m_item;

        /// <summary>Item and list inputs are matched branch by branch; the one with most branches gives the paths.
        /// List outputs get a branch per iteration when some branch runs more than one iteration; tree outputs only get what is set.</summary>
        internal GH_IterationAccess(GH_Component owner)
        {
            m_owner = owner;
            m_inputs = owner.Params.Input;
            m_outputs = owner.Params.Output;
            m_matched = m_inputs.Where(p => p.Access != GH_ParamAccess.tree).ToList();
            m_driver = m_matched.OrderByDescending(p => p.VolatileData.PathCount).FirstOrDefault();
            m_branchCount = Math.Max(1, m_matched.Select(p => p.VolatileData.PathCount).DefaultIfEmpty(0).Max());
            m_graftLists = Enumerable.Range(0, m_branchCount).Any(b => ItemCount(b) > 1);
        }

        public int Iteration { get; private set; } = -1;

        /// <summary>Moves to the next iteration; false when all are done.</summary>
        internal bool Next()
        {
            if (Iteration >= 0 && ++m_item >= ItemCount(m_branch))
            {
                m_branch++;
                m_item = 0;
            }
            if (m_branch >= m_branchCount)
                return false;
            Iteration++;
            for (int i = 0; i < m_outputs.Count; i++)
                if (m_outputs[i].Access != GH_ParamAccess.tree)
                    (m_outputs[i] as IGH_ParamKernel)?.EnsureVolatilePath(ParameterTargetPath(i));
            return true;
        }

        private int ItemCount(int branch) =>
            Math.Max(1, m_matched.Where(p => p.Access == GH_ParamAccess.item).Select(p => Branch(p, branch)?.Count ?? 0).DefaultIfEmpty(0).Max());

        /// <summary>The branch of an input for a branch iteration; a shorter input repeats its last branch.</summary>
        private static IList Branch(IGH_Param p, int branch)
        {
            var tree = p.VolatileData;
            return tree.PathCount == 0 ? null : tree.get_Branch(tree.Paths[Math.Min(branch, tree.PathCount - 1)]);
        }

        /// <summary>The item of an input for this iteration; a shorter list repeats its last item.</summary>
        private object Item(IGH_Param p)
        {
            var branch = Branch(p, m_branch);
            if (branch == null || branch.Count == 0)
                return null;
            return branch[p.Access == GH_ParamAccess.item ? Math.Min(m_item, branch.Count - 1) : 0];
        }

        public GH_Path ParameterTargetPath(int index)
        {
            var tree = m_driver?.VolatileData;
            var path = tree == null || tree.PathCount == 0 ? new GH_Path(0) : tree.Paths[Math.Min(m_branch, tree.PathCount - 1)];
            return m_outputs[index].Access != GH_ParamAccess.item && m_graftLists ? path.AppendElement(m_item) : path;
        }

        private int In(string name) => GH_ComponentParamServer.IndexOf(m_inputs, name);
        private int Out(string name) => GH_ComponentParamServer.IndexOf(m_outputs, name);

        private bool Cast<T>(object item, ref T destination)
        {
            if (item == null)
                return false;
            if (GooConvert.TryCast(item, ref destination))
                return true;
            string from = item is IGH_Goo goo ? goo.TypeName : item.GetType().Name;
            m_owner.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Invalid cast: {from} » {typeof(T).Name}");
            return false;
        }

        public bool GetData<T>(string name, ref T destination) => GetData(In(name), ref destination);

        public bool GetData<T>(int index, ref T destination) =>
            index >= 0 && index < m_inputs.Count && Cast(Item(m_inputs[index]), ref destination);

        public bool GetDataList<T>(string name, List<T> list) => GetDataList(In(name), list);

        /// <summary>The input's branch for this iteration (its single item for item access), each item cast to T.</summary>
        public bool GetDataList<T>(int index, List<T> list)
        {
            if (index < 0 || index >= m_inputs.Count)
                return false;
            var p = m_inputs[index];
            IList items = p.Access == GH_ParamAccess.item ? new[] { Item(p) } : Branch(p, m_branch) ?? new object[0];
            int count = 0;
            foreach (object item in items)
            {
                T value = default(T);
                if (Cast(item, ref value))
                {
                    list.Add(value);
                    count++;
                }
                else if (item == null && !typeof(T).IsValueType)
                    list.Add(default(T));
            }
            return count > 0;
        }

        public bool GetDataTree<T>(string name, out GH_Structure<T> tree) where T : IGH_Goo => GetDataTree(In(name), out tree);

        /// <summary>The input's whole tree, items cast to T.</summary>
        public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
        {
            tree = new GH_Structure<T>();
            if (index < 0 || index >= m_inputs.Count)
                return false;
            var data = m_inputs[index].VolatileData;
            if (data is GH_Structure<T> same)
            {
                tree = same;
                return true;
            }
            foreach (var path in data.Paths)
            {
                var branch = tree.EnsurePath(path);
                foreach (object item in data.get_Branch(path))
                {
                    T value = default(T);
                    branch.Add(Cast(item, ref value) ? value : default(T));
                }
            }
            return true;
        }

        private IGH_ParamKernel Output(int index) => index >= 0 && index < m_outputs.Count ? m_outputs[index] as IGH_ParamKernel : null;

        public bool SetData(string name, object data) => SetData(Out(name), data);

        public bool SetData(int index, object data)
        {
            var output = Output(index);
            output?.AddVolatile(ParameterTargetPath(index), data);
            return output != null;
        }

        public bool SetDataList(string name, IEnumerable data) => SetDataList(Out(name), data);

        public bool SetDataList(int index, IEnumerable data)
        {
            var output = Output(index);
            if (output == null)
                return false;
            foreach (object item in data ?? new object[0])
                output.AddVolatile(ParameterTargetPath(index), item);
            return true;
        }

        /// <summary>Merges a whole tree into the output, under its own paths.</summary>
        public bool SetDataTree(int index, IGH_Structure tree)
        {
            var output = Output(index);
            if (output == null || tree == null)
                return output != null;
            foreach (var path in tree.Paths)
            {
                output.EnsureVolatilePath(path);
                foreach (object item in tree.get_Branch(path))
                    output.AddVolatile(path, item);
            }
            return true;
        }
    }
}
