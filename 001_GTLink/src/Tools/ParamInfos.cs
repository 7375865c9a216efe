/*
 * Builds a catalogue of shared description objects, each made from a display title plus either an
 * icon from Resources, a short code, or a longer sentence, and exposes them as public static
 * fields that other code reads by name. No method runs here: every member is set by its own field
 * initializer, so all of them are built together during the class's static initialization, and
 * each Resources image is read once at that point and kept. Titles with icons come first, followed
 * by settings entries, then parameter entries with short codes, and finally project, base point
 * and bolt entries. No call order is needed, but an exception from any initializer leaves the
 * whole class unusable. Because the class is partial, every field name here must stay unique
 * across all of its parts.
 */
#region references
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Linq;
using GTLink.Properties;
#endregion

namespace GTLink.Tools
{
    public static partial class ParamInfos
    {
        #region TeklaLink         

        /// <summary>
        /// Passes a title and an icon but no short code. Most command-style entries above the
        /// Params group use this same title-plus-image form. The declaration breaks before the
        /// equals sign rather than after it, which only affects layout.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaLinkControl
            = new GH_InstanceDescription("Tekla Link Control", Resources.TeklaLinkControlGrayIcon);
        /// <summary>
        /// Uses the same FeedbackIcon_Gray resource as GiveFeedback in the settings group, so
        /// swapping that image in Resources changes both entries at once.
        /// </summary>
        public static readonly GH_InstanceDescription FeedbackComponent
       = new GH_InstanceDescription("Provide Feedback", Resources.FeedbackIcon_Gray);

        #endregion

        #region Components

        /// <summary>
        /// This group opens with entries that pass only a title and no image. The text "Tekla Model
        /// Object" is also used by TeklaModelObject further down, so a search by display text finds
        /// two separate fields.
        /// </summary>
        public static readonly GH_InstanceDescription ModelObjectParam =
            new GH_InstanceDescription("Tekla Model Object");
        /// <summary>
        /// "Tekla Beam" is repeated by TeklaBeam and by TeklaBeamInput, which adds
        /// CreateBeamGrayIcon. That makes three objects carrying the same title, and code chooses
        /// between them only by field name.
        /// </summary>
        public static readonly GH_InstanceDescription BeamParam =
            new GH_InstanceDescription("Tekla Beam");
        /// <summary>
        /// Shares its title with TeklaPlate and with TeklaPlateInput, which adds the CreatePlate
        /// image, following the same three-way pattern as the beam entries.
        /// </summary>
        public static readonly GH_InstanceDescription PlateParam =
        new GH_InstanceDescription("Tekla Plate");
        /// <summary>
        /// Same title as TeklaItem in the Param group. Each of the two field initializers builds
        /// its own object.
        /// </summary>
        public static readonly GH_InstanceDescription ItemParam =
            new GH_InstanceDescription("Tekla Item");
        /// <summary>
        /// "Tekla Rebar" appears only here. The rebar fields in the Param group use the narrower
        /// titles Single Rebar, Rebar Group and Rebar Set.
        /// </summary>
        public static readonly GH_InstanceDescription RebarParam =
            new GH_InstanceDescription("Tekla Rebar");
        /// <summary>
        /// Repeats the title of TeklaComponent. Renaming the text in one place leaves the other
        /// unchanged.
        /// </summary>
        public static readonly GH_InstanceDescription ComponentParam =
            new GH_InstanceDescription("Tekla Component");
        /// <summary>
        /// Same title as TeklaPoint near the start of the Param group.
        /// </summary>
        public static readonly GH_InstanceDescription PointParam =
            new GH_InstanceDescription("Tekla Point");
        /// <summary>
        /// Line, polyline and face entries each pass a single title string with no image, like the
        /// rest of this run.
        /// </summary>
        public static readonly GH_InstanceDescription LineParam =
            new GH_InstanceDescription("Tekla Line");
        public static readonly GH_InstanceDescription PolylineParam =
            new GH_InstanceDescription("Tekla Polyline");
        public static readonly GH_InstanceDescription FaceParam =
            new GH_InstanceDescription("Tekla Face");

        /// <summary>
        /// The six Control entries from here down all put "Control" in both the field name and the
        /// title, and none of them pass an image.
        /// </summary>
        public static readonly GH_InstanceDescription ControlArcParam =
            new GH_InstanceDescription("Tekla Control Arc");
        public static readonly GH_InstanceDescription ControlCircleParam =
            new GH_InstanceDescription("Tekla Control Circle");
        public static readonly GH_InstanceDescription ControlLineParam =
            new GH_InstanceDescription("Tekla Control Line");
        public static readonly GH_InstanceDescription ControlPlaneParam =
            new GH_InstanceDescription("Tekla Control Plane");
        public static readonly GH_InstanceDescription ControlPointParam =
            new GH_InstanceDescription("Tekla Control Point");
        public static readonly GH_InstanceDescription ControlPolycurveParam =
            new GH_InstanceDescription("Tekla Control Polycurve");

        /// <summary>
        /// The field name ends in Object while the title reads "Tekla Control Curve". Code refers
        /// to the field name, and users see the title.
        /// </summary>
        public static readonly GH_InstanceDescription ControlObjectParam =
            new GH_InstanceDescription("Tekla Control Curve");

        #region Create

        /// <summary>
        /// CreateBeamGrayIcon is passed here, to the 2Pt and column entries below, and to
        /// TeklaBeamInput. A change to that resource therefore reaches all four fields.
        /// </summary>
        public static readonly GH_InstanceDescription CreateSteelBeamComponent =
            new GH_InstanceDescription("Create Steel Beam", Resources.CreateBeamGrayIcon);
        /// <summary>
        /// Differs from CreateSteelBeamComponent only in its title suffix " 2Pt". The image
        /// argument is identical.
        /// </summary>
        public static readonly GH_InstanceDescription CreateSteelBeam2PtComponent =
            new GH_InstanceDescription("Create Steel Beam 2Pt", Resources.CreateBeamGrayIcon);
        public static readonly GH_InstanceDescription CreateSteelColumnComponent =
            new GH_InstanceDescription("Create Steel Column", Resources.CreateBeamGrayIcon);
        /// <summary>
        /// The resource name CreatePlate has no Gray suffix. TeklaPlateInput passes the same
        /// resource.
        /// </summary>
        public static readonly GH_InstanceDescription CreatePlateComponent =
            new GH_InstanceDescription("Create Plate", Resources.CreatePlate);
        /// <summary>
        /// The bent and lofted plate entries each pass a resource of their own, so their images are
        /// independent of the flat plate image.
        /// </summary>
        public static readonly GH_InstanceDescription CreateBentPlateComponent =
            new GH_InstanceDescription("Create Bent Plate", Resources.CreateBentPlate);
        public static readonly GH_InstanceDescription CreateLoftedPlateComponent =
            new GH_InstanceDescription("Create Lofted Plate", Resources.CreateLoftedPlate);

        public static readonly GH_InstanceDescription CreateItemComponent =
            new GH_InstanceDescription("Create Item", Resources.CreateItemGrayIcon);
        /// <summary>
        /// The title says "Bolt Group" while the field says Bolt. ModifyBoltComponent further down
        /// uses a different resource, ModifyBoltGroup.
        /// </summary>
        public static readonly GH_InstanceDescription CreateBoltComponent =
            new GH_InstanceDescription("Create Bolt Group", Resources.CreateBoltGroup);

        /// <summary>
        /// CreateAssemblyGrayIcon is passed by four fields: this one, ExtrudeBeamsComponent,
        /// CreateCastUnitComponent and AddToAssemblyComponent.
        /// </summary>
        public static readonly GH_InstanceDescription CreateAssemblyComponent =
            new GH_InstanceDescription("Create Assembly", Resources.CreateAssemblyGrayIcon);
        public static readonly GH_InstanceDescription CreateWeldComponent =
            new GH_InstanceDescription("Create Weld", Resources.CreateWeldGray);

        /// <summary>
        /// CreateCBeamGrayIcon is shared with the concrete 2Pt entry. The concrete column entry
        /// just below uses its own CreateCColumnGrayIcon.
        /// </summary>
        public static readonly GH_InstanceDescription CreateConcreteBeamComponent =
            new GH_InstanceDescription("Create Concrete Beam", Resources.CreateCBeamGrayIcon);
        public static readonly GH_InstanceDescription CreateConcreteBeam2PtComponent =
            new GH_InstanceDescription("Create Concrete Beam 2Pt", Resources.CreateCBeamGrayIcon);
        public static readonly GH_InstanceDescription CreateConcreteColumnComponent =
            new GH_InstanceDescription("Create Concrete Column", Resources.CreateCColumnGrayIcon);
        /// <summary>
        /// Panel and slab entries each have a distinct image, while the two footing entries below
        /// share one.
        /// </summary>
        public static readonly GH_InstanceDescription CreatePanelComponent =
            new GH_InstanceDescription("Create Panel", Resources.CreateCPanelGrayIcon);
        public static readonly GH_InstanceDescription CreateSlabComponent =
            new GH_InstanceDescription("Create Slab", Resources.CreateCSlabGrayIcon);
        public static readonly GH_InstanceDescription CreateLoftedSlabComponent =
            new GH_InstanceDescription("Create Lofted Slab", Resources.CreateCLoftedSlabGray);
        /// <summary>
        /// CreateCFootingGrayIcon is passed by both the pad footing and strip footing entries.
        /// </summary>
        public static readonly GH_InstanceDescription CreatePadFootingComponent =
            new GH_InstanceDescription("Create Pad Footing", Resources.CreateCFootingGrayIcon);
        public static readonly GH_InstanceDescription CreateStripFootingComponent =
            new GH_InstanceDescription("Create Strip Footing", Resources.CreateCFootingGrayIcon);
        public static readonly GH_InstanceDescription CreateConcreteItemComponent =
            new GH_InstanceDescription("Create Concrete Item", Resources.CreateCItemGrayIcon);

        /// <summary>
        /// All six rebar creation entries, from single rebar through property modifier, pass
        /// CreateRebarGroupGray, so they differ only by title.
        /// </summary>
        public static readonly GH_InstanceDescription CreateSingleRebarComponent =
            new GH_InstanceDescription("Create Single Rebar", Resources.CreateRebarGroupGray);
        public static readonly GH_InstanceDescription CreateRebarGroupComponent =
            new GH_InstanceDescription("Create Rebar Group", Resources.CreateRebarGroupGray);
        public static readonly GH_InstanceDescription CreateRebarSetComponent =
            new GH_InstanceDescription("Create Rebar Set", Resources.CreateRebarGroupGray);
        /// <summary>
        /// The titles for the end detail, splitter and property modifier entries each begin with
        /// "Create Rebar Set", followed by the name of the part.
        /// </summary>
        public static readonly GH_InstanceDescription CreateRebarSetEndDetailComponent =
            new GH_InstanceDescription("Create Rebar Set End Detail", Resources.CreateRebarGroupGray);
        public static readonly GH_InstanceDescription CreateRebarSetSplitterComponent =
            new GH_InstanceDescription("Create Rebar Set Splitter", Resources.CreateRebarGroupGray);
        public static readonly GH_InstanceDescription CreateRebarSetPropertyModifierComponent =
            new GH_InstanceDescription("Create Rebar Set Property Modifier", Resources.CreateRebarGroupGray);

        /// <summary>
        /// Placed among the create entries and reuses the assembly image, even though its title is
        /// about extruding beams.
        /// </summary>
        public static readonly GH_InstanceDescription ExtrudeBeamsComponent =
        new GH_InstanceDescription("Extrude Beams", Resources.CreateAssemblyGrayIcon);
        public static readonly GH_InstanceDescription CreateCastUnitComponent =
            new GH_InstanceDescription("Create Cast Unit", Resources.CreateAssemblyGrayIcon);


        /// <summary>
        /// The boolean, cut and chamfer entries each pass a dedicated resource.
        /// </summary>
        public static readonly GH_InstanceDescription BooleanAddComponent =
            new GH_InstanceDescription("Boolean Add", Resources.BooleanAddGray);
        public static readonly GH_InstanceDescription BooleanCutComponent =
            new GH_InstanceDescription("Boolean Cut", Resources.BooleanCutGray);
        /// <summary>
        /// The field name says CutPlane, but the title shown is "Cut With Plane".
        /// </summary>
        public static readonly GH_InstanceDescription CutPlaneComponent =
            new GH_InstanceDescription("Cut With Plane", Resources.CutWithPlaneGray);

        public static readonly GH_InstanceDescription SplitBeamComponent =
            new GH_InstanceDescription("Split Beams", Resources.SplitBeamsGray);
        public static readonly GH_InstanceDescription CornerChamferComponent =
            new GH_InstanceDescription("Create Corner Chamfer", Resources.CreateCornerChamferGray);
        /// <summary>
        /// CreateEdgeChamferGray is also passed by TeklaEdgeChamfer in the Param group, so that
        /// parameter carries an image too.
        /// </summary>
        public static readonly GH_InstanceDescription EdgeChamferComponent =
            new GH_InstanceDescription("Create Edge Chamfer", Resources.CreateEdgeChamferGray);

        /// <summary>
        /// FittingGray is reused by TeklaFitting in the Booleans group.
        /// </summary>
        public static readonly GH_InstanceDescription FittingComponent =
            new GH_InstanceDescription("Fitting", Resources.FittingGray);


        public static readonly GH_InstanceDescription AddToAssemblyComponent =
            new GH_InstanceDescription("Add To Assembly", Resources.CreateAssemblyGrayIcon);

        #endregion

        #region CreateComponent

        /// <summary>
        /// Three entries share CreateComponentGray and differ only in title: " Expanded", no
        /// suffix, and " OLD".
        /// </summary>
        public static readonly GH_InstanceDescription CreateComponentComponentExpanded =
           new GH_InstanceDescription("Create Component Expanded", Resources.CreateComponentGray);
        public static readonly GH_InstanceDescription CreateComponentComponent =
            new GH_InstanceDescription("Create Component", Resources.CreateComponentGray);
        public static readonly GH_InstanceDescription CreateComponentComponentOLD =
            new GH_InstanceDescription("Create Component OLD", Resources.CreateComponentGray);
        /// <summary>
        /// The grid and grid plane entries each pass their own resource.
        /// </summary>
        public static readonly GH_InstanceDescription CreateGridComponent =
            new GH_InstanceDescription("Create Grid", Resources.CreateGridGray);
        public static readonly GH_InstanceDescription CreateGridPlaneComponent =
            new GH_InstanceDescription("Create Grid Plane", Resources.CreateGridPlaneGray);

        /// <summary>
        /// Create and set base point each carry their own image, CreateBasePointGray and
        /// SetBasePointGray.
        /// </summary>
        public static readonly GH_InstanceDescription CreateBasePointComponent =
            new GH_InstanceDescription("Create Base Point", Resources.CreateBasePointGray);
        public static readonly GH_InstanceDescription SetBasePointComponent =
            new GH_InstanceDescription("Set Base Point", Resources.SetBasePointGray);

        /// <summary>
        /// The construction object, surface treatment and surface object entries each pass a
        /// distinct resource.
        /// </summary>
        public static readonly GH_InstanceDescription CreateConstructionObjectComponent =
            new GH_InstanceDescription("Create Construction Object", Resources.CreateConstructionObjectGray);
        public static readonly GH_InstanceDescription CreateSurfaceTreatmentComponent =
            new GH_InstanceDescription("Create Surface Treatment", Resources.CreateSurfaceTreatmentGray);
        public static readonly GH_InstanceDescription CreateSurfaceObjectComponent =
            new GH_InstanceDescription("Create Surface Object", Resources.CreateSurfaceObjectGray);

        /// <summary>
        /// Each of the six display entries passes its own resource, with names that mirror the
        /// title, such as PointDisplayGray for "Point Display".
        /// </summary>
        public static readonly GH_InstanceDescription PointDisplayComponent =
           new GH_InstanceDescription("Point Display", Resources.PointDisplayGray);
        public static readonly GH_InstanceDescription TextDisplayComponent =
            new GH_InstanceDescription("Text Display", Resources.TextDisplayGray);
        public static readonly GH_InstanceDescription PolylineDisplayComponent =
            new GH_InstanceDescription("Polyline Display", Resources.PolylineDisplayGray);
        public static readonly GH_InstanceDescription MeshDisplayComponent =
            new GH_InstanceDescription("Mesh Display", Resources.MeshDisplayGray);
        public static readonly GH_InstanceDescription ColorDisplayComponent =
            new GH_InstanceDescription("Color Display", Resources.ColorDisplayGray);
        public static readonly GH_InstanceDescription DistanceDisplayComponent =
            new GH_InstanceDescription("Distance Display", Resources.DistanceDisplayGray);

