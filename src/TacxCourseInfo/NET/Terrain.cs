using System;

namespace TacxCourseInfo.NET
{
    /// <summary>
    /// A terrain record holding a database id and a name; both are fixed after construction.
    /// </summary>
    public class Terrain
    {
        private int id;
        private String name;

        public Terrain(int id, String name)
        {
            setId(id);
            setName(name);
        }

        /// <summary>
        /// Setzt die ID des Terrains
        /// </summary>
        /// <param name="id"></param>
        private void setId(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// Erhält die ID des Terrains
        /// </summary>
        /// <returns></returns>
        public int getId()
        {
            return this.id;
        }

        /// <summary>
        /// Setzt den Namen des Terrains
        /// </summary>
        /// <param name="name"></param>
        private void setName(String name)
        {
            this.name = name;
        }

        /// <summary>
        /// Erhält den Namen des Terrains
        /// </summary>
        /// <returns></returns>
        public String getName()
        {
            return this.name;
        }
    }
}
