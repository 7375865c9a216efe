// Part of the Tekla Structures stand-in: what Tekla Structures itself does around the Open API. The host program
// (gh-host) opens the model, tells what the next pick returns and what is selected, and lists the model.
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;

namespace Tekla.Structures.StandIn
{
    public static class TeklaHost
    {
        private static readonly Queue<IList<object>> _picks = new Queue<IList<object>>();
        private static List<Identifier> _selection = new List<Identifier>();

        /// <summary>Opens a new empty model, as a user does in Tekla before starting Grasshopper; when a model was
        /// open already, the handlers of Tekla's ModelLoad event are told.</summary>
        public static void OpenModel(string name = "Model", string path = "")
        {
            bool again = ModelStore.IsOpen;
            ModelStore.Open(name, path);
            lock (_picks)
            {
                _picks.Clear();
                _selection = new List<Identifier>();
            }
            if (again)
                Events.RaiseModelLoad();
        }

        public static bool IsModelOpen => ModelStore.IsOpen;

        /// <summary>Every object in the model, by ID.</summary>
        public static IList<ModelObject> Objects => ModelStore.All();

        /// <summary>The object with this ID or GUID, read from the model; null when there is none.</summary>
        public static ModelObject Find(Identifier identifier)
        {
            ModelObject stored = ModelStore.Find(identifier);
            return stored?.Copy();
        }

        /// <summary>One line about an object: its type, ID, GUID, the values it holds (but empty ones), the objects it
        /// refers to or hangs on (#ID), an assembly's members, a rebar set's number of bars, and the phase and user
        /// properties the model keeps for it.</summary>
        public static string Describe(ModelObject modelObject)
        {
            var parts = new List<string> { modelObject.GetType().Name, modelObject.Identifier.ID.ToString(), modelObject.Identifier.GUID.ToString() };
            foreach (var member in Members(modelObject))
                Describe(member.Key, member.Value, parts, 0);
            if (modelObject is Grid grid)
                parts.Add($"AxisX={Simple(grid.AxisX, false)} AxisY={Simple(grid.AxisY, false)}");
            if (modelObject is Assembly assembly)
            {
                parts.Add("MainPart=" + Simple(assembly.GetMainPart(), false));
                Describe("Secondaries", assembly.GetSecondaries(), parts, 0);
                Describe("SubAssemblies", assembly.GetSubAssemblies(), parts, 0);
            }
            if (modelObject is BentPlate bent && bent.Geometry != null)
                Describe("Geometry.Radius", bent.Geometry.Radii, parts, 0);
            if (modelObject is RebarSet set)
                parts.Add("Bars=" + set.GetReinforcements().GetSize());
            if (modelObject is BoltGroup bolts)
            {
                Describe("BoltDistX", bolts._BoltDistX, parts, 0);
                Describe("BoltDistY", bolts._BoltDistY, parts, 0);
            }
            List<string> on = modelObject.HangsOn().Where(o => o != null).Select(o => Simple(o, false)).Where(t => !parts.Any(p => p.EndsWith("=" + t))).ToList();
            if (on.Count > 0)
                parts.Add($"On=[{string.Join("; ", on)}]");
            ModelStore.ObjectData data = ModelStore.DataOf(modelObject.Identifier);
            if (data != null && data.Phase != 1)
                parts.Add("Phase=" + data.Phase);
            foreach (var property in data?.User ?? new Dictionary<string, object>())
                parts.Add($"UDA.{property.Key}={Simple(property.Value, false)}");
            return string.Join(" ", parts);
        }

        /// <summary>The project's base points, one a line: its values as for an object.</summary>
        public static IList<string> BasePoints() => ProjectInfo.GetBasePoints().Select(basePoint =>
        {
            var parts = new List<string> { nameof(BasePoint) };
            foreach (var member in Members(basePoint))
                Describe(member.Key, member.Value, parts, 0);
            return string.Join(" ", parts);
        }).ToList();

        /// <summary>The current work plane, its origin and X and Y axes; null while it is the model's global one.</summary>
        public static string WorkPlane()
        {
            Geometry3d.Matrix toGlobal = new WorkPlaneHandler().GetCurrentTransformationPlane().TransformationMatrixToGlobal;
            Geometry3d.Point origin = toGlobal.Transform(new Geometry3d.Point());
            string plane = $"{Simple(origin, false)} X={Simple(toGlobal.Transform(new Geometry3d.Point(1, 0, 0)) - origin, false)} Y={Simple(toGlobal.Transform(new Geometry3d.Point(0, 1, 0)) - origin, false)}";
            return plane == "(0,0,0) X=(1,0,0) Y=(0,1,0)" ? null : plane;
        }

        /// <summary>The shapes and library profiles added to the catalog since it was read from its file: each name with
        /// its size (a shape's extent in x, y and z, a profile outline's in x and y) and a profile's holes; a profile of
        /// several cross sections has each with its relative location.</summary>
        public static List<string> CatalogAdditions()
        {
            lock (Catalogs.CatalogData.Lock)
                return Catalogs.CatalogData.Shapes.Where(s => !Catalogs.CatalogData.FileShapes.Contains(s.Name))
                    .Select(s => $"shape {s.Name} {Size(s.ShapeFacetedBrep.Vertices.Select(v => new Geometry3d.Point(v.X, v.Y, v.Z)), 3)}")
                    .Concat(Catalogs.CatalogData.Profiles.Where(p => p.Outline != null)
                        .Select(p => $"profile {p.Name} " + string.Join("; ", p.Sections.Select(s => Size(s.Outline, 2)
                            + (s.Holes.Count > 0 ? $" holes {s.Holes.Count}" : "") + (p.Sections.Count > 1 ? " at " + Simple(s.Location, false) : "")))))
                    .ToList();
        }

