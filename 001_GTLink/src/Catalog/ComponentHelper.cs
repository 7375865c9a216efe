/*
 * Resolves Tekla component catalog entries from a name, number and optional type, or from a "name;
 * number; type" string, and caches each resolved item under that string. GetComponentString builds
 * the key, the string overload of GetComponentItem parses it, and both lookup paths end in the
 * three-argument GetComponentItem. That overload tries a direct catalog Select first and falls
 * back to scanning every catalog item. The cache is static and shared. If a model connection
 * exists when the type is first used, every model load clears it.
 */
using GTLink.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;

namespace GTLink.Catalog
{
    public static class ComponentHelper
    {
        //string is the query string instead of using boilerplate componentitem.ToString()
        private static Dictionary<string, ComponentItem> _cachedItems = new Dictionary<string, ComponentItem>();

        static ComponentHelper()
        {
            if (ModelInteractor.IsConnected())
            {
                Tekla.Structures.Model.Events tEvents = new Tekla.Structures.Model.Events();
                // Clearing on model load keeps items resolved against a previously loaded model
                // from being returned.
                tEvents.ModelLoad += (() =>
                {
                    ReloadComponentCatalog();
                });
                tEvents.Register();
            }
        }

        public static void ReloadComponentCatalog()
        {
            _cachedItems.Clear();
        }

        public static string GetComponentItemString(ComponentItem item)
        {
            if (item == null) return null;
            return GetComponentString(item.Name, item.Number, item.Type.ToString());
        }

        public static string GetComponentString(this BaseComponent component)
        {
            if (component == null) return null;

            // Converts the runtime class name to upper snake case, e.g. "CustomPart" becomes
            // "CUSTOM_PART".
            string type = Regex.Replace(component.GetType().Name, "([a-z])([A-Z])", "$1_$2").ToUpperInvariant();

            return GetComponentString(component.Name, component.Number, type);
        }

        public static string GetComponentString(string name, int number, string typeName = null)
        {
            // With a blank name and number 0 there is nothing to look up, and the null return
            // makes GetComponentItem return null. For example, ("Beam", 144, "CONNECTION") gives
            // "Beam; 144; CONNECTION", and without a type it gives "Beam; 144".
            if (string.IsNullOrWhiteSpace(name) && number == 0) return null;
            return $"{name}; {number}{(!string.IsNullOrWhiteSpace(typeName) ? $"; {typeName}" : "")}";
        }

        public static string GetComponentDescription(this BaseComponent component)
        {
            if (component == null) return null;
            // An unresolved component still yields a description, built from the defaults of an
            // empty ComponentItem.
            ComponentItem item = (GetComponentItem(GetComponentString(component)) ?? new ComponentItem());
            string name = item.UIName;
            int num = item.Number;
            string type = Enum.GetName(typeof(ComponentItem.ComponentTypeEnum), item.Type);

            return $"Name: {name}; Number: {num}; Type: {type}";
        }

        public static ComponentItem GetComponentItem(string infoString)
        {
            string[] strings = (infoString ?? "").Split(new char[] { ';' });
            string name;
            int num = 0;
            string typeName = null;
            // A lone number such as "144" is looked up by number with an empty name.
            if (strings.Length == 1 && int.TryParse(strings[0], out num))
            {
                name = "";
            }
            else
            {
                name = strings[0].Trim();

                if (strings.Length > 1)
                {
                    // int.TryParse tolerates the space left by the "; " separator. An unparsable
                    // number becomes 0.
                    if (!int.TryParse(strings[1], out num)) num = 0;

                    if (strings.Length > 2) typeName = strings[2].Trim();
                }
                else
                {
                    // A name-only string such as "Beam" is looked up with number -100000.
                    num = -100_000;
                }
            }

            return GetComponentItem(name, num, typeName);
        }


        public static ComponentItem GetComponentItem(string name, int number, string typeName = null)
        {
            string query = GetComponentString(name, number, typeName);
            if (query != null)
            {
                if (_cachedItems.ContainsKey(query)) return _cachedItems[query];

                ComponentItem item = new ComponentItem();

                // A successful Select is accepted only when no name was requested or the catalog
                // name, trimmed, equals it exactly (ordinal). Otherwise the full scan runs.
                if (item.Select(name, number, typeName.ObjectToEnumValue<ComponentItem.ComponentTypeEnum>() ?? default))
                {
                    if (string.IsNullOrWhiteSpace(name) || string.Equals(name, item.Name?.Trim(), StringComparison.Ordinal))
                    {
                        _cachedItems.Add(query, item);
                        return item;
                    }
                }


                var catalogHandler = new CatalogHandler();
                if (catalogHandler.GetConnectionStatus())
                {
                    List<ComponentItem> namelessMatch = new List<ComponentItem>();

                    var componentItemEnumerator = catalogHandler.GetComponentItems();
                    while (componentItemEnumerator.MoveNext())
                    {
                        ComponentItem cItem = componentItemEnumerator.Current;

                        // The scan returns the first item whose number matches and whose name and
                        // type string also match when those were given. Items with the same number
                        // but a blank name are kept as fallbacks.
                        if (number == cItem.Number)
                        {
                            if (string.IsNullOrWhiteSpace(name) || name == cItem.Name.Trim())
                            {
                                if (string.IsNullOrWhiteSpace(typeName) || typeName == cItem.Type.ToString())
                                {
                                    _cachedItems.Add(query, cItem);
                                    return cItem;
                                }
                            }

                            if (string.IsNullOrWhiteSpace(cItem.Name))
                            {
                                namelessMatch.Add(cItem);
                            }
                        }
                    }

                    // If no match by name, return namelessMatch

                    if (namelessMatch.Any())
                    {
                        // Among the nameless fallbacks, a type match wins, then a UIName whose
                        // text before "(" equals the name, e.g. "Splice (144)" for "Splice". If
                        // neither matches, the first fallback is returned uncached.
                        foreach (ComponentItem cItem in namelessMatch)
                        {
                            if (typeName != null)
                            {
                                if (typeName == cItem.Type.ToString())
                                {
                                    _cachedItems.Add(query, cItem);
                                    return cItem;
                                }
                            }

                            if ((cItem.UIName).IndexOf("(") > 0 && (cItem.UIName).Substring(0, (cItem.UIName).IndexOf("(")).Trim() == name)
                            {
                                _cachedItems.Add(query, cItem);
                                return cItem;
                            }
                        }

                        // Otherwise return the first nameless match
                        return namelessMatch.First();
                    }
                }
            }

            // Reached when the query is null, the catalog is not connected, or nothing matched.
            return null;
        }
    }

}
