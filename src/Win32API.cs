/*
 * Wraps the shell FindExecutable function to report which executable is associated with a file, so
 * that file and folder actions can choose their launch options.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace HPProgrammableKeyAppLoader
{
    public class Win32API
    {
        [DllImport("shell32.dll", EntryPoint = "FindExecutable")]
        public static extern IntPtr FindExecutableA(string lpFile, string lpDirectory, StringBuilder lpResult);

        public static void FindAssociatedApp(string pv_strFilename, out string assocApp)
        {
            StringBuilder getExeName = new StringBuilder(1024);
            IntPtr value = FindExecutableA(pv_strFilename, String.Empty, getExeName);
            // Results of 32 or more count as success, and only for an existing file; otherwise
            // assocApp is empty.
            if (value.ToInt64() >= 32 && File.Exists(pv_strFilename)) //Success
            {
                // For example, C:\Apps\WINWORD.EXE becomes winword.exe, matching the lowercase
                // cases in ExecuteParams.
                assocApp = System.IO.Path.GetFileName(getExeName.ToString()).ToLower(); //Futher appname needs to be compared with lower case.
            }

            else
            {
                assocApp = String.Empty;
            }
        }
    }
}
