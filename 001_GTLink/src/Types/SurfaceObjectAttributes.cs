/*
 * Plain data holder for a Tekla surface's attributes; XmlSerializer writes the public fields
 * except Phase and UDAs, which are marked XmlIgnore.
 */
using System.Xml.Serialization;
using GTLink.Tools;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace GTLink.Types
{
    /// <summary>
    /// Class for the attributes of a surface in Tekla.
    /// </summary>
    public class SurfaceObjectAttributes
    {
        public int Class;

        public bool CreateHoles;

        public string Name;

        public NumberingSeries NumberingSeries = new NumberingSeries("", 1);

        [XmlIgnore]
        public int? Phase;

        public FacetedBrep Polymesh;

        public SurfaceTypeEnum SurfaceType;

        [XmlIgnore]
        public GTLink.Tools.Attributes UDAs;
    }
}
