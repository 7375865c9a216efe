/*
 * Maps between Tekla model-object enum values and the concrete API classes, and collects the
 * objects that belong to assemblies, parts and components. ModelObjectTypeParser looks up the
 * fixed table both ways. AssemblyHelper walks assemblies recursively into dictionaries keyed by
 * Identifier, so an object reached twice is stored once and the later write wins. GetAssemblyData
 * and GetAllChildren are the broad entry points: they gather the main part, secondaries and
 * sub-assembly parts first, then widen to each part's children, bolts, surface objects and welds.
 */
using Tekla.Structures.Model;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures;

namespace GTLink.Tools
{
    internal static class ModelObjectTypeParser
    {
        /// <summary>
        /// Lookup table from enum to concrete class. WORKAREA maps to null and is also the fallback
        /// answer of GetEnumType. CircleRebarGroup is stored under both CIRCULAR_REINFORCING_BAR
        /// and REINFORCING_CIRCULAR_MESH, so a reverse lookup of that class returns whichever of
        /// the two keys the dictionary enumerates first.
        /// </summary>
        private static readonly Dictionary<ModelObject.ModelObjectEnum, System.Type> EnumToType = new Dictionary<ModelObject.ModelObjectEnum, System.Type>()
        {
            { ModelObject.ModelObjectEnum.WORKAREA, null},
            { ModelObject.ModelObjectEnum.BEAM, typeof(Beam)},
            { ModelObject.ModelObjectEnum.CONTOURBEAM, typeof(PolyBeam)},
            { ModelObject.ModelObjectEnum.CONTOURPLATE, typeof(ContourPlate)},
            { ModelObject.ModelObjectEnum.BOOLEAN_PART, typeof(BooleanPart)},
            { ModelObject.ModelObjectEnum.FITTING, typeof(Fitting)},
            { ModelObject.ModelObjectEnum.CUTLINE, typeof(CutPlane)},
            { ModelObject.ModelObjectEnum.SURFACE_TREATMENT, typeof(SurfaceTreatment)},
            { ModelObject.ModelObjectEnum.WELD, typeof(Weld)},
            { ModelObject.ModelObjectEnum.ASSEMBLY, typeof(Assembly)},
            { ModelObject.ModelObjectEnum.REBAR, typeof(SingleRebar)},
            { ModelObject.ModelObjectEnum.REINFORCING_BAR, typeof(RebarGroup)},
            { ModelObject.ModelObjectEnum.REINFORCING_MESH, typeof(RebarMesh) },
            { ModelObject.ModelObjectEnum.REINFORCING_STRAND, typeof(RebarStrand) },
            { ModelObject.ModelObjectEnum.CONTROL_PLANE, typeof(ControlPlane) },
            { ModelObject.ModelObjectEnum.BOLT_GROUP, typeof(BoltArray) },
            { ModelObject.ModelObjectEnum.BOLT_BOLT_CIRCLE, typeof(BoltCircle) },
            { ModelObject.ModelObjectEnum.BOLT_LIST, typeof(BoltXYList) },
            { ModelObject.ModelObjectEnum.LOAD_POINTLOAD, typeof(LoadPoint) },
            { ModelObject.ModelObjectEnum.LOAD_LINELOAD, typeof(LoadLine) },
            { ModelObject.ModelObjectEnum.LOAD_AREALOAD, typeof(LoadArea) },
            { ModelObject.ModelObjectEnum.LOAD_UNIFORM_LOAD, typeof(LoadUniform) },
            { ModelObject.ModelObjectEnum.GRID, typeof(Grid) },
            { ModelObject.ModelObjectEnum.GRID_PLANE, typeof(GridPlane) },
            { ModelObject.ModelObjectEnum.CONNECTION, typeof(Connection) },
            { ModelObject.ModelObjectEnum.COMPONENT, typeof(Component) },
            { ModelObject.ModelObjectEnum.SEAM, typeof(Seam) },
            { ModelObject.ModelObjectEnum.DETAIL, typeof(Detail) },
            { ModelObject.ModelObjectEnum.REFERENCE_MODEL, typeof(ReferenceModel) },
            { ModelObject.ModelObjectEnum.REBAR_SPLICE, typeof(RebarSplice) },
            { ModelObject.ModelObjectEnum.LOAD_GROUP, typeof(LoadGroup) },
            { ModelObject.ModelObjectEnum.SCT_TASKS, typeof(Task) },
            { ModelObject.ModelObjectEnum.SCT_TASK_DEPENDENCY, typeof(TaskDependency) },
            { ModelObject.ModelObjectEnum.SCT_TASK_WORKTYPE, typeof(TaskWorktype) },
            { ModelObject.ModelObjectEnum.POLYGON_WELD, typeof(PolygonWeld) },
            { ModelObject.ModelObjectEnum.LOGICAL_WELD, typeof(LogicalWeld) },
            { ModelObject.ModelObjectEnum.CIRCULAR_REINFORCING_BAR, typeof(CircleRebarGroup) },
            { ModelObject.ModelObjectEnum.HIERARCHIC_DEFINITION, typeof(HierarchicDefinition) },
            { ModelObject.ModelObjectEnum.HIERARCHIC_OBJECT, typeof(HierarchicObject) },
            { ModelObject.ModelObjectEnum.ANALYSISOBJECT, typeof(Tekla.Structures.Analysis.AnalysisObject) },
            { ModelObject.ModelObjectEnum.ANALYSISPART, typeof(Tekla.Structures.Analysis.AnalysisPart) },
            { ModelObject.ModelObjectEnum.REFERENCE_MODEL_OBJECT, typeof(ReferenceModelObject) },
            { ModelObject.ModelObjectEnum.CUSTOM_PART, typeof(CustomPart) },
            { ModelObject.ModelObjectEnum.REINFORCING_CIRCULAR_MESH, typeof(CircleRebarGroup) },
            { ModelObject.ModelObjectEnum.REINFORCING_CURVED_MESH, typeof(CurvedRebarGroup) },
            { ModelObject.ModelObjectEnum.EDGE_CHAMFER, typeof(EdgeChamfer) },
            { ModelObject.ModelObjectEnum.POUR_OBJECT, typeof(PourObject) },
            { ModelObject.ModelObjectEnum.POUR_BREAK, typeof(PourBreak) },
            { ModelObject.ModelObjectEnum.CONTROLLINE, typeof(ControlLine) },
            {ModelObject.ModelObjectEnum.LOAD_TEMPERATURE_LOAD, typeof(LoadTemperature) },
            { ModelObject.ModelObjectEnum.BREP, typeof(Brep) },
            { ModelObject.ModelObjectEnum.CONTROL_CIRCLE, typeof(ControlCircle) },
            { ModelObject.ModelObjectEnum.CONTROL_POINT, typeof(ControlPoint) },
            { ModelObject.ModelObjectEnum.REBAR_SET, typeof(RebarSet) },
            { ModelObject.ModelObjectEnum.REBAR_SET_ADDITION, typeof(RebarSetAddition) },
            { ModelObject.ModelObjectEnum.REBAR_PROPERTY, typeof(RebarPropertyModifier) },
            { ModelObject.ModelObjectEnum.REBAR_ENDDETAIL, typeof(RebarEndDetailModifier) },
            { ModelObject.ModelObjectEnum.REBAR_SPLITTER, typeof(RebarSplitter) },
            { ModelObject.ModelObjectEnum.SURFACE_OBJECT, typeof(SurfaceObject) },
            { ModelObject.ModelObjectEnum.BENTPLATE, typeof(BentPlate) },
            { ModelObject.ModelObjectEnum.SPIRAL_BEAM, typeof(SpiralBeam) },
            { ModelObject.ModelObjectEnum.POURUNIT, typeof(PourUnit) },
            { ModelObject.ModelObjectEnum.CONTOLARC, typeof(ControlArc) },
            { ModelObject.ModelObjectEnum.POLYCURVE, typeof(Tekla.Structures.ModelInternal.ControlSpline) },
            { ModelObject.ModelObjectEnum.POLYGON, typeof(ControlPolycurve) },
            { ModelObject.ModelObjectEnum.RADIAL_GRID, typeof(RadialGrid) },
            { ModelObject.ModelObjectEnum.CYLINDRICAL_SURFACE, typeof(GridCylindricalSurface) },
            { ModelObject.ModelObjectEnum.LOFTED_PLATE, typeof(LoftedPlate) },
            { ModelObject.ModelObjectEnum.REBAR_LEG_SURFACE_OBJECT, typeof(RebarLegSurfaceObject) },
            { ModelObject.ModelObjectEnum.STOREY, typeof(Tekla.Structures.ModelInternal.BuildingHierarchy.Storey) },
            { ModelObject.ModelObjectEnum.SPACE, typeof(Tekla.Structures.ModelInternal.BuildingSpaces.Space) },
            { ModelObject.ModelObjectEnum.BUILDING, typeof(Tekla.Structures.ModelInternal.BuildingHierarchy.Building) },
            { ModelObject.ModelObjectEnum.BUILDING_SITE, typeof(Tekla.Structures.ModelInternal.BuildingHierarchy.Site) }
        };

