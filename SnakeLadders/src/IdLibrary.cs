/*
 * Holds constants, nested types and static helpers with no per-instance state: default database
 * values, a UTF-8 string writer, result and log-depth enums, and checks that turn a result or a
 * log level into a yes/no answer.
 */
using Microsoft.Win32;
using NLog;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace SnakeLadders
{
    [Serializable()]
    public class IdLibrary
    {

        public const String DEFT_DBNAME = "OfficeDemo";
        public const String DEFT_USERID = "OfficeDemoUser";
        public const String DEFT_USERPASSWORD = "<password>";

        // Simple class for StringWriter to use UTf8
        public class Utf8StringWriter: StringWriter
        {
            /// <summary>
            /// StringWriter otherwise reports UTF-16, so an XML serializer writing through it would
            /// declare that encoding; this makes the declared encoding UTF-8.
            /// </summary>
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }


        }

        public static String CLASS_NAME = typeof(IdLibrary).ToString();

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// NOTFOUND and FAIL both count as errors, so callers cannot tell them apart here.
        /// </summary>
        static public bool AnyIdError(TriResult aResult)
        {
            if (aResult != IdLibrary.TriResult.SUCCESS)
                return true;
            return false;
        }


        public enum TriResult
        {
            SUCCESS = 0,
            NOTFOUND = 1,
            FAIL = 2
        }

        public enum LogDocDepth
        {
            MAX = 0,
            FULL = 1,
            MODERATE = 2,
            MINIMUM = 3
        }

        static public bool WithinLoggerLevel(Logger aLogger, LogLevel aLevel)
        {
            if (aLevel == LogLevel.Trace && aLogger.IsTraceEnabled)
                return true;
            if (aLevel == LogLevel.Debug && aLogger.IsDebugEnabled)
                return true;
            if (aLevel == LogLevel.Info && aLogger.IsInfoEnabled)
                return true;
            if (aLevel == LogLevel.Warn && aLogger.IsWarnEnabled)
                return true;
            // Error counts as within level even when the logger has it disabled; Fatal, Off and
            // any other level fall through to false.
            if (aLevel == LogLevel.Error)
                return true;
            return false;
        }



    }
}
