// Stand-in for Tekla Structures' Model: the connection to the model open in Tekla Structures (here, the in-memory store).
namespace Tekla.Structures.Model
{
    public class Model
    {
        public bool GetConnectionStatus() => ModelStore.IsOpen;

        public bool CommitChanges() => ModelStore.IsOpen;

        public ModelInfo GetInfo() => new ModelInfo { ModelName = ModelStore.Name, ModelPath = ModelStore.Path };

        public WorkPlaneHandler GetWorkPlaneHandler() => new WorkPlaneHandler();
    }

    public class ModelInfo
    {
        public string ModelName { get; set; } = string.Empty;
        public string ModelPath { get; set; } = string.Empty;
    }
}
