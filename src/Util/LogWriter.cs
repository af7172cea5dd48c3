using System;
using System.IO;

namespace GALSATOR.ET.UM.UM001.Util
{
    /// <summary>
    /// Appends timestamped lines to Log/UM001_yyyyMMdd.log under the working folder; callbacks
    /// write from several threads, so each write holds one lock.
    /// </summary>
    class LogWriter
    {
        private static readonly object logLock = new object();

        public static void LogWrite(string message)
        {
            write("", message);
        }

        public static void DebugLogWrite(string message)
        {
            write("[DEBUG] ", message);
        }

        private static void write(string prefix, string message)
        {
            try
            {
                lock (logLock)
                {
                    Directory.CreateDirectory("Log");
                    string path = Path.Combine("Log", "UM001_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                    File.AppendAllText(path, DateTime.Now.ToString("HH:mm:ss.fff ") + prefix + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
