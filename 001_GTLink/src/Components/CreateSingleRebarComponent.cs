/*
 * Builds the solver input for one single rebar from optional father model objects and an optional
 * list of shape geometry, converting the geometry to Tekla polygons and reporting missing or
 * unusable input through SolverInputs flags. Registration places the father input first, then the
 * shape list, then whatever the base class registers. GetSolverInput converts the shapes and wraps
 * them with the model objects in a SingleRebarSolverInput. It then passes that to
 * SetReinforcementSolverInputAttributes before adding it to the result.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using System.Collections.Generic;
using Tekla.Structures.Model;
using System.Linq;

namespace GTLink.Components
{
    /// <summary>
    /// This component takes polygon geometry and rebar property inputs and creates a single rebar.
    /// 
    /// This component inherits from CreateReinforcementComponent.
    /// </summary>
    public class CreateSingleRebarComponent : CreateReinforcementComponent
    {
        public CreateSingleRebarComponent() : this(ParamInfos.CreateSingleRebarComponent) {}

        public CreateSingleRebarComponent(GH_InstanceDescription info) : base(info, DefaultAttributes.SingleBar)
        {
            // Marks the MaxControlPointCount setting as visible; GetSolverInput passes that count
            // to the polygon conversion.
            MaxControlPointCountVisible = true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterFatherInputParam(pManager);

            pManager.AddGeometryParameter(
                ParamInfos.SingleBarShapePolygon.Name,
                ParamInfos.SingleBarShapePolygon.NickName,
                ParamInfos.SingleBarShapePolygon.Description,
                GH_ParamAccess.list);

            // Optional because a rebar can still be solved from father model objects alone; inputs
            // count as empty only when both are missing.
            pManager[pManager.ParamCount - 1].Optional = true;

            // Called last so the base inputs come after the shape parameter in the component's
            // input order.
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaSingleRebar);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            var result = new SolverInputs(false, false);
            var modelObjects = GetInputModelObjectGooList(DA);

            var shapePolygonGeoms = new List<IGH_GeometricGoo>();

            // A failed read and an empty list are treated alike, but EmptyInputs is set only when
            // there are no father model objects either.
            if (!DA.GetDataList(ParamInfos.SingleBarShapePolygon.Name, shapePolygonGeoms) || !shapePolygonGeoms.Any())
            {
                if (modelObjects == null)
                {
                    result.EmptyInputs = true;
                }
            }

            // Runs even when no geometry was read; an empty list then skips the check below.
            var polygons = GeometryRhino2Tekla.GetPolygons(shapePolygonGeoms, false, MaxControlPointCount, ToleranceMm, true);
            
            // Geometry was supplied but nothing converted: a null first item is treated as missing
            // input with a warning, anything else as an error.
            if (shapePolygonGeoms.Any() && !polygons.Any())
            {
                if (shapePolygonGeoms.First() == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"{ParamInfos.SingleBarShapePolygon.Name} input is null or invalid.");
                    result.EmptyInputs = true;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to extract enough boundary points from supplied geometry.");
                    result.BadInputs = true;
                    return null;
                }
            }

            var input = new SingleRebarSolverInput()
            {
                ModelObjects = modelObjects?.Select((g) => g.Value).ToList(),
                Polygons = polygons,
            };

            // Tells the attribute setter whether father model objects were supplied.
            var hasFatherModel = modelObjects != null;
            var attrResult = SetReinforcementSolverInputAttributes(DA, input, hasFatherModel);

            // A false result only marks the inputs as empty; the input object is still added to
            // the result.
            if (!attrResult)
            {
                result.EmptyInputs = true;
            }
            
            result.Add(input);

            return result;
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.Reinforcement;
    }
}
