/*
 * Writes an instance's public, JSON-serializable members to a file and reads them back with
 * Newtonsoft.Json, usually through a derived type that adds the actual settings. The file location
 * comes from Configuration: an explicit directory name wins, otherwise the StorageSpace picks a
 * system folder. Clone, Reset and CopyFrom all copy state by serializing one instance and
 * populating another, so members marked JsonIgnore, Configuration included, are never copied.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace Settings
{
    public class SettingsManager : ICloneable
    {
        [JsonIgnore]
        public string FullDirectoryPath
        {
            get
            {
                // A null or empty DirectoryName falls back to the folder for the configured
                // StorageSpace.
                if (!string.IsNullOrEmpty(Configuration.DirectoryName))
                    return Configuration.DirectoryName;

                return Configuration.StorageSpace.GetDirectoryPath();
            }
        }

        [JsonIgnore]
        public string FullFilePath => Path.Combine(FullDirectoryPath, Configuration.FileName);

        [JsonIgnore]
        public Configuration Configuration { get; } = new Configuration();

        public object Clone()
        {
            // Activator needs the runtime type to have a public parameterless constructor; the
            // clone keeps its own default Configuration.
            var settingsManager = (SettingsManager)Activator.CreateInstance(GetType());
            settingsManager.CopyFrom(this);
            return settingsManager;
        }

        public virtual void Save()
        {
            try
            {
                var serializedObject = JsonConvert.SerializeObject(this);
                Directory.CreateDirectory(FullDirectoryPath);
                File.WriteAllText(FullFilePath, serializedObject);
            }
            catch
            {
                if (Configuration.ThrowIfCannotSave)
                    throw;
            }
        }

        public virtual void Load()
        {
            try
            {
                // A missing file is not an error, and the current values stay as they are.
                if (!File.Exists(FullFilePath))
                    return;

                // PopulateObject overwrites only members present in the JSON, so members absent
                // from an older file keep their current values.
                JsonConvert.PopulateObject(File.ReadAllText(FullFilePath), this);
            }
            catch (Exception)
            {
                if (Configuration.ThrowIfCannotLoad)
                    throw;
            }
        }

        public virtual void Delete()
        {
            try
            {
                // File.Delete already ignores a missing file; a missing directory throws and is
                // caught below.
                File.Delete(FullFilePath);
            }
            catch (DirectoryNotFoundException)
            {

            }
        }

        public virtual void Reset()
        {
            // A freshly constructed instance of the same runtime type supplies the defaults copied
            // onto this one.
            var settingsManager = (SettingsManager)Activator.CreateInstance(GetType());
            CopyFrom(settingsManager);
        }

        public virtual void CopyFrom(SettingsManager settingsManager)
        {
            if (settingsManager == null)
                throw new ArgumentNullException(nameof(settingsManager));

            JsonConvert.PopulateObject(JsonConvert.SerializeObject(settingsManager), this);
        }
    }
}
