/*
 * Checks how run and route files get into the database and out again: first import, the start-up
 * check for deleted files, the reread dialog, cancelling a read, the database check and the
 * statistics window. Files are written with writeFile or importHills and imported through
 * Form_CheckNewFiles. The dialogs are driven by calling their private handlers. closeDialogs
 * closes the message boxes and statistics windows they open and returns their titles, which
 * several tests assert on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TacxCourseInfo.NET;
using TacxCourseInfo.NET.Forms;
using TacxCourseInfo.NET.HelperClass;
using Xunit;

namespace TacxCourseInfo.Tests
{
    public class ImportTests : TestSupport
    {
        [Fact]
        public void new_files_are_imported_with_the_values_of_the_file()
        {
            // Anna's 754.6 s must be stored rounded to 755, and Ben's run must be marked not
            // finished.
            importHills(754.6, true);

            Course route = db.getPilotRoutes().Single();
            Assert.Equal("Hills", route.getName());
            Assert.Equal("Atlantis", route.getTerrain().getName());
            Assert.Equal(2000, route.getDistance());
            // With rise 10 the heights go 50, 60 … 150 over points 0 to 10, then fall back to 60
            // at point 19. The climb is 150 - 50 = 100 and the descent 150 - 60 = 90.
            Assert.Equal(100, route.getSumIncrease());
            Assert.Equal(90, route.getSumDecrease());
            // the route file counts as a result of its pilot too
            Assert.Equal(3, db.getRuns().Count);
            Course anna = db.getRuns().Single(c => c.getRider().getName() == "Anna");
            Assert.Equal(755, anna.getDuration());
            Assert.Equal("Team Anna", anna.getRider().getTeam().getName());
            Assert.False(db.getRuns().Single(c => c.getRider().getName() == "Ben").isFinished());
        }

        [Fact]
        public void startup_check_removes_only_the_runs_whose_file_is_gone()
        {
            // Only Ben's file is deleted. The run check must drop his run alone, and the route
            // check must keep the route whose file is still there.
            File.Delete(importHills());

            new Form_CheckDelFiles(Form_CheckDelFiles.Modus.Run, "check").ShowDialog();
            new Form_CheckDelFiles(Form_CheckDelFiles.Modus.Course, "check").ShowDialog();

            Assert.Equal(new[] { "Anna", "Pilot" }, db.getRuns().Select(c => c.getRider().getName()).OrderBy(n => n));
            Assert.Single(db.getPilotRoutes());
        }

        [Fact]
        public void reread_of_runs_only_keeps_the_routes_and_reads_the_runs_again()
        {
            string route = writeFile("pilotroute", "Atlantis", "Hills", "Pilot");
            string run = writeFile("route", "Atlantis", "Hills", "Anna");
            // Given true, the constructor reads the files at once; this first import gives one
            // route and two runs.
            closeDialogs(() => new Form_RereadFiles(true));
            Assert.Single(db.getPilotRoutes());
            Assert.Equal(2, db.getRuns().Count);
            // Both files are deleted and only Ben's new run is written, so what stays shows what
            // the reread cleared.
            File.Delete(route);
            File.Delete(run);
            writeFile("route", "Atlantis", "Hills", "Ben", rise: 5);

            Form_RereadFiles reread = new Form_RereadFiles();
            ((CheckBox)field(reread, "cbCourse")).Checked = false;
            // With cbCourse cleared, the route stays although its file is gone. The runs are read
            // again from disk, which leaves only Ben.
            closeDialogs(() => call(reread, "buStart_Click", reread, EventArgs.Empty));

            Assert.Single(db.getPilotRoutes());
            Assert.Equal("Ben", db.getRuns().Single().getRider().getName());

            // with neither box ticked nothing is cleared
            ((CheckBox)field(reread, "cbRun")).Checked = false;
            closeDialogs(() => call(reread, "buStart_Click", reread, EventArgs.Empty));
            Assert.Single(db.getPilotRoutes());
        }

        [Fact]
        public void cancel_while_the_files_are_read_leaves_the_database_as_it_was()
        {
            // Anna's and Ben's files are deleted after import, so a check that ran to the end
            // would remove their runs.
            string ben = importHills();
            File.Delete(ben);
            File.Delete(ben.Replace("Ben", "Anna"));
            string coast = writeFile("pilotroute", "Callisto", "Coast", "Pilot", rise: 3);
            // the user clicks Cancel while the first file is read
            var worker = new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            // Cancelling at the first progress report stands for the user's click during the first
            // file.
            worker.ProgressChanged += (s, e) => worker.CancelAsync();
            var files = new List<ImfList> { new ImfList(coast, Course.CourseType.Route), GetFileslist.PilotRoutes().First(f => f.path.Contains("Hills")) };

            // DoWork is called directly on the test thread with the worker as sender. Coast is
            // first in the list and not yet in the database.
            call(new Form_CheckNewFiles(new List<ImfList>(), "import"), "backgroundWorker1_DoWork", worker, new DoWorkEventArgs(files));
            // Sorted by rider name, Anna comes first, and her file is gone.
            call(new Form_CheckDelFiles(Form_CheckDelFiles.Modus.Course, "check"), "backgroundWorker1_DoWork", worker, new DoWorkEventArgs(db.getRuns().OrderBy(c => c.getRider().getName()).ToList()));

            // Only Hills and all three runs remain, so neither job changed the database after the
            // cancel.
            Assert.Equal("Hills", db.getPilotRoutes().Single().getName());
            Assert.Equal(3, db.getRuns().Count);
        }

        [Fact]
        public void reread_with_no_files_closes_the_reading_window_by_itself()
        {
            Form_RereadFiles reread = new Form_RereadFiles();
            // the dialog the user clicks in is the active form, as Tools → Reread or the wizard's Finish
            reread.Shown += (s, e) => { reread.Activate(); reread.BeginInvoke((Action)(() => call(reread, "buStart_Click", reread, EventArgs.Empty))); };

            var shown = closeDialogs(() => reread.ShowDialog());

            // The s0013 string must not be among the closed titles, while the statistics window's
            // title must be.
            Assert.DoesNotContain(((System.Resources.ResourceManager)field(typeof(Form_RereadFiles), "resManager")).GetString("s0013"), shown);
            Assert.Contains(new Form_DBStat().Text, shown);
        }

        [Fact]
        public void check_database_removes_what_has_no_file_no_rider_or_no_course()
        {
            File.Delete(importHills());
            // With Anna's rider row removed, her run has no rider.
            db.execDbCommandNoResult("DELETE FROM rider WHERE name = 'Anna';");
            DbStat before = db.getDbStat();

            Form_CheckDB check = new Form_CheckDB();
            foreach (string box in new[] { "cbMissingFiles", "chTeamMissingRider", "cbRiderMissingCourse", "cbRiderMissingTeam", "cbCourseMissingRider" })
                ((CheckBox)field(check, box)).Checked = true;
            var shown = closeDialogs(() => call(check, "bu_Start_Click", check, EventArgs.Empty));

            // Before the check there are three runs: Pilot's route ride, Anna's and Ben's.
            Assert.Equal(3, before.countRun);
            // Ben's run goes for its missing file and Anna's for its missing rider. Only Pilot's
            // run, one rider and the route remain.
            Assert.Equal("Pilot", db.getRuns().Single().getRider().getName());
            Assert.Single(db.getPilotRoutes());
            Assert.Equal(1, db.getDbStat().countRider);
            Assert.Contains(((System.Resources.ResourceManager)field(typeof(Form_CheckDB), "resManager")).GetString("s0026"), shown);
        }

        [Fact]
        public void statistics_show_the_counts()
        {
            writeFile("pilotroute", "Atlantis", "Hills", "Pilot");
            writeFile("pilotroute", "Callisto", "Coast", "Pilot", rise: 3);
            // Here runs are imported before routes, the reverse of importHills.
            writeFile("route", "Atlantis", "Hills", "Anna");
            import(GetFileslist.Runs());
            import(GetFileslist.PilotRoutes());

            Form_DBStat stat = new Form_DBStat();

            Assert.Equal("2", ((Label)field(stat, "lbCountPilotroutes")).Text);
            // There are three runs: the two route rides and Anna's. There are two riders (Pilot,
            // Anna), two teams and two terrains (Atlantis, Callisto).
            Assert.Equal("3", ((Label)field(stat, "lbCountRuns")).Text);
            Assert.Equal("2", ((Label)field(stat, "lbCountRiders")).Text);
            Assert.Equal("2", ((Label)field(stat, "lbCountTeams")).Text);
            Assert.Equal("2", ((Label)field(stat, "lbCountTerrains")).Text);
        }
    }
}
