using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TacxCourseInfo.NET;
using TacxCourseInfo.NET.HelperClass;
using TacxCourseInfo.NET.Properties;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TacxCourseInfo.Tests
{
    /// <summary>
    /// Each test gets its own data folder with a new database, and a trainer folder; the start-up
    /// checks and the update check are off unless a test turns them on.
    /// </summary>
    public abstract class TestSupport : IDisposable
    {
        protected static readonly string guid = Program.getAssemblyGUID();
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "tci-" + Guid.NewGuid().ToString("N"));
        protected readonly string tacxDir;
        protected readonly Database db;

        protected TestSupport()
        {
            tacxDir = Path.Combine(dir, "tacx");
            Directory.CreateDirectory(tacxDir);
            Database.getInstance().closeDB();
            Settings.Default.dataDir = Path.Combine(dir, "data");
            Directory.CreateDirectory(Settings.Default.dataDir);
            db = Database.getInstance();
            db.createDB();
            db.setPropertie(guid, Database.Prop.DirTacx, tacxDir);
            foreach (Database.Prop p in new[] { Database.Prop.UpdateCheck, Database.Prop.CheckNewRuns, Database.Prop.CheckDelRuns, Database.Prop.CheckNewCourse, Database.Prop.CheckDelCourse })
                db.setPropertie(guid, p, "False");
        }

        public void Dispose()
        {
            Database.getInstance().closeDB();
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Writes a route (kind "pilotroute") or run (kind "route") file into the trainer folder.
        /// </summary>
        protected string writeFile(string kind, string terrain, string course, string rider, bool notFinished = false, double durationSeconds = 600, float rise = 10, double distance = 2000)
        {
            string folder = Path.Combine(tacxDir, "Imagic", "data", kind, terrain.ToLower());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, course + "-" + rider + ".imf");
            var points = new List<float[]>();
            for (int i = 0; i < 20; i++)
                points.Add(new float[] { i * 100.5f, 50 + (i < 10 ? i * rise : (20 - i) * rise), i + rider[0], 200, 30, 90 });
            ImfFileWriter.write(file, rider, "Team " + rider, course, terrain, distance, new DateTime(2026, 5, 1, 10, 0, 0), durationSeconds, 12, 90, notFinished, points);
            return file;
        }

        /// <summary>
        /// Writes the route Hills in Atlantis and the runs of Anna and Ben on it, and imports them;
        /// returns Ben's file.
        /// </summary>
        protected string importHills(double annaSeconds = 600, bool benNotFinished = false)
        {
            writeFile("pilotroute", "Atlantis", "Hills", "Pilot");
            writeFile("route", "Atlantis", "Hills", "Anna", durationSeconds: annaSeconds);
            string ben = writeFile("route", "Atlantis", "Hills", "Ben", notFinished: benNotFinished, rise: 5);
            import(GetFileslist.PilotRoutes());
            import(GetFileslist.Runs());
            return ben;
        }

        /// <summary>
        /// Imports the files as the start-up check and the reread do.
        /// </summary>
        protected void import(List<ImfList> files)
        {
            new TacxCourseInfo.NET.Forms.Form_CheckNewFiles(files, "import").ShowDialog();
        }

        /// <summary>
        /// Runs a job and closes the message boxes and statistics windows it opens on its way,
        /// and a reading window still open after ten seconds; returns their titles. A message box
        /// gets the answer when one is given.
        /// </summary>
        protected static List<string> closeDialogs(Action job, DialogResult answer = DialogResult.None)
        {
            List<string> seen = new List<string>();
            DateTime hang = DateTime.Now.AddSeconds(10);
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                {
                    Form f = Application.OpenForms[i];
                    if (f.GetType().Name == "MessageBoxForm" || f is TacxCourseInfo.NET.Forms.Form_DBStat || (f is TacxCourseInfo.NET.Forms.Form_CheckNewFiles && DateTime.Now > hang))
                    {
                        seen.Add(f.Text);
                        if (answer != DialogResult.None && f.GetType().Name == "MessageBoxForm") f.DialogResult = answer;
                        else f.Close();
                    }
                }
            };
            timer.Start();
            try { job(); }
            finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        protected static object field(object owner, string name)
        {
            Type t = owner as Type ?? owner.GetType();
            return t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(owner is Type ? null : owner);
        }

        protected static object call(object owner, string name, params object[] args)
        {
            Type t = owner as Type ?? owner.GetType();
            return t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Invoke(owner is Type ? null : owner, args);
        }
    }
}
