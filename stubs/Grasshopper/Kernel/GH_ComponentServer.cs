// Stand-in for Grasshopper's GH_ComponentServer: loads plug-in files, keeps their libraries and a proxy for each
// object type they hold, and makes new objects from the proxies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Grasshopper.Kernel
{
    public enum GH_ObjectType
    {
        Component,
        Parameter,
        Other
    }

    /// <summary>One object type that a library holds.</summary>
    public class GH_ObjectProxy
    {
        /// <summary>
        /// Unlike Grasshopper's IGH_ObjectProxy, these proxies carry no Icon or Exposure.
        /// </summary>
        internal GH_ObjectProxy(Type type, IGH_DocumentObject sample, Guid libraryId)
        {
            Type = type;
            Guid = sample.ComponentGuid;
            Name = sample.Name;
            NickName = sample.NickName;
            Desc = new GH_InstanceDescription(sample.Name, sample.NickName, sample.Description, sample.Category, sample.SubCategory);
            LibraryGuid = libraryId;
            Kind = sample is IGH_Param ? GH_ObjectType.Parameter
                : sample is IGH_Component ? GH_ObjectType.Component
                : GH_ObjectType.Other;
        }

        public Type Type { get; }
        public Guid Guid { get; }
        public string Name { get; }
        public string NickName { get; }
        public IGH_InstanceDescription Desc { get; }
        public Guid LibraryGuid { get; }
        public GH_ObjectType Kind { get; }

        public IGH_DocumentObject CreateInstance() => (IGH_DocumentObject)Activator.CreateInstance(Type);
    }

    public class GH_ComponentServer
    {
        private readonly List<GH_AssemblyInfo> _libraries = new List<GH_AssemblyInfo>();
        private readonly List<GH_ObjectProxy> _proxies = new List<GH_ObjectProxy>();
        private readonly HashSet<string> _loadedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Grasshopper's own objects (the panel, the value list, the params) are there from the start.</summary>
        public GH_ComponentServer()
        {
            foreach (Type type in typeof(GH_ComponentServer).Assembly.GetExportedTypes().Where(IsObjectType))
                _proxies.Add(new GH_ObjectProxy(type, (IGH_DocumentObject)Activator.CreateInstance(type), Guid.Empty));
        }

        public List<GH_AssemblyInfo> Libraries => _libraries;

        public IEnumerable<GH_ObjectProxy> ObjectProxies => _proxies;

        public GH_ObjectProxy EmitObjectProxy(Guid id) => _proxies.FirstOrDefault(p => p.Guid == id);

        public IGH_DocumentObject EmitObject(Guid id) => EmitObjectProxy(id)?.CreateInstance();

        /// <summary>How each toolbar category looks: its icon, short name and symbol, as plug-ins set them.</summary>
        public Dictionary<string, (System.Drawing.Bitmap Icon, string ShortName, char Symbol)> Categories { get; } =
            new Dictionary<string, (System.Drawing.Bitmap, string, char)>();

        public void AddCategoryIcon(string category, System.Drawing.Bitmap icon) => Categories[category] = (icon, Category(category).ShortName, Category(category).Symbol);

        public void AddCategoryShortName(string category, string shortName) => Categories[category] = (Category(category).Icon, shortName, Category(category).Symbol);

        public void AddCategorySymbolName(string category, char symbol) => Categories[category] = (Category(category).Icon, Category(category).ShortName, symbol);

        private (System.Drawing.Bitmap Icon, string ShortName, char Symbol) Category(string name) =>
            Categories.TryGetValue(name, out var category) ? category : (null, null, '\0');

        /// <summary>Loads every .gha file in a folder, as Grasshopper loads its Libraries folder.</summary>
        public void LoadLibraries(string folder)
        {
            foreach (string path in Directory.GetFiles(folder, "*.gha").OrderBy(p => p, StringComparer.OrdinalIgnoreCase))
                LoadGHA(new GH_ExternalFile(path), false);
        }

        /// <summary>Loads one plug-in file: its library info, its priority code, then its object types.</summary>
        private bool LoadGHA(GH_ExternalFile file, bool secondPass)
        {
            if (!_loadedFiles.Add(file.FilePath))
                return false;

            Assembly assembly = Assembly.LoadFrom(file.FilePath);
            Type[] types = assembly.GetExportedTypes();

            Type infoType = types.FirstOrDefault(t => typeof(GH_AssemblyInfo).IsAssignableFrom(t) && !t.IsAbstract);
            GH_AssemblyInfo info = infoType != null
                ? (GH_AssemblyInfo)Activator.CreateInstance(infoType)
                : new GH_AssemblyInfoStub(assembly);
            info.Location = file.FilePath;
            if (_libraries.Any(l => l.Id == info.Id))
                return false;
            _libraries.Add(info);

            foreach (Type priorityType in types.Where(t => typeof(GH_AssemblyPriority).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var priority = (GH_AssemblyPriority)Activator.CreateInstance(priorityType);
                if (priority.PriorityLoad() == GH_LoadingInstruction.Abort)
                    return false;
            }

            foreach (Type type in types.Where(IsObjectType))
            {
                var sample = (IGH_DocumentObject)Activator.CreateInstance(type);
                _proxies.Add(new GH_ObjectProxy(type, sample, info.Id));
            }
            return true;
        }

        private static bool IsObjectType(Type type) =>
            typeof(IGH_DocumentObject).IsAssignableFrom(type)
            && !type.IsAbstract
            && !type.ContainsGenericParameters
            && type.GetConstructor(Type.EmptyTypes) != null;
    }
}
