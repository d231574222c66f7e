using System;
using System.IO;
using Microsoft.Win32;

namespace Utils
{
    public static class RegEditUtil
    {
        /// <summary>
        /// Associates the extension with the program beside this tool under HKEY_CLASSES_ROOT.
        /// Returns false, after logging why, when the registry can't be written.
        /// </summary>
        public static bool SetClassesRoot(string programName, string extension)
        {
            try
            {
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("." + extension))
                {
                    key.SetValue("", programName);
                }
                string exePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, programName + ".exe");
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(programName + @"\shell\open\command"))
                {
                    key.SetValue("", "\"" + exePath + "\" \"%1\"");
                }
                return true;
            }
            catch (Exception ex)
            {
                LogUtil.Debug("SetClassesRoot ." + extension + " failed: " + ex.Message);
                return false;
            }
        }
    }
}
