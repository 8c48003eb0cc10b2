/*
 * Ensures a directory exists at the given path, creating it only when absent.
 */
using System.IO;

namespace M3u8Downloader_H.Combiners.Utils
{
    internal static class DirEx
    {
        public static void CreateDirectory(string savepath)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(savepath);
            if (directoryInfo.Exists)
            {
                return;
            }
            // Also creates any missing parent directories.
            directoryInfo.Create();
        }
    }
}
