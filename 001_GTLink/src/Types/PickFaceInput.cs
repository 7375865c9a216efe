/*
 * Carries a picked model object and the list of points outlining the chosen face.
 */
using System.Collections.Generic;
using TeklaGeo = Tekla.Structures.Geometry3d;
using TeklaModel = Tekla.Structures.Model;

namespace GTLink.Types
{
    public class PickFaceInput
    {
        public TeklaModel.ModelObject MO;
        public IList<TeklaGeo.Point> Polygon;
    }
}
