/*
 * Provides the shared input handling for plate-like parts built from boundary geometry.
 * Registration puts an optional boundary tree before the base part inputs. When a subclass turns
 * on ShowOrientPlateInput, it also adds an orient-plate toggle after them. GetSolverInput chooses
 * which tree the outputs follow, converts the boundary into Tekla contours and flags empty or bad
 * input. It packs the result with the part attributes into one PlateSolverInput.
 */
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GTLink.Types;
using GTLink.Tools;
using Point = System.Drawing.Point;
using Rhino.Geometry;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Components
{
    public abstract class CreatePlateBaseComponent : CreatePartComponent
    {
        /// <summary>
        /// Read during both input registration and solving; a subclass returns true to add and read
        /// the orient-plate input.
        /// </summary>
        public virtual bool ShowOrientPlateInput => false;

        public CreatePlateBaseComponent(GH_InstanceDescription info, PartAttributes defaultAttributes) : base(
            info, defaultAttributes)
        {
            MaxControlPointCountVisible = true;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(
                ParamInfos.Boundary.Name
                , ParamInfos.Boundary.NickName
                , ParamInfos.Boundary.Description
                , GH_ParamAccess.tree);
            // Optional because model objects read by the base can stand in for a boundary, as
            // GetSolverInput checks.
            pManager[pManager.ParamCount - 1].Optional = true;
            base.RegisterInputParams(pManager);
            ProfileParam.DefaultSourceType = null;

            // orient plate support
            if (ShowOrientPlateInput)
            {
                pManager.AddParameter(new Param_DoubleClickBoolean(
                    ParamInfos.OrientPlate
                    , GH_ParamAccess.item
                    , true));
                pManager[pManager.ParamCount - 1].Optional = true;
            }
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs result = new SolverInputs(false, false);
            // get objects from input
            var modelObjectGoos = GetInputModelObjectGoos(DA);


            // Input counts as empty only when the boundary is missing or has no items and no model
            // objects were read; solving still continues past this check.
            if (!DA.GetDataTree(ParamInfos.Boundary.Name, out GH_Structure<IGH_GeometricGoo> boundaryGeos) ||
                boundaryGeos.DataCount == 0)
                if (modelObjectGoos == null)
                {
                    result.EmptyInputs = true;
                }

            // Outputs follow the model objects' branches when there are any, otherwise the
            // boundary's; isDefiningPointsOnly is true if any boundary item is a point.
            if (modelObjectGoos != null)
            {
                // use the model object's branch
                SetOutputStructure(modelObjectGoos);
            }
            else
            {
                // check for points in boundary input
                var isDefiningPointsOnly = boundaryGeos.Any(b => b is GH_Point);

                // use the boundary's branch
                SetOutputStructure(boundaryGeos, isDefiningPointsOnly);
            }

            var orientPlate = true;
            // If the toggle is shown but gives no data, orientation falls back to true.
            if (ShowOrientPlateInput && !DA.GetData(ParamInfos.OrientPlate.Name, ref orientPlate))
            {
                orientPlate = true;
            }
            bool isDefiningPointsOnlyFinal = true;
            // GetContours returns nested contour collections, and SelectMany flattens them into
            // one list.
            var extractedContours = GeometryRhino2Tekla.GetContours(boundaryGeos, isDefiningPointsOnlyFinal, MaxControlPointCount, ToleranceMm, orientPlate).SelectMany(c => c).ToList();
            // Boundary data that produced no contours is judged by its first item only. A null
            // first item counts as empty input with a warning, and anything else counts as bad
            // input with an error.
            if (boundaryGeos.DataCount > 0 && !extractedContours.Any())
            {
                if (boundaryGeos.First() == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                        ParamInfos.Boundary.Name + " input is null or invalid.");
                    result.EmptyInputs = true;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                        "Unable to extract enough boundary points from supplied geometry.");
                    result.BadInputs = true;
                }
            }
            // ModelObjects stays null when no model object input was read, because of the
            // null-conditional select.
            var input = new PlateSolverInput
            {
                ModelObjects = modelObjectGoos?.Select(g => g.Value).ToList(),
                ContourPointsCollection = extractedContours,
                Orient = orientPlate
            };
            SetPartSolverInputAttributes(DA, input);
            result.Add(input);
            return result;
        }
    }
}
