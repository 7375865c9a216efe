// Stand-in for Tekla Structures' CrossSection: the outline and holes of a catalog profile, centred on the profile's middle,
// its height along X and its width along Y.
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Catalogs
{
    public class CrossSection
    {
        private readonly string _profileName;

        public CrossSection(string profileName)
        {
            _profileName = profileName;
        }

        public List<Point> OuterSurfacePoints { get; private set; } = new List<Point>();
        public List<List<Point>> InnerSurfacePoints { get; private set; } = new List<List<Point>>();

        /// <summary>Reads the section of the profile; the section is the same along the whole length.</summary>
        public bool Select(double startDistance, double endDistance) => Select(false, startDistance, endDistance);

        public bool Select(bool highAccuracy, double startDistance, double endDistance)
        {
            CatalogData.Profile profile = CatalogData.FindProfile(_profileName, true, true);
            if (profile == null)
                return false;
            CatalogData.Section(profile, out List<Point> outline, out List<List<Point>> holes);
            OuterSurfacePoints = Turned(outline);
            InnerSurfacePoints = holes.Select(Turned).ToList();
            return true;
        }

        // The link reads a section with the profile's height along X (its top towards -X) and its width along Y.
        private static List<Point> Turned(List<Point> points) => points.Select(p => new Point(-p.Y, p.X, p.Z)).ToList();
    }
}
