/*
 * Runs as a command-line helper with three modes: it prints version information for the names that
 * follow -V, prints app information for a single directory argument, or carries out a sequence of
 * flagged actions. For actions, ExecuteParams walks the arguments and LaunchAction starts each
 * launch on a thread-pool task. Key sequences and text input run on dedicated STA threads that are
 * joined before parsing goes on. Each action records an ActionState into one shared synchronized
 * list, which is serialized to JSON once all queued tasks end. Every output is written to stdout
 * as decimal UTF-8 bytes, one per line, and failures are logged and mostly shown in a localized
 * message box.
 */
using System;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using log4net;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using HPProgrammableKey.User.Program;
using System.Threading;
using Newtonsoft.Json;

namespace HPProgrammableKeyAppLoader
{
    class Program
    {
        /// <summary>
        /// A static logger shared by Main and by every launch task and input thread.
        /// </summary>
        public static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
       /// <summary>
       /// Set by -S during parsing. Launch tasks read it only when they catch a Win32Exception, so
       /// it covers any launch whose failure is handled after the flag was parsed.
       /// </summary>
       private bool supressErrorReporting { get; set; }
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // The argument count picks the mode: two or more arguments mean -V or an action
                // list, and exactly one means a directory path.
                if (args != null && args.Length > 0)
                {
                    if (args.Length > 1)
                    {
                        // For example, arguments -V a b pass the list [a, b] to GetAppsVersion.
                        if (args[0] == "-V")
                        {
                            UWPApps appsVersion = new UWPApps();
                            //converting to List
                            List<string> lstStrings = new List<string>();
                            for (int i = 1; i < args.Length; i++)
                            {
                                lstStrings.Add(args[i]);
                            }
                            string strResult = appsVersion.GetAppsVersion(lstStrings);
                            WriteToConsole(strResult);
                        }
                        else
                        {
                            // An instance is needed because ExecuteParams keeps its task list and
                            // the -S flag in instance state.
                            Program appLoader = new Program();
                            appLoader.ExecuteParams(args);
                        }
                    }
                    else
                    {
                        // A lone argument is always treated as a path, so a single flag such as -S
                        // reaches this branch and is logged as an invalid path unless a directory
                        // with that name exists.
                        string path = args[0];
                        if (System.IO.Directory.Exists(path))
                        {
                            AppFetcher af = new AppFetcher();
                            string result = af.GetAllAppInfo(path);
                            WriteToConsole(result);
                        }
                        else
                        {
                            Log.Error("Main [Invalid Path]");
                        }
                    }
                    
                }
                else
                {
                    Log.Error("Main [Invalid Arguments]");
                }
            }
            catch (Exception ex)
            {
                // A flag with too few following values makes ExecuteParams index past the end of
                // args. The resulting IndexOutOfRangeException lands here, so the run ends with
                // only this log entry and no JSON output.
                Log.ErrorFormat("Main Message [{0}]", ex.Message);
            }
        }

        /// <summary>
        /// Writes the data to the stdout as UTF-8 byte values, one per line.
        /// </summary>
        /// <param name="strData"></param>
        private static void WriteToConsole(string strData)
        {
            byte[] UTF8data = Encoding.UTF8.GetBytes(strData);
            foreach (var TempByte in UTF8data)
            {
                Console.WriteLine(TempByte);
            }
            Console.Out.Flush();
        }

        /// <summary>
        /// Each LaunchAction call appends exactly one task, and only the parsing thread appends.
        /// That lets ExecuteParams use the last element as the task it just queued.
        /// </summary>
        private List<System.Threading.Tasks.Task> taskList = new List<System.Threading.Tasks.Task>();

        void ExecuteParams(string[] args)
        {
            // Launch tasks add to this list from thread-pool threads, hence the synchronized
            // collection. Entries appear in completion order, not argument order, and each one
            // carries the guid given after its flag.
            SynchronizedCollection<ActionState> stateList = new SynchronizedCollection<ActionState>();

            // Each case advances i past the values it consumed, and the loop's own increment then
            // moves to the next flag. Unrecognized tokens are logged and skipped one at a time.
            for (int i = 0; i < args.Length; i++)
            {
                string strArg = args[i];
                switch (strArg)
                {
                    case "-S":
                        supressErrorReporting = true;
                        break;
                    // The layout is -U guid appId name, or -U guid appId -L params name. The id is
                    // prefixed with shell:AppsFolder\ so the shell resolves it.
                    case "-U":
                        {
                            string parametersToLaunch = null;
                            // Read before it is known whether -L follows; it is replaced by the
                            // value two positions later when -L is present.
                            string appNameToLog = args[i + 3];
                            string uwpPath = @"shell:AppsFolder\" + args[i + 2];
                            bool launchParamPresent = string.Equals("-L", args[i + 3]);
                            if (launchParamPresent)
                            {
                                parametersToLaunch = args[i + 4];
                                appNameToLog = args[i + 5];
                            }

                            LaunchAction(ActionType.Application, stateList, args[i + 1], uwpPath, parametersToLaunch, appNameToLog, true);
                            if (parametersToLaunch == null)
                            {
                                // This skips guid, id and name; the loop increment then lands on
                                // the next flag.
                                i = i + 3;
                            }
                            else
                            {
                                i = i + 5;
                            }
                            // Blocks parsing for up to one second on this launch. A task still
                            // running keeps going and is awaited by WaitAll after the loop.
                            taskList[taskList.Count - 1].Wait(1000);
                        }
                        break;
                    // Same layout as -U, with a plain path. For example, at i = 0 with -A g1
                    // C:\x.exe -L /p X, parametersToLaunch is /p, the name is X, and i becomes 5.
                    case "-A":
                        {
                            string parametersToLaunch = null;
                            string appNameToLog = args[i + 3];
                            string path = args[i + 2];
                            bool launchParamPresent = string.Equals("-L", args[i + 3]);
                            if (launchParamPresent) // If we have parameter flag, shift to get application name.
                            {
                                parametersToLaunch = args[i + 4];
                                appNameToLog = args[i + 5];
                            }
                            // Unlike -U, parsing does not wait on this task.
                            LaunchAction(ActionType.Application, stateList, args[i + 1], path, parametersToLaunch, appNameToLog, true);
                            if (parametersToLaunch == null)
                            {
                                i = i + 3;
                            }
                            else
                            {
                                i = i + 5;
                            }
                        }
                        break;
                    case "-F":
                    case "-D":
                        {
                            // Receives the associated executable's lowercased file name, or an
                            // empty string when none is found; a folder path always gives an empty
                            // string.
                            string assocProgram = string.Empty;
                            Win32API.FindAssociatedApp(args[i + 2], out assocProgram);

                            // The association picks the launch options. For iexplore.exe, isShell
                            // is false with verb "open"; ExecuteProgram then leaves
                            // UseShellExecute at its default. For winword.exe, the launch uses the
                            // shell with an empty verb. Anything else uses LaunchAction's
                            // defaults. In all three cases, the path doubles as the name shown in
                            // messages.
                            switch (assocProgram)
                            {
                                case "iexplore.exe":
                                    LaunchAction(((strArg == "-F") ? ActionType.File : ActionType.Folder), stateList, args[i + 1], args[i + 2], null, args[i +2], false, "open");
                                    break;
                                case "winword.exe":
                                    LaunchAction(((strArg == "-F") ? ActionType.File : ActionType.Folder), stateList, args[i + 1], args[i + 2], null, args[i + 2], true, "");
                                    break;
                                default:
                                    LaunchAction(((strArg == "-F") ? ActionType.File : ActionType.Folder), stateList, args[i + 1], args[i + 2], null, args[i + 2]);
                                    break;
                            }

                            // Waits up to five seconds and logs if the task has not yet run to
                            // completion. An unfinished task is still awaited at the end.
                            taskList[taskList.Count - 1].Wait(5000);
                            if(taskList[taskList.Count - 1].Status!= System.Threading.Tasks.TaskStatus.RanToCompletion)
                            {
                                Log.Error("Task to launch file/folder not completed in 5 seconds. :" + args[i + 2]);
                            }
                            // Consumes the guid and the path.
                            i = i + 2;
                        }
                        break;
                    case "-W":
                        {
                            string argVal = args[i + 2];
                            bool isURLProtPresent = argVal.ToLower().StartsWith("http://") || argVal.ToLower().StartsWith("https://");
                            if (!isURLProtPresent)
                            {
                                argVal = "http://" + argVal;
                            }
                            // When the user's http handler ProgID is IE.HTTP, the launch passes
                            // isShell false and parsing pauses two seconds after queuing it.
                            if (IsDefaultIExplorer())
                            {
                                LaunchAction(ActionType.Website, stateList, args[i + 1], argVal, null, argVal, false);
                                System.Threading.Thread.Sleep(2000);
                            }
                            else
                            {
                                LaunchAction(ActionType.Website, stateList, args[i + 1], argVal, null, argVal);
                            }
                            i = i + 2;
                        }
                        break;
                    case "-K":
                        // Runs synchronously on its own thread, so later arguments wait until the
                        // key sequence ends or fails.
                        ExecuteKeySequence(stateList, args[i + 1], args[i + 2]);
                        i = i + 2;
                        break;
					case "-I":
                        // Also synchronous; parsing resumes only after the paste and the clipboard
                        // clear have finished.
                        SetTextToClipboard(stateList, args[i + 1], args[i + 2]);
                        i = i + 2;
                        break;
                    case "-P":
                        // For protocols, we must shell execute because incoming arguments
                        // are a string suitable for Process::Start. Verb should be 'open'.
                        LaunchAction(ActionType.Protocol, stateList, args[i + 1], args[i + 2], null, args[i + 3]);
                        // Consumes guid, target and name.
                        i = i + 3;
                        break;
                    default:
                        Log.Info("Launch [Unknown command.]");
                        break;
                }
            }
            // Wait for all the tasks to submitted into tasklist to complete
            if (taskList.Count() > 0)
            {
                // Tasks blocked in a message box keep this waiting until the user closes it. If
                // any task faulted, WaitAll throws an AggregateException, which skips the output
                // and reaches Main's handler.
                System.Threading.Tasks.Task.WaitAll(taskList.ToArray());
            }
            // Report the outcome of all actions on the stdout.
            string stateResponse = JsonConvert.SerializeObject(stateList);
            // Message is excluded by JsonIgnore, so each entry carries UUID, TimeStamp and Code.
            // Newtonsoft writes Code as its integer value by default, for example 0 for SUCCESS.
            WriteToConsole(stateResponse);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        int ExecuteProgram(string path, string verb, string argument, bool isShell)
        {
            // Logs the full path and argument before the launch.
            Log.Info("Path [" + path + "], verb [" + verb + "], argument [" + argument + "], isShell [" + isShell.ToString() + "]");
            try
            {
                // Disposing the Process object only releases this side's handle; the started
                // process keeps running.
                using (Process myProcess = new Process())
                {
                    if (isShell)
                    {
                        myProcess.StartInfo.UseShellExecute = true;
                    }
                    // A null verb leaves StartInfo.Verb unset, while an empty string sets it
                    // explicitly, which the retry in LaunchAction relies on.
                    if (verb != null)
                    {
                        myProcess.StartInfo.Verb = verb;
                    }
                    myProcess.StartInfo.FileName = path;
                    if (argument != null)
                    {
                        myProcess.StartInfo.Arguments = argument;
                    }
                    // Start can throw Win32Exception with a native error code, which LaunchAction
                    // inspects.
                    myProcess.Start();
                }

                // Start throws on failure, so the caller records SUCCESS for this 0.
                return 0;
            }
            catch
            {
                Log.InfoFormat("Process.Start encountered error.");
                // Rethrows the same exception so that LaunchAction can branch on its type and
                // NativeErrorCode.
                throw;
            }
        }

        /// <summary>
        /// Executes a program on launch
        /// </summary>
        void LaunchAction(ActionType aType, SynchronizedCollection<ActionState> stateList, string guid, string path, string argument, string appName, bool isShell = true, string verb = "open")
        {
            // Queues the launch and returns at once; the caller waits on the task through
            // taskList. A task adds no state entry when -S suppresses a Win32 failure or when the
            // native code is 1223.
            taskList.Add(
                System.Threading.Tasks.Task.Run(() =>
                {
                    try
                    {
                        try
                        {
                            Log.Info(path);
                            int nError = ExecuteProgram(path, verb, argument, isShell);
                            if (nError == 0)
                            {
                                stateList.Add(ActionState.State(guid, ActionState.StateCode.SUCCESS));
                            }
                        }
                        catch (Win32Exception ex)
                        {
                            Log.InfoFormat("Open: Message [{0}], NativeErrorCode [{1}]", ex.Message, ex.NativeErrorCode);
                            // With -S set, a Win32 failure shows nothing and records nothing for
                            // this guid.
                            if (this.supressErrorReporting)
                            {
                                return;
                            }

                            // A protocol gets a message with the unescaped name and APP_NOT_FOUND.
                            // Other types get one retry with an empty verb. An exception thrown by
                            // that retry, or by the Open With launch, goes to the Exception handler
                            // below.
                            if (ex.NativeErrorCode == 1155 /* ERROR_NO_ASSOCIATION */)
                            {
                                // This can happen for installed Win32 protocol apps.
                                if (aType == ActionType.Protocol)
                                {
                                    // The not-installed text's {0} receives the app name.
                                    string errMsg = Localization.Locale.CurrentLocale.ID_HP_PK_NOT_FOUND;
                                    string unescapedAppName = String.Empty;

                                    try
                                    {
                                        // To get app name, need to unescape unicode.
                                        unescapedAppName = System.Text.RegularExpressions.Regex.Unescape(appName);
                                    }
                                    catch (Exception e)
                                    {
                                        unescapedAppName = appName;
                                        Log.ErrorFormat("Exception [{0}]", e.Message);
                                    }

                                    errMsg = string.Format(errMsg, unescapedAppName);
                                    string messageHeader = Localization.Locale.CurrentLocale.ID_MESSAGE_BOX_TITLE;
                                    ShowMessageBox(errMsg, messageHeader);

                                    stateList.Add(ActionState.State(guid, ActionState.StateCode.APP_NOT_FOUND));
                                }
                                else
                                {
                                    // Retry with the default verb.
                                    int nExecError = ExecuteProgram(path, "", argument, isShell);
                                    if (nExecError == 0)
                                    {
                                        stateList.Add(ActionState.State(guid, ActionState.StateCode.SUCCESS));
                                    }
                                }
                            }
                            //Any Unassociated file is presented with Open With dialog
                            else if (ex.NativeErrorCode == -2147221003 && aType == ActionType.File)
                            {
                                // This branch applies only to files and only to the native code
                                // shown. The path is appended after the shell32 entry point name
                                // as the rundll32 argument.
                                int nExecError = ExecuteProgram(@"rundll32.exe", null, @"shell32,OpenAs_RunDLL " + path, isShell);
                                if (nExecError == 0)
                                {
                                    stateList.Add(ActionState.State(guid, ActionState.StateCode.SUCCESS));
                                }
                            }

                            //Show notification for invalid path - App, Website, File or Folder
                            else if (ex.NativeErrorCode == 2/* File not Found*/ || ex.NativeErrorCode == 3/*Path not found */)
                            {
                                Log.ErrorFormat("Open: Message [{0}], NativeErrorCode [{1}] File [{2}] [{3}]", ex.Message, ex.NativeErrorCode,
                                                     System.IO.Path.GetFileName(path),aType);
                                string errMsg;
                                if (aType == ActionType.Application)
                                {
                                    // These two exact package paths get the not-installed message;
                                    // every other application gets the missing-application
                                    // message.
                                    if((path == @"shell:AppsFolder\AD2F1837.HPProgrammableKey_v10z8vjag6ke6!App") ||
                                        (path == @"shell:AppsFolder\AD2F1837.myHP_v10z8vjag6ke6!App"))
                                    {
                                        errMsg = Localization.Locale.CurrentLocale.ID_HP_PK_NOT_FOUND;
                                    }
                                    else
                                    {
                                        errMsg = Localization.Locale.CurrentLocale.ID_WIN32_APP_NOT_FOUND;
                                    }

                                    // The state is recorded before the message box, so it is in
                                    // the list even while the box waits for the user.
                                    stateList.Add(ActionState.State(guid, ActionState.StateCode.APP_NOT_FOUND));
                                }
                                else if (aType == ActionType.File)
                                {
                                    errMsg = Localization.Locale.CurrentLocale.ID_FILE_NOT_FOUND;
                                    stateList.Add(ActionState.State(guid, ActionState.StateCode.FILE_NOT_FOUND));
                                }

                                else if (aType == ActionType.Website)
                                {
                                    errMsg = Localization.Locale.CurrentLocale.ID_WEBSITE_NOT_FOUND;
                                    stateList.Add(ActionState.State(guid, ActionState.StateCode.WEBSITE_NOT_FOUND));
                                }

                                else if (aType == ActionType.Folder)
                                {
                                    errMsg = Localization.Locale.CurrentLocale.ID_FOLDER_NOT_FOUND;
                                    stateList.Add(ActionState.State(guid, ActionState.StateCode.FOLDER_NOT_FOUND));
                                }
                                else
                                {
                                    // Any other action type is recorded as SUCCESS with no
                                    // message.
                                    stateList.Add(ActionState.State(guid, ActionState.StateCode.SUCCESS));
                                    return;
                                }
                                try
                                {
                                    // To get app name, need to unescape unicode.
                                    appName = System.Text.RegularExpressions.Regex.Unescape(appName);
                                }
                                catch (Exception e)
                                {
                                    Log.ErrorFormat("Exception [{0}]", e.Message);
                                }

                                // For file, folder and website actions, appName is the path or URL
                                // itself, so that value fills the {0}.
                                errMsg = String.Format(errMsg, appName);
                                string messageHeader = Localization.Locale.CurrentLocale.ID_MESSAGE_BOX_TITLE;

                                ShowMessageBox(errMsg, messageHeader);

                            }
                            else if (ex.NativeErrorCode != 1223 /* ERROR CANCELLED*/)
                            {
                                // Only code 1223 is skipped entirely; every other unmatched code
                                // gets the generic box and SYSTEM_ERROR.
                                Log.ErrorFormat("Open: Message [{0}], NativeErrorCode [{1}] File [{2}]", ex.Message, ex.NativeErrorCode,
                                                     System.IO.Path.GetFileName(path));

                                string errMsg = Localization.Locale.CurrentLocale.ID_GENERIC_MESSAGE;
                                string messageHeader = Localization.Locale.CurrentLocale.ID_MESSAGE_BOX_TITLE;
                                string systemInfo = Localization.Locale.CurrentLocale.ID_SYSTEM_INFORMATION;
                                string windowsMessage = ex.Message;
                                // Passing the Windows message makes ShowMessageBox append the
                                // system information label and ex.Message below the generic text.
                                ShowMessageBox(errMsg, messageHeader, windowsMessage, systemInfo);

                                stateList.Add(ActionState.State(guid, ActionState.StateCode.SYSTEM_ERROR));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the file name of the path is logged here, not the full path.
                        Log.ErrorFormat("Open: Message [{0}], File [{1}]", ex.Message, System.IO.Path.GetFileName(path));
                        // Failures that are not Win32 errors, for example an empty path, report
                        // ACTION_FAILED even when -S is set, as do failed retries.
                        string errMsg = Localization.Locale.CurrentLocale.ID_CREATE_PROC_FAIL;
                        // The message names appName, which may already have been unescaped in the
                        // file-not-found branch.
                        errMsg = string.Format(errMsg, appName);
                        string messageHeader = Localization.Locale.CurrentLocale.ID_MESSAGE_BOX_TITLE;
                        ShowMessageBox(errMsg, messageHeader);
                        stateList.Add(ActionState.State(guid, ActionState.StateCode.ACTION_FAILED));
                    }
                })
            );
        }

        /// <summary>
        /// Clipboard access through Windows Forms needs an STA thread, hence the dedicated thread,
        /// which is joined before parsing goes on.
        /// </summary>
        void SetTextToClipboard(SynchronizedCollection<ActionState> stateList, string guid, string textToClipboard)
        {
            try
            {
                Thread th = new Thread(() => {
                    try
                    {
                        //Get the text which needs to be printed
                        string inputText = System.Text.RegularExpressions.Regex.Unescape(textToClipboard);
                        // Clipboard.SetText throws when the text is null or empty, so an empty
                        // value also ends in INPUT_TEXT_FAILED.
                        System.Windows.Forms.Clipboard.SetText(inputText);
                        HPProgrammableKey.InputKeySequence.IKeyboardInputGenerator inputGenerator = new HPProgrammableKey.InputKeySequence.KeyboardInputGenerator();
                        // Wait for ideal key 60 seconds (a minute)
                        // Execute the desired key combination and block thread for execution. Exception thrown applicable.
                        inputGenerator.WaitForPriorKeyRelease(60 * 1000).ExecuteKeySequence(
                            HPProgrammableKey.InputKeySequence.Native.VirtualKeys.Control,
                            HPProgrammableKey.InputKeySequence.Native.VirtualKeys.V);
                        // SUCCESS means Ctrl+V was sent; whether the foreground window accepted
                        // the paste is not checked.
                        stateList.Add(ActionState.State(guid, ActionState.StateCode.SUCCESS));
                    }
                    catch(Exception ex)
                    {
                        Log.Info("Couldn't write text to the clipboard!!");
                        Log.Info(ex.Message);

                        string errMSG = HPProgrammableKeyAppLoader.Localization.Locale.CurrentLocale.ID_INPUT_TEXT_FAILED;
                        string messageHeader = HPProgrammableKeyAppLoader.Localization.Locale.CurrentLocale.ID_MESSAGE_BOX_TITLE;
                        ShowMessageBox(errMSG, messageHeader);
                        stateList.Add(ActionState.State(guid, ActionState.StateCode.INPUT_TEXT_FAILED));
                    }
                    finally
                    {
                        // wait for 1 second to paste the text and clear the text from the clopboard
                        System.Threading.Thread.Sleep(1000);
                        // Runs after both success and failure, so the clipboard is emptied one
                        // second later in either case, including anything it held beforehand.
                        System.Windows.Forms.Clipboard.Clear();
                    }
                });

                th.SetApartmentState(ApartmentState.STA);
                th.Start();
                th.Join();
            }
            catch (Exception ex)
            {
                //Handling just in case if any other exception occures other than in the thread method
                Log.ErrorFormat("ExecuteKeySequence Exception occured. [{0}]", ex.Message);
                // Reached only if creating, starting or joining the thread fails, since the thread
                // body handles its own exceptions.
                stateList.Add(ActionState.State(guid, ActionState.StateCode.INPUT_TEXT_FAILED));
            }
        }

        /// <summary>
        /// Reads the user's http UserChoice ProgID from HKCU. A missing key or value returns false,
        /// and only an exact, case-sensitive match with IE.HTTP returns true.
        /// </summary>
        private bool IsDefaultIExplorer()
        {
            string progID;

            using (var userChoiceKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http\\UserChoice"))
            {
                if (userChoiceKey == null)
                    return false;

                var value = userChoiceKey.GetValue("Progid");
                if (value == null)
                    return false;

                progID = value.ToString();

                if (progID == "IE.HTTP")
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Executes a keyboard input sequence, preceded by a generous interval for releasing physical key
        /// </summary>
        /// <param name="stateList"></param>
        /// <param name="guid"></param>
        /// <param name="keySeq"></param>
        void ExecuteKeySequence(SynchronizedCollection<ActionState> stateList, string guid, string keySeq)
        {
            try
            {
                // Runs on an STA thread that is joined, so the key sequence finishes before the
                // next argument is parsed.
                Thread th = new Thread(() =>
                {
                    try
                    {
                        HPProgrammableKey.InputKeySequence.IKeyboardInputGenerator inputGenerator = new HPProgrammableKey.InputKeySequence.KeyboardInputGenerator();
                        // Wait for ideal key 60 seconds (a minute)
                        // Execute the desired key combination and block thread for execution. Exception thrown applicable.
                        inputGenerator.WaitForPriorKeyRelease(60*1000).ExecuteKeySequence(keySeq);
                        stateList.Add(ActionState.State(guid, ActionState.StateCode.SUCCESS));
                    }
                    catch(Exception ex)
                    {
                        Log.ErrorFormat("ExecuteKeySequence Exception occured. [{0}]", ex.Message);
                        // Every failure inside the thread is recorded as INPUT_KEY_SEQ_TIMEOUT,
                        // whatever its cause, before the box is shown.
                        stateList.Add(ActionState.State(guid, ActionState.StateCode.INPUT_KEY_SEQ_TIMEOUT));
                        string errMSG = string.Format(HPProgrammableKeyAppLoader.Localization.Locale.CurrentLocale.ID_INPUT_KEYSEQ_TIMEOUT,
                                                HPProgrammableKeyAppLoader.Localization.Locale.CurrentLocale.ID_MESSAGE_BOX_TITLE);
                        string messageHeader = HPProgrammableKeyAppLoader.Localization.Locale.CurrentLocale.ID_MESSAGE_BOX_TITLE;
                        ShowMessageBox(errMSG, messageHeader);
                    }
                });
                th.SetApartmentState(ApartmentState.STA);
                th.Start();
                th.Join();
            }
            catch(Exception ex)
            {
                //Handling just in case if any other exception occures other than in the thread method
                Log.ErrorFormat("ExecuteKeySequence Exception occured. [{0}]", ex.Message);
                // Reached only if the thread itself cannot be created, started or joined.
                stateList.Add(ActionState.State(guid, ActionState.StateCode.INPUT_KEY_SEQ_FAILED));
            }
        }
        public void ShowMessageBox(string errMsg, string header, string windowsMessage = null, string systemInfo = null)
        {
            // With a Windows message, the text becomes errMsg, a blank line, the systemInfo label,
            // then the message.
            if (!string.IsNullOrEmpty(windowsMessage))
            {
                errMsg = errMsg + "\n\n" + systemInfo + "\n" + windowsMessage;
            }
            // Blocks the calling task or thread until the user closes the box. The options add
            // right alignment and RTL reading for right-to-left UI cultures and are 0 otherwise.
            System.Windows.Forms.MessageBox.Show(errMsg, header, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, RtlMessageBoxOptions());
        }

        /// <summary>
        /// Method to return appropriate message box
        /// </summary>
        /// <returns>apppropriate messageBoxOptions</returns>
        public static System.Windows.Forms.MessageBoxOptions RtlMessageBoxOptions()
        {
            // localized language and all others which need right to left reading
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
                return System.Windows.Forms.MessageBoxOptions.RightAlign | System.Windows.Forms.MessageBoxOptions.RtlReading;
            else
                return 0;
        }
    }
}
