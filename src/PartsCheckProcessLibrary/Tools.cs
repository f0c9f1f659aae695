/*
 * Holds the shared settings and the logger. Config.read copies four appSettings values into static
 * fields that the processor and the logger read directly. Until read runs, or code assigns the
 * fields itself as the tests do, they stay null. Debug.writeLine formats one line and sends it to
 * both the console and the log file.
 */
using System;
using System.Configuration;
using System.IO;

namespace PartsCheckProcessLibrary
{
    public class Tools
    {
        public enum ErrorLevel { Major, AppCrash }

        public enum ErrorType { General }

        public class Config
        {
            public static string RequestFolder;
            public static string ResultFolder;
            public static string PartsFile;
            public static string LogFile;

            public static void read()
            {
                RequestFolder = ConfigurationManager.AppSettings["RequestFolder"];
                ResultFolder = ConfigurationManager.AppSettings["ResultFolder"];
                PartsFile = ConfigurationManager.AppSettings["PartsFile"];
                LogFile = ConfigurationManager.AppSettings["LogFile"];
            }
        }

        public class Debug
        {
            /// <summary>
            /// The lock keeps lines from concurrent callers from interleaving in the console or the
            /// file.
            /// </summary>
            private static readonly object logLock = new object();

            public static void writeLine(string message, ErrorLevel level, ErrorType type = ErrorType.General, Exception exception = null)
            {
                // The result is local time, then the enum names, then the message, for example a
                // timestamp followed by "Major General Checked r1.txt".
                string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + level + " " + type + " " + message;
                if (exception != null)
                    line += " " + exception;

                lock (logLock)
                {
                    Console.WriteLine(line);
                    // AppendAllText creates the log file if it does not exist yet.
                    File.AppendAllText(Config.LogFile, line + Environment.NewLine);
                }
            }
        }
    }
}
