/*
 * Abstract base for components that create parts. It registers optional inputs for profile, part
 * attributes, position and numbering, plus deforming attributes when a subclass opts in, all ahead
 * of the base inputs. It then reads them by parameter name into an IPartSolverInput. Subclasses
 * call SetPartSolverInputAttributes while solving and may then call FilterInputAttributes to keep
 * only chosen indexes of each list. Each reader flattens its whole data tree into one list. When
 * the input is missing, positions, deforming attributes and profiles come back null, while part
 * and numbering attributes come back as an empty list.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using GTLink.Types;
using GTLink.Tools;
using GTLink.Properties;
using Tekla.Structures.Model.UI;
using GH_IO.Serialization;
using Tekla.Structures.Dialog;
using System.Windows.Forms;

namespace GTLink.Components
{
    public abstract class CreatePartComponent : CreateModelObjectComponent
    {
        /// <summary>
        /// Fallback attributes handed to the solver as DefaultPartAttributes; never null after
        /// construction, because a null argument is replaced with a new PartAttributes.
        /// </summary>
        protected PartAttributes _defaultAttributes;

        protected Param_DoubleClickString ProfileParam { get; private set; }

        /// <summary>
        /// Subclasses override this to true to get the deforming attributes input. The same flag
        /// decides whether SetPartSolverInputAttributes reads that input, so registration and
        /// reading stay in step.
        /// </summary>
        public virtual bool ShowDeformingAttributesInput { get { return false; } }

        protected CreatePartComponent(GH_InstanceDescription info, PartAttributes defaultAttributes) : base(info)
        {
            _defaultAttributes = defaultAttributes ?? new PartAttributes();
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
        }


        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return base.Read(reader);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // These inputs are added before the base inputs, in this order. Each one is marked
            // optional right after it is added, by indexing the last registered parameter.
            ProfileParam = new Param_DoubleClickString(ParamInfos.Profile, GH_ParamAccess.tree, typeof(ProfileCatalogComponent));
            pManager.AddParameter(ProfileParam);
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new PartAttributesParam(ParamInfos.PartAttributes, GH_ParamAccess.tree));
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new PositionParam(ParamInfos.Position, GH_ParamAccess.tree));
            pManager[pManager.ParamCount - 1].Optional = true;

            pManager.AddParameter(new NumberingAttributesParam(ParamInfos.NumberingAttributes, GH_ParamAccess.tree));
            pManager[pManager.ParamCount - 1].Optional = true;

            if (ShowDeformingAttributesInput)
            {
                pManager.AddParameter(new DeformingAttributesParam(ParamInfos.DeformingAttributes, GH_ParamAccess.tree));
                pManager[pManager.ParamCount - 1].Optional = true;
            }

            base.RegisterInputParams(pManager);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            base.RegisterOutputParams(pManager);
        }

        private List<PartAttributes> GetPartAttributes(IGH_DataAccess DA)
        { 
            var attributes = new List<PartAttributes>();
            GH_Structure<GH_Goo<PartAttributes>> paData;


            // Items from every branch go into one flat list. A null item becomes a fresh
            // PartAttributes, so each index still has an entry.
            if (DA.GetDataTree(ParamInfos.PartAttributes.Name, out paData) && !paData.IsEmpty)
                attributes = paData.Select(a => a != null ? a.Value : new PartAttributes()).ToList();

            return attributes;
        }

        private List<Position> GetPositions(IGH_DataAccess DA)
        { 
            GH_Structure<GH_Goo<Position>> positionData;

            // A missing or empty input gives null rather than an empty list. Values are cloned,
            // and null items stay null.
            if (!DA.GetDataTree(ParamInfos.Position.Name, out positionData) || positionData.IsEmpty)
                return null;

            return positionData.Select(a => a == null ? null : a.Value.Clone()).ToList();
        }

        private List<NumberingAttributes> GetNumberingAttributes(IGH_DataAccess DA)
        {
            var numberingAttributes = new List<NumberingAttributes>();
            GH_Structure<GH_Goo<NumberingAttributes>> numberingData;

            // Null items become a fresh NumberingAttributes; without input the result is an empty
            // list, not null.
            if (DA.GetDataTree(ParamInfos.NumberingAttributes.Name, out numberingData) && !numberingData.IsEmpty)
                numberingAttributes = numberingData.Select(a => a != null ? a.Value.Clone() : new NumberingAttributes()).ToList();

            return numberingAttributes;
        }

        protected List<DeformingAttributes> GetDeformingAttributes(IGH_DataAccess DA)
        {
            GH_Structure<GH_Goo<DeformingAttributes>> deformingData;

            // Same pattern as positions: null when there is no input, cloned values otherwise,
            // null items kept.
            if (!DA.GetDataTree(ParamInfos.DeformingAttributes.Name, out deformingData) || deformingData.IsEmpty)
                return null;

            return deformingData.Select(a => a == null ? null : a.Value.Clone()).ToList();
        }

        /// <summary>
        /// Returns the raw profile tree with its branch structure kept, or null when nothing is
        /// connected or the tree is empty.
        /// </summary>
        protected GH_Structure<GH_String> GetProfileGoos(IGH_DataAccess DA)
        {
            GH_Structure<GH_String> profiles;
            if (!DA.GetDataTree(ParamInfos.Profile.Name, out profiles) || profiles.IsEmpty)
                return null;

            return profiles;
        }

        private List<string> GetProfiles(IGH_DataAccess DA)
        {
            GH_Structure<GH_String> profilesGoos;
            if (!DA.GetDataTree(ParamInfos.Profile.Name, out profilesGoos) || profilesGoos.IsEmpty)
                return null;

            var profiles = new List<string>();

            // With this setting on, each profile string is converted from the current Rhino units.
            // Blank or unconvertible strings raise a warning and are passed through unchanged.
            if (Settings.Default.UseTeklaUnitsForProfiles)
            {
                profiles = profilesGoos.Select(p => 
                {
                    if (string.IsNullOrWhiteSpace(p.Value))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Profile is empty.");
                        return p.Value;
                    }

                    var convertedProfile = string.Empty;
                    if (ProfileConversion.ConvertFromCurrentUnits(p.Value, ref convertedProfile))
                        return convertedProfile;

                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Failed to convert profile " + p.Value + " from Rhino units to Tekla units. Check that the profile is valid and that the Rhino document units are set correctly. Using original profile value as fallback.");
                    return p.Value;
                }).ToList();
            }
            else
            {
                profiles = profilesGoos.Select(p => p.Value).ToList();
            }

            // A blank first profile empties the whole list. For example, inputs " " and "HEA200"
            // give an empty list, not one profile.
            if (string.IsNullOrWhiteSpace(profiles.FirstOrDefault()))
                profiles.Clear();

            return profiles;
        }

        protected void SetPartSolverInputAttributes(IGH_DataAccess DA, IPartSolverInput solverInput)
        {
            // Each list is read by parameter name, so the names in ParamInfos must match the
            // parameters registered above.
            solverInput.PartAttributes = GetPartAttributes(DA);
            solverInput.DefaultPartAttributes = _defaultAttributes;
            solverInput.Positions = GetPositions(DA);
            solverInput.NumberingAttributes = GetNumberingAttributes(DA);

            if (ShowDeformingAttributesInput)
                solverInput.DeformingAttributes = GetDeformingAttributes(DA);

            // Profiles are read only while still null, so a subclass can fill them beforehand and
            // keep its own values.
            if(solverInput.Profiles == null)
                solverInput.Profiles = GetProfiles(DA);                
        }

        /// <param name="attributeIndexes">The indexes of which part attributes are allowed to be filtered. If a grasshopper tree input contains an item that is supposed to be empty,
        /// using ListItem is the easiest way to retrieve items. However, this must be an indexed list, so empty indicies must be an empty item in the list.
        /// This list contains the indexes for any empty items in such a list</param>
        protected void FilterInputAttributes(IPartSolverInput solverInput, IEnumerable<int> attributeIndexes)
        {
            // Each list keeps the items at the given indexes plus its own last item. For example,
            // four profiles with indexes {0, 2} keep positions 0, 2 and 3. An empty list stays
            // empty, and a null list stays null.
            solverInput.Profiles = solverInput.Profiles != null ? solverInput.Profiles.Where((a, i) => attributeIndexes.Concat(new int[] { solverInput.Profiles.Count - 1}).Contains(i)).ToList() : null;
            solverInput.PartAttributes = solverInput.PartAttributes != null? solverInput.PartAttributes.Where((a, i) => attributeIndexes.Concat(new int[] { solverInput.PartAttributes.Count - 1}).Contains(i)).ToList(): null;
            solverInput.Positions = solverInput.Positions != null ? solverInput.Positions.Where((a, i) => attributeIndexes.Concat(new int[] { solverInput.Positions.Count - 1}).Contains(i)).ToList() : null;
            solverInput.NumberingAttributes = solverInput.NumberingAttributes != null ? solverInput.NumberingAttributes.Where((a, i) => attributeIndexes.Concat(new int[] { solverInput.NumberingAttributes.Count - 1}).Contains(i)).ToList() : null;
            solverInput.DeformingAttributes = solverInput.DeformingAttributes != null ? solverInput.DeformingAttributes.Where((a, i) => attributeIndexes.Concat(new int[] { solverInput.DeformingAttributes.Count - 1}).Contains(i)).ToList() : null;
        }
    }
}
