// Stand-in for Tekla Structures' ConnectiveGeometry: the legs of a bent plate, each a contour, and the radii of its bends.
using System.Collections.Generic;
using System.Linq;

namespace Tekla.Structures.Model
{
    public class ConnectiveGeometry
    {
        /// <summary>The legs, in the order they were added.</summary>
        internal readonly List<Contour> Legs = new List<Contour>();

        /// <summary>The radius of each bend, in the order the legs after the first were added.</summary>
        internal readonly List<double> Radii = new List<double>();

        public ConnectiveGeometry(Contour contour)
        {
            Legs.Add(contour);
        }

        public IEnumerable<GeometrySection> GetGeometryLegSections() =>
            Legs.Select(l => new GeometrySection(new PolygonNode { Contour = l })).ToList();
    }

    /// <summary>One section of a bent plate's geometry: a leg, as a polygon node.</summary>
    public class GeometrySection
    {
        internal GeometrySection(object geometryNode)
        {
            GeometryNode = geometryNode;
        }

        public object GeometryNode { get; }
    }
}
