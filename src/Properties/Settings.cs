/*
 * Holds two user-scoped settings, Language and dataDir, each defaulting to an empty string, behind
 * one shared synchronized instance; Program fills an empty dataDir before logging starts.
 */
using System.Configuration;

namespace TacxCourseInfo.NET.Properties
{
    /// <summary>
    /// Benutzereinstellungen: Sprache und Datenverzeichnis
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so several threads can use it.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Language
        {
            // The indexer key must equal the property name, under which the base class stores the
            // value.
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string dataDir
        {
            get { return (string)this["dataDir"]; }
            set { this["dataDir"] = value; }
        }
    }
}
