/*
 * Gathers Grasshopper inputs describing edge chamfers on a Tekla part and packs them into a single
 * solver input for the boolean base class. Registration declares the father part, edge curves,
 * chamfer distances, end types, bevel dimensions, names and UDA text, then appends whatever the
 * base class registers. GetSolverInput reads each list, turns curves into Tekla endpoints, pairs X
 * and Y distances into line chamfers and maps end-type values to the Tekla enum. Empty or invalid
 * data is flagged on the returned SolverInputs rather than thrown.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.EdgeChamfer;
using ParamInfos = GTLink.Tools.ParamInfos;

namespace GTLink.Components
{
    public class CreateEdgeChamferComponent : CreateBooleanComponent
    {
        /// <summary>
        /// Hands the component's descriptor to the boolean base class, which supplies the shared
        /// registration and solving behaviour.
        /// </summary>
        public CreateEdgeChamferComponent() : base(ParamInfos.EdgeChamferComponent) { }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The father input takes a Tekla part that can be chamfered; the same descriptor is
            // reused for the pass-through output.
            RegisterFatherInputParam(pManager, ParamInfos.TeklaChamferablePart);

            pManager.AddGeometryParameter(ParamInfos.Line.Name, ParamInfos.Line.NickName, ParamInfos.Line.Description, GH_ParamAccess.list);
            pManager.AddNumberParameter(ParamInfos.ChamferDistanceX.Name, ParamInfos.ChamferDistanceX.NickName, ParamInfos.ChamferDistanceX.Description, GH_ParamAccess.list, 30);
            pManager.AddNumberParameter(ParamInfos.ChamferDistanceY.Name, ParamInfos.ChamferDistanceY.NickName, ParamInfos.ChamferDistanceY.Description, GH_ParamAccess.list, 30);

            // Both end-type inputs default to CUT_TRUE_LENGTH, the same value later used when a
            // supplied item cannot be converted.
            var firstChamferEndType = new Types.EnumParam<ChamferEndTypeEnum>(ParamInfos.FirstChamferEndType, GH_ParamAccess.list, ChamferEndTypeEnum.CUT_TRUE_LENGTH, null, false);
            pManager.AddParameter(firstChamferEndType);
            pManager.AddNumberParameter(ParamInfos.FirstBevelDimension.Name, ParamInfos.FirstBevelDimension.NickName, ParamInfos.FirstBevelDimension.Description, GH_ParamAccess.list, 0);
            var secondChamferEndType = new Types.EnumParam<ChamferEndTypeEnum>(ParamInfos.SecondChamferEndType, GH_ParamAccess.list, ChamferEndTypeEnum.CUT_TRUE_LENGTH, null, false);
            pManager.AddParameter(secondChamferEndType);
            pManager.AddNumberParameter(ParamInfos.SecondBevelDimension.Name, ParamInfos.SecondBevelDimension.NickName, ParamInfos.SecondBevelDimension.Description, GH_ParamAccess.list, 0);

            pManager.AddTextParameter(ParamInfos.Name.Name, ParamInfos.Name.NickName, ParamInfos.Name.Description, GH_ParamAccess.list, "Chamfer");
            pManager.AddTextParameter(ParamInfos.UDAInput.Name, ParamInfos.UDAInput.NickName, ParamInfos.UDAInput.Description, GH_ParamAccess.list);

            // Only the parameters added so far become optional; those added by the base call below
            // keep their own setting.
            for (int i = 0; i < pManager.ParamCount; i++) pManager[i].Optional = true;

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Outputs the father part first, then the created edge chamfer objects, followed by
            // any outputs the base class adds.
            RegisterFatherOutputParam(pManager, ParamInfos.TeklaChamferablePart);
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaEdgeChamfer);

            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            var solverInputs = new SolverInputs();

            var linesQuery = new List<IGH_GeometricGoo>();
            var distanceXQuery = new List<double>();
            var distanceYQuery = new List<double>();
            var firstChamferEndTypeQuery = new List<object>();
            var firstBevelDimensionQuery = new List<double>();
            var secondChamferEndTypeQuery = new List<object>();
            var secondBevelDimensionQuery = new List<double>();
            var nameQuery = new List<string>();
            var udaQuery = new List<string>();

            // Without at least one edge curve there is nothing to chamfer, so the input is marked
            // empty instead of bad.
            if (!DA.GetDataList(ParamInfos.Line.Name, linesQuery) || !linesQuery.Any())
                solverInputs.EmptyInputs = true;

            if (DA.GetDataList(ParamInfos.ChamferDistanceX.Name, distanceXQuery))
                distanceXQuery.Any();

            if (DA.GetDataList(ParamInfos.ChamferDistanceY.Name, distanceYQuery))
                distanceYQuery.Any();

            if (DA.GetDataList(ParamInfos.FirstChamferEndType.Name, firstChamferEndTypeQuery))
                firstChamferEndTypeQuery.Any();

            if (DA.GetDataList(ParamInfos.FirstBevelDimension.Name, firstBevelDimensionQuery))
                firstBevelDimensionQuery.Any();

            if (DA.GetDataList(ParamInfos.SecondChamferEndType.Name, secondChamferEndTypeQuery))
                secondChamferEndTypeQuery.Any();

            if (DA.GetDataList(ParamInfos.SecondBevelDimension.Name, secondBevelDimensionQuery))
                secondBevelDimensionQuery.Any();

            if (DA.GetDataList(ParamInfos.Name.Name, nameQuery))
                nameQuery.Any();

            // Query UDAs
            var uDAsQuery = new List<Attributes>();
            // Each UDA string is parsed separately; one failing string reports an error and marks
            // the whole input bad.
            if (DA.GetDataList(ParamInfos.UDAInput.Name, udaQuery) && udaQuery.Any())
            {
                try
                {
                    uDAsQuery = [.. udaQuery.Select(u => Tools.Attributes.Parse(u, true))];
                }
                catch (Exception ex)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "UDA parsing error: " + ex.Message);
                    solverInputs.BadInputs = true;
                }
            }
            else
            {
                // With no UDA text the list still holds one null entry, so the UDA list is never
                // empty.
                uDAsQuery.Add(null);
            }

            //Convert Rhino Lines into Tekla lines
            var linesEnd = GeometryRhino2Tekla.GetCurveEndpoints(linesQuery);

            // Invalid curves raise a warning and mark the input bad, but building the solver input
            // still continues.
            if (linesEnd.Any(l => l is null))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Some {ParamInfos.Line.Name} input is null or invalid.");
                solverInputs.BadInputs = true;
            }

            //Check DistanceX and DistanceY lists and extend function
            if (distanceYQuery.Count > distanceXQuery.Count)
                distanceXQuery.AddRange(Enumerable.Repeat(distanceYQuery[distanceYQuery.Count - 1], distanceYQuery.Count - distanceXQuery.Count));

            if (distanceXQuery.Count > distanceYQuery.Count)
                distanceYQuery.AddRange(Enumerable.Repeat(distanceXQuery[distanceXQuery.Count - 1], distanceXQuery.Count - distanceYQuery.Count));

            // Every pair becomes a CHAMFER_LINE chamfer whose two distances come from X and Y.
            var chamfers = distanceXQuery
                .Zip(distanceYQuery, (x, y) => new Chamfer(x, y, Chamfer.ChamferTypeEnum.CHAMFER_LINE))
                .ToList();

            //Convert Chamfer Types
            var firstChamferEndTypes = firstChamferEndTypeQuery
                .Select(t => t.ObjectToEnumValue<ChamferEndTypeEnum>() ?? ChamferEndTypeEnum.CUT_TRUE_LENGTH)
                .ToList();

            //Convert Chamfer Types
            var secondChamferEndTypes = secondChamferEndTypeQuery
                .Select(t => t.ObjectToEnumValue<ChamferEndTypeEnum>() ?? ChamferEndTypeEnum.CUT_TRUE_LENGTH)
                .ToList();


            // The lists are passed with their own lengths; the inputs differ in length and are not
            // matched to one another here.
            var beamMemberQuery = new EdgeChamferSolverInput
            {
                Lines = linesEnd,
                Chamfers = chamfers,
                FirstChamferEndTypes = firstChamferEndTypes,
                FirstBevelDimensions = firstBevelDimensionQuery,
                SecondChamferEndTypes = secondChamferEndTypes,
                SecondBevelDimensions = secondBevelDimensionQuery,
                Names = nameQuery,
                UDAs = uDAsQuery
            };

            // Lets the base class add its shared attributes; a false result marks the input empty.
            if (!SetBooleanSolverInputAttributes(DA, beamMemberQuery))
                solverInputs.EmptyInputs = true;

            // Exactly one solver input is returned, and it carries every chamfer list.
            solverInputs.Add(beamMemberQuery);

            return solverInputs;
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;
        /// <summary>
        /// Icon is taken from the project's embedded resources.
        /// </summary>
        protected override Bitmap Icon => Properties.Resources.ChamferForEdge;
    }
}
