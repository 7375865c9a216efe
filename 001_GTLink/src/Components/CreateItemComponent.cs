/*
 * Grasshopper components that turn Rhino geometry, location planes, catalog shapes or existing
 * Tekla model objects into Tekla items. GetSolverInput reads the input trees and picks which tree
 * shapes the output. It converts geometry into faceted breps with the meshing settings and gives
 * each brep a generated shape name. It turns every location plane into a start/end point pair and
 * a rotation angle, then packs all of this into one BrepSolverInput. The internal-lines toggle and
 * meshing settings are kept through the menu and Write/Read. The steel and concrete subclasses
 * differ only in description, default attributes and icon.
 */
using GH_IO.Serialization;
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Point = Tekla.Structures.Geometry3d.Point;
using Plane = Rhino.Geometry.Plane;

namespace GTLink.Components
{
  public abstract class CreateItemBaseComponent : CreatePartComponent
  {
    /// <summary>
    /// Internal lines start hidden, but their menu item is enabled. The meshing helper is bound to
    /// this component so it can add its own menu items and persist its own settings.
    /// </summary>
    public CreateItemBaseComponent(GH_InstanceDescription info, PartAttributes defaultAttributes) : base(info, defaultAttributes)
    {
      _showInternalLines = false;
      _showInternalLinesEnabled = true;
      MeshingHelper = new GTLink.Tools.MeshingComponentHelper(this);
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);

      Menu_AppendItem(menu, GTLink.Tools.ParamInfos.ShowInternalLines.Name, ShowInternalLinesMenuItem_Clicked, _showInternalLinesEnabled, _showInternalLines).ToolTipText = GTLink.Tools.ParamInfos.ShowInternalLines.Description;
      Menu_AppendSeparator(menu);

      MeshingHelper.AppendAdditionalComponentMenuItems(menu);
    }

    protected override void AppendAdditionalBakingMenuItems(ToolStripDropDown menu)
    {
      // The enabled state comes from the last GetSolverInput run. It is false while geometry
      // drives the items and true when catalog shapes or planes do.
      Menu_AppendItem(menu, GTLink.Tools.ParamInfos.BakeToTeklaAndKeepShapeName.Name, BakeAndKeepShapeNameMenuItem_Clicked, _bakeAndKeepShapeNameMenuItemEnabled).ToolTipText = GTLink.Tools.ParamInfos.BakeToTeklaAndKeepShapeName.Description;
    }

    private void BakeAndKeepShapeNameMenuItem_Clicked(object sender, EventArgs e)
    {
      BakeToTeklaAndKeepShapeName();
    }

    public void BakeToTeklaAndKeepShapeName()
    {
      // The flag is read only inside GetSolverInput during this bake. While it is set, the catalog
      // shapes are not copied under new names.
      _isBakingKeepShapeNames = true;
      BakeToTekla();
      _isBakingKeepShapeNames = false;
    }

    protected override void DoBeforeBaking()
    {
      // Forces a fresh solve before the base baking step, so the solver inputs are rebuilt rather
      // than reused from the last preview.
      ExpireSolution(true);
      base.DoBeforeBaking();
    }

    private void ShowInternalLinesMenuItem_Clicked(object sender, EventArgs e)
    {
      // The undo event is recorded before the toggle, so undoing restores the previous value.
      RecordUndoEvent(GTLink.Tools.ParamInfos.ShowInternalLines.Name + " Changed");
      _showInternalLines = !_showInternalLines;
      ExpireSolution(true);
    }

