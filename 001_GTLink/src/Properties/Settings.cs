// The link's user settings, as the generated settings class would give them.
namespace GTLink.Properties
{
    /// <summary>
    /// Holds the user-scoped settings. Each property reads and writes the base indexer under its
    /// own name, so the nameof text must match the property. Changes persist only when Save is
    /// called.
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// The one shared instance is wrapped by Synchronized so it can be used from several
        /// threads.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>
        /// The default text "True" is converted to a bool when no stored value exists.
        /// </summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("True")]
        public bool MinimizeRhinoWhenPicking
        {
            get => (bool)this[nameof(MinimizeRhinoWhenPicking)];
            set => this[nameof(MinimizeRhinoWhenPicking)] = value;
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool UseRhinoUnitsForAttributes
        {
            get => (bool)this[nameof(UseRhinoUnitsForAttributes)];
            set => this[nameof(UseRhinoUnitsForAttributes)] = value;
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("False")]
        public bool UseTeklaUnitsForProfiles
        {
            get => (bool)this[nameof(UseTeklaUnitsForProfiles)];
            set => this[nameof(UseTeklaUnitsForProfiles)] = value;
        }
    }
}
