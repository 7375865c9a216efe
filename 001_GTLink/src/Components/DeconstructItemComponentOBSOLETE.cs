/*
 * Hidden component that deconstructs Tekla Brep items into a solid mesh and the line from start to
 * end point for each item. It then passes the same objects to SolvePartAttributes for the outputs
 * registered by DeconstructPartComponent. Both lists stay index-aligned with the input: a null
 * item gives a null mesh and Line.Unset.
 */
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Tekla.Structures.Geometry3d;
using GTLink.Tools;
using Tekla.Structures.Model;
using Grasshopper.Kernel.Types;
using Brep = Tekla.Structures.Model.Brep;
using Line = Rhino.Geometry.Line;
using Resources = GTLink.Properties.Resources;

namespace GTLink.Components
{
  public class DeconstructItemComponentOBSOLETE: DeconstructPartComponent
  {
    public DeconstructItemComponentOBSOLETE()
      : base(ParamInfos.DeconstructItemComponent)
    { }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      // Only Brep model objects are accepted, and the foreach cast below relies on this.
      RegisterModelObjectInputParam(pManager, ParamInfos.TeklaItem, typeof(Brep));
      base.RegisterInputParams(pManager);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter(ParamInfos.SolidMesh.Name, ParamInfos.SolidMesh.NickName, ParamInfos.SolidMesh.Description, GH_ParamAccess.list);
      pManager.AddLineParameter(ParamInfos.Line.Name, ParamInfos.Line.NickName, ParamInfos.Line.Description, GH_ParamAccess.list);
      base.RegisterOutputParams(pManager);
    }

    protected override void SolveInstance(IGH_DataAccess DA, IList<Tekla.Structures.Model.ModelObject> objects)
    {
      var solids = new List<Mesh>();
      var lines = new List<Line>();
      // The foreach casts each object explicitly to Brep; an object of any other type would throw
      // InvalidCastException.
      foreach (Brep b in objects)
      {
        if (b != null)
        {
          // The mesh is built with the cylinder-and-planar-surface solid creation type.
          solids.Add(GeometryTekla2Rhino.GetMesh(b, Solid.SolidCreationTypeEnum.CYLINDER_AND_PLANAR_SURFACE));
          lines.Add(new Line(GeometryHelper.GetRhinoPoint(b.StartPoint), GeometryHelper.GetRhinoPoint(b.EndPoint)));
        }
        else
        {
          // Null entries keep their place in the outputs, so the indices match across all output
          // lists.
          solids.Add(null);
          lines.Add(Line.Unset);
        }
      }

      DA.SetDataList(ParamInfos.SolidMesh.Name, solids);
      DA.SetDataList(ParamInfos.Line.Name, lines);

      // The base outputs are filled last, from the same object list.
      SolvePartAttributes(DA, objects);
    }

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override Bitmap Icon => Resources.DeconstructItem;
  }
}
