/*
 * Reads Tekla item objects (Tekla Brep) and outputs one Rhino line per object, from its start
 * point to its end point, followed by the shared part attributes. Null entries get Line.Unset, so
 * the line list matches the input count and stays index-aligned with the attribute outputs.
 * GetRhinoMesh is a separate static helper. It looks up the item's profile string as a catalog
 * shape and copies that shape's faceted brep into a Rhino mesh. It then moves the mesh with the
 * item's coordinate system and recomputes the normals.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Collections.Generic;
using System.Linq;

using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;

using Brep = Tekla.Structures.Model.Brep;
using Line = Rhino.Geometry.Line;
using Plane = Rhino.Geometry.Plane;
using Mesh = Rhino.Geometry.Mesh;


namespace GTLink.Components
{
    public class DeconstructItemComponent : DeconstructPartComponent
    {
        /// <summary>
        /// Turns on the deforming-attributes output in the shared part outputs.
        /// </summary>
        public override bool ShowDeformingAttributesOutput => true;

        public DeconstructItemComponent() : base(Tools.ParamInfos.DeconstructItemComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Tekla Brep is the only accepted model-object type.
            RegisterModelObjectInputParam(pManager, Tools.ParamInfos.TeklaItem, typeof(Brep));
            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The line output is registered before the base outputs, so it takes the first output
            // slot.
            pManager.AddLineParameter(Tools.ParamInfos.Line.Name, Tools.ParamInfos.Line.NickName, Tools.ParamInfos.Line.Description, GH_ParamAccess.list);
            base.RegisterOutputParams(pManager);
        }


        protected override void SolveInstance(IGH_DataAccess DA, IList<ModelObject> objects)
        {
            List<Line> lines = new List<Line>();
            // The loop variable is typed as Brep, so each element is cast to Brep; a null element
            // passes the cast and reaches the else branch.
            foreach (Brep assembly in objects)
            {
                if (assembly != null)
                {
                    lines.Add(new Line(Tools.GeometryHelper.GetRhinoPoint(assembly.StartPoint), Tools.GeometryHelper.GetRhinoPoint(assembly.EndPoint)));
                }
                else
                {
                    // Line.Unset holds the slot for a null object, so output index i still matches
                    // input i.
                    lines.Add(Line.Unset);
                }
            }

            DA.SetDataList(Tools.ParamInfos.Line.Name, lines);

            SolvePartAttributes(DA, objects);
        }

        public static Mesh GetRhinoMesh(Brep brep)
        {
            #region param sets

            // The profile string is used as the catalog shape name below.
            var profile = brep.Profile.ProfileString;
            // Supplies the item's local axes for the final basis change.
            var cs = (brep as ModelObject).GetCoordinateSystem();

            #endregion

            //------------------------------------
            // Create mesh 
            //------------------------------------
            #region mesh solve

            var shape = new Tekla.Structures.Catalogs.ShapeItem() { Name = profile };
            // Select loads the catalog entry that matches the Name set above.
            shape.Select();

            var triMesh = shape.ShapeFacetedBrep;

            var mesh = new Mesh();
            // Vertices are added in the faceted brep's order, because the face indices below refer
            // to positions in this list.
            mesh.Vertices.AddVertices(triMesh.Vertices.Select(v => Tools.GeometryHelper.GetRhinoPoint(v)));

            foreach (Tekla.Structures.Geometry3d.FacetedBrepFace face in triMesh.Faces)
            {
                // Faces with more than three indices become quads built from the first four; the
                // rest become triangles from the first three.
                if (face.VerticeIndexes.Count > 3)
                {
                    mesh.Faces.AddFace(face.VerticeIndexes[0], face.VerticeIndexes[1], face.VerticeIndexes[2], face.VerticeIndexes[3]);
                }
                else
                {
                    mesh.Faces.AddFace(face.VerticeIndexes[0], face.VerticeIndexes[1], face.VerticeIndexes[2]);
                }
            }

            // Normals are copied only when the shape supplies them.
            if (triMesh is FacetedBrepWithNormals withNormals)
            {
                mesh.Normals.AddRange(withNormals.Normals.Select(n => Tools.GeometryHelper.GetRhinoVector3f(n)).ToArray());
            }

            // Maps the shape mesh between the item's coordinate-system plane and world XY, placing
            // it at the item's location and orientation.
            var transform = Transform.ChangeBasis(Tools.GeometryHelper.GetRhinoPlane(cs), Plane.WorldXY);
            mesh.Transform(transform);

            // Face orientation is unified first, then vertex normals are recomputed from the
            // transformed faces, replacing any copied ones.
            mesh.UnifyNormals();
            mesh.Normals.ComputeNormals();

            #endregion
            return mesh;

        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.DeconstructItem;
    }
}
