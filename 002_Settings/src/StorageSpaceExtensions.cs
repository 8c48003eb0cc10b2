/*
 * Maps each StorageSpace value to a base directory: the roaming or local per-user application data
 * folder, the all-users application data folder, or the application's own base directory.
 * SettingsManager uses it only when no explicit directory name is configured.
 */
using System;

namespace Settings
{
    public enum StorageSpace
    {
        SyncedUserDomain,
        UserDomain,
        MachineDomain,
        Instance,
    }

    internal static class StorageSpaceExtensions
    {
        public static string GetDirectoryPath(this StorageSpace storageSpace)
        {
            string path;

            switch (storageSpace)
            {
                case StorageSpace.SyncedUserDomain:
                    path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    break;
                case StorageSpace.UserDomain:
                    path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    break;
                case StorageSpace.MachineDomain:
                    path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    break;
                case StorageSpace.Instance:
                    path = AppDomain.CurrentDomain.BaseDirectory;
                    break;
                default:
                    // Reached only for values outside the declared members, such as an arbitrary
                    // integer cast to StorageSpace.
                    throw new ArgumentOutOfRangeException(nameof(storageSpace), storageSpace, null);
            }

            return path;
        }
    }
}
