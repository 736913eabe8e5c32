/*
 * Lets the user pick database consistency checks by checkbox and runs the chosen ones when Start
 * is pressed. All checks run inside one transaction, with database counts taken before and after.
 * Both snapshots are then shown side by side in a message box before the form closes. The
 * missing-file check walks pilot routes, then runs, and deletes each entry whose file is gone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using log4net;
using TacxRunFile;
using System.IO;
using TacxCourseInfo.NET.Forms;
using TacxCourseInfo.NET;

namespace TacxCourseInfo.NET.Forms
{
    public partial class Form_CheckDB : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Program));
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);

        /// <summary>
        /// Obtained when the form is created and used by every check.
        /// </summary>
        private Database db = Database.getInstance();
        
        public Form_CheckDB()
        {
            InitializeComponent();
        }

        private void bu_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void bu_Start_Click(object sender, EventArgs e)
        {
            log.Debug("Prüfung DB wurde gestartet");
            // Both snapshots are taken inside the transaction: the first before any check, the
            // second before endTransaction. The message therefore compares counts across exactly
            // the chosen checks.
            db.beginTransaction();
            DbStat dbStatBeginn = db.getDbStat();
            if (this.cbMissingFiles.Checked)
            {
                checkMissingFiles();
            }
            if (this.chTeamMissingRider.Checked)
            {
                db.checkTeamWithoutRider();
            }
            if (this.cbRiderMissingCourse.Checked)
            {
                db.checkRiderWithoutCourse();
            }
            if (this.cbRiderMissingTeam.Checked)
            {
                db.checkRiderWithoutTeam();
            }
            if(this.cbCourseMissingRider.Checked)
            {
                db.checkCourseWithoutRider();
            }
            
            DbStat dbStatEnde = db.getDbStat();
            db.endTransaction();
            // Builds a tab-aligned table: a header row, then one row per entity with its before
            // and after count. For example, 120 courses before and 115 after give a row ending in
            // \t120\t115.
            string strMsg =  "\t\t" + resManager.GetString("s0100") + "\t" + resManager.GetString("s0052") + Environment.NewLine;
            strMsg += resManager.GetString("s0083") + "\t\t" + dbStatBeginn.countCourse + "\t" + dbStatEnde.countCourse + Environment.NewLine;
            strMsg += resManager.GetString("s0027") + "\t" + dbStatBeginn.countRun + "\t" + dbStatEnde.countRun + Environment.NewLine;
            strMsg += resManager.GetString("s0030") + "\t\t" + dbStatBeginn.countRider + "\t" + dbStatEnde.countRider + Environment.NewLine;
            strMsg += resManager.GetString("s0090") + "\t\t" + dbStatBeginn.countTeam + "\t" + dbStatEnde.countTeam + Environment.NewLine;
            strMsg += resManager.GetString("s0035") + "\t\t" + dbStatBeginn.countTerrain + "\t" + dbStatEnde.countTerrain + Environment.NewLine;
     
            MessageBox.Show(strMsg, resManager.GetString("s0026"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            // MessageBox.Show is modal, so the form closes only after the user dismisses the
            // summary.
            this.Close();


        }

        private void checkMissingFiles()
        {
           List<Course> pilotRoutes = db.getPilotRoutes();
           String filename;
           foreach(Course route in pilotRoutes)
           {
               // The file is the path, a backslash and the file name. For example, C:\Tacx and
               // x.dat give C:\Tacx\x.dat.
               filename = route.getPath() + "\\" + route.getFile();
               log.Debug("Prüfe Datei " + filename);
               if(File.Exists(filename) == false) 
               {
                   db.deleteCourse(route);
               }
           }

           // Runs are checked after pilot routes, in the same way, and are also removed through
           // deleteCourse.
           List<Course> runs = db.getRuns();
           foreach (Course run in runs)
           {
               filename = run.getPath() + "\\" + run.getFile();
               log.Debug("Prüfe Datei " + filename);
               if (File.Exists(filename) == false)
               {
                   db.deleteCourse(run);
               }
           }
        }

    }
}
