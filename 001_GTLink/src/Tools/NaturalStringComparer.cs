/*
 * Compares strings through the Windows shlwapi StrCmpLogicalW call, which compares runs of digits
 * by number, so "Grid 2" sorts before "Grid 10".
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GTLink.Tools
{
    public class NaturalStringComparer : IComparer<string>
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        private static extern int StrCmpLogicalW(string psz1, string psz2);

        public static readonly NaturalStringComparer Instance = new NaturalStringComparer();

        public int Compare(string x, string y)
            => StrCmpLogicalW(x ?? "", y ?? "");
    }
}
