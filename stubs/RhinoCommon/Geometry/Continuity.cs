// Stand-in for RhinoCommon's Rhino.Geometry.Continuity: the kind of break Curve.GetNextDiscontinuity looks for.
namespace Rhino.Geometry
{
    public enum Continuity
    {
        /// <summary>
        /// RhinoCommon's Continuity has more members than this one, such as C0_continuous.
        /// </summary>
        C1_locus_continuous
    }
}
