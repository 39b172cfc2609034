// Stand-in for the host program's logger and its thread-safe list, the two services that every
// configurator takes from the host.
using System;

using Common.Internal;

namespace Host
{
    /// <summary>
    /// Writes one line a call with its level; the text is formatted only when arguments are given.
    /// </summary>
    public class ConsoleLogger : ITextLogger
    {
        public void Error(string format, params object[] args)
        {
            Write("Error", args.Length > 0 ? string.Format(format, args) : format);
        }

        public void Warn(string message)
        {
            Write("Warn", message);
        }

        public void Info(string message)
        {
            Write("Info", message);
        }

        public void Debug(string message)
        {
            Write("Debug", message);
        }

        private static void Write(string level, string message)
        {
            Console.WriteLine("[" + level + "] " + message);
        }
    }

    /// <summary>
    /// The host's list of connected devices. The plug-in only hands it on, so it holds no members.
    /// </summary>
    public class ThreadSafeList<T> : IThreadSafeList<T>
    {
    }
}
