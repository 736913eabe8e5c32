using System;
using System.Collections.Generic;
using System.IO;
namespace TacxCourseInfo.NET.HelperClass
{
    public static class Language
    {
		/// <summary>
		/// gibt alle verfügbaren Sprachen = Ordner im Install-Verzeichnis aus
		/// </summary>
		/// <returns></returns>
		public static string [] getAvailableLanguages()
		{
			List<string> lang = new List<string>();
			// Every subfolder counts, whatever its name. The text after the last backslash is
			// taken as the culture, for example a folder ending in de-DE gives deutsch.
			foreach (string s in Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory))
			{
				lang.Add(translateCultureToLanguage(s.Substring(s.LastIndexOf('\\') + 1)));
			}
			return lang.ToArray();
		}

		/// <summary>
		/// Wechselt die Sprache auf language.
		/// Dabei wird die Assembly Resourcemanager auf die entsprechende Sprache umgebogen.
		/// </summary>
		/// <param name="language"></param>
		public static void changeLanguage(string language)
		{
			// Only the UI culture of the calling thread changes. Number and date formatting are
			// left as they were.
			System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(translateLanguageToCulture(language));
		}
		/// <summary>
		/// Wandelt einen gegebene Sprache in die zugehörige Culture (cultureinfo) um
		/// </summary>
		/// <param name="language"></param>
		/// <returns>en-US, de-DE...</returns>
		public static string translateLanguageToCulture(string language)
		{
			// Names matched here must equal those from translateCultureToLanguage, because the
			// combo box passes those strings back. Any other name selects en-US.
			switch (language)
			{
				case "deutsch":			return "de-DE";
				case "enlish":			return "en-US";
				case "française":	    return "fr";
				case "italiano":	    return "it";
				case "español":         return "es";
				default:                return "en-US";
			}
			
		}
		/// <summary>
		/// Wandelt eine gegebene Culture (cultureinfo) in die zugehöige Sprache um
		/// </summary>
		/// <param name="culture">en-US, de-DE...</param>
		/// <returns>deutsch, español, english...</returns>
		public static string translateCultureToLanguage(string culture)
		{
			switch (culture)
			{
				case "de-DE": return "deutsch";
				case "en-US": return "enlish";
				case "fr": return "française";
				case "it": return "italiano";
				case "es": return "español";
				default: return "english";
			}
		}

		/// <summary>
		/// Primärsprache des Betriebssystems
		/// </summary>
		/// <returns>akutell im System eingestellte Primärsprache</returns>
		public static string getDefaultCulture()
		{
			// Returns the full culture name, which may carry a region not handled in
			// translateCultureToLanguage. Such names fall to its default.
			return System.Globalization.CultureInfo.CurrentCulture.Name;
		}

		
	}
}
