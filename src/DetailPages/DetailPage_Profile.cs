/*
 * Draws the elevation profile of the selected pilot route as a red line chart that fills the
 * panel. The constructor sets up one chart area and one series, both named profile. When the base
 * class reports a new route, newPilotroute reads that route's run file and keeps only some of its
 * course records, using a step derived from screen width and course distance. It spreads the kept
 * heights evenly over the course distance and fits the Y axis around them.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Generic;
using System.Drawing;

namespace TacxCourseInfo.NET.DetailPages
{
    class DetailPage_Profile : TacxCourseInfo.NET.Abstract.DetailPage
    {
        /// <summary>
        /// Created once with the page and reused; each new route clears its points instead of
        /// rebuilding the chart.
        /// </summary>
        private Chart chartProfile = new Chart();

        /// <summary>
        /// Konstruktor initialisiert das chart
        /// Zeichnet allerdings nicht
        /// </summary>
        public DetailPage_Profile()
        {
            this.Dock = DockStyle.Fill;
            ((System.ComponentModel.ISupportInitialize)(this.chartProfile)).BeginInit();
            this.chartProfile.Name = "chartProfile";

            this.chartProfile.Dock = DockStyle.Fill;
            this.Controls.Add(this.chartProfile);

            this.chartProfile.ChartAreas.Add("profile");
            this.chartProfile.ChartAreas["profile"].AxisX.Minimum = 0;
            this.chartProfile.ChartAreas["profile"].AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
            this.chartProfile.ChartAreas["profile"].AxisX.MajorGrid.Enabled = false;
            this.chartProfile.ChartAreas["profile"].AxisY.MajorGrid.Enabled = false;

            this.chartProfile.Series.Add("profile");
            this.chartProfile.Series["profile"].ChartType = SeriesChartType.Line;
            this.chartProfile.Series["profile"].Color = Color.Red;

            ((System.ComponentModel.ISupportInitialize)(this.chartProfile)).EndInit();
        }

        /// <summary>
        /// Zeichnet das Höhenprofil der neuen Pilotroute
        /// </summary>
        public override void newPilotroute()
        {
            TacxCourseInfo.NET.Abstract.DetailPage.log.Debug("Neue Pilotroute (DetailPage_Profile): " + pilotroute.getTerrain().getName() + ", " + pilotroute.getName());

            this.chartProfile.Series["profile"].Points.Clear();

            TacxRunFile.FortiusRunFile runFile = new TacxRunFile.FortiusRunFile();
            System.IO.FileStream fs = null;
            System.IO.BinaryReader br = null;
            try
            {
                String path = this.pilotroute.getPath() + "\\" + this.pilotroute.getFile();
                fs = System.IO.File.OpenRead(path);
                // Strings are decoded as Unicode. Read errors are logged and not rethrown, so the
                // method carries on with whatever runFile holds.
                br = new System.IO.BinaryReader(fs, System.Text.Encoding.Unicode);
                runFile.readFromFile(br);
            }
            catch (Exception e)
            {
                TacxCourseInfo.NET.Abstract.DetailPage.log.Error(e);
            }
            finally
            {
                if (br != null) br.Close();
                if (fs != null) fs.Close();
            }

            double distance = runFile.getGeneralInfo().getCourseDistance();
            // This is an integer step: screen width divided by the whole-number distance. For
            // example, a width of 1920 and a distance of 800 give 2, and any distance larger than
            // the width gives 0.
            int stepSize = this.calculateStepSize((int)distance);

            TacxRunFile.FortiusCourseData cd = runFile.getNextCourseData();

            List<float> profilePoints = new List<float>();
            float height = 0;

            // i starts at stepSize, so the first record is always kept. After each keep, i goes to
            // -1 and then 0, so one record in every stepSize + 1 is kept. With step 2, records 1,
            // 4 and 7 are kept; with step 0, every record is kept.
            int i = stepSize;
            while (cd != null)
            {
                height = cd.getCor_y();

                if (i == stepSize)
                {
                    profilePoints.Add(height);
                    i = -1;
                }

                i++;

                cd = runFile.getNextCourseData();
            }

            // i is 0 right after a kept record. For any other value except stepSize, the last
            // height is appended so the line reaches the final record.
            if (i != stepSize && i != 0) 
                profilePoints.Add(height);

            double actualDistance = 0;
            float min = 10000, max = -10000;

            // The kept points get equal X spacing. For example, a distance of 1000 with 4 points
            // gives x = 0, 250, 500 and 750. With no points, the foreach below does not run.
            double distanceStep = distance / profilePoints.Count;

            foreach (float y in profilePoints)
            {
                this.chartProfile.Series["profile"].Points.AddXY(actualDistance, y);

                if (y < min) min = y;
                if (y > max) max = y;

                actualDistance += distanceStep;
            }

            // The Y axis always includes 0 and reaches at least 100. With no points, the starting
            // values of 10000 and -10000 end as min 0 and max 100.
            min = (float)Math.Round(min, 0);
            if (min > 0) min = 0;

            max = (float)Math.Round(max, 0) + 1;
            if (max < 100) max = 100;

            // The interval is a fifth of the span, truncated. Heights from 12.4 to 187.6 give min
            // 0, max 189 and interval 37.
            int calculatedInterval = (int)((max - min) / 5);

            this.chartProfile.ChartAreas["profile"].AxisY.Interval = calculatedInterval;
            this.chartProfile.ChartAreas["profile"].AxisY.Maximum = max;
            this.chartProfile.ChartAreas["profile"].AxisY.Minimum = min;
            this.chartProfile.ChartAreas["profile"].AxisX.Maximum = distance;

        }
    }
}
