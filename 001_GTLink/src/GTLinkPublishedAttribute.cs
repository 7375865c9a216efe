using System;

namespace GTLink
{
    /// <summary>Whether a component is part of the published link.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class GTLinkPublishedAttribute : Attribute
    {
        public bool Published { get; }

        public GTLinkPublishedAttribute(bool published) => Published = published;
    }
}
