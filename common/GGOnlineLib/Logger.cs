using System;
using System.Diagnostics;
using System.IO;

namespace GGOnlineLib.Logger
{
    /// <summary>
    /// Writes timestamped lines to debug output and to log\&lt;logger name&gt;.log under the
    /// current directory. ShowDebug writes only while _Debug is on; ShowError always writes.
    /// </summary>
    public static class Logger
    {
        public static bool _Debug;
        public const string debuglogger = "debug", defaultlogger = "default";
        private static readonly object sync = new object();

        public static void ShowDebug(object message, string logger)
        {
            if (_Debug) Write(message, logger);
        }

        public static void ShowError(Exception ex, string logger)
        {
            Write(ex, logger);
        }

        private static void Write(object message, string logger)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message;
            Debug.WriteLine(line);
            lock (sync)
            {
                try
                {
                    Directory.CreateDirectory("log");
                    File.AppendAllText(Path.Combine("log", logger + ".log"), line + Environment.NewLine);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }
    }
}