        #endregion

        #region Catalogs

        /// <summary>
        /// The catalog entries pass their own images. BoltCatalogComponent sits apart from this
        /// group, further down, but regions do not change how the code compiles.
        /// </summary>
        public static readonly GH_InstanceDescription ProfileCatalogComponent =
            new GH_InstanceDescription("Profile Catalog", Resources.ProfileCatalogGray);
        public static readonly GH_InstanceDescription MaterialCatalogComponent =
            new GH_InstanceDescription("Material Catalog", Resources.MaterialCatalogGray);
        public static readonly GH_InstanceDescription ShapeCatalogComponent =
            new GH_InstanceDescription("Shape Catalog", Resources.ShapeCatalogGray);
        public static readonly GH_InstanceDescription ComponentCatalogComponent =
            new GH_InstanceDescription("Component Catalog", Resources.ComponentCatalogGray);
        /// <summary>
        /// The field name is spelled as it stands, while the title reads "Reinforcement Catalog"
        /// and the image is BarGrade_Catalog_open_Gray.
        /// </summary>
        public static readonly GH_InstanceDescription ReinfocementCatalogComponent =
            new GH_InstanceDescription("Reinforcement Catalog", Resources.BarGrade_Catalog_open_Gray);
        /// <summary>
        /// Its title is "Object Property", not a catalog name, even though the field sits in the
        /// Catalogs group.
        /// </summary>
        public static readonly GH_InstanceDescription PropertyCatalogComponent =
            new GH_InstanceDescription("Object Property", Resources.ObjectPropertyGray);

        public static readonly GH_InstanceDescription PhaseCatalogComponent =
            new GH_InstanceDescription("Phase Catalog", Resources.PhaseCatalogGray);

        #endregion

        #region Attributes        

        /// <summary>
        /// ExpandPartAttributesGray, used by the next field, is also passed by ExpandUDAsComponent,
        /// ExpandObjectPropertiesComponent and GetFilterExpressionComponent, which is four fields
        /// in all.
        /// </summary>
        public static readonly GH_InstanceDescription PartAttributesComponent =
            new GH_InstanceDescription("Part Attributes", Resources.SetPartAttributesGray);
        public static readonly GH_InstanceDescription ExpandPartAttributesComponent =
            new GH_InstanceDescription("Expand Part Attributes", Resources.ExpandPartAttributesGray);

        /// <summary>
        /// SetComponentAttributesGray is also passed by the ComponentAttributes parameter entry,
        /// which adds a short code.
        /// </summary>
        public static readonly GH_InstanceDescription SetComponentAttributeComponent =
            new GH_InstanceDescription("Set Component Attribute", Resources.SetComponentAttributesGray);

        /// <summary>
        /// Set Phase and Get Phase pass separate images, SetPhaseGray and GetPhaseGray.
        /// </summary>
        public static readonly GH_InstanceDescription SetPhaseComponent =
            new GH_InstanceDescription("Set Phase", Resources.SetPhaseGray);

        /// <summary>
        /// ConstructUDAGray is reused by the UDAInput parameter entry, together with its "UDA"
        /// short code.
        /// </summary>
        public static readonly GH_InstanceDescription ConstructUDAComponent =
            new GH_InstanceDescription("Construct UDA", Resources.ConstructUDAGray);
        public static readonly GH_InstanceDescription SetUDAComponent =
            new GH_InstanceDescription("Set UDA", Resources.SetUDAGray);

        /// <summary>
        /// The resources GetUDAValue and GetAllUDAs have no Gray suffix, unlike most images in this
        /// class.
        /// </summary>
        public static readonly GH_InstanceDescription GetUDAValueComponent =
            new GH_InstanceDescription("Get UDA Value", Resources.GetUDAValue);
        public static readonly GH_InstanceDescription GetAllUDAsComponent =
            new GH_InstanceDescription("Get All UDAs", Resources.GetAllUDAs);

        public static readonly GH_InstanceDescription GetReportPropertyComponent =
            new GH_InstanceDescription("Get Report Property", Resources.GetReportPropertyGray);

        public static readonly GH_InstanceDescription GetPhaseComponent =
            new GH_InstanceDescription("Get Phase", Resources.GetPhaseGray);

        public static readonly GH_InstanceDescription ExpandUDAsComponent =
            new GH_InstanceDescription("Expand UDAs", Resources.ExpandPartAttributesGray);

        public static readonly GH_InstanceDescription ExpandObjectPropertiesComponent =
            new GH_InstanceDescription("Expand Object Properties", Resources.ExpandPartAttributesGray);

        #endregion

        #region AttributesObjectPipeline

        /// <summary>
        /// ObjectPipelineIcon_Gray is also passed by RunPipelineComponent in the Pipeline group.
        /// </summary>
        public static readonly GH_InstanceDescription ObjectPipeline =
            new GH_InstanceDescription("Object Pipeline", Resources.ObjectPipelineIcon_Gray);

        /// <summary>
        /// Shares GetModelObjectGrayIcon with GetModelObjectComponent. The title spells GUID in
        /// capitals.
        /// </summary>
        public static readonly GH_InstanceDescription GetObjectByGuid =
            new GH_InstanceDescription("Get Object By GUID", Resources.GetModelObjectGrayIcon);

        public static readonly GH_InstanceDescription GetAssemblyComponent =
           new GH_InstanceDescription("Get Assembly", Resources.GetAssemblySmallGray);
        public static readonly GH_InstanceDescription GetCoordinateSystemComponent =
            new GH_InstanceDescription("Get Coordinate System", Resources.GetCoordinateSystemSmallGray);

        /// <summary>
        /// The father and children entries carry GetFatherOfThisGray and GetChildren_Gray.
        /// </summary>
        public static readonly GH_InstanceDescription GetFatherComponent =
                new GH_InstanceDescription("Get Father", Resources.GetFatherOfThisGray);
        public static readonly GH_InstanceDescription GetChildrenComponent =
            new GH_InstanceDescription("Get Children", Resources.GetChildren_Gray);

        /// <summary>
        /// Auto Value List has its own AutoValueListGray image.
        /// </summary>
        public static readonly GH_InstanceDescription AutoValueListComponent =
            new GH_InstanceDescription("Auto Value List", Resources.AutoValueListGray);

        #endregion

        #region Attributes Values

        /// <summary>
        /// Position and Expand Position share PositionCombinedGrey. That resource spells Grey with
        /// an e, so a lookup by name has to match that spelling.
        /// </summary>
        public static readonly GH_InstanceDescription PositionComponent =
            new GH_InstanceDescription("Position", Resources.PositionCombinedGrey);
        public static readonly GH_InstanceDescription ExpandPositionComponent =
            new GH_InstanceDescription("Expand Position", Resources.PositionCombinedGrey);

        /// <summary>
        /// Calculate Rotation has a dedicated image.
        /// </summary>
        public static readonly GH_InstanceDescription CalculateRotationComponent =
            new GH_InstanceDescription("Calculate Rotation", Resources.CalculateRotationGray);

        /// <summary>
        /// The numbering entry and its Expand counterpart pass the same NumberingAttributesGray.
        /// The deforming pair below shares DeformingAttributesGray in the same way.
        /// </summary>
        public static readonly GH_InstanceDescription NumberingAttributesComponent =
            new GH_InstanceDescription("Numbering Attributes", Resources.NumberingAttributesGray);
        public static readonly GH_InstanceDescription ExpandNumberingAttributesComponent =
            new GH_InstanceDescription("Expand Numbering Attributes", Resources.NumberingAttributesGray);

        public static readonly GH_InstanceDescription DeformingAttributesComponent =
            new GH_InstanceDescription("Deforming Attributes", Resources.DeformingAttributesGray);
        public static readonly GH_InstanceDescription ExpandDeformingAttributesComponent =
            new GH_InstanceDescription("Expand Deforming Attributes", Resources.DeformingAttributesGray);

        #endregion

        #region Attributes Rebar

        /// <summary>
        /// Rebar and Rebar Group attributes both pass RebarAttributesGray.
        /// </summary>
        public static readonly GH_InstanceDescription RebarAttributesComponent =
            new GH_InstanceDescription("Rebar Attributes", Resources.RebarAttributesGray);
        public static readonly GH_InstanceDescription RebarGroupAttributesComponent =
            new GH_InstanceDescription("Rebar Group Attributes", Resources.RebarAttributesGray);
        /// <summary>
        /// The singular and plural hook entries pass different resources. The plural one is named
        /// HooksAttriubtesGray, spelled as it stands.
        /// </summary>
        public static readonly GH_InstanceDescription HookAttributesComponent =
            new GH_InstanceDescription("Hook Attributes", Resources.HookAttributesGray);
        public static readonly GH_InstanceDescription HooksAttributesComponent =
            new GH_InstanceDescription("Hooks Attributes", Resources.HooksAttriubtesGray);
        public static readonly GH_InstanceDescription CoverAttributesComponent =
            new GH_InstanceDescription("Cover Attributes", Resources.CoverAttributesGray);
        public static readonly GH_InstanceDescription SurfaceAttributesComponent =
            new GH_InstanceDescription("Surface Attributes", Resources.SurfaceAttributesGray);
        public static readonly GH_InstanceDescription GuidelineAttributesComponent =
            new GH_InstanceDescription("Guideline Attributes", Resources.GuidelineAttributeGray);
        /// <summary>
        /// Its title "End Detail Attributes" is identical to that of EndDetailAttributesComponent
        /// below. The two are told apart only by image: RebarEndDetailsAttributesGray here,
        /// AttributesCrankingBarGray there.
        /// </summary>
        public static readonly GH_InstanceDescription RebarSetEndDetailModifierAttributesComponent =
            new GH_InstanceDescription("End Detail Attributes", Resources.RebarEndDetailsAttributesGray);

        /// <summary>
        /// AttributesCrankingBarGray is passed here and by EndDetailAttributesComponent.
        /// </summary>
        public static readonly GH_InstanceDescription CrankingAttributesComponent =
            new GH_InstanceDescription("Cranking Attributes", Resources.AttributesCrankingBarGray);
        /// <summary>
        /// The lapping, splitter and property modifier attribute entries each have their own image.
        /// </summary>
        public static readonly GH_InstanceDescription LappingAttributesComponent =
            new GH_InstanceDescription("Lapping Attributes", Resources.AttributesLappingBarGray);
        public static readonly GH_InstanceDescription SplitterAttributesComponent =
            new GH_InstanceDescription("Splitter Attributes", Resources.AttributesSplitterBarGray);
        public static readonly GH_InstanceDescription PropertyModifierAttributesComponent =
            new GH_InstanceDescription("Property Modifier Attributes", Resources.PropertyModifierAttributesGray);
        
        /// <summary>
        /// Same title as RebarSetEndDetailModifierAttributesComponent and as the
        /// EndDetailAttributes parameter, which adds "EDA" as a short code.
        /// </summary>
        public static readonly GH_InstanceDescription EndDetailAttributesComponent =
            new GH_InstanceDescription("End Detail Attributes", Resources.AttributesCrankingBarGray);
        public static readonly GH_InstanceDescription WeldCommonAttributesComponent =
            new GH_InstanceDescription("Weld Common Attributes", Resources.WeldCommonAttributesGray);
        public static readonly GH_InstanceDescription WeldAttributesComponent =
            new GH_InstanceDescription("Weld Attributes", Resources.WeldAttributesGray);
        /// <summary>
        /// The title "Weld TailInformation Attributes" has no space between Tail and Information.
        /// The WeldTailInformationAttributes parameter text does have one, so a search for one
        /// spelling will not find the other.
        /// </summary>
        public static readonly GH_InstanceDescription WeldTailInformationAttributesComponent =
            new GH_InstanceDescription("Weld TailInformation Attributes", Resources.WeldTailInformationAttributesGray);

        /// <summary>
        /// Chamfer Attributes has its own resource, ChamferAttributesGray.
        /// </summary>
        public static readonly GH_InstanceDescription ChamferAttributesComponent =
            new GH_InstanceDescription("Chamfer Attributes", Resources.ChamferAttributesGray);

        #endregion

        #region Get

        /// <summary>
        /// ComponentInputGray is also passed by ComponentInputInput, which adds the short code "I".
        /// </summary>
        public static readonly GH_InstanceDescription ComponentInputComponent =
            new GH_InstanceDescription("Component Input", Resources.ComponentInputGray);

        /// <summary>
        /// The beam and plate deconstruct entries pass Gray resources.
        /// </summary>
        public static readonly GH_InstanceDescription DeconstructBeamComponent =
            new GH_InstanceDescription("Deconstruct Beam", Resources.DeconstructBeamGray);
        public static readonly GH_InstanceDescription DeconstructPlateComponent =
            new GH_InstanceDescription("Deconstruct Plate", Resources.DeconstructPlateGray);

        public static readonly GH_InstanceDescription DeconstructItemComponent =
            new GH_InstanceDescription("Deconstruct Item", Resources.DeconstructItemGray);
        public static readonly GH_InstanceDescription DeconstructComponentComponent =
            new GH_InstanceDescription("Deconstruct Component", Resources.DeconstructComponentGray);
        /// <summary>
        /// DeconstructAssembly has no Gray suffix.
        /// </summary>
        public static readonly GH_InstanceDescription DeconstructAssemblyComponent =
            new GH_InstanceDescription("Deconstruct Assembly", Resources.DeconstructAssembly);

        /// <summary>
        /// The get entries pass resources ending in GrayIcon. Their names follow the pattern of the
        /// title, for example GetBeamGrayIcon for "Get Beam".
        /// </summary>
        public static readonly GH_InstanceDescription GetModelObjectComponent =
            new GH_InstanceDescription("Get Model Object", Resources.GetModelObjectGrayIcon);
        public static readonly GH_InstanceDescription GetBeamComponent =
            new GH_InstanceDescription("Get Beam", Resources.GetBeamGrayIcon);
        public static readonly GH_InstanceDescription GetPlateComponent =
            new GH_InstanceDescription("Get Plate", Resources.GetPlateGrayIcon);

        public static readonly GH_InstanceDescription GetItemComponent =
            new GH_InstanceDescription("Get Item", Resources.GetItemGrayIcon);
        public static readonly GH_InstanceDescription GetComponentComponent =
            new GH_InstanceDescription("Get Component", Resources.GetComponentGrayIcon);

        public static readonly GH_InstanceDescription GetPointComponent =
           new GH_InstanceDescription("Get Point", Resources.GetPointGrayIcon);

        #endregion

        #region Modify

        /// <summary>
        /// The Brep, mesh and bounding box conversion entries each pass a separate image.
        /// </summary>
        public static readonly GH_InstanceDescription ConvertToBrepComponent =
            new GH_InstanceDescription("Convert To Brep", Resources.ConvertToBrepGray);
        public static readonly GH_InstanceDescription ConvertToMeshComponent =
            new GH_InstanceDescription("Convert To Mesh", Resources.ConvertToMeshGray);
        public static readonly GH_InstanceDescription BoundingBoxComponent =
            new GH_InstanceDescription("Bounding Box", Resources.BoundingBoxGray);

        public static readonly GH_InstanceDescription ProfileContourComponent =
            new GH_InstanceDescription("Profile Contour", Resources.ProfileContourGray);

        /// <summary>
        /// The single-section and multi-section profile entries share CreateProfileGray.
        /// </summary>
        public static readonly GH_InstanceDescription CreateProfileComponent =
            new GH_InstanceDescription("Create Profile", Resources.CreateProfileGray);
        public static readonly GH_InstanceDescription CreateProfileMultiSectionComponent =
            new GH_InstanceDescription("Create Profile Multi-Section", Resources.CreateProfileGray);
        /// <summary>
        /// The shape image is named CreateShapeIconGray, with Icon before Gray, unlike its
        /// neighbours.
        /// </summary>
        public static readonly GH_InstanceDescription CreateShapeComponent =
            new GH_InstanceDescription("Create Shape", Resources.CreateShapeIconGray);

        /// <summary>
        /// The field says Filter, and the title says "Create Selection Filter".
        /// </summary>
        public static readonly GH_InstanceDescription CreateFilterComponent =
            new GH_InstanceDescription("Create Selection Filter", Resources.CreateFilterGray);

        /// <summary>
        /// The title writes "expression" in lower case. The image is the shared
        /// ExpandPartAttributesGray.
        /// </summary>
        public static readonly GH_InstanceDescription GetFilterExpressionComponent =
            new GH_InstanceDescription("Get Filter expression", Resources.ExpandPartAttributesGray);

