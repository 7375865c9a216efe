// Stand-in for Grasshopper's GH_AssemblyInfo: what a plug-in says of itself.
using System;
using System.Drawing;

namespace Grasshopper.Kernel
{
    public abstract class GH_AssemblyInfo
    {
        public virtual string Name => string.Empty;
        public virtual string Version => string.Empty;
        public virtual Guid Id => Guid.Empty;
        public virtual Bitmap Icon => null;
        public virtual string Description => string.Empty;
        public virtual string AuthorName => string.Empty;
        public virtual string AuthorContact => string.Empty;

        /// <summary>The file the plug-in was loaded from.</summary>
        public string Location { get; internal set; }
    }

    /// <summary>The info Grasshopper makes up for a plug-in that has none of its own.</summary>
    internal sealed class GH_AssemblyInfoStub : GH_AssemblyInfo
    {
        private readonly System.Reflection.Assembly _assembly;

        public GH_AssemblyInfoStub(System.Reflection.Assembly assembly)
        {
            _assembly = assembly;
        }

        public override string Name => _assembly.GetName().Name;
        public override string Version => _assembly.GetName().Version.ToString();
        public override Guid Id => _assembly.ManifestModule.ModuleVersionId;
    }
}
