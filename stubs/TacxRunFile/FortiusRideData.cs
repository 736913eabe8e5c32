// Stand-in for the trainer software's run-file reader: ride data record (block 4040),
// layout see FortiusRunFile.cs.
using System.IO;

namespace TacxRunFile
{
    /// <summary>
    /// Ein Punkt der Fahrt: Position wie FortiusCourseData plus die Messwerte des Fahrers
    /// (Watt, km/h, Trittfrequenz), aus denen FortiusRunFile die Mittelwerte bildet
    /// </summary>
    public class FortiusRideData : FortiusCourseData
    {
        internal float watt, speed, cadence;

        internal FortiusRideData(BinaryReader br) : base(br)
        {
            this.watt = br.ReadSingle();
            this.speed = br.ReadSingle();
            this.cadence = br.ReadSingle();
        }
    }
}
