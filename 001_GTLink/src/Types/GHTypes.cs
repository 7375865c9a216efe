/*
 * Wraps Tekla reinforcement, hook, deforming, numbering, plugin-input and part-position data as
 * Grasshopper goo and parameter types, and defines the plain attribute classes that carry these
 * settings between components. Each goo class holds one value, accepts a raw instance of that
 * value in CastFrom, and describes itself through ToString and TypeName. Each parameter class
 * creates its matching goo in InstantiateT and adds a menu item for inserting a default source
 * component through DoubleClickParamHelper. The Primitive classes hold loose inputs, such as
 * enum-like objects and nullable numbers, and build the typed attribute objects in GetAttributes.
 * RebarAttributesParam and PositionGoo also turn strings and numbers into their typed values.
 */
using System.Linq;
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using System.Collections.Generic;

using Xml = System.Xml.Serialization;
using System.Collections;

using T = Tekla.Structures.Model;
using TPart = Tekla.Structures.Model.Part;
using TRebarHookData = Tekla.Structures.Model.RebarHookData;
using TDistance = Tekla.Structures.Datatype.Distance;

using TReinforcement = Tekla.Structures.Model.Reinforcement;
using TReinforcingBar = Tekla.Structures.Model.ReinforcingBar;
using TRebarCranking = Tekla.Structures.Model.RebarCranking;
using TRebarCrankingNullable = Tekla.Structures.Model.RebarCrankingNullable;
using TRebarLengthAdjustmentData = Tekla.Structures.Model.RebarLengthAdjustmentData;
using TRebarLengthAdjustmentDataNullable = Tekla.Structures.Model.RebarLengthAdjustmentDataNullable;
using TRebarLapping = Tekla.Structures.Model.RebarLapping;
using TRebarLappingNullable = Tekla.Structures.Model.RebarLappingNullable;
using TRebarPropertyModifier = Tekla.Structures.Model.RebarPropertyModifier;
using TBaseRebarModifier = Tekla.Structures.Model.BaseRebarModifier;
using TRebarSplitter = Tekla.Structures.Model.RebarSplitter;
using TRebarGroup = Tekla.Structures.Model.RebarGroup;
using TBaseRebarGroup = Tekla.Structures.Model.BaseRebarGroup;
using TRebarSet = Tekla.Structures.Model.RebarSet;

using Model = Tekla.Structures.Model;
using GTLink.Tools;
using Grasshopper;

namespace GTLink.Types
{
    /// <summary>
    /// Grasshopper wrapper for RebarAttributes; RebarAttributesParam puts these into its data tree
    /// after converting strings, integers and numbers.
    /// </summary>
    public class RebarAttributesGoo : GH_Goo<RebarAttributes>
    {
        public RebarAttributesGoo() : base() { }
        public RebarAttributesGoo(RebarAttributes attr) : base(attr) { }

        /// <summary>
        /// The new goo holds the same RebarAttributes reference, so changing fields through either
        /// goo changes both.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new RebarAttributesGoo(this.Value);
        }

