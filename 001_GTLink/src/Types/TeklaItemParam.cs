/*
 * Grasshopper parameter that holds Tekla Brep model objects, built from the shared item parameter
 * info and drawn with its own icon.
 */
using GTLink.Tools;
using System.Drawing;
using Tekla.Structures.Datatype;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Types
{
    public class TeklaItemParam : TeklaModelObjectParam
    {
        public TeklaItemParam()
            : base(ParamInfos.ItemParam, typeof(Brep)) { }
        protected override Bitmap Icon => Properties.Resources.ParamItem;
    }
}