    public override bool Write(GH_IWriter writer)
    {
      writer.SetBoolean(GTLink.Tools.ParamInfos.ShowInternalLines.Name, _showInternalLines);
      MeshingHelper.Write(writer);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      // If the key is missing, TryGetBoolean leaves the field unchanged, so the value set in the
      // constructor stays.
      reader.TryGetBoolean(GTLink.Tools.ParamInfos.ShowInternalLines.Name, ref _showInternalLines);
      MeshingHelper.Read(reader);
      return base.Read(reader);
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Both inputs are optional trees and are registered before the base parameters.
      pManager.AddGeometryParameter(GTLink.Tools.ParamInfos.ItemGeometry.Name, GTLink.Tools.ParamInfos.ItemGeometry.NickName, GTLink.Tools.ParamInfos.ItemGeometry.Description, GH_ParamAccess.tree);
      pManager[pManager.ParamCount - 1].Optional = true;
      pManager.AddGeometryParameter(GTLink.Tools.ParamInfos.ItemLocation.Name, GTLink.Tools.ParamInfos.ItemLocation.NickName, GTLink.Tools.ParamInfos.ItemLocation.Description, GH_ParamAccess.tree);
      pManager[pManager.ParamCount - 1].Optional = true;
      base.RegisterInputParams(pManager);

      ProfileParam.DefaultSourceType = typeof(ShapeCatalogComponent);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      RegisterModelObjectOutputParam(pManager, GTLink.Tools.ParamInfos.TeklaItem);
      base.RegisterOutputParams(pManager);
    }

