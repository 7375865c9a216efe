/*
 * Turns Tekla contour plates into Grasshopper outputs. For each input plate it emits a closed
 * Rhino polyline through the plate's contour points and the plate's type as text, then passes the
 * same object list to the base class to fill the shared part-attribute outputs.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GTLink.Properties;
using GTLink.Tools;
using Rhino.Geometry;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Point = Tekla.Structures.Geometry3d.Point;

namespace GTLink.Components
{
    public class DeconstructPlateComponent : DeconstructPartComponent
    {
        #region Private Properties

        private IGH_Param _plateTypeParam;

        #endregion Private Properties

        #region Properties

        protected override Bitmap Icon => Resources.DeconstructPlate;

        #endregion Properties

        #region Constructors

        public DeconstructPlateComponent()
          : base(ParamInfos.DeconstructPlateComponent)
        {
        }

        #endregion Constructors

        #region Protected Methods

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The plate input accepts contour plates and is registered ahead of the inputs the
            // base class adds.
            RegisterModelObjectInputParam(pManager, ParamInfos.TeklaPlateInput, new System.Type[]
            {
                typeof(ContourPlate)
            });

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The boundary output is added before the base part outputs and the plate type after
            // them, which fixes the output order.
            pManager.AddCurveParameter(ParamInfos.Boundary.Name, ParamInfos.Boundary.NickName, ParamInfos.Boundary.Description, GH_ParamAccess.item);
            base.RegisterOutputParams(pManager);

            _plateTypeParam = new Param_String { Name = ParamInfos.PlateType.Name, NickName = ParamInfos.PlateType.NickName, Description = ParamInfos.PlateType.Description, Access = GH_ParamAccess.item };
            pManager.AddParameter(_plateTypeParam);
        }

        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            var curves = new List<PolylineCurve>();
            var plateTypes = new List<string>();
            foreach (ContourPlate plate in objects)
            {
                // A null entry yields null in both lists, so each output stays index-aligned with
                // the input objects.
                if (plate != null)
                {
                    var vertices = plate.Contour.ContourPoints.Cast<Point>().Select(p => GeometryHelper.GetRhinoPoint(p)).ToList();
                    var contourCurve = new PolylineCurve(vertices);
                    // Closes the contour when needed: four corner points give an open curve, and
                    // appending the first point makes five points and a closed rectangle.
                    if (!contourCurve.IsClosed)
                    {
                        vertices.Add(vertices.First());
                        contourCurve = new PolylineCurve(vertices);
                    }

                    curves.Add(contourCurve);
                    plateTypes.Add(plate.Type.ToString());
                }
                else
                {
                    curves.Add(null);
                    plateTypes.Add(null);
                }
            }

            DA.SetDataList(ParamInfos.Boundary.Name, curves);
            DA.SetDataList(ParamInfos.PlateType.Name, plateTypes);

            // The base class fills its attribute outputs from the same object list, in the same
            // order.
            SolvePartAttributes(DA, objects);
        }

        #endregion Protected Methods
    }
}
