using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

// Message boxes, keys and the clipboard share one X display, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HPProgrammableKeyAppLoader.Tests
{
    /// <summary>
    /// Runs the built exe as its caller does, closes the message boxes it shows and turns its
    /// byte lines back into text
    /// </summary>
    static class AppLoader
    {
        /// <summary>
        /// Title of every message box the exe shows, in the base English locale
        /// </summary>
        const string MessageBoxTitle = "IXVEVO Programmable Key";

        /// <summary>
        /// Runs the exe with args, pressing Return on each message box, and returns its answer
        /// </summary>
        /// <param name="boxesClosed">how many message boxes were shown and closed</param>
        public static string Run(out int boxesClosed, params string[] args)
        {
            // The test assembly may run from a shadow copy, so the exe is taken from the output folder.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HPProgrammableKeyAppLoader.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Join(" ", new[] { exe }.Concat(args).Select(Quote)))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            HashSet<string> boxes = new HashSet<string>();
            using (Process loader = Process.Start(start))
            {
                var output = loader.StandardOutput.ReadToEndAsync();
                while (!loader.WaitForExit(500))
                {
                    // A box that is not ready yet ignores the key, so Return is pressed until it closes.
                    string shown = Xdotool("search --name \"" + MessageBoxTitle + "\"");
                    if (shown.Length > 0)
                    {
                        boxes.UnionWith(shown.Split('\n'));
                        Xdotool("key Return");
                    }
                }
                boxesClosed = boxes.Count;
                byte[] bytes = output.Result.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(byte.Parse).ToArray();
                return Encoding.UTF8.GetString(bytes);
            }
        }

        /// <summary>
        /// Writes an executable script that records its arguments in the returned file
        /// </summary>
        public static string WriteScript(out string script)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            script = Path.Combine(folder, "app.sh");
            string record = Path.Combine(folder, "ran.txt");
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" > " + record + "\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            return record;
        }

        /// <summary>
        /// Waits up to five seconds for a launched script to record its arguments
        /// </summary>
        public static string ReadRecord(string record)
        {
            for (int i = 0; i < 50 && !File.Exists(record); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(100);
            return File.ReadAllText(record).Trim();
        }

        /// <summary>
        /// Runs xdotool and returns what it prints, such as the ids of the windows it found
        /// </summary>
        public static string Xdotool(string arguments)
        {
            using (Process xdotool = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string printed = xdotool.StandardOutput.ReadToEnd().Trim();
                xdotool.WaitForExit();
                return printed;
            }
        }

        static string Quote(string arg)
        {
            return "'" + arg.Replace("'", "'\\''") + "'";
        }
    }
}
