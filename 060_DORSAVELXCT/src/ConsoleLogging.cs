/*
 * Writes colored console output. Every public method funnels into WritePlain, which sets the
 * foreground color for the logging type, writes the text and restores the previous color. Tagged
 * messages get an "XCT: " prefix, while progress dots are untagged so that a run of them stays on
 * the line begun by a Write call.
 */
using System;

namespace DORSAVEL.XCT
{
    public static class ConsoleLogging
    {
        #region WriteLine()

        /// <summary>
        /// The format string goes through string.Format, so literal braces in it must be doubled;
        /// callers with arbitrary text pass it as the argument to "{0}" instead.
        /// </summary>
        public static void WriteLine(string format, ConsoleLoggingType loggingType, params object[] args)
        {
            ConsoleLogging.WriteTagged(string.Format(format, args), loggingType);
            ConsoleLogging.WriteLine();
        }

        #endregion

        #region Write()

        public static void Write(string format, ConsoleLoggingType loggingType, params object[] args)
        {
            ConsoleLogging.WriteTagged(string.Format(format, args), loggingType);
        }

        #endregion

        #region WriteProcessDot()

        public static void WriteProcessDot()
        {
            ConsoleLogging.WritePlain(".", ConsoleLoggingType.Info);
        }

        #endregion

        #region WriteTagged()

        private static void WriteTagged(string message, ConsoleLoggingType loggingType)
        {
            ConsoleLogging.WritePlain(string.Format("XCT: {0}", message), loggingType);
        }

        #endregion

        #region WritePlain()

        private static void WritePlain(string message, ConsoleLoggingType loggingType)
        {
            ConsoleColor foregroundColor = System.Console.ForegroundColor;
            System.Console.ForegroundColor = ConsoleLogging.GetColor(loggingType);
            System.Console.Write(message);
            // Restoring the saved color keeps later output from other writers in its previous
            // color.
            System.Console.ForegroundColor = foregroundColor;
        }

        #region WriteLine

        public static void WriteLine()
        {
            System.Console.WriteLine();
        }

        #endregion

        private static ConsoleColor GetColor(ConsoleLoggingType loggingType)
        {
            switch (loggingType)
            {
                case ConsoleLoggingType.Info:
                    return ConsoleColor.Cyan;

                case ConsoleLoggingType.Warning:
                    return ConsoleColor.Yellow;

                case ConsoleLoggingType.Error:
                    return ConsoleColor.Red;

                // Unlisted logging types fall back to the Info color.
                default:
                    return ConsoleColor.Cyan;
            }
        }

        #endregion
    }
}
