// Stand-in for the web browser registered under HKEY_CLASSES_ROOT\HTTP\shell\open\command,
// which cannot be had here. It does not show anything: it writes the address it was started
// with to Browser.txt in the folder of this exe and exits with 0.
using System;
using System.IO;

namespace Browser {
    /// <summary>
    /// Stand-in des Webbrowsers
    /// </summary>
    static class Program {
        static int Main(string[] args) {
            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            File.WriteAllText(Path.Combine(dir, "Browser.txt"), string.Join(" ", args) + "\n");
            return 0;
        }
    }
}
