/*
 * Keeps a Grasshopper value list in step with the parameter it feeds, rebuilding its items from
 * one of these sources: the recipient's fixed strings, its integer named values, or its boolean
 * states. A fourth source applies to a string input on a component whose type name starts with
 * CreateComponentComponent: the attribute files matching the component names given to that
 * component. Instances register in a static set, and one SolutionStart handler per document calls
 * RefreshListInternal for each registered list in that document whose TSPluginGuid is null.
 * RefreshListInternal remembers the last recipient and its source values, so it rebuilds only when
 * these change. After a rebuild the list keeps the earlier selection or, if there was none,
 * selects the values stored in the recipient.
 */
using GTLink.Catalog;
using GTLink.Tools;
using GTLink.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Dialog.UIControls;

namespace GTLink.Components
{
    /// <summary>
    /// Value list component that can update itself based on connected fixed string parameters
    /// </summary>
    public class AutoValueListComponent : GH_ValueList
    {
        // Document-level event tracking to prevent memory leaks
        private static readonly HashSet<AutoValueListComponent> _instances = new HashSet<AutoValueListComponent>();
        /// <summary>
        /// Together with _instances, this set gives each document one SolutionStart subscription
        /// however many lists it holds; the handler is dropped once no registered list remains in
        /// that document.
        /// </summary>
        private static readonly HashSet<GH_Document> _hookedDocuments = new HashSet<GH_Document>();
        
        /// <summary>
        /// When set, the SolutionStart handler skips this list and a refresh rebuilds items without
        /// expiring its solution.
        /// </summary>
        public string TSPluginGuid { get; set; } = null;
        /// <summary>
        /// Recipient seen by the last refresh; setting it to null makes the next refresh treat the
        /// recipient as new and rebuild unconditionally.
        /// </summary>
        private IGH_Param _oldRecipient = null;
        /// <summary>
        /// Item names after the last rebuild, compared with a fixed-string recipient's strings to
        /// detect a change.
        /// </summary>
        private IList<string> _oldNamedValues = new List<string>();
        /// <summary>
        /// Component names read from the ComponentItem input at the last rebuild for a string
        /// recipient.
        /// </summary>
        private IList<string> _oldComponentNames = new List<string>();
        /// <summary>
        /// Placeholder shown until a recipient is found; its expression -1 is also what the
        /// selection check uses to recognise placeholder items.
        /// </summary>
        private GH_ValueListItem _defaultValueListItem = new GH_ValueListItem("Connect me!", "-1");

        public AutoValueListComponent() : base()
        {
            Name = (ParamInfos.AutoValueListComponent.Name);
            NickName = (ParamInfos.AutoValueListComponent.NickName);
            Description = (ParamInfos.AutoValueListComponent.Description);
            Category = (ParamInfos.AutoValueListComponent.Category);
            SubCategory = (ParamInfos.AutoValueListComponent.SubCategory);
            // The base list's own default items are replaced by the single placeholder.
            ListItems.Clear();
            ListItems.Add(_defaultValueListItem);
        }

        public override void CreateAttributes()
        {
            m_attributes = new AutoValueListComponentAttributes(this);
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalMenuItems(menu);
            GH_DocumentObject.Menu_AppendSeparator(menu);
            GH_DocumentObject.Menu_AppendItem(menu, ParamInfos.ReloadValues.Name, new EventHandler(ReloadValuesMenuItem_Clicked), Properties.Resources.Menu_Synchronize).ToolTipText = (ParamInfos.ReloadValues.Description);
        }

        private void ReloadValuesMenuItem_Clicked(object sender, EventArgs e)
        {
            RecomputeComponent();
        }

        public void RecomputeComponent()
        {
            // Clearing _oldRecipient before expiring forces the refresh run at the next solution
            // start to rebuild even when the recipient and its values are unchanged.
            _oldRecipient = null;
            ExpireSolution(true);
        }

        public override void AddedToDocument(GH_Document document)
        {
            base.AddedToDocument(document);

            if (document == null)
                return;

            _instances.Add(this);

            // HashSet.Add returns false for a document already hooked, so a second list in the
            // same document does not subscribe the handler again.
            if (_hookedDocuments.Add(document))
                document.SolutionStart += Document_SolutionStart;
        }

        public override void RemovedFromDocument(GH_Document document)
        {
            base.RemovedFromDocument(document);

            // The instance is removed before the check below so it no longer counts as a list
            // still living in the document.
            _instances.Remove(this);

            if (document == null)
                return;

            bool stillExists = _instances.Any(i => i.OnPingDocument() == document);
            if (!stillExists)
            {
                document.SolutionStart -= Document_SolutionStart;
                _hookedDocuments.Remove(document);
            }
        }