        /// <summary>
        /// Returns null both for enum values that are absent from the table and for WORKAREA, so
        /// callers cannot tell those two cases apart.
        /// </summary>
        public static System.Type GetType(ModelObject.ModelObjectEnum type)
        {
            if (EnumToType.ContainsKey(type))
            {
                return EnumToType[type];
            }
            return null;
        }

        /// <summary>
        /// Reverse lookup by the object's exact runtime type, so a subclass of a mapped class is
        /// not matched. ContainsValue and First each scan the whole table. A null object or an
        /// unmapped type both yield WORKAREA.
        /// </summary>
        public static ModelObject.ModelObjectEnum GetEnumType(ModelObject obj)
        {
            if (obj == null)
            {
                return ModelObject.ModelObjectEnum.WORKAREA;
            }
            var type = obj.GetType();

            if (EnumToType.ContainsValue(type))
            {
                return EnumToType.First(x => x.Value == type).Key;
            }
            return ModelObject.ModelObjectEnum.WORKAREA;
        }

        /// <summary>
        /// Extension method that dereferences obj, so it needs a non-null object. Passing WORKAREA
        /// always gives false, because the mapped null never equals a real runtime type.
        /// </summary>
        public static bool ObjectIsEnumType(this ModelObject obj, ModelObject.ModelObjectEnum type)
        {
            return EnumToType.ContainsKey(type) && obj.GetType() == EnumToType[type];
        }
    }

