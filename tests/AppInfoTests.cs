using System.IO;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HPProgrammableKeyAppLoader.Tests
{
    public class AppInfoTests
    {
        const string PackagesKey = @"Software\Classes\Local Settings\Software\Microsoft\Windows\CurrentVersion\AppModel\Repository\Packages";

        [Fact]
        public void VersionsAreTheHighestInstalled()
        {
            using (RegistryKey packages = Registry.CurrentUser.CreateSubKey(PackagesKey))
            {
                packages.CreateSubKey("Contoso.Notes_9.2.0.0_x64__8wekyb3d8bbwe").Close();
                // Version 10 must win over 9 although "9" sorts after "1" as text, so the
                // comparison is numeric.
                packages.CreateSubKey("Contoso.Notes_10.1.0.0_x64__8wekyb3d8bbwe").Close();
            }
            try
            {
                int boxes;
                JObject versions = JObject.Parse(AppLoader.Run(out boxes, "-V", "Contoso.Notes", "contoso.notes_8wekyb3d8bbwe", "Fabrikam.Missing"));

                Assert.Equal("10.1.0.0", (string)versions["Contoso.Notes"]);
                // A lowercase family name with the publisher suffix resolves to the same package.
                Assert.Equal("10.1.0.0", (string)versions["contoso.notes_8wekyb3d8bbwe"]);
                // An unknown package stays in the output as a JSON null rather than being omitted.
                Assert.Equal(JTokenType.Null, versions["Fabrikam.Missing"].Type);
            }
            finally
            {
                // Deletes the whole Packages key for the current user, not only the two test
                // entries.
                Registry.CurrentUser.DeleteSubKeyTree(PackagesKey);
            }
        }

        [Fact]
        public void FolderListsItsApps()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "a.lnk"), "");
            File.WriteAllText(Path.Combine(folder, "sub", "b.exe"), "");
            File.WriteAllText(Path.Combine(folder, "readme.txt"), "");
            int boxes;
            // Subfolders are searched, and Name drops the extension.
            JArray apps = JArray.Parse(AppLoader.Run(out boxes, folder));

            Assert.Equal(2, apps.Count);
            Assert.Contains(apps, app => (string)app["Name"] == "a" && (string)app["Path"] == Path.Combine(folder, "a.lnk"));
            Assert.Contains(apps, app => (string)app["Name"] == "b" && (string)app["Path"] == Path.Combine(folder, "sub", "b.exe"));
            // A file path prints nothing, not even an empty array.
            Assert.Equal("", AppLoader.Run(out boxes, Path.Combine(folder, "readme.txt")));
        }
    }
}
