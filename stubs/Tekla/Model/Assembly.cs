// Stand-in for Tekla Structures' Assembly: a main part, secondary parts and sub-assemblies. Members changed with
// Add, Remove and SetMainPart take effect on Insert or Modify; a part let go by its assembly gets one of its own, and
// an assembly left empty is deleted. An assembly that would hold itself, at any depth, is refused.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Tekla.Structures.Model
{
    public class Assembly : ModelObject
    {
        public enum AssemblyTypeEnum
        {
            STEEL_ASSEMBLY,
            PRECAST_ASSEMBLY
        }

        private int _mainPart;
        private List<int> _secondaries = new List<int>();
        private List<int> _subAssemblies = new List<int>();

        public string Name { get; set; } = string.Empty;
        public NumberingSeries AssemblyNumber { get; set; } = new NumberingSeries();

        public ModelObject GetMainPart() => ModelStore.Read<ModelObject>(new Identifier(_mainPart));

        public bool SetMainPart(Part part)
        {
            if (part == null || part.Identifier.ID <= 0)
                return false;
            _secondaries.Remove(part.Identifier.ID);
            if (_mainPart > 0 && _mainPart != part.Identifier.ID)
                _secondaries.Insert(0, _mainPart);
            _mainPart = part.Identifier.ID;
            return true;
        }

        public List<ModelObject> GetSecondaries() => Read<ModelObject>(_secondaries);

        public ArrayList GetSubAssemblies() => new ArrayList(Read<Assembly>(_subAssemblies));

        /// <summary>The assembly this one is a sub-assembly of; null when it has none.</summary>
        public Assembly GetAssembly() => ModelStore.All().OfType<Assembly>().Where(a => a._subAssemblies.Contains(Identifier.ID)).Select(a => (Assembly)a.Copy()).FirstOrDefault();

        /// <summary>A precast assembly (cast unit) when its main part is of concrete, else a steel assembly.</summary>
        public AssemblyTypeEnum GetAssemblyType() =>
            GetMainPart() is Part main && Regex.IsMatch(main.Material.MaterialString ?? string.Empty, @"^C\d")
                ? AssemblyTypeEnum.PRECAST_ASSEMBLY : AssemblyTypeEnum.STEEL_ASSEMBLY;

        public bool Add(IAssemblable part)
        {
            int id = (part as ModelObject)?.Identifier.ID ?? 0;
            if (id <= 0 || id == _mainPart || _secondaries.Contains(id))
                return false;
            if (_mainPart <= 0 && part is Part)
                _mainPart = id;
            else
                _secondaries.Add(id);
            return true;
        }

        public bool Add(Assembly assembly)
        {
            int id = assembly?.Identifier.ID ?? 0;
            if (id <= 0 || _subAssemblies.Contains(id) || Holds(id, Identifier.ID))
                return false;
            _subAssemblies.Add(id);
            return true;
        }

        /// <summary>Whether the assembly is the other one or holds it as a sub-assembly at any depth.</summary>
        private static bool Holds(int outer, int inner) =>
            outer == inner || ModelStore.Find(new Identifier(outer)) is Assembly stored && stored._subAssemblies.Any(id => Holds(id, inner));

        public bool Remove(ModelObject modelObject) => Remove(modelObject?.Identifier.ID ?? 0);

        private bool Remove(int id)
        {
            if (id == _mainPart && id > 0)
            {
                _mainPart = _secondaries.FirstOrDefault();
                _secondaries.Remove(_mainPart);
                return true;
            }
            return _secondaries.Remove(id) || _subAssemblies.Remove(id);
        }

        public override bool Insert()
        {
            lock (ModelStore.Lock)
            {
                if (!base.Insert())
                    return false;
                Settle(new int[0]);
                return true;
            }
        }

        public override bool Modify()
        {
            lock (ModelStore.Lock)
            {
                var before = ModelStore.Find(Identifier) as Assembly;
                if (!base.Modify())
                    return false;
                Settle(before.Members());
                if (_mainPart <= 0 && _subAssemblies.Count == 0)
                    ModelStore.Remove(Identifier);
                return true;
            }
        }

        /// <summary>Deletes the assembly; its parts get assemblies of their own again.</summary>
        public override bool Delete()
        {
            lock (ModelStore.Lock)
            {
                if (!(ModelStore.Find(Identifier) is Assembly stored) || !base.Delete())
                    return false;
                foreach (int id in stored.Members())
                    if (ModelStore.Find(new Identifier(id)) is Part part && Of(id) == null)
                        OwnAssembly(part);
                return true;
            }
        }

        internal override object Report(string name) =>
            name == "NAME" ? Name : name == "ASSEMBLY_POS" ? AssemblyNumber?.Prefix + AssemblyNumber?.StartNumber : base.Report(name);

        /// <summary>The assembly (a copy) that holds the part; null when none does.</summary>
        internal static Assembly Of(int partId) =>
            (Assembly)ModelStore.All().OfType<Assembly>().FirstOrDefault(a => a._mainPart == partId || a._secondaries.Contains(partId))?.Copy();

        /// <summary>Gives a part just inserted an assembly of its own.</summary>
        internal static void OwnAssembly(Part part)
        {
            var assembly = new Assembly { _mainPart = part.Identifier.ID, Name = part.Name, AssemblyNumber = part.AssemblyNumber };
            assembly.Insert();
        }

        /// <summary>Takes an object out of the assembly that holds it; an assembly left empty is deleted.</summary>
        internal static void Leave(int id)
        {
            foreach (Assembly stored in ModelStore.All().OfType<Assembly>().Where(a => a.Members().Contains(id)))
            {
                stored.Remove(id);
                if (stored._mainPart <= 0 && stored._subAssemblies.Count == 0)
                    stored.Delete();
            }
        }

        private IEnumerable<int> Members() => _secondaries.Concat(_subAssemblies).Prepend(_mainPart).Where(id => id > 0).ToList();

        /// <summary>After this assembly was stored: its members leave their other assemblies, and the parts it let go
        /// get assemblies of their own.</summary>
        private void Settle(IEnumerable<int> before)
        {
            List<int> members = Members().ToList();
            foreach (Assembly other in ModelStore.All().OfType<Assembly>().Where(a => a.Identifier.ID != Identifier.ID))
                foreach (int id in members.Where(other.Members().Contains))
                {
                    other.Remove(id);
                    if (other._mainPart <= 0 && other._subAssemblies.Count == 0)
                        ModelStore.Remove(other.Identifier);
                }
            foreach (int id in before.Except(members))
                if (ModelStore.Find(new Identifier(id)) is Part part && Of(id) == null)
                    OwnAssembly(part);
        }

        private static List<T> Read<T>(IEnumerable<int> ids) where T : ModelObject =>
            ids.Select(id => ModelStore.Read<T>(new Identifier(id))).Where(o => o != null).ToList();
    }
}
