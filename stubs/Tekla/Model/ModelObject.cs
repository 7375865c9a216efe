// Stand-in for Tekla Structures' ModelObject: the base of everything in the model. Insert gives a new ID and GUID
// and stores a copy; Select reads the stored copy back; Modify replaces it; Delete removes it and what hangs on it
// and clears its identifier.
// User properties, dynamic string properties and the phase are kept by the model per object, as in Tekla.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public abstract class ModelObject : Object
    {
        public enum ModelObjectEnum
        {
            WORKAREA, BEAM, CONTOURBEAM, CONTOURPLATE, BOOLEAN_PART, FITTING, CUTLINE, SURFACE_TREATMENT, WELD, ASSEMBLY,
            REBAR, REINFORCING_BAR, REINFORCING_MESH, REINFORCING_STRAND, CONTROL_PLANE, BOLT_GROUP, BOLT_BOLT_CIRCLE,
            BOLT_LIST, LOAD_POINTLOAD, LOAD_LINELOAD, LOAD_AREALOAD, LOAD_UNIFORM_LOAD, GRID, GRID_PLANE, CONNECTION,
            COMPONENT, SEAM, DETAIL, REFERENCE_MODEL, REBAR_SPLICE, LOAD_GROUP, SCT_TASKS, SCT_TASK_DEPENDENCY,
            SCT_TASK_WORKTYPE, POLYGON_WELD, LOGICAL_WELD, CIRCULAR_REINFORCING_BAR, HIERARCHIC_DEFINITION,
            HIERARCHIC_OBJECT, ANALYSISOBJECT, ANALYSISPART, REFERENCE_MODEL_OBJECT, CUSTOM_PART,
            REINFORCING_CIRCULAR_MESH, REINFORCING_CURVED_MESH, EDGE_CHAMFER, POUR_OBJECT, POUR_BREAK, CONTROLLINE,
            LOAD_TEMPERATURE_LOAD, BREP, CONTROL_CIRCLE, CONTROL_POINT, REBAR_SET, REBAR_SET_ADDITION, REBAR_PROPERTY,
            REBAR_ENDDETAIL, REBAR_SPLITTER, SURFACE_OBJECT, BENTPLATE, SPIRAL_BEAM, POURUNIT, CONTOLARC, POLYCURVE,
            POLYGON, RADIAL_GRID, CYLINDRICAL_SURFACE, LOFTED_PLATE, REBAR_LEG_SURFACE_OBJECT, STOREY, SPACE, BUILDING,
            BUILDING_SITE
        }

        // The class each enum value stands for.
        private static readonly Dictionary<ModelObjectEnum, string> EnumTypeNames =
            ("BEAM=Beam CONTOURBEAM=PolyBeam CONTOURPLATE=ContourPlate BOOLEAN_PART=BooleanPart FITTING=Fitting CUTLINE=CutPlane "
            + "SURFACE_TREATMENT=SurfaceTreatment WELD=Weld ASSEMBLY=Assembly REBAR=SingleRebar REINFORCING_BAR=RebarGroup "
            + "REINFORCING_MESH=RebarMesh REINFORCING_STRAND=RebarStrand CONTROL_PLANE=ControlPlane BOLT_GROUP=BoltArray "
            + "BOLT_BOLT_CIRCLE=BoltCircle BOLT_LIST=BoltXYList LOAD_POINTLOAD=LoadPoint LOAD_LINELOAD=LoadLine "
            + "LOAD_AREALOAD=LoadArea LOAD_UNIFORM_LOAD=LoadUniform GRID=Grid GRID_PLANE=GridPlane CONNECTION=Connection "
            + "COMPONENT=Component SEAM=Seam DETAIL=Detail REFERENCE_MODEL=ReferenceModel REBAR_SPLICE=RebarSplice "
            + "LOAD_GROUP=LoadGroup SCT_TASKS=Task SCT_TASK_DEPENDENCY=TaskDependency SCT_TASK_WORKTYPE=TaskWorktype "
            + "POLYGON_WELD=PolygonWeld LOGICAL_WELD=LogicalWeld CIRCULAR_REINFORCING_BAR=CircleRebarGroup "
            + "HIERARCHIC_DEFINITION=HierarchicDefinition HIERARCHIC_OBJECT=HierarchicObject REFERENCE_MODEL_OBJECT=ReferenceModelObject "
            + "CUSTOM_PART=CustomPart REINFORCING_CURVED_MESH=CurvedRebarGroup EDGE_CHAMFER=EdgeChamfer POUR_OBJECT=PourObject "
            + "POUR_BREAK=PourBreak CONTROLLINE=ControlLine LOAD_TEMPERATURE_LOAD=LoadTemperature BREP=Brep "
            + "CONTROL_CIRCLE=ControlCircle CONTROL_POINT=ControlPoint REBAR_SET=RebarSet REBAR_SET_ADDITION=RebarSetAddition "
            + "REBAR_PROPERTY=RebarPropertyModifier REBAR_ENDDETAIL=RebarEndDetailModifier REBAR_SPLITTER=RebarSplitter "
            + "SURFACE_OBJECT=SurfaceObject BENTPLATE=BentPlate SPIRAL_BEAM=SpiralBeam POURUNIT=PourUnit CONTOLARC=ControlArc "
            + "POLYGON=ControlPolycurve RADIAL_GRID=RadialGrid CYLINDRICAL_SURFACE=GridCylindricalSurface "
            + "LOFTED_PLATE=LoftedPlate REBAR_LEG_SURFACE_OBJECT=RebarLegSurfaceObject")
            .Split(' ').Select(p => p.Split('=')).ToDictionary(p => (ModelObjectEnum)Enum.Parse(typeof(ModelObjectEnum), p[0]), p => p[1]);

        // What was set on the object before it was inserted; the model keeps it from then on.
        private ModelStore.ObjectData _pending;

        /// <summary>The label the object was inserted with (read by reflection).</summary>
        internal string ObjectLabel { get; set; }

        public virtual bool Insert()
        {
            if (!ModelStore.IsOpen)
                return false;
            Identifier = new Identifier(ModelStore.NewId()) { GUID = Guid.NewGuid() };
            ModelStore.Put(Copy(), _pending ?? new ModelStore.ObjectData());
            _pending = null;
            return true;
        }

        public virtual bool Select()
        {
            ModelObject stored = ModelStore.Find(Identifier);
            if (stored == null || stored.GetType() != GetType())
                return false;
            StandIn.Copier.CopyInto(stored, this);
            return true;
        }

        public virtual bool Modify()
        {
            ModelObject stored = ModelStore.Find(Identifier);
            if (stored == null || stored.GetType() != GetType())
                return false;
            Identifier = new Identifier(stored.Identifier.ID) { GUID = stored.Identifier.GUID };
            ModelStore.Put(Copy(), null);
            return true;
        }

        /// <summary>Deletes the object, which then has no identifier: the link inserts it anew.</summary>
        public virtual bool Delete()
        {
            if (!ModelStore.Remove(Identifier))
                return false;
            Identifier = new Identifier();
            return true;
        }

        /// <summary>The objects this one hangs on (a boolean's part, a bolt's parts...): GetChildren of those lists it,
        /// and it is deleted with them.</summary>
        internal virtual IEnumerable<ModelObject> HangsOn() => Enumerable.Empty<ModelObject>();

        /// <summary>User properties the object carries itself (a component's attributes).</summary>
        internal virtual IEnumerable<KeyValuePair<string, object>> MoreUserProperties() => Enumerable.Empty<KeyValuePair<string, object>>();

        /// <summary>Points that the object spans, for selecting by bounding box.</summary>
        internal virtual IEnumerable<Point> ExtentPoints() => Enumerable.Empty<Point>();

        /// <summary>A report property computed from the object; null when it has none of that name.</summary>
        internal virtual object Report(string name)
        {
            // The base knows only these four names, and any other name gives null. GetReport then
            // falls back to the user properties. Tekla reports many more properties.
            switch (name)
            {
                case "ID": return Identifier.ID;
                case "GUID": return Identifier.GUID.ToString();
                case "PHASE": return GetPhase(out Phase phase) ? phase.PhaseNumber : (object)null;
                case "PHASE.NAME": return GetPhase(out Phase named) ? named.PhaseName : null;
                default: return null;
            }
        }

        public ModelObjectEnumerator GetChildren() =>
            new ModelObjectEnumerator(ModelStore.All().Where(o => o.HangsOn().Any(f => f != null && f.Identifier.ID == Identifier.ID && Identifier.ID > 0)));

        /// <summary>The component that made this object: nothing is made by components here.</summary>
        public BaseComponent GetFatherComponent() => null;

        /// <summary>
        /// Unless a subclass overrides it, this stub gives a new CoordinateSystem whatever the
        /// object is. Tekla gives the object's own coordinate system.
        /// </summary>
        public virtual CoordinateSystem GetCoordinateSystem() => new CoordinateSystem();

        public bool ObjectIsEnumType(ModelObjectEnum type) =>
            EnumTypeNames.TryGetValue(type, out string name) && GetType().Name == name;

        internal static IEnumerable<ModelObject> OfEnumType(IEnumerable<ModelObject> objects, ModelObjectEnum type) =>
            objects.Where(o => o.ObjectIsEnumType(type));

        public bool SetLabel(string label)
        {
            ObjectLabel = label;
            return true;
        }

        public bool GetPhase(out Phase phase)
        {
            phase = null;
            ModelStore.ObjectData data = Data();
            if (data == null)
                return false;
            phase = new Phase(data.Phase, string.Empty, string.Empty, 0);
            return phase.Select();
        }

        public bool SetPhase(Phase phase)
        {
            ModelStore.ObjectData data = Data(true);
            if (data == null || phase == null)
                return false;
            data.Phase = phase.PhaseNumber;
            return true;
        }

        public bool GetUserProperty(string name, ref string value) => Get(Data()?.User, name, ref value);

        public bool GetUserProperty(string name, ref int value) => Get(Data()?.User, name, ref value);

        public bool GetUserProperty(string name, ref double value) => Get(Data()?.User, name, ref value);

        public bool SetUserProperty(string name, string value) => Set(name, value);

        public bool SetUserProperty(string name, int value) => Set(name, value);

        public bool SetUserProperty(string name, double value) => Set(name, value);

        public bool GetAllUserProperties(ref Hashtable values)
        {
            ModelStore.ObjectData data = Data();
            if (data == null)
                return false;
            values = values ?? new Hashtable();
            ModelObject stored = ModelStore.Find(Identifier);
            foreach (var property in (stored ?? this).MoreUserProperties().Concat(data.User))
                values[property.Key] = property.Value;
            return true;
        }

        public bool SetUserProperties(List<string> stringNames, List<string> stringValues, List<string> doubleNames,
            List<double> doubleValues, List<string> intNames, List<int> intValues)
        {
            bool done = true;
            for (int i = 0; i < stringNames.Count; i++)
                done &= Set(stringNames[i], stringValues[i]);
            for (int i = 0; i < doubleNames.Count; i++)
                done &= Set(doubleNames[i], doubleValues[i]);
            for (int i = 0; i < intNames.Count; i++)
                done &= Set(intNames[i], intValues[i]);
            return done;
        }

        public bool GetDynamicStringProperty(string name, ref string value)
        {
            ModelStore.ObjectData data = Data();
            if (data == null || !data.Dynamic.TryGetValue(name, out string found))
                return false;
            value = found;
            return true;
        }

        public bool SetDynamicStringProperty(string name, string value)
        {
            ModelStore.ObjectData data = Data(true);
            if (data == null)
                return false;
            data.Dynamic[name] = value;
            return true;
        }

        public bool GetReportProperty(string name, ref string value) => GetReport(name, ref value);

        public bool GetReportProperty(string name, ref int value) => GetReport(name, ref value);

        public bool GetReportProperty(string name, ref double value) => GetReport(name, ref value);

        /// <summary>A report property of the type asked for (a whole number also as a double); else a user property.</summary>
        private bool GetReport<T>(string name, ref T value)
        {
            object reported = ModelStore.Find(Identifier)?.Report(name);
            if (reported is int number && typeof(T) == typeof(double))
                reported = (double)number;
            if (reported == null)
                return Get(Data()?.User, name, ref value);
            if (!(reported is T typed))
                return false;
            value = typed;
            return true;
        }

        private static bool Get<T>(Dictionary<string, object> values, string name, ref T value)
        {
            if (values == null || !values.TryGetValue(name, out object found) || !(found is T typed))
                return false;
            value = typed;
            return true;
        }

        private bool Set(string name, object value)
        {
            ModelStore.ObjectData data = Data(true);
            if (data == null)
                return false;
            data.User[name] = value;
            return true;
        }

        /// <summary>What the model keeps about this object; before it is inserted (when asked to write), what it will keep.</summary>
        private ModelStore.ObjectData Data(bool write = false)
        {
            ModelStore.ObjectData data = ModelStore.DataOf(Identifier);
            if (data == null && write && !Identifier.IsValid())
                data = _pending ?? (_pending = new ModelStore.ObjectData());
            return data;
        }

        internal ModelObject Copy() => (ModelObject)StandIn.Copier.Clone(this);
    }
}