    public static class AssemblyHelper
    {
        /// <summary>
        /// Plain result holder filled by GetAssemblyData. Secondaries holds direct sub-assemblies
        /// and secondary parts. AllObjects holds the recursively gathered parts plus their attached
        /// objects.
        /// </summary>
        public class AssemblyData
        {
            public ModelObject MainPart { get; set; }
            public IList<ModelObject> Secondaries { get; set; }
            public IList<ModelObject> AllObjects { get; set; }
        }

        /// <summary>
        /// Returns the object itself when it is an assembly, asks IAssemblable objects for their
        /// owning assembly, and returns null for anything else.
        /// </summary>
        public static Assembly GetAssembly(ModelObject mo)
        {
            Assembly assembly = null;
            if (mo is Assembly)
            {
                assembly = mo as Assembly;
            }
            else if (mo is IAssemblable)
            {
                assembly = (mo as IAssemblable).GetAssembly();
            }

            return assembly;
        }

        public static AssemblyData GetAssemblyData(Assembly ass)
        {
            var assemblyData = new AssemblyData();

            // An assembly whose identifier is not valid yields an empty result rather than a query
            // against the model; the lists are still non-null.
            if (!ass.Identifier.IsValid())
            {
                assemblyData.MainPart = null;
                assemblyData.Secondaries = new List<ModelObject>();
                assemblyData.AllObjects = new List<ModelObject>();
                return assemblyData;
            }

            var mainPart = ass.GetMainPart();
            assemblyData.MainPart = mainPart;

            // Both sequences are lazy casts over arrays and are enumerated more than once below,
            // so they must stay re-iterable.
            var subassemblies = ass.GetSubAssemblies().ToArray().Cast<ModelObject>();
            var secondaryParts = ass.GetSecondaries().ToArray().Cast<ModelObject>();
            assemblyData.Secondaries = subassemblies.Concat(secondaryParts).ToList();

            // Keyed by Identifier so that a part reached through several paths, such as a
            // secondary that also appears under a sub-assembly, collapses into one entry.
            var children = new Dictionary<Identifier, ModelObject>();

            if (mainPart != null)
            {
                children[mainPart.Identifier] = mainPart;
            }
            foreach (var secondary in secondaryParts)
            {
                if (secondary != null)
                {
                    children[secondary.Identifier] = secondary;
                }
            }

            // Sub-assemblies contribute their parts recursively, but the sub-assembly objects
            // themselves are left out because the recursive helper runs with its default of false.
            foreach (Assembly subAssembly in subassemblies)
            {
                foreach (var child in GetAssemblyPartsRecursively(subAssembly))
                {
                    children[child.Key] = child.Value;
                }
            }

            // Widens the part set to each part's children, bolts, surface objects and welds,
            // adding them to the same dictionary.
            assemblyData.AllObjects = GetAssemblyObjects(children);

            return assemblyData;
        }