        /// <summary>
        /// The beam and the three plate modify entries each pass their own resource.
        /// </summary>
        public static readonly GH_InstanceDescription ModifyBeamComponent =
            new GH_InstanceDescription("Modify Beam", Resources.ModifyBeamGray);
        public static readonly GH_InstanceDescription ModifyPlateComponent =
          new GH_InstanceDescription("Modify Plate", Resources.ModifyPlateGray);
        public static readonly GH_InstanceDescription ModifyBentPlateComponent =
          new GH_InstanceDescription("Modify Bent Plate", Resources.ModifyBentPlateGray);
        public static readonly GH_InstanceDescription ModifyLoftedPlateComponent =
          new GH_InstanceDescription("Modify Lofted Plate", Resources.ModifyLoftedPlateGray);

        public static readonly GH_InstanceDescription ModifyItemComponent =
            new GH_InstanceDescription("Modify Item", Resources.ModifyItemGray);
        /// <summary>
        /// Single rebar and rebar group modify entries both pass ModifyRebarGroupGray.
        /// </summary>
        public static readonly GH_InstanceDescription ModifySingleRebarComponent =
            new GH_InstanceDescription("Modify Single Rebar", Resources.ModifyRebarGroupGray);
        public static readonly GH_InstanceDescription ModifyRebarGroupComponent =
            new GH_InstanceDescription("Modify Rebar Group", Resources.ModifyRebarGroupGray);
        public static readonly GH_InstanceDescription ModifyBoltComponent =
            new GH_InstanceDescription("Modify Bolt", Resources.ModifyBoltGroup);

        #endregion

        #region Info

        /// <summary>
        /// The project properties and model information entries pass dedicated images.
        /// </summary>
        public static readonly GH_InstanceDescription GetProjectPropertiesComponent =
            new GH_InstanceDescription("Get Project Properties", Resources.GetProjectPropertiesGray);
        public static readonly GH_InstanceDescription GetModelInfoComponent =
            new GH_InstanceDescription("Get Model Information", Resources.GetModelInfoGray);

        #endregion 

        #endregion

        #region Settings

        /// <summary>
        /// Settings group: titles with resources whose names mostly end in _Icon, unlike the Gray
        /// images above.
        /// </summary>
        public static readonly GH_InstanceDescription EnableAllTeklaComponents =
            new GH_InstanceDescription("Enable All Tekla Components", Resources.EnableAllTeklaComponents_Icon);
        /// <summary>
        /// The field name says All, but the title limits it to "Model-Changing" components.
        /// </summary>
        public static readonly GH_InstanceDescription DisableAllTeklaComponents =
            new GH_InstanceDescription("Disable Tekla Model-Changing Components", Resources.DisableAllTeklaComponents_Icon);
        /// <summary>
        /// The title says "Model-Creating". Its resource is named
        /// DisableAllTeklaObjecCreatingCComponents_Icon, spelled as it stands.
        /// </summary>
        public static readonly GH_InstanceDescription DisableAllTeklaObjectCreatingComponents =
           new GH_InstanceDescription("Disable Tekla Model-Creating Components", Resources.DisableAllTeklaObjecCreatingCComponents_Icon);
        /// <summary>
        /// Each of the recompute, select, delete and bake settings entries has its own _Icon
        /// resource.
        /// </summary>
        public static readonly GH_InstanceDescription RecomputeTeklaComponents =
            new GH_InstanceDescription("Recompute Tekla Components", Resources.RecomputeIcon);
        public static readonly GH_InstanceDescription SelectAllTeklaObjects =
            new GH_InstanceDescription("Select All Tekla Objects", Resources.SelectAllTeklaObjects_Icon);
        public static readonly GH_InstanceDescription DeleteAllTeklaObjects =
            new GH_InstanceDescription("Delete All Tekla Objects", Resources.DeleteAllTeklaObjects_Icon);
        public static readonly GH_InstanceDescription BakeAllToTekla =
            new GH_InstanceDescription("Bake All To Tekla", Resources.BakeAllObjectsToModel_Icon);
        /// <summary>
        /// The field name says Find, while the resource FindComponentsAndRegenerate names a second
        /// action as well.
        /// </summary>
        public static readonly GH_InstanceDescription FindTeklaComponentsFromSelectedObjects =
            new GH_InstanceDescription("Find Components Of Selected Objects", Resources.FindComponentsAndRegenerate);

        /// <summary>
        /// Like TeklaLinkControl, the line breaks before the equals sign. The title ends with "When
        /// Opening".
        /// </summary>
        public static readonly GH_InstanceDescription DisableTeklaComponentsWhenOpening
            = new GH_InstanceDescription("Disable Tekla Model-Changing Components When Opening", Resources.DisableComponentsWhenOpening);

        /// <summary>
        /// Passes the UseTeklaUnitsForProfiles resource, the same one the UseTeklaUnitsForProfiles
        /// field below passes. Both fields therefore show one image.
        /// </summary>
        public static readonly GH_InstanceDescription DeleteUnusedShapes
            = new GH_InstanceDescription("Delete Unused Shapes", Resources.UseTeklaUnitsForProfiles);
        /// <summary>
        /// The title writes "Rhino/Grasshopper" with a slash, as does UseRhinoUnitsForAttributes.
        /// </summary>
        public static readonly GH_InstanceDescription MinimizeRhinoWhenPicking =
            new GH_InstanceDescription("Minimize Rhino/Grasshopper When Picking", Resources.MinimizeRhinoWhenPicking);

        public static readonly GH_InstanceDescription UseRhinoUnitsForAttributes =
            new GH_InstanceDescription("Use Rhino/Grasshopper Units For Attributes", Resources.UseRhinoUnitsForAttributes_Icon);
        public static readonly GH_InstanceDescription UseTeklaUnitsForProfiles =
            new GH_InstanceDescription("Use Tekla Units For Profiles", Resources.UseTeklaUnitsForProfiles);

        /// <summary>
        /// Modify, Reload and Reset default attribute values each pass a separate resource.
        /// </summary>
        public static readonly GH_InstanceDescription ModifyDefaultAttributeValues =
            new GH_InstanceDescription("Modify Default Attribute Values", Resources.ModifyDefaultAttributeValues);

        public static readonly GH_InstanceDescription ReloadDefaultAttributeValues =
            new GH_InstanceDescription("Reload Default Attribute Values", Resources.ReloadDefaultAttributeValues_Icon);

        public static readonly GH_InstanceDescription ResetDefaultAttributeValues =
            new GH_InstanceDescription("Reset Default Attribute Values", Resources.ResetDefaultAttributeValues_Icon);

        /// <summary>
        /// The help and forums entries carry their own images.
        /// </summary>
        public static readonly GH_InstanceDescription ViewHelp =
            new GH_InstanceDescription("View Help", Resources.ViewHelp_Icon);

        public static readonly GH_InstanceDescription VisitForums =
            new GH_InstanceDescription("Visit Forums", Resources.VisitForums);

        /// <summary>
        /// Reuses FeedbackIcon_Gray from FeedbackComponent.
        /// </summary>
        public static readonly GH_InstanceDescription GiveFeedback =
            new GH_InstanceDescription("Give Feedback", Resources.FeedbackIcon_Gray);
        /// <summary>
        /// This is the only settings entry here that passes a title with no image.
        /// </summary>
        public static readonly GH_InstanceDescription FeedbackComponentEnabled =
            new GH_InstanceDescription("Enable Feedback Component");

        #endregion

        #region Params

        /// <summary>
        /// Params group: from here on, entries pass either a title alone or a title with a short
        /// string, and almost none pass an image.
        /// </summary>
        public static readonly GH_InstanceDescription LinkVersion =
            new GH_InstanceDescription("Link Version");
        public static readonly GH_InstanceDescription RecomputeComponent =
            new GH_InstanceDescription("Recompute Component");
        /// <summary>
        /// The second argument here is a full sentence rather than a short code. The argument list
        /// is split across two lines only for width.
        /// </summary>
        public static readonly GH_InstanceDescription UpdateParameter =
            new GH_InstanceDescription("Update Parameter",
                "Update parameters settings so that the relevant component will update in relevant events. For example, for beams, if Update is set to true, the related components will update when the beam has been modified.");
        /// <summary>
        /// Regenerate, reload, redraw and background entries each pass a title alone.
        /// </summary>
        public static readonly GH_InstanceDescription RegenerateObjects =
            new GH_InstanceDescription("Regenerate Objects");
        public static readonly GH_InstanceDescription ReloadValues =
            new GH_InstanceDescription("Reload Values");
        public static readonly GH_InstanceDescription RedrawGraphics =
            new GH_InstanceDescription("Redraw Graphics");
        public static readonly GH_InstanceDescription RunInBackground =
            new GH_InstanceDescription("Run In Background");
        /// <summary>
        /// The two bake entries differ only by the " And Keep Shape Name" suffix.
        /// </summary>
        public static readonly GH_InstanceDescription BakeToTekla =
            new GH_InstanceDescription("Bake To Tekla");
        public static readonly GH_InstanceDescription BakeToTeklaAndKeepShapeName =
            new GH_InstanceDescription("Bake To Tekla And Keep Shape Name");
        public static readonly GH_InstanceDescription ZoomToTeklaObjects =
            new GH_InstanceDescription("Zoom To Tekla Objects");

        public static readonly GH_InstanceDescription DeleteTeklaObjects =
            new GH_InstanceDescription("Delete Tekla Objects");

        /// <summary>
        /// This is the first field typed as GH_InstanceDescriptionEx instead of the base type. Code
        /// that needs members only the Ex type has must read fields of this kind.
        /// </summary>
        public static readonly GH_InstanceDescriptionEx DeleteIfInputIsEmpty =
            new GH_InstanceDescriptionEx("Delete If Input Is Empty");

        /// <summary>
        /// The field name says Modifications, while the title says "Is Modified".
        /// </summary>
        public static readonly GH_InstanceDescription DeleteOnInputModifications =
            new GH_InstanceDescription("Delete If Input Is Modified");

        /// <summary>
        /// The second string is a sentence, as with UpdateParameter, not an abbreviation.
        /// </summary>
        public static readonly GH_InstanceDescription SetupInputsFromSelectedTeklaPlugin =
            new GH_InstanceDescription("Setup Plugin", "Sets inputs from the selected Tekla plugin.");

        /// <summary>
        /// Another Ex-typed entry, created from a title alone.
        /// </summary>
        public static readonly GH_InstanceDescriptionEx DisplayCoordinates =
            new GH_InstanceDescriptionEx("Display Coordinates");

        /// <summary>
        /// The second string is a sentence, and it is longer than the title.
        /// </summary>
        public static readonly GH_InstanceDescription ShowInternalLines =
            new GH_InstanceDescription("Show Internal Lines", "Show Internal Lines For Preview Bodies And Bodies With Holes Etc.");


        #region ShowComponentSpecifics

        /// <summary>
        /// The six meshing entries pass the same word twice, for example "Minimal", "Minimal", so
        /// the title and the second string always match.
        /// </summary>
        public static readonly GH_InstanceDescription MeshingMinimal =
            new GH_InstanceDescription("Minimal", "Minimal");
        public static readonly GH_InstanceDescription MeshingJagged =
            new GH_InstanceDescription("Jagged", "Jagged");
        public static readonly GH_InstanceDescription MeshingCoarse =
            new GH_InstanceDescription("Coarse", "Coarse");
        public static readonly GH_InstanceDescription MeshingSmooth =
            new GH_InstanceDescription("Smooth", "Smooth");
        public static readonly GH_InstanceDescription MeshingUltra =
            new GH_InstanceDescription("Ultra", "Ultra");
        public static readonly GH_InstanceDescription MeshingDocument =
            new GH_InstanceDescription("Document", "Document");

        /// <summary>
        /// Combine UDAs passes a title alone.
        /// </summary>
        public static readonly GH_InstanceDescription CombineUDAs =
            new GH_InstanceDescription("Combine UDAs");
        /// <summary>
        /// The title itself is an instruction sentence. There is no second string.
        /// </summary>
        public static readonly GH_InstanceDescription ConnectOutputToShowValue =
            new GH_InstanceDescription("Connect output to a Show component to show the value.");
        /// <summary>
        /// The unit mm appears only inside the sentence text. The field holds no tolerance number.
        /// </summary>
        public static readonly GH_InstanceDescription ToleranceMm =
            new GH_InstanceDescription("Tolerance", "Tolerance when comparing points (in mm) in the same plane.");
        /// <summary>
        /// The sentence says control points are limited when edited geometry is written back. No
        /// limit value is stored here.
        /// </summary>
        public static readonly GH_InstanceDescription MaxControlPoints =
            new GH_InstanceDescription("Limit control points", "Limit control points when setting edited geometry back into the model.");
        /// <summary>
        /// The field name mentions density, while the title says "Subdivision level". No level
        /// number is stored.
        /// </summary>
        public static readonly GH_InstanceDescription SubDDisplayDensity =
            new GH_InstanceDescription("Subdivision level", "Level of subdivision for subd objects.");
        /// <summary>
        /// The source and recipient entries pass lower-case titles that differ by one word.
        /// </summary>
        public static readonly GH_InstanceDescription InsertDefaultSource =
            new GH_InstanceDescription("Insert default source");
        public static readonly GH_InstanceDescription InsertDefaultRecipient =
            new GH_InstanceDescription("Insert default recipient");
        /// <summary>
        /// The title is lower case, and the second string is a sentence.
        /// </summary>
        public static readonly GH_InstanceDescription UnsplitBeams =
            new GH_InstanceDescription("Unsplit beams", "Will unsplit the input beams when setting params.");
        /// <summary>
        /// Ex-typed, and its title extends UnsplitBeams with "if input is empty".
        /// </summary>
        public static readonly GH_InstanceDescriptionEx UnsplitIfInputIsEmpty =
            new GH_InstanceDescriptionEx("Unsplit beams if input is empty");

        /// <summary>
        /// The Ex entries from here to AssemblyCreationMode are declared with their new expression
        /// indented the same as the field, which is a layout difference only.
        /// </summary>
        public static readonly GH_InstanceDescriptionEx ExplodeSubComponents =
            new GH_InstanceDescriptionEx("Explode subcomponents");
        
        public static readonly GH_InstanceDescriptionEx OrderCreatedObjects =
        new GH_InstanceDescriptionEx("Order created objects by input access");
        
        /// <summary>
        /// An Ex entry whose second string is a sentence that restates the title.
        /// </summary>
        public static readonly GH_InstanceDescriptionEx CreateUnionBox =
        new GH_InstanceDescriptionEx("Create union box", "Create union box from inputs.");

        public static readonly GH_InstanceDescriptionEx ProfileContourHighAccuracy =
        new GH_InstanceDescriptionEx("High accuracy");

        /// <summary>
        /// Ex entry with the longest sentence in this group, passed as the second argument.
        /// </summary>
        public static readonly GH_InstanceDescriptionEx AssemblyCreationMode =
        new GH_InstanceDescriptionEx("Create assemblies with Tekla Structures", "The assemblies can also be created by Tekla Structures only when receiving part associations and preposts etc works more naturally. Leaving false will directly create Tekla Structures assemblies.");

        #endregion

        #region Values

        #region Points

        /// <summary>
        /// Values group: most entries from here on pass a title and a short uppercase code.
        /// </summary>
        public static readonly GH_InstanceDescription Text =
            new GH_InstanceDescription("Text", "O");

        /// <summary>
        /// Named value passes a lower-case title and no code.
        /// </summary>
        public static readonly GH_InstanceDescription NamedValue =
            new GH_InstanceDescription("Named value");

        /// <summary>
        /// "LP" takes the initials of Location Point. LocalPlane further down uses the same "LP".
        /// </summary>
        public static readonly GH_InstanceDescription LocationPoint =
            new GH_InstanceDescription("Location Point", "LP");
        /// <summary>
        /// Point and Points both pass "P". So do Position, Phase, Profile and RebarPrefix, which
        /// means the code alone does not identify the field. Inside ParamInfos an expression such
        /// as Point.Unset binds to this field, not to the Rhino.Geometry type.
        /// </summary>
        public static readonly GH_InstanceDescription Point =
            new GH_InstanceDescription("Point", "P");
        public static readonly GH_InstanceDescription Points =
            new GH_InstanceDescription("Points", "P");
        /// <summary>
        /// "SP" comes from Start Point. SplitPoint and SecondaryPart pass the same two letters.
        /// </summary>
        public static readonly GH_InstanceDescription StartPoint =
            new GH_InstanceDescription("Start Point", "SP");
        public static readonly GH_InstanceDescription EndPoint =
            new GH_InstanceDescription("End Point", "EP");

        public static readonly GH_InstanceDescription SplitPoint =
        new GH_InstanceDescription("Split Point", "SP");

