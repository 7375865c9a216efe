using System.Drawing;
using System.Linq;

namespace GTLink.Tools
{
    public static partial class ParamInfos
    {
        /// <summary>Sub-tab of the link's tab that every component and parameter goes in.</summary>
        private const string SubTab = "Link";

        /// <summary>
        /// Descriptor of a component, parameter or menu item: the nickname falls back to the name,
        /// the category is the link's tab.
        /// </summary>
        public class GH_InstanceDescription : Grasshopper.Kernel.GH_InstanceDescription
        {
            public Bitmap Icon { get; }

            public GH_InstanceDescription(string name, string nickName, string description, Bitmap icon = null)
                : base(name, nickName ?? name, description ?? name, VersionSpecificConstants.TabHeading, SubTab)
            {
                Icon = icon;
            }

            public GH_InstanceDescription(string name) : this(name, null, null) { }

            /// <summary>The second text is a description when it holds a space, otherwise a nickname.</summary>
            public GH_InstanceDescription(string name, string nickNameOrDescription)
                : this(name, nickNameOrDescription.Contains(" ") ? null : nickNameOrDescription,
                      nickNameOrDescription.Contains(" ") ? nickNameOrDescription : null) { }

            public GH_InstanceDescription(string name, Bitmap icon) : this(name, null, null, icon) { }

            public GH_InstanceDescription(string name, string nickName, Bitmap icon) : this(name, nickName, null, icon) { }
        }

        /// <summary>Descriptor of a component option (menu toggle) that is saved with the component under SaveName.</summary>
        public class GH_InstanceDescriptionEx : GH_InstanceDescription
        {
            public string SaveName { get; }

            public GH_InstanceDescriptionEx(string name, string description = null) : base(name, null, description)
            {
                SaveName = new string(name.ToTitleCase().Where(char.IsLetterOrDigit).ToArray());
            }
        }
    }
}
