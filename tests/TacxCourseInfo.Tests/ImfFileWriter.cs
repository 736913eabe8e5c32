using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TacxCourseInfo.Tests
{
    /// <summary>
    /// Schreibt .imf Dateien im Layout des Stand-in Readers (stubs/TacxRunFile/FortiusRunFile.cs):
    /// Blöcke 210, 4010, 4020, 4030, 4040; calibration 0, alpha/beta 0.
    /// </summary>
    static class ImfFileWriter
    {
        /// <summary>
        /// Schreibt eine Datei; jeder Punkt ist {x, y (Höhe), z, watt, speed, cadence} und geht
        /// in 4020 (x, y, z) und 4040 (x, y, z und Messwerte) ein.
        /// </summary>
        public static void write(String file, String rider, String team, String course, String region,
            double distance, DateTime date, double duration, int windStrength, int windDirection,
            bool notFinished, IList<float[]> points)
        {
            using (BinaryWriter bw = new BinaryWriter(File.Create(file)))
            {
                bw.Write((short)3000); bw.Write((short)100); bw.Write(5);

                block(bw, 210, 1, 200);
                text(bw, rider); text(bw, team);

                block(bw, 4010, 1, 208);
                text(bw, course); text(bw, region); bw.Write(distance);

                block(bw, 4020, points.Count, 20);
                foreach (float[] p in points) { bw.Write(p[0]); bw.Write(p[1]); bw.Write(p[2]); bw.Write(0f); bw.Write(0f); }

                block(bw, 4030, 1, 40);
                foreach (int v in new int[] { date.Year, date.Month, (int)date.DayOfWeek, date.Day, date.Hour, date.Minute, date.Second, date.Millisecond })
                    bw.Write((ushort)v);
                bw.Write(duration); bw.Write(0f); bw.Write((float)windStrength); bw.Write((float)windDirection);
                bw.Write(notFinished ? 1u : 0u);

                block(bw, 4040, points.Count, 32);
                foreach (float[] p in points)
                {
                    bw.Write(p[0]); bw.Write(p[1]); bw.Write(p[2]); bw.Write(0f); bw.Write(0f);
                    bw.Write(p[3]); bw.Write(p[4]); bw.Write(p[5]);
                }
            }
        }

        private static void block(BinaryWriter bw, int fingerprint, int count, int size)
        {
            bw.Write((short)fingerprint); bw.Write((short)100); bw.Write(count); bw.Write(size);
        }

        // char[50] UTF-16, mit Nullen aufgefüllt
        private static void text(BinaryWriter bw, String s)
        {
            byte[] b = new byte[100];
            Encoding.Unicode.GetBytes(s, 0, Math.Min(s.Length, 50), b, 0);
            bw.Write(b);
        }
    }
}