        public static IList<ModelObject> GetAssemblySecondaries(Assembly ass)
        {
            // Same ordering as AssemblyData.Secondaries: sub-assemblies first, then secondary
            // parts, with no de-duplication.
            return ass.GetSubAssemblies().ToArray().Concat(ass.GetSecondaries().ToArray()).Cast<ModelObject>().ToList();
        }

        public static IList<ModelObject> GetAssemblyParts(Assembly ass)
        {
            return GetAssemblyPartsRecursively(ass).Values.ToList();
        }

        /// <summary>
        /// Depth-first walk: main part, then secondaries, then each sub-assembly's own walk merged
        /// in. When includeAssemblyInstances is true, each sub-assembly object is also stored. For
        /// example, an assembly holding a sub-assembly with a main part and two secondaries gives
        /// three parts, or four entries with the flag set.
        /// </summary>
        private static Dictionary<Identifier, ModelObject> GetAssemblyPartsRecursively(Assembly ass, bool includeAssemblyInstances = false)
        {
            var assemblyParts = new Dictionary<Identifier, ModelObject>();
            if (!ass.Identifier.IsValid())
            {
                return assemblyParts;
            }

            var mainPart = ass.GetMainPart();
            if (mainPart != null)
            {
                assemblyParts[mainPart.Identifier] = mainPart;
            }
            foreach (var secondary in ass.GetSecondaries())
            {
                if (secondary != null)
                {
                    assemblyParts[secondary.Identifier] = secondary;
                }
            }

            foreach (Assembly subAssembly in ass.GetSubAssemblies())
            {
                if (includeAssemblyInstances)
                {
                    assemblyParts[subAssembly.Identifier] = subAssembly;
                }
                foreach (var child in GetAssemblyPartsRecursively(subAssembly, includeAssemblyInstances))
                {
                    assemblyParts[child.Key] = child.Value;
                }
            }

            return assemblyParts;
        }

        /// <summary>
        /// Get all objects of the assembly, recursively.
        /// </summary>
        public static IList<ModelObject> GetAssemblyObjects(Assembly ass, bool includeAssemblyInstances = false)
        {
            return GetAssemblyObjects(GetAssemblyPartsRecursively(ass, includeAssemblyInstances));
        }

        private static IList<ModelObject> GetAssemblyObjects(Dictionary<Identifier, ModelObject> assemblyParts)
        {
            // The ToList snapshot is needed because the loop adds entries to the same dictionary,
            // and changing a Dictionary while enumerating it throws. Only parts present in the
            // snapshot are expanded, so objects added here are not expanded further. Components
            // are not collected here, unlike in GetPartChildren.
            foreach (var part in assemblyParts.Values.ToList().Where(p => p is Part && p != null).Cast<Part>())
            {
                foreach (var child in part.GetChildren())
                {
                    if (child != null)
                    {
                        assemblyParts[child.Identifier] = child;
                    }
                }
                foreach (var bolt in part.GetBolts())
                {
                    if (bolt != null)
                    {
                        assemblyParts[bolt.Identifier] = bolt;
                    }
                }
                foreach (var surfaceObject in part.GetSurfaceObjects())
                {
                    if (surfaceObject != null)
                    {
                        assemblyParts[surfaceObject.Identifier] = surfaceObject;
                    }
                }
                foreach (var weld in part.GetWelds())
                {
                    if (weld != null)
                    {
                        assemblyParts[weld.Identifier] = weld;
                    }
                }
            }
            // The dictionary passed in is modified in place, and the returned list is a copy of
            // its values.
            return assemblyParts.Values.ToList();
        }

