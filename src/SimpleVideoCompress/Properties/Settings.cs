/*
 * Keeps the program's per-user settings in an ApplicationSettingsBase subclass. Each property
 * reads and writes a named entry through the base indexer, and its default is given as text by
 * DefaultSettingValueAttribute and converted to the property's type by the settings provider. One
 * synchronized instance, created once, is shared through Default. Changes stay in memory until
 * Save is called on that instance, and just before each save the constructor's handler assigns
 * every entry back to itself.
 */
namespace SimpleVideoCompress.Properties
{
    /// <summary>
    /// The user's settings, kept per user by the .NET settings provider. OutputFolderIndex 0 writes
    /// beside the source; OutputWhenExists 3 adds a numbered suffix, so a source is never
    /// overwritten by default.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// The static initializer runs once, so every caller of Default gets this same object and
        /// sees the same in-memory values; Synchronized wraps it so reads and writes from several
        /// threads are serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        public Settings()
        {
            // Mono's settings provider writes a setting that was only read as an empty value,
            // which comes back as "" instead of its default; each value is set again before a save.
            SettingsSaving += delegate
            {
                // Reading this[name] loads the stored value, or the attribute default if none was
                // stored, and assigning it back marks the entry as set. Because this handler runs
                // before the provider writes anything, every property in Properties is saved with
                // a real value, including ones that were only read.
                foreach (global::System.Configuration.SettingsProperty property in Properties)
                    this[property.Name] = this[property.Name];
            };
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en")]
        public string Language
        {
            // The indexer returns object, so each getter casts it to the declared type; for a
            // string entry a null value passes through the cast unchanged.
            get { return ((string)(this["Language"])); }
            // Assigning through the indexer raises SettingChanging, which a handler can cancel,
            // and then PropertyChanged, but nothing is persisted until Save.
            set { this["Language"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int WhenFinishedIndex
        {
            // The cast unboxes the value, so it only works because the provider has already
            // converted the default text "0" to an int from the property's type.
            get { return ((int)(this["WhenFinishedIndex"])); }
            set { this["WhenFinishedIndex"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int CompressionMode
        {
            get { return ((int)(this["CompressionMode"])); }
            set { this["CompressionMode"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VideoSize
        {
            // An empty default text yields an empty string, not null, for a string setting that
            // was never stored.
            get { return ((string)(this["VideoSize"])); }
            set { this["VideoSize"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Price
        {
            get { return ((string)(this["Price"])); }
            set { this["Price"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int FFMPEG64Bit
        {
            get { return ((int)(this["FFMPEG64Bit"])); }
            set { this["FFMPEG64Bit"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PreserveFileCreationDate
        {
            // The default text "False" is converted to the bool false, so a never-saved flag reads
            // back as false.
            get { return ((bool)(this["PreserveFileCreationDate"])); }
            set { this["PreserveFileCreationDate"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PreserveLastModificationDate
        {
            get { return ((bool)(this["PreserveLastModificationDate"])); }
            set { this["PreserveLastModificationDate"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CopyEXIF
        {
            get { return ((bool)(this["CopyEXIF"])); }
            set { this["CopyEXIF"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MuteAudio
        {
            get { return ((bool)(this["MuteAudio"])); }
            set { this["MuteAudio"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MinimizeToSystemTray
        {
            get { return ((bool)(this["MinimizeToSystemTray"])); }
            set { this["MinimizeToSystemTray"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int VideoCodec
        {
            // Like the other int settings with default "0", a never-saved value reads back as 0.
            get { return ((int)(this["VideoCodec"])); }
            set { this["VideoCodec"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Maximized
        {
            get { return ((bool)(this["Maximized"])); }
            set { this["Maximized"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int Width
        {
            // Width, Height, Left and Top all default to -1 rather than 0, so a value that was
            // never saved reads back as -1 and not as a real zero size or position.
            get { return ((int)(this["Width"])); }
            set { this["Width"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int Height
        {
            get { return ((int)(this["Height"])); }
            set { this["Height"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int Left
        {
            get { return ((int)(this["Left"])); }
            set { this["Left"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int Top
        {
            get { return ((int)(this["Top"])); }
            set { this["Top"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OutputFolder
        {
            // Defaults to an empty string, while OutputFolderIndex defaults to 0; both are kept as
            // separate entries and saved independently.
            get { return ((string)(this["OutputFolder"])); }
            set { this["OutputFolder"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int OutputFolderIndex
        {
            get { return ((int)(this["OutputFolderIndex"])); }
            set { this["OutputFolderIndex"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("%file%")]
        public string OutputFilenamePattern
        {
            // The default is the single token %file% with no other text, and the getter returns it
            // unchanged.
            get { return ((string)(this["OutputFilenamePattern"])); }
            set { this["OutputFilenamePattern"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int OutputWhenExists
        {
            get { return ((int)(this["OutputWhenExists"])); }
            set { this["OutputWhenExists"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("_%n%")]
        public string OutputSuffix
        {
            // The default is an underscore followed by the %n% token; the value is stored and
            // returned verbatim.
            get { return ((string)(this["OutputSuffix"])); }
            set { this["OutputSuffix"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("(%n%) ")]
        public string OutputPrefix
        {
            // The default ends with a space, and that space is part of the stored value, so code
            // that trims this setting changes what is returned.
            get { return ((string)(this["OutputPrefix"])); }
            set { this["OutputPrefix"] = value; }
        }
    }
}