        /// <summary>
        /// The short code keeps the slash, "P/L", and PointOrPoints uses the same style with "P/s".
        /// </summary>
        public static readonly GH_InstanceDescription ItemPointOrLine =
        new GH_InstanceDescription("Item Point Or Line", "P/L");

        /// <summary>
        /// Item Location "IL" and Shape Location "SL" follow the initials rule. StraightLength also
        /// passes "SL".
        /// </summary>
        public static readonly GH_InstanceDescription ItemLocation =
            new GH_InstanceDescription("Item Location", "IL");
        public static readonly GH_InstanceDescription ShapeLocation =
            new GH_InstanceDescription("Shape Location", "SL");

        #endregion

        #region Lines

        /// <summary>
        /// Because this field is named Line, an expression like Line.Unset inside ParamInfos binds
        /// to the field, not to Rhino.Geometry.Line. Qualify the type there.
        /// </summary>
        public static readonly GH_InstanceDescription Line =
            new GH_InstanceDescription("Line", "L");

        public static readonly GH_InstanceDescription SurfaceDirection =
            new GH_InstanceDescription("Surface Direction", "SD");

        /// <summary>
        /// The field is named Curve, so Curve.CreateControlPointCurve written inside this class
        /// would bind to the field. Use Rhino.Geometry.Curve in full.
        /// </summary>
        public static readonly GH_InstanceDescription Curve =
            new GH_InstanceDescription("Curve", "C");

        /// <summary>
        /// "B" is shared with Box.
        /// </summary>
        public static readonly GH_InstanceDescription Boundary =
            new GH_InstanceDescription("Boundary", "B");

        /// <summary>
        /// The field name adds a Distance prefix that the title "Mark Offset" does not show.
        /// </summary>
        public static readonly GH_InstanceDescription DistanceMarkOffset =
            new GH_InstanceDescription("Mark Offset", "MO");

        public static readonly GH_InstanceDescription DistanceMarkDirection =
            new GH_InstanceDescription("Mark Direction", "MD");

        public static readonly GH_InstanceDescription OrientPlate =
            new GH_InstanceDescription("Orient Plate", "OP");

        /// <summary>
        /// "BPB" comes from the initials of Bent Plate Boundaries.
        /// </summary>
        public static readonly GH_InstanceDescription BentPlateBoundaries =
            new GH_InstanceDescription("Bent Plate Boundaries", "BPB");

        public static readonly GH_InstanceDescription LoftedPlateBaseCurves =
            new GH_InstanceDescription("Lofted Plate Base Curves", "LPC");

        /// <summary>
        /// "LPFT" comes from Lofted Plate Face Types.
        /// </summary>
        public static readonly GH_InstanceDescription LoftedPlateFaceTypes =
            new GH_InstanceDescription("Lofted Plate Face Types", "LPFT");

        #endregion

        #region Planes

        /// <summary>
        /// "PL" uses two letters, which keeps it apart from the "P" of Point. As a field named
        /// Plane it shadows Rhino.Geometry.Plane in expressions inside ParamInfos, so Plane.WorldXY
        /// there would not compile.
        /// </summary>
        public static readonly GH_InstanceDescription Plane =
            new GH_InstanceDescription("Plane", "PL");
        /// <summary>
        /// Plane of Grid passes "PG". Grid Plane below passes "GP", the same code as GlobalPlane.
        /// </summary>
        public static readonly GH_InstanceDescription PlaneOfGrid =
            new GH_InstanceDescription("Plane of Grid", "PG");

        public static readonly GH_InstanceDescription GridPlane =
            new GH_InstanceDescription("Grid Plane", "GP");

        /// <summary>
        /// Mixed-case codes "Xs" and "Ys" keep the size letter lower case.
        /// </summary>
        public static readonly GH_InstanceDescription PlaneXSize =
            new GH_InstanceDescription("X Size", "Xs");
        public static readonly GH_InstanceDescription PlaneYSize =
            new GH_InstanceDescription("Y Size", "Ys");

        /// <summary>
        /// Named Box, so Box.Empty inside this class binds to the field rather than the
        /// Rhino.Geometry type.
        /// </summary>
        public static readonly GH_InstanceDescription Box =
            new GH_InstanceDescription("Box", "B");

        /// <summary>
        /// "PP" is also used by PositionPlaneInput, PositionPlaneOutput and PourPhase.
        /// </summary>
        public static readonly GH_InstanceDescription ProjectionPlane =
            new GH_InstanceDescription("Projection Plane", "PP");

        /// <summary>
        /// The plural entry adds a lower-case s to the code, "PGP" to "PGPs". SecondaryParts and
        /// Chamfers follow the same rule.
        /// </summary>
        public static readonly GH_InstanceDescription ProfileGeometryPlane =
            new GH_InstanceDescription("Profile Geometry Plane", "PGP");
        public static readonly GH_InstanceDescription ProfileGeometryPlanes =
            new GH_InstanceDescription("Profile Geometry Planes", "PGPs");

        /// <summary>
        /// Global and Local Plane pass "GP" and "LP". Each of those codes also belongs to another
        /// field, GridPlane and LocationPoint.
        /// </summary>
        public static readonly GH_InstanceDescription GlobalPlane =
            new GH_InstanceDescription("Global Plane", "GP");
        public static readonly GH_InstanceDescription LocalPlane =
            new GH_InstanceDescription("Local Plane", "LP");

        #endregion

        #region Geometry

        /// <summary>
        /// Item and shape geometry codes come from the initials, "IG" and "SG".
        /// </summary>
        public static readonly GH_InstanceDescription ItemGeometry =
            new GH_InstanceDescription("Item Geometry", "IG");
        public static readonly GH_InstanceDescription ShapeGeometry =
            new GH_InstanceDescription("Shape Geometry", "SG");

        public static readonly GH_InstanceDescription ControlObjectGeometry =
            new GH_InstanceDescription("Control Object Geometry", "COG");

        /// <summary>
        /// "MtD" keeps the connecting word as a lower-case t.
        /// </summary>
        public static readonly GH_InstanceDescription MeshToDisplay =
            new GH_InstanceDescription("Mesh To Display", "MtD");

        /// <summary>
        /// Solid Mesh and Solid Brep differ by their second letter, giving "SM" and "SB".
        /// </summary>
        public static readonly GH_InstanceDescription SolidMesh =
            new GH_InstanceDescription("Solid Mesh", "SM");
        public static readonly GH_InstanceDescription SolidBrep =
            new GH_InstanceDescription("Solid Brep", "SB");

        /// <summary>
        /// "PO" is also passed by PlaneOffsetInput and PositionPlaneOffsetInputShort. The list
        /// variant adds an L to make "POL".
        /// </summary>
        public static readonly GH_InstanceDescription ProfileOutline =
            new GH_InstanceDescription("Profile Outline", "PO");
        public static readonly GH_InstanceDescription ProfileOutlineList =
            new GH_InstanceDescription("Profile Outline List", "POL");

        /// <summary>
        /// Tree variant appends T, "PH" to "PHT".
        /// </summary>
        public static readonly GH_InstanceDescription ProfileHoles =
            new GH_InstanceDescription("Profile Holes", "PH");
        public static readonly GH_InstanceDescription ProfileHolesTree =
            new GH_InstanceDescription("Profile Holes Tree", "PHT");

        public static readonly GH_InstanceDescription SectionRelativeLocation =
            new GH_InstanceDescription("Section Relative Location", "SRL");

        /// <summary>
        /// "PT" is shared with PropertyType and PolylineThickness.
        /// </summary>
        public static readonly GH_InstanceDescription PointType =
        new GH_InstanceDescription("Point Type", "PT");

        #endregion

        #region Attributes

        /// <summary>
        /// Same title as PartAttributesComponent, which passes an image where this passes "PA".
        /// </summary>
        public static readonly GH_InstanceDescription PartAttributes =
            new GH_InstanceDescription("Part Attributes", "PA");

        #region Position

        /// <summary>
        /// Position passes "P". The Ex-typed PositionOutput just below passes a lower-case title
        /// and no code.
        /// </summary>
        public static readonly GH_InstanceDescription Position =
            new GH_InstanceDescription("Position", "P");
        public static readonly GH_InstanceDescriptionEx PositionOutput =
            new GH_InstanceDescriptionEx("Position output");

        #endregion

        #region Numbering

        /// <summary>
        /// Matches the title of NumberingAttributesComponent but carries the code "NA" instead of
        /// an image.
        /// </summary>
        public static readonly GH_InstanceDescription NumberingAttributes =
            new GH_InstanceDescription("Numbering Attributes", "NA");

        #endregion

        #region Deforming

        /// <summary>
        /// Parameter form of the Deforming Attributes entry, with the code "DA".
        /// </summary>
        public static readonly GH_InstanceDescription DeformingAttributes =
            new GH_InstanceDescription("Deforming Attributes", "DA");

        #endregion

        #region Phase

        /// <summary>
        /// Phase Number and Phase Name both pass "PN", as do PropertyName, ProfileName and
        /// ProjectNumber.
        /// </summary>
        public static readonly GH_InstanceDescription PhaseNumber =
            new GH_InstanceDescription("Phase Number", "PN");
        public static readonly GH_InstanceDescription PhaseName =
            new GH_InstanceDescription("Phase Name", "PN");
        /// <summary>
        /// Phase Comment passes "PC".
        /// </summary>
        public static readonly GH_InstanceDescription PhaseComment =
            new GH_InstanceDescription("Phase Comment", "PC");

        #endregion

        #region UDA

        /// <summary>
        /// Passes a title, a code and an image, ConstructUDAGray. UDAOutput below passes the same
        /// two strings without the image. The input-with-image, output-without pattern repeats for
        /// the position plane, rotation and depth entries and for ComponentAttributes.
        /// </summary>
        public static readonly GH_InstanceDescription UDAInput =
            new GH_InstanceDescription("UDA", "UDA", Resources.ConstructUDAGray);
        public static readonly GH_InstanceDescription UDAOutput =
            new GH_InstanceDescription("UDA", "UDA");
        /// <summary>
        /// The plural entry uses "UDAs" for both title and code.
        /// </summary>
        public static readonly GH_InstanceDescription UDAsOutput =
            new GH_InstanceDescription("UDAs", "UDAs");

        public static readonly GH_InstanceDescription UDAName =
            new GH_InstanceDescription("UDA Name", "UN");
        /// <summary>
        /// UDAType and UDATypeOutput pass identical strings. They are separate objects that code
        /// tells apart only by field name.
        /// </summary>
        public static readonly GH_InstanceDescription UDAType =
            new GH_InstanceDescription("UDA Type", "UT");
        public static readonly GH_InstanceDescription UDATypeOutput =
            new GH_InstanceDescription("UDA Type", "UT");
        /// <summary>
        /// UDA Value passes "UV".
        /// </summary>
        public static readonly GH_InstanceDescription UDAValue =
            new GH_InstanceDescription("UDA Value", "UV");

        #endregion

        #region Properties

        public static readonly GH_InstanceDescription PropertyName =
            new GH_InstanceDescription("Property Name", "PN");
        public static readonly GH_InstanceDescription PropertyType =
            new GH_InstanceDescription("Property Type", "PT");
        /// <summary>
        /// PropertyValueType and PropertyValueTypeShort pass identical arguments, so the Short
        /// suffix exists only in the field name.
        /// </summary>
        public static readonly GH_InstanceDescription PropertyValueType =
            new GH_InstanceDescription("Property Value Type", "PVT");
        public static readonly GH_InstanceDescription PropertyValueTypeShort =
            new GH_InstanceDescription("Property Value Type", "PVT");
        /// <summary>
        /// Property Value passes "PV".
        /// </summary>
        public static readonly GH_InstanceDescription PropertyValue =
            new GH_InstanceDescription("Property Value", "PV");

        #endregion

        #region Assembly

        /// <summary>
        /// "AL" is also passed by AdjustmentLength.
        /// </summary>
        public static readonly GH_InstanceDescription AssemblyLevel =
            new GH_InstanceDescription("Assembly Level", "AL");

        /// <summary>
        /// Fitting, beam and plate types pass a title alone, with no code.
        /// </summary>
        public static readonly GH_InstanceDescription FittingType =
            new GH_InstanceDescription("Fitting Type");

        public static readonly GH_InstanceDescription BeamType =
            new GH_InstanceDescription("Beam Type");

        public static readonly GH_InstanceDescription PlateType =
            new GH_InstanceDescription("Plate Type");

        /// <summary>
        /// "R" is also passed by EndDetailRotation, CrankedRatio, CrankRotation and RebarRadius.
        /// </summary>
        public static readonly GH_InstanceDescription BentPlateRadius =
            new GH_InstanceDescription("Bent Plate Radius", "R");

        public static readonly GH_InstanceDescription BeamAxis =
            new GH_InstanceDescription("Beam Axis", "A");
        /// <summary>
        /// The title is written without spaces, "OrientationUpVector", and the code is the single
        /// letter "U". UpDirection below uses "UD".
        /// </summary>
        public static readonly GH_InstanceDescription OrientationUpVector =
            new GH_InstanceDescription("OrientationUpVector", "U");
        /// <summary>
        /// Beam Rotation Angle passes "RA", which RebarAttributes also uses.
        /// </summary>
        public static readonly GH_InstanceDescription BeamRotationAngle =
            new GH_InstanceDescription("Beam Rotation Angle", "RA");
        public static readonly GH_InstanceDescription UpDirection =
            new GH_InstanceDescription("Up Direction", "UD");

        #endregion

        #region Assembly Number

        /// <summary>
        /// "AN" is passed here, by AssemblyNumberStartNumberShort with the same title, and by
        /// AssemblyName.
        /// </summary>
        public static readonly GH_InstanceDescription AssemblyNumber =
            new GH_InstanceDescription("Assembly Number", "AN");
        public static readonly GH_InstanceDescription AssemblyNumberPrefix =
            new GH_InstanceDescription("Assembly Number Prefix", "ANP");
        /// <summary>
        /// "ANSN" comes from the initials of Assembly Number Start Number.
        /// </summary>
        public static readonly GH_InstanceDescription AssemblyNumberStartNumber =
            new GH_InstanceDescription("Assembly Number Start Number", "ANSN");
        /// <summary>
        /// The Short entries use shorter titles. "AP" is also passed by AssemblySecondaries.
        /// </summary>
        public static readonly GH_InstanceDescription AssemblyNumberPrefixShort =
            new GH_InstanceDescription("Assembly Prefix", "AP");
        public static readonly GH_InstanceDescription AssemblyNumberStartNumberShort =
            new GH_InstanceDescription("Assembly Number", "AN");

        /// <summary>
        /// Cast Unit Type passes a title alone.
        /// </summary>
        public static readonly GH_InstanceDescription CastUnitType =
            new GH_InstanceDescription("Cast Unit Type");

        #endregion

        #region CastInfo

        /// <summary>
        /// Named Class, which C# allows because class in lower case is the keyword. The code is
        /// "C".
        /// </summary>
        public static readonly GH_InstanceDescription Class =
            new GH_InstanceDescription("Class", "C");

        #endregion

        #region DeformingData

        /// <summary>
        /// "DD" comes from Deforming Data.
        /// </summary>
        public static readonly GH_InstanceDescription DeformingData =
            new GH_InstanceDescription("Deforming Data", "DD");
        /// <summary>
        /// The degree sign sits inside the title text only, and the field holds no angle. EA2 below
        /// adds a 2 to the same code.
        /// </summary>
        public static readonly GH_InstanceDescription DeformingDataAngle =
            new GH_InstanceDescription("Extra Angle (°)", "EA");
        public static readonly GH_InstanceDescription DeformingDataAngle2 =
            new GH_InstanceDescription("Extra Angle 2 (°)", "EA2");
        /// <summary>
        /// The mm unit is part of the title text. "C" is shared with Class, Curve, ComponentItem,
        /// Chamfer and DisplayColor.
        /// </summary>
        public static readonly GH_InstanceDescription DeformingDataCambering =
            new GH_InstanceDescription("Cambering (mm)", "C");
        /// <summary>
        /// Shortening passes "S", the same as Shape and Splitter.
        /// </summary>
        public static readonly GH_InstanceDescription DeformingDataShortening =
            new GH_InstanceDescription("Shortening (mm)", "S");

        #endregion

        #region Finish

        /// <summary>
        /// Finish and Material pass a title alone.
        /// </summary>
        public static readonly GH_InstanceDescription Finish =
            new GH_InstanceDescription("Finish");

        #endregion

        #region Material

        public static readonly GH_InstanceDescription Material =
            new GH_InstanceDescription("Material");

        #endregion

        #region Name

        /// <summary>
        /// Name passes "N". PartNumber below passes exactly the same two strings.
        /// </summary>
        public static readonly GH_InstanceDescription Name =
            new GH_InstanceDescription("Name", "N");