        /// <summary>
        /// The type checks run in order Part, BaseComponent, Assembly.
        /// includeExplodedObjectInstances is reused as the assembly flag that keeps sub-assembly
        /// objects. Every other type falls back to its plain GetChildren, and a RebarSet also adds
        /// its reinforcements. That fallback list is not de-duplicated, unlike the dictionary-based
        /// branches.
        /// </summary>
        public static List<ModelObject> GetAllChildren(ModelObject obj, bool explodeComponents = false, bool includeExplodedObjectInstances = false)
        {
            if (obj is Part)
            {
                return GetPartChildren(obj as Part).ToList();
            }
            else if (obj is BaseComponent)
            {
                return GetComponentChildren(obj as BaseComponent, explodeComponents, includeExplodedObjectInstances).ToList();
            }
            else if (obj is Assembly)
            {
                return GetAssemblyObjects(obj as Assembly, includeExplodedObjectInstances).ToList();
            }
            else
            {
                var children = new List<ModelObject>();
                foreach (var child in obj.GetChildren())
                {
                    children.Add(child);
                }
                if (obj is RebarSet)
                {
                    foreach (var child in (obj as RebarSet).GetReinforcements())
                    {
                        children.Add(child);
                    }
                }
                return children;
            }
        }

        /// <summary>
        /// Get the indivudal parts of a part (children, bolts, components, surfaceobjects and welds)
        /// </summary>
        public static IEnumerable<ModelObject> GetPartChildren(Part part)
        {
            if (part == null)
            {
                return null;
            }
            var children = new Dictionary<Identifier, ModelObject>();
            foreach (var child in part.GetChildren())
            {
                if (child != null)
                {
                    children[child.Identifier] = child;
                }
            }
            foreach (var bolt in part.GetBolts())
            {
                if (bolt != null)
                {
                    children[bolt.Identifier] = bolt;
                }
            }
            foreach (var component in part.GetComponents())
            {
                if (component != null)
                {
                    children[component.Identifier] = component;
                }
            }
            foreach (var surfaceObject in part.GetSurfaceObjects())
            {
                if (surfaceObject != null)
                {
                    children[surfaceObject.Identifier] = surfaceObject;
                }
            }
            foreach (var weld in part.GetWelds())
            {
                if (weld != null)
                {
                    children[weld.Identifier] = weld;
                }
            }
            return children.Values.ToList();
        }
        /// <summary>
        /// When explodeComponents is true, nested components are replaced by their own contents,
        /// recursing to any depth. includeExplodedComponentInstances also keeps the nested
        /// component objects themselves. Without exploding, nested components are returned as they
        /// are. The returned Values is a view over the local dictionary, not a copy.
        /// </summary>
        public static IEnumerable<ModelObject> GetComponentChildren(BaseComponent comp, bool explodeComponents, bool includeExplodedComponentInstances = false)
        {
            var children = new Dictionary<Identifier, ModelObject>();
            foreach (var child in comp.GetChildren())
            {
                if (child is BaseComponent && explodeComponents)
                {
                    if (includeExplodedComponentInstances)
                    {
                        children[child.Identifier] = child;
                    }
                    foreach (var grandChild in GetComponentChildren(child as BaseComponent, explodeComponents, includeExplodedComponentInstances))
                    {
                        children[grandChild.Identifier] = grandChild;
                    }
                }
                else
                {
                    children[child.Identifier] = child;
                }
            }
            return children.Values;
        }

        /// <summary>
        /// Gets the main part of a component
        /// </summary>
        public static ModelObject GetComponentMainpart(this Component component)
        {
            var inputs = component.GetComponentInput();
            foreach (InputItem input in inputs)
            {
                var formatType = input.GetInputType();
                if (formatType == InputItem.InputTypeEnum.INPUT_1_PART)
                {
                    return input.GetData() as ModelObject;
                }
                else if (formatType == InputItem.InputTypeEnum.INPUT_2_PARTS)
                {
                    return (input.GetData() as System.Collections.ArrayList).Cast<ModelObject>().FirstOrDefault();
                }
            }
            return null;
        }
    }
}
