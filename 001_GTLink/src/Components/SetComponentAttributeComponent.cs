using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using GTLink.Tools;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using GTLink.Types;

namespace GTLink.Components
{
    /// <summary>
    /// Loads attribute files and key/value attribute sets onto existing components. It can also
    /// assign a phase taken from a "phase" key.
    /// </summary>
    public class SetComponentAttributeComponent : DeconstructModelObjectBaseComponent
    {
        public SetComponentAttributeComponent() : base(ParamInfos.SetComponentAttributeComponent)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            RegisterModelObjectInputParam(
                pManager,
                ParamInfos.TeklaComponent,
                GH_ParamAccess.list,
                typeof(BaseComponent));
            pManager.AddTextParameter(ParamInfos.AttributeFile.Name, ParamInfos.AttributeFile.NickName,
                ParamInfos.AttributeFile.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
            pManager.AddTextParameter(ParamInfos.ComponentAttributes.Name, ParamInfos.ComponentAttributes.NickName,
                ParamInfos.ComponentAttributes.Description, GH_ParamAccess.list);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            RegisterModelObjectOutputParam(pManager, ParamInfos.TeklaComponent);
        }

        protected override void SolveInstance(
            IGH_DataAccess DA, IList<ModelObject> objects)
        {
            // Depends on the input being limited to BaseComponent, because Cast throws while the
            // list is built if any object is of another type.
            var components = objects.Cast<BaseComponent>().ToList();

            var attrFiles = new List<String>();
            var attrs = new List<String>();

            DA.GetDataList(ParamInfos.AttributeFile.Name, attrFiles);
            DA.GetDataList(ParamInfos.ComponentAttributes.Name, attrs);

            // When there are neither files nor attribute sets, nothing is modified and no phase is
            // set.
            if ((attrFiles == null || !attrFiles.Any())
                && (attrs == null || !attrs.Any()))
            {
                return;
            }

            // Blank strings become null entries so that each set stays aligned with its component.
            // A null entry skips attribute setting for that component, but it is still modified.
            var parsedAttrs = attrs.Select(s => string.IsNullOrWhiteSpace(s) ? null : Tools.Attributes.Parse(s))
                .ToList();

            // This is only a warning. The loop runs to objects.Count, so any extra sets are
            // ignored.
            if (parsedAttrs.Count > objects.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                    "There are more sets of input attributes than there are input components.\n" +
                    "    If all the input attributes should apply to the same component, they must be in the same text string, separated by newlines (i.e attributes should be grouped as multiline data, NOT as lists).");
            }

            try
            {
                // The finally block makes sure SolvingFinished is called even if a Modify or
                // Insert throws partway through.
                TeklaSolverService.SolvingStarted();

                // Create Phases if needed
                var phases = new List<Phase>();
                // Extracting the numbers removes the "phase" key from each set. This must happen
                // before the attributes are applied, or phase would be sent as an ordinary
                // attribute.
                var phaseNumbers = ExtractPhaseNumbers(parsedAttrs);
                if (phaseNumbers != null && phaseNumbers.Any(i => i.HasValue))
                {
                    var phaseDict = new Dictionary<int, Phase>();

                    foreach (var n in phaseNumbers.Where(i => i.HasValue).Distinct())
                    {
                        var num = n.Value;
                        // Phases are matched by number. A missing one is inserted as "Phase N",
                        // and an existing one is not modified here.
                        var phase = new Phase(num, "Phase " + num, "", 0);
                        if (!phase.Select())
                        {
                            phase.Insert();
                        }

                        phaseDict[num] = phase;
                    }

                    // Aligned index by index with parsedAttrs. The entry is null where a set has
                    // no phase, and SetPhase skips nulls.
                    phases = phaseNumbers
                        .Select(i =>
                        {
                            if (!i.HasValue) return null;
                            return phaseDict[i.Value];
                        })
                        .ToList();
                }

                // Inputs shorter than the component list reuse their last element. For example,
                // one attribute file with three components loads that file onto all three.
                for (var i = 0; i < objects.Count; i++)
                {
                    var obj = components[i];

                    if (attrFiles != null && attrFiles.Any())
                    {
                        var file = attrFiles.ElementAtOrLast(i);
                        // The file is loaded before the individual attributes, so any key given in
                        // the text overrides the value from the file.
                        obj.LoadAttributesFromFile(file);
                    }

                    if (parsedAttrs != null && parsedAttrs.Any())
                    {
                        var a = parsedAttrs.ElementAtOrLast(i);

                        if (a != null)
                        {
                            foreach (var kvp in a)
                            {
                                // Values that are not double, int or string are skipped without
                                // any message.
                                if (kvp.Value is double)
                                {
                                    obj.SetAttribute(kvp.Key, (double) kvp.Value);
                                }
                                else if (kvp.Value is int)
                                {
                                    obj.SetAttribute(kvp.Key, (int) kvp.Value);
                                }
                                else if (kvp.Value is string)
                                {
                                    obj.SetAttribute(kvp.Key, (string) kvp.Value);
                                }
                            }

                            // set zsuunta to Tekla default (y up) 
                            // then set it back dependent on input
                            // this will ensure that the up vector
                            // is correctly transformed in scenarios
                            // when the last attribute set is the 'zsuunta'

                            if (obj is Detail)
                            {
                                // Note: custom direction and joint must 
                                // always be set in this order WITHIN this function. Custom must be 
                                // after joint because setting the joint resets the direction.
                                // Detail and Connection need this
                                ApplyDetailTypeAndDirection(obj as Detail, a);
                            }
                            else if (obj is Connection)
                            {
                                // Direction handling for connections, the same as for details but
                                // without a detail type.
                                ApplyPositionTypeAndDirection(obj as Connection, a);
                            }
                            else if (obj is Seam)
                            {
                                // Seams only get their up direction restored.
                                ApplySeamUpDirection(obj as Seam, a);
                            }
                        }
                    }

                    if (phases != null && phases.Any())
                    {
                        SetPhase(obj, phases.ElementAtOrLast(i));
                    }

                    // Exactly one Modify per component, after the attributes, direction and phase
                    // have all been set.
                    obj.Modify();
                }
            }
            finally
            {
                TeklaSolverService.SolvingFinished();
            }
        }

