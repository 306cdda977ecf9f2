using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HPProgrammableKeyAppLoader.Tests
{
    public class ActionFlagTests
    {
        /// <summary>
        /// Single throws if the UUID is absent or listed twice, so each action must report exactly
        /// one state.
        /// </summary>
        static int CodeOf(JArray states, string uuid)
        {
            return (int)states.Single(state => (string)state["UUID"] == uuid)["Code"];
        }

        [Fact]
        public void DesktopAppStartsWithItsParameters()
        {
            string script;
            string record = AppLoader.WriteScript(out script);
            int boxes;
            // The text after -L reaches the script as its arguments, which the record then holds.
            JArray states = JArray.Parse(AppLoader.Run(out boxes, "-A", "g0", script, "-L", "one two", "Script"));

            Assert.Equal("one two", AppLoader.ReadRecord(record));
            JObject state = (JObject)Assert.Single(states);
            Assert.Equal("g0", (string)state["UUID"]);
            Assert.Equal(0, (int)state["Code"]);
            // Fourteen digits followed by a signed hh:mm offset.
            Assert.Matches(@"^\d{14}[+-]\d\d:\d\d$", (string)state["TimeStamp"]);
            Assert.Null(state["Message"]);
        }

        [Fact]
        public void MissingAppIsReportedUnlessSuppressed()
        {
            int boxes;
            // With -S a failure yields neither a state nor a box, so the output is an empty array.
            Assert.Equal("[]", AppLoader.Run(out boxes, "-S", "-A", "g1", "/missing/app", "n1"));
            Assert.Equal(0, boxes);

            JArray states = JArray.Parse(AppLoader.Run(out boxes, "-A", "g2", "/missing/app", "n2"));
            Assert.Equal(3, CodeOf(states, "g2"));
            // Across these tests the box count equals the number of non-zero codes.
            Assert.Equal(1, boxes);
        }

        [Fact]
        public void FilesFoldersAndStoreAppsTakeTheirBranches()
        {
            string script;
            string record = AppLoader.WriteScript(out script);
            string text = Path.Combine(Path.GetDirectoryName(script), "notes.txt");
            File.WriteAllText(text, "not a program");
            int boxes;
            JArray states = JArray.Parse(AppLoader.Run(out boxes,
                "-F", "g1", script,
                "-F", "g2", "/missing/file.txt",
                "-F", "g7", text,
                "-D", "g3", "/missing/folder",
                "-U", "g5", "Contoso.Notes_8wekyb3d8bbwe!App", "Notes"));

            // The script started but received no arguments, so its record stays empty.
            Assert.Equal("", AppLoader.ReadRecord(record));
            Assert.Equal(0, CodeOf(states, "g1"));
            Assert.Equal(2, CodeOf(states, "g2"));
            // An existing file that is not a program gets 11, distinct from a missing file (2).
            Assert.Equal(11, CodeOf(states, "g7"));
            Assert.Equal(12, CodeOf(states, "g3"));
            // An uninstalled store app gets 3, the same code as a missing desktop app.
            Assert.Equal(3, CodeOf(states, "g5"));
            Assert.Equal(4, boxes);
        }

        [Fact]
        public void ProtocolsStartAndWebsitesAreReportedNotFound()
        {
            string script;
            string record = AppLoader.WriteScript(out script);
            int boxes;
            JArray states = JArray.Parse(AppLoader.Run(out boxes, "-P", "g6", script, "Name", "-W", "g4", "example.com"));

            // The trailing name is not passed to the protocol target.
            Assert.Equal("", AppLoader.ReadRecord(record));
            Assert.Equal(0, CodeOf(states, "g6"));
            // A website yields 1 here, and that is the only box.
            Assert.Equal(1, CodeOf(states, "g4"));
            Assert.Equal(1, boxes);
        }
    }
}
