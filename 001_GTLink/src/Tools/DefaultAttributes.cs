/*
 * Keeps one shared set of default values, which the static properties expose. Each property
 * returns the same object every time, so later changes are seen by anything already holding it.
 * The static constructor loads the file on first use. Writing walks the Values fields by
 * reflection and emits one "Object.Member=value" line per simple value or list. Reading walks each
 * dotted name by reflection, creates missing intermediate objects and parses the text after '='
 * into the leaf's type. Resetting copies the built-in member values into the existing objects and
 * then rewrites the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GTLink.Types;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>
    /// The attributes each kind of created object gets when its inputs leave them open. They are kept in a text file
    /// (DefaultAttributesFilePath, one "Object.Member=value" a line, lists separated by ';') that the user can edit from
    /// the Tekla menu; reading the file updates the same objects the components hold.
    /// </summary>
    public static class DefaultAttributes
    {
        /// <summary>All defaults, as written to the file.</summary>
        public class Values
        {
            /// <summary>
            /// Each field name is the first part of a file line, as in "SteelBeam.Profile=HEA300".
            /// Renaming a field makes existing lines that use the old name fail to read.
            /// </summary>
            public PartAttributes SteelBeam = Part("BEAM", "HEA300", "S235JR", "3");
            public PartAttributes SteelColumn = Part("COLUMN", "HEA300", "S235JR", "2");
            public PartAttributes SteelItem = Part("ITEM", null, "S235JR", "3");
            public PartAttributes Plate = Part("PLATE", "PL20", "S235JR", "1");
            public PartAttributes BeamPoint = Part("POINT", "D20", "S235JR", "4");
            public PartAttributes BeamExtruder = Part("BEAM", "HEA300", "S235JR", "3");
            public PartAttributes ConcreteBeam = Part("BEAM", "300*500", "C30/37", "3");
            public PartAttributes ConcreteColumn = Part("COLUMN", "500*500", "C30/37", "2");
            public PartAttributes ConcreteItem = Part("ITEM", null, "C30/37", "1");
            public PartAttributes PadFooting = Part("PAD FOOTING", "1500*1500", "C30/37", "8");
            public PartAttributes StripFooting = Part("STRIP FOOTING", "500*500", "C30/37", "8");
            public PartAttributes Panel = Part("PANEL", "200*3000", "C30/37", "1");
            public PartAttributes Slab = Part("SLAB", "200", "C30/37", "1");
            /// <summary>
            /// Rebar and SingleBar are separate instances, so editing one leaves the other
            /// unchanged.
            /// </summary>
            public RebarAttributes Rebar = new RebarAttributes { Name = "REBAR", Size = "12", Grade = "B500B", RadiusValues = new[] { 24.0 }, Class = 2 };
            public RebarAttributes SingleBar = new RebarAttributes { Name = "REBAR", Size = "12", Grade = "B500B", RadiusValues = new[] { 24.0 }, Class = 2 };
            public RebarGroupAttributes RebarGroup = new RebarGroupAttributes { Spacings = new[] { 200.0 }, SpacingType = BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACE_FLEX_AT_BOTH };
            public GuidelineAttributes GuideLine = new GuidelineAttributes { Spacings = new List<double> { 200 }, SpacingType = BaseRebarGroup.RebarGroupSpacingTypeEnum.SPACING_TYPE_EXACT_SPACE_FLEX_AT_BOTH };
            public LegSurfaceAttributes LegSurface = new LegSurfaceAttributes();
            public PropertyModifierAttributes PropertyModifier = new PropertyModifierAttributes { BarsAffected = BaseRebarModifier.BarsAffectedEnum.ALL };
            public BoltAttributes Bolt = new BoltAttributes { Standard = "7990", Size = 20, CutLength = 100, ExtraLength = 0, StudLength = 100, Bolt = true, Washer3 = true, Nut1 = true,
                BoltType = BoltGroup.BoltTypeEnum.BOLT_TYPE_SITE, BoltThreadInMaterial = BoltGroup.BoltThreadInMaterialEnum.AUTO_BASED };

            private static PartAttributes Part(string name, string profile, string material, string partClass)
                => new PartAttributes { Name = name, Profile = profile, Material = material, Class = partClass };
        }

        /// <summary>
        /// The one instance behind every static property. Reading with setAttributes and resetting
        /// both change its objects in place.
        /// </summary>
        private static readonly Values _values = new Values();

        /// <summary>
        /// The file lives in a GTLink folder under the user's roaming application data.
        /// </summary>
        public static string DefaultAttributesFilePath { get; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GTLink", "DefaultAttributes.txt");

        public static PartAttributes SteelBeam => _values.SteelBeam;
        public static PartAttributes SteelColumn => _values.SteelColumn;
        public static PartAttributes SteelItem => _values.SteelItem;
        public static PartAttributes Plate => _values.Plate;
        public static PartAttributes BeamPoint => _values.BeamPoint;
        public static PartAttributes BeamExtruder => _values.BeamExtruder;
        public static PartAttributes ConcreteBeam => _values.ConcreteBeam;
        public static PartAttributes ConcreteColumn => _values.ConcreteColumn;
        public static PartAttributes ConcreteItem => _values.ConcreteItem;
        public static PartAttributes PadFooting => _values.PadFooting;
        public static PartAttributes StripFooting => _values.StripFooting;
        public static PartAttributes Panel => _values.Panel;
        public static PartAttributes Slab => _values.Slab;
        public static RebarAttributes Rebar => _values.Rebar;
        public static RebarAttributes SingleBar => _values.SingleBar;
        public static RebarGroupAttributes RebarGroup => _values.RebarGroup;
        public static GuidelineAttributes GuideLine => _values.GuideLine;
        public static LegSurfaceAttributes LegSurface => _values.LegSurface;
        public static PropertyModifierAttributes PropertyModifier => _values.PropertyModifier;
        public static BoltAttributes Bolt => _values.Bolt;

        /// <summary>
        /// Runs once, before the first use of any member. When the file is absent, the built-in
        /// values stay.
        /// </summary>
        static DefaultAttributes()
        {
            try
            {
                if (File.Exists(DefaultAttributesFilePath))
                    ReadAttributes(DefaultAttributesFilePath, true);
            }
            catch (Exception) // a broken file leaves the built-in defaults; the menu's reload shows why
            {
            }
        }

        /// <summary>Writes the current defaults to the file.</summary>
        public static bool WriteAttributes()
        {
            var lines = new List<string> { "# Default attribute values of the Grasshopper-Tekla Link: Object.Member=value, lists separated by ';'." };
            // Every public field of Values becomes the root of its lines.
            foreach (var entry in typeof(Values).GetFields())
                WriteMembers(entry.GetValue(_values), entry.Name, lines);
            // Creates the GTLink folder if it is missing. Write failures surface as exceptions,
            // because the method otherwise returns true.
            Directory.CreateDirectory(Path.GetDirectoryName(DefaultAttributesFilePath));
            File.WriteAllLines(DefaultAttributesFilePath, lines);
            return true;
        }

        /// <summary>Reads the defaults of a file (what it leaves out keeps its value); setAttributes makes them the current defaults.</summary>
        public static Values ReadAttributes(string path, bool setAttributes)
        {
            // When setAttributes is false, a fresh Values is filled, so a file can be read without
            // changing the current defaults.
            var values = setAttributes ? _values : new Values();
            // Blank lines and lines starting with '#' are skipped.
            foreach (var line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                // The split is at the first '=', so a value may itself contain '='.
                int split = line.IndexOf('=');
                if (split < 0)
                    throw new FormatException($"The line \"{line}\" has no '='.");
                object target = values;
                // Example: "Bolt.Size=20" splits into ["Bolt", "Size"]. The first step takes the
                // existing Bolt object and the second parses "20" into Size's type. Member names
                // are matched case-sensitively.
                var names = line.Substring(0, split).Trim().Split('.');
                for (int i = 0; i < names.Length; i++)
                {
                    var member = target.GetType().GetMember(names[i], BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo)
                        ?? throw new FormatException($"The line \"{line}\" names no known value.");
                    var type = (member as FieldInfo)?.FieldType ?? ((PropertyInfo)member).PropertyType;
                    // An intermediate object that is null is created with its parameterless
                    // constructor. Setting each step's value back stores newly created objects,
                    // and also stores struct values, which are copies.
                    var value = i < names.Length - 1 ? GetValue(member, target) ?? Activator.CreateInstance(type) : Parse(line.Substring(split + 1).Trim(), type);
                    SetValue(member, target, value);
                    target = value;
                }
            }
            return values;
        }

        /// <summary>Makes the built-in defaults current again and writes them to the file.</summary>
        public static void ResetAttributes()
        {
            // A fresh Values supplies the built-in values. They are copied one member deep into
            // the current objects instead of replacing those objects, so references held elsewhere
            // stay live.
            var builtIn = new Values();
            foreach (var entry in typeof(Values).GetFields())
                foreach (var member in Members(entry.FieldType))
                    SetValue(member, entry.GetValue(_values), GetValue(member, entry.GetValue(builtIn)));
            WriteAttributes();
        }

        /// <summary>The public fields and settable properties of a type, less those marked XmlIgnore.</summary>
        private static IEnumerable<MemberInfo> Members(Type type)
            => type.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>()
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
                .Where(m => !m.IsDefined(typeof(XmlIgnoreAttribute)));

        private static object GetValue(MemberInfo member, object target) => (member as FieldInfo)?.GetValue(target) ?? (member as PropertyInfo)?.GetValue(target);

        private static void SetValue(MemberInfo member, object target, object value)
        {
            if (member is FieldInfo field)
                field.SetValue(target, value);
            else
                ((PropertyInfo)member).SetValue(target, value);
        }

        /// <summary>Writes one line per simple value or list of simple values; other objects are written member by member.</summary>
        private static void WriteMembers(object value, string path, List<string> lines)
        {
            // Null values write no line, so on reading, that member keeps its built-in value, as
            // SteelItem.Profile does.
            if (value == null)
                return;
            // Strings are checked before IEnumerable because a string is also enumerable. Enums
            // are IConvertible and are written by name.
            if (value is string || value is IConvertible)
                lines.Add(path + "=" + Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (value is IEnumerable list)
                lines.Add(path + "=" + string.Join(";", list.Cast<object>().Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))));
            else
                foreach (var member in Members(value.GetType()))
                    WriteMembers(GetValue(member, value), path + "." + member.Name, lines);
        }

        private static object Parse(string text, Type type)
        {
            // Nullable members are parsed as their underlying type.
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string))
                return text;
            // Empty text gives an empty string for string members and null for every other type.
            if (text.Length == 0)
                return null;
            // Enum names are matched case-insensitively.
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            // Example: "200;250" for a List<double> becomes [200, 250]. Each part is parsed with
            // the element type.
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = text.Split(';').Select(t => Parse(t.Trim(), elementType)).ToArray();
                var list = type.IsArray ? Array.CreateInstance(elementType, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                {
                    if (list is Array array)
                        array.SetValue(items[i], i);
                    else
                        list.Add(items[i]);
                }
                return list;
            }
            // Other types go through Convert.ChangeType with the invariant culture, so "20"
            // becomes 20.0 for a double and "True" becomes true for a bool.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
