namespace Settings
{
    /// <summary>
    /// Says where a SettingsManager keeps its file and whether a failed save or load throws.
    /// </summary>
    public class Configuration
    {
        // When set, this directory is used instead of StorageSpace.
        public string DirectoryName { get; set; }

        public StorageSpace StorageSpace { get; set; }

        public string FileName { get; set; } = "settings.json";

        public bool ThrowIfCannotSave { get; set; }

        public bool ThrowIfCannotLoad { get; set; }
    }
}
