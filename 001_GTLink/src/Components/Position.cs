/*
 * Three hidden Grasshopper components for Tekla Structures. The first turns a nine-way alignment
 * choice, held as flags on its custom attributes, plus three numeric offsets into a Tekla
 * Position. The second gathers Boolean-part inputs and a list of planes into fitting solver input
 * for its base class. The third measures each model object's solid vertices in a given plane, or
 * in the object's own coordinate system, and returns one aligned box per object. Only the first
 * component keeps state outside its inputs: the chosen alignment, which it saves to and restores
 * from the Grasshopper file.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GTLink.Properties;
using GTLink.Types;
using Rhino.Geometry;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using static Tekla.Structures.Model.Solid;
using Tekla.Structures.Model.UI;
using Plane = Rhino.Geometry.Plane;

namespace GTLink.Components;

// OBSOLETE: To be removed in an upcoming update. Modified old version in case there will be some feedback about it.
public class PositionComponentOBSOLETE() : TeklaComponentBase(Tools.ParamInfos.PositionComponent)
{
  #region override TeklaComponentBase
  /// <inheritdoc />
  public override void CreateAttributes()
  {
    // The attributes hold the alignment picked on the canvas; Write, Read, RegisterInputParams and
    // SolveInstance all cast m_attributes back to this type.
    m_attributes = new PositionComponentAttributes(this);
  }

  /// <inheritdoc />
  /// <remarks>Serialize component data when component is loaded from file</remarks>
  public override bool Write(GH_IO.Serialization.GH_IWriter writer)
  {
    // The flag combination is stored as its enum ToString text under the output's save name, so
    // Read can parse it back with Enum.TryParse.
    writer.SetString(Tools.ParamInfos.PositionOutput.SaveName,
                     ((PositionComponentAttributes) m_attributes).CurrentPosition.ToString());
    return base.Write(writer);
  }

  /// <inheritdoc />
  /// <remarks>Restore component data when component is loaded from file</remarks>
  public override bool Read(GH_IO.Serialization.GH_IReader reader)
  {
    string position = "";
    reader.TryGetString(Tools.ParamInfos.PositionOutput.SaveName, ref position);

    // Missing or unparsable text falls back to Center|Bottom, the same alignment
    // RegisterInputParams starts with.
    if (!Enum.TryParse(position, out PositionComponentAttributes.Position currentPosition))
    {
      currentPosition = PositionComponentAttributes.Position.Center | PositionComponentAttributes.Position.Bottom;
    }

    ((PositionComponentAttributes) m_attributes).CurrentPosition = currentPosition;

    return base.Read(reader);
  }

  #endregion
  protected override void RegisterInputParams(GH_InputParamManager pManager)
  {
    pManager.AddNumberParameter(Tools.ParamInfos.PositionPlaneOffsetInputShort.Name,
                                Tools.ParamInfos.PositionPlaneOffsetInputShort.NickName,
                                Tools.ParamInfos.PositionPlaneOffsetInputShort.Description,
                                GH_ParamAccess.item, 0.0);

    // The rotation input carries an enum-backed value whose default is FRONT, yet SolveInstance
    // reads it into a double used only as RotationOffset.
    pManager.AddParameter(new RotationParam(Tools.ParamInfos.PositionRotationOffsetInputShort,
                                            GH_ParamAccess.item, Position.RotationEnum.FRONT));

    pManager.AddNumberParameter(Tools.ParamInfos.PositionDepthOffsetInputShort.Name,
                                Tools.ParamInfos.PositionDepthOffsetInputShort.NickName,
                                Tools.ParamInfos.PositionDepthOffsetInputShort.Description,
                                GH_ParamAccess.item, 0.0);

    // Every input is marked optional, so an unconnected input keeps its registered default and
    // SolveInstance still runs.
    for (int i = 0; i < pManager.ParamCount; i++)
    {
      pManager[i].Optional = true;
    }

    ((PositionComponentAttributes) m_attributes).CurrentPosition
      = PositionComponentAttributes.Position.Center | PositionComponentAttributes.Position.Bottom;
  }

  protected override void RegisterOutputParams(GH_OutputParamManager pManager)
  {
    pManager.AddParameter(new PositionParam(Tools.ParamInfos.PositionOutput, GH_ParamAccess.item));
  }

  protected override void SolveInstance(IGH_DataAccess DA)
  {
    double planeOffset = 0.0;
    double rotationOffset = 0.0;
    double depthOffset = 0.0;
    DA.GetData(Tools.ParamInfos.PositionPlaneOffsetInputShort.Name, ref planeOffset);
    DA.GetData(Tools.ParamInfos.PositionRotationOffsetInputShort.Name, ref rotationOffset);
    DA.GetData(Tools.ParamInfos.PositionDepthOffsetInputShort.Name, ref depthOffset);

    PositionComponentAttributes.Position currentPosition = ((PositionComponentAttributes) m_attributes).CurrentPosition;
    // Horizontal flags are tested in the order Left, Center, Right, and vertical flags in the
    // order Top, Mid, Bottom, so the first match wins. For example, Center|Bottom gives MIDDLE and
    // BEHIND, and Top maps to FRONT. With no horizontal flag the plane is MIDDLE, and with no
    // vertical flag the depth is BEHIND. Rotation is always TOP here, whatever the input says.
    var position = new Position
    {
      Plane = currentPosition.HasFlag(PositionComponentAttributes.Position.Left)
                ? Position.PlaneEnum.LEFT
                : currentPosition.HasFlag(PositionComponentAttributes.Position.Center)
                  ? Position.PlaneEnum.MIDDLE
                  : currentPosition.HasFlag(PositionComponentAttributes.Position.Right)
                    ? Position.PlaneEnum.RIGHT
                    : Position.PlaneEnum.MIDDLE,
      Rotation = Position.RotationEnum.TOP,
      Depth = currentPosition.HasFlag(PositionComponentAttributes.Position.Top)
                ? Position.DepthEnum.FRONT
                : currentPosition.HasFlag(PositionComponentAttributes.Position.Mid)
                  ? Position.DepthEnum.MIDDLE
                  : currentPosition.HasFlag(PositionComponentAttributes.Position.Bottom)
                    ? Position.DepthEnum.BEHIND
                    : Position.DepthEnum.BEHIND,
      PlaneOffset = planeOffset,
      RotationOffset = rotationOffset,
      DepthOffset = depthOffset
    };

    DA.SetData(Tools.ParamInfos.PositionOutput.Name, new PositionGoo(position));
  }
  
  public override GH_Exposure Exposure => GH_Exposure.hidden;
  
  protected override Bitmap Icon => Resources.IconPosition;
}

public class CreateFittingComponentOBSOLETE() : CreateBooleanComponent(Tools.ParamInfos.FittingComponent)
{
  protected override void RegisterInputParams(GH_InputParamManager pManager)
  {
    // The father part is registered before the base Boolean inputs, so it comes first, and the
    // plane list is appended last.
    RegisterFatherInputParam(pManager, Tools.ParamInfos.FittingFatherPart);
    base.RegisterInputParams(pManager);
    pManager.AddPlaneParameter(Tools.ParamInfos.Plane.Name, Tools.ParamInfos.Plane.NickName,
                               Tools.ParamInfos.Plane.Description, GH_ParamAccess.list);
    pManager[pManager.ParamCount - 1].Optional = true;
  }

  protected override void RegisterOutputParams(GH_OutputParamManager pManager)
  {
    RegisterModelObjectOutputParam(pManager, Tools.ParamInfos.TeklaFitting);
    base.RegisterOutputParams(pManager);
  }

  protected override Tools.SolverInputs GetSolverInput(IGH_DataAccess DA)
  {
    var solverInput = new Tools.SolverInputs();
    var fittingSolverInput = new Tools.FittingSolverInput();
    // A failed Boolean read or an empty plane list only sets EmptyInputs. The fitting input is
    // still converted and added, so the flag is what tells the caller the inputs are incomplete.
    if (!SetBooleanSolverInputAttributes(DA, fittingSolverInput))
    {
      solverInput.EmptyInputs = true;
    }
    
    var inputPlanes = new System.Collections.Generic.List<GH_Plane>();
    if (!DA.GetDataList(Tools.ParamInfos.Plane.Name, inputPlanes) || !inputPlanes.Any())
    {
      solverInput.EmptyInputs = true;
    }
    var planes = Tools.GeometryRhino2Tekla.GetPlanes(inputPlanes);
    fittingSolverInput.Planes = planes;
    
    solverInput.Add(fittingSolverInput);

    return solverInput;
  }
  
  public override GH_Exposure Exposure => GH_Exposure.hidden;
  protected override Bitmap Icon => Resources.FitPartEnd;
}

[SuppressMessage("ReSharper", "UnusedType.Global")]
public class BoundingBoxComponentOBSOLETE()
  : DeconstructModelObjectBaseComponent(Tools.ParamInfos.BoundingBoxComponent)
{
  protected override void RegisterInputParams(GH_InputParamManager pManager)
  {
    RegisterModelObjectInputParam(pManager, Tools.ParamInfos.TeklaModelObject);
    base.RegisterInputParams(pManager);
    
    pManager.AddPlaneParameter(Tools.ParamInfos.Plane.Name, Tools.ParamInfos.Plane.NickName,
                               Tools.ParamInfos.Plane.Description, GH_ParamAccess.item);
    pManager[pManager.ParamCount - 1].Optional = true;

    // The solid creation type chooses which Tekla solid the vertices come from, and it defaults to
    // NORMAL.
    pManager.AddParameter(new EnumParam<SolidCreationTypeEnum>(Tools.ParamInfos.SolidCreationType, GH_ParamAccess.item, SolidCreationTypeEnum.NORMAL));
    pManager[pManager.ParamCount - 1].Optional = true;
  }

  protected override void RegisterOutputParams(GH_OutputParamManager pManager)
  {
    pManager.AddBoxParameter(Tools.ParamInfos.Box.Name, Tools.ParamInfos.Box.NickName,
                             Tools.ParamInfos.Box.Description, GH_ParamAccess.list);
  }

  protected override void SolveInstance(IGH_DataAccess DA, System.Collections.Generic.IList<ModelObject> objects)
  {
    var boundingBoxes = new System.Collections.Generic.List<Box>();

    Plane plane = new();
    bool computePlane = false;
    // A missing plane, or one equal to the all-zero default Plane, switches on per-object planes
    // taken from each object's coordinate system.
    if (!DA.GetData(Tools.ParamInfos.Plane.Name, ref plane) || plane == new Plane())
    {
      computePlane = true;
    }

    object? solidCreationTypeObject = null;
    DA.GetData(Tools.ParamInfos.SolidCreationType.Name, ref solidCreationTypeObject);
    // ObjectToEnumValue returns null when the input cannot be read as the enum, and NORMAL is then
    // used.
    SolidCreationTypeEnum solidCreationType
      = Tools.EnumHelpers.ObjectToEnumValue<SolidCreationTypeEnum>(solidCreationTypeObject)
        ?? SolidCreationTypeEnum.NORMAL;
    
    for (int i = 0; i < objects.Count; i++)
    {
      ModelObject modelObject = objects[i];

      // Select is lazy, so the vertices are only read from the model when the BoundingBox
      // constructor consumes them.
      System.Collections.Generic.IEnumerable<Rhino.Geometry.Point3d> vertices
        = Tools.GeometryTekla2Rhino.GetVertices(modelObject, solidCreationType)
          .Select(p => Tools.GeometryHelper.GetRhinoPoint(p));
      
      if (computePlane)
      {
        Tekla.Structures.Model.Assembly? assembly = modelObject as Tekla.Structures.Model.Assembly;
        // For an assembly the main part's coordinate system is used, and any other object uses its
        // own. Once computePlane is set, plane is overwritten for every object.
        ModelObject modelObjectInAssembly = assembly?.GetMainPart() ?? modelObject;
        plane = Tools.GeometryHelper.GetRhinoPlane(modelObjectInAssembly.GetCoordinateSystem());
      }

      // The first transform maps world coordinates into the plane's local frame, so the box is
      // axis-aligned to that plane. For example, with plane WorldXY, vertices (0,0,0) and (2,1,3)
      // give min (0,0,0) and max (2,1,3).
      Transform changeBasisTransform = Transform.ChangeBasis(Plane.WorldXY, plane);
      Transform backTransform = Transform.ChangeBasis(plane, Plane.WorldXY);
      BoundingBox boundingBox = new BoundingBox(vertices, changeBasisTransform);
      Point3d min = boundingBox.Min;
      Point3d max = boundingBox.Max;
      // Min and max are mapped back to world coordinates so that Box(plane, points) can fit a box
      // in the plane that spans both corners.
      min.Transform(backTransform);
      max.Transform(backTransform);
      var box = new Box(plane, new[] { min, max });
      boundingBoxes.Add(box);
    }

    // The output list holds one box per input object, in input order.
    DA.SetDataList(Tools.ParamInfos.Box.Name, boundingBoxes);
  }
  
  public override GH_Exposure Exposure => GH_Exposure.hidden;
  protected override Bitmap Icon => Resources.BoundingBox;
}
