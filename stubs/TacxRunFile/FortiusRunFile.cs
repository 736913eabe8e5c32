// Stand-in for the trainer software's run-file reader (TacxRunFile), which cannot be had here.
// It reads the .imf layout below; the tests (ImfFileWriter) write their files the same way.
//
// All numbers little-endian; text = fixed-length UTF-16 char array, padded with zeros.
//   Header (8 bytes):   Int16 file fingerprint, Int16 version, Int32 number of blocks
//   Block info (12):    Int16 block fingerprint, Int16 block version, Int32 record count,
//                       Int32 record size; then count x size bytes of records.
//                       Unknown blocks (e.g. 110, 120) are skipped by count x size.
//   210  rider info   (200 bytes): char[50] rider name, char[50] team
//   4010 general info (208 bytes): char[50] course name, char[50] terrain (region),
//                                  Double course distance [m]
//   4020 course data  (20 bytes):  Single x, Single y (height [m]), Single z, Single alpha, Single beta
//   4030 ride info    (40 bytes):  UInt16 x 8 date (year, month, day of week, day, hour, minute,
//                                  second, millisecond), Double duration [s], Single calibration,
//                                  Single wind strength (0, 12, 24, 36), Single wind direction [deg],
//                                  UInt32 not finished (0 = completed, 1 = not completed)
//   4040 ride data    (32 bytes):  Single x, y, z, alpha, beta (as 4020), then the rider's measured
//                                  values: Single watt, Single speed [km/h], Single cadence [rpm]
// A record longer than the fields above is read in full; the rest of it is ignored.
//
// Pilot and run averages are both the mean over all 4040 records of the file: in a pilot route
// file these are the pilot's ride, in a run file the rider's ride. Climb (getSumIncrease) and
// descent (getSumDecrease) are the sums of the rises and of the falls of y from one 4020 record
// to the next; both are given as positive metres.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TacxRunFile
{
    /// <summary>
    /// Eine .imf Datei der VR Software: liest alle Blöcke auf einmal und gibt die Datensätze
    /// über Cursor heraus (getNext... liefert null nach dem letzten Datensatz).
    /// </summary>
    public class FortiusRunFile
    {
        private String path;

        private List<FortiusRiderInfo> riderInfos = new List<FortiusRiderInfo>();
        private List<FortiusGeneralInfo> generalInfos = new List<FortiusGeneralInfo>();
        private List<FortiusCourseData> courseData = new List<FortiusCourseData>();
        private List<FortiusRideInfo> rideInfos = new List<FortiusRideInfo>();
        private List<FortiusRideData> rideData = new List<FortiusRideData>();

        private int riderInfoPos = 0;
        private int courseDataPos = 0;
        private int rideInfoPos = 0;
        private int rideDataPos = 0;

        /// <summary>
        /// Liest Header und alle Blöcke; unbekannte Blöcke werden übersprungen
        /// </summary>
        /// <param name="br">Reader auf der Datei</param>
        public void readFromFile(BinaryReader br)
        {
            br.ReadInt16();     // file fingerprint
            br.ReadInt16();     // version
            int blocks = br.ReadInt32();

            for (int b = 0; b < blocks; b++)
            {
                short fingerprint = br.ReadInt16();
                br.ReadInt16(); // block version
                int count = br.ReadInt32();
                int size = br.ReadInt32();

                for (int r = 0; r < count; r++)
                {
                    byte[] record = br.ReadBytes(size);
                    BinaryReader rr = new BinaryReader(new MemoryStream(record));
                    switch (fingerprint)
                    {
                        case 210: riderInfos.Add(new FortiusRiderInfo(rr)); break;
                        case 4010: generalInfos.Add(new FortiusGeneralInfo(rr)); break;
                        case 4020: courseData.Add(new FortiusCourseData(rr)); break;
                        case 4030: rideInfos.Add(new FortiusRideInfo(rr)); break;
                        case 4040: rideData.Add(new FortiusRideData(rr)); break;
                        default: break; // unknown block: skipped
                    }
                }
            }
        }

        /// <summary>
        /// Liest einen Text fester Länge (UTF-16, mit Nullen aufgefüllt)
        /// </summary>
        internal static String readText(BinaryReader br, int chars)
        {
            String s = Encoding.Unicode.GetString(br.ReadBytes(chars * 2));
            int end = s.IndexOf('\0');
            return end < 0 ? s : s.Substring(0, end);
        }

        public void setPath(String path)
        {
            this.path = path;
        }

        public String getPath()
        {
            return this.path;
        }

        public FortiusRideInfo getNextRideInfo()
        {
            return rideInfoPos < rideInfos.Count ? rideInfos[rideInfoPos++] : null;
        }

        public FortiusRiderInfo getNextRiderInfo()
        {
            return riderInfoPos < riderInfos.Count ? riderInfos[riderInfoPos++] : null;
        }

        /// <summary>
        /// Allgemeine Infos (immer der erste Datensatz, bewegt keinen Cursor)
        /// </summary>
        public FortiusGeneralInfo getGeneralInfo()
        {
            return generalInfos.Count > 0 ? generalInfos[0] : null;
        }

        public FortiusCourseData getNextCourseData()
        {
            return courseDataPos < courseData.Count ? courseData[courseDataPos++] : null;
        }

        public FortiusRideData getNextRideData()
        {
            return rideDataPos < rideData.Count ? rideData[rideDataPos++] : null;
        }

        /// <summary>
        /// Mittelwert eines Messwerts über alle Ride-Data-Datensätze (0 ohne Datensätze)
        /// </summary>
        private float average(Func<FortiusRideData, float> value)
        {
            if (rideData.Count == 0) return 0;
            double sum = 0;
            foreach (FortiusRideData rd in rideData) sum += value(rd);
            return (float)(sum / rideData.Count);
        }

        public float getAvgWattPilot() { return average(rd => rd.watt); }
        public float getAvgWattRun() { return average(rd => rd.watt); }
        public float getAvgSpeedPilot() { return average(rd => rd.speed); }
        public float getAvgSpeedRun() { return average(rd => rd.speed); }
        public float getAvgCadencePilot() { return average(rd => rd.cadence); }
        public float getAvgCadenceRun() { return average(rd => rd.cadence); }

        /// <summary>
        /// Summe der Anstiege der Höhe (y) über die Streckenpunkte
        /// </summary>
        public double getSumIncrease()
        {
            double sum = 0;
            for (int i = 1; i < courseData.Count; i++)
            {
                double d = courseData[i].getCor_y() - courseData[i - 1].getCor_y();
                if (d > 0) sum += d;
            }
            return sum;
        }

        /// <summary>
        /// Summe der Abstiege der Höhe (y) über die Streckenpunkte, als positive Zahl
        /// </summary>
        public double getSumDecrease()
        {
            double sum = 0;
            for (int i = 1; i < courseData.Count; i++)
            {
                double d = courseData[i].getCor_y() - courseData[i - 1].getCor_y();
                if (d < 0) sum -= d;
            }
            return sum;
        }
    }
}
