/*
 * Gives a Grasshopper component menu choices for meshing quality and SubD density, saves both with
 * the component, and turns them into meshing settings. Each menu handler records an undo step,
 * changes Quality or SubDDisplayDensity and expires the owner's solution, so the owner recomputes
 * with the new choice. GetMeshingParameters then turns the current choice into a
 * MeshingParametersEx.
 */
using System;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace GTLink.Tools
{
    /// <summary>
    /// Adds the meshing quality and SubD level choices to the menu of a component that meshes breps for Tekla,
    /// and saves them with it.
    /// </summary>
    public class MeshingComponentHelper
    {
        /// <summary>
        /// The value order must match the qualities array in AppendAdditionalComponentMenuItems,
        /// because array index i is cast to MeshingQuality i. Write saves these numbers, so
        /// reordering the values changes how saved files read back.
        /// </summary>
        public enum MeshingQuality { Minimal, Jagged, Coarse, Smooth, Ultra, Document }

        /// <summary>
        /// The highest SubD level offered in the submenu, which lists levels 1 to 6.
        /// </summary>
        private const int MaxSubDDisplayDensity = 6;
        private readonly GH_Component _owner;

        public MeshingComponentHelper(GH_Component owner)
        {
            _owner = owner;
        }

        public MeshingQuality Quality { get; private set; } = MeshingQuality.Jagged;

        public int SubDDisplayDensity { get; private set; } = 4;

        public void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            var qualities = new[] { ParamInfos.MeshingMinimal, ParamInfos.MeshingJagged, ParamInfos.MeshingCoarse,
                                    ParamInfos.MeshingSmooth, ParamInfos.MeshingUltra, ParamInfos.MeshingDocument };
            for (int i = 0; i < qualities.Length; i++)
            {
                // These locals are new on each pass, so each click handler captures its own
                // quality and menu item. An item is shown checked when it is the current choice.
                var quality = (MeshingQuality)i;
                var info = qualities[i];
                GH_DocumentObject.Menu_AppendItem(menu, info.Name, (s, e) => Change(info.Name, () => Quality = quality), true, Quality == quality)
                    .ToolTipText = info.Description;
            }

            var subDItem = new ToolStripMenuItem(ParamInfos.SubDDisplayDensity.Name) { ToolTipText = ParamInfos.SubDDisplayDensity.Description };
            menu.Items.Add(subDItem);
            for (int level = 1; level <= MaxSubDDisplayDensity; level++)
            {
                int density = level;
                GH_DocumentObject.Menu_AppendItem(subDItem.DropDown, density.ToString(), (s, e) => Change(ParamInfos.SubDDisplayDensity.Name, () => SubDDisplayDensity = density), true, SubDDisplayDensity == density);
            }
        }

        /// <summary>
        /// The undo event is recorded before the change, so undoing returns the old value. Expiring
        /// with true recomputes the owner at once.
        /// </summary>
        private void Change(string undoName, Action change)
        {
            _owner.RecordUndoEvent(undoName + " Changed");
            change();
            _owner.ExpireSolution(true);
        }

        public bool Write(GH_IWriter writer)
        {
            writer.SetInt32("MeshingQuality", (int)Quality);
            writer.SetInt32("SubDDisplayDensity", SubDDisplayDensity);
            return true;
        }

        public bool Read(GH_IReader reader)
        {
            // Starts from the current values, so a file without these keys keeps the defaults,
            // Jagged and 4.
            int quality = (int)Quality, density = SubDDisplayDensity;
            reader.TryGetInt32("MeshingQuality", ref quality);
            reader.TryGetInt32("SubDDisplayDensity", ref density);
            Quality = (MeshingQuality)quality;
            SubDDisplayDensity = density;
            return true;
        }

        /// <summary>New meshing parameters for the chosen quality; Document leaves the meshing to the caller's default.</summary>
        public MeshingParametersEx GetMeshingParameters()
        {
            // Minimal, Coarse and Ultra use the density constructor at 0, 0.25 and 1. Document
            // falls to the default case, which passes null meshing parameters along with the
            // chosen SubD density.
            MeshingParameters meshingParameters;
            switch (Quality)
            {
                case MeshingQuality.Minimal: meshingParameters = new MeshingParameters(0); break;
                case MeshingQuality.Jagged: meshingParameters = MeshingParameters.FastRenderMesh; break;
                case MeshingQuality.Coarse: meshingParameters = new MeshingParameters(0.25); break;
                case MeshingQuality.Smooth: meshingParameters = MeshingParameters.QualityRenderMesh; break;
                case MeshingQuality.Ultra: meshingParameters = new MeshingParameters(1); break;
                default: meshingParameters = null; break;
            }
            return new MeshingParametersEx(meshingParameters, SubDDisplayDensity);
        }
    }
}
