/*
 * Builds the solver input for components that create one beam for each pair of start and end
 * points. Both point inputs are optional trees, and GetSolverInput flattens them into parallel
 * lists of Tekla points that are paired by index. When no end points are given, each branch is
 * closed by pairing every start point with the next one in its own branch. The base class then
 * reads the shared part attributes into the same BeamSolverInput, and that input is the only entry
 * added to the returned SolverInputs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Model;
using GTLink.Tools;
using System.Linq;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Tekla.Structures.Geometry3d;
using GTLink.Types;

namespace GTLink.Components
{
    public abstract class CreateBeam2PtBaseComponent : CreatePartComponent
    {
        public override bool ShowDeformingAttributesInput => true;

        public CreateBeam2PtBaseComponent(GH_InstanceDescription info, PartAttributes defaultAttributes) : base(info, defaultAttributes)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The point inputs are added before the base inputs, so they take the first indices
            // and the inherited part attribute inputs follow them.
            pManager.AddPointParameter(ParamInfos.StartPoint.Name, ParamInfos.StartPoint.NickName, ParamInfos.StartPoint.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddPointParameter(ParamInfos.EndPoint.Name, ParamInfos.EndPoint.NickName, ParamInfos.EndPoint.Description, GH_ParamAccess.tree);
            pManager[pManager.ParamCount - 1].Optional = true;
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaBeam);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInputs = new SolverInputs(false, false);

            // An absent or empty start tree only sets the empty-inputs flag; the method still goes
            // on to build and return an input.
            if (!DA.GetDataTree(ParamInfos.StartPoint.Name, out GH_Structure<GH_Point> startPoints) || startPoints.DataCount == 0)
                solverInputs.EmptyInputs = true;

            // The output tree takes its shape from the start point tree.
            SetOutputStructure(startPoints, false, false);

            DA.GetDataTree(ParamInfos.EndPoint.Name, out GH_Structure<GH_Point> endPointsGoo);

            List<Tekla.Structures.Geometry3d.Point> allTeklaStartPoints = startPoints.Select(p => GeometryHelper.GetTeklaPoint(p.Value)).ToList();
            List<Tekla.Structures.Geometry3d.Point> allTeklaEndPoints;

            // Without end points each branch is rotated by one: branch [A, B, C] gives ends [B, C,
            // A], which yields the beams A-B, B-C and C-A.
            if (endPointsGoo == null || !endPointsGoo.Any())
            {
                allTeklaEndPoints = new List<Tekla.Structures.Geometry3d.Point>();
                foreach (var path in startPoints.Branches)
                {
                    if (path.Any())
                    {
                        Queue<GH_Point> cycledStartPoints = new Queue<GH_Point>(path);
                        cycledStartPoints.Enqueue(cycledStartPoints.Dequeue());
                        allTeklaEndPoints.AddRange(cycledStartPoints.Cast<GH_Point>().Select(p => GeometryHelper.GetTeklaPoint(p.Value)));
                    }
                }
            }
            else
                allTeklaEndPoints = endPointsGoo.Select(p => GeometryHelper.GetTeklaPoint(p.Value)).ToList();

            // Extra start points are cut from the end, so 5 starts and 3 ends keep only the first
            // 3 starts. Extra end points are left in place. Both cases raise a warning.
            if (allTeklaStartPoints.Count != allTeklaEndPoints.Count)
            {
                if (allTeklaStartPoints.Count > allTeklaEndPoints.Count)
                    allTeklaStartPoints = allTeklaStartPoints.GetRange(0, allTeklaEndPoints.Count);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Number of start- and end points not matching");
            }

            BeamSolverInput input = new BeamSolverInput()
            {
                StartPoints = allTeklaStartPoints,
                EndPoints = allTeklaEndPoints,
            };
            SetPartSolverInputAttributes(DA, input);
            solverInputs.Add(input);
            return solverInputs;
        }
    }
}