    protected override SolverInputs GetSolverInput(IGH_DataAccess DA)
    {
      var paramBag = new SolverInputs(false, false);
      var itemsGHTypes = GetInputModelObjectGoos(DA);
      DA.GetDataTree(GTLink.Tools.ParamInfos.ItemGeometry.Name, out GH_Structure<IGH_GeometricGoo> GHtypes);
      DA.GetDataTree(GTLink.Tools.ParamInfos.ItemLocation.Name, out GH_Structure<IGH_GeometricGoo> planes);

      // Inputs count as empty only when geometry, locations and model objects are all absent.
      if (GHtypes.DataCount == 0 && planes.DataCount == 0 && itemsGHTypes == null)
      {
        paramBag.EmptyInputs = true;
      }

      // Priority for the output structure: model objects first, then geometry, then whichever of
      // shapes or planes has more items. For example, 3 shapes and 2 planes use the shape tree. A
      // tie uses the planes.
      if (itemsGHTypes is not null)
      {
        SetOutputStructure(itemsGHTypes);
      }
      else 
      {
        var shapesGHTypes = GetProfileGoos(DA);
        if (GHtypes.DataCount != 0)
        {
          if (shapesGHTypes is not null && shapesGHTypes.Any())
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "There are both geometries and shape profiles connected." +
              $" The shape profiles will be ignored, and the geometries will be inserted as items with randomly generated shape names." +
              $" To instead insert items from the provided shape profiles, disconnect the geometries." +
              $"\n\nTo create a new shape profile with a custom name, use the \"Create Shape\" component.");
          }
          SetOutputStructure(GHtypes);
          _bakeAndKeepShapeNameMenuItemEnabled = false;
        }
        else
        {
          if (shapesGHTypes is not null && shapesGHTypes.DataCount > planes.DataCount) { SetOutputStructure(shapesGHTypes); }
          else { SetOutputStructure(planes); }
          _bakeAndKeepShapeNameMenuItemEnabled = true;
        }
      }

      // Planes are flattened into one list whichever tree was chosen for the output.
      IList<Plane> planesList = GeometryRhino2Tekla.GetItemPlanes(planes.FlattenData());

      List<string> profiles = null;

      List<ShapeItem> shapeItems = null;

      if (GHtypes.DataCount != 0)
      {
        var goosList = GHtypes.FlattenData();
        if (planesList.Any())
        {
          // The geometry is duplicated before it is transformed, so the upstream goo is left
          // unchanged. Item i is placed with the plane that ElementAtOrLast returns for index i.
          goosList = goosList.Select(g => g.DuplicateGeometry()).ToList();
          for (int i = 0; i < goosList.Count; i++)
          {
            var plane = planesList.ElementAtOrLast(i);
            goosList[i] = GeometryHelper.TransformGeometry(goosList[i], plane);
          }
        }
        else if(itemsGHTypes is null)
        {
          // With neither planes nor model objects, one WorldXY plane gives the geometry a single
          // placement.
          planesList.Add(Plane.WorldXY);
        }

        var meshingParameters = MeshingHelper.GetMeshingParameters();
        // Null breps are dropped, so this list can be shorter than the input; the count check
        // below relies on that.
        var shapeBreps = GeometryRhino2Tekla.GetFacetedBreps(goosList, out var messages, meshingParameters).Where(b => b != null).ToList();

        foreach (var msg in messages.Where(w => !String.IsNullOrWhiteSpace(w)))
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, msg);
        }

        if (shapeBreps.Count != GHtypes.DataCount)
        {
          if (!shapeBreps.Any())
          {
            // A null first item is treated as missing input. Otherwise the geometry exists but
            // could not be meshed, and no solver input is returned at all.
            if (GHtypes.FirstOrDefault() == null)
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"The input data for {GTLink.Tools.ParamInfos.ItemGeometry.Name} is null or invalid.");
              paramBag.EmptyInputs = true;
            }
            else
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Unable to extract valid meshes from the provided geometry. Try to refine the meshing of input geometry using meshing components before connecting it.");
              paramBag.BadInputs = true;
              return null;
            }
          }
          else
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Not all provided geometry could be converted to valid meshes.");
          }
        }

        string shortGuid;
        // The hash seed sets how stable the names are. With an external trigger it combines both
        // GUIDs, baking uses a fresh GUID for each bake, and a normal solve reuses the instance
        // GUID so names persist across solves.
        if (ExternalTrigger)
        {
          shortGuid = GuidHandler.GetHash(InstanceGuid.ToString() + ExternalTriggerInstanceGuid);
        }
        else if (IsBaking)
        {
          shortGuid = GuidHandler.GetHash(Guid.NewGuid());
        }
        else
        {
          shortGuid = GuidHandler.GetHash(InstanceGuid);
        }

        // Names take the form underscore, hash, underscore, index. With hash h and three breps
        // they are "_h_0", "_h_1" and "_h_2". The indices count the filtered breps.
        profiles = shapeBreps.Select((b, i) => "_" + shortGuid + "_" + i.ToString()).ToList();
        shapeItems = shapeBreps.Select((b, i) => new ShapeItem()
        {
          Name = profiles[i],
          ShapeFacetedBrep = b,
          UpAxis = ShapeUpAxis.Z_Axis
        }).ToList();
      }

      // Each plane becomes a start point at its origin and an end point along its X axis. A zero X
      // axis yields a null end point.
      var modelEndPoints = planesList
        .Select(plane =>
        {
          Point startPt = GeometryHelper.GetTeklaPoint(plane.Origin);
          var xAxisVec = plane.XAxis;

          if (xAxisVec.IsZero)
          {
            return new Tuple<Point, Point>(startPt, null);
          }
          else
          {
            var localX = GeometryHelper.GetTeklaVector(plane.XAxis);

            // Short axes are stretched so the two points stay well apart. An X axis of length 1
            // puts the end point 1000 units from the origin.
            if (localX.GetLength() < 10)
            {
              localX.Normalize(1000);
            }

            Point endPt = startPt + localX;

            return new Tuple<Point, Point>(startPt, endPt);
          }
        })
        .ToList();

      var rotations = planesList
        .Select(plane => {
          // A zero Z axis gives a null rotation. An infinite or NaN angle falls back to 0 so that
          // only finite values reach the solver.
          double? angle = null;
          var xAxisVec = plane.XAxis;
          var zAxisVec = plane.ZAxis;
          if (!zAxisVec.IsZero)
          {
            angle = GeometryHelper.GetNeededTeklaRotationAngleDeg(xAxisVec, zAxisVec);

            if (angle == double.NegativeInfinity || angle == double.PositiveInfinity || double.IsNaN(angle.Value))
            {
              angle = 0;
            }
          }
          return angle;
        })
        .ToList();

      var brepBakeParams = new BrepSolverInput()
      {
        ModelObjects = itemsGHTypes != null ? itemsGHTypes.Select(g => g.Value).ToList() : null,
        ShapeItems = shapeItems,
        EndpointsCollection = modelEndPoints,
        Rotations = rotations,
        Profiles = profiles,
        AllEdgesVisible = _showInternalLines
      };

      SetPartSolverInputAttributes(DA, brepBakeParams);

      // Shape items exist only when geometry was converted. Without them the items use catalog
      // profiles or the default profile.
      bool needsNewShapes = shapeItems == null;

      // An ordinary bake of catalog-based items copies each referenced shape under a new unique
      // name. The keep-names bake skips this and uses the original names.
      if (IsBaking && !_isBakingKeepShapeNames && needsNewShapes)
      {
        IList<string> shapeNames;
        if (brepBakeParams.Profiles is not null && brepBakeParams.Profiles.Any())
        {
          shapeNames = brepBakeParams.Profiles;
        }
        else
        {
          // Without profile names, the default attributes' profile is the only shape to copy.
          IList<string> psuedoList = new[] { _defaultAttributes.Profile };
          shapeNames = psuedoList;
        }

        string bakedShortGuid = GuidHandler.GetHash(Guid.NewGuid());

        List<string> profilesAlt = Enumerable.Range(0, shapeNames.Count)
          .Select(i => "_" + bakedShortGuid + "_" + i.ToString())
          .ToList();

        var shapeItemsAlt = new List<ShapeItem>();
        for (int i = 0; i < shapeNames.Count; i++)
        {

          var name = shapeNames[i];
          var newShapeName = profilesAlt[i];

          var sectionCatalog = new ShapeItem()
          {
            Name = name,
          };

          // Select loads the catalog shape by name. Names it cannot load are skipped, so
          // shapeItemsAlt can end up shorter than profilesAlt.
          if (sectionCatalog.Select())
          {
            // Copies use the Y axis as up, while shapes built from geometry above use the Z axis.
            var newSectionCatalog = new ShapeItem()
            {
              Name = newShapeName,
              ShapeFacetedBrep = sectionCatalog.ShapeFacetedBrep,
              UpAxis = ShapeUpAxis.Y_Axis
            };

            shapeItemsAlt.Add(newSectionCatalog);
          }
        }

        // Both lists are replaced together, so the profiles point at the copied shape names.
        brepBakeParams.Profiles = profilesAlt;
        brepBakeParams.ShapeItems = shapeItemsAlt;
      }

      paramBag.Add(brepBakeParams);

      return paramBag;
    }

    /// <summary>
    /// Set only for the duration of BakeToTeklaAndKeepShapeName.
    /// </summary>
    private bool _isBakingKeepShapeNames = false;
    private bool _bakeAndKeepShapeNameMenuItemEnabled = false;
    /// <summary>
    /// Items always expose the deforming-attributes input.
    /// </summary>
    override public bool ShowDeformingAttributesInput
    {
      get => true;
    }

    /// <summary>
    /// Persisted through Write/Read and passed to the solver as AllEdgesVisible.
    /// </summary>
    private bool _showInternalLines;
    private bool _showInternalLinesEnabled;

    GTLink.Tools.MeshingComponentHelper MeshingHelper;

  }

  /// <summary>
  /// Steel variant, using the steel item description, defaults and icon.
  /// </summary>
  public class CreateSteelItemComponent : CreateItemBaseComponent
  {
    public CreateSteelItemComponent() : base(GTLink.Tools.ParamInfos.CreateItemComponent, GTLink.Tools.DefaultAttributes.SteelItem) { }
    public override GH_Exposure Exposure => GH_Exposure.primary;
    protected override Bitmap Icon => GTLink.Properties.Resources.SteelItem;
  }
  /// <summary>
  /// Concrete variant, using the concrete item description, defaults and icon.
  /// </summary>
  public class CreateConcreteItemComponent : CreateItemBaseComponent
  {
    public CreateConcreteItemComponent() : base(GTLink.Tools.ParamInfos.CreateConcreteItemComponent, GTLink.Tools.DefaultAttributes.ConcreteItem) { }
    public override GH_Exposure Exposure => GH_Exposure.primary;
    protected override Bitmap Icon => GTLink.Properties.Resources.ConcreteItem;
  }
}
