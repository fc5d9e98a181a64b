/*
 * Writes timestamped lines of the form date:program:text, each followed by a blank line, into log
 * files in the directory of the assembly that contains SysLog. The path is worked out again on
 * every call, and the file is opened for append and closed right after writing. Any exception is
 * swallowed, so logging never breaks the caller.
 */
using System;
using System.IO;
using System.Reflection;

namespace SyriLix
{
    /// <summary>
    /// Static logger: output always goes to the console and SyriLix.log, while debug writes only
    /// to SyriLixDebug.log when Debug is set.
    /// </summary>
    public sealed class SysLog
    {
        /// <summary>
        /// Public static field, true by default, so debug output stays on unless something sets it
        /// false, such as setDebug(false).
        /// </summary>
        public static bool Debug = true;

        // Skapar aktuell datum och tid på formen 2008-01-25 07:27:00Z
        private static String getDate()
        {
            DateTime dateValue = DateTime.Now;
            // The "u" format does not convert to UTC, so the trailing Z is attached to local time.
            return String.Format("{0:u}", dateValue);
        }

        public static void output(String program, String text)
        {
            try
            {
                // CodeBase is a URI, so it goes through Uri.LocalPath to get a file system path
                // before the directory is taken.
                Uri uri = new Uri(Assembly.GetAssembly(typeof(SysLog)).CodeBase);
                String localPathUri = Path.GetDirectoryName(uri.LocalPath);
                String file = localPathUri + Path.DirectorySeparatorChar + "SyriLix.log";
                String output = getDate() + ":" + program + ":" + text;
                Console.Out.WriteLine(output);
                // The blank line after each entry matches the one written to the file below.
                Console.Out.WriteLine();

                // Appendera logg i loggfilen
                StreamWriter w = new StreamWriter(file, true);
                w.WriteLine(output);
                w.WriteLine();
                w.Close();
            }
            catch (Exception)
            {
            }

        }

        public static void debug(String program, String text)
        {
            try
            {
                if (Debug)
                {
                    Uri uri = new Uri(Assembly.GetAssembly(typeof(SysLog)).CodeBase);
                    String localPathUri = Path.GetDirectoryName(uri.LocalPath);
                    String file = localPathUri + Path.DirectorySeparatorChar + "SyriLixDebug.log";
                    String output = getDate() + ":" + program + ":" + text;
                    // Appendera logg i loggfilen
                    StreamWriter w = new StreamWriter(file, true);
                    w.WriteLine(output);
                    w.WriteLine();
                    w.Close();
                }
            }
            catch (Exception)
            {
            }

        }

    }
}
