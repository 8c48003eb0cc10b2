/*
 * xUnit tests of SettingsManager through a small subclass, each test working inside its own random
 * temp folder. The constructor creates that folder and the recursive delete in Dispose removes it.
 * They check the save and load round trip, partial and malformed files, the two throw flags,
 * folder creation, delete, reset, clone and copy, and how StorageSpace and DirectoryName pick the
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using M3u8Downloader_H.Combiners.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Settings;
using Xunit;

namespace Tests
{
    public class TestSettings : SettingsManager
    {
        public string Name { get; set; } = "default";
        public int Count { get; set; } = 1;
    }

    public class SettingsManagerTests : IDisposable
    {
        private readonly string _directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly TestSettings _settings = new TestSettings();

        public SettingsManagerTests()
        {
            DirEx.CreateDirectory(_directory);
            // Every FullFilePath in these tests then points inside the temp folder.
            _settings.Configuration.DirectoryName = _directory;
        }

        /// <summary>
        /// Recursive, so nested folders such as a/b made by tests go too.
        /// </summary>
        public void Dispose() => Directory.Delete(_directory, true);

        [Fact]
        public void SaveThenLoadGivesTheValuesBack()
        {
            _settings.Name = "saved";
            _settings.Save();

            // A second instance proves the values came from disk, not memory.
            var loaded = new TestSettings();
            loaded.Configuration.DirectoryName = _directory;
            loaded.Load();

            Assert.Equal("saved", loaded.Name);
            var json = JObject.Parse(File.ReadAllText(_settings.FullFilePath));
            // The file must hold exactly Name then Count, so Configuration is not written.
            Assert.Equal(new[] { "Name", "Count" }, json.Properties().Select(p => p.Name));
        }

        [Fact]
        public void LoadKeepsCurrentValuesWhereTheFileSaysNothing()
        {
            _settings.Name = "current";
            // No file exists yet, so Load with default flags must neither throw nor change Name.
            _settings.Load();
            Assert.Equal("current", _settings.Name);

            // The file gives only Count, so Name stays "current" and Count becomes 5.
            File.WriteAllText(_settings.FullFilePath, "{\"Count\":5}");
            _settings.Load();
            Assert.Equal("current", _settings.Name);
            Assert.Equal(5, _settings.Count);

            File.WriteAllText(_settings.FullFilePath, "not json");
            // Malformed JSON is ignored until ThrowIfCannotLoad is set, then JsonException or a
            // subtype is expected.
            _settings.Load();
            _settings.Configuration.ThrowIfCannotLoad = true;
            Assert.ThrowsAny<JsonException>(() => _settings.Load());
        }

        [Fact]
        public void SaveCreatesAMissingFolderAndThrowsOnFailureOnlyWhenAskedTo()
        {
            _settings.Configuration.DirectoryName = Path.Combine(_directory, "a", "b");
            // Both missing levels a and b must be created by Save.
            _settings.Save();
            Assert.True(File.Exists(_settings.FullFilePath));

            // A file where the folder should be makes the save fail.
            _settings.Configuration.DirectoryName = _settings.FullFilePath;
            // With the default flag the failure is swallowed; once set, IOException or a subtype
            // is expected.
            _settings.Save();
            _settings.Configuration.ThrowIfCannotSave = true;
            Assert.ThrowsAny<IOException>(() => _settings.Save());
        }

        [Fact]
        public void DeleteRemovesTheFileAndToleratesItsAbsence()
        {
            _settings.Save();
            _settings.Delete();
            Assert.False(File.Exists(_settings.FullFilePath));
            // A second delete with no file must not throw, nor one whose folder is missing.
            _settings.Delete();

            _settings.Configuration.DirectoryName = Path.Combine(_directory, "missing");
            _settings.Delete();
        }

        [Fact]
        public void ResetCloneAndCopy()
        {
            _settings.Name = "changed";

            // IsType needs the exact type, so Clone must keep the derived class.
            var clone = Assert.IsType<TestSettings>(_settings.Clone());

            _settings.Reset();
            Assert.Equal("default", _settings.Name);
            // Reset restores property defaults but keeps Configuration.
            Assert.Equal(_directory, _settings.Configuration.DirectoryName);
            Assert.Equal("changed", clone.Name);

            Assert.Throws<ArgumentNullException>(() => _settings.CopyFrom(null));
        }

        [Theory]
        [InlineData(StorageSpace.SyncedUserDomain, Environment.SpecialFolder.ApplicationData)]
        [InlineData(StorageSpace.UserDomain, Environment.SpecialFolder.LocalApplicationData)]
        [InlineData(StorageSpace.MachineDomain, Environment.SpecialFolder.CommonApplicationData)]
        public void StorageSpaceGivesItsSpecialFolder(StorageSpace storageSpace, Environment.SpecialFolder folder)
        {
            var settings = new TestSettings();
            settings.Configuration.StorageSpace = storageSpace;
            // FileName defaults to "settings.json", appended to the special folder.
            Assert.Equal(Path.Combine(Environment.GetFolderPath(folder), "settings.json"), settings.FullFilePath);
        }

        [Fact]
        public void InstanceIsTheBaseFolderUnknownValuesThrowAndDirectoryNameWins()
        {
            var settings = new TestSettings();
            settings.Configuration.StorageSpace = StorageSpace.Instance;
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, settings.FullDirectoryPath);

            settings.Configuration.StorageSpace = (StorageSpace)42;
            // An undefined enum value makes the FullDirectoryPath getter throw.
            Assert.Throws<ArgumentOutOfRangeException>(() => settings.FullDirectoryPath);

            settings.Configuration.DirectoryName = _directory;
            // DirectoryName wins even while StorageSpace is invalid.
            Assert.Equal(_directory, settings.FullDirectoryPath);
        }

        [Fact]
        public void CreateDirectoryMakesMissingParentsAndLeavesAnExistingFolderAlone()
        {
            var nested = Path.Combine(_directory, "a", "b");
            DirEx.CreateDirectory(nested);
            File.WriteAllText(Path.Combine(nested, "kept.txt"), "kept");
            // A second call on an existing folder must leave its contents in place.
            DirEx.CreateDirectory(nested);
            Assert.Equal("kept", File.ReadAllText(Path.Combine(nested, "kept.txt")));
        }
    }
}
