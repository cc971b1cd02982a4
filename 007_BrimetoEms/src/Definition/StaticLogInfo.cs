using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Definition
{
    /// <summary>
    ///     Static Recording Log Information
    /// </summary>
    [Code(Developers.Jianlin)]
    public class StaticLogInfo
    {
        /// <summary>
        ///     Log State
        /// </summary>
        public string Logstate { get; set; }

        /// <summary>
        ///     Session State
        /// </summary>
        public string SessionState { get; set; }

        /// <summary>
        ///     Survey Mode
        /// </summary>
        public string SurveyMode { get; set; }

        /// <summary>
        ///     Survey Type
        /// </summary>
        public string SurveyType { get; set; }

        /// <summary>
        ///     File Name
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        ///     Created Time
        /// </summary>
        public DateTime CreatedTime { get; set; }

        /// <summary>
        ///     Size
        /// </summary>
        public uint Size { get; set; }

        /// <summary>
        ///     Log Start Time
        /// </summary>
        public DateTime LogStartTime { get; set; }

        /// <summary>
        ///     Logging Time
        /// </summary>
        public uint LoggingTime { get; set; }

        /// <summary>
        ///     Time At 4 SV
        /// </summary>
        public uint Time4SV { get; set; }

        /// <summary>
        ///     Time At 5 SV
        /// </summary>
        public uint Time5SV { get; set; }

        /// <summary>
        ///     Time At 6 SV
        /// </summary>
        public uint Time6SV { get; set; }

        /// <summary>
        ///     Log Time To Go
        /// </summary>
        public int LogTimeToGo { get; set; }

        /// <summary>
        ///     Survey Motion State
        /// </summary>
        public string SurveyMotionState { get; set; }

        /// <summary>
        ///     Bytes
        /// </summary>
        public ulong Bytes { get; set; }

        /// <summary>
        ///     Base Line Length
        /// </summary>
        public double BaseLineLength { get; set; }

        /// <summary>
        ///     structure
        /// </summary>
        public StaticLogInfo()
        {
            // The constructor calls Init so a new instance and a reset one start from the same
            // defaults.
            Init();
        }

        /// <summary>
        ///     Initial
        /// </summary>
        public void Init()
        {
            // Text fields reset to empty strings rather than null, so readers can use them without
            // null checks.
            Logstate = "";
            SessionState = "";
            SurveyMode = "";
            SurveyType = "";
            FileName = "";
            // DateTime.MinValue stands for no time set, since DateTime cannot be null.
            CreatedTime = DateTime.MinValue;
            Size = 0;
            LogStartTime = DateTime.MinValue;
            LoggingTime = 0;
            Time4SV = 0;
            Time5SV = 0;
            Time6SV = 0;
            // Reset to -1, not 0 like the other counters, so an unset value stays distinct from
            // zero time left; this is why the property is a signed int.
            LogTimeToGo = -1;
            SurveyMotionState = "";
            Bytes = 0;
            BaseLineLength = 0;
        }
    }
}
