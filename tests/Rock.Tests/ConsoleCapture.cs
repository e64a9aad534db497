/*
 * Redirect Console.Out, Console.Error or both into a single StringWriter while an action runs, and
 * return what was written. Both streams are saved and restored in finally, so a throwing action
 * still leaves the console as it was.
 */
using System;
using System.IO;

namespace Rock.Tests
{
    /// <summary>Collects what the engine logs while the action runs: messages and warnings go to Console.Out, errors and exceptions to Console.Error.</summary>
    internal static class ConsoleCapture
    {
        public static string Output(Action action) => Of(action, true, false);

        public static string Errors(Action action) => Of(action, false, true);

        public static string All(Action action) => Of(action, true, true);

        private static string Of(Action action, bool output, bool errors)
        {
            var writer = new StringWriter();
            var (previousOut, previousError) = (Console.Out, Console.Error);
            if (output)
            {
                Console.SetOut(writer);
            }
            if (errors)
            {
                Console.SetError(writer);
            }
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(previousOut);
                Console.SetError(previousError);
            }
            // With All, output and errors interleave in one string in the order they were written.
            return writer.ToString();
        }
    }
}
