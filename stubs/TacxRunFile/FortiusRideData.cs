// Stand-in for the trainer software's run-file reader: ride data record (block 4040),
// layout see FortiusRunFile.cs.
using System.IO;

namespace TacxRunFile
{
    /// <summary>
    /// Ein Punkt der Fahrt: Position wie FortiusCourseData plus die Messwerte des Fahrers
    /// (Watt, km/h, Trittfrequenz), aus denen FortiusRunFile die Mittelwerte bildet
    /// </summary>
    public class FortiusRideData
    {
        private float x, y, z, alpha, beta;
        internal float watt, speed, cadence;

        internal FortiusRideData(BinaryReader br)
        {
            this.x = br.ReadSingle();
            this.y = br.ReadSingle();
            this.z = br.ReadSingle();
            this.alpha = br.ReadSingle();
            this.beta = br.ReadSingle();
            this.watt = br.ReadSingle();
            this.speed = br.ReadSingle();
            this.cadence = br.ReadSingle();
        }

        public float getCor_x() { return this.x; }
        public float getCor_y() { return this.y; }
        public float getCor_z() { return this.z; }
        public float getAlpha() { return this.alpha; }
        public float getBeta() { return this.beta; }
    }
}
