using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using log4net;
using log4net.Config;
using TacxCourseInfo.NET.Properties;

[assembly: Guid("6c1f4b52-8d3e-4a57-9b0e-2f7d1c9a4e31")]
[assembly: InternalsVisibleTo("TacxCourseInfo.Tests")]

namespace TacxCourseInfo.NET
{
    /// <summary>
    /// Start des Programms
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // Ohne Datenverzeichnis öffnet sich keine Datenbank: es gilt der Vorschlag der DataDir-Seite
            if (string.IsNullOrEmpty(Settings.Default.dataDir))
            {
                Settings.Default.dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Application.ProductName);
            }
            Directory.CreateDirectory(Settings.Default.dataDir);

            // Die Logdatei liegt im Datenverzeichnis (siehe App.config)
            GlobalContext.Properties["dataDir"] = Settings.Default.dataDir;
            XmlConfigurator.Configure();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form_Main());
        }

        /// <summary>
        /// GUID der Assembly, Präfix jedes Schlüssels der Einstellungen in der Datenbank
        /// </summary>
        public static string getAssemblyGUID()
        {
            return ((GuidAttribute)typeof(Program).Assembly.GetCustomAttributes(typeof(GuidAttribute), false)[0]).Value;
        }

        /// <summary>
        /// Version der Assembly, vierteilig (z.B. 1.1.0.0)
        /// </summary>
        public static string getVersion()
        {
            return typeof(Program).Assembly.GetName().Version.ToString();
        }
    }
}
