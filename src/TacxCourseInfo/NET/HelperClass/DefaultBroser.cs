using System;
using Microsoft.Win32;

namespace TacxCourseInfo.NET.HelperClass
{
    static class DefaultBroser
    {
        /// <summary>
        /// Liefert den Pfad zum Default Browser. (in der Registry wird dazu ein Eintrag gesucht
        /// </summary>
        /// <returns></returns>
        public static string get()
        {
            // Stays empty when the registry key is absent.
            string result = string.Empty;
            RegistryKey key = null;

            try
            {
                key = Registry.ClassesRoot.OpenSubKey("HTTP\\shell\\open\\command");
                if (key != null)
                {
                    // The key's default value holds the open command. It is lowercased so the
                    // ".exe" search ignores case.
                    result = key.GetValue(null, string.Empty).ToString().ToLower();
                }
                // A command such as "\"c:\b\x.exe\" -url" is cut after ".exe", and an opening
                // quote is dropped, giving c:\b\x.exe.
                if (!result.EndsWith("exe") && result.LastIndexOf(".exe") >= 0)
                {
             // remove arguments
                    result = result.Substring(0, result.LastIndexOf(".exe") + 4);
                    result = result.TrimStart('"');
                }
            }
            finally
            {
                if (key != null) key.Close();
            }
            return result;
        }
    } 
}
