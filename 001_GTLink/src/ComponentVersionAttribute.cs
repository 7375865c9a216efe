using System;

namespace GTLink
{
    /// <summary>The link versions in which a component came, last changed and became obsolete.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ComponentVersionAttribute : Attribute
    {
        public string Introduced { get; }
        public string Updated { get; }
        public string ObsoleteSince { get; }

        public ComponentVersionAttribute(string introduced, string updated = null, string obsoleteSince = null)
        {
            Introduced = introduced;
            Updated = updated;
            ObsoleteSince = obsoleteSince;
        }
    }
}
