/*
 * Builds Tekla surface treatments from Grasshopper inputs: parts, boundary geometry, direction
 * curves and per-treatment name, type, thickness, colour and UDA strings. GetSolverInput reads
 * every input, converts the boundaries into Tekla contours and the direction curves into
 * endpoints, and packs everything into a single SurfaceTreatmentSolverInput that is handed to the
 * base CreateModelObjectComponent. Missing or unusable data does not stop the method; it sets
 * EmptyInputs or BadInputs on the returned SolverInputs instead. Parts are repeated so that the
 * part list and the flattened contour list line up index by index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using GTLink.Tools;
using GTLink.Types;

using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.SurfaceTreatment;
using SurfaceTypeEnum = Tekla.Structures.Model.SurfaceTreatment.SurfaceTypeEnum;

using Rho = Rhino.Geometry;

namespace GTLink.Components
{
    public class CreateSurfaceTreatmentComponent : CreateModelObjectComponent
    {
        public CreateSurfaceTreatmentComponent() : base(ParamInfos.CreateSurfaceTreatmentComponent)
        {
            DeleteOnInputModifications = true;
            DeleteOnInputModificationsVisible = true;
        }

        /// <summary>
        /// Parameters are registered by name here and read back by the same ParamInfos names in
        /// GetSolverInput, so renaming an entry in ParamInfos changes both sides together.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new TeklaModelObjectParam(ParamInfos.TeklaPart, GH_ParamAccess.tree, typeof(Part)));
            pManager.AddGeometryParameter(
                ParamInfos.Boundary.Name,
                ParamInfos.Boundary.NickName,
                ParamInfos.Boundary.Description,
                GH_ParamAccess.tree
            );
            pManager[pManager.ParamCount-1].DataMapping = GH_DataMapping.Flatten;
            pManager.AddGeometryParameter(
                ParamInfos.SurfaceDirection.Name,
                ParamInfos.SurfaceDirection.NickName,
                ParamInfos.SurfaceDirection.Description,
                GH_ParamAccess.tree
            );
            pManager.AddTextParameter(
                ParamInfos.Name.Name,
                ParamInfos.Name.NickName,
                ParamInfos.Name.Description,
                GH_ParamAccess.list, 
                "SURFACING"
            );
            pManager.AddParameter(new EnumParam<SurfaceTypeEnum>(
                ParamInfos.SurfaceTreatmentType,
                GH_ParamAccess.list,
                SurfaceTypeEnum.SIMPLE)
            );
            pManager.AddNumberParameter(
                ParamInfos.SurfaceTreatmentThickness.Name,
                ParamInfos.SurfaceTreatmentThickness.NickName,
                ParamInfos.SurfaceTreatmentThickness.Description,
                GH_ParamAccess.list,
                1.0d
            );
            pManager.AddParameter(new EnumParam<SurfaceColorEnum>(
                ParamInfos.SurfaceTreatmentColor,
                GH_ParamAccess.list,
                SurfaceColorEnum.C3)
            );
            pManager.AddTextParameter(
                ParamInfos.UDAInput.Name,
                ParamInfos.UDAInput.NickName,
                ParamInfos.UDAInput.Description,
                GH_ParamAccess.list
            );
      
            // All inputs so far are made optional, so the solve still reaches GetSolverInput when
            // sockets are unconnected. This runs before base.RegisterInputParams, so any
            // parameters the base class adds are not touched by this loop.
            for (int i = 0; i < pManager.ParamCount; i++)
            {
                pManager[i].Optional = true;
            }

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaSurfaceTreatment);
            base.RegisterOutputParams(pManager);
        }

        protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
        {
            SolverInputs solverInputs = new SolverInputs(false, false);

            GH_Structure<GH_Goo<ModelObject>> gh_parts;
            GH_Structure<IGH_GeometricGoo> gh_boundaries;
            GH_Structure<IGH_GeometricGoo> gh_surfaceDirections;

            List<string> names = new List<string>{ };
            List<object> types = new List<object>{ };
            List<double> thicknesses = new List<double>{ };
            List<object> colors = new List<object>{ };
            List<string> udas = new List<string>{ };

            // A missing or empty part tree only sets EmptyInputs; the method carries on and still
            // builds a solver input.
            if (
                !DA.GetDataTree(ParamInfos.TeklaPart.Name, out gh_parts)
                || gh_parts.DataCount == 0
            )
            {
                solverInputs.EmptyInputs = true;
            }
            // Enumerating the structure yields the items of all branches in order, flattening the
            // tree. Any model object that is not a Part becomes a null entry, so the list keeps
            // one slot per input item.
            var parts = gh_parts.Select(g => g.Value as Part).ToList();

            if (
                !DA.GetDataTree(ParamInfos.Boundary.Name, out gh_boundaries)
                || gh_boundaries.DataCount == 0
            )
            {
                solverInputs.EmptyInputs = true;
            }

            DA.GetDataTree(ParamInfos.SurfaceDirection.Name, out gh_surfaceDirections);
            
            if (
                DA.GetDataList(ParamInfos.Name.Name, names)
                && names.Any()
            ) { }

            if (
                DA.GetDataList(ParamInfos.SurfaceTreatmentType.Name, types)
                && types.Any()
            ) { }

            if (
                DA.GetDataList(ParamInfos.SurfaceTreatmentThickness.Name, thicknesses)
                && thicknesses.Any()
            ) { }

            if (
                DA.GetDataList(ParamInfos.SurfaceTreatmentColor.Name, colors)
                && colors.Any()
            ) { }

            // If there is no UDA input, UDAs holds a single null entry so the list is never empty.
            // If parsing throws, UDAs stays empty and BadInputs is set.
            List<Attributes> UDAs = new List<Attributes> { };
            if (
                DA.GetDataList(ParamInfos.UDAInput.Name, udas)
                && udas.Any()
            )
            {

                try
                {
                    UDAs = udas.Select(u => Tools.Attributes.Parse(u, true)).ToList();
                }
                catch (Exception ex)
                {
                    this.AddRuntimeMessage(
                        GH_RuntimeMessageLevel.Error, 
                        "UDA parsing error: " + ex.Message
                    );
                    solverInputs.BadInputs = true;
                }
            }
            else
            {
                UDAs.Add(null);
            }
            
            IList<Contour> contourPointsCollection;
            // With no boundary data the contour list is left empty and SetOutputStructure is not
            // called.
            if (gh_boundaries.DataCount == 0)
            {
                contourPointsCollection = new List<Contour>{};
            }
            else
            {
                SetOutputStructure(gh_boundaries, false, false);
                bool ignoreColinearEdgesBoundary = true;
                bool ignoreColinearEdgesPolylines = false;
                // The result has one inner list of contours for each outer entry, and each outer
                // entry is paired with one part below. Colinear edges are ignored for boundaries
                // but kept for polylines.
                IList<IList<Contour>> contourPointsCollectionCollection = GeometryRhino2Tekla.GetContours(
                    gh_boundaries, ignoreColinearEdgesBoundary, MaxControlPointCount, ToleranceMm, ignoreColinearEdgesPolylines
                );
                // Zip stops at the shorter sequence, so parts beyond the number of boundary lists
                // get no treatment. Only this case is warned about.
                if (parts.Count > contourPointsCollectionCollection.Count)
                {
                    this.AddRuntimeMessage(
                        GH_RuntimeMessageLevel.Warning, 
                        $"Thera are more input parts than input boundary lists/branches. This means that not every input part will be assigned a surface treatment.\n" +
                        $"    Note that all the boundaries within a single boundary list will be assigned to the same part.\n" +
                        $"    Graft the Boundary input to assign them to different parts, if that is the intention."
                    );
                }
                if (contourPointsCollectionCollection.Count > 0)
                {
                    // Each part is repeated once per contour in its matching list, giving one part
                    // for each flattened contour. For example, parts [A, B, C] with contour lists
                    // [[c1, c2], [c3]] become [A, A, B] against [c1, c2, c3], and C is dropped.
                    // When no contour lists come back, parts is left unchanged.
                    parts = parts.Zip(contourPointsCollectionCollection, (o, b) => Enumerable.Repeat(o, b.Count))
                        .SelectMany(r => r).ToList();
                }
                contourPointsCollection = contourPointsCollectionCollection.SelectMany(b => b).ToList();
            }
            // Boundary data was supplied but yielded no contours. A null first item is treated as
            // empty input with a warning; otherwise the geometry is reported as unusable and
            // BadInputs is set.
            if (gh_boundaries.DataCount > 0 && !contourPointsCollection.Any())
            { 
                if (gh_boundaries.First() == null)
                {
                    this.AddRuntimeMessage(
                        GH_RuntimeMessageLevel.Warning,
                        $"{ParamInfos.Boundary.Name} input is null or invalid."
                    );
                    solverInputs.EmptyInputs = true;
                }
                else
                {
                    this.AddRuntimeMessage(
                        GH_RuntimeMessageLevel.Error,
                        $"Unable to extract enough boundary points from supplied geometry."
                    );
                    solverInputs.BadInputs = true;
                }
            }
            // Direction curves are flattened across all branches, so their tree structure has no
            // part in matching them to contours; only their endpoints are passed on.
            var endpointsCollection = GeometryRhino2Tekla.GetCurveEndpoints(gh_surfaceDirections.FlattenData());

            // Values that cannot be converted fall back to SIMPLE for type and DEFAULT0 for
            // colour. The colour fallback differs from the C3 input default, which applies only
            // when the input is left empty.
            var types_as_enum = types.Select(t => t.ObjectToEnumValue<SurfaceTypeEnum>() ?? SurfaceTypeEnum.SIMPLE).ToList();
            var colors_as_enum = colors.Select(c => c.ObjectToEnumValue<SurfaceColorEnum>() ?? SurfaceColorEnum.DEFAULT0).ToList();

            // List lengths are not equalised here. Names, types, thicknesses, colours and UDAs can
            // each be shorter or longer than the part and contour lists, which are paired
            // one-to-one.
            var surfaceTreatmentSolverInput = new SurfaceTreatmentSolverInput
            {
                FatherParts = parts,
                ContourPointsCollection = contourPointsCollection,
                EndpointsCollection = endpointsCollection,
                Names = names,
                Types = types_as_enum,
                Thicknesses = thicknesses,
                Colors = colors_as_enum,
                UDAs = UDAs
            };

            solverInputs.Add(surfaceTreatmentSolverInput);

            return solverInputs;
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => Properties.Resources.SurfaceTreatmentPartFace;
    }
}