        #endregion

        #region PartNumber

        /// <summary>
        /// Passes "Name", "N" even though the field is PartNumber.
        /// </summary>
        public static readonly GH_InstanceDescription PartNumber =
            new GH_InstanceDescription("Name", "N");
        /// <summary>
        /// The title is "Name Prefix" and the code "NP", not a part number wording.
        /// </summary>
        public static readonly GH_InstanceDescription PartNumberPrefix =
            new GH_InstanceDescription("Name Prefix", "NP");
        /// <summary>
        /// This is the only entry here that passes three strings: a title, the code "N&amp;SN" with
        /// an ampersand, and a sentence.
        /// </summary>
        public static readonly GH_InstanceDescription PartNumberStartNumber =
            new GH_InstanceDescription("Name & SN", "N&SN", "Starting number used when creating Part Marks");

        #endregion

        #region Phase

        /// <summary>
        /// Phase passes "P", as Point does.
        /// </summary>
        public static readonly GH_InstanceDescription Phase =
            new GH_InstanceDescription("Phase", "P");

        #endregion

        #region PositionPlane

        /// <summary>
        /// Passes PositionPlaneIcon_Gray as a third argument. The Output entry that follows has the
        /// same two strings and no image.
        /// </summary>
        public static readonly GH_InstanceDescription PositionPlaneInput =
            new GH_InstanceDescription("Position Plane", "PP", Resources.PositionPlaneIcon_Gray);
        public static readonly GH_InstanceDescription PositionPlaneOutput =
            new GH_InstanceDescription("Position Plane", "PP");
        /// <summary>
        /// The Offset entry passes "PPO", made of the position plane initials plus O.
        /// </summary>
        public static readonly GH_InstanceDescription PositionPlaneOffset =
            new GH_InstanceDescription("Position Plane Offset", "PPO");
        /// <summary>
        /// PlaneOffsetInput and PositionPlaneOffsetInputShort pass identical strings, "Plane
        /// Offset", "PO".
        /// </summary>
        public static readonly GH_InstanceDescription PlaneOffsetInput =
            new GH_InstanceDescription("Plane Offset", "PO");
        public static readonly GH_InstanceDescription PositionPlaneOffsetInputShort =
            new GH_InstanceDescription("Plane Offset", "PO");

        #endregion

        #region PositionRotation

        /// <summary>
        /// The rotation group mirrors the plane group, with RotationIcon_Gray on the input entry
        /// and "PRO" on the offset.
        /// </summary>
        public static readonly GH_InstanceDescription PositionRotationInput =
            new GH_InstanceDescription("Position Rotation", "PR", Resources.RotationIcon_Gray);
        public static readonly GH_InstanceDescription PositionRotationOutput =
            new GH_InstanceDescription("Position Rotation", "PR");
        public static readonly GH_InstanceDescription PositionRotationOffset =
            new GH_InstanceDescription("Position Rotation Offset", "PRO");
        /// <summary>
        /// RotationOffsetInput and PositionRotationOffsetInputShort pass the same "Rotation
        /// Offset", "RO".
        /// </summary>
        public static readonly GH_InstanceDescription RotationOffsetInput =
            new GH_InstanceDescription("Rotation Offset", "RO");
        public static readonly GH_InstanceDescription PositionRotationOffsetInputShort =
            new GH_InstanceDescription("Rotation Offset", "RO");

        #endregion

        #region PositionDepth

        /// <summary>
        /// The depth group follows the same layout with DepthIcon_Gray.
        /// </summary>
        public static readonly GH_InstanceDescription PositionDepthInput =
            new GH_InstanceDescription("Position Depth", "PD", Resources.DepthIcon_Gray);
        public static readonly GH_InstanceDescription PositionDepthOutput =
            new GH_InstanceDescription("Position Depth", "PD");
        public static readonly GH_InstanceDescription PositionDepthOffset =
            new GH_InstanceDescription("Position Depth Offset", "PDO");
        /// <summary>
        /// DepthOffsetInput and PositionDepthOffsetInputShort are identical in their arguments.
        /// </summary>
        public static readonly GH_InstanceDescription DepthOffsetInput =
            new GH_InstanceDescription("Depth Offset", "DO");
        public static readonly GH_InstanceDescription PositionDepthOffsetInputShort =
            new GH_InstanceDescription("Depth Offset", "DO");

        #endregion

        #region PourPhase

        /// <summary>
        /// Pour Phase passes "PP", shared with ProjectionPlane and the position plane entries.
        /// </summary>
        public static readonly GH_InstanceDescription PourPhase =
            new GH_InstanceDescription("Pour Phase", "PP");

        #endregion

        #region Profile

        /// <summary>
        /// Profile passes "P". Inside ParamInfos a bare Profile name resolves to this field.
        /// </summary>
        public static readonly GH_InstanceDescription Profile =
            new GH_InstanceDescription("Profile", "P");
        public static readonly GH_InstanceDescription ProfileName =
            new GH_InstanceDescription("Profile Name", "PN");

        #endregion

        #region Shape

        /// <summary>
        /// Shape passes "S", and ShapeName adds N.
        /// </summary>
        public static readonly GH_InstanceDescription Shape =
            new GH_InstanceDescription("Shape", "S");
        public static readonly GH_InstanceDescription ShapeName =
            new GH_InstanceDescription("Shape Name", "SN");

        /// <summary>
        /// "KAS" keeps only three letters of Keep all inserted shapes. ReplaceSimilarShapes below
        /// passes no code.
        /// </summary>
        public static readonly GH_InstanceDescription KeepAllInsertedShapes =
            new GH_InstanceDescription("Keep all inserted shapes", "KAS");
        public static readonly GH_InstanceDescription ReplaceSimilarShapes =
            new GH_InstanceDescription("Replace similar shapes");

        #endregion

        #region StartPointOffset

        /// <summary>
        /// The start offset X, Y and Z codes are the initials plus the axis letter, "SPOX", "SPOY",
        /// "SPOZ".
        /// </summary>
        public static readonly GH_InstanceDescription StartPointOffsetX =
            new GH_InstanceDescription("Start Point Offset X", "SPOX");
        public static readonly GH_InstanceDescription StartPointOffsetY =
            new GH_InstanceDescription("Start Point Offset Y", "SPOY");
        public static readonly GH_InstanceDescription StartPointOffsetZ =
            new GH_InstanceDescription("Start Point Offset Z", "SPOZ");

        #endregion

        #region EndPointOffset

        /// <summary>
        /// The end offsets follow the same rule, "EPOX" to "EPOZ".
        /// </summary>
        public static readonly GH_InstanceDescription EndPointOffsetX =
            new GH_InstanceDescription("End Point Offset X", "EPOX");
        public static readonly GH_InstanceDescription EndPointOffsetY =
            new GH_InstanceDescription("End Point Offset Y", "EPOY");
        public static readonly GH_InstanceDescription EndPointOffsetZ =
            new GH_InstanceDescription("End Point Offset Z", "EPOZ");

        #endregion

        #endregion

        #region ComponentValues

        /// <summary>
        /// Component Item passes "C". The ComponentValues group starts here.
        /// </summary>
        public static readonly GH_InstanceDescription ComponentItem =
            new GH_InstanceDescription("Component Item", "C");

        /// <summary>
        /// The field name is spelled as it stands, ComponentDescritpion. The title spells
        /// Description, and the code is "D".
        /// </summary>
        public static readonly GH_InstanceDescription ComponentDescritpion =
            new GH_InstanceDescription("Component Description", "D");

        public static readonly GH_InstanceDescription ComponentChildren =
            new GH_InstanceDescription("Component Children", "CC");
        /// <summary>
        /// "CIT" and "CIO" differ only in their last letter, for Types and Objects.
        /// </summary>
        public static readonly GH_InstanceDescription ComponentInputTypes =
            new GH_InstanceDescription("Component Input Types", "CIT");
        public static readonly GH_InstanceDescription ComponentInputObjects =
            new GH_InstanceDescription("Component Input Objects", "CIO");

        /// <summary>
        /// Component Name and Component Number both pass "CN".
        /// </summary>
        public static readonly GH_InstanceDescription ComponentName =
            new GH_InstanceDescription("Component Name", "CN");
        public static readonly GH_InstanceDescription ComponentNumber =
            new GH_InstanceDescription("Component Number", "CN");
        /// <summary>
        /// "PNs" marks the plural with a lower-case s.
        /// </summary>
        public static readonly GH_InstanceDescription PhaseNumberStore =
            new GH_InstanceDescription("Phase Numbers", "PNs");

        /// <summary>
        /// Attribute File passes "AF".
        /// </summary>
        public static readonly GH_InstanceDescription AttributeFile =
            new GH_InstanceDescription("Attribute File", "AF");

        /// <summary>
        /// Input form with SetComponentAttributesGray. ComponentAttributesOutput below passes the
        /// same strings and no image.
        /// </summary>
        public static readonly GH_InstanceDescription ComponentAttributes =
            new GH_InstanceDescription("Component Attributes", "CA", Resources.SetComponentAttributesGray);
        public static readonly GH_InstanceDescription ComponentAttributesOutput =
            new GH_InstanceDescription("Component Attributes", "CA");

        #endregion

        #region Parts

        /// <summary>
        /// Same strings as AssemblyMainPartOutput, "Main Part", "MP".
        /// </summary>
        public static readonly GH_InstanceDescription MainPart =
            new GH_InstanceDescription("Main Part", "MP");
        public static readonly GH_InstanceDescription SecondaryPart =
            new GH_InstanceDescription("Secondary Part", "SP");
        /// <summary>
        /// The plural adds s, giving "SPs". The combined entry below writes "SP/s" with a slash.
        /// </summary>
        public static readonly GH_InstanceDescription SecondaryParts =
            new GH_InstanceDescription("Secondary Parts", "SPs");
        public static readonly GH_InstanceDescription SecondaryPartOrParts =
            new GH_InstanceDescription("Secondary Part/Parts", "SP/s");

        #endregion

        #region Inputs

        /// <summary>
        /// Four fields here pass exactly "Input", "I": InputPoint, Input2Points, InputNPoints and
        /// InputPointOrLine. Only the field name tells them apart.
        /// </summary>
        public static readonly GH_InstanceDescription InputPoint =
            new GH_InstanceDescription("Input", "I");
        public static readonly GH_InstanceDescription Input2Points =
            new GH_InstanceDescription("Input", "I");
        public static readonly GH_InstanceDescription InputNPoints =
            new GH_InstanceDescription("Input", "I");
        /// <summary>
        /// "Point/s" is passed as "P/s".
        /// </summary>
        public static readonly GH_InstanceDescription PointOrPoints =
            new GH_InstanceDescription("Point/s", "P/s");
        public static readonly GH_InstanceDescription InputPointOrLine =
            new GH_InstanceDescription("Input", "I");

        /// <summary>
        /// Component Input and Plugin Input pass a title alone.
        /// </summary>
        public static readonly GH_InstanceDescription ComponentInput =
            new GH_InstanceDescription("Component Input");
        public static readonly GH_InstanceDescription PluginInput =
            new GH_InstanceDescription("Plugin Input");
        /// <summary>
        /// Adds ComponentInputGray, the image of ComponentInputComponent, to "Input", "I".
        /// </summary>
        public static readonly GH_InstanceDescription ComponentInputInput =
            new GH_InstanceDescription("Input", "I", Resources.ComponentInputGray);

        #endregion

        #region Assembly

        /// <summary>
        /// The field name ends in Objects, but the title is "Assembly", "A", identical to
        /// AssemblyAllObjectsOutput.
        /// </summary>
        public static readonly GH_InstanceDescription AssemblyObjects =
            new GH_InstanceDescription("Assembly", "A");
        public static readonly GH_InstanceDescription AssemblyMainPart =
            new GH_InstanceDescription("Assembly Main Part", "AMP");
        /// <summary>
        /// The title is Assembly Secondaries while the code is "AP", which
        /// AssemblyNumberPrefixShort also uses.
        /// </summary>
        public static readonly GH_InstanceDescription AssemblySecondaries =
            new GH_InstanceDescription("Assembly Secondaries", "AP");
        public static readonly GH_InstanceDescription AssemblyName =
            new GH_InstanceDescription("Assembly Name", "AN");
        /// <summary>
        /// "AT" is also passed by AdjustmentType.
        /// </summary>
        public static readonly GH_InstanceDescription AssemblyType =
            new GH_InstanceDescription("Assembly Type", "AT");
        /// <summary>
        /// The title spells GUID in capitals, and the code is "AG".
        /// </summary>
        public static readonly GH_InstanceDescription AssemblyGuid =
            new GH_InstanceDescription("Assembly GUID", "AG");
        public static readonly GH_InstanceDescription AssemblyMainPartOutput =
            new GH_InstanceDescription("Main Part", "MP");
        /// <summary>
        /// The secondaries output passes "S".
        /// </summary>
        public static readonly GH_InstanceDescription AssemblySecondariesOutput =
            new GH_InstanceDescription("Secondaries", "S");
        public static readonly GH_InstanceDescription AssemblyAllObjectsOutput =
            new GH_InstanceDescription("Assembly", "A");

        #endregion

        #region Grid

        public static readonly GH_InstanceDescription GridLabel =
            new GH_InstanceDescription("Grid Label", "GL");
        /// <summary>
        /// The field names use Labels while the titles use Label, for example "Grid Label X",
        /// "GLX".
        /// </summary>
        public static readonly GH_InstanceDescription GridLabelsX =
            new GH_InstanceDescription("Grid Label X", "GLX");
        public static readonly GH_InstanceDescription GridLabelsY =
            new GH_InstanceDescription("Grid Label Y", "GLY");
        public static readonly GH_InstanceDescription GridLabelsZ =
            new GH_InstanceDescription("Grid Label Z", "GLZ");

        public static readonly GH_InstanceDescription GridPlaneSizeHorizontal =
            new GH_InstanceDescription("Size Horizontal", "SH");
        /// <summary>
        /// The vertical size entry passes "SZ". The horizontal one passes "SH".
        /// </summary>
        public static readonly GH_InstanceDescription GridPlaneSizeVertical =
            new GH_InstanceDescription("Size Vertical", "SZ");

        public static readonly GH_InstanceDescription GridPlaneAlignVertically =
            new GH_InstanceDescription("Align Vertically", "AV");

        /// <summary>
        /// "SA" is also used by SurfaceAttributes and SplitterAttributes.
        /// </summary>
        public static readonly GH_InstanceDescription GridPlaneSwapAxes =
            new GH_InstanceDescription("Swap Axes", "SA");

        #endregion

        #region Rebar

        #region BarGroup

        /// <summary>
        /// "RFP" comes from the initials of Rebar Father Part.
        /// </summary>
        public static readonly GH_InstanceDescription RebarFatherPart =
            new GH_InstanceDescription("Rebar Father Part", "RFP");
        /// <summary>
        /// Single bar and group polygons pass "SBSP" and "RGSP".
        /// </summary>
        public static readonly GH_InstanceDescription SingleBarShapePolygon =
            new GH_InstanceDescription("Single Bar Shape Polygon", "SBSP");
        public static readonly GH_InstanceDescription RebarGroupShapePolygon =
            new GH_InstanceDescription("Rebar Group Shape Polygon", "RGSP");

        /// <summary>
        /// Rebar Range passes "RR". Attributes and group attributes pass "RA" and "RGA".
        /// </summary>
        public static readonly GH_InstanceDescription RebarRange =
            new GH_InstanceDescription("Rebar Range", "RR");
        public static readonly GH_InstanceDescription RebarAttributes =
            new GH_InstanceDescription("Rebar Attributes", "RA");
        public static readonly GH_InstanceDescription RebarGroupAttributes =
            new GH_InstanceDescription("Rebar Group Attributes", "RGA");

        /// <summary>
        /// Rebar Set Surface and Guideline pass "RSS" and "RSG".
        /// </summary>
        public static readonly GH_InstanceDescription RebarSetSurface =
            new GH_InstanceDescription("Rebar Set Surface", "RSS");
        public static readonly GH_InstanceDescription RebarSetGuideline =
           new GH_InstanceDescription("Rebar Set Guideline", "RSG");

        #endregion

        #region Attributes

        public static readonly GH_InstanceDescription GuidelineAttributes =
            new GH_InstanceDescription("Guideline Attributes", "GA");
        /// <summary>
        /// "SA" here repeats the code of GridPlaneSwapAxes.
        /// </summary>
        public static readonly GH_InstanceDescription SurfaceAttributes =
            new GH_InstanceDescription("Surface Attributes", "SA");