        private static void Document_SolutionStart(object sender, GH_SolutionEventArgs e)
        {
            // Iterating a copy lets lists whose document has gone be removed from _instances
            // inside the loop.
            foreach (var comp in _instances.ToList())
            {
                var doc = comp.OnPingDocument();

                if (doc == null)
                {
                    _instances.Remove(comp);
                    continue;
                }

                // Only lists in the document starting this solution are refreshed, and false keeps
                // their expiry from requesting another solution while one is starting.
                if (comp.TSPluginGuid == null && doc == e.Document)
                    comp.RefreshListInternal(false);
            }
        }

        public void RefreshList()
        {
            RefreshListInternal(false);
        }

        internal void RefreshListInternal(bool recomputeSolution)
        {
            // The first recipient that can supply values wins; because && binds tighter than ||,
            // the type-name test applies only to Param_String recipients, whose top-level owner
            // must be a component with a type name starting with CreateComponentComponent.
            IGH_Param recipient = Recipients.FirstOrDefault(r =>
                (r is Param_Integer && ((Param_Integer)r).HasNamedValues) || r is Param_FixedString || r is Param_Boolean || r is Param_String && (((Param_String)r).Attributes.GetTopLevel.DocObject).GetType().Name.StartsWith("CreateComponentComponent"));

            if (recipient == null)
            {
                // No recipient, so reset to the default value list item
                if (_oldRecipient == null && Recipients.Any())
                {
                    // Storing the first recipient makes this reset run once; later solution starts
                    // with the same unsupported recipient leave the placeholder alone, and with no
                    // recipients at all the list is left unchanged.
                    var newRecipt = Recipients.First();
                    _oldRecipient = newRecipt;
                    ListItems.Clear();
                    ListItems.Add(new GH_ValueListItem("[no named values for the connected input]", "-1"));
                    
					if (TSPluginGuid == null) 
                        ExpireSolution(recomputeSolution);
                }
                return;
            }

            // For an unchanged recipient only fixed-string and component-name sources are
            // rechecked; integer and boolean recipients are rebuilt only when the recipient
            // changes or the reload menu item clears _oldRecipient.
            if (recipient == _oldRecipient)
            {
                if (recipient is Param_FixedString fs)
                {
                    // For example, if the fixed strings are still A, B and the last rebuild
                    // produced items A, B, nothing is done.
                    if (!fs.HasFixedStrings || fs.FixedStrings.SequenceEqual(_oldNamedValues))
                        return;
                }
                else if (recipient is Param_String ds_str)
                {
                    // The names are collected fresh from the owner's ComponentItem input, so a
                    // change upstream of that component is noticed here.
                    var cmp = OnPingDocument().FindComponent(ds_str.Attributes.GetTopLevel.DocObject.InstanceGuid);
                    var param_str1 = cmp.Params.Input[cmp.Params.IndexOfInputParam(ParamInfos.ComponentItem.Name)];
                    param_str1.CollectData();

                    var componentNames = param_str1.VolatileData.AllData(true).Select(d => ((GH_String)d).Value);

                    if (!componentNames.Any() || _oldComponentNames.SequenceEqual(componentNames))
                        return;
                }
                else
                    return;
            }

            _oldRecipient = recipient;

            // Store the selected values before update the list items
            var oldSelectedItems = SelectedItems.ToList();

            // Create an empty list for the new selected values
            var newSelectedValues = new List<string>();

            // The fixed-string and integer branches return before clearing when their source is
            // null, leaving the previous items in place.
            if (recipient is Param_FixedString fixedStringParam)
            {
                fixedStringParam.RefreshStrings();

                var fixedNamedValues = fixedStringParam.FixedStrings;
                if (fixedNamedValues == null)
                    return;
                ListItems.Clear();

                // Afterwards the recipient's persistent strings that match an item name become the
                // candidate selection; values with no matching item are dropped.
                foreach (var newValue in fixedNamedValues)
                {
                    // The expression wraps the name in quotes so it evaluates as text; an item
                    // Beam gets the expression "Beam" in quotes.
                    var vi = new GH_ValueListItem(newValue, $"\"{newValue}\"");
                    ListItems.Add(vi);
                }

                // Add the selected values from the ValueData to the new selected values
                newSelectedValues.AddRange(fixedStringParam.PersistentData.AllData(true).Select(data => ListItems.FirstOrDefault(listItem => listItem.Name == ((GH_String)data).Value)?.Name).Where(n => n != null));
            }
            else if (recipient is Param_String strParam)
            {
                var cmp = OnPingDocument().FindComponent(strParam.Attributes.GetTopLevel.DocObject.InstanceGuid);
                var param_str = cmp.Params.Input[cmp.Params.IndexOfInputParam(ParamInfos.ComponentItem.Name)];
                param_str.CollectData();

                var componentNames = param_str.VolatileData.AllData(true).Select(d => ((GH_String)d).Value);
                _oldComponentNames = componentNames.ToList();
                if (!componentNames.Any())
                {
                    ListItems.Clear();
                    ListItems.Add(new GH_ValueListItem("[no component name connected]", "-1"));
                }
                else
                {
                    // Each component name is looked up to its catalog item's attribute file
                    // extension; blank extensions are discarded and duplicates collapsed, so two
                    // names sharing an extension list its files once.
                    var extensions = componentNames.Select(n => ComponentHelper.GetComponentItem(n)).ToList().Select(i => i.AttributeFileExtension).Where(ext => !string.IsNullOrWhiteSpace(ext)).Distinct();

                    // Any exception from the folder or file lookup is swallowed, leaving whatever
                    // items the list holds at that point.
                    try
                    {
                        var propertyFolders = EnvironmentFiles.GetStandardPropertyFileDirectories();
                        // Files with each extension are gathered across all standard property
                        // folders; the query is lazy, so the listing runs when Any and the loop
                        // enumerate it.
                        var filePaths = extensions.SelectMany(ext => EnvironmentFiles.GetMultiDirectoryFileList(propertyFolders, ext));
                        ListItems.Clear();
                        if (!filePaths.Any())
                        {
                            ListItems.Add(new GH_ValueListItem("[no attribute files found]", "-1"));
                        }
                        else
                        {
                            foreach (var fileName in filePaths)
                            {
                                var vi = new GH_ValueListItem(fileName, $"\"{fileName}\"");
                                ListItems.Add(vi);
                            }
                        }

                    }
                    catch { }
                }
                // Add the selected values from the ValueData to the new selected values
                newSelectedValues.AddRange(strParam.PersistentData.AllData(true).Select(data => ListItems.FirstOrDefault(listItem => listItem.Name == ((GH_String)data).Value)?.Name).Where(n => n != null));
            }
            else if (recipient is Param_Integer intParam)
            {
                // Named values are read through reflection from the parameter's non-public
                // m_namedValues field, and each entry's public Name and Value fields give the
                // item's name and expression.
                var ns = typeof(Param_Integer).GetField("m_namedValues", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(intParam) as IList;

                if (ns == null)
                    return;
                ListItems.Clear();

                foreach (var namedValue in ns)
                {
                    var n = (string)namedValue.GetType().GetField("Name", BindingFlags.Public | BindingFlags.Instance)?.GetValue(namedValue);
                    var v = (int)namedValue.GetType().GetField("Value", BindingFlags.Public | BindingFlags.Instance)?.GetValue(namedValue);

                    // A named value Front with value 2 gives item Front with expression 2; the
                    // selection step parses this expression back to match stored integers.
                    var vi = new GH_ValueListItem(n, v.ToString());
                    ListItems.Add(vi);
                }

                // Add the selected values from the ValueData to the new selected values
                newSelectedValues.AddRange(intParam.PersistentData.AllData(true).Select(data => ListItems.FirstOrDefault(listItem => int.Parse(listItem.Expression) == ((GH_Integer)data).Value)?.Name).Where(n => n != null));
            }
            else if (recipient is Param_Boolean boolParam)
            {
                // Boolean recipients always get exactly two items, and their stored values map to
                // these by name.
                ListItems.Clear();
                this.ListItems.Add(new GH_ValueListItem("True", bool.TrueString));
                this.ListItems.Add(new GH_ValueListItem("False", bool.FalseString));

                // Add the selected values from the ValueData to the new selected values
                newSelectedValues.AddRange(boolParam.PersistentData.AllData(true).Select(data => ((GH_Boolean)data).Value ? "True" : "False"));
            }

            // Earlier selection counts only if some item differs from the placeholder in both name
            // and expression; each placeholder here uses expression -1, so a list showing "[no
            // named values for the connected input]" counts as unselected and takes the
            // recipient's stored values.
            if (!oldSelectedItems.Any(v => v.Name != _defaultValueListItem.Name && v.Expression != _defaultValueListItem.Expression))
                // No previous selection, so select the values stored in the recipient
                foreach (var vi in ListItems)
                {
                    vi.Selected = newSelectedValues.Any(v => v == vi.Name);
                }
            else
                // Keep the previous selection
                foreach (var vi in ListItems)
                {
                    // An item stays selected only when both name and expression match an earlier
                    // selected item, so a value whose expression changed is deselected.
                    vi.Selected = oldSelectedItems.Any(v => v.Name == vi.Name && v.Expression == vi.Expression);
                }

            // The recorded names let the next solution start detect changed fixed strings; the
            // nickname follows the recipient so the list shows which input it feeds.
            _oldNamedValues = ListItems.Select(v => v.Name).ToList();
            NickName = recipient.NickName;
            
            if (TSPluginGuid == null) 
                ExpireSolution(recomputeSolution);
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override System.Drawing.Bitmap Icon => Properties.Resources.IconAutoValueList;
        public override Guid ComponentGuid => VersionSpecificConstants.GetGuid(GetType());
    }
}
