/*
 * Collects the inputs for one grid object: a flattened tree of points, an optional placement plane
 * and three optional label lists, all bundled into a single GridSolverInput. The base class's own
 * inputs and outputs are added after the ones declared here. When a plane is supplied, every point
 * is re-expressed through a change of basis before it is converted to a Tekla point, and the plane
 * itself is passed along as the coordinate system.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Tools;

namespace GTLink.Components
{
    public class CreateGridComponent : CreateModelObjectComponent
    {
        public CreateGridComponent() : base(ParamInfos.CreateGridComponent) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(ParamInfos.Points.Name, ParamInfos.Points.NickName, ParamInfos.Points.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;
            // Flatten mapping collapses the incoming tree, so the points normally arrive as one
            // branch.
            pManager[pManager.ParamCount - 1].DataMapping = GH_DataMapping.Flatten;
            pManager.AddPlaneParameter(ParamInfos.PlaneOfGrid.Name, ParamInfos.PlaneOfGrid.NickName, ParamInfos.PlaneOfGrid.Description, GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.GridLabelsX.Name, ParamInfos.GridLabelsX.NickName, ParamInfos.GridLabelsX.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.GridLabelsY.Name, ParamInfos.GridLabelsY.NickName, ParamInfos.GridLabelsY.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.GridLabelsZ.Name, ParamInfos.GridLabelsZ.NickName, ParamInfos.GridLabelsZ.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            // Base inputs are appended last, so the five grid inputs keep the first positions.
            base.RegisterInputParams(pManager);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaGrid);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs ret = new SolverInputs();
            GH_Structure<GH_Point> points;
            List<IEnumerable<Tekla.Structures.Geometry3d.Point>> pointsCollection;
            Rhino.Geometry.Plane plane = new Rhino.Geometry.Plane();
            List<string> x = new List<string>();
            List<string> y = new List<string>();
            List<string> z = new List<string>();
            // AddZeroLevel is not read from any input; it is always passed to the solver as true.
            var addZeroLevel = true;

            // Get inputs
            if (!DA.GetDataTree(ParamInfos.Points.Name, out points) || points.DataCount == 0)
            {
                ret.EmptyInputs = true;
            }
            // An unset plane is detected by comparing it with a default-constructed Plane. In that
            // case world XY is used and the points are converted unchanged.
            if (!DA.GetData(ParamInfos.PlaneOfGrid.Name, ref plane) || plane == new Rhino.Geometry.Plane())
            {
                plane = Rhino.Geometry.Plane.WorldXY;
                pointsCollection = points.Branches.Select(b => b.Select(p => p.Value.GetTeklaPoint()).ToList() as IEnumerable<Tekla.Structures.Geometry3d.Point>).ToList();
            }
            else
            {
                // For a supplied plane, each point goes through a change of basis between world XY
                // and that plane, so the solver receives coordinates tied to the grid plane.
                var toLocal = Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, plane);
                pointsCollection = points.Branches.Select(b => b.Select(p =>
                {
                    // Point3d is a struct, so transforming localPoint leaves the point stored in
                    // the tree unchanged.
                    var localPoint = p.Value;
                    localPoint.Transform(toLocal);
                    return localPoint.GetTeklaPoint();
                }).ToList() as IEnumerable<Tekla.Structures.Geometry3d.Point>).ToList();
            }
            DA.GetDataList(ParamInfos.GridLabelsX.Name, x);
            DA.GetDataList(ParamInfos.GridLabelsY.Name, y);
            DA.GetDataList(ParamInfos.GridLabelsZ.Name, z);

            // Data was present but produced no usable first branch. A null first item is treated
            // as empty input with a warning, and anything else is reported as an error that flags
            // bad inputs.
            if (points.DataCount > 0 && (!pointsCollection.Any() || !pointsCollection[0].Any()))
            {
                if (points.First() == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ParamInfos.Points.Name + " input is null or invalid.");
                    ret.EmptyInputs = true;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No points in input");
                    ret.BadInputs = true;
                }
            }

            // If a label input was not connected, its list simply stays empty.
            var input = new GridSolverInput
            {
                PointsCollection = pointsCollection,
                Plane = plane.GetTeklaCoordinateSystem(),
                LabelsX = x,
                LabelsY = y,
                LabelsZ = z,
                AddZeroLevel = addZeroLevel
            };
            ret.Add(input);
            return ret;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.Grid; }
        }
    }
}
