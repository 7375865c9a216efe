/*
 * Loads one build of the Grasshopper-Tekla link into Grasshopper, choosing the build that fits the
 * Tekla Structures version in use, and then loads the other GrasshopperTekla* plug-in dlls found
 * beside it. All the work happens once, in the static constructor. It searches the loader's
 * folder, then the user Grasshopper Libraries folder, for candidate dlls and derives link and
 * Tekla versions from each link dll. It picks one using Tekla assemblies already in the process,
 * then running TeklaStructures processes, then a dialog. It then hooks AssemblyResolve so Tekla
 * API dlls come from a Tekla bin folder, warns when the runtime isn't .NET Framework, and loads
 * each gha through Grasshopper's non-public GH_ComponentServer.LoadGHA.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Runtime;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;


namespace GrasshopperTeklaLink.Loader
{
    /// <summary>
    /// Deriving from GH_AssemblyPriority makes Grasshopper create an instance of this class so it
    /// can call PriorityLoad, and creating that first instance is what runs the static constructor
    /// below.
    /// </summary>
    public class LoaderEntryPoint : GH_AssemblyPriority
    {
        // GH-assuming that GHA/gha GUID never changes
        private const string GH_LINK_ASSEMBLY_GUID_STRING = "1986a658-f3fb-48c1-a4e4-a6c5a61e0361";

        /// <summary>
        /// Exact assembly name, not file name, that a dll must have to count as the link itself;
        /// every other GrasshopperTekla* assembly in the same search folder is treated as an
        /// additional plug-in.
        /// </summary>
        private static readonly string _grasshopperTeklaLinkDllBuiltName = "GrasshopperTeklaLink";
        /// <summary>
        /// File-name prefix for every dll search, so both the link and the additional plug-ins must
        /// have file names starting with it to be found at all.
        /// </summary>
        private static readonly string _grasshopperTeklaLinkDllStart = "GrasshopperTekla";
        /// <summary>
        /// Used only in the message telling the user where to place a link dll.
        /// </summary>
        private static readonly string _grasshopperTeklaLinkLoaderGhaName = "GrasshopperTeklaLink.Loader.gha";
        /// <summary>
        /// Assembly-name prefix of the drawing-link plug-ins; only one of these is loaded, chosen
        /// by Tekla version, while the other additional dlls are all loaded.
        /// </summary>
        private static readonly string _grasshopperTeklaDrawingLinkStart = "GrasshopperTeklaDrawingLink";

        public static LogForm _logForm = null;

        /// <summary>
        /// Win32 fallback for reading an executable path when Process.MainModule throws; lpdwSize
        /// is the buffer size in characters on input and the length written on output.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool QueryFullProcessImageName(
            IntPtr hProcess,
            int dwFlags,
            StringBuilder lpExeName,
            ref int lpdwSize);

        /// <summary>
        /// Returns IntPtr.Zero on failure; a non-zero handle must be released with CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(
            int dwDesiredAccess,
            bool bInheritHandle,
            int dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(
            IntPtr hObject);



        /// <summary>
        /// Left empty; all loading happens in the static constructor, which the runtime runs once
        /// before the first instance is created.
        /// </summary>
        public LoaderEntryPoint()
        {
        }



        /// <summary>
        /// Failures during search, selection and loading are shown as message boxes and not
        /// rethrown, since an exception escaping a static constructor leaves the type unusable for
        /// the rest of the session.
        /// </summary>
        static LoaderEntryPoint()
        {
            AddLogMessage("Starting the Grasshopper-Tekla Live Link Loader");
            string _rhinoVersion = Rhino.RhinoApp.Version.ToString();
            AddLogMessage($"        Rhino version: {_rhinoVersion}");


            AddLogMessage("=== FIND DLL:S ===");

            // Start empty so the later Count and Any calls work even when the loader's own folder
            // is unknown.
            var linkDllPaths = Enumerable.Empty<string>();
            var notLinkDllPaths = Enumerable.Empty<string>();

            try
            {
                // Prefer the link dll in the loader's dir
                string assemblyDir = Assembly.GetExecutingAssembly().Location;

                // Assembly.Location is an empty string when the loader was loaded from bytes in
                // memory rather than from a file, so the folder stays null and the loader's own
                // folder is skipped.
                string assemblyDirName = !string.IsNullOrWhiteSpace(assemblyDir) ?
                    Path.GetDirectoryName(assemblyDir) :
                    null;

                if (!string.IsNullOrWhiteSpace(assemblyDirName))
                {
                    // Link candidates are files matching GrasshopperTekla*.dll whose assembly name
                    // equals GrasshopperTeklaLink exactly, searched in all subfolders too, so a
                    // link dll inside a version subfolder is found while a
                    // GrasshopperTeklaDrawingLink assembly is not.
                    linkDllPaths = GetLinkDlls(
                        folder: assemblyDirName,
                        _grasshopperTeklaLinkDllBuiltName);

                    // Every other .NET dll with the same file prefix becomes an additional
                    // plug-in; the Except is deferred, but both of its inputs are already
                    // materialised lists.
                    notLinkDllPaths = GetLinkDlls(assemblyDirName).Except(linkDllPaths);
                }


                // The Libraries folder is searched only when the loader's folder holds no link,
                // and then it replaces the additional-dll list as well, so links and additional
                // dlls are never mixed from both folders.
                if (!linkDllPaths.Any())
                {
                    // Search for dll in the Grasshopper libraries folder
                    string grasshopperUserLibFolderFull = Environment.ExpandEnvironmentVariables(@"%APPDATA%\Grasshopper\Libraries");

                    // Directory.GetFiles throws if this folder does not exist; that lands in the
                    // catch below and stops loading with an error box.
                    linkDllPaths = GetLinkDlls(
                        folder: grasshopperUserLibFolderFull,
                        _grasshopperTeklaLinkDllBuiltName);

                    notLinkDllPaths = GetLinkDlls(grasshopperUserLibFolderFull).Except(linkDllPaths);


                    if (!linkDllPaths.Any())
                    {
                        // Fail with messages

                        if (string.IsNullOrWhiteSpace(assemblyDirName))
                        {
                            string message = "Failed to find the location of any" +
                                " Grasshopper-Tekla Link dlls." +
                                " Try turning off memory loading for the" +
                                " Grasshopper-Tekla Link Loader to let it" +
                                " locate and load the Grasshopper-Tekla Live" +
                                " Link.";
                            ShowErrorMessage(
                                message,
                                "Failed to load the Grasshopper-Tekla Live Link",
                                modal: true);
                            // Returning here ends the static constructor with no link loaded and
                            // no resolve handler added.
                            return;
                        }
                        else
                        {
                            string message = $"Can't find any file named" +
                                $" {_grasshopperTeklaLinkDllStart}*.dll." +
                                $"\n\nLocate and move a link dll file to the" +
                                $" same folder as {_grasshopperTeklaLinkLoaderGhaName}" +
                                $" (currently found in {assemblyDirName})" +
                                $" and re-launch Rhino and Grasshopper.";
                            ShowErrorMessage(
                                message,
                                "Failed to load the Grasshopper-Tekla Live Link",
                                modal: true);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string message = $"Exception while searching for link dll:s." +
                    $"\n\n{ex.Message}";
                ShowErrorMessage(
                    message,
                    "Failed to load the Grasshopper-Tekla Live Link",
                    modal: true);
                return;
            }


            {
                string message = $"Found {linkDllPaths.Count()} " +
                    $"Grasshopper-Tekla Link dll:s" +
                    $"{string.Concat(linkDllPaths.Select(p => $"{Environment.NewLine}        {p}"))}";
                AddLogMessage(message);
            }
            {
                string message = $"Found {notLinkDllPaths.Count()} " +
                    $"additional link dll:s" +
                    $"{string.Concat(notLinkDllPaths.Select(p => $"{Environment.NewLine}        {p}"))}";
                AddLogMessage(message);
            }


            // Map every link dll found to version info
            IOrderedEnumerable<LinkVersionInfo> linkVersions = linkDllPaths
                .Select(linkDllPath =>
                {
                    // The Select is deferred and never materialised, so these files are read again
                    // each time linkVersions is enumerated, and a read error surfaces inside the
                    // selection try block below rather than here.
                    System.Version assemblyVersion = AssemblyName.GetAssemblyName(linkDllPath).Version;
                    string linkDllProductVersion = FileVersionInfo.GetVersionInfo(linkDllPath).ProductVersion;

                    // Everything from the first hyphen of the product version is kept as a suffix,
                    // e.g. 1.4.0-beta2 gives -beta2; with no hyphen, or no product version at all,
                    // the suffix is empty.
                    string betaPostfix = linkDllProductVersion?.Contains("-") ?? false ? linkDllProductVersion.Substring(linkDllProductVersion.IndexOf("-")) : "";

                    // Two assembly-version schemes: a Major above 2000 is a year, e.g. 2023.0.1
                    // gives 2023.0.1; otherwise Major is read as three digits, year digits then a
                    // minor Tekla digit, so 211.3.0 gives 2021i.3.0 and 210.3.0 gives 2021.3.0.
                    string linkVersion = (assemblyVersion.Major > 2000 ? $"{assemblyVersion.Major}.{assemblyVersion.Minor}.{assemblyVersion.Build}" :
                        $"20{assemblyVersion.Major.ToString().Substring(0, 2)}{(assemblyVersion.Major.ToString().Substring(2, 1) == "1" ? "i" : "")}.{assemblyVersion.Minor}.{assemblyVersion.Build}");


                    string linkVersionString = linkVersion + betaPostfix;

                    // Major.Minor form that is compared with loaded and running Tekla versions: a
                    // year-style Major of 2023 gives 2023.0, and the three-digit Major 211 gives
                    // 2021.1.
                    string teklaVersion = assemblyVersion.Major > 2000 ? $"{assemblyVersion.Major}.0" : $"20{assemblyVersion.Major.ToString().Substring(0, 2)}.{assemblyVersion.Major.ToString().Substring(2, 1)}";
                    // Short form used to pick a drawing-link dll by name: a minor of 1 becomes the
                    // i suffix, so 2021.1 gives 2021i and 2023.0 gives 2023.
                    string teklaVersionString = teklaVersion.Split('.')[0] + (teklaVersion.Split('.')[1] == "1" ? "i" : "");

                    // The results are sorted by LinkVersion and then TeklaVersion, both descending
                    // and compared as strings rather than numerically, so First() later means the
                    // highest such string.
                    return new LinkVersionInfo
                    {
                        Path = linkDllPath,
                        LinkVersion = linkVersion,
                        LinkVersionString = linkVersionString,
                        TeklaVersion = teklaVersion,
                        TeklaVersionString = teklaVersionString,
                    };
                })
                .OrderByDescending(l => l.LinkVersion)
                .ThenByDescending(l => l.TeklaVersion);


            AddLogMessage($"=== SELECT VERSION ===");

            try
            {
                // Tekla Structures assembly versions already loaded into the current domain
                IEnumerable<System.Version> linkTsAssemblyVersions = GetLoadedTeklaStructuresAssemblyVersions();


                LinkVersionInfo selectedLinkVersion;

                // Tekla API assemblies already in the process take precedence over running
                // instances and the dialog; the first distinct version found decides, e.g. a
                // loaded Tekla.Structures 2023.0.x.x gives 2023.0.
                if (linkTsAssemblyVersions.Count() > 0)
                {
                    System.Version linkTsAssemblyVersion = linkTsAssemblyVersions.First();
                    string loadedTeklaVersion = $"{linkTsAssemblyVersion.Major}.{linkTsAssemblyVersion.Minor}";

                    // Falls back to the first sorted link when no link targets the loaded Tekla
                    // version; linkVersions is not empty here because the search above returned
                    // early otherwise.
                    selectedLinkVersion = (
                        linkVersions.FirstOrDefault(l => l.TeklaVersion == loadedTeklaVersion))
                        ??
                        linkVersions.First();

                    // More than one distinct version among the Tekla API names means mixed Tekla
                    // builds are loaded; the user gets a blocking warning, and loading continues
                    // with the link chosen from the first version.
                    if (linkTsAssemblyVersions.Count() > 1)
                    {
                        string message = $"Tekla Structures assemblies for multiple" +
                            $" Tekla versions are loaded into the current" +
                            $" domain. The Grasshopper-Tekla Live Link might" +
                            $" not work as expected." +
                            $"\n\nWill try to load link version" +
                            $" {selectedLinkVersion}.";
                        ShowWarningMessage(
                            message,
                            "Multiple Tekla versions loaded",
                            modal: true);

                        string log = $"Loaded Tekla Structures assemblies for" +
                            $" these Tekla versions:" +
                            $"{string.Concat(linkTsAssemblyVersions.Select(v => $"{Environment.NewLine}        {v}"))}";
                        AddLogMessage(log);
                    }

                    AddLogMessage($"Tekla assemblies for version " +
                        $"{linkTsAssemblyVersion} are already loaded into the" +
                        $" current domain. Rolling with that version.");


                    AddLogMessage("=== ADD ASSEMBLY RESOLVES ===");


                    // A version string, not a path, is passed, so the resolver looks the bin
                    // folder up in the registry.
                    AddLogMessage("Adding resolve to the Tekla version of the" +
                        " already loaded Tekla assemblies. Maybe not needed.");

                    // Add a resolve event for the Tekla version of the already loaded Tekla assemblies
                    AddTeklaAssemblyResolve(loadedTeklaVersion);
                }
                else
                {
                    // Running instances are sorted newest first by their Major.Minor string and
                    // then by full file version, so First() below picks the latest running Tekla
                    // when nothing matches the chosen link.
                    IOrderedEnumerable<TeklaStructuresInstanceInfo> runningTsInstances = GetRunningTsVersions()
                        .OrderByDescending(v => v.Version)
                        .ThenByDescending(v => v.FullVersion);

                    IEnumerable<string> runningTsVersions = runningTsInstances
                        .Select(v => v.Version);

                    if (!runningTsVersions.Any())
                        AddLogMessage("No open Tekla Structures instances.");
                    else
                        AddLogMessage($"Open Tekla Structures instances:" +
                            $"{string.Concat(runningTsVersions.Select(r => $"{Environment.NewLine}        Tekla Structures {r}"))}");


                    // Keeps links whose TeklaVersion, e.g. 2023.0, equals the Major.Minor file
                    // version of some running TeklaStructures process.
                    var linkVersionsWithMatchingRunningTsVersion = linkVersions.Where(l =>
                        runningTsVersions.Contains(l.TeklaVersion));

                    // With no match, the dialog offers every link version, with an explanation
                    // that depends on whether zero, one or several Tekla instances are running.
                    if (!linkVersionsWithMatchingRunningTsVersion.Any())
                    {
                        AddLogMessage("No matching Tekla Structures version" +
                            " found from the open Tekla instances.");

                        LinkVersionSelectorForm selectorForm = new LinkVersionSelectorForm();

                        if (runningTsVersions.Count() == 0)
                        {
                            selectorForm.SetInfoText(
                                $"Tekla Structures is not running." +
                                $" To link Grasshopper with Tekla, launch" +
                                $" Tekla Structures now and open a model" +
                                $" before proceeding. Then select the" +
                                $" link version to use for this" +
                                $" Grasshopper session.");
                        }
                        else if (runningTsVersions.Count() == 1)
                        {
                            selectorForm.SetInfoText(
                                $"Tekla Structures {runningTsVersions.First()}" +
                                $" is running, but there's no installed" +
                                $" Grasshopper-Tekla link that targets" +
                                $" this version. Select the link" +
                                $" version to use for this Grasshopper" +
                                $" session, and it will try to connect" +
                                $" to the running Tekla version.");
                        }
                        else
                        {
                            selectorForm.SetInfoText(
                                $"No running Tekla Structures instance is matching any" +
                                $" installed Grasshopper-Tekla link version." +
                                $" Select the link version to use for this" +
                                $" Grasshopper session, and it will try to" +" connect to the latest running Tekla version.");
                        }

                        selectorForm.SetVersionAlternatives(linkVersions);
                        selectorForm.StartPosition = FormStartPosition.CenterScreen;
                        selectorForm.TopMost = true;
                        // ShowDialog blocks until the form closes; if the form reports no
                        // selection, the first sorted link is used.
                        selectorForm.ShowDialog();

                        selectedLinkVersion = selectorForm.SelectedVersion ?? linkVersions.First();

                        AddLogMessage($"Selected the link version from dialog" +
                            $" ({selectedLinkVersion.LinkVersion}).");
                    }
                    else
                    {
                        // Exactly one matching link is used without asking; two or more, whether
                        // from several running versions or several links for one version, go to a
                        // dialog that offers only the matching links.
                        if (linkVersionsWithMatchingRunningTsVersion.Count() == 1)
                        {
                            AddLogMessage("Matched a running Tekla Structures instance.");

                            selectedLinkVersion = linkVersionsWithMatchingRunningTsVersion.First();

                            AddLogMessage($"Selected the matching link version" +
                                $" ({selectedLinkVersion.LinkVersion}).");
                        }
                        else
                        {
                            AddLogMessage($"Matched multiple open Tekla instances, or" +
                                $" multiple link versions are targeting the open Tekla" +
                                $" instance.");

                            LinkVersionSelectorForm selectorForm = new LinkVersionSelectorForm();

                            if (runningTsVersions.Count() == 1)
                            {
                                selectorForm.SetInfoText(
                                    $"There are multiple Grasshopper-Tekla link" +
                                    $" versions targeting the open Tekla" +
                                    $" Structures instance" +
                                    $" (version {runningTsVersions.First()})." +
                                    $" Select the link version to use for this" +
                                    $" Grasshopper session.");
                            }
                            else
                            {
                                selectorForm.SetInfoText(
                                    $"There are multiple Grasshopper-Tekla link" +
                                    $" versions targeting the open Tekla" +
                                    $" Structures instances." +
                                    $" Select the link version to use for this" +
                                    $" Grasshopper session.");
                            }

                            selectorForm.SetVersionAlternatives(linkVersionsWithMatchingRunningTsVersion);

                            selectorForm.StartPosition = FormStartPosition.CenterScreen;
                            selectorForm.TopMost = true;
                            selectorForm.ShowDialog();

                            // Without a selection from the form, the first matching link in sorted
                            // order is used.
                            selectedLinkVersion = selectorForm.SelectedVersion ?? linkVersionsWithMatchingRunningTsVersion.First();

                            AddLogMessage($"Selected the link version from dialog" +
                                $" ({selectedLinkVersion.LinkVersionString}).");
                        }
                    }


                    AddLogMessage("=== ADD ASSEMBLY RESOLVES ===");

                    // Add assembly resolves, so that the Tekla dlls required by the link
                    // are provided from the running or selected Tekla version.
                    if (runningTsInstances.Any())
                    {
                        // Running Tekla Structures instance(s) found

                        TeklaStructuresInstanceInfo teklaInstanceToResolveAgainst =
                            runningTsInstances.FirstOrDefault(v => v.Version == selectedLinkVersion.TeklaVersion);
                        // Default value is null if not matching Tekla version was found

                        if (teklaInstanceToResolveAgainst != null)
                        {
                            // The running instance whose version equals the chosen link's Tekla
                            // version is preferred; its Directory goes to the resolver, which uses
                            // a rooted value directly as the bin folder.
                            AddLogMessage("Adding resolve to a matched open Tekla instance");

                            AddTeklaAssemblyResolve(teklaInstanceToResolveAgainst.Directory);
                        }
                        else
                        {
                            AddLogMessage("Adding resolve to an unmatched open Tekla instance");

                            // When no running instance has the chosen version, Tekla dlls are
                            // resolved from the newest running instance instead, e.g. a 2022.0
                            // link against a running 2023.0.
                            AddTeklaAssemblyResolve(runningTsInstances.First().Directory);
                        }
                    }
                    else
                    {
                        AddLogMessage("Adding resolve to the selected Tekla version" +
                            " - Tekla isn't running.");
                        // Tekla isn't running, so the chosen link's Tekla version, e.g. 2023.0, is
                        // looked up in the registry to find its bin folder.
                        AddTeklaAssemblyResolve(selectedLinkVersion.TeklaVersion);
                    }
                }


                // Show a warning message if Rhino.exe isn't running under the .NET Framework
                if (!RuntimeInformation.FrameworkDescription.StartsWith(".NET Framework"))
                {
                    // The check relies on FrameworkDescription starting with .NET Framework only
                    // under that runtime; newer runtimes report .NET Core or .NET followed by a
                    // version number.
                    string msg = "";

                    Process currentProcess = Process.GetCurrentProcess();
                    // The advice depends on the process name: inside Rhino.exe the user can switch
                    // runtimes directly, while any other name means a separate host started this
                    // Rhino.
                    if (currentProcess.ProcessName == "Rhino")
                    {
                        msg +=
                            "Rhino is not running under the .NET Framework. The Tekla components" +
                            " probably won't connect to Tekla Structures." +
                            "\n\n" +
                            "To change to the .NET Framework runtime, use the 'SetDotNetRuntime'" +
                            " command in Rhino and set the Runtime option to 'NETFramework', then" +
                            " restart Rhino." +
                            "\n\n" +
                            "Alternatively, restart Rhino and pass /netfx as an argument when launching Rhino.exe.";
                    }
                    else
                    {
                        msg +=
                            "This Rhino instance is not running under the .NET Framework. The Tekla components" +
                            " probably won't connect to Tekla Structures." +
                            "\n\n" +
                            $"Rhino is running in the process \"{currentProcess.ProcessName}\", which isn't the normal" +
                            " Rhino process." +
                            "\n\n" +
                            "This secondary process also needs to launch Rhino using .NET Framework for it to be" +
                            " compatible with the Tekla link." +
                            "If you get this message after launching Rhino the normal way, a plugin like Hops" +
                            " might have launched another Rhino instance in the background and this" +
                            " isn't using the .NET Framework." +
                            "\n\n";
                    }

                    // The runtime and Environment assembly names and paths are appended for
                    // diagnosis; a failure while collecting them is replaced by a short note and
                    // doesn't stop the load.
                    try
                    {
                        Assembly runtimeAssembly = typeof(System.Runtime.InteropServices.RuntimeInformation).Assembly;
                        string runtimeAssemblyName = runtimeAssembly.GetName().Name;
                        string runtimeAssemblyLocation = runtimeAssembly.Location;

                        Assembly environmentAssembly = typeof(Environment).Assembly;
                        string environmentAssemblyName = environmentAssembly.GetName().Name;
                        string environmentAssemblyLocation = environmentAssembly.Location;


                        msg += "\n\n---\n\n";

                        msg += $".NET version: {RuntimeInformation.FrameworkDescription}" +
                            $", from {runtimeAssemblyName} in {runtimeAssemblyLocation}" +
                            "\n\n";
                        msg += string.Format(
                            "Environment version: {0}, from {1} in {2}",
                            Environment.Version,
                            environmentAssemblyName,
                            environmentAssemblyLocation);
                    }
                    catch
                    {
                        msg += "Failed to get detailed .NET version info.";
                    }

                    // Non-modal, so the warning doesn't block; loading continues on this thread
                    // and the link is still loaded, even though it may not connect.
                    ShowWarningMessage(msg, "Unable to initialize the Grasshopper-Tekla live link", modal: false);
                    Rhino.RhinoApp.SetCommandPrompt("Unable to initialize the Grasshopper-Tekla live link\n\n" + msg);
                }


                // Each additional dll's assembly name is read again here; this query and the ones
                // below are deferred and run when the loading loop enumerates them.
                var notLinkDlls = notLinkDllPaths.Select(p => new DllInfo { Path = p, Name = AssemblyName.GetAssemblyName(p) });

                var drawingProjectionDlls = notLinkDlls.Where(n => n.Name.Name.StartsWith(_grasshopperTeklaDrawingLinkStart));

                // Only one drawing-link dll is kept: the first whose assembly name contains the
                // chosen Tekla short form, e.g. 2023 or 2021i, otherwise the one with the highest
                // assembly version; with no drawing-link dlls at all it is null.
                var drawingProjectionDll = drawingProjectionDlls.FirstOrDefault(n => n.Name.Name.Contains(selectedLinkVersion.TeklaVersionString)) ??
                    drawingProjectionDlls.OrderByDescending(n => n.Name.Version).FirstOrDefault();


                // All other additional dlls plus the chosen drawing link; the appended item may be
                // null, which the loading loop filters out.
                var notLinkDllsToLoad = notLinkDlls
                    .Where(n => !n.Name.Name.StartsWith(_grasshopperTeklaDrawingLinkStart))
                    .Append(drawingProjectionDll);


                AddLogMessage($"=== START LOADING ===");


                // Check if a Grasshopper-Tekla link is already loaded

                if (!Instances.ComponentServer.Libraries.Select(g => g.Id.ToString()).Contains(GH_LINK_ASSEMBLY_GUID_STRING))
                {
                    AddLogMessage($"Loading the Grasshopper-Tekla link version {selectedLinkVersion.LinkVersion}" +
                        $" from {selectedLinkVersion.Path}");

                    // The result is whatever Grasshopper's internal LoadGHA returns; a false
                    // result is only logged, and the additional dlls are still loaded.
                    bool loadResult = LoadGHA(selectedLinkVersion.Path);

                    if (loadResult) AddLogMessage("Link loaded");
                    else AddLogMessage("Failed to load the link");
                }
                else AddLogMessage("Link already loaded");

                // Additional dlls are loaded after the link, whether or not the link itself
                // loaded.
                foreach (DllInfo info in notLinkDllsToLoad.Where(i => i != null))
                {
                    AddLogMessage($"Loading an additional gha from {info.Path}");

                    var loadResult = LoadGHA(info.Path);

                    if (loadResult) AddLogMessage("Gha probably loaded");
                    else AddLogMessage("Failed to load the gha");
                }
            }
            catch (Exception ex)
            {
                // Catches failures from version parsing, registry lookups, dialogs and loading,
                // all of which run inside this block, including the deferred reads of the link dll
                // files.
                string message = $"Exception while trying to load the link dll." +
                    $"\n\n{ex.ToString()}";
                ShowErrorMessage(
                    message,
                    "Failed to load the Grasshopper-Tekla Live Link",
                    modal: true);
            }
        }




        #region HELPER METHODS

        /// <summary>
        /// Returns paths of .NET assemblies whose file names start with GrasshopperTekla and end in
        /// .dll, searching subfolders by default; with an assemblyName, only files whose assembly
        /// name matches it exactly are kept. The result is a list, so enumerating it again doesn't
        /// rescan the folder. An exception from Directory.GetFiles, such as for a missing folder,
        /// reaches the caller.
        /// </summary>
        static IEnumerable<string> GetLinkDlls(string folder, string assemblyName = null, SearchOption searchOption = SearchOption.AllDirectories)
        {
            List<string> assemblies = new List<string>();

            foreach (string dllPath in Directory.GetFiles(folder, _grasshopperTeklaLinkDllStart + "*.dll", searchOption))
            {
                try
                {
                    // GetAssemblyName reads the manifest without loading the assembly and throws
                    // BadImageFormatException for native dlls, which the catch skips.
                    if (AssemblyName.GetAssemblyName(dllPath) is AssemblyName a)
                    {
                        if (assemblyName == null || a.Name == assemblyName)
                        {
                            assemblies.Add(dllPath);
                        }
                    }
                }
                catch
                {
                    // Not a .NET dotnet DLL
                }
            }

            return assemblies;
        }


        /// <summary>
        /// Returns the distinct versions of the listed Tekla API assemblies already loaded in the
        /// current domain; an empty result means none is loaded. Distinctness is by the version's
        /// string form, so Tekla.Structures and Tekla.Structures.Model at the same version count
        /// once.
        /// </summary>
        static IEnumerable<System.Version> GetLoadedTeklaStructuresAssemblyVersions()
        {
            string[] TeklaApiAssemblyNames = new[]
            {
                "Tekla.Structures",
                "Tekla.Structures.Model",
                "Tekla.Structures.Catalogs",
                "Tekla.Structures.Plugins",
                "Tekla.Application.Library",
            };

            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetName())
                .Where(a => TeklaApiAssemblyNames.Any(n => n == a.Name))
                .Select(a => a.Version)
                .DistinctBy(v => v.ToString());
        }


        /// <summary>
        /// Collects one entry per running TeklaStructures process, with its path, its Major.Minor
        /// file version such as 2023.0, and its full file version. A process whose MainModule can't
        /// be read is retried through its executable path; if that also fails, the user sees a
        /// blocking error and the process is left out. An exception while listing processes shows
        /// an error and returns what was gathered.
        /// </summary>
        static IEnumerable<TeklaStructuresInstanceInfo> GetRunningTsVersions()
        {
            List<TeklaStructuresInstanceInfo> runningTsValidInstances = new List<TeklaStructuresInstanceInfo>();

            try
            {
                Process[] runningTsProcesses = Process.GetProcessesByName("TeklaStructures");

                foreach (Process runningTsProcess in runningTsProcesses)
                {
                    try
                    {
                        var instanceInfo = new TeklaStructuresInstanceInfo
                        {
                            Path = runningTsProcess.MainModule.FileName,
                            Version = $"{runningTsProcess.MainModule.FileVersionInfo.FileMajorPart}.{runningTsProcess.MainModule.FileVersionInfo.FileMinorPart}",
                            FullVersion = runningTsProcess.MainModule.FileVersionInfo.FileVersion
                        };
                        runningTsValidInstances.Add(instanceInfo);
                    }
                    catch (Exception x)
                    {
                        // Reading MainModule can throw, for example when access is denied or the
                        // process bitness differs; the Win32 query needs only limited query
                        // rights.
                        AddLogMessage($"MainModule access failed for a TeklaStructures process (PID {runningTsProcess.Id}), trying fallback. Exception: {x.Message}");
                        try
                        {
                            string path = GetProcessExecutablePath(runningTsProcess.Id);
                            if (!string.IsNullOrEmpty(path))
                            {
                                var fvi = FileVersionInfo.GetVersionInfo(path);
                                var instanceInfo = new TeklaStructuresInstanceInfo
                                {
                                    Path = path,
                                    Version = $"{fvi.FileMajorPart}.{fvi.FileMinorPart}",
                                    FullVersion = fvi.FileVersion
                                };
                                runningTsValidInstances.Add(instanceInfo);
                                AddLogMessage($"Fallback succeeded for PID {runningTsProcess.Id}: version {instanceInfo.Version}");
                            }
                            else
                            {
                                ShowErrorMessage($"Found an open Tekla Structures instance (PID {runningTsProcess.Id}), but could not determine its executable path.", caption: "Failed to load the Grasshopper-Tekla Live Link");
                            }
                        }
                        catch (Exception ex2)
                        {
                            ShowErrorMessage($"Found an open Tekla Structures instance (PID {runningTsProcess.Id}), but both MainModule and fallback failed." +
                                $"\n\nMainModule: {x.Message}\n\nFallback: {ex2.Message}", caption: "Failed to load the Grasshopper-Tekla Live Link");
                        }
                    }
                }
            }
            catch (Exception x)
            {
                ShowErrorMessage($"Exception while searching for open Tekla Structures instances." +
                    $"\n\n{x.ToString()}",

                    caption: "Failed to load the Grasshopper-Tekla Live Link");
            }

            return runningTsValidInstances;
        }

        /// <summary>
        /// Returns the full executable path of a process, or null when the process can't be opened
        /// or queried; after a successful open, the handle is closed in the finally block on every
        /// path.
        /// </summary>
        static string GetProcessExecutablePath(int processId)
        {
            const int PROCESS_QUERY_LIMITED_INFORMATION = 0x1000;
            IntPtr hProcess = OpenProcess(PROCESS_QUERY_LIMITED_INFORMATION, false, processId);
            if (hProcess == IntPtr.Zero)
                return null;
            try
            {
                // Room for 1024 characters; buffer goes in as that capacity and comes back as the
                // length written, and flag 0 asks for a Win32-style path.
                var sb = new StringBuilder(1024);
                int buffer = sb.Capacity;
                // Use Win32 API to get the full path from the process handle
                if (QueryFullProcessImageName(hProcess, 0, sb, ref buffer))
                {
                    return sb.ToString();
                }
                return null;
            }
            finally
            {
                CloseHandle(hProcess);
            }
        }


        /// <summary>
        /// Adds one AssemblyResolve handler that serves missing assemblies from a Tekla bin folder
        /// and three of its subfolders. A rooted argument is taken as the bin folder itself;
        /// anything else is treated as a Tekla version such as 2023.0 and looked up in the
        /// registry. If no folder results, nothing is added. Each call adds a further handler, and
        /// the folder is fixed when the handler is created.
        /// </summary>
        static void AddTeklaAssemblyResolve(string tsBinPathOrVersion)
        {
            string tsBinPath;

            if (Path.IsPathRooted(tsBinPathOrVersion))
            {
                tsBinPath = tsBinPathOrVersion;
            }
            else
            {
                tsBinPath = FindTSBinPath(tsBinPathOrVersion);
            }
            if (string.IsNullOrEmpty(tsBinPath)) return;
            // Normalises the folder to an absolute path once, before the handler captures it.
            tsBinPath = new DirectoryInfo(tsBinPath).FullName;


            // Runs only for assemblies the runtime couldn't find by itself; returning null passes
            // the request on to other handlers or lets the load fail.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string[] additionalSearchPaths = new[]
                {
                    // bin folder
                    tsBinPath,

                    // plugins folder in bin folder
                    Path.Combine(tsBinPath, "plugins"),

                    // dialogs folder in bin folder
                    Path.Combine(tsBinPath, "dialogs"),

                    // NET48Runtime folder in bin folder
                    Path.Combine(tsBinPath, "Net48Runtime"),
                };

                try
                {
                    // Only the simple name is used, so version, culture and key in the request are
                    // ignored: a request for Tekla.Structures.Model at any version is served by
                    // Tekla.Structures.Model.dll if that file exists.
                    AssemblyName assemblyName = new AssemblyName(args.Name);
                    string dllName = assemblyName.Name;

                    // Satellite resource assemblies are not looked for, so localised resource
                    // requests go back to the runtime.
                    if (dllName.EndsWith(".resources")) return null;


                    AddLogMessage($"Trying to resolve assembly {args.Name}");

                    // Folders are probed in array order and the first existing file wins, so a dll
                    // in bin hides one of the same name in plugins, dialogs or Net48Runtime.
                    foreach (string additionalSearchPath in additionalSearchPaths)
                    {
                        string assemblyPathToLoad = Path.Combine(additionalSearchPath, dllName + ".dll");

                        if (File.Exists(assemblyPathToLoad))
                        {

                            AddLogMessage($"        Loading the assembly from {assemblyPathToLoad}");
                            // A load failure here is caught below and treated as not resolved.
                            return Assembly.LoadFrom(assemblyPathToLoad);
                        }
                    }
                }
                catch (Exception)
                {
                    // Let .NET handle the resolve if this assembly resolve doesn't work out
                }

                return null;
            };
        }


        /// <summary>
        /// Finds the Tekla bin folder for a version under HKEY_LOCAL_MACHINE\SOFTWARE\Trimble\Tekla
        /// Structures. It tries the plain version key, then the Daily and Beta variants, and stops
        /// at the first key that exists. It returns null with an error box when no key exists, or
        /// when the found key lacks MainDir or a bin folder.
        /// </summary>
        static string FindTSBinPath(string teklaVersion)
        {
            if (string.IsNullOrWhiteSpace(teklaVersion))
            {
                AddLogMessage(
                    $"The Tekla Structures version string to look up in the registry is empty.");
                return null;
            }

            var regKeyStrings = new[]
            {
                teklaVersion,
                teklaVersion + " Daily",
                teklaVersion + " Beta",
            };


            AddLogMessage($"Looking for the Tekla Structures bin folder in the" +
                $" registry for version {teklaVersion}");

            string tsBinFolder = "";

            // Stays true only while no setup key has been opened, which is what the final check
            // uses to report a missing registry entry.
            bool foundTeklaSetupRegKey = true;

            foreach (var key in regKeyStrings)
            {
                // For 2023.0 the keys tried are SOFTWARE\Trimble\Tekla Structures\2023.0\setup,
                // then the same path with 2023.0 Daily, then with 2023.0 Beta.
                string teklaSetupRegKeyString = $@"SOFTWARE\Trimble\Tekla Structures\{key}\setup";

                using (var teklaSetupRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(teklaSetupRegKeyString))
                {
                    if (teklaSetupRegKey == null)
                    {
                        continue;
                    }


                    foundTeklaSetupRegKey = false;



                    if (teklaSetupRegKey.GetValue("MainDir") is string teklaMainFolder)
                    {
                        // The bin folder sits under MainDir and the key name, e.g.
                        // MainDir\2023.0\bin, with MainDir\2023.0\nt\bin as the alternative
                        // layout.
                        tsBinFolder = Path.Combine(teklaMainFolder, key, "bin");

                        if (!Directory.Exists(tsBinFolder))
                        {
                            tsBinFolder = Path.Combine(teklaMainFolder, key, "nt", "bin");
                            if (!Directory.Exists(tsBinFolder))
                            {
                                ShowErrorMessage("Can't find the Tekla bin folder in" +
                                    $" {Path.Combine(teklaMainFolder, key)}",

                                    caption: "Failed to load the Grasshopper-Tekla Live Link");
                                return null;
                            }
                        }


                        AddLogMessage("        Found the bin folder in MainDir in" +
                            $" {teklaSetupRegKeyString}");

                        AddLogMessage("        The bin folder path is" +
                            $" {tsBinFolder}");
                    }
                    else
                    {
                        ShowErrorMessage("Can't find the MainDir in the registry key"
                            + $" {teklaSetupRegKeyString}",

                            caption: "Failed to load the Grasshopper-Tekla Live Link");
                        return null;
                    }
                }

                // Reached only after a key was opened and its bin folder found, so later variants
                // are not tried; a found key without MainDir or a bin folder returns null above
                // instead of moving on to the next variant.
                break;
            }

            // When every key was missing, the folder is still empty and the user sees an error
            // naming the version.
            if (string.IsNullOrEmpty(tsBinFolder) & foundTeklaSetupRegKey)
            {
                ShowErrorMessage($"Can't find Tekla registry info for {teklaVersion}" +
                    $" in SOFTWARE\\Trimble\\Tekla Structures\\",

                    caption: "Failed to load the Grasshopper-Tekla Live Link");
                return null;
            }

            return tsBinFolder;
        }


        /// <summary>
        /// Loads a gha or plug-in dll into the running Grasshopper component server and returns the
        /// server's own bool result, or false when the file is missing, can't be read as an
        /// external file, the internal method isn't found, or loading throws.
        /// </summary>
        static bool LoadGHA(string ghaPath)
        {
            if (!File.Exists(ghaPath))
            {
                AddLogMessage("[ERROR] Failed to find the gha file");
                return false;
            }

            bool loadResult = false;

            try
            {
                try
                {
                    // An unblock failure is only logged, and loading still goes ahead.
                    FileUnblocker.Unblock(ghaPath);
                }
                catch (Exception x)
                {
                    AddLogMessage($"[WARNING] Failed to unblock the file.\n\n{x.Message}");
                }

                // Create an external file from the fullname
                // This will throw an error if the file is corrupted!
                // e.g. "Invalid structure in file ..."
                var ghaFile = new GH_ExternalFile(ghaPath);

                // Load the first GHA
                var loadGhaMethod = typeof(GH_ComponentServer).GetMethod("LoadGHA",
                    BindingFlags.NonPublic | BindingFlags.Instance);

                // LoadGHA is a non-public instance method of GH_ComponentServer reached by
                // reflection; when no such method is found, the load stops with an error box.
                if (loadGhaMethod == null)
                {
                    ShowErrorMessage($"Failed to load a GHA from {ghaPath}" +
                        $"{Environment.NewLine}{Environment.NewLine}The method" +
                        $" GH_ComponentServer.LoadGHA wasn't found.",

                        caption: "Failed to load GHA.");
                    return false;
                }


                // Here it does load the gha, or it doesn't thrown an exception
                // at least when the process is running under the .NET Framework.
                // Success isn't reported unfortunately, I haven't found a reliable way to determine
                // if it was loaded or not.
                loadResult = (bool)loadGhaMethod.Invoke(Instances.ComponentServer, new object[] { ghaFile, false });
            }
            catch (Exception ex)
            {
                // Exceptions raised inside the invoked method arrive wrapped in
                // TargetInvocationException, so the message shown is the wrapper's and not the
                // inner one.
                ShowErrorMessage($"Failed to load a GHA from {ghaPath}" +
                    $"{Environment.NewLine}{Environment.NewLine}{ex.Message}",

                    caption: "Failed to load GHA.");
                return false;
            }

            return loadResult;
        }


        /// <summary>
        /// Each Show method logs first and then shows an OK box with a matching icon; warnings and
        /// errors get a [WARNING] or [ERROR] tag in the log only, not in the box.
        /// </summary>
        static void ShowMessage(string message, string caption = "Loading the Grasshopper-Tekla Live Link", bool modal = true)
        {
            AddLogMessage(message);
            ShowMessageBox(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information, modal);
        }

        static void ShowWarningMessage(string message, string caption = "Issue when loading the Grasshopper-Tekla Live Link", bool modal = true)
        {
            AddLogMessage($"[WARNING] {message}");
            ShowMessageBox(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, modal);
        }

        static void ShowErrorMessage(string message, string caption = "Failed to load the Grasshopper-Tekla Live Link", bool modal = true)
        {
            AddLogMessage($"[ERROR] {message}");
            ShowMessageBox(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error, modal);
        }

        /// <summary>
        /// A modal box blocks the calling thread until dismissed, which pauses loading when called
        /// from the static constructor. A non-modal box gets its own thread, so the caller
        /// continues, and that thread ends when the user closes the box.
        /// </summary>
        static void ShowMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool modal)
        {
            if (modal)
            {
                MessageBox.Show(message, caption, buttons, icon);
            }
            else
            {
                new Thread(() => MessageBox.Show(message, caption, buttons, icon)).Start();
            }
        }
        #endregion


        #region LOGGING METHODS
        static void InitiateLogging()
        {
        }

        static void AddLogMessage(string message)
        {
        }
        #endregion


        /// <summary>
        /// Grasshopper needs an instance to call this override, so the static constructor's loading
        /// has already run by the time Proceed is returned.
        /// </summary>
        public override GH_LoadingInstruction PriorityLoad()
        {
            return GH_LoadingInstruction.Proceed;
        }
    }
}
