// Stand-in for the trainer software's run-file reader: course data record (block 4020),
// layout see FortiusRunFile.cs.
using System.IO;

namespace TacxRunFile
{
    /// <summary>
    /// Ein Punkt der Strecke: Position x, Höhe y, z und die Winkel alpha, beta
    /// </summary>
    public class FortiusCourseData
    {
        private float x, y, z, alpha, beta;

        internal FortiusCourseData(BinaryReader br)
        {
            this.x = br.ReadSingle();
            this.y = br.ReadSingle();
            this.z = br.ReadSingle();
            this.alpha = br.ReadSingle();
            this.beta = br.ReadSingle();
        }

        public float getCor_x() { return this.x; }
        public float getCor_y() { return this.y; }
        public float getCor_z() { return this.z; }
        public float getAlpha() { return this.alpha; }
        public float getBeta() { return this.beta; }
    }
}
