using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using TacxRunFile;
using System.IO;
using TacxCourseInfo.NET;


namespace TacxCourseInfo.NET.Forms
{
    public partial class Form_CheckDelFiles : Form
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(Program));
        public enum Modus { Run, Course };

        /// <summary>
        /// Prevents creating the form without a mode.
        /// </summary>
        private Form_CheckDelFiles()
        {}

        /// <summary>
        /// The check is started from the constructor, so it is already running when the form is
        /// shown.
        /// </summary>
        public Form_CheckDelFiles(Modus modus, string titel)
        {
            InitializeComponent();
            this.Text = titel;
            // Initialize the BackgroundWorker.
            InitializeBackgroundWorker();
            
            Database db = Database.getInstance();
            List<Course> courses = null;
            Int32 count;
            switch(modus)
            {
                case Modus.Course:
                    courses = db.getPilotRoutes();
                    break;
                case Modus.Run:
                    courses = db.getRuns();
                    break;
            }
            count = 0;
            if (courses != null)
            {
                count = count + courses.Count;
            }
            // One step per entry, because each entry reports exactly one progress step.
            this.progressBar.Maximum = count;
            // Start the asynchronous operation.
            backgroundWorker.RunWorkerAsync(courses);
        }

        private void InitializeBackgroundWorker()
        {
            // Attach event handlers to the BackgroundWorker object.
            this.backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
        }

        private void buCancel_Click(object sender, EventArgs e)
        {
            // Cancel the asynchronous operation.
            if (backgroundWorker.WorkerSupportsCancellation)
            {
                // CancelAsync only sets the flag that the loop polls. The rollback and the closing
                // follow in RunWorkerCompleted, once the worker has stopped using the database.
                backgroundWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Runs on a worker thread. It collects the entries whose file is gone, then deletes them
        /// on that same thread until a cancel stops it.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // result is courses which does not exists any more
            e.Result = checkFiles(worker, e);
            // delete them from the database
            List<Course> courses = (List<Course>)e.Result;
            Database db = Database.getInstance();
            foreach (Course course in courses)
            {
                // A cancel, while checking or deleting, stops the deleting; RunWorkerCompleted
                // then rolls back what was deleted.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                db.deleteCourse(course);
            }
        }

        private object checkFiles(BackgroundWorker worker, DoWorkEventArgs e)
        {
            // get alle cources from database
            List<Course> courses = (List<Course>)e.Argument;

            // create a list for file dont exists and will be deleted.
            List<Course> missing = new List<Course>();
            foreach (Course course in courses)
            {
                // Abort the Backgroundjob
                if (worker.CancellationPending)
                {
                    e.Cancel = true; 
                    break;
                }

                // progressbar
                worker.ReportProgress(0, course.getPath());
                // The file is path plus file name, as Form_CheckDB builds it.
                if (!File.Exists(course.getPath() + "\\" + course.getFile()))
                {
                    missing.Add(course);
                }
            }
            return missing;
        }


        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Change the value of the ProgressBar to the BackgroundWorker progress.
            string path = (string)e.UserState;
            // Shows at most the last 60 characters so the end of the path stays visible. A
            // 75-character path shows characters 15 to 74.
            int laenge = 60;
            if (path.Length < laenge)
            {
                laenge = path.Length;
            }

            laLine1.Text = path.Substring(path.Length - laenge, laenge);
            progressBar.Value++;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Also reached after a cancel or an exception, so the form always closes once the
            // worker ends. A cancel is undone here, after the worker has stopped.
            if (e.Cancelled) Database.getInstance().rollback();
            this.Close();
        }
    }
}
