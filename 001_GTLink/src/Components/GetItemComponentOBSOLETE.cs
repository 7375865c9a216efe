/*
 * Reads Tekla Brep items and outputs, for each one, a Rhino line from its start point to its end
 * point, plus the profile strings from the shared part base. The item-specific output is
 * registered before the base outputs, and the profile output comes last through
 * GetPartComponentOBSOLETE.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using Rhino.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public class GetItemComponentOBSOLETE : GetPartComponentOBSOLETE
    {
        public GetItemComponentOBSOLETE() : base(ParamInfos.GetItemComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The fully qualified name separates Tekla's Brep model object from
            // Rhino.Geometry.Brep, which is also imported.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaItem, new Type[] { typeof(Tekla.Structures.Model.Brep) });

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaItem);
            pManager.AddLineParameter(ParamInfos.Line.Name, 
                ParamInfos.Line.NickName,
                ParamInfos.Line.Description,
                GH_ParamAccess.tree);

            base.RegisterOutputParams(pManager);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var lines = new List<Line>();
            foreach (var input in objects)
            {
                // Non-Brep objects are skipped, so they contribute no line.
                if (input is Tekla.Structures.Model.Brep)
                {
                    Tekla.Structures.Model.Brep component = input as Tekla.Structures.Model.Brep;
                    // Only the two end points are used, so the line shows the item's start-to-end
                    // axis, not its shape.
                    lines.Add(new Line(
                        GeometryHelper.GetRhinoPoint(component.StartPoint),
                        GeometryHelper.GetRhinoPoint(component.EndPoint)));
                }
            }

            DA.SetDataList(ParamInfos.Line.Name, lines);

            // Profiles are read from the full object list, including any object that was skipped
            // above.
            SolvePartAttributes(DA, objects);
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override Bitmap Icon => Properties.Resources.ParamItem;
    }
}
