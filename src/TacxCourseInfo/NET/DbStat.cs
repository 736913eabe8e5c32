namespace TacxCourseInfo.NET
{
	/// <summary>
	/// enthält alle statistischen Einträge der DB in readonly fields...nice to have
	/// </summary>
	public class DbStat
	{
		/// <summary>
		/// Anzahl der Resultsets
		/// </summary>
		public readonly int countRun;
		/// <summary>
		/// Anzahl der Pilotrouten
		/// </summary>
		public readonly int countCourse;
		/// <summary>
		/// Anzahl der Teams
		/// </summary>
		public readonly int countTeam;
		/// <summary>
		/// Anzahl der Fahrer
		/// </summary>
		public readonly int countRider;
		/// <summary>
		/// Anzahl der Terrains
		/// </summary>
		public readonly int countTerrain;

		/// <summary>
		/// Instanziierung
		/// </summary>
		/// <param name="countRun">Anzahl Resultsets</param>
		/// <param name="countCourse">Anzahl Pilotroutenen</param>
		/// <param name="countTeam">Anzahl Teams</param>
		/// <param name="countRider">Anzahl Fahrer</param>
		/// <param name="countTerrain">Anzahl Terrains</param>
		public DbStat(int countRun, int countCourse, int countTeam, int countRider, int countTerrain)
		{
			// Counts are taken as given with no range check. The object is a snapshot and does not
			// follow later database changes.
			this.countRun = countRun;
			this.countCourse = countCourse;
			this.countTeam = countTeam;
			this.countRider = countRider;
			this.countTerrain = countTerrain;

		}

	}
}