        /// <summary>
        /// "CS" is also passed by CrankingSide.
        /// </summary>
        public static readonly GH_InstanceDescription CloseShape =
            new GH_InstanceDescription("Close Shape", "CS");
        public static readonly GH_InstanceDescription LegFaceAdditionalOffset =
            new GH_InstanceDescription("Leg Face Additional Offset", "LFAO");
        /// <summary>
        /// "LFLON" is the initials of Leg Face Layer Order Number, five words.
        /// </summary>
        public static readonly GH_InstanceDescription LegFaceLayerOrderNumber =
            new GH_InstanceDescription("Leg Face Layer Order Number", "LFLON");
        public static readonly GH_InstanceDescription LegFaceReversed =
            new GH_InstanceDescription("Leg Face Reversed", "LFR");
        public static readonly GH_InstanceDescription FlipBarSide =
            new GH_InstanceDescription("Flip Bar Side", "FBS");
        /// <summary>
        /// "LSCH" comes from Leg Surface Create Holes.
        /// </summary>
        public static readonly GH_InstanceDescription LegSurfaceCreateHoles =
            new GH_InstanceDescription("Leg Surface Create Holes", "LSCH");
        public static readonly GH_InstanceDescription UseLegSurface =
            new GH_InstanceDescription("Use Leg Surface", "ULS");
        public static readonly GH_InstanceDescription GuidelineFollowEdges =
            new GH_InstanceDescription("Guideline Follow Edges", "GFE");
        /// <summary>
        /// The title "Chamfer Type" matches the ChamferType field, which passes no code. "CT" is
        /// shared with CrankingType.
        /// </summary>
        public static readonly GH_InstanceDescription GuideLineChamferType =
            new GH_InstanceDescription("Chamfer Type", "CT");
        /// <summary>
        /// Not readonly, unlike most fields here, so any code can assign a new object to it at
        /// runtime, and later readers see that object. The next field is declared the same way.
        /// </summary>
        public static GH_InstanceDescription GuideLineInheritOffsets =
            new GH_InstanceDescription("Inherit Offsets");
        public static GH_InstanceDescription GuideLineInheritSpacings =
            new GH_InstanceDescription("Inherit Spacings");

        #endregion

        #region EndDetail

        /// <summary>
        /// Rebar Set End Detail passes "RSED".
        /// </summary>
        public static readonly GH_InstanceDescription RebarSetEndDetail =
           new GH_InstanceDescription("Rebar Set End Detail", "RSED");
        /// <summary>
        /// "EDA" is also passed by EndModifierAttributes.
        /// </summary>
        public static readonly GH_InstanceDescription EndDetailAttributes =
           new GH_InstanceDescription("End Detail Attributes", "EDA");

        /// <summary>
        /// "BA" is shared with BoltAttributes.
        /// </summary>
        public static readonly GH_InstanceDescription BarsAffected =
            new GH_InstanceDescription("Bars Affected", "BA");
        public static readonly GH_InstanceDescription FirstAffected =
            new GH_InstanceDescription("First Affected", "FA");
        /// <summary>
        /// Its title is "Rotation", "R", identical to CrankRotation.
        /// </summary>
        public static readonly GH_InstanceDescription EndDetailRotation =
            new GH_InstanceDescription("Rotation", "R");
        /// <summary>
        /// Rebar Set Father passes "RSF".
        /// </summary>
        public static readonly GH_InstanceDescription RebarSetFather =
            new GH_InstanceDescription("Rebar Set Father", "RSF");
        public static readonly GH_InstanceDescription EndDetailSide =
            new GH_InstanceDescription("End Detail Side", "EDS");
        /// <summary>
        /// RebarSetModifierCurve and RebarSetPropertyModifierCurve pass the same "Rebar Set
        /// Modifier Curve", "RSMC".
        /// </summary>
        public static readonly GH_InstanceDescription RebarSetModifierCurve =
            new GH_InstanceDescription("Rebar Set Modifier Curve", "RSMC");
        public static readonly GH_InstanceDescription RebarSetPropertyModifierCurve =
            new GH_InstanceDescription("Rebar Set Modifier Curve", "RSMC");
        public static readonly GH_InstanceDescription RebarAttributesModifier =
            new GH_InstanceDescription("Rebar Attributes Modifier", "RAM");

        #endregion

        #region Cranking

        /// <summary>
        /// "CA" is shared with CoverAttributes and ComponentAttributes.
        /// </summary>
        public static readonly GH_InstanceDescription CrankingAttributes =
            new GH_InstanceDescription("Cranking Attributes", "CA");
        public static readonly GH_InstanceDescription EndModifierAttributes =
            new GH_InstanceDescription("End Modifier Attributes", "EDA");
        /// <summary>
        /// The field name says Distance, while the title is "Length", "L".
        /// </summary>
        public static readonly GH_InstanceDescription CrankedDistance =
            new GH_InstanceDescription("Length", "L");
        public static readonly GH_InstanceDescription CrankedLengthType =
            new GH_InstanceDescription("Length Type", "LT");
        public static readonly GH_InstanceDescription CrankedOffset =
            new GH_InstanceDescription("Offset", "O");
        /// <summary>
        /// "CS" is shared with CloseShape.
        /// </summary>
        public static readonly GH_InstanceDescription CrankingSide =
            new GH_InstanceDescription("Cranking Side", "CS");
        /// <summary>
        /// Ratio passes "R".
        /// </summary>
        public static readonly GH_InstanceDescription CrankedRatio =
            new GH_InstanceDescription("Ratio", "R");
        public static readonly GH_InstanceDescription CrankingType =
            new GH_InstanceDescription("Cranking Type", "CT");
        /// <summary>
        /// Straight Length passes "SL", as ShapeLocation does.
        /// </summary>
        public static readonly GH_InstanceDescription CrankStraightLength =
            new GH_InstanceDescription("Straight Length", "SL");
        public static readonly GH_InstanceDescription CrankRotation =
            new GH_InstanceDescription("Rotation", "R");
        /// <summary>
        /// This field and the next two are not readonly, so an assignment anywhere replaces them
        /// for every later reader.
        /// </summary>
        public static GH_InstanceDescription AdjustmentType =
            new GH_InstanceDescription("Adjustment Type", "AT");
        public static GH_InstanceDescription AdjustmentLength =
            new GH_InstanceDescription("Adjustment Length", "AL");
        public static GH_InstanceDescription AlignBarEnds =
            new GH_InstanceDescription("Align Bar Ends", "ABE");

        #endregion

        #region Lapping

        /// <summary>
        /// Splitter passes "S".
        /// </summary>
        public static readonly GH_InstanceDescription Splitter =
          new GH_InstanceDescription("Splitter", "S");
        /// <summary>
        /// "RSSC" comes from the initials of Rebar Set Splitter Curve.
        /// </summary>
        public static readonly GH_InstanceDescription RebarSetSplitterCurve =
            new GH_InstanceDescription("Rebar Set Splitter Curve", "RSSC");
        /// <summary>
        /// Lapping and lapping cranking pass "LA" and "LCA".
        /// </summary>
        public static readonly GH_InstanceDescription LappingAttributes =
            new GH_InstanceDescription("Lapping Attributes", "LA");
        public static readonly GH_InstanceDescription LappingCrankingAttributes =
            new GH_InstanceDescription("Lapping Cranking Attributes", "LCA");
        public static readonly GH_InstanceDescription SplitterAttributes =
            new GH_InstanceDescription("Splitter Attributes", "SA");
        /// <summary>
        /// "FE" is the plain form. GuidelineFollowEdges prefixes G to make "GFE".
        /// </summary>
        public static readonly GH_InstanceDescription FollowEdges =
            new GH_InstanceDescription("Follow Edges", "FE");
        /// <summary>
        /// "SO" is also passed by StaggerOffset.
        /// </summary>
        public static readonly GH_InstanceDescription SplitOffset =
            new GH_InstanceDescription("Split Offset", "SO");
        /// <summary>
        /// The second string is the word "Type", not initials. PropertyModifier passes the same
        /// word.
        /// </summary>
        public static readonly GH_InstanceDescription LappingType =
            new GH_InstanceDescription("Lapping Type", "Type");
        public static readonly GH_InstanceDescription LapLength =
            new GH_InstanceDescription("Lap Length", "LL");
        /// <summary>
        /// Lap Side and Lap Placement pass "LS" and "LP".
        /// </summary>
        public static readonly GH_InstanceDescription LapSide =
            new GH_InstanceDescription("Lap Side", "LS");
        public static readonly GH_InstanceDescription LapPlacement =
            new GH_InstanceDescription("Lap Placement", "LP");
        /// <summary>
        /// The code "SDT" does not follow the two-word title letter for letter.
        /// </summary>
        public static readonly GH_InstanceDescription StaggerType =
            new GH_InstanceDescription("Stagger Type", "SDT");
        public static readonly GH_InstanceDescription StaggerOffset =
            new GH_InstanceDescription("Stagger Offset", "SO");
        public static readonly GH_InstanceDescription PropertyModifierAttributes =
           new GH_InstanceDescription("Property Modifier Attributes", "PMA");
        /// <summary>
        /// Its title is "Property Modifier", with "Type" as the second string.
        /// </summary>
        public static readonly GH_InstanceDescription PropertyModifier =
           new GH_InstanceDescription("Property Modifier", "Type");
        /// <summary>
        /// Modify Distribution passes "MD", the same as DistanceMarkDirection.
        /// </summary>
        public static readonly GH_InstanceDescription ModifyDistribution =
           new GH_InstanceDescription("Modify Distribution", "MD");
        /// <summary>
        /// "AWBP" comes from Affect Whole Bar Plane.
        /// </summary>
        public static readonly GH_InstanceDescription AffectWholeBarPlane =
           new GH_InstanceDescription("Affect Whole Bar Plane", "AWBP");
        public static readonly GH_InstanceDescription GroupingType =
           new GH_InstanceDescription("Grouping Type", "GT");

        #endregion

        #region RebarBases

        /// <summary>
        /// "HA" is also passed by HookAngle.
        /// </summary>
        public static readonly GH_InstanceDescription HookAttributes =
            new GH_InstanceDescription("Hook Attributes", "HA");
        public static readonly GH_InstanceDescription CoverAttributes =
            new GH_InstanceDescription("Cover Attributes", "CA");

        /// <summary>
        /// Reinforcing Bar passes "RB".
        /// </summary>
        public static readonly GH_InstanceDescription ReinforcingBar =
            new GH_InstanceDescription("Reinforcing Bar", "RB");
        /// <summary>
        /// Rebar Size and Rebar Grade pass "RS" and "RG". RebarSpacings uses "RS" too.
        /// </summary>
        public static readonly GH_InstanceDescription RebarSize =
            new GH_InstanceDescription("Rebar Size", "RS");
        public static readonly GH_InstanceDescription RebarGrade =
            new GH_InstanceDescription("Rebar Grade", "RG");
        public static readonly GH_InstanceDescription RebarRadius =
            new GH_InstanceDescription("Radius", "R");
        public static readonly GH_InstanceDescription RebarPrefix =
            new GH_InstanceDescription("Prefix", "P");
        public static readonly GH_InstanceDescription RebarStartNumber =
            new GH_InstanceDescription("Start Number", "SN");
        /// <summary>
        /// The code "IPD" uses the first letters of three of the four words in Input Point
        /// Deforming State.
        /// </summary>
        public static readonly GH_InstanceDescription InputPointDeformingState =
            new GH_InstanceDescription("Input Point Deforming State", "IPD");

        #endregion

        #region RebarGroup

        /// <summary>
        /// "NOB" keeps the O of Of.
        /// </summary>
        public static readonly GH_InstanceDescription NumberOfBars =
            new GH_InstanceDescription("Number Of Bars", "NOB");
        public static readonly GH_InstanceDescription RebarSpacings =
            new GH_InstanceDescription("Rebar Spacings", "RS");

        /// <summary>
        /// Spacing and exclude types pass "RST" and "RET".
        /// </summary>
        public static readonly GH_InstanceDescription RebarSpacingType =
            new GH_InstanceDescription("Rebar Spacing Type", "RST");
        public static readonly GH_InstanceDescription RebarExcludeType =
            new GH_InstanceDescription("Rebar Exclude Type", "RET");

        /// <summary>
        /// The stirrup entries pass "SS", "ST" and "CST".
        /// </summary>
        public static readonly GH_InstanceDescription SpiralStirrups =
            new GH_InstanceDescription("Spiral Stirrups", "SS");
        public static readonly GH_InstanceDescription StirrupType =
            new GH_InstanceDescription("Stirrup Type", "ST");
        public static readonly GH_InstanceDescription CircularStirrupType =
            new GH_InstanceDescription("Circular Stirrup Type", "CST");

        #endregion

        #region Hooks   

        /// <summary>
        /// HookRadius and HookRotation both pass "HR". The Start and End hook groups repeat this,
        /// with "SHR" twice and "EHR" twice.
        /// </summary>
        public static readonly GH_InstanceDescription HookShape =
            new GH_InstanceDescription("Hook Shape", "HS");
        public static readonly GH_InstanceDescription HookAngle =
            new GH_InstanceDescription("Hook Angle", "HA");
        public static readonly GH_InstanceDescription HookRadius =
            new GH_InstanceDescription("Hook Radius", "HR");
        public static readonly GH_InstanceDescription HookLength =
            new GH_InstanceDescription("Hook Length", "HL");
        public static readonly GH_InstanceDescription HookRotation =
            new GH_InstanceDescription("Hook Rotation", "HR");

        #endregion

        #region StartHook   

        /// <summary>
        /// The start hook codes are the hook codes with S in front, for example "HS" becomes "SHS".
        /// </summary>
        public static readonly GH_InstanceDescription StartHookShape =
            new GH_InstanceDescription("Start Hook Shape", "SHS");
        public static readonly GH_InstanceDescription StartHookAngle =
            new GH_InstanceDescription("Start Hook Angle", "SHA");
        public static readonly GH_InstanceDescription StartHookRadius =
            new GH_InstanceDescription("Start Hook Radius", "SHR");
        public static readonly GH_InstanceDescription StartHookLength =
            new GH_InstanceDescription("Start Hook Length", "SHL");
        public static readonly GH_InstanceDescription StartHookRotation =
            new GH_InstanceDescription("Start Hook Rotation", "SHR");

        #endregion

        #region EndHook   

        /// <summary>
        /// The end hook codes put E in front in the same way.
        /// </summary>
        public static readonly GH_InstanceDescription EndHookShape =
            new GH_InstanceDescription("End Hook Shape", "EHS");
        public static readonly GH_InstanceDescription EndHookAngle =
            new GH_InstanceDescription("End Hook Angle", "EHA");
        public static readonly GH_InstanceDescription EndHookRadius =
            new GH_InstanceDescription("End Hook Radius", "EHR");
        public static readonly GH_InstanceDescription EndHookLength =
            new GH_InstanceDescription("End Hook Length", "EHL");
        public static readonly GH_InstanceDescription EndHookRotation =
            new GH_InstanceDescription("End Hook Rotation", "EHR");

        #endregion

        #endregion

        #region Chamfers

        /// <summary>
        /// Chamfer Type passes a title alone.
        /// </summary>
        public static readonly GH_InstanceDescription ChamferType =
            new GH_InstanceDescription("Chamfer Type");

        /// <summary>
        /// Chamfer X and Y pass "CX" and "CY".
        /// </summary>
        public static readonly GH_InstanceDescription ChamferX =
            new GH_InstanceDescription("Chamfer X", "CX");
        public static readonly GH_InstanceDescription ChamferY =
            new GH_InstanceDescription("Chamfer Y", "CY");
        /// <summary>
        /// ChamferDz1 and ChamferDz2 both pass "CDZ", without the digit.
        /// </summary>
        public static readonly GH_InstanceDescription ChamferDz1 =
            new GH_InstanceDescription("Chamfer Dz1", "CDZ");
        public static readonly GH_InstanceDescription ChamferDz2 =
            new GH_InstanceDescription("Chamfer Dz2", "CDZ");

        /// <summary>
        /// The singular and plural chamfer codes are "C" and "Cs".
        /// </summary>
        public static readonly GH_InstanceDescription Chamfer =
            new GH_InstanceDescription("Chamfer", "C");
        public static readonly GH_InstanceDescription Chamfers =
            new GH_InstanceDescription("Chamfers", "Cs");

        /// <summary>
        /// The distance codes append the axis letter, "CDX" and "CDY".
        /// </summary>
        public static readonly GH_InstanceDescription ChamferDistanceX =
            new GH_InstanceDescription("Chamfer Distance X", "CDX");
        public static readonly GH_InstanceDescription ChamferDistanceY =
            new GH_InstanceDescription("Chamfer Distance Y", "CDY");

