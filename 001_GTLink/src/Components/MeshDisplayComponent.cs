/*
 * Grasshopper component that shows a Rhino mesh as temporary mesh graphics in Tekla. Each
 * SolveInstance call converts one input mesh and its colour into a GraphicMesh and queues it.
 * After the solve, the base class runs DrawInTekla, which draws the queue, records ids for later
 * erasure and then empties the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using GTLink.Properties;
using GTLink.Tools;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GeometryPoint = Tekla.Structures.Geometry3d.Point;
using Color = System.Drawing.Color;
using GeometryColor = Tekla.Structures.Model.UI.Color;

namespace GTLink.Components
{
    public class MeshDisplayComponent : DisplayBaseComponent
    {
        public MeshDisplayComponent() : base(ParamInfos.MeshDisplayComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(ParamInfos.MeshToDisplay.Name, ParamInfos.MeshToDisplay.NickName, ParamInfos.MeshToDisplay.Description, GH_ParamAccess.item);
            pManager.AddColourParameter(ParamInfos.DisplayColor.Name, ParamInfos.DisplayColor.NickName, ParamInfos.DisplayColor.Description, GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Mesh mesh = null;
            GH_Colour color = null;

            if (!DA.GetData(ParamInfos.MeshToDisplay.Name, ref mesh)) return;
            var _mesh = mesh.Value;

            Color _color;
            // Without a colour input the mesh is drawn fuchsia at alpha 127, roughly half
            // transparent.
            if (!DA.GetData(ParamInfos.DisplayColor.Name, ref color))
                _color = Color.FromArgb(127, Color.Fuchsia);
            else
                _color = color.Value;
            
            // Channels are scaled from 0 to 255 down to 0 to 1; for example alpha 127 becomes
            // about 0.498.
            var teklaColor = new GeometryColor(_color.R / 255.0, _color.G / 255.0, _color.B / 255.0, _color.A / 255.0);

            // After quads are split, every face has exactly three corners, so A, B and C describe
            // it fully and the index list holds three entries per face.
            _mesh.Faces.ConvertQuadsToTriangles();
            var vertices = new ArrayList(_mesh.Vertices.Select(v => GeometryHelper.GetTeklaPoint((Point3d)v)).ToArray());
            var indices = new ArrayList(_mesh.Faces.SelectMany(f => new int[] { f.A, f.B, f.C }).ToArray());

            var faceCount = _mesh.Faces.Count;

            var teklaMesh = new Tekla.Structures.Model.UI.Mesh(vertices, indices, null);

            _meshesToDraw.Add(new GraphicMesh(teklaMesh, teklaColor));
        }
        
        /// <summary>
        /// Filled across the SolveInstance calls of one solve and emptied at the end of
        /// DrawInTekla.
        /// </summary>
        List<GraphicMesh> _meshesToDraw = new List<GraphicMesh>();

        protected override void DrawInTekla(CancellationToken cancellationToken)
        {
            //Need at least one point and polyline to avoid a bug where a square gets drawn normally when it is created
            var polyPoints = new List<GeometryPoint>
            {
                new GeometryPoint(0,0,0),
                new GeometryPoint(0,0,1),
            };
            var polyLine = new Tekla.Structures.Geometry3d.PolyLine(polyPoints);
            var polyToFlush = new Tekla.Structures.Model.UI.GraphicPolyLine(polyLine, new Tekla.Structures.Model.UI.Color(1, 0, 1), 1, Tekla.Structures.Model.UI.GraphicPolyLine.LineType.DASHDOT);

            // The polyline's id is recorded too, so it is erased together with the meshes on the
            // next solve.
            int id = _drawer.DrawPolyLine(polyToFlush);
            _ids.Add(id);

            for (int i = 0; i < _meshesToDraw.Count; i++)
            {
                // On cancellation the remaining meshes are skipped, but the queue is still cleared
                // below.
                if (cancellationToken != null && cancellationToken.IsCancellationRequested) break;
                var mesh = _meshesToDraw[i];
                var meshId = _drawer.DrawMeshSurface(mesh.Mesh, mesh.Color);
                // Ids for each mesh are counted down from the polyline's id: with id 50 and a
                // three-face mesh, id becomes 47 and the ids 47, 48 and 49 are recorded; the next
                // mesh continues down from 47.
                id -= mesh.FaceCount;
                var ids = Enumerable.Range(id, mesh.FaceCount);
                _ids.AddRange(ids);
            }
            _meshesToDraw.Clear();
        }



        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => Resources.DisplayMesh;
    }
}
