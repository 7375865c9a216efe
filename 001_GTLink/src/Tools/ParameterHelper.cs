using System;
using Tekla.Structures.Model;

namespace GTLink.Tools
{
    /// <summary>Model object types that model object params accept.</summary>
    public static class ParameterHelper
    {
        public static Type[] PartType { get; } = { typeof(Part) };
        public static Type[] PartOrPartsType { get; } = { typeof(Part) };
    }
}
