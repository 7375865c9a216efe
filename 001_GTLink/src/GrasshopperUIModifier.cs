/*
 * Brands the Tekla component category and adds a "Tekla" main menu to the Grasshopper editor,
 * whose items lock, unlock or recompute linked components, select, bake or delete their objects,
 * and manage the default attributes file. ModifyUI is the entry point: it registers the category
 * icon and names, then starts InitializeUI on a background task. That task waits for the editor
 * window and builds the menu on the UI thread. The menu is kept in the static TeklaMenu property,
 * which the drop-down handler and SetTeklaMenuText read later, so both do nothing until it exists.
 * Checkbox settings are saved on each toggle and resynchronized whenever the menu opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Grasshopper.Kernel;

using Grasshopper.GUI;
using GTLink.Components;
using GTLink.Tools;

using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Grasshopper;
using GTLink.Types;
using Task = System.Threading.Tasks.Task;

namespace GTLink
{
    /// <summary>
    /// Methods for modefying the Grasshopper/Rhino UI
    /// </summary>
    public class GrasshopperUIModifier
    {
        /// <summary>
        /// Holds the most recently built menu; it is set only by GetTeklaMenu and is read from both
        /// the UI thread and background tasks.
        /// </summary>
        public static ToolStripItem TeklaMenu { get; private set; }

        /// <summary>
        /// Serves both as the menu caption and as the key for finding earlier copies of the menu to
        /// remove; RestoreTeklaMenuText resets the caption to it.
        /// </summary>
        public static readonly string TeklaMenuText = "Tekla";

        // Shoud be called on startup once to add custom component categories.

        public static void ModifyUI()
        {
            // Exceptions from registering the category or starting the task are caught and
            // ignored; exceptions thrown later inside InitializeUI are not caught here, since it
            // runs on another thread.
            try
            {
                Instances.ComponentServer.AddCategoryIcon(VersionSpecificConstants.TabHeading, new Icon(Properties.Resources.TeklaStructuresIcon, new Size(16, 16)).ToBitmap());
                Instances.ComponentServer.AddCategoryShortName(VersionSpecificConstants.TabHeading, "Tekla");
                Instances.ComponentServer.AddCategorySymbolName(VersionSpecificConstants.TabHeading, 'T');

                // Background worker, which allows the menu to load asynchronously.
                Task.Run(() => InitializeUI());
            }
            catch (Exception) { }
        }

        private static void InitializeUI()
        {
            // Runs on a thread-pool thread, so the Thread.Sleep calls below do not freeze the
            // editor.
            GH_DocumentEditor editor = Instances.DocumentEditor;

            // GH_DocumentEditor.DocumentEditor is a static property that becomes not-null as soon as Grasshopper is starting.
            // With this the editor is also not disposed, but it might not have any widgets yet.
            // As a workaround, we simply wait and check again.
            int waited = 0;
            int waitStep = 200;
            // The loop polls every 200 ms and checks the limit before each sleep. Since waited
            // only exceeds 60000 after 301 sleeps (60200 ms), the method gives up after about 60.2
            // seconds without adding a menu.
            int waitUntil = 60000; // Grasshopper might need a bit to load on older versions

            // A created handle is required, because BeginInvoke below needs one to post work to
            // the UI thread.
            while (editor == null || !editor.IsHandleCreated)
            {
                if (waited > waitUntil)
                {
                    // Didn't initialize in time; aborting
                    return;
                }
                Thread.Sleep(waitStep);
                waited += waitStep;

                editor = Instances.DocumentEditor;
            }

            try
            {
                // Initialize menu items in the main thread
                editor.BeginInvoke((Action)(() =>
                {
                    // Everything in this delegate runs on the editor's UI thread, where WinForms
                    // menus must be changed.
                    DoubleClickParamHelper.HookIfNeeded();
                    var menu = GetTeklaMenu();

                    // Any existing top-level item titled "Tekla" is removed before the new menu is
                    // added, so repeated initialization still leaves a single Tekla menu.
                    var alreadyExisting = editor.MainMenuStrip.Items.Cast<object>()
                        .Where(o => o is ToolStripItem && (o as ToolStripItem).Text == TeklaMenuText)
                        .ToList(); // required to avoid modifying a collection while iterating it

                    foreach (var oldMenuItem in alreadyExisting)
                    {
                        editor.MainMenuStrip.Items.Remove((ToolStripItem)oldMenuItem);
                    }

                    editor.MainMenuStrip.Items.Add(menu);
                }));
            }
            catch (ObjectDisposedException)
            {
                // editor is already disposed - nothing to do
                return;
            }
        }

        /// <summary>
        /// Each call builds a new menu and overwrites TeklaMenu, so later caption changes and
        /// drop-down syncing apply only to the latest instance.
        /// </summary>
        internal static ToolStripItem GetTeklaMenu()
        {
            TeklaMenu = new ToolStripMenuItem(TeklaMenuText, null, GetTeklaMenuItems());
            ((ToolStripMenuItem)TeklaMenu).DropDownOpening += TeklaMenu_DropDownOpening;
            return TeklaMenu;
        }

        /// <summary>
        /// Runs every time the menu opens and resets the checkbox states from the saved settings,
        /// so they reflect changes made elsewhere.
        /// </summary>
        private static void TeklaMenu_DropDownOpening(object sender, EventArgs e)
        {
            if ((TeklaMenu as ToolStripMenuItem) == null) return;

            foreach (ToolStripItem subItem in (TeklaMenu as ToolStripMenuItem).DropDownItems)
            {
                if (subItem.Text == ParamInfos.MinimizeRhinoWhenPicking.Name)
                {
                    var checkBoxItem = subItem as ToolStripMenuItem;
                    if (checkBoxItem != null)
                    {
                        checkBoxItem.Checked = Properties.Settings.Default.MinimizeRhinoWhenPicking;
                        continue;
                    }
                }
                // Matched with StartsWith because this item's text carries a suffix: the current
                // Rhino unit abbreviation in brackets. The text is rebuilt on each opening so it
                // follows the active unit system.
                if (subItem.Text.StartsWith(ParamInfos.UseRhinoUnitsForAttributes.Name))
                {
                    var checkBoxItem = subItem as ToolStripMenuItem;
                    if (checkBoxItem != null)
                    {
                        checkBoxItem.Text = ParamInfos.UseRhinoUnitsForAttributes.Name + " [" + GeometryHelper.CurrentRhinoUnitSystemNameAbbreviated + "]";
                        checkBoxItem.Checked = Properties.Settings.Default.UseRhinoUnitsForAttributes;
                        continue;
                    }
                }
                if (subItem.Text.StartsWith(ParamInfos.UseTeklaUnitsForProfiles.Name))
                {
                    var checkBoxItem = subItem as ToolStripMenuItem;
                    if (checkBoxItem != null)
                        checkBoxItem.Checked = Properties.Settings.Default.UseTeklaUnitsForProfiles;
                }
            }
        }

        /// <summary>
        /// Returns before the caption changes, because the update runs on a pool thread. From there
        /// it is marshaled to the UI thread with Invoke. It does nothing if the menu has not been
        /// built or the editor is null or disposed.
        /// </summary>
        internal static void SetTeklaMenuText(string text)
        {
            Task.Run(() =>
            {
                if (TeklaMenu == null)
                    return;

                GH_DocumentEditor editor = Instances.DocumentEditor;
                if (editor == null || editor.IsDisposed) return;

                if (editor.InvokeRequired)
                {
                    try
                    {
                        editor.Invoke((Action)(() =>
                        {
                            TeklaMenu.Text = text;
                        }));
                    }
                    catch (ObjectDisposedException)
                    {
                        // Editor disposed while running, nothing to do
                        return;
                    }
                }
                else
                {
                    TeklaMenu.Text = text;
                }
            }
            );
        }

        internal static void RestoreTeklaMenuText()
        {
            SetTeklaMenuText(TeklaMenuText);
        }

        /// <summary>
        /// Builds the items in a fixed order, grouped by separators: component enable, disable and
        /// recompute; object select, delete and bake; lookup and cleanup; the picking option;
        /// default attribute file actions; help links; and finally a version label. Names and
        /// tooltips come from ParamInfos.
        /// </summary>
        internal static ToolStripItem[] GetTeklaMenuItems()
        {
            var menuItems = new List<ToolStripItem>();

            var item = new ToolStripMenuItem(ParamInfos.EnableAllTeklaComponents.Name, null, EnableMenuItem_Clicked);
            item.ToolTipText = ParamInfos.EnableAllTeklaComponents.Description;
            menuItems.Add(item);

            item = new ToolStripMenuItem(ParamInfos.DisableAllTeklaComponents.Name, null, DisableMenuItem_Clicked);
            item.ToolTipText = ParamInfos.DisableAllTeklaComponents.Description;
            menuItems.Add(item);

            item = new ToolStripMenuItem(ParamInfos.DisableAllTeklaObjectCreatingComponents.Name, null, DisableObjectCreatorsMenuItem_Clicked);
            item.ToolTipText = ParamInfos.DisableAllTeklaObjectCreatingComponents.Description;
            menuItems.Add(item);

            item = new ToolStripMenuItem(ParamInfos.RecomputeTeklaComponents.Name, null, RecomputeMenuItem_Clicked);
            item.ToolTipText = ParamInfos.RecomputeTeklaComponents.Description;
            menuItems.Add(item);

            menuItems.Add(new ToolStripSeparator());

            item = new ToolStripMenuItem(ParamInfos.SelectAllTeklaObjects.Name, null, SelectObjectsMenuItem_Clicked);
            item.ToolTipText = ParamInfos.SelectAllTeklaObjects.Description;
            menuItems.Add(item);

            item = new ToolStripMenuItem(ParamInfos.DeleteAllTeklaObjects.Name, null, DeleteObjectsMenuItem_Clicked);
            item.ToolTipText = ParamInfos.DeleteAllTeklaObjects.Description;
            menuItems.Add(item);

            item = new ToolStripMenuItem(ParamInfos.BakeAllToTekla.Name, null, BakeMenuItem_Clicked);
            item.ToolTipText = ParamInfos.BakeAllToTekla.Description;
            menuItems.Add(item);

            menuItems.Add(new ToolStripSeparator());

            item = new ToolStripMenuItem(ParamInfos.FindTeklaComponentsFromSelectedObjects.Name, null, FindTeklaComponentsFromSelectedObjects_Clicked);
            item.ToolTipText = ParamInfos.FindTeklaComponentsFromSelectedObjects.Description;
            menuItems.Add(item);

            item = new ToolStripMenuItem(ParamInfos.DeleteUnusedShapes.Name, null, DeleteUnusedShapesMenuItem_Clicked);
            item.ToolTipText = ParamInfos.DeleteUnusedShapes.Description;
            menuItems.Add(item);

            menuItems.Add(new ToolStripSeparator());

            item = new ToolStripMenuItem(ParamInfos.MinimizeRhinoWhenPicking.Name, null, MinimizeRhinoWhenPicking_Clicked);
            item.ToolTipText = ParamInfos.MinimizeRhinoWhenPicking.Description;
            // CheckOnClick is off because MinimizeRhinoWhenPicking_Clicked flips the saved setting
            // and sets Checked itself.
            item.CheckOnClick = false;
            item.Checked = Properties.Settings.Default.MinimizeRhinoWhenPicking;
            menuItems.Add(item);

            menuItems.Add(new ToolStripSeparator());

            item = new ToolStripMenuItem(ParamInfos.ModifyDefaultAttributeValues.Name, null, ModifyDefaultAttributeValues_Clicked);
            item.ToolTipText = ParamInfos.ModifyDefaultAttributeValues.Description;
            menuItems.Add(item);

            item = new ToolStripMenuItem(ParamInfos.ReloadDefaultAttributeValues.Name, null, ReloadDefaultAttributeValues_Clicked);
            item.ToolTipText = ParamInfos.ReloadDefaultAttributeValues.Description;
            menuItems.Add(item);

            item = new ToolStripMenuItem(ParamInfos.ResetDefaultAttributeValues.Name, null, ResetDefaultAttributeValues_Clicked);
            item.ToolTipText = ParamInfos.ResetDefaultAttributeValues.Description;
            menuItems.Add(item);

            menuItems.Add(new ToolStripSeparator());

            item = new ToolStripMenuItem(ParamInfos.ViewHelp.Name, null, ViewHelpItem_Clicked);
            item.ToolTipText = ParamInfos.ViewHelp.Description;
            menuItems.Add(item);

            item = new ToolStripMenuItem(ParamInfos.VisitForums.Name, null, VisitForumsItem_Clicked);
            item.ToolTipText = ParamInfos.VisitForums.Description;
            menuItems.Add(item);

            item = new ToolStripMenuItem(ParamInfos.GiveFeedback.Name, Properties.Resources.GiveFeedback, GiveFeedbackItem_Clicked);
            item.ToolTipText = ParamInfos.GiveFeedback.Description;
            menuItems.Add(item);

            menuItems.Add(new ToolStripSeparator());

            // When the targeted Tekla Structures version differs from the loaded one, the label
            // shows both versions and the tooltip lists likely causes.
            if (GrasshopperTeklaLinkInfo.LinkTsVersion != GrasshopperTeklaLinkInfo.LoadedTsVersion)
            {
                item = new ToolStripMenuItem(
                    GrasshopperTeklaLinkInfo.LinkTsVersionString + "." + GrasshopperTeklaLinkInfo.LinkVersionString + " (currently connecting to Tekla Structures " + GrasshopperTeklaLinkInfo.LoadedTsVersionString + ")",
                    new Icon(GTLink.Properties.Resources.TeklaStructuresIcon, new System.Drawing.Size(24, 24)).ToBitmap());
                item.ToolTipText =
                    "The link targets Tekla Structures " + GrasshopperTeklaLinkInfo.LinkTsVersionString + ", but Grasshopper tries to connect to Tekla Structures " + GrasshopperTeklaLinkInfo.LoadedTsVersionString + ".\n" +
                    "* In some cases this would be expected, e.g. if the link is loaded through the Grasshopper Component in Tekla.\n" +
                    "* To properly link with Tekla Structures " + GrasshopperTeklaLinkInfo.LoadedTsVersionString + ", you might want to install the link for that version and restart Rhino.\n" +
                    "* If you did expect to connect to Tekla Structures " + GrasshopperTeklaLinkInfo.LinkTsVersionString + " there might be some other Grasshopper or Rhino plugin that references Tekla Structures " + GrasshopperTeklaLinkInfo.LoadedTsVersionString + " and causes this mismatch.";
            }
            else
            {
                item = new ToolStripMenuItem(
                    "Grasshopper-Tekla Link " + GrasshopperTeklaLinkInfo.LinkTsVersionString + "." + GrasshopperTeklaLinkInfo.LinkVersionString,
                    new Icon(GTLink.Properties.Resources.TeklaStructuresIcon, new System.Drawing.Size(24, 24)).ToBitmap());
                item.ToolTipText =
                    "The link targets Tekla Structures " + GrasshopperTeklaLinkInfo.LinkTsVersionString + ". To target another Tekla version, you need to install the link for that version and restart Rhino.\n" +
                    "If you already have several link versions installed but can't get some of them to load, then\n" +
                    "    (1) Only have the intended Tekla Structures version open when launching Rhino/Grasshopper. Make sure that you don't have any frozen Tekla Structures processes in the background (use the Task Manager to resolve this).\n" +
                    "    (2) Some of the link DLLs might be blocked. Right-click the DLL > Properties and check if there's an unblock option there.\n" +
                    "    (3) You might have another Rhino or Grasshopper plugin installed that references Tekla Structures " + GrasshopperTeklaLinkInfo.LoadedTsVersionString + ". This can cause the link to target this version as well.";
            }
            
            // The version entry is informational only; disabling it makes clicks do nothing.
            item.Enabled = false;
            menuItems.Add(item);

            return menuItems.ToArray();
        }

        private static void ViewHelpItem_Clicked(object sender, EventArgs e)
        {
            UserCommands.ViewHelp();
        }

        private static void VisitForumsItem_Clicked(object sender, EventArgs e)
        {
            UserCommands.VisitForums();
        }

        private static void GiveFeedbackItem_Clicked(object sender, EventArgs e)
        {
            UserCommands.GiveFeedback();
        }

        private static void DisableOnOpeningMenuItem_Clicked(object sender, EventArgs e)
        {
            // Locks every Tekla component except TeklaLinkControlComponent instances, then redraws
            // the canvas without starting a solution.
            foreach (var tc in UserCommands.GetAllTeklaComponents().Where(c => !(c is TeklaLinkControlComponent)))
                tc.Locked = true;

            Instances.InvalidateCanvas();
        }

        private static void EnableMenuItem_Clicked(object sender, EventArgs e)
        {
            // Unlocks every Tekla component, control components included, and then starts a new
            // solution so they compute again.
            foreach (var tc in UserCommands.GetAllTeklaComponents())
                tc.Locked = false;

            UserCommands.NewSolution();
        }

        private static void DisableMenuItem_Clicked(object sender, EventArgs e)
        {
            // TeklaLinkControlComponent instances stay unlocked; the canvas is only redrawn and no
            // solution is triggered.
            foreach (var tc in UserCommands.GetAllTeklaComponents().Where(c => !(c is TeklaLinkControlComponent)))
                tc.Locked = true;

            Instances.InvalidateCanvas();
        }

        private static void DisableObjectCreatorsMenuItem_Clicked(object sender, EventArgs e)
        {
            // Locks only components of the three listed types and leaves other Tekla components
            // active.
            foreach (var tc in UserCommands.GetAllComponentsOfType(new Type[] { typeof(CreateModelObjectComponent), typeof(CreateProfileComponent), typeof(CreateShapeComponent) }))
                tc.Locked = true;

            Instances.InvalidateCanvas();
        }

        private static void FindTeklaComponentsFromSelectedObjects_Clicked(object sender, EventArgs e)
        {
            UserCommands.FindTeklaComponentsFromSelectedObjects();
        }

        private static void RecomputeMenuItem_Clicked(object sender, EventArgs e)
        {
            UserCommands.ReloadTeklaObjectMappings();
        }

        private static void SelectObjectsMenuItem_Clicked(object sender, EventArgs e)
        {
            // Gathers the objects of every creator component into one list, so they are
            // highlighted together in a single call.
            ArrayList modelObjectsToSelect = new ArrayList();
            foreach (var creatorComponent in UserCommands.GetAllComponentsOfType<CreateModelObjectComponent>())
            {
                modelObjectsToSelect.AddRange(creatorComponent.GetObjects());
            }

            ModelInteractor.HighlightAsync(modelObjectsToSelect);
        }

        private static void BakeMenuItem_Clicked(object sender, EventArgs e)
        {
            // Each creator component bakes its own objects in turn.
            foreach (var creatorComponent in UserCommands.GetAllComponentsOfType<CreateModelObjectComponent>())
            {
                creatorComponent.BakeToTekla();
            }
        }

        private static void DeleteObjectsMenuItem_Clicked(object sender, EventArgs e)
        {
            // Always unsplit beams before deleting
            foreach (var c in UserCommands.GetAllComponentsOfType<SplitBeamComponent>())
            {
                c.UnsplitBeams();
            }
            // Deletion starts only after the loop above has finished unsplitting for every split
            // component.
            foreach (var c in UserCommands.GetAllComponentsOfType<CreateModelObjectComponent>())
            {
                c.DeleteObjects();
            }
        }
        
        private static void DeleteUnusedShapesMenuItem_Clicked(object sender, EventArgs e)
        {
            UserCommands.DeleteUnusedShapesAsync();
        }
        
        private static void MinimizeRhinoWhenPicking_Clicked(object sender, EventArgs e)
        {
            // Flips the setting, saves it at once, and then mirrors the new value on the clicked
            // item.
            Properties.Settings.Default.MinimizeRhinoWhenPicking = !Properties.Settings.Default.MinimizeRhinoWhenPicking;
            Properties.Settings.Default.Save();
            var checkBoxItem = sender as ToolStripMenuItem;
            if (checkBoxItem != null)
                checkBoxItem.Checked = Properties.Settings.Default.MinimizeRhinoWhenPicking;
        }

        private static void UseRhinoUnitsForAttributes_Clicked(object sender, EventArgs e)
        {
            Properties.Settings.Default.UseRhinoUnitsForAttributes = !Properties.Settings.Default.UseRhinoUnitsForAttributes;
            Properties.Settings.Default.Save();
            var checkBoxItem = sender as ToolStripMenuItem;
            if (checkBoxItem != null)
                checkBoxItem.Checked = Properties.Settings.Default.UseRhinoUnitsForAttributes;

            // Starts a new solution so components rerun with the changed unit setting.
            UserCommands.NewSolution(true);
        }

        private static void UseTeklaUnitsForProfiles_Clicked(object sender, EventArgs e)
        {
            Properties.Settings.Default.UseTeklaUnitsForProfiles = !Properties.Settings.Default.UseTeklaUnitsForProfiles;
            Properties.Settings.Default.Save();
            var checkBoxItem = sender as ToolStripMenuItem;
            if (checkBoxItem != null)
                checkBoxItem.Checked = Properties.Settings.Default.UseTeklaUnitsForProfiles;

            UserCommands.NewSolution(true);
        }

        private static void ModifyDefaultAttributeValues_Clicked(object sender, EventArgs e)
        {
            try
            { 
                // The && short-circuits, so WriteAttributes runs only when the file does not exist
                // yet; if writing fails, the user is told and nothing is opened.
                if (!File.Exists(DefaultAttributes.DefaultAttributesFilePath) && !DefaultAttributes.WriteAttributes())
                {
                    MessageBox.Show($"The default attributes file \"{DefaultAttributes.DefaultAttributesFilePath}\" can't be created.");
                    return;
                }

                // Opens the file with whatever program the shell associates with its type; any
                // failure is shown in the message box below.
                System.Diagnostics.Process.Start(DefaultAttributes.DefaultAttributesFilePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Exception when opening the default attributes file \"{DefaultAttributes.DefaultAttributesFilePath}\".\n\n{ex.Message}");
            }
        }

        private static void ReloadDefaultAttributeValues_Clicked(object sender, EventArgs e)
        {
            try
            {
                bool setAttributes = true;
                // Passes true for setAttributes when reading the file; any exception is reported
                // in a message box instead of propagating.
                DefaultAttributes.ReadAttributes(DefaultAttributes.DefaultAttributesFilePath, setAttributes);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Exception when reloading default attributes from the file \"{DefaultAttributes.DefaultAttributesFilePath}\".\n\n{ex.Message}");
            }
        }

        private static void ResetDefaultAttributeValues_Clicked(object sender, EventArgs e)
        {
            try
            {
                var result = MessageBox.Show($"Reset the default attributes file?\n\n This will restore the default attribute values located in \"{DefaultAttributes.DefaultAttributesFilePath}\".",
                    "Reset attributes", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                // ResetAttributes runs only after the user confirms with OK; Cancel does nothing.
                if (result == DialogResult.OK)
                {
                    DefaultAttributes.ResetAttributes();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Exception when restoring the default attributes file \"{DefaultAttributes.DefaultAttributesFilePath}\".\n\n{ex.Message}");
            }
        }
    }
}
