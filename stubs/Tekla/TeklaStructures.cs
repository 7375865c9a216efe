// Stand-in for Tekla Structures' TeklaStructures: the running Tekla Structures. Macros and scripts do nothing here.
namespace Tekla.Structures
{
    public static class TeklaStructures
    {
        public static bool Connect() => Tekla.Structures.Model.ModelStore.IsOpen;

        public static bool ExecuteScript(string script) => Tekla.Structures.Model.ModelStore.IsOpen;

        public static OpenModel Model { get; } = new OpenModel();

        /// <summary>The model open in Tekla Structures.</summary>
        public class OpenModel
        {
            internal OpenModel()
            {
            }

            public ModelFolder Folder => new ModelFolder();
        }

        public class ModelFolder
        {
            internal ModelFolder()
            {
            }

            public string FolderPath => Tekla.Structures.Model.ModelStore.Path;
        }
    }
}
