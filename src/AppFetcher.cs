using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace HPProgrammableKey.User.Program
{
    /// <summary>
    /// Lists the apps of a Start-menu style folder
    /// </summary>
    public class AppFetcher
    {
        /// <summary>
        /// Returns, as JSON, a Name and Path for every .lnk and .exe file in the folder and its
        /// subfolders. The Path is what -A starts.
        /// </summary>
        /// <param name="folder">folder to search</param>
        public string GetAllAppInfo(string folder)
        {
            var apps = Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                .Where(file => string.Equals(Path.GetExtension(file), ".lnk", StringComparison.OrdinalIgnoreCase) ||
                               string.Equals(Path.GetExtension(file), ".exe", StringComparison.OrdinalIgnoreCase))
                .Select(file => new { Name = Path.GetFileNameWithoutExtension(file), Path = Path.GetFullPath(file) });
            return JsonConvert.SerializeObject(apps);
        }
    }
}
