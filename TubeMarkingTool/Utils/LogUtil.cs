using System;

namespace Utils
{
    public static class LogUtil
    {
        /// <summary>
        /// Writes the message with the time as one line to standard error.
        /// </summary>
        public static void Debug(string message)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + message);
        }
    }
}
