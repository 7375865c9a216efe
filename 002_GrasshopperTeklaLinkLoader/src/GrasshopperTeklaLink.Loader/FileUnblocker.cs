using System;
using System.Runtime.InteropServices;

namespace GrasshopperTeklaLink.Loader
{
    /// <summary>
    /// Unblocks a downloaded file: Windows marks it with a Zone.Identifier stream, which keeps .NET from loading it.
    /// </summary>
    internal static class FileUnblocker
    {
        private const int ERROR_FILE_NOT_FOUND = 2;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool DeleteFile(string name);

        public static bool Unblock(string path)
        {
            // Only Windows file systems keep the stream that blocks a file
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return true;

            return DeleteFile(path + ":Zone.Identifier") || Marshal.GetLastWin32Error() == ERROR_FILE_NOT_FOUND;
        }
    }
}
