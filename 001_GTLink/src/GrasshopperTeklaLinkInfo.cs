/*
 * Describes the Grasshopper plug-in assembly and works out which Tekla Structures version it
 * targets versus which one is actually loaded. It then uses that to explain failed connections.
 * The static constructor fills the link and Tekla version strings from this assembly's version
 * attributes and its reference to Tekla.Structures.Model, and samples the model assembly currently
 * loaded into the AppDomain. IsConnectedToTekla combines these with the registry-derived bin
 * folder and the list of loaded Tekla API assemblies to choose one of three diagnostic messages.
 * The Grasshopper overrides expose the same strings for display.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using GTLink.Properties;
using GTLink.Tools;
using Grasshopper.Kernel;
using Microsoft.Win32;
using Tekla.Structures.Model;
using Session = Tekla.Account.Identity.Session;
using Assembly = System.Reflection.Assembly;

namespace GTLink
{
    public class GrasshopperTeklaLinkInfo : GH_AssemblyInfo
    {
        private const string ASSEMBLY_GUID_STRING = "1986a658-f3fb-48c1-a4e4-a6c5a61e0361";
        /// <summary>
        /// Falls back to an empty string when there is no current session or user identity, so
        /// FeedbackUrl always gets a value.
        /// </summary>
        public static string TID => Session.Current?.UserIdentity?.Id ?? string.Empty;
        public static string LinkVersion { get; private set; }
        public static string LinkVersionString { get; private set; }
        public static string LinkTsVersion { get; private set; }
        public static string LinkTsVersionString { get; private set; }
        private static string _loadedTsVersion;
        /// <summary>
        /// Lazy on purpose: while no Tekla model assembly is loaded the backing field stays null,
        /// so every read repeats the AppDomain scan until one appears.
        /// </summary>
        public static string LoadedTsVersion
        {
            get
            {
                if (_loadedTsVersion == null)
                {
                    SetLoadedTSVersionProperties();
                }

                return _loadedTsVersion;
            }
            private set
            {
                _loadedTsVersion = value;
            }
        }
        public static string LoadedTsVersionString { get; private set; }
        public static string HelpUrl { get; private set; }
        public static string ForumUrl { get; private set; }

        /// <summary>
        /// Rebuilt on each read, embedding the Tekla version string, the link version and the user
        /// id as query values.
        /// </summary>
        public static string FeedbackUrl =>
            $"https://feedback.example/jfe/form/FORM_ID_PLACEHOLDER?Product=Tekla%20Structures&Version={LinkTsVersionString}"
            + $"&SP={LinkVersion}&Channel=Feature%20Specific&P_id={TID}&Feature=Grasshopper%20-%20Tekla%20Live%20Link&Source=App&S_Language=English&Q_Language=EN";
        public static Guid AssemblyId { get; private set; }
        public override Guid Id => AssemblyId;
        /// <summary>
        /// Name uses LinkVersionString, which keeps any prerelease suffix, while Version and
        /// FullVersion use LinkVersion without it.
        /// </summary>
        public override string Name => $"Grasshopper-Tekla Link {LinkTsVersionString}.{LinkVersionString}";
        public static string FullVersion => $"{LinkTsVersionString}.{LinkVersion}";
        public override string Version => $"{LinkTsVersionString}.{LinkVersion}";

        static GrasshopperTeklaLinkInfo()
        {
            Initialize();
        }

        private static void Initialize()
        {
            AssemblyId = new Guid(ASSEMBLY_GUID_STRING);
            SetLinkVersionProperties();
            SetLoadedTSVersionProperties();
            HelpUrl = "https://help.example/not-version-specific/en/ext_grasshopperteklalink";
            ForumUrl = "https://discourse.mcneel.com/c/grasshopper/tekla/155";
        }

        private static void SetLinkVersionProperties()
        {
            var executingAssembly = typeof(GrasshopperTeklaLinkInfo).Assembly;
            var assemblyVersion = executingAssembly.GetName().Version;
            var fullVersion = executingAssembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
            // Keeps the informational version from the first dash onward, dash included, so
            // "1.4.2-beta" gives "-beta". Without a dash or the attribute, the suffix is empty.
            var version = fullVersion != null && fullVersion.Contains("-") ? fullVersion.Substring(fullVersion.IndexOf("-")) : "";

            // First throws if this assembly has no reference to Tekla.Structures.Model, and that
            // would make the static constructor fail.
            var teklaRefAssembly = executingAssembly.GetReferencedAssemblies().First(a => a.Name == "Tekla.Structures.Model");
            var teklaVersion = teklaRefAssembly.Version;

            LinkVersion = $"{assemblyVersion.Minor}.{assemblyVersion.Build}";
            LinkVersionString = LinkVersion + version;
            LinkTsVersion = $"{teklaVersion.Major}.{teklaVersion.Minor}";
            // Majors above 21 use the year style, so 2023.0 becomes "2023" and 2023.1 becomes
            // "2023i". Older versions keep the dotted form; for example, 21.1 stays "21.1".
            LinkTsVersionString = teklaVersion.Major > 21
                ? teklaVersion.Major + (teklaVersion.Minor == 0 ? "" : "i")
                : $"{teklaVersion.Major}.{teklaVersion.Minor}";
        }

        private static void SetLoadedTSVersionProperties()
        {
            Version version = null;
            try
            {
                // Reads whichever Tekla.Structures.Model is loaded now, which can differ from the
                // version referenced at build time; the result is null if none is loaded.
                version = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetName())
                    .FirstOrDefault(a => a.Name == "Tekla.Structures.Model")?.Version;
            }
            catch
            {
                // Intentionally empty, might cause assembly load failure
            }

            LoadedTsVersion = version != null ? $"{version.Major}.{version.Minor}" : null;
            // Unlike LinkTsVersionString, this always uses the major-plus-i style with no dotted
            // branch for older majors; for example, 2023.1 gives "2023i".
            LoadedTsVersionString = version != null ? $"{version.Major}{(version.Minor == 0 ? "" : "i")}" : "[NO TEKLA ASSEMBLY LOADED]";
        }

        public static string GetTSBinPath(ref string errorMessage)
        {
            var tsVersion = LinkTsVersion;
            if (string.IsNullOrWhiteSpace(tsVersion))
            {
                errorMessage = $"The Tekla Structures version string to look up in the registry is empty.";
                return null;
            }

            var binPath = "";

            // The local machine subkey is keyed by LinkTsVersion, such as "2023.1", so it looks up
            // the targeted version, not the loaded one.
            var setupRegKeyName = $@"SOFTWARE\Brimeto\Tekla Structures\{tsVersion}\setup";
            using (var key = Registry.LocalMachine.OpenSubKey(setupRegKeyName))
            {
                if (key == null)
                {
                    errorMessage = $"Can't find Tekla registry info in {setupRegKeyName}";
                    return null;
                }

                var mainDir = key.GetValue("MainDir") as string;
                if (mainDir == null)
                {
                    errorMessage = $"Can't find the MainDir in the registry key {setupRegKeyName}";
                    return null;
                }

                // Tries MainDir/version/bin first, then MainDir/version/nt/bin. errorMessage is
                // written only on the failure paths, and each of them returns null.
                binPath = System.IO.Path.Combine(mainDir, tsVersion, "bin");
                if (!Directory.Exists(binPath))
                {
                    binPath = System.IO.Path.Combine(mainDir, tsVersion, "nt", "bin");
                    if (!Directory.Exists(binPath))
                    {
                        errorMessage = $"Can't find the Tekla bin folder in {System.IO.Path.Combine(mainDir, tsVersion)}";
                        return null;
                    }
                }
            }

            return binPath;
        }

        public static IEnumerable<Assembly> GetLoadedTeklaStructuresAssemblies()
        {
            var TeklaApiAssemblyNames = new string[]
            {
                "Tekla.Application.Library",
                "Tekla.Structures",
                "Tekla.Structures.Analysis",
                "Tekla.Structures.Catalogs",
                "Tekla.Structures.Datatype",
                "Tekla.Structures.Dialog",
                "Tekla.Structures.Drawing",
                "Tekla.Structures.Model",
                "Tekla.Structures.Plugins"
            };

            // Matches each loaded assembly by exact simple name against the list, so other Tekla
            // assemblies are ignored.
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => TeklaApiAssemblyNames.Any(n => n == a.GetName().Name));
        }

        public static bool IsConnectedToTekla(ref string message)
        {
            var tsConnected = ModelInteractor.IsConnected();
            // When already connected, returns at once and leaves message untouched.
            if (tsConnected) return true;

            message = "";
            var connectErrorMsg = "";
            var tsBinPath = GetTSBinPath(ref connectErrorMsg);
            // This deferred query is enumerated twice below, by Any and by the message join.
            // Assemblies from the global assembly cache are never reported.
            var teklaAssembliesOutsideTsBin = GetLoadedTeklaStructuresAssemblies()
                .Where(a => !a.GlobalAssemblyCache);

            // Without a bin path, every non-GAC Tekla assembly counts as outside the bin folder
            // and leads to the first message.
            if (!string.IsNullOrWhiteSpace(tsBinPath))
            {
                teklaAssembliesOutsideTsBin = teklaAssembliesOutsideTsBin
                    .Where(a => !a.Location.StartsWith(tsBinPath));
            }

            // The checks run in order: stray assemblies take precedence over a version mismatch,
            // and the generic hints are the fallback.
            if (teklaAssembliesOutsideTsBin.Any())
            {
                message += $"Not connected to Tekla Structures {LinkTsVersionString}.";
                message += "\n* Make sure you've opened a model in Tekla first, and then launch Rhino and Grasshopper.";

                message += "\n* The following Tekla DLLs have been loaded from folders outside of the Tekla " + LinkTsVersionString + " bin folder, maybe by another plugin.\n";
                message += "  This might cause issues if they aren't matching the current Tekla Structures version and service pack, in which case you should update or remove them.\n    ";
                message += string.Join("\n    ", teklaAssembliesOutsideTsBin.Select(a => a.Location));
            }
            else if (LinkTsVersion != LoadedTsVersion)
            {
                // Reached when the referenced and loaded major.minor differ, including when
                // LoadedTsVersion is null because no model assembly is loaded.
                message += $"The link is made for Tekla Structures {LinkTsVersionString}, but Grasshopper tries to communicate with Tekla Structures {LoadedTsVersionString}.";
                message += "\n* If this is intended, make sure you've opened a model in Tekla first, and then launch Rhino and Grasshopper.";
                message += $"\n* To properly link with Tekla Structures {LoadedTsVersionString}, you might want to install the link for that version and restart Rhino.";
                message += "\n* If this is not intended, you might have another Grasshopper or Rhino plugin that references Tekla Structures " + LoadedTsVersionString + " and causes this mismatch.";
            }
            else
            {
                message += $"Not connected to Tekla Structures {LinkTsVersionString}.";
                message += "\n* Make sure you've opened a model in Tekla first, and then launch Rhino and Grasshopper.";
                message += $"\n* Did you mean to use something else than {LinkTsVersionString}? Just install the link targeting another Tekla version. "
                + "If you have several link versions installed but can't get some of them to load, then\n    "
                + "(1) Only have the intended Tekla Structures version open when launching Rhino/Grasshopper. "
                + "Make sure that you don't have any frozen Tekla Structures processes in the background (use the Task Manager to resolve this).\n    "
                + "(2) Some of the link DLLs might be blocked. Right-click the DLL > Properties and check if there's an unblock option there.\n    "
                + $"(3) You might have another Rhino or Grasshopper plugin installed that references Tekla Structures {LoadedTsVersionString}. "
                + "This can cause the link to target this version as well.";
            }

            // Every path that gets here reports not connected; the message only explains why.
            return false;
        }

        /// <summary>
        /// Builds a new 24x24 bitmap from the icon resource on every read.
        /// </summary>
        public override Bitmap Icon => new Icon(Resources.TeklaStructuresIcon, new Size(24, 24)).ToBitmap();
        public override string Description => "Components to create and manipulate objects in Tekla Structures";
        public override string AuthorName => "Brimeto";
        public override string AuthorContact => "Alex Example @ Brimeto Structures Division";
    }
}
