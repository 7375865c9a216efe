/*
 * Defines a hidden Grasshopper component that turns a set of points plus optional grid label lists
 * into one GridSolverInput for the model-object base. GetSolverInput reads the points as a tree
 * and converts each to a Tekla point, flagging empty or unusable input on the returned
 * SolverInputs. It then reads text lists of labels for the X, Y and Z directions and passes them
 * along with a zero-level flag.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System.Drawing;
using GTLink.Properties;

namespace GTLink.Components
{
    public class CreateGridComponentOBSOLETE2 : CreateModelObjectComponent
    {
        public CreateGridComponentOBSOLETE2() : base(
            ParamInfos.CreateGridComponent
        )
        {}


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Points comes first, ahead of the label lists and base inputs; Flatten mapping merges
            // an incoming tree into a single branch.
            pManager.AddPointParameter(ParamInfos.Points.Name, ParamInfos.Points.NickName, ParamInfos.Points.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager[pManager.ParamCount - 1].DataMapping = GH_DataMapping.Flatten;
            // Each label list is optional, so the component can run without any labels.
            pManager.AddTextParameter(ParamInfos.GridLabelsX.Name, ParamInfos.GridLabelsX.NickName, ParamInfos.GridLabelsX.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.GridLabelsY.Name, ParamInfos.GridLabelsY.NickName, ParamInfos.GridLabelsY.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.GridLabelsZ.Name, ParamInfos.GridLabelsZ.NickName, ParamInfos.GridLabelsZ.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;

            base.RegisterInputParams(pManager);
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The grid output is registered before the base's shared outputs, so it is listed
            // first.
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaGrid);
            base.RegisterOutputParams(pManager);
        }


        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInput = new SolverInputs(false, false); //emptyInputs is set to false to cascade the ProgramFailed condition

            //Points---------------------------------------
            GH_Structure<GH_Point> pointsTree = null;
            // A missing or empty Points input marks the inputs as empty but does not stop the
            // method.
            bool gotPoints = DA.GetDataTree(ParamInfos.Points.Name, out pointsTree);
            if (!gotPoints || pointsTree.DataCount == 0)
                solverInput.EmptyInputs = true;

            // The point conversion is deferred: GetTeklaPoint runs only when Any, First or ToList
            // enumerate the branches.
            var pointsCollection = pointsTree.Branches.Select(b => b.Select(p => GeometryHelper.GetTeklaPoint(p.Value)));
            // Data arrived but gave no branch or an empty first branch; a null first item is
            // reported as missing input with an error, otherwise a warning marks the inputs as
            // bad.
            if (pointsTree.DataCount > 0 && (!pointsCollection.Any() || !pointsCollection.First().Any()))
            {
                if (pointsTree.First() == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"{ParamInfos.Points.Name} input is null or invalid.");
                    solverInput.EmptyInputs = true;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No points in input");
                    solverInput.BadInputs = true;
                }

            }
            #region other optional inputs
            // The lists start empty and get only what the matching input supplies, so an
            // unconnected label input passes an empty list.
            List<string> labelsX=new List<string>();
            List<string> labelsY=new List<string>();
            List<string> labelsZ = new List<string>();
            DA.GetDataList(ParamInfos.GridLabelsX.Name, labelsX);
            DA.GetDataList(ParamInfos.GridLabelsY.Name, labelsY);
            DA.GetDataList(ParamInfos.GridLabelsZ.Name, labelsZ);
            // Fixed to true, since no input feeds this value.
            bool addZeroLevel = true;
            #endregion
            // ToList fixes the outer list of branches, while each branch stays a deferred sequence
            // of points.
            GridSolverInput componentSolverInput = new GridSolverInput
            {
                //Optional Inputs
                PointsCollection = pointsCollection.ToList(),
                LabelsX = labelsX,
                LabelsY= labelsY,
                LabelsZ = labelsZ,
                AddZeroLevel = addZeroLevel
            };
            solverInput.Add(componentSolverInput);

            return solverInput;
        }
        /// <summary>
        /// Hidden and obscure exposure keep this component out of the ribbon.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.obscure | GH_Exposure.hidden; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Grid; }

        }



    }
}
