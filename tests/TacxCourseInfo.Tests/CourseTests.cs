/*
 * Drives the main window through the routes it lists, the details of a chosen route and the
 * ticking of opponents, reading private controls through field and calling private handlers
 * through call. importAndStart writes and imports every file before Form_Main is built, so the
 * window has the data when it loads. Each test then works on the one window kept in main.
 * openDetails follows the user's path: select a row, switch to tab 1, and let the message loop
 * fill the detail pages.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TacxCourseInfo.NET;
using TacxCourseInfo.NET.DetailPages;
using TacxCourseInfo.NET.HelperClass;
using Xunit;

namespace TacxCourseInfo.Tests
{
    public class CourseTests : TestSupport
    {
        private Form_Main main;

        /// <summary>
        /// Hills (5000 m, Atlantis) and Coast (3000 m, Callisto) are routes of Pilot. Run i on
        /// Hills lasts 1000 - i seconds, so later riders are faster: Rider2 takes 998 s and Rider1
        /// takes 999 s.
        /// </summary>
        private void importAndStart(int runs)
        {
            writeFile("pilotroute", "Atlantis", "Hills", "Pilot", distance: 5000);
            writeFile("pilotroute", "Callisto", "Coast", "Pilot", rise: 3, distance: 3000);
            for (int i = 1; i <= runs; i++)
                writeFile("route", "Atlantis", "Hills", "Rider" + i, durationSeconds: 1000 - i, rise: 10 + i);
            import(GetFileslist.PilotRoutes());
            import(GetFileslist.Runs());
            main = new Form_Main();
            main.Show();
        }

        private string[] listed()
        {
            BindingSource rows = (BindingSource)field(main, "bindingSource");
            return rows.Cast<DataRowView>().Select(r => (string)r["course"]).ToArray();
        }

        /// <summary>
        /// Selects the route in the list and leaves the list tab, as the user does.
        /// </summary>
        private DataGridView openDetails(string course)
        {
            DataGridView grid = (DataGridView)field(main, "dataGridViewCourses");
            grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["course"].Value == course).Cells["course"];
            ((TabControl)field(main, "tabControlMain")).SelectedIndex = 1;
            // DoEvents lets the tab change be handled before the result grid is read.
            Application.DoEvents();
            return (DataGridView)field(field(main, "results"), "dataGridViewResults");
        }

        [Fact]
        public void course_list_sorts_by_distance_and_filters_by_region_and_name()
        {
            importAndStart(0);
            DataGridView grid = (DataGridView)field(main, "dataGridViewCourses");

            // Coast comes first because the list sorts by distance, 3000 m before 5000 m.
            Assert.Equal(new[] { "Coast", "Hills" }, listed());
            Assert.False(grid.Columns["hash"].Visible);
            Assert.True(grid.Columns["dist"].Visible);
            Assert.Equal("#,#.0", grid.Columns["dist"].DefaultCellStyle.Format);
            Assert.True(grid.Columns["countRuns"].Visible);

            ComboBox regions = (ComboBox)field(main, "cbTerrains");
            regions.SelectedItem = "Atlantis";
            Assert.Equal(new[] { "Hills" }, listed());
            regions.SelectedItem = "";
            Assert.Equal(2, listed().Length);
            TextBox name = (TextBox)field(main, "textBox1");
            // The name filter ignores case, so "oAs" matches Coast.
            name.Text = "oAs";
            Assert.Equal(new[] { "Coast" }, listed());
            // A name with an apostrophe must give an empty list rather than break the filter.
            name.Text = "o'x";
            Assert.Empty(listed());
            name.Text = "";
            Assert.Equal(new[] { "Coast", "Hills" }, listed());
            Assert.Equal(2, grid.Rows.Count);
        }

        [Fact]
        public void details_show_the_selected_route_its_results_and_profile()
        {
            // The own name is stored before the window starts, so the results page can mark
            // Rider2's row.
            db.setPropertie(guid, Database.Prop.OwnName, "Rider2");
            db.setPropertie(guid, Database.Prop.OwnTeam, "Team Rider2");
            importAndStart(2);
            // This second window is disposed at once, and its course info must stay empty after
            // main's selection; the last assert checks that.
            Form_Main closed = new Form_Main();
            closed.Dispose();
            // Opening Coast first and going back to the list shows that the details follow a
            // change of selection.
            openDetails("Coast");
            ((TabControl)field(main, "tabControlMain")).SelectedIndex = 0;

            DataGridView results = openDetails("Hills");

            object info = field(main, "courseInfo");
            Assert.Equal("Atlantis", ((TextBox)field(info, "tbTerrain")).Text);
            Assert.Equal("Hills", ((TextBox)field(info, "tbCourse")).Text);
            // The 5000 m route appears as 5.0 in the culture's "n" format.
            Assert.Equal((5.0).ToString("n"), ((TextBox)field(info, "tbLength")).Text);
            string[] riders = results.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["rider"].Value).ToArray();
            // the route's own ride (600 s) counts as a result too
            Assert.Equal(new[] { "Pilot", "Rider2", "Rider1" }, riders);
            // The results are ordered by time: Pilot 600 s, Rider2 998 s, Rider1 999 s. Only the
            // own rider's row, index 1, is yellow.
            Assert.Equal(Color.Yellow, results.Rows[1].DefaultCellStyle.BackColor);
            Assert.NotEqual(Color.Yellow, results.Rows[2].DefaultCellStyle.BackColor);
            var chart = (System.Windows.Forms.DataVisualization.Charting.Chart)field(field(main, "profile"), "chartProfile");
            // writeFile writes 20 points per file.
            Assert.Equal(20, chart.Series["profile"].Points.Count);
            Assert.Null(field(field(closed, "courseInfo"), "pilotroute"));
        }

        [Fact]
        public void at_most_five_results_can_be_ticked_as_opponents()
        {
            // Six runs plus the route's own ride give seven results: Pilot (600 s), then Rider6
            // (994 s) through Rider1 (999 s).
            importAndStart(6);
            DataGridView results = openDetails("Hills");
            object page = field(main, "results");

            for (int row = 0; row < 5; row++)
                call(page, "dataGridViewResults_CellClick", results, new DataGridViewCellEventArgs(0, row));
            // The sixth tick is refused; a message box titled "Fehler" opens and closeDialogs
            // closes it.
            var shown = closeDialogs(() => call(page, "dataGridViewResults_CellClick", results, new DataGridViewCellEventArgs(0, 5)));
            // A second click on row 0 unticks it, which leaves four opponents.
            call(page, "dataGridViewResults_CellClick", results, new DataGridViewCellEventArgs(0, 0));

            Assert.Equal(new[] { "Fehler" }, shown);
            Assert.False((bool)results.Rows[5].Cells[0].Value);
            Assert.False((bool)results.Rows[0].Cells[0].Value);
            Assert.Equal(4, OpponentProvider.OpponentProv.getInstance().getOpponetsList().Count);

            // the last row the grid shows is a result, as the user clicks it
            call(page, "dataGridViewResults_CellClick", results, new DataGridViewCellEventArgs(0, results.Rows.Count - 1));
            Assert.Equal(5, OpponentProvider.OpponentProv.getInstance().getOpponetsList().Count);
            Assert.Equal(OpponentProvider.OpponentProv.getInstance().getOpponetsList().OrderBy(p => p), ((System.Collections.Generic.List<string>)call(page, "getOpponents")).OrderBy(p => p));
        }
    }
}
