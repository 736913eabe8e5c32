/*
 * Reads and writes the UI language kept in application settings and maps between the two supported
 * display names and their culture codes. changeCulture asks the user to confirm through a
 * localized message box, saves the culture code, starts a new copy of the executable and kills the
 * current process, so the new language applies only after restart. Localized texts come from a
 * ResourceManager over the main form's assembly.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Globalization;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using TacxCourseInfo.NET.Properties;

namespace TacxCourseInfo.NET.HelperClass
{
    static class Language
    {
        /// <summary>
        /// The base name must match the embedded resource name; otherwise GetString throws
        /// MissingManifestResourceException.
        /// </summary>
        static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);

        /*************************************************
		 * Read the language from settings 
		 *************************************************/
		public static String get()
		{
			return Settings.Default.Language;
		}

		/*************************************************
		 * Write the language to settings 
		 *************************************************/
		public static void set(String language)
		{
			// Stores the value as given; changeCulture instead stores a culture code in the same
			// setting.
			Settings.Default.Language = language;
			Settings.Default.Save();
		}

        /*************************************************
		 * returns availabe languages 
		 *************************************************/
        public static String[] getAvailableLanguages()
        {
            // Index-aligned with getAvailableCutrures: Deutsch matches de, English matches en.
            return (new String[] { "Deutsch", "English" });
        }

		public static String[] getAvailableCutrures()
		{
            return (new String[] { "de", "en" });
		}

		public static String getDefaultLanguage()
		{
			return "English";
		}

		public static String getDefaultCulture()
		{
			return "en";
		}

        /*************************************************
		 * translate a culture to a lnguage 
		 *************************************************/
		public static String translateCultureToLanguage(String culture)
		{
			// An unknown or null culture matches no case and yields an empty string, e.g. "fr"
			// gives "".
			String language = String.Empty;

			switch (culture)
			{
				case "en":
					{
						language = "English";
						break;
					}
				case "de":
					{
						language = "Deutsch";
						break;
					}
			}

			return language;
		}

		/*************************************************
		 * translate a language to a culture
		 *************************************************/
		public static String translateLanguageToCulture(String language)
		{
			// An unrecognised name yields an empty string, which changeCulture would still save.
			String culture = String.Empty;

			switch (language)
			{
				case "English":
					{
						culture = "en";
						break;
					}
				case "Deutsch":
					{
						culture = "de";
						break;
					}
			}

			return culture;
		}

        /*************************************************
		 * change to new language 
		 *************************************************/

		public static void changeLanguage(String language)
		{
			changeCulture(translateLanguageToCulture(language));
		}

		/*************************************************
		 * change to new culture 
		 *************************************************/

        public static void changeCulture(String culture)
		{
            DialogResult res = MessageBox.Show(resManager.GetString("s0114"), resManager.GetString("s0057"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);

			// Cancel leaves the settings unchanged and the program keeps running.
			if (res == DialogResult.OK)
			{
                Settings.Default.Language = culture;
                // Saved before the restart so the new process reads the new culture on startup.
                Settings.Default.Save();
				ProcessStartInfo pInfo = new ProcessStartInfo();

				pInfo.FileName = Application.ExecutablePath;
				Process.Start(pInfo);
				// Kill ends this process at once, skipping normal shutdown; the settings were
				// already saved above.
				Process.GetCurrentProcess().Kill();
			}
		}

		/*************************************************
		 * determine the langauge from the OS
		 *************************************************/
		public static String getWindowsLanguage()
		{
			// Parent of a specific culture is its neutral culture, e.g. de-DE gives "de"; for the
			// invariant culture the result is an empty string.
			return System.Globalization.CultureInfo.CurrentCulture.Parent.ToString();
		}
    }
}
