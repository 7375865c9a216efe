/*
 * Defines a hidden Grasshopper component that takes a set of points and passes them to the
 * model-object base as one GridSolverInput. GetSolverInput reads the points as a tree and converts
 * each one to a Tekla point. It flags empty or unusable input on the returned SolverInputs and
 * adds a zero-level flag.
 */
using Grasshopper.Kernel;
using GTLink.Tools;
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
    public class CreateGridComponentOBSOLETE : CreateModelObjectComponent
    {
        public CreateGridComponentOBSOLETE() : base(
            ParamInfos.CreateGridComponent
        )
        {}


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Points is added before the base inputs, so it shows first; Flatten mapping merges an
            // incoming tree into one branch.
            pManager.AddPointParameter(ParamInfos.Points.Name, ParamInfos.Points.NickName, ParamInfos.Points.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager[pManager.ParamCount - 1].DataMapping = GH_DataMapping.Flatten;
            base.RegisterInputParams(pManager);
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The grid output is registered ahead of the base's shared outputs, so it comes first.
            base.RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaGrid);
            base.RegisterOutputParams(pManager);
        }


        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInput = new SolverInputs(false, false); //emptyInputs is set to false to cascade the ProgramFailed condition

            //Points---------------------------------------
            GH_Structure<GH_Point> pointsTree = null;
            // An unconnected or empty Points input only marks the inputs as empty; the method
            // still goes on.
            bool gotPoints = DA.GetDataTree(ParamInfos.Points.Name, out pointsTree);
            if (!gotPoints || pointsTree.DataCount == 0)
                solverInput.EmptyInputs = true;

            // Each branch maps to a deferred sequence of Tekla points, so conversion runs only
            // when Any, First or ToList enumerate it.
            var pointsCollection = pointsTree.Branches.Select(b => b.Select(p => GeometryHelper.GetTeklaPoint(p.Value)));
            // Data arrived but gave no branch or an empty first branch: a null first item counts
            // as missing input (error), anything else as unusable input (warning).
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
            // Fixed to true, since no input feeds this value.
            bool addZeroLevel = true;
            #endregion
            // ToList fixes the outer list of branches, but each branch stays a deferred sequence
            // of converted points.
            GridSolverInput componentSolverInput = new GridSolverInput
            {
                //Optional Inputs
                PointsCollection = pointsCollection.ToList(),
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
