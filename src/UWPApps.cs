using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace HPProgrammableKey.User.Program
{
    /// <summary>
    /// Reads the installed versions of the current user's store (packaged) apps
    /// </summary>
    public class UWPApps
    {
        /// <summary>
        /// One subkey per installed package, named Name_Version_Architecture_ResourceId_PublisherId
        /// </summary>
        private const string PackagesKey = @"Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\Repository\Packages";

        /// <summary>
        /// Returns a JSON object from each name, as given, to the highest installed version of the
        /// package whose Name or family name (Name_PublisherId) it matches, or to null.
        /// </summary>
        /// <param name="names">package names or family names, case ignored</param>
        public string GetAppsVersion(List<string> names)
        {
            string[] packages = new string[0];
            using (RegistryKey packagesKey = Registry.CurrentUser.OpenSubKey(PackagesKey))
            {
                if (packagesKey != null)
                {
                    packages = packagesKey.GetSubKeyNames();
                }
            }

            Dictionary<string, string> versions = new Dictionary<string, string>();
            foreach (string name in names)
            {
                Version highest = null;
                versions[name] = null;
                foreach (string package in packages)
                {
                    string[] parts = package.Split('_');
                    Version version;
                    if (parts.Length == 5 && Version.TryParse(parts[1], out version) &&
                        (string.Equals(name, parts[0], StringComparison.OrdinalIgnoreCase) ||
                         string.Equals(name, parts[0] + "_" + parts[4], StringComparison.OrdinalIgnoreCase)) &&
                        (highest == null || version > highest))
                    {
                        highest = version;
                        versions[name] = parts[1];
                    }
                }
            }
            return JsonConvert.SerializeObject(versions);
        }
    }
}
