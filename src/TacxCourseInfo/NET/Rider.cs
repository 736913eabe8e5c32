using System;

namespace TacxCourseInfo.NET
{
    /// <summary>
    /// A rider record with a database id, a name and an optional team.
    /// </summary>
    public class Rider
    {        
        private int id;
        private String name;

        /// <summary>
        /// Das Team des Fahrers
        /// </summary>
        private Team team;

        /// <summary>
        /// The team may be null for a rider without a team.
        /// </summary>
        public Rider(int id, String name, Team team)
        {
            setId(id);
            setName(name);
            setTeam(team);
        }

        /// <summary>
        /// Setzt das Team des Fahrers
        /// </summary>
        /// <param name="team"></param>
        public void setTeam(Team team)
        {
            this.team = team;
        }

        /// <summary>
        /// Setzt den Namen des Fahrers
        /// </summary>
        /// <param name="name"></param>
        private void setName(String name)
        {
            this.name = name;
        }

        /// <summary>
        /// Setzt die ID des Fahrers
        /// </summary>
        /// <param name="id"></param>
        private void setId(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Erhält die ID des Fahrers
        /// </summary>
        /// <returns></returns>
        public int getId()
        {
            return this.id;
        }

        /// <summary>
        /// Erhält den Namen des Fahrers
        /// </summary>
        /// <returns></returns>
        public String getName()
        {
            return this.name;
        }

        /// <summary>
        /// Erhält das Team des Fahrers
        /// Kann auch null sein
        /// </summary>
        /// <returns></returns>
        public Team getTeam()
        {
            return this.team;
        }
    }
}
