// Stand-in for Tekla Structures' catalog enumerators: each walks a snapshot of one catalog.
using System.Collections;
using System.Collections.Generic;

namespace Tekla.Structures.Catalogs
{
    public class ProfileItemEnumerator : CatalogEnumerator<ProfileItem>
    {
        internal ProfileItemEnumerator(IEnumerable<ProfileItem> items) : base(items) { }
    }

    public class MaterialItemEnumerator : CatalogEnumerator<MaterialItem>
    {
        internal MaterialItemEnumerator(IEnumerable<MaterialItem> items) : base(items) { }
    }

    public class BoltItemEnumerator : CatalogEnumerator<BoltItem>
    {
        internal BoltItemEnumerator(IEnumerable<BoltItem> items) : base(items) { }
    }

    public class RebarItemEnumerator : CatalogEnumerator<RebarItem>
    {
        internal RebarItemEnumerator(IEnumerable<RebarItem> items) : base(items) { }
    }

    public class ShapeItemEnumerator : CatalogEnumerator<ShapeItem>
    {
        internal ShapeItemEnumerator(IEnumerable<ShapeItem> items) : base(items) { }
    }

    public class ComponentItemEnumerator : CatalogEnumerator<ComponentItem>
    {
        internal ComponentItemEnumerator(IEnumerable<ComponentItem> items) : base(items) { }
    }

    /// <summary>The walk over a list shared by the catalog enumerators.</summary>
    public abstract class CatalogEnumerator<T> : IEnumerator
    {
        private readonly List<T> _items;
        private int _index = -1;

        internal CatalogEnumerator(IEnumerable<T> items)
        {
            _items = new List<T>(items);
        }

        public T Current => _items[_index];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++_index < _items.Count;

        public void Reset() => _index = -1;

        public int GetSize() => _items.Count;
    }
}
