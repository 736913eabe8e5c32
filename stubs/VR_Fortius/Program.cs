// Stand-in for the trainer's VR software (Imagic/VR_Fortius.exe), which cannot be had here.
// It does not ride anything: it reads the settings that StartVR wrote to the registry
// (HKEY_CURRENT_USER\Software\Tacx\iMagic and ...\iMagic\ScreenSettings), writes them as
// name=value lines to VR_Fortius.txt in the folder of this exe and exits with 0.
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace VR_Fortius {
    /// <summary>
    /// Stand-in der VR-Software
    /// </summary>
    static class Program {
        /// <summary>
        /// Werte unter HKEY_CURRENT_USER\Software\Tacx\iMagic
        /// </summary>
        private static readonly string[] iMagicValues = {
            "Oppo0", "Oppo0Speed", "Oppo1", "Oppo1Speed", "Oppo2", "Oppo2Speed",
            "Oppo3", "Oppo3Speed", "Oppo4", "Oppo4Speed", "OppoCount",
            "LevelFile", "RouteFile", "WindDirection", "WindStrength"
        };

        /// <summary>
        /// Werte unter HKEY_CURRENT_USER\Software\Tacx\iMagic\ScreenSettings
        /// </summary>
        private static readonly string[] screenValues = { "WinResWidth", "WinResHeight", "Windowed" };

        static int Main(string[] args) {
            StringBuilder sb = new StringBuilder();
            readKey(sb, "Software\\Tacx\\iMagic", iMagicValues);
            readKey(sb, "Software\\Tacx\\iMagic\\ScreenSettings", screenValues);

            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            File.WriteAllText(Path.Combine(dir, "VR_Fortius.txt"), sb.ToString());
            return 0;
        }

        /// <summary>
        /// Liest die Werte eines Schlüssels; ein fehlender Wert gibt eine leere Zeile name=
        /// </summary>
        private static void readKey(StringBuilder sb, string keyName, string[] names) {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName);
            foreach(string name in names) {
                object value = key == null ? null : key.GetValue(name);
                sb.Append(name).Append('=').Append(value).Append('\n');
            }
            if(key != null) {
                key.Close();
            }
        }
    }
}