        private static string Size(IEnumerable<Geometry3d.Point> points, int axes) =>
            string.Join(" x ", new Func<Geometry3d.Point, double>[] { p => p.X, p => p.Y, p => p.Z }.Take(axes)
                .Select(c => (points.Max(c) - points.Min(c)).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture)));

        private static void Describe(string name, object value, List<string> parts, int depth)
        {
            string simple = Simple(value, true);
            if (value == null || value is Identifier || value is Delegate || simple == string.Empty)
                return;
            if (simple != null)
            {
                parts.Add($"{name}={simple}");
                return;
            }
            if (value is System.Collections.IEnumerable items)
            {
                // Items with values of their own (a rebar group's polygons, a rebar set's legs) are listed one by one
                var objects = items.Cast<object>().ToList();
                if (objects.Any(i => Simple(i, false) == null && !(i is System.Collections.IEnumerable) && Members(i).Any()))
                {
                    for (int i = 0; i < objects.Count; i++)
                        Describe($"{name}[{i}]", objects[i], parts, depth);
                    return;
                }
                var texts = items.Cast<object>().Select(i => Simple(i, false) ?? i?.GetType().Name).ToList();
                if (texts.Count > 0)
                    parts.Add($"{name}=[{string.Join("; ", texts)}]");
                return;
            }
            var members = Members(value).ToList();
            if (members.Count == 1)
                Describe(name, members[0].Value, parts, depth);
            else if (depth < 2)
                foreach (var member in members)
                    Describe(name + "." + member.Key, member.Value, parts, depth + 1);
        }

        /// <summary>A plain value as text (an object in the model as #ID); empty for an empty value when asked to skip
        /// those; null for other values.</summary>
        internal static string Simple(object value, bool skipEmpty)
        {
            switch (value)
            {
                case null: return null;
                case ModelObject modelObject: return "#" + modelObject.Identifier.ID;
                case string text: return text.Length == 0 ? (skipEmpty ? string.Empty : "\"\"") : text.Contains(" ") ? $"\"{text}\"" : text;
                case double number: return skipEmpty && number == 0 ? string.Empty : number.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
                case ContourPoint point when point.Chamfer != null && (point.Chamfer.Type != Chamfer.ChamferTypeEnum.CHAMFER_NONE || point.Chamfer.X != 0 || point.Chamfer.Y != 0):
                    return FormattableString.Invariant($"({point.X:0.###},{point.Y:0.###},{point.Z:0.###}) {point.Chamfer.Type} {point.Chamfer.X:0.###}x{point.Chamfer.Y:0.###}");
                case Geometry3d.Point point: return FormattableString.Invariant($"({point.X:0.###},{point.Y:0.###},{point.Z:0.###})");
                case Geometry3d.LineSegment line: return Simple(line.Point1, false) + "-" + Simple(line.Point2, false);
                case Geometry3d.Arc arc: return $"arc {Simple(arc.StartPoint, false)}-{Simple(arc.ArcMiddlePoint, false)}-{Simple(arc.EndPoint, false)}";
                case Geometry3d.Polycurve polycurve: return string.Join(" ", polycurve.Select(c => Simple(c, false)));
                case ConnectiveGeometry geometry: return $"[{string.Join("; ", geometry.Legs.Select(l => $"[{string.Join("; ", l.ContourPoints.Cast<object>().Select(p => Simple(p, false)))}]"))}]";
                case Enum _ when skipEmpty && char.IsDigit(value.ToString()[0]): return string.Empty;
                case int number when skipEmpty && number == 0: return string.Empty;
                case bool flag when skipEmpty && !flag: return string.Empty;
                case Enum _: case bool _: case int _: case Guid _: return value.ToString();
                default: return null;
            }
        }

        private static IEnumerable<KeyValuePair<string, object>> Members(object value)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
            for (Type type = value.GetType(); type != null && type != typeof(ModelObject) && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(flags | System.Reflection.BindingFlags.DeclaredOnly))
                    yield return new KeyValuePair<string, object>(field.Name, field.GetValue(value));
                foreach (var property in type.GetProperties(flags | System.Reflection.BindingFlags.DeclaredOnly))
                    if (property.GetIndexParameters().Length == 0 && property.CanRead)
                        yield return new KeyValuePair<string, object>(property.Name, property.GetValue(value));
            }
        }

        /// <summary>What the next pick in Tekla returns: <see cref="Identifier"/>s of objects and <see cref="Geometry3d.Point"/>s.</summary>
        public static void QueuePick(IEnumerable<object> picked)
        {
            lock (_picks)
                _picks.Enqueue(picked.ToList());
        }

        internal static IList<object> TakePick()
        {
            lock (_picks)
                return _picks.Count > 0 ? _picks.Dequeue() : null;
        }

        /// <summary>Sets the objects selected in Tekla.</summary>
        public static void SetSelection(IEnumerable<Identifier> identifiers)
        {
            lock (_picks)
                _selection = identifiers.ToList();
        }

        public static IEnumerable<ModelObject> SelectedObjects()
        {
            List<Identifier> selection;
            lock (_picks)
                selection = _selection.ToList();
            return selection.Select(Find).Where(o => o != null);
        }
    }
}
