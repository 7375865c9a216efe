// Stand-in for Grasshopper's CentralSettings: application-wide preferences.
namespace Grasshopper
{
    public static class CentralSettings
    {
        public static bool CanvasFullNames { get; set; } = true;
    }
}
