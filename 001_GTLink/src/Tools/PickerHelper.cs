/*
 * Runs Tekla picks for Grasshopper components through ModelInteractor, giving each pick a prompt
 * and wrapping it in Pick. Pick restores and activates the editor afterwards, also when the pick
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using GTLink.Types;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace GTLink.Tools
{
    /// <summary>
    /// Interactive picking in Tekla for Grasshopper objects. The Grasshopper window is minimised while picking when
    /// the MinimizeRhinoWhenPicking setting is on. A cancelled pick gives null.
    /// </summary>
    internal static class PickerHelper
    {
        public static IList<Point> GetPointsFromTekla(IGH_DocumentObject owner, Picker.PickPointEnum pickPointEnum, string prompt = null)
            => Pick(() => ModelInteractor.PickPoints(pickPointEnum, Prompt(owner, prompt)));

        /// <summary>
        /// ToList runs the whole pick inside Pick, while the editor is still minimised, even if the
        /// groups come as a lazy sequence.
        /// </summary>
        public static IEnumerable<IList<Point>> GetPointGroupsFromTekla(IGH_DocumentObject owner, Picker.PickPointEnum pickPointEnum, string prompt = null)
            => Pick(() => ModelInteractor.PickPointGroups(pickPointEnum, Prompt(owner, prompt)).ToList());

        /// <param name="pickerEnum">A <see cref="Picker.PickObjectEnum"/> (one object) or a <see cref="Picker.PickObjectsEnum"/>.</param>
        public static IList<ModelObject> GetModelObjectsFromTekla(IGH_DocumentObject owner, Enum pickerEnum, string prompt = null)
            => Pick(() => ModelInteractor.PickObjects(pickerEnum, Prompt(owner, prompt)));

        public static PickFaceInput GetFaceFromTekla(IGH_DocumentObject owner, string prompt = null)
            => Pick(() => ModelInteractor.PickFace(Prompt(owner, prompt)));

        public static IEnumerable<PickFaceInput> GetFacesFromTekla(IGH_DocumentObject owner, string prompt = null)
            => Pick(() => ModelInteractor.PickFaces(Prompt(owner, prompt)).ToList());

        /// <summary>
        /// Without a prompt, the text names the owner: an owner named Slab gives "Pick for Slab",
        /// and a null owner gives "Pick for ".
        /// </summary>
        private static string Prompt(IGH_DocumentObject owner, string prompt) => prompt ?? $"Pick for {owner?.Name}";

        private static T Pick<T>(Func<T> pick)
        {
            Form editor = Instances.DocumentEditor;
            FormWindowState? state = null;
            // Only an editor that is not already minimised is minimised. Otherwise state stays
            // null, which tells the finally block there is nothing to restore.
            if (Properties.Settings.Default.MinimizeRhinoWhenPicking && editor != null && editor.WindowState != FormWindowState.Minimized)
            {
                state = editor.WindowState;
                editor.WindowState = FormWindowState.Minimized;
            }
            try
            {
                return pick();
            }
            finally
            {
                // This runs even when the pick throws, so an editor minimised here is always
                // brought back.
                if (state != null)
                {
                    editor.WindowState = state.Value;
                    editor.Activate();
                }
            }
        }
    }
}
