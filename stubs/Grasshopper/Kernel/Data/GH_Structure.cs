// Stand-in for Grasshopper's GH_Structure<T>: a data tree, branches of items kept in path order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    public class GH_Structure<T> : IGH_Structure, IEnumerable<T> where T : IGH_Goo
    {
        private readonly SortedList<GH_Path, List<T>> m_data = new SortedList<GH_Path, List<T>>();

        public GH_Structure() { }

        /// <summary>Copies a tree; a shallow copy shares the items, a deep copy duplicates them.</summary>
        public GH_Structure(GH_Structure<T> other, bool shallowCopy)
        {
            foreach (var pair in other.m_data)
                m_data.Add(pair.Key, pair.Value.Select(x => shallowCopy || x == null ? x : (T)x.Duplicate()).ToList());
        }

        public IList<GH_Path> Paths => m_data.Keys;
        public IList<List<T>> Branches => m_data.Values;
        public int PathCount => m_data.Count;
        public int DataCount => m_data.Values.Sum(b => b.Count);
        public bool IsEmpty => DataCount == 0;

        public List<T> get_Branch(GH_Path path) => m_data.TryGetValue(path, out List<T> b) ? b : null;
        public List<T> get_Branch(int index) => m_data.Values[index];
        IList IGH_Structure.get_Branch(GH_Path path) => get_Branch(path);
        public GH_Path get_Path(int index) => m_data.Keys[index];

        public T get_FirstItem(bool skipNulls) => FlattenData().FirstOrDefault(x => !skipNulls || x != null);

        public List<T> EnsurePath(GH_Path path)
        {
            if (!m_data.TryGetValue(path, out List<T> branch))
                m_data.Add(path, branch = new List<T>());
            return branch;
        }

        public List<T> EnsurePath(params int[] indices) => EnsurePath(new GH_Path(indices));

        /// <summary>Appends to the last branch, or to {0} when the tree has none.</summary>
        public void Append(T data) => Append(data, PathCount == 0 ? new GH_Path(0) : m_data.Keys[PathCount - 1]);
        public void Append(T data, GH_Path path) => EnsurePath(path).Add(data);
        public void AppendRange(IEnumerable<T> data) => AppendRange(data, PathCount == 0 ? new GH_Path(0) : m_data.Keys[PathCount - 1]);
        public void AppendRange(IEnumerable<T> data, GH_Path path) => EnsurePath(path).AddRange(data);

        /// <summary>Puts an item at an index of a branch, padding the branch with nulls.</summary>
        public void Insert(T data, GH_Path path, int index)
        {
            var branch = EnsurePath(path);
            while (branch.Count <= index)
                branch.Add(default(T));
            branch[index] = data;
        }

        public void Clear() => m_data.Clear();

        public IEnumerable<IGH_Goo> AllData(bool skipNulls) => FlattenData().Where(x => !skipNulls || x != null).Cast<IGH_Goo>();

        public List<T> FlattenData() => m_data.Values.SelectMany(b => b).ToList();

        /// <summary>Puts every item in one branch.</summary>
        public void Flatten(GH_Path path = null)
        {
            var all = FlattenData();
            m_data.Clear();
            m_data.Add(path ?? new GH_Path(0), all);
        }

        /// <summary>Puts every item in a branch of its own, under its old path.</summary>
        public void Graft(bool includeEmpty = false)
        {
            var old = m_data.ToList();
            m_data.Clear();
            foreach (var pair in old)
            {
                if (pair.Value.Count == 0 && includeEmpty)
                    EnsurePath(pair.Key);
                for (int i = 0; i < pair.Value.Count; i++)
                    Append(pair.Value[i], pair.Key.AppendElement(i));
            }
        }

        /// <summary>Drops the path elements that every path shares, keeping at least one.</summary>
        public void Simplify()
        {
            // In this stub, Simplify takes no mode and returns nothing, whereas Grasshopper's
            // takes a GH_SimplificationMode and returns whether the tree changed. Here it acts
            // only when there are two or more paths, all of one length. It then keeps only the
            // positions at which some path differs from the first, so {0;2} and {0;3} become {2}
            // and {3}.
            if (PathCount < 2 || m_data.Keys.Any(p => p.Length != m_data.Keys[0].Length))
                return;
            var keep = Enumerable.Range(0, m_data.Keys[0].Length).Where(i => m_data.Keys.Any(p => p[i] != m_data.Keys[0][i])).ToList();
            if (keep.Count == 0)
                return;
            var old = m_data.ToList();
            m_data.Clear();
            foreach (var pair in old)
                AppendRange(pair.Value, new GH_Path(keep.Select(i => pair.Key[i]).ToArray()));
        }

        public GH_Structure<T> ShallowDuplicate() => new GH_Structure<T>(this, true);
        public GH_Structure<T> Duplicate() => new GH_Structure<T>(this, false);

        public IEnumerator<T> GetEnumerator() => FlattenData().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => $"Tree (Branches = {PathCount}, Items = {DataCount})";
    }
}