        /// <summary>
        /// Returns null when no set has a usable phase, so the caller can skip creating phases. As
        /// a side effect it removes the phase key from every set.
        /// </summary>
        protected List<int?> ExtractPhaseNumbers(IList<Attributes> attributes)
        {
            if (attributes == null)
                return null;
            var list = attributes.Select(a => ExtractPhaseNumber(a)).ToList();
            if (!list.Any(p => p.HasValue))
            {
                return null;
            }

            return list;
        }

        protected int? ExtractPhaseNumber(Attributes attributes)
        {
            if (attributes == null)
                return null;

            // The key is matched case-insensitively and only the first match is used. A value that
            // does not parse as an int stays in the set and is applied as an ordinary attribute.
            var keyvalue = attributes.FirstOrDefault(a => a.Key.Equals("phase", StringComparison.OrdinalIgnoreCase));
            // FirstOrDefault gives a pair with a null Key when nothing matches, so this is the
            // check for not found.
            if (keyvalue.Key != null)
            {
                if (int.TryParse(keyvalue.Value?.ToString(), out var num))
                {
                    attributes.Remove(keyvalue.Key);
                    return num;
                }
            }

            return null;
        }

        private void SetPhase(BaseComponent obj, Phase phase)
        {
            if (phase != null)
            {
                obj.SetPhase(phase);

                // Children of nested components get the phase as well, because they are exploded.
                var children = AssemblyHelper.GetAllChildren(obj, explodeComponents: true);

                foreach (var child in children)
                {
                    child.SetPhase(phase);
                }
            }
        }

        private void ApplyDetailTypeAndDirection(Detail detail, Attributes attributes)
        {
            detail.Select();

            if (attributes.ContainsKey("detail_type") && attributes["detail_type"] is int)
            {
                detail.DetailType = (DetailTypeEnum) attributes["detail_type"];
            }

            if (attributes.ContainsKey("position_type") && attributes["position_type"] is int)
            {
                detail.PositionType = (PositionTypeEnum) attributes["position_type"];
            }

            if (attributes.ContainsKey("zsuunta") && attributes["zsuunta"] is int)
            {
                // When zsuunta is given, the direction comes from the attributes and the up vector
                // is left untouched.
                detail.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTE_FILE;
                return; // we don't want to override what the user specified
            }

            var upVector = new Vector(detail.UpVector);

            // For some reason setting the positiontype or dettype in code seems to reset the updirection
            // back to positive y up (or whatever the tekla default is). The current workaround is to set
            // updirection on all objects last.
            detail.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_NA; // default tekla
            detail.SetAttribute("zsuunta", 7); // reset manually if set manually in the attribute file
            detail.UpVector = upVector; // reset to the original vector (which is probably the default Tekla vector now)
        }

        private void ApplyPositionTypeAndDirection(Connection connection, Attributes attributes)
        {
            connection.Select();

            if (attributes.ContainsKey("position_type") && attributes["position_type"] is int)
            {
                connection.PositionType = (PositionTypeEnum) attributes["position_type"];
            }

            if (attributes.ContainsKey("zsuunta") && attributes["zsuunta"] is int)
            {
                connection.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTE_FILE;
                return; // we don't want to override what the user specified
            }

            var upVector = new Vector(connection.UpVector);

            // For some reason setting the positiontype or dettype in code seems to reset the updirection
            // back to positive y up (or whatever the tekla default is). The current workaround is to set
            // updirection on all objects last.
            connection.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_NA; // default tekla
            connection.SetAttribute("zsuunta", 7); // reset manually if set manually in the attribute file
            connection.UpVector = upVector; // reset to the original vector (which is probably the default Tekla vector now)
        }


        private void ApplySeamUpDirection(Seam seam, Attributes attributes)
        {
            // Unlike details and connections, this check runs before Select.
            if (attributes.ContainsKey("zsuunta") && attributes["zsuunta"] is int)
            {
                seam.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_FROM_ATTRIBUTE_FILE;
                return; // we don't want to override what the user specified
            }

            seam.Select();

            var upVector = new Vector(seam.UpVector);

            // For some reason setting the positiontype or dettype in code seems to reset the updirection
            // back to positive y up (or whatever the tekla default is). The current workaround is to set
            // updirection on all objects last.
            seam.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_NA; // default tekla
            seam.SetAttribute("zsuunta", 7); // reset manually if set manually in the attribute file
            seam.UpVector = upVector; // reset to the original vector (which is probably the default Tekla vector now)
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.IconSetComponentAttribute; }
        }
    }
}
