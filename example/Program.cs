/*
 * Points an ExampleSettings at the folder named by the first argument, loads it, overwrites Name
 * and Count from the next two arguments, and saves. It then prints the file, a clone and the reset
 * values, and deletes the file if the fourth argument asks for it.
 */
using System;
using System.IO;
using M3u8Downloader_H.Combiners.Utils;
using Settings;

namespace Example
{
    public class ExampleSettings : SettingsManager
    {
        public string Name { get; set; } = "default";
        public int Count { get; set; } = 1;
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Fewer than three arguments prints usage and exits with 1.
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: FOLDER NAME COUNT [delete]");
                return 1;
            }

            DirEx.CreateDirectory(args[0]);

            var settings = new ExampleSettings();
            settings.Configuration.DirectoryName = args[0];
            settings.Configuration.ThrowIfCannotLoad = true;
            settings.Load();
            Console.WriteLine($"Loaded: Name={settings.Name} Count={settings.Count}");

            settings.Name = args[1];
            // int.Parse throws FormatException for a COUNT such as "abc", after the load has
            // already run.
            settings.Count = int.Parse(args[2]);
            settings.Save();
            Console.WriteLine($"Saved {settings.FullFilePath}: {File.ReadAllText(settings.FullFilePath)}");

            // The clone is taken before Reset, so it still shows the saved arguments while the
            // Reset line shows the property initializers.
            var clone = (ExampleSettings)settings.Clone();
            Console.WriteLine($"Clone: {clone.GetType().Name} Name={clone.Name} Count={clone.Count}");
            settings.Reset();
            Console.WriteLine($"Reset: Name={settings.Name} Count={settings.Count}");

            // Only the exact word "delete" counts.
            if (args.Length > 3 && args[3] == "delete")
            {
                settings.Delete();
                Console.WriteLine($"Deleted, file exists: {File.Exists(settings.FullFilePath)}");
            }

            return 0;
        }
    }
}