        /// <summary>
        /// The field name and title are spelled as they stand, "Indicies", and the code is "Is".
        /// </summary>
        public static readonly GH_InstanceDescription ChamferCornerIndicies =
            new GH_InstanceDescription("Chamfer Corner Indicies", "Is");

        #endregion

        #region EdgeChamfer

        /// <summary>
        /// "FCET" and "FBD" come from the initials of the first end settings. "SCET" and "SBD" do
        /// the same for the second.
        /// </summary>
        public static readonly GH_InstanceDescription FirstChamferEndType =
            new GH_InstanceDescription("First Chamfer End Type", "FCET");
        public static readonly GH_InstanceDescription FirstBevelDimension =
            new GH_InstanceDescription("First Bevel Dimension", "FBD");
        public static readonly GH_InstanceDescription SecondChamferEndType =
            new GH_InstanceDescription("Second Chamfer End Type", "SCET");
        public static readonly GH_InstanceDescription SecondBevelDimension =
            new GH_InstanceDescription("Second Bevel Dimension", "SBD");
        /// <summary>
        /// "OPOs" marks the plural with a lower-case s.
        /// </summary>
        public static readonly GH_InstanceDescription OnPlaneOffsets =
            new GH_InstanceDescription("On Plane Offsets", "OPOs");
        public static readonly GH_InstanceDescription FromPlaneOffset =
            new GH_InstanceDescription("From Plane Offset", "FPO");
        /// <summary>
        /// The start and end offsets pass "SFPO" and "EFPO".
        /// </summary>
        public static readonly GH_InstanceDescription StartFromPlaneOffset =
            new GH_InstanceDescription("Start From Plane Offset", "SFPO");
        public static readonly GH_InstanceDescription EndFromPlaneOffset =
            new GH_InstanceDescription("End From Plane Offset", "EFPO");

        #endregion

        #region PointOffsets

        /// <summary>
        /// The value and type codes differ by a trailing T, "SPO" versus "SPOT".
        /// </summary>
        public static readonly GH_InstanceDescription StartPointOffsetValue =
            new GH_InstanceDescription("Start Point Offset", "SPO");
        public static readonly GH_InstanceDescription StartPointOffsetType =
            new GH_InstanceDescription("Start Point Offset Type", "SPOT");

        /// <summary>
        /// End point offset value and type pass "EPO" and "EPOT".
        /// </summary>
        public static readonly GH_InstanceDescription EndPointOffsetValue =
            new GH_InstanceDescription("End Point Offset", "EPO");
        public static readonly GH_InstanceDescription EndPointOffsetType =
            new GH_InstanceDescription("End Point Offset Type", "EPOT");

        #endregion

        #region Weld

        /// <summary>
        /// Weld main part, secondary part and curve pass "WMP", "WSP" and "WC". WeldContour also
        /// uses "WC".
        /// </summary>
        public static readonly GH_InstanceDescription WeldMainPart =
            new GH_InstanceDescription("Weld Main Part", "WMP");
        public static readonly GH_InstanceDescription WeldSecondaryPart =
            new GH_InstanceDescription("Weld Secondary Part", "WSP");
        public static readonly GH_InstanceDescription WeldCurve =
            new GH_InstanceDescription("Weld Curve", "WC");

        /// <summary>
        /// "WA" is passed by five fields: Attributes Above, Attributes Below, Around, Attributes
        /// and Angle.
        /// </summary>
        public static readonly GH_InstanceDescription WeldAttributesAbove =
            new GH_InstanceDescription("Weld Attributes Above", "WA");
        public static readonly GH_InstanceDescription WeldAttributesBelow =
            new GH_InstanceDescription("Weld Attributes Below", "WA");

        /// <summary>
        /// "WCA" is shared with WeldConnectAs.
        /// </summary>
        public static readonly GH_InstanceDescription WeldCommonAttributes =
            new GH_InstanceDescription("Weld Common Attributes", "WCA");
        public static readonly GH_InstanceDescription WeldAround =
            new GH_InstanceDescription("Weld Around", "WA");
        public static readonly GH_InstanceDescription WeldWorkshop =
            new GH_InstanceDescription("Weld Workshop", "WW");
        /// <summary>
        /// "WP" is passed by five fields: Position, Placement, Preparation, Prefix and Pitch.
        /// </summary>
        public static readonly GH_InstanceDescription WeldPosition =
            new GH_InstanceDescription("Weld Position", "WP");

        /// <summary>
        /// "WS" is also passed by WeldSize.
        /// </summary>
        public static readonly GH_InstanceDescription WeldShape =
            new GH_InstanceDescription("Weld Shape", "WS");
        public static readonly GH_InstanceDescription WeldConnectAs =
            new GH_InstanceDescription("Weld Connect As", "WCA");
        public static readonly GH_InstanceDescription WeldPlacement =
            new GH_InstanceDescription("Weld Placement", "WP");
        public static readonly GH_InstanceDescription WeldPreparation =
            new GH_InstanceDescription("Weld Preparation", "WP");

        /// <summary>
        /// Weld Attributes passes "WA" again.
        /// </summary>
        public static readonly GH_InstanceDescription WeldAttributes =
            new GH_InstanceDescription("Weld Attributes", "WA");
        public static readonly GH_InstanceDescription WeldPrefix =
            new GH_InstanceDescription("Weld Prefix", "WP");
        public static readonly GH_InstanceDescription WeldType =
            new GH_InstanceDescription("Weld Type", "WT");
        public static readonly GH_InstanceDescription WeldSize =
            new GH_InstanceDescription("Weld Size", "WS");
        /// <summary>
        /// Additional size passes "WAS".
        /// </summary>
        public static readonly GH_InstanceDescription WeldAdditionalSize =
            new GH_InstanceDescription("Weld Additional Size", "WAS");
        public static readonly GH_InstanceDescription WeldAngle =
            new GH_InstanceDescription("Weld Angle", "WA");
        public static readonly GH_InstanceDescription WeldContour =
            new GH_InstanceDescription("Weld Contour", "WC");
        public static readonly GH_InstanceDescription WeldFinish =
            new GH_InstanceDescription("Weld Finish", "WF");
        /// <summary>
        /// Root face and root opening pass "WRF" and "WRO".
        /// </summary>
        public static readonly GH_InstanceDescription WeldRootFace =
            new GH_InstanceDescription("Weld Root Face", "WRF");
        /// <summary>
        /// Effective Throat passes "WET".
        /// </summary>
        public static readonly GH_InstanceDescription WeldEffectiveThroat =
            new GH_InstanceDescription("Weld Effective Throat", "WET");
        public static readonly GH_InstanceDescription WeldRootOpening =
            new GH_InstanceDescription("Weld Root Opening", "WRO");

        /// <summary>
        /// Increment amount and length pass "WIA" and "WL".
        /// </summary>
        public static readonly GH_InstanceDescription WeldIncrementAmount =
            new GH_InstanceDescription("Weld Increment Amount", "WIA");
        public static readonly GH_InstanceDescription WeldLength =
            new GH_InstanceDescription("Weld Length", "WL");
        public static readonly GH_InstanceDescription WeldPitch =
            new GH_InstanceDescription("Weld Pitch", "WP");

        /// <summary>
        /// "WTIA" comes from Weld Tail Information Attributes. The component entry spells
        /// TailInformation as one word.
        /// </summary>
        public static readonly GH_InstanceDescription WeldTailInformationAttributes =
            new GH_InstanceDescription("Weld Tail Information Attributes", "WTIA");
        /// <summary>
        /// "WN" keeps only the first two letters of Weld NDT Inspection.
        /// </summary>
        public static readonly GH_InstanceDescription WeldNDTInspection =
            new GH_InstanceDescription("Weld NDT Inspection", "WN");
        /// <summary>
        /// Classification and Coefficient both pass "WEC".
        /// </summary>
        public static readonly GH_InstanceDescription WeldElectrodeClassification =
            new GH_InstanceDescription("Weld Electrode Classification", "WEC");
        public static readonly GH_InstanceDescription WeldElectrodeStrength =
            new GH_InstanceDescription("Weld Electrode Strength", "WES");
        public static readonly GH_InstanceDescription WeldElectrodeCoefficient =
            new GH_InstanceDescription("Weld Electrode Coefficient", "WEC");
        /// <summary>
        /// Process Type passes "WPT", and Reference Text below passes "WRT".
        /// </summary>
        public static readonly GH_InstanceDescription WeldProcessType =
            new GH_InstanceDescription("Weld Process Type", "WPT");
        public static readonly GH_InstanceDescription WeldReferenceText =
            new GH_InstanceDescription("Weld Reference Text", "WRT");

        #endregion

        #region Parts

        /// <summary>
        /// Attaching, cutting and fitting father parts pass "AFP", "CFP" and "FFP".
        /// </summary>
        public static readonly GH_InstanceDescription AttachingFatherPart =
            new GH_InstanceDescription("Attaching Father Part", "AFP");
        public static readonly GH_InstanceDescription CuttingFatherPart =
            new GH_InstanceDescription("Cutting Father Part", "CFP");
        public static readonly GH_InstanceDescription FittingFatherPart =
          new GH_InstanceDescription("Fitting Father Part", "FFP");


        /// <summary>
        /// The operative part codes end in OP: "AOP", "COP" and "DOP".
        /// </summary>
        public static readonly GH_InstanceDescription AttachingOperativePart =
            new GH_InstanceDescription("Attaching Operative Part", "AOP");
        public static readonly GH_InstanceDescription CuttingOperativePart =
            new GH_InstanceDescription("Cutting Operative Part", "COP");
        public static readonly GH_InstanceDescription DeleteOperativePart =
            new GH_InstanceDescription("Delete Operative Part", "DOP");

        #endregion

        #region Rest

        /// <summary>
        /// "FP" is also passed by SurfaceObjectFatherPart.
        /// </summary>
        public static readonly GH_InstanceDescription FlipPlane =
         new GH_InstanceDescription("Flip Plane", "FP");

        /// <summary>
        /// Beam To Split passes "BTS". First Beam and New Beam pass "FB" and "NB".
        /// </summary>
        public static readonly GH_InstanceDescription BeamToSplit =
            new GH_InstanceDescription("Beam To Split", "BTS");
        public static readonly GH_InstanceDescription FirstBeam =
            new GH_InstanceDescription("First Beam", "FB");
        public static readonly GH_InstanceDescription NewBeam =
            new GH_InstanceDescription("New Beam", "NB");

        /// <summary>
        /// The code "ZA" reverses the order of the title words.
        /// </summary>
        public static readonly GH_InstanceDescription AlignWithZ =
           new GH_InstanceDescription("Align With Z", "ZA");

        #endregion

        #region Control

        /// <summary>
        /// Control object color and line type pass "COC" and "COLT".
        /// </summary>
        public static readonly GH_InstanceDescription ControlObjectColor =
            new GH_InstanceDescription("Control Object Color", "COC");
        public static readonly GH_InstanceDescription ControlObjectLineType =
            new GH_InstanceDescription("Control Object Line Type", "COLT");
        /// <summary>
        /// The code "N/A" is passed as the short string. It is not formed from the title.
        /// </summary>
        public static readonly GH_InstanceDescription ControlObjectLineTypeUnavailable =
            new GH_InstanceDescription("Control Object Line Type Unavailable", "N/A");

        #endregion

        #region SurfaceTreatment

        /// <summary>
        /// Type and Thickness both pass "STT".
        /// </summary>
        public static readonly GH_InstanceDescription SurfaceTreatmentType =
            new GH_InstanceDescription("Surface Treatment Type", "STT");
        public static readonly GH_InstanceDescription SurfaceTreatmentThickness =
            new GH_InstanceDescription("Surface Treatment Thickness", "STT");
        /// <summary>
        /// Surface treatment colour passes "STC".
        /// </summary>
        public static readonly GH_InstanceDescription SurfaceTreatmentColor =
            new GH_InstanceDescription("Surface Treatment Color", "STC");


        #endregion

        #region Solids

        /// <summary>
        /// "SCT" comes from Solid Creation Type. Polyline Thickness passes "PT".
        /// </summary>
        public static readonly GH_InstanceDescription SolidCreationType =
            new GH_InstanceDescription("Solid Creation Type", "SCT");
        public static readonly GH_InstanceDescription PolylineThickness =
            new GH_InstanceDescription("Polyline Thickness", "PT");

        #endregion

        #region Visual

        /// <summary>
        /// Display Color passes "C".
        /// </summary>
        public static readonly GH_InstanceDescription DisplayColor =
            new GH_InstanceDescription("Display Color", "C");

        #endregion

        #region Output

        /// <summary>
        /// Output and Async Output pass a title alone.
        /// </summary>
        public static readonly GH_InstanceDescription Output =
            new GH_InstanceDescription("Output");

        public static readonly GH_InstanceDescription AsyncOutput =
            new GH_InstanceDescription("Async Output");

        #endregion

        #region Param

        /// <summary>
        /// Param group: title-only entries, several of which repeat the texts of the Components
        /// group fields such as PointParam.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaPoint =
            new GH_InstanceDescription("Tekla Point");

        #region ModelObjects

        /// <summary>
        /// Same text as ModelObjectParam.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaModelObject =
            new GH_InstanceDescription("Tekla Model Object");

        #region Part

        public static readonly GH_InstanceDescription TeklaPart =
            new GH_InstanceDescription("Tekla Part");

        /// <summary>
        /// Chamferable part passes a title only.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaChamferablePart =
            new GH_InstanceDescription("Tekla Chamferable Part");

        #region Beam

        public static readonly GH_InstanceDescription TeklaBeam =
            new GH_InstanceDescription("Tekla Beam");
        /// <summary>
        /// Adds CreateBeamGrayIcon to the "Tekla Beam" title. It is the only beam entry in this
        /// group with an image.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaBeamInput =
            new GH_InstanceDescription("Tekla Beam", Resources.CreateBeamGrayIcon);
        /// <summary>
        /// The plural, poly-beam, column and panel entries pass titles alone.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaBeams =
            new GH_InstanceDescription("Tekla Beams");
        public static readonly GH_InstanceDescription TeklaPolyBeam =
            new GH_InstanceDescription("Tekla PolyBeam");
        public static readonly GH_InstanceDescription TeklaColumn =
            new GH_InstanceDescription("Tekla Column");
        public static readonly GH_InstanceDescription TeklaPanel =
            new GH_InstanceDescription("Tekla Panel");

        #endregion

        public static readonly GH_InstanceDescription TeklaPlate =
            new GH_InstanceDescription("Tekla Plate");
        /// <summary>
        /// Adds the CreatePlate image to "Tekla Plate".
        /// </summary>
        public static readonly GH_InstanceDescription TeklaPlateInput =
            new GH_InstanceDescription("Tekla Plate", Resources.CreatePlate);
        /// <summary>
        /// The bent plate, lofted plate, weld, slab and lofted slab entries pass titles only.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaBentPlate =
            new GH_InstanceDescription("Tekla Bent Plate");
        public static readonly GH_InstanceDescription TeklaLoftedPlate =
            new GH_InstanceDescription("Tekla Lofted Plate");
        public static readonly GH_InstanceDescription TeklaWeld =
            new GH_InstanceDescription("Tekla Weld");
        public static readonly GH_InstanceDescription TeklaSlab =
            new GH_InstanceDescription("Tekla Slab");
        public static readonly GH_InstanceDescription TeklaLoftedSlab =
            new GH_InstanceDescription("Tekla Lofted Slab");

        #region Footing

        /// <summary>
        /// The footing, pad footing and strip footing entries pass titles alone.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaFooting =
            new GH_InstanceDescription("Tekla Footing");

        public static readonly GH_InstanceDescription TeklaPadFooting =
            new GH_InstanceDescription("Tekla Pad Footing");

        public static readonly GH_InstanceDescription TeklaStripFooting =
            new GH_InstanceDescription("Tekla Strip Footing");

        #endregion

        public static readonly GH_InstanceDescription TeklaItem =
            new GH_InstanceDescription("Tekla Item");
        /// <summary>
        /// The field is TeklaBolt, while the title says "Tekla Bolt Group".
        /// </summary>
        public static readonly GH_InstanceDescription TeklaBolt =
            new GH_InstanceDescription("Tekla Bolt Group");

        #region Rebar

        /// <summary>
        /// The single rebar, group and set entries pass titles alone.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaSingleRebar =
            new GH_InstanceDescription("Tekla Single Rebar");
        public static readonly GH_InstanceDescription TeklaRebarGroup =
            new GH_InstanceDescription("Tekla Rebar Group");
        public static readonly GH_InstanceDescription TeklaRebarSet =
            new GH_InstanceDescription("Tekla Rebar Set");

        #endregion

