using System;

namespace TacxCourseInfo.NET
{
    /// <summary>
    /// A team record holding a database id and a name; both are fixed after construction.
    /// </summary>
    public class Team
    {
        private int id;
        private String name;

        public Team(int id, String name)
        {
            setId(id);
            setName(name);
        }
        
        /// <summary>
        /// Setzt die ID des Teams
        /// </summary>
        /// <param name="id"></param>
        private void setId(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Erhält die ID des Teams
        /// </summary>
        /// <returns></returns>
        public int getId()
        {
            return this.id;
        }

        /// <summary>
        /// Setzt den Namen des teams
        /// </summary>
        /// <param name="name"></param>
        private void setName(String name)
        {
            this.name = name;
        }

        /// <summary>
        /// Erhält den Namen des Teams
        /// </summary>
        /// <returns></returns>
        public String getName()
        {
            return this.name;
        }
    }
}
