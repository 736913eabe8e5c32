// Stand-in for the trainer software's run-file reader: ride information record (block 4030),
// layout see FortiusRunFile.cs.
using System;
using System.IO;

namespace TacxRunFile
{
    /// <summary>
    /// Fahrtinfo: Datum, Dauer in Sekunden, Kalibrierung, Wind, nicht-beendet-Kennzeichen
    /// </summary>
    public class FortiusRideInfo
    {
        private DateTime dateTime;
        private double duration;
        private float calibration;
        private float windStrength;
        private float windDirection;
        private bool notFinished;

        internal FortiusRideInfo(BinaryReader br)
        {
            // Jahr, Monat, Wochentag, Tag, Stunde, Minute, Sekunde, Millisekunde
            int year = br.ReadUInt16();
            int month = br.ReadUInt16();
            br.ReadUInt16(); // day of week, follows from the date
            int day = br.ReadUInt16();
            int hour = br.ReadUInt16();
            int minute = br.ReadUInt16();
            int second = br.ReadUInt16();
            int millisecond = br.ReadUInt16();
            this.dateTime = new DateTime(year, month, day, hour, minute, second, millisecond);
            this.duration = br.ReadDouble();
            this.calibration = br.ReadSingle();
            this.windStrength = br.ReadSingle();
            this.windDirection = br.ReadSingle();
            this.notFinished = br.ReadUInt32() != 0;
        }

        public DateTime getDateTime() { return this.dateTime; }
        public double getDuration() { return this.duration; }
        public float getCalibration() { return this.calibration; }
        public float getWindStrength() { return this.windStrength; }
        public float getWindDirection() { return this.windDirection; }
        public bool getNotFinished() { return this.notFinished; }
    }
}