        public static readonly GH_InstanceDescription TeklaAssembly =
            new GH_InstanceDescription("Tekla Assembly");
        public static readonly GH_InstanceDescription TeklaCastUnit =
            new GH_InstanceDescription("Tekla Cast Unit");
        /// <summary>
        /// The title keeps the slash, "Assemblable/Assembly".
        /// </summary>
        public static readonly GH_InstanceDescription TeklaAssemblableOrAssembly =
            new GH_InstanceDescription("Tekla Assemblable/Assembly");

        #region Component

        public static readonly GH_InstanceDescription TeklaComponent =
            new GH_InstanceDescription("Tekla Component");

        /// <summary>
        /// Tekla Grid passes a title alone.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaGrid =
        new GH_InstanceDescription("Tekla Grid");

        #endregion

        #region Booleans

        /// <summary>
        /// The boolean, attached part, cut and cut part entries pass titles only.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaBooleanAdd =
            new GH_InstanceDescription("Tekla Boolean Add");
        public static readonly GH_InstanceDescription TeklaBooleanAttachedPart =
            new GH_InstanceDescription("Tekla Boolean Attached Part");
        public static readonly GH_InstanceDescription TeklaBooleanCut =
            new GH_InstanceDescription("Tekla Boolean Cut");
        public static readonly GH_InstanceDescription TeklaBooleanCutPart =
            new GH_InstanceDescription("Tekla Boolean Cut Part");
        public static readonly GH_InstanceDescription TeklaCutPlane =
            new GH_InstanceDescription("Tekla Cut Plane");
        /// <summary>
        /// Passes CreateEdgeChamferGray, the image of EdgeChamferComponent. TeklaFitting below
        /// passes FittingGray.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaEdgeChamfer =
            new GH_InstanceDescription("Tekla Edge Chamfer", Resources.CreateEdgeChamferGray);
        public static readonly GH_InstanceDescription TeklaFitting =
            new GH_InstanceDescription("Tekla Fitting", Resources.FittingGray);

        #endregion
        #endregion

        /// <summary>
        /// The control object, surface treatment and surface object entries pass titles only.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaControlObject =
            new GH_InstanceDescription("Tekla Control Object");

        public static readonly GH_InstanceDescription TeklaSurfaceTreatment =
            new GH_InstanceDescription("Tekla Surface Treatment");

        public static readonly GH_InstanceDescription TeklaSurfaceObject =
            new GH_InstanceDescription("Tekla Surface Object");

        #endregion

        #region Tree

        /// <summary>
        /// The father and children entries pass a title alone.
        /// </summary>
        public static readonly GH_InstanceDescription TeklaFather =
            new GH_InstanceDescription("Tekla Father");
        public static readonly GH_InstanceDescription TeklaChildren =
            new GH_InstanceDescription("Tekla Children");

        /// <summary>
        /// An Ex-typed entry whose second string is a sentence.
        /// </summary>
        public static readonly GH_InstanceDescriptionEx SmartAssociateSurfaces =
       new GH_InstanceDescriptionEx("Smart Auto Associate Surfaces", "Automatically associates surfaces so that plate-like objects become associated to Tekla structures.");
        #endregion

        #region Other

        /// <summary>
        /// The title is lower case after the first word.
        /// </summary>
        public static readonly GH_InstanceDescription ObjectToExpand =
            new GH_InstanceDescription("Object to expand");

        #region Pipeline

        /// <summary>
        /// Object Type passes "OT". Selection filter and bounding box pass "SF" and "RBB".
        /// </summary>
        public static readonly GH_InstanceDescription PipelineObjectType =
            new GH_InstanceDescription("Object Type", "OT");
        public static readonly GH_InstanceDescription PipelineSelectionFilter =
            new GH_InstanceDescription("Selection filter", "SF");
        public static readonly GH_InstanceDescription PipelineRestrictingBoundingBox =
            new GH_InstanceDescription("Restricting Bounding Box", "RBB");
        /// <summary>
        /// Passes ObjectPipelineIcon_Gray, the same image as ObjectPipeline, although it sits among
        /// parameter entries.
        /// </summary>
        public static readonly GH_InstanceDescription RunPipelineComponent =
            new GH_InstanceDescription("Run Pipeline", Resources.ObjectPipelineIcon_Gray);

        #endregion

        #region SelectionFilter

        /// <summary>
        /// Filter Name passes a title alone and matches GetFilterExpressionFilterName. Expression
        /// and created name pass "F" and "CF".
        /// </summary>
        public static readonly GH_InstanceDescription FilterName =
            new GH_InstanceDescription("Filter Name");
        public static readonly GH_InstanceDescription FilterExpression =
            new GH_InstanceDescription("Filter Expression", "F");
        public static readonly GH_InstanceDescription CreatedFilterName =
            new GH_InstanceDescription("Created Filter Name", "CF");

        #endregion

        #region FilterExpression

        /// <summary>
        /// The four filter expression entries pass titles only. The last uses the text
        /// "SObjGrpString" as it stands.
        /// </summary>
        public static readonly GH_InstanceDescription GetFilterExpressionSelectionFilter =
            new GH_InstanceDescription("Selection Filter");
        public static readonly GH_InstanceDescription GetFilterExpressionFilterName =
            new GH_InstanceDescription("Filter Name");
        public static readonly GH_InstanceDescription GetFilterExpressionExpression =
            new GH_InstanceDescription("Expression");
        public static readonly GH_InstanceDescription GetFilterExpressionSObjGrpString =
            new GH_InstanceDescription("SObjGrpString");

        #endregion

        #region ProjectInfo

        /// <summary>
        /// Named Guid, so inside ParamInfos an expression such as Guid.NewGuid() binds to this
        /// field. It must be written System.Guid.NewGuid() there.
        /// </summary>
        public static readonly GH_InstanceDescription Guid =
            new GH_InstanceDescription("Guid", "G");

        /// <summary>
        /// Most project entries pass a title alone. ProjectNumber is the only one that adds a code,
        /// "PN".
        /// </summary>
        public static readonly GH_InstanceDescription ProjectAddress =
            new GH_InstanceDescription("Project Address");
        public static readonly GH_InstanceDescription ProjectBuilder =
            new GH_InstanceDescription("Project Builder");
        public static readonly GH_InstanceDescription ProjectCountry =
            new GH_InstanceDescription("Project Country");
        public static readonly GH_InstanceDescription ProjectDescription =
            new GH_InstanceDescription("Project Description");
        public static readonly GH_InstanceDescription ProjectDesigner =
            new GH_InstanceDescription("Project Designer");
        /// <summary>
        /// The start and end date entries store only titles. They hold no date values.
        /// </summary>
        public static readonly GH_InstanceDescription ProjectEndDate =
            new GH_InstanceDescription("Project End Date");
        public static readonly GH_InstanceDescription ProjectGuid =
            new GH_InstanceDescription("Project Guid");
        public static readonly GH_InstanceDescription ProjectInfo1 =
            new GH_InstanceDescription("Project Info 1");
        public static readonly GH_InstanceDescription ProjectInfo2 =
            new GH_InstanceDescription("Project Info 2");
        public static readonly GH_InstanceDescription ProjectLocation =
            new GH_InstanceDescription("Project Location");
        public static readonly GH_InstanceDescription ProjectName =
            new GH_InstanceDescription("Project Name");
        public static readonly GH_InstanceDescription ProjectObject =
            new GH_InstanceDescription("Project Object");
        public static readonly GH_InstanceDescription ProjectPostalBox =
            new GH_InstanceDescription("Project Postal Box");
        public static readonly GH_InstanceDescription ProjectPostalCode =
            new GH_InstanceDescription("Project Postal Code");
        public static readonly GH_InstanceDescription ProjectNumber =
            new GH_InstanceDescription("Project Number", "PN");
        public static readonly GH_InstanceDescription ProjectRegion =
            new GH_InstanceDescription("Project Region");
        public static readonly GH_InstanceDescription ProjectStartDate =
            new GH_InstanceDescription("Project Start Date");
        public static readonly GH_InstanceDescription ProjectTown =
            new GH_InstanceDescription("Project Town");

        #endregion

        #region ModelInfo

        /// <summary>
        /// The model entries pass titles without codes.
        /// </summary>
        public static readonly GH_InstanceDescription ModelCurrentPhase =
            new GH_InstanceDescription("Current Phase");
        public static readonly GH_InstanceDescription ModelModelName =
            new GH_InstanceDescription("Model Name");
        public static readonly GH_InstanceDescription ModelPath =
            new GH_InstanceDescription("Model Path");
        public static readonly GH_InstanceDescription ModelNorthDirection =
            new GH_InstanceDescription("North Direction");
        public static readonly GH_InstanceDescription ModelSharedModel =
            new GH_InstanceDescription("Shared Model");
        public static readonly GH_InstanceDescription ModelSingleUserModel =
            new GH_InstanceDescription("Single User Model");

        #endregion

        #region BasePoint

        /// <summary>
        /// Most base point entries pass titles alone. East West and North South add "EW" and "NS".
        /// </summary>
        public static readonly GH_InstanceDescription BasePoint =
            new GH_InstanceDescription("Base Point");
        public static readonly GH_InstanceDescription BasePointAngleToNorth =
            new GH_InstanceDescription("Angle To North");
        public static readonly GH_InstanceDescription BasePointCoordinateSystem =
            new GH_InstanceDescription("Coordinate System");
        public static readonly GH_InstanceDescription BasePointDescription =
            new GH_InstanceDescription("Description");
        public static readonly GH_InstanceDescription BasePointEastWest =
            new GH_InstanceDescription("East West", "EW");
        public static readonly GH_InstanceDescription BasePointElevation =
            new GH_InstanceDescription("Elevation");
        public static readonly GH_InstanceDescription BasePointIsLocked =
            new GH_InstanceDescription("Is Locked");
        public static readonly GH_InstanceDescription BasePointIsProjectBasePoint =
            new GH_InstanceDescription("Is Project Base Point");
        public static readonly GH_InstanceDescription BasePointLatitude =
            new GH_InstanceDescription("Latitude");
        public static readonly GH_InstanceDescription BasePointLocationInModelPoint =
            new GH_InstanceDescription("Location In Model Point");
        public static readonly GH_InstanceDescription BasePointLongitude =
            new GH_InstanceDescription("Longitude");
        /// <summary>
        /// Its title is "Name", the same as the Name field, but it passes no "N" code.
        /// </summary>
        public static readonly GH_InstanceDescription BasePointName =
            new GH_InstanceDescription("Name");
        public static readonly GH_InstanceDescription BasePointNorthSouth =
            new GH_InstanceDescription("North South", "NS");
        public static readonly GH_InstanceDescription BasePointSetInModel =
            new GH_InstanceDescription("Set In Model");

        #endregion

        #region SurfaceObject

        /// <summary>
        /// "FP" is shared with FlipPlane.
        /// </summary>
        public static readonly GH_InstanceDescription SurfaceObjectFatherPart =
            new GH_InstanceDescription("Father Part", "FP");
        public static readonly GH_InstanceDescription SurfaceObjectSurface =
            new GH_InstanceDescription("Surface");
        /// <summary>
        /// Surface Object Type passes "SOT". Create Holes and Concrete Cover pass "CH" and "CC".
        /// </summary>
        public static readonly GH_InstanceDescription SurfaceObjectType =
            new GH_InstanceDescription("Surface Object Type", "SOT");
        public static readonly GH_InstanceDescription SurfaceObjectCreateHoles =
            new GH_InstanceDescription("Create Holes", "CH");
        public static readonly GH_InstanceDescription SurfaceObjectConcreteCover =
            new GH_InstanceDescription("Concrete Cover", "CC");

        #endregion

        #region BoltCatalog
        /// <summary>
        /// A catalog entry with its own BoltCatalogGray image, placed outside the Catalogs group.
        /// </summary>
        public static readonly GH_InstanceDescription BoltCatalogComponent =
            new GH_InstanceDescription("Bolt Catalog", Resources.BoltCatalogGray);
        #endregion

        #region BoltAttributes
        /// <summary>
        /// Each of the four bolt attribute component entries passes its own resource.
        /// </summary>
        public static readonly GH_InstanceDescription BoltAttributeComponent =
            new GH_InstanceDescription("Bolt Attributes", Resources.BoltAttributesGray);
        public static readonly GH_InstanceDescription BoltGroupAttributesComponent =
            new GH_InstanceDescription("Bolt Group Attributes", Resources.BoltGroupAttributesGray);
        public static readonly GH_InstanceDescription BoltPositionComponent =
             new GH_InstanceDescription("Bolt Position", Resources.BoltPositionGray);
        public static readonly GH_InstanceDescription BoltHoleAttributesComponent =
            new GH_InstanceDescription("Bolt Hole Attributes", Resources.BoltHolesAttributesGray);

        /// <summary>
        /// Same title as BoltPositionComponent, but with the code "BP" in place of an image.
        /// </summary>
        public static readonly GH_InstanceDescription BoltPosition =
            new GH_InstanceDescription("Bolt Position", "BP");

        /// <summary>
        /// Hole Type and Hole Tolerance both pass "BHT".
        /// </summary>
        public static readonly GH_InstanceDescription BoltHoleType =
            new GH_InstanceDescription("Bolt Hole Type", "BHT");
        public static readonly GH_InstanceDescription BoltHoleTolerance =
            new GH_InstanceDescription("Bolt Hole Tolerance", "BHT");
        /// <summary>
        /// Hole Depth passes "BHD".
        /// </summary>
        public static readonly GH_InstanceDescription BoltHoleDepth =
            new GH_InstanceDescription("Bolt Hole Depth", "BHD");

        public static readonly GH_InstanceDescription BoltSpecialHoles =
            new GH_InstanceDescription("Bolt Special Holes", "BSH");
        /// <summary>
        /// "BSHSS" is the initials of Bolt Special Holes Same Settings, five words.
        /// </summary>
        public static readonly GH_InstanceDescription BoltSpecialHolesSameSettings =
             new GH_InstanceDescription("Bolt Special Holes Same Settings", "BSHSS");

        /// <summary>
        /// "BS" is shared with BoltSize. BoltStandard uses "BST".
        /// </summary>
        public static readonly GH_InstanceDescription BoltShape =
            new GH_InstanceDescription("Bolt Shape", "BS");

        /// <summary>
        /// The distance codes append the axis letter, "BDX" and "BDY".
        /// </summary>
        public static readonly GH_InstanceDescription BoltDistanceX =
            new GH_InstanceDescription("Bolt Distance X", "BDX");
        public static readonly GH_InstanceDescription BoltDistanceY =
            new GH_InstanceDescription("Bolt Distance Y", "BDY");

        public static readonly GH_InstanceDescription BoltSize =
            new GH_InstanceDescription("Bolt Size", "BS");
        public static readonly GH_InstanceDescription BoltStandard =
            new GH_InstanceDescription("Bolt Standard", "BST");

        /// <summary>
        /// Hole, bolt and group attributes pass "BHA", "BA" and "BGA". "BA" also belongs to
        /// BarsAffected.
        /// </summary>
        public static readonly GH_InstanceDescription BoltHoleAttributes =
            new GH_InstanceDescription("Bolt Hole Attributes", "BHA");
        public static readonly GH_InstanceDescription BoltAttributes =
            new GH_InstanceDescription("Bolt Attributes", "BA");
        public static readonly GH_InstanceDescription BoltGroupAttributes =
            new GH_InstanceDescription("Bolt Group Attributes", "BGA");

        /// <summary>
        /// Bolt Connect As passes "BCA".
        /// </summary>
        public static readonly GH_InstanceDescription BoltConnectAs =
           new GH_InstanceDescription("Bolt Connect As", "BCA");
        /// <summary>
        /// "BTIM" comes from Bolt Thread In Material.
        /// </summary>
        public static readonly GH_InstanceDescription BoltThreadInMaterial =
            new GH_InstanceDescription("Bolt Thread In Material", "BTIM");
        /// <summary>
        /// The cut, extra and stud lengths pass "BCL", "BEL" and "BSL".
        /// </summary>
        public static readonly GH_InstanceDescription BoltCutLength =
            new GH_InstanceDescription("Bolt Cut Length", "BCL");
        public static readonly GH_InstanceDescription BoltExtraLength =
            new GH_InstanceDescription("Bolt Extra Length", "BEL");
        public static readonly GH_InstanceDescription BoltStudLength =
            new GH_InstanceDescription("Bolt Stud Length", "BSL");
        /// <summary>
        /// Bolt Type passes "BT". It is the last field in this part of the class.
        /// </summary>
        public static readonly GH_InstanceDescription BoltType =
            new GH_InstanceDescription("Bolt Type", "BT");

        #endregion

        #endregion
        #endregion

        #endregion

        #endregion
    }
}
