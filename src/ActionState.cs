using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace HPProgrammableKeyAppLoader
{
    /// <summary>
    /// State object representing the steps taken or failed
    /// </summary>
    public sealed class ActionState
    {
        /// <summary>
        /// Completion state
        /// </summary>
        public enum StateCode
        {
            /// <summary>
            /// These numbers are what the JSON carries for Code, since the enum is serialized as an
            /// integer, so renumbering an entry changes the output.
            /// </summary>
            SUCCESS = 0,                   // Operation successful
            WEBSITE_NOT_FOUND = 1,         // Website Not Found
            FILE_NOT_FOUND = 2,            // File Not Found
            APP_NOT_FOUND = 3,             // App Not Found
            APP_LAUNCH_FAILED = 4,         // App Launch Failed
            FILE_LAUNCH_FAILED = 5,        // File Launch Failed
            ASSOC_APP_NOT_FOUND = 6,       // Associated App Not Found to launch file
            ACTION_FAILED = 7,             // Action Failed please see log for details
            INPUT_KEY_SEQ_FAILED = 8,      // Failure in Input key sequence/ SendKey
            INPUT_TEXT_FAILED = 9,         // Failure in Input text/ SendKeys Text
            INPUT_KEY_SEQ_TIMEOUT = 10,    // Input Key sequence timeout occured because key has beed pressed more than the key timeout
            SYSTEM_ERROR = 11,             // System Reported error encountered
            FOLDER_NOT_FOUND = 12,         // Folder not found.
            INTERNAL_ERROR = 999           // Internal error
        }

        /// <summary>
        /// Unique identifier
        /// </summary>
        [JsonProperty]
        public string UUID
        {
            get;
            private set;
        }

        /// <summary>
        /// Completion state code as an enumeration value
        /// </summary>
        [JsonProperty]
        public StateCode Code
        {
            get;
            private set;
        }

        /// <summary>
        /// Sanitized completion state message
        /// </summary>
        [JsonIgnore]
        public string Message
        {
            // Kept out of the JSON, so each written entry holds only UUID, Code and TimeStamp.
            get;
            private set;
        }

        /// <summary>
        /// Timestamp of when State occured
        /// </summary>
        [JsonProperty]
        public string TimeStamp
        {
            get;
            private set;
        }

        // List of output strings
        [JsonIgnore]
        private static readonly Dictionary<StateCode, string> KnownStateCodes = new Dictionary<StateCode, string>()
        {
            { StateCode.SUCCESS, "Success" },
            { StateCode.WEBSITE_NOT_FOUND,"Website Not Found"},
            { StateCode.FILE_NOT_FOUND,"File not found"},
            { StateCode.APP_NOT_FOUND,"App not found"},
            { StateCode.APP_LAUNCH_FAILED,"Failed to launch app"},
            { StateCode.FILE_LAUNCH_FAILED,"Failed to launch file"},
            { StateCode.ASSOC_APP_NOT_FOUND,"Associated app for file not found"},
            { StateCode.ACTION_FAILED,"Failed to execute action"},
            { StateCode.INPUT_KEY_SEQ_FAILED,"Failed to execute input key sequence"},
            { StateCode.INPUT_TEXT_FAILED,"Failed to execute input text"},
            { StateCode.INPUT_KEY_SEQ_TIMEOUT,"Key Sequence time out occured because user continued pressing the key beyond the timeout value"},
            { StateCode.SYSTEM_ERROR,"System Error"},
            { StateCode.FOLDER_NOT_FOUND,"Folder not found"},
            { StateCode.INTERNAL_ERROR,"Internal error"}
        }; 

        /// <summary>
        /// Factory method which creates a new instance of the State class
        /// </summary>
        /// <param name="code">know output value from the enumeration</param>
        /// <returns>Output instance</returns>
        public static ActionState State(string uuid, StateCode code)
        {
            string sMessage;
            // Every StateCode has an entry here, so null comes back only for an integer cast to an
            // unlisted value. Callers add the result to the list without checking it.
            if (KnownStateCodes.TryGetValue(code, out sMessage))
            {
                return new ActionState
                {
                    UUID = uuid,
                    Code = code,
                    Message = sMessage,
                    TimeStamp = GetTimestamp(DateTime.Now)
                };
            }

            return null;
        }

        /// <summary>
        /// Returns current timestamp with timezome
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private static string GetTimestamp(DateTime dt)
        {
            // Local time as fourteen digits from year to second, followed by the UTC offset such
            // as +05:30.
            return dt.ToString("yyyyMMddHHmmsszzz");
        }
    }
}
