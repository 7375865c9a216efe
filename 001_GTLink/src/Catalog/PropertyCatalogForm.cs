/*
 * Builds its list anew each time the dialog opens by reading every .lst file found for the
 * template editor settings path, keeping the first definition of each name, sorted by name.
 * Definitions whose names appear in SelectedItems are preselected. On OK, SelectedItems becomes
 * all picked definitions. Empty text with nothing picked leaves it unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GTLink.Tools;
using static GTLink.Tools.AttributesIO;

namespace GTLink.Catalog
{
    /// <summary>
    /// Lists the report properties of the template editor's content attribute files (*.lst: one "NAME TYPE ..." a line).
    /// Several can be picked; typed text is read as property strings ("name; value type; property type").
    /// </summary>
    public class PropertyCatalogForm : CatalogFormBase
    {
        public PropertyCatalogForm() : base("Object Property", true) { }

        public IList<ModelObjectPropertyDefinition> SelectedItems { get; set; } = new List<ModelObjectPropertyDefinition>();

        protected override IEnumerable<object> LoadItems()
        {
            var files = LocalizationHelper.GetDefaultFilePaths(VersionSpecificConstants.TemplateEditorDefaultSettingsPath,
                new[] { "XSBIN", "XS_DIR" }, new List<string> { ".lst" });
            // A null separator splits on any white space and RemoveEmptyEntries drops the runs, so
            // "WEIGHT   FLOAT  x" gives ["WEIGHT", "FLOAT", "x"]. Lines under two words or
            // starting with "#" or "//" are skipped. GroupBy keeps the first definition of a name
            // across all files, so a later file cannot replace it.
            return files.SelectMany(f => File.ReadLines(f))
                .Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Where(words => words.Length >= 2 && !words[0].StartsWith("#") && !words[0].StartsWith("//"))
                .Select(words => PropertyHelper.GetPropertyDefinition(words[0], GetValueType(words[1]), ModelObjectPropertyType.ReportProperty))
                .GroupBy(d => d.Name).Select(g => g.First())
                .OrderBy(d => d.Name);
        }

        /// <summary>
        /// Case-insensitive mapping of the .lst type word; "integer" gives int, FLOAT, DISTANCE and
        /// DOUBLE all give float, and any other word gives undefined.
        /// </summary>
        private static AttributeValueTypeEnum GetValueType(string type)
        {
            switch (type.ToUpperInvariant())
            {
                case "INTEGER": return AttributeValueTypeEnum.@int;
                case "CHARACTER": return AttributeValueTypeEnum.@string;
                case "DATE": return AttributeValueTypeEnum.date;
                case "FLOAT":
                case "DISTANCE":
                case "DOUBLE": return AttributeValueTypeEnum.@float;
                default: return AttributeValueTypeEnum.undefined;
            }
        }

        protected override string Describe(object item) => PropertyHelper.GetPropertyString((ModelObjectPropertyDefinition)item);

        /// <summary>
        /// Matches by name only, so a stored definition with a different value type still
        /// preselects the item; a null SelectedItems preselects nothing.
        /// </summary>
        protected override bool IsSelected(object item) => SelectedItems?.Any(d => d.Name == ((ModelObjectPropertyDefinition)item).Name) ?? false;

        protected override void Accept(IList<object> items, string text)
        {
            if (items.Count > 0)
                SelectedItems = items.Cast<ModelObjectPropertyDefinition>().ToList();
            else if (text.Length > 0)
                SelectedItems = PropertyHelper.GetPropertyDefinitions(text);
        }
    }
}
