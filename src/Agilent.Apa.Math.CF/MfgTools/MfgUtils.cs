using System;

namespace Agilent.Apa.MfgTools
{
    /// <summary>
    /// Manufacturing tool helpers used by the math library.
    /// </summary>
    public static class MfgUtils
    {
        /// <summary>
        /// How much text the logging helpers write, from the quietest level up.
        /// </summary>
        public enum LogVerbosityEnum
        {
            /// <summary>
            /// The declaration order matters: WriteTextBasedOnVerbosity compares levels with &lt;=,
            /// so QUIET must stay the lowest.
            /// </summary>
            QUIET,
            DETAIL
        }

        /// <summary>
        /// Writes error messages and verbosity-dependent text to the console.
        /// </summary>
        public static class LoggingUtils
        {
            /// <summary>
            /// The current verbosity: text written at a higher level than this is dropped.
            /// </summary>
            public static LogVerbosityEnum Verbosity = LogVerbosityEnum.QUIET;

            /// <summary>
            /// Writes the function name and the message on one line to standard error.
            /// </summary>
            /// <param name="functionName">Name of the function reporting the error.</param>
            /// <param name="message">The error message.</param>
            public static void logErrorMessage(string functionName, string message)
            {
                // Errors go to standard error whatever the verbosity.
                Console.Error.WriteLine(functionName + ": " + message);
            }

            /// <summary>
            /// Writes the text to standard output when the current verbosity admits the level.
            /// </summary>
            /// <param name="level">The verbosity level of the text.</param>
            /// <param name="text">The text to write.</param>
            public static void WriteTextBasedOnVerbosity(LogVerbosityEnum level, string text)
            {
                // QUIET text is always written. DETAIL text is written only after Verbosity is set
                // to DETAIL.
                if (level <= Verbosity)
                {
                    Console.WriteLine(text);
                }
            }
        }
    }
}
