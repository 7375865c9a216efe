/*
 * Builds the solver input for creating Tekla welds from Grasshopper inputs. When the weld geometry
 * converts to at least one contour it builds a polygon weld; otherwise it builds a linear weld
 * between a main part and a secondary part. RegisterInputParams declares seven optional list
 * inputs before the base registration runs, and GetSolverInput reads them by parameter name
 * through the private getters. A missing required part is reported by setting EmptyInputs on the
 * returned SolverInputs rather than by throwing. Attribute lists are passed on as read, and are
 * null when their input could not be read.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Tools;
using GTLink.Types;
using Tekla.Structures.Model;


namespace GTLink.Components
{
    public class CreateWeldComponent : CreateModelObjectComponent
    {
        public CreateWeldComponent()
            : base(ParamInfos.CreateWeldComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.WeldMainPart, GH_ParamAccess.list, typeof(Part)));
            // Each input is marked optional right after it is added by indexing the last
            // registered parameter, so a weld can be requested with only the inputs its kind
            // needs.
            Params.Input[pManager.ParamCount - 1].Optional = true;
            
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.WeldSecondaryPart, GH_ParamAccess.list, typeof(Part)));
            Params.Input[pManager.ParamCount - 1].Optional = true;
                
            // Weld geometry is taken as generic geometry so that GetWeldCurve can decide whether
            // it yields contours at all; an empty result switches GetSolverInput to a linear weld.
            pManager.AddGeometryParameter(
                ParamInfos.WeldCurve.Name,
                ParamInfos.WeldCurve.NickName,
                ParamInfos.WeldCurve.Description,
                GH_ParamAccess.list);

            Params.Input[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new WeldCommonAttributesParam(ParamInfos.WeldCommonAttributes, GH_ParamAccess.list));
            Params.Input[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new WeldAttributesParam(ParamInfos.WeldAttributesAbove, GH_ParamAccess.list));
            Params.Input[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new WeldAttributesParam(ParamInfos.WeldAttributesBelow, GH_ParamAccess.list));
            Params.Input[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new WeldTailInformationAttributesParam(ParamInfos.WeldTailInformationAttributes, GH_ParamAccess.list));
            Params.Input[pManager.ParamCount - 1].Optional = true;

            // The base registration runs last, so any inputs it adds come after these seven.
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Registers the weld output before the base outputs.
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaWeld);
            base.RegisterOutputParams(pManager);
        }

        /// <summary>
        /// Returns null both when the input cannot be read and when it reads as an empty list, so
        /// callers only need a null check to detect a missing main part.
        /// </summary>
        private List<ModelObject> GetMainPart (IGH_DataAccess DA)
        {
            var mainPart = new List<GH_Goo<ModelObject>>();
            if (!DA.GetDataList(ParamInfos.WeldMainPart.Name, mainPart) || !mainPart.Any())
                return null;

            return mainPart.Select(a => a.Value).ToList();
        }

        /// <summary>
        /// Same contract as GetMainPart: null for an unreadable or empty input, otherwise the
        /// unwrapped model objects in input order.
        /// </summary>
        private List<ModelObject> GetSecondaryPart (IGH_DataAccess DA)
        {
            var secondaryPart = new List<GH_Goo<ModelObject>>();
            if (!DA.GetDataList(ParamInfos.WeldSecondaryPart.Name, secondaryPart) || !secondaryPart.Any())
                return null;

            return secondaryPart.Select(a => a.Value).ToList();
        }

        /// <summary>
        /// Never returns null: it starts from an empty list, so with no geometry the caller sees
        /// zero contours and takes the linear weld path.
        /// </summary>
        private IList<Contour> GetWeldCurve(IGH_DataAccess DA)
        {
            IList<Contour> weldCurve = new List<Contour>();
            var weldCurveInput = new List<IGH_GeometricGoo>();

            if (DA.GetDataList(ParamInfos.WeldCurve.Name, weldCurveInput))
            {
                // Duplicate segments are kept, and conversion is bounded by the component's
                // MaxControlPointCount and ToleranceMm.
                var removeDuplicateSegments = false;
                weldCurve = GeometryRhino2Tekla.GetContours(
                    weldCurveInput,
                    removeDuplicateSegments,
                    MaxControlPointCount,
                    ToleranceMm,
                    false);
            }

            return weldCurve;
        }

        /// <summary>
        /// Unlike the part getters, this returns an empty list rather than null when the read
        /// succeeds with no items. Null goo entries become null values, so the list keeps the same
        /// positions as the input.
        /// </summary>
        private List<WeldCommonAttributes> GetWeldCommonAttributes(IGH_DataAccess DA)
        {
            var weldCommonAttributes = new List<GH_Goo<WeldCommonAttributes>>();
            if (!DA.GetDataList(ParamInfos.WeldCommonAttributes.Name, weldCommonAttributes))
                return null;

            return weldCommonAttributes
                .Select(a => a == null ? null : a.Value)
                .ToList();
        }

        /// <summary>
        /// Same null and position handling as GetWeldCommonAttributes.
        /// </summary>
        private List<WeldAttributes> GetWeldAttributesAbove (IGH_DataAccess DA)
        {
            var weldAttributesAbove = new List<GH_Goo<WeldAttributes>>();
            if (!DA.GetDataList(ParamInfos.WeldAttributesAbove.Name, weldAttributesAbove))
                return null;

            return weldAttributesAbove
                .Select(a => a == null ? null : a.Value)
                .ToList();
        }

        private List<WeldAttributes> GetWeldAttributesBelow(IGH_DataAccess DA)
        {
            var weldAttributesBelow = new List<GH_Goo<WeldAttributes>>();
            if (!DA.GetDataList(ParamInfos.WeldAttributesBelow.Name, weldAttributesBelow))
                return null;

            return weldAttributesBelow
                .Select(a => a == null ? null : a.Value)
                .ToList();
        }

        private List<WeldTailInformationAttributes> GetWeldTailInformationAttributes(IGH_DataAccess DA)
        {
            var weldTailInformationAttributes = new List<GH_Goo<WeldTailInformationAttributes>>();
            if (!DA.GetDataList(ParamInfos.WeldTailInformationAttributes.Name, weldTailInformationAttributes))
                return null;

            return weldTailInformationAttributes
                .Select(a => a == null ? null : a.Value)
                .ToList();
        }

        /// <summary>
        /// Returns exactly one solver input; it starts with no empty or bad flags and sets
        /// EmptyInputs only when a part that the chosen weld kind requires is missing.
        /// </summary>
        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            var solverInputs = new SolverInputs(emptyInputs:false, badInputs:false);
            
            var weldCurve = GetWeldCurve(DA);

            // Choosing the kind from the geometry first means parts and attributes are read the
            // same way on both paths; only the required-part check differs.
            if (weldCurve.Any())
            {
                // polygon weld
                var polySolverInput = new PolygonWeldSolverInput
                {
                    MainPart = GetMainPart(DA),
                    SecondaryPart = GetSecondaryPart(DA),
                    WeldPolygon = weldCurve
                };

                // A polygon weld requires only the main part; a null secondary part is allowed and
                // passed on as null.
                if (polySolverInput.MainPart == null)
                    solverInputs.EmptyInputs = true;

                // optional inputs
                polySolverInput.CommonAttributes = GetWeldCommonAttributes(DA);
                polySolverInput.AttributesBelow = GetWeldAttributesBelow(DA);
                polySolverInput.AttributesAbove = GetWeldAttributesAbove(DA);
                polySolverInput.TailInformationAttributes = GetWeldTailInformationAttributes(DA);

                solverInputs.Add(polySolverInput);
            }
            else
            {
                // linear weld
                var linSolverInput = new WeldSolverInput
                {
                    MainPart = GetMainPart(DA),
                    SecondaryPart = GetSecondaryPart(DA),
                };

                // A linear weld needs both parts. For example, with a main part but no secondary
                // part this sets EmptyInputs, while the input is still added to solverInputs.
                if (linSolverInput.MainPart == null)
                    solverInputs.EmptyInputs = true;
                if(linSolverInput.SecondaryPart == null)
                    solverInputs.EmptyInputs = true;

                // optional inputs
                linSolverInput.CommonAttributes = GetWeldCommonAttributes(DA);
                linSolverInput.AttributesBelow = GetWeldAttributesBelow(DA);
                linSolverInput.AttributesAbove = GetWeldAttributesAbove(DA);
                linSolverInput.TailInformationAttributes = GetWeldTailInformationAttributes(DA);

                solverInputs.Add(linSolverInput);
            }
            
            return solverInputs;
        }

        /// <summary>
        /// Places the component in the secondary exposure group of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => Properties.Resources.Weld;
    }
}
