// Stand-in for RhinoCommon's Rhino.RhinoApp (Rhino can't be had here): the application as the plug-in sees it.
using System;

namespace Rhino
{
    public static class RhinoApp
    {
        /// <summary>The Rhino version the stand-in answers with.</summary>
        public static Version Version { get; } = new Version(8, 0, 0, 0);

        /// <summary>The text last set on Rhino's command line.</summary>
        public static string CommandPrompt { get; private set; } = string.Empty;

        /// <summary>Raised when Rhino's options change; nothing changes them here.</summary>
        public static event EventHandler AppSettingsChanged;

        public static void SetCommandPrompt(string prompt)
        {
            CommandPrompt = prompt ?? string.Empty;
        }
    }
}