        /// <summary>
        /// Reports valid even when Value is null; ToString is where a missing value shows up.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Takes a raw RebarAttributes directly; any other source is left to the base GH_Goo
        /// conversion.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source is RebarAttributes)
            {
                this.Value = source as RebarAttributes;
                return true;
            }
            return base.CastFrom(source);
        }

        /// <summary>
        /// Returns the short type name rather than field values, so panels show the kind of data
        /// and not the bar size.
        /// </summary>
        public override string ToString()
        {
            if (this.Value == null)
            {
                return "No value";
            }
            return this.Value.GetType().ToShortString();
        }

        public override string TypeDescription
        {
            get
            {
                return "Tekla rebar attributes";
            }
        }

        public override string TypeName
        {
            get
            {
                return typeof(RebarAttributes).ToShortString();
            }
        }
    }

    /// <summary>
    /// Parameter carrying HookAttributes, usually built by HookAttributesComponent from a
    /// HookAttributesPrimitive.
    /// </summary>
    public class HookAttributesParam : GH_Param<GH_Goo<HookAttributes>>, IDoubleClickParam
    {
        public HookAttributesParam(IGH_InstanceDescription tag)
          : base(tag)
        {
        }

        public HookAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access)
          : base(tag, access)
        {
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        /// <summary>
        /// Grasshopper calls this when it needs an empty item, for example while reading saved
        /// data, so it must return the goo type this parameter stores.
        /// </summary>
        protected override GH_Goo<HookAttributes> InstantiateT()
        {
            return new HookAttributesGoo();
        }
        /// <summary>
        /// The insert-default-source menu item offers HookAttributesComponent; no default recipient
        /// is set for hooks.
        /// </summary>
        public System.Type DefaultSourceType { get; set; } = typeof(Components.HookAttributesComponent);
        public System.Type DefaultRecipientType { get; set; }

        /// <summary>
        /// Grasshopper identifies the parameter in saved definitions by this GUID, so changing it
        /// breaks existing files.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("c2e63648-1eec-4553-a83c-7b8b793ef843"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.IconRebarHook;
            }
        }
    }

    /// <summary>
    /// Typed as plain IGH_Goo so it accepts any wire data; OnVolatileDataCollected then turns each
    /// item into RebarAttributesGoo, or into null with an error.
    /// </summary>
    public class RebarAttributesParam : GH_Param<IGH_Goo>, IDoubleClickParam
    {
        public RebarAttributesParam(IGH_InstanceDescription tag)
          : base(tag)
        {
        }

        public RebarAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access)
          : base(tag, access)
        {
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        /// <summary>
        /// A generic object wrapper lets any value in before it is converted after collection.
        /// </summary>
        protected override IGH_Goo InstantiateT()
        {
            return new GH_ObjectWrapper();
        }

        /// <summary>
        /// Shows the RebarAttributes type name in the UI even though the declared item type is
        /// IGH_Goo.
        /// </summary>
        public override string TypeName
        {
            get
            {
                return typeof(RebarAttributes).ToShortString();
            }
        }

        /// <summary>
        /// Rewrites every branch in place after collection, so components reading this parameter
        /// see RebarAttributesGoo items, nulls, or nothing else. String example: a name the catalog
        /// helper resolves gives its Size, Grade and one bend radius; "12" not found there gives
        /// Size "12" and Class 12. The integer 16 gives Size "16" and Class 16, and the number 12.7
        /// is truncated to Size "12" and Class 12.
        /// </summary>
        protected override void OnVolatileDataCollected()
        {
            foreach (var branch in this.m_data.Branches)
            {
                for (int i = 0; i < branch.Count; i++)
                {
                    var r = branch[i];
                    // Null entries stay null and raise no message.
                    if (r == null) continue;
                    // Items that are already rebar goo pass through unchanged; this check runs
                    // before the wrapper check, so wrapped goo is not wrapped again.
                    if (r is GH_Goo<RebarAttributes>) continue;
                    else if ((r is GH_ObjectWrapper) && ((r as GH_ObjectWrapper).Value is RebarAttributes))
                        branch[i] = new RebarAttributesGoo((r as GH_ObjectWrapper).Value as RebarAttributes);
                    else if (r is GH_String)
                    {
                        var s = (r as GH_String).Value;
                        var rebarAttributes = new RebarAttributes();
                        // A string is first treated as a catalog rebar name; only if the helper
                        // returns nothing is it read as a size.
                        var rebarItem = Catalog.ReinforcementHelper.GetRebarItem(s);
                        if (rebarItem != null)
                        {
                            rebarAttributes.Size = rebarItem.Size;
                            rebarAttributes.Grade = rebarItem.Grade;
                            // The catalog bend radius becomes a one-element array, the same shape
                            // RadiusValues has when several radii are given.
                            rebarAttributes.RadiusValues = new double[] { rebarItem.BendRadius };
                        }
                        else
                        {
                            // Outside the catalog, the text itself becomes the size; Class changes
                            // only when the text is a whole integer, otherwise it keeps the
                            // default 0.
                            rebarAttributes.Size = s;
                            int value = -1;
                            if (int.TryParse(s, out value)) rebarAttributes.Class = value;
                        }
                        branch[i] = new RebarAttributesGoo(rebarAttributes);
                    }
                    else if (r is GH_Integer)
                    {
                        // Integers give both the size text and the class number, so 20 means Size
                        // "20" and Class 20.
                        var value = (r as GH_Integer).Value;
                        branch[i] = new RebarAttributesGoo(new RebarAttributes() { Size = value.ToString(), Class = value });
                    }
                    else if (r is GH_Number)
                    {
                        // The cast to int drops the fraction toward zero, so 9.9 becomes size 9
                        // and -1.5 becomes -1.
                        var value = (int)(r as GH_Number).Value;
                        branch[i] = new RebarAttributesGoo(new RebarAttributes() { Size = value.ToString(), Class = value });
                    }
                    else
                    {
                        // Unsupported types, such as curves or booleans, report an error naming
                        // the type and leave a null, so the rest of the tree still flows.
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Data of type " + r.TypeName + " (" + r.GetType().ToString() + ") could not be converted into RebarAttributes");
                        branch[i] = null;
                    }

                }
            }
        }
        /// <summary>
        /// The insert-default-source menu item offers RebarAttributesComponent; no default
        /// recipient is set.
        /// </summary>
        public System.Type DefaultSourceType { get; set; } = typeof(Components.RebarAttributesComponent);
        public System.Type DefaultRecipientType { get; set; }

        public override Guid ComponentGuid
        {
            get { return new Guid("47c06b66-2335-432a-bf56-d720e890089a"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.IconRebarAttributes;
            }
        }

    }

    /// <summary>
    /// Plain bar settings read by rebar-creating components; public fields with defaults let the
    /// class be XML-serialized.
    /// </summary>
    public class RebarAttributes
    {
        public string Name = null;
        public string Size = null;
        public string Grade = null;
        public double[] RadiusValues = null;
        public int Class = 0;
        /// <summary>
        /// Phase and UDAs are left out of XML serialization, so they are lost when attributes are
        /// stored as XML.
        /// </summary>
        [Xml.XmlIgnore]
        public int? Phase;
        [Xml.XmlIgnore]
        public Attributes UDAs;

        /// <summary>
        /// Default numbering series with an empty prefix and start number 1.
        /// </summary>
        public Model.NumberingSeries NumberingSeries = new Model.NumberingSeries("", 1);

    }
    /// <summary>
    /// Shape and dimensions for one bar end.
    /// </summary>
    public class RebarHookCustomData
    {
        public TRebarHookData.RebarHookShapeEnum Shape;
        public double Angle;
        public double Radius;
        public double Length;
        public double Rotation;
    }

    /// <summary>
    /// Pairs the start and end hooks; both are set by HookAttributesPrimitive.GetAttributes and can
    /// be null if built any other way.
    /// </summary>
    public class HookAttributes
    {
        public RebarHookCustomData StartHook, EndHook;
    }

    /// <summary>
    /// Flat inputs for both hooks, as one component gathers them; shapes are objects so enum
    /// values, names or numbers can be passed and converted later.
    /// </summary>
    public class HookAttributesPrimitive
    {
        public object StartHookShape;
        public double StartHookAngle;
        public double StartHookRadius;
        public double StartHookLength;
        public double StartHookRotation;

        public object EndHookShape;
        public double EndHookAngle;
        public double EndHookRadius;
        public double EndHookLength;
        public double EndHookRotation;

        /// <summary>
        /// Builds both hooks the same way; numeric values are copied unchanged, with no range
        /// checks.
        /// </summary>
        public HookAttributes GetAttributes()
        {
            // A shape the enum helper cannot convert, including null, falls back to CUSTOM_HOOK
            // rather than failing.
            var shape0 = EnumHelpers.ObjectToEnumValue<TRebarHookData.RebarHookShapeEnum>(StartHookShape);
            var hook0 = new RebarHookCustomData()
            {
                Shape = shape0 ?? TRebarHookData.RebarHookShapeEnum.CUSTOM_HOOK,
                Angle = StartHookAngle,
                Radius = StartHookRadius,
                Length = StartHookLength,
                Rotation = StartHookRotation,
            };
            // The end hook follows the same fallback, so the two ends can end up with different
            // shapes when only one converts.
            var shape1 = EnumHelpers.ObjectToEnumValue<TRebarHookData.RebarHookShapeEnum>(EndHookShape);
            var hook1 = new RebarHookCustomData()
            {
                Shape = shape1 ?? TRebarHookData.RebarHookShapeEnum.CUSTOM_HOOK,
                Angle = EndHookAngle,
                Radius = EndHookRadius,
                Length = EndHookLength,
                Rotation = EndHookRotation,
            };
            return new HookAttributes()
            {
                StartHook = hook0,
                EndHook = hook1
            };
        }
    }

    /// <summary>
    /// Cover offsets for bar placement; OnPlaneOffsets stays null until a caller sets a list, and
    /// every numeric offset defaults to 0.
    /// </summary>
    public class CoverAttributes
    {
        public ArrayList OnPlaneOffsets = null;
        public double FromPlaneOffset = 0;

        public TReinforcement.RebarOffsetTypeEnum StartPointOffsetType;
        public double StartPointOffsetValue = 0;
        public TReinforcement.RebarOffsetTypeEnum EndPointOffsetType;
        public double EndPointOffsetValue = 0;
        public double StartFromPlaneOffset = 0;
        public double EndFromPlaneOffset = 0;
    }

    /// <summary>
    /// Distribution settings for a rebar group: exclusion, spacing list and spacing type, and
    /// stirrup type.
    /// </summary>
    public class RebarGroupAttributes
    {
        public T.BaseRebarGroup.ExcludeTypeEnum ExcludeType;
        public double[] Spacings;
        public T.BaseRebarGroup.RebarGroupSpacingTypeEnum SpacingType;
        public T.RebarGroup.RebarGroupStirrupTypeEnum StirrupType;
    }

    public class ReinforcementAttributes
    {

    }

    public class SingleRebarAttributes
    {

    }

    public class BaseRebarGroupAttributes
    {

    }

    public class RebarGroupAttributes2
    {

    }

    public class CurvedRebarGroupAttributes
    {

    }

    public class CircleRebarGroupAttributes
    {

    }

    /// <summary>
    /// Field bag mirroring rebar mesh properties; no defaults are set, so strings, lists, points
    /// and hook data start null.
    /// </summary>
    public class RebarMeshAttributes
    {
        public string CatalogName;
        public T.RebarMesh.RebarMeshCrossBarLocationEnum CrossBarLocation;
        public System.Collections.ArrayList CrossDistances;
        public string CrossSize;
        public bool CutByFatherPartCuts;
        public double EndFromPlaneOffset;
        public T.RebarHookData EndHook;
        public Rhino.Geometry.Point EndPoint;
        public double FromPlaneOffset;
        public double LeftOverhangCross;
        public double LeftOverhangLongitudinal;
        public double Length;
        public System.Collections.ArrayList LongitudinalDistances;
        public string LongitudinalSize;
        public T.RebarMesh.RebarMeshSpacingMethodEnum LongitudinalSpacingMethod;
        public T.RebarMesh.RebarMeshTypeEnum MeshType;
        public T.Polygon Polygon;
        public double RightOverhangCross;
        public double RightOverhangLongitudinal;
        public double StartFromPlaneOffset;
        public T.RebarHookData StartHook;
        public Rhino.Geometry.Point StartPoint;
        public double Width;
    }


    /// <summary>
    /// Strand settings; pattern and unbonding lists start null until set.
    /// </summary>
    public class RebarStrandAttributes
    {
        public Rhino.Geometry.Point EndPoint;
        public System.Collections.ArrayList Patterns;
        public double PullPerStrand;
        public string Size;
        public Rhino.Geometry.Point StartPoint;
        public System.Collections.ArrayList Unbondings;
    }

    /// <summary>
    /// Same shape as RebarAttributes plus LayerOrderNumber for rebar sets; Phase and UDAs are
    /// likewise left out of XML.
    /// </summary>
    public class RebarSetAttributes
    {
        public string Name = null;
        public string Size = null;
        public string Grade = null;
        public double[] RadiusValues = null;
        public int Class = 0;
        public int LayerOrderNumber = 0;

        [Xml.XmlIgnore]
        public int? Phase;
        [Xml.XmlIgnore]
        public Attributes UDAs;

        public Model.NumberingSeries NumberingSeries = new Model.NumberingSeries("", 1);


    }

    /// <summary>
    /// Guideline spacing and offsets; both Inherit flags default to true, so primary-layer spacings
    /// and offsets apply unless turned off.
    /// </summary>
    public class GuidelineAttributes
    {
        public TBaseRebarGroup.ExcludeTypeEnum ExcludeType;
        public List<double> Spacings;
        public bool InheritSpacingsFromPrimary = true;
        public double TargetSpace = 0;
        public TBaseRebarGroup.RebarGroupSpacingTypeEnum SpacingType;
        public int NumbersOfBars = 0;
        public double StartOffset = 0;
        public double EndOffset = 0;
        public bool FollowEdges = false;
        public bool InheritOffsetsFromPrimary = true;
        public MyUniqueGuidelineChamferTypeEnum ChamferType;
    }

    /// <summary>
    /// Leg-surface options; defaults mean no extra offset, layer 0, not reversed and no holes.
    /// </summary>
    public class LegSurfaceAttributes
    {
        public double AdditionalOffset = 0;
        public int LayerOrderNumber = 0;
        public bool Reversed = false;
        public bool CreateHoles = false;
    }

    /// <summary>
    /// Cranking settings; CrankedRatio has no initializer but still starts at 0 as a double field.
    /// </summary>
    public class CrankingAttributes
    {
        public double CrankedDistance = 0;
        public TRebarCranking.CrankedLengthTypeEnum CrankedLengthType;
        public double CrankedOffset = 0;
        public double CrankedRatio;
        public double CrankRotation = 0;
        public TRebarCrankingNullable.EndCrankingTypeEnum CrankingType;
        public double CrankedStraightLength = 0;
        public TRebarCranking.CrankingTypeEnum SplitterCrankType;
        public TRebarCranking.CrankSideEnum CrankSide;
    }

    /// <summary>
    /// Lap settings; LapLength defaults to 0.
    /// </summary>
    public class LappingAttributes
    {
        public TRebarLapping.LappingTypeEnum LappingType;
        public double LapLength = 0;
        public TRebarLapping.LapSideEnum LapSide;
        public TRebarLapping.LapPlacementEnum LapPlacement;
    }

    /// <summary>
    /// Splitter settings; FirstAffectedBar and SplitOffset default to 0.
    /// </summary>
    public class SplitterAttributes
    {
        public bool FollowEdges;
        public TBaseRebarModifier.BarsAffectedEnum BarsAffected;
        public int FirstAffectedBar = 0;
        public double SplitOffset = 0;
        public TRebarSplitter.StaggerTypeEnum StaggerType;
        public double StaggerOffset;
    }

    /// <summary>
    /// Property modifier settings choosing which bars are affected and how they are grouped.
    /// </summary>
    public class PropertyModifierAttributes
    {
        public bool ModifyDistribution;
        public TBaseRebarModifier.BarsAffectedEnum BarsAffected;
        public int FirstAffectedBar = 0;
        public bool AffectWholeBarPlane;
        public TRebarPropertyModifier.GroupingTypeEnum GroupingType;

    }

    /// <summary>
    /// End-detail settings; length adjustment defaults to 0 and edge following is off.
    /// </summary>
    public class EndDetailAttributes
    {
        public bool FollowEdges = false;
        public TBaseRebarModifier.BarsAffectedEnum BarsAffected;
        public int FirstAffectedBar = 0;
        public TRebarLengthAdjustmentDataNullable.LengthAdjustmentTypeEnum AdjustmentType;
        public double AdjustmentLength = 0;
        public AlignBarEnds AlignBarEnds;
    }

    /// <summary>
    /// Deforming data plus start and end point offsets; DeformingAttributesPrimitive builds it and
    /// DeformingAttributesGoo carries it.
    /// </summary>
    public class DeformingAttributes
    {
        public Tekla.Structures.Model.DeformingData DeformingData;
        public T.Offset StartPointOffset;
        public T.Offset EndPointOffset;

        /// <summary>
        /// Copies into new Tekla objects so the clone can be edited without touching the source;
        /// all three fields must be non-null or a NullReferenceException is thrown.
        /// </summary>
        public DeformingAttributes Clone()
        {
            return new DeformingAttributes()
            {
                DeformingData = new Tekla.Structures.Model.DeformingData()
                {
                    Angle = DeformingData.Angle,
                    Angle2 = DeformingData.Angle2,
                    Cambering = DeformingData.Cambering,
                    Shortening = DeformingData.Shortening
                },
                StartPointOffset = new Tekla.Structures.Model.Offset()
                {
                    Dx = StartPointOffset.Dx,
                    Dy = StartPointOffset.Dy,
                    Dz = StartPointOffset.Dz
                },
                EndPointOffset = new Tekla.Structures.Model.Offset()
                {
                    Dx = EndPointOffset.Dx,
                    Dy = EndPointOffset.Dy,
                    Dz = EndPointOffset.Dz
                }
            };
        }
    }

    /// <summary>
    /// Flat deforming inputs; Dx, Dy and Dz form the start offset, and Dx2, Dy2 and Dz2 the end
    /// offset.
    /// </summary>
    public class DeformingAttributesPrimitive
    {
        public double Angle;
        public double Angle2;
        public double Cambering;
        public double Shortening;
        public double Dx;
        public double Dy;
        public double Dz;
        public double Dx2;
        public double Dy2;
        public double Dz2;

        /// <summary>
        /// Builds fresh Tekla objects each call, so the result never shares state with earlier
        /// results.
        /// </summary>
        public DeformingAttributes GetAttributes()
        {
            return new DeformingAttributes()
            {
                DeformingData = new T.DeformingData()
                {
                    Angle = Angle,
                    Angle2 = Angle2,
                    Cambering = Cambering,
                    Shortening = Shortening
                },
                StartPointOffset = new T.Offset()
                {
                    Dx = Dx,
                    Dy = Dy,
                    Dz = Dz
                },
                EndPointOffset = new T.Offset()
                {
                    Dx = Dx2,
                    Dy = Dy2,
                    Dz = Dz2
                }
            };
        }
    }

    /// <summary>
    /// Numbering overrides where null means "not set" for each series, cast unit type and pour
    /// phase.
    /// </summary>
    public class NumberingAttributes
    {
        public T.NumberingSeries PartNumber = null;
        public T.NumberingSeries AssemblyNumber = null;

        public TPart.CastUnitTypeEnum? CastUnitType = null;
        public int? PourPhase = null;
        /// <summary>
        /// These flags record whether the prefix input was null, which the series object alone may
        /// not show once created.
        /// </summary>
        public bool PartNumberPrefixIsNull;
        public bool AssemblyNumberPrefixIsNull;

        /// <summary>
        /// Series are cloned and nulls stay null through the null-conditional calls, so the copy
        /// keeps the "not set" state.
        /// </summary>
        public NumberingAttributes Clone()
        {
            return new NumberingAttributes()
            {
                PartNumber = this.PartNumber?.Clone(),
                AssemblyNumber = this.AssemblyNumber?.Clone(),
                CastUnitType = this.CastUnitType,
                PourPhase = this.PourPhase,
                PartNumberPrefixIsNull = this.PartNumberPrefixIsNull,
                AssemblyNumberPrefixIsNull = this.AssemblyNumberPrefixIsNull
            };
        }
    }

    /// <summary>
    /// Loose numbering inputs; every member can be null so each setting can be left unset.
    /// </summary>
    public class NumberingAttributesPrimitive
    {
        public string PartNumberPrefix;
        public int? PartNumberStartNumber;
        public string AssemblyNumberPrefix;
        public int? AssemblyNumberStartNumber;

        public object CastUnitType;
        public int? PourPhase;

        /// <summary>
        /// A series is made when either its prefix or its start number is given. Example: prefix
        /// "P" with no start gives NumberingSeries("P", 0); prefix null with start 5 gives
        /// NumberingSeries(null, 5) and PartNumberPrefixIsNull true; both null leaves PartNumber
        /// null.
        /// </summary>
        public NumberingAttributes GetAttributes()
        {
            var attr = new NumberingAttributes()
            {
                PartNumber = (PartNumberPrefix == null && PartNumberStartNumber == null) ? null : new T.NumberingSeries(PartNumberPrefix, PartNumberStartNumber ?? 0),
                AssemblyNumber = (AssemblyNumberPrefix == null && AssemblyNumberStartNumber == null) ? null : new T.NumberingSeries(AssemblyNumberPrefix, AssemblyNumberStartNumber ?? 0),
            };

            // An unconvertible or missing cast unit type gives null, meaning unset rather than a
            // default.
            var castUnitType = EnumHelpers.ObjectToEnumValue<TPart.CastUnitTypeEnum>(CastUnitType);
            attr.CastUnitType = castUnitType;
            attr.PourPhase = PourPhase;

            // Computed from the raw inputs, so they stay correct even when no series was created.
            attr.PartNumberPrefixIsNull = (PartNumberPrefix == null);
            attr.AssemblyNumberPrefixIsNull = (AssemblyNumberPrefix == null);

            return attr;
        }
    }

    /// <summary>
    /// Grasshopper wrapper for DeformingAttributes, following the same pattern as
    /// RebarAttributesGoo.
    /// </summary>
    public class DeformingAttributesGoo : GH_Goo<DeformingAttributes>
    {
        public DeformingAttributesGoo() : base() { }
        public DeformingAttributesGoo(DeformingAttributes attr) : base(attr) { }

        /// <summary>
        /// Shares the same DeformingAttributes instance; DeformingAttributes.Clone is the way to
        /// get an independent copy.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new DeformingAttributesGoo(this.Value);
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override bool CastFrom(object source)
        {
            if (source is DeformingAttributes)
            {
                this.Value = source as DeformingAttributes;
                return true;
            }
            return base.CastFrom(source);
        }

        public override string ToString()
        {
            if (this.Value == null)
            {
                return "No value";
            }
            return this.Value.GetType().ToShortString();
        }

        public override string TypeDescription
        {
            get
            {
                return "Tekla deforming attributes";
            }
        }

        public override string TypeName
        {
            get
            {
                return typeof(DeformingAttributes).ToShortString();
            }
        }
    }

    /// <summary>
    /// Parameter carrying DeformingAttributesGoo between the deforming build and expand components.
    /// </summary>
    public class DeformingAttributesParam : GH_Param<GH_Goo<DeformingAttributes>>, IDoubleClickParam
    {
        public DeformingAttributesParam(IGH_InstanceDescription tag)
          : base(tag)
        {
        }

        public DeformingAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access)
          : base(tag, access)
        {
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        protected override GH_Goo<DeformingAttributes> InstantiateT()
        {
            return new DeformingAttributesGoo();
        }

        /// <summary>
        /// Unlike the rebar and hook parameters, both a default source and a default recipient
        /// component are set here.
        /// </summary>
        public System.Type DefaultSourceType { get; set; } = typeof(Components.DeformingAttributesComponent);
        public System.Type DefaultRecipientType { get; set; } = typeof(Components.ExpandDeformingAttributesComponent);

        public override Guid ComponentGuid
        {
            get { return new Guid("c122bf15-929b-44ce-a42b-ee4349fb3cb4"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.IconDeforming;
            }
        }
    }

    /// <summary>
    /// Part settings with cast-in-place as the default cast unit type; PourPhase has no initializer
    /// and starts at 0.
    /// </summary>
    public class PartAttributes
    {
        public string Class = null;
        public TPart.CastUnitTypeEnum CastUnitType = TPart.CastUnitTypeEnum.CAST_IN_PLACE;
        public string Finish = null;
        public string Material = null;
        public string Name = null;
        public int PourPhase;
        public string Profile = null;

        /// <summary>
        /// Phase and UDAs are left out of XML serialization, so they do not survive XML storage.
        /// </summary>
        [Xml.XmlIgnore]
        public int? Phase;
        [Xml.XmlIgnore]
        public Attributes UDAs;

        /// <summary>
        /// IsNullable makes the serializer write a nil element for a null series instead of
        /// omitting it, so null is kept on round-trip.
        /// </summary>
        [Xml.XmlElement(IsNullable = true)]
        public T.NumberingSeries PartNumber = new T.NumberingSeries("", 1);
        [Xml.XmlElement(IsNullable = true)]
        public T.NumberingSeries AssemblyNumber = new T.NumberingSeries("", 1);

    }

    /// <summary>
    /// Grasshopper wrapper for NumberingAttributes; Duplicate shares the same instance, while
    /// NumberingAttributes.Clone makes a separate copy.
    /// </summary>
    public class NumberingAttributesGoo : GH_Goo<NumberingAttributes>
    {
        public NumberingAttributesGoo() : base() { }
        public NumberingAttributesGoo(NumberingAttributes attr) : base(attr) { }

        public override IGH_Goo Duplicate()
        {
            return new NumberingAttributesGoo(this.Value);
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override bool CastFrom(object source)
        {
            if (source is NumberingAttributes)
            {
                this.Value = source as NumberingAttributes;
                return true;
            }
            return base.CastFrom(source);
        }

        public override string ToString()
        {
            if (this.Value == null)
            {
                return "No value";
            }
            return this.Value.GetType().ToShortString();
        }

        public override string TypeDescription
        {
            get
            {
                return "Tekla numbering attributes";
            }
        }

        public override string TypeName
        {
            get
            {
                return typeof(NumberingAttributes).ToShortString();
            }
        }
    }

    /// <summary>
    /// Parameter carrying NumberingAttributesGoo.
    /// </summary>
    public class NumberingAttributesParam : GH_Param<GH_Goo<NumberingAttributes>>, IDoubleClickParam
    {
        public NumberingAttributesParam(IGH_InstanceDescription tag)
          : base(tag)
        {
        }

        public NumberingAttributesParam(IGH_InstanceDescription tag, GH_ParamAccess access)
          : base(tag, access)
        {
        }

        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            DoubleClickParamHelper.AppendInsertDefaultSourceMenuItem(menu, this);
        }

        protected override GH_Goo<NumberingAttributes> InstantiateT()
        {
            return new NumberingAttributesGoo();
        }

        /// <summary>
        /// Default source builds numbering attributes and default recipient expands them back into
        /// separate values.
        /// </summary>
        public System.Type DefaultSourceType { get; set; } = typeof(Components.NumberingAttributesComponent);
        public System.Type DefaultRecipientType { get; set; } = typeof(Components.ExpandNumberingAttributesComponent);

        public override Guid ComponentGuid
        {
            get { return new Guid("1f124774-6936-4baf-809a-9f9f5f8eb969"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.IconNumbering;
            }
        }
    }

    /// <summary>
    /// Wraps a Tekla plugin input collection for passing between components.
    /// </summary>
    public class ComponentInputGoo : GH_Goo<T.ComponentInput>
    {
        public ComponentInputGoo() : base() { }
        public ComponentInputGoo(T.ComponentInput cin) : base(cin) { }

        public override IGH_Goo Duplicate()
        {
            return new ComponentInputGoo(this.Value);
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override bool CastFrom(object source)
        {
            if (source is T.ComponentInput)
            {
                this.Value = source as T.ComponentInput;
                return true;
            }
            return base.CastFrom(source);
        }

        public override string ToString()
        {
            if (this.Value == null)
            {
                return "No value";
            }
            // Appends the input's item count in parentheses so a panel shows how many inputs were
            // gathered.
            return this.Value.GetType().ToShortString() + " (" + Value.Count.ToString() + ")";
        }

        public override string TypeDescription
        {
            get
            {
                return "Tekla plugin input";
            }
        }

        public override string TypeName
        {
            get
            {
                return typeof(T.ComponentInput).ToShortString();
            }
        }
    }

    /// <summary>
    /// Wraps a Tekla part position and can build one from text such as "MIDDLE(10), FRONT,
    /// BEHIND[5]".
    /// </summary>
    public class PositionGoo : GH_Goo<T.Position>
    {
        public PositionGoo() : base() { }
        public PositionGoo(T.Position pos) : base(pos) { }

        /// <summary>
        /// Returns this same goo rather than a new one, so every duplicate refers to one Position
        /// object.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return this;
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Tries other position goo, then a raw Position, then text; anything else, or text that
        /// fails any step, goes to the base conversion.
        /// </summary>
        public override bool CastFrom(object source)
        {
            if (source is PositionGoo)
            {
                this.Value = (source as PositionGoo).Value;
                return true;
            }

            if (source is T.Position)
            {
                this.Value = source as T.Position;
                return true;
            }

            // Unwraps Grasshopper strings so the text path handles both GH_String and plain
            // string.
            if (source is GH_String) source = (source as GH_String).Value;
            if (source is string)
            {
                // Commas, semicolons and line breaks all separate items, and blank items are
                // dropped, so "A, B,\nC" counts as three.
                var elements = (source as string).Split(new char[] { ',', ';', '\n', '\r' }).Where(e => e.Trim().Length > 0).ToList();
                // Exactly three items are required, in plane, rotation, depth order; any other
                // count skips text parsing.
                if (elements.Count == 3)
                {
                    var plane = GetEnumValue<T.Position.PlaneEnum>(elements[0]);
                    var planeOffset = GetOffset(elements[0]);
                    var rotation = GetEnumValue<T.Position.RotationEnum>(elements[1]);
                    var rotationOffset = GetOffset(elements[1]);
                    var depth = GetEnumValue<T.Position.DepthEnum>(elements[2]);
                    var depthOffset = GetOffset(elements[2]);

                    // All six parts must parse; a single bad enum name or bad offset rejects the
                    // whole string.
                    if (plane != null && planeOffset != null && rotation != null && rotationOffset != null && depth != null && depthOffset != null)
                    {
                        var pos = new T.Position()
                        {
                            Plane = plane.Value,
                            PlaneOffset = planeOffset.Value,
                            Rotation = rotation.Value,
                            RotationOffset = rotationOffset.Value,
                            Depth = depth.Value,
                            DepthOffset = depthOffset.Value
                        };
                        Value = pos;
                        return true;
                    }
                }

            }
            // The base conversion is reached both for non-text sources and for text that did not
            // parse.
            return base.CastFrom(source);
        }

        /// <summary>
        /// Keeps only the text before the first parenthesis, bracket or space, so "MIDDLE(12.5)"
        /// and "MIDDLE 12.5" both give "MIDDLE" to the enum helper.
        /// </summary>
        private TEnum? GetEnumValue<TEnum>(string text) where TEnum : struct, IConvertible
        {
            return EnumHelpers.ObjectToEnumValue<TEnum>(text.Trim().Split(new char[] { '(', '[', ' ' })[0].Trim());
        }

        /// <summary>
        /// Returns the bracketed or space-separated number, 0 when there is none, or null when one
        /// is present but not a number.
        /// </summary>
        private double? GetOffset(string text)
        {
            double? result = null;

            // The pattern needs at least one "(", "[" or space and captures what follows up to a
            // closing bracket or space; "MIDDLE(12.5)" captures "12.5".
            var match = System.Text.RegularExpressions.Regex.Match(text.Trim(), @"[\(\[ ]+([^)\] ]*)");
            var groups = match.Groups;

            // Without a delimiter, as in "FRONT", there is no match and the offset is 0;
            // "LEFT(abc)" or "LEFT()" matches but fails parsing and returns null. Invariant
            // culture keeps "12.5" the same on every system locale.
            if (match.Success && groups.Count == 2)
            {
                var stringValue = groups[1].Value;
                double offsetValue = 0;
                if (double.TryParse(stringValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out offsetValue)) result = offsetValue;
            }
            else result = 0;

            return result;
        }

        /// <summary>
        /// Output uses the same "Enum(offset), ..." layout the text parser reads, though a
        /// unit-formatted offset may not parse back.
        /// </summary>
        public override string ToString()
        {
            if (Value != null)
            {
                // Offsets go through Tekla Distance formatting only when the setting is on and the
                // scale is not 1; otherwise they get two decimals, so 12.5 shows as "12.50".
                if (Properties.Settings.Default.UseRhinoUnitsForAttributes && Tools.GeometryHelper.Scale != 1)
                {
                    var planeOffset = new TDistance(Value.PlaneOffset).ToString();
                    var rotationOffset = new TDistance(Value.RotationOffset).ToString();
                    var depthOffset = new TDistance(Value.DepthOffset).ToString();
                    return Value.Plane.ToString() + "(" + planeOffset + "), " + Value.Rotation.ToString() + "(" + rotationOffset + "), " + Value.Depth.ToString() + "(" + depthOffset + ")";
                }
                else return Value.Plane.ToString() + "(" + Value.PlaneOffset.ToString("F2") + "), " + Value.Rotation.ToString() + "(" + Value.RotationOffset.ToString("F2") + "), " + Value.Depth.ToString() + "(" + Value.DepthOffset.ToString("F2") + ")";
            }
            // Null value is shown as a fixed placeholder instead of throwing.
            return "No value";
        }

        public override string TypeDescription
        {
            get
            {
                return "Tekla part position";
            }
        }

        public override string TypeName
        {
            get
            {
                return typeof(T.Position).ToShortString();
            }
        }
    }
}
