using System.Windows.Forms;
using TacxCourseInfo.NET.HelperClass;

namespace TacxCourseInfo.NET
{
	/// <summary>
	/// Liste der imf Files im TacxCourseInfo.NET Format
	/// </summary>
	public class ImfList
	{
		/// <summary>
		/// Ort der Dateien
		/// </summary>
		public readonly string path;
		/// <summary>
		/// Typ der Dateien
		/// </summary>
		public Course.CourseType type;

		/// <summary>
		/// Aufnahme der Dateien und Typen in Global
		/// </summary>
		/// <param name="_path">Ort der imf files</param>
		/// <param name="_type">Typ der Dateien</param>
		public ImfList(string _path, Course.CourseType _type)
		{//im konstruktor werden keine Fehler abgefangen, da wir nur fertige Listen übernehmen
			// No checks are made here, so a null path is stored as passed. The path is readonly,
			// but type can still be changed afterwards.
			path = _path;
			type = _type;
		}
	}
}
