// Stand-in for the trainer software's run-file reader: general information record (block 4010),
// layout see FortiusRunFile.cs.
using System;
using System.IO;

namespace TacxRunFile
{
    /// <summary>
    /// Allgemeine Infos: Streckenname, Gebiet (Terrain), Streckenlänge in Metern
    /// </summary>
    public class FortiusGeneralInfo
    {
        private String courseName;
        private String terrain;
        private double courseDistance;

        internal FortiusGeneralInfo(BinaryReader br)
        {
            this.courseName = FortiusRunFile.readText(br, 50);
            this.terrain = FortiusRunFile.readText(br, 50);
            this.courseDistance = br.ReadDouble();
        }

        public String getCourseNameString()
        {
            return this.courseName;
        }

        public String getTerrainString()
        {
            return this.terrain;
        }

        public double getCourseDistance()
        {
            return this.courseDistance;
        }
    }
}
