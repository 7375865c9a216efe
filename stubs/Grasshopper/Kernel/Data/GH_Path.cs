// Stand-in for Grasshopper's GH_Path: the address of a branch in a data tree, e.g. {0;1}.
using System;
using System.Linq;

namespace Grasshopper.Kernel.Data
{
    public class GH_Path : IComparable<GH_Path>
    {
        private readonly int[] m_indices;

        public GH_Path() : this(0) { }

        public GH_Path(params int[] indices)
        {
            m_indices = (int[])indices.Clone();
        }

        public GH_Path(GH_Path other) : this(other.m_indices) { }

        public int[] Indices => (int[])m_indices.Clone();
        public int Length => m_indices.Length;
        public int this[int index] => m_indices[index];

        public GH_Path AppendElement(int element) => new GH_Path(m_indices.Concat(new[] { element }).ToArray());

        public int CompareTo(GH_Path other)
        {
            for (int i = 0; i < Math.Min(Length, other.Length); i++)
                if (m_indices[i] != other.m_indices[i])
                    return m_indices[i].CompareTo(other.m_indices[i]);
            return Length.CompareTo(other.Length);
        }

        public override bool Equals(object obj) => obj is GH_Path p && m_indices.SequenceEqual(p.m_indices);
        public override int GetHashCode() => m_indices.Aggregate(17, (h, i) => h * 31 + i);
        public override string ToString() => "{" + string.Join(";", m_indices) + "}";
    }
}
