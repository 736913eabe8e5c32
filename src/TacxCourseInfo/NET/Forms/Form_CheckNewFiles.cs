using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TacxRunFile;

namespace TacxCourseInfo.NET.Forms
{
    public partial class Form_CheckNewFiles : Form
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(Program));

        private Form_CheckNewFiles()
        {
        }

        /// <summary>
        /// Starts reading the files as soon as the form is built. The progress bar gets one step
        /// per file, or zero steps when no list is given.
        /// </summary>
        public Form_CheckNewFiles(List<ImfList> filesList, String titel)
        {
            InitializeComponent();
            this.Text = titel;
            InitializeBackgroundWorker();
            int count = 0;

            if (filesList != null)
            {
                count += filesList.Count;
            }
            progressBar.Maximum = count;
            backgroundWorker.RunWorkerAsync(filesList);
        }

        private void InitializeBackgroundWorker()
        {
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
        }

        private void buCancel_Click(object sender, EventArgs e)
        {
            // If the background process is still running, tell it to cancel. The rollback and the
            // closing follow in RunWorkerCompleted, once the worker has stopped using the database.
            if (this.backgroundWorker.WorkerSupportsCancellation)
            {
                backgroundWorker.CancelAsync();
            }
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Get the BackgroundWorker that raised this event.
            BackgroundWorker worker = sender as BackgroundWorker;

            // Assign the result of the computation
            // to the Result property of the DoWorkEventArgs
            // object. This is will be available to the
            // RunWorkerCompleted eventhandler.
            e.Result = checkFiles(worker, e);

            // All files are read before any course is written to the database.
            List<Course> courseList = (List<Course>)e.Result;

            Database d = Database.getInstance();

            foreach (Course course in courseList)
            {
                // A cancel, while reading or writing, stops the writing; RunWorkerCompleted then
                // rolls back what was written.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                d.insertCourse(course);
            }
        }

        private Object checkFiles(BackgroundWorker worker, DoWorkEventArgs e)
        {
            List<ImfList> filesList = (List<ImfList>)e.Argument;

            List<Course> courseList = new List<Course>();
            foreach (ImfList fi in filesList)
            {
                // Cancellation is checked only between files, so a file already being read is
                // finished first.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                FortiusRunFile cl = new FortiusRunFile();
                FileStream fs = null;
                BinaryReader br = null;
                try
                {
                    // Progress is reported before the file is opened, so a file that fails to read
                    // still moves the bar one step.
                    worker.ReportProgress(0, fi.path);
                    fs = File.OpenRead(fi.path);
                    br = new BinaryReader(fs, Encoding.Unicode);
                    cl.readFromFile(br);
                    cl.setPath(fi.path);
                    courseList.Add(new Course(cl, fi.type));
                }
                catch (Exception ex) {
                    Form_CheckNewFiles.log.Error(ex);
                }
                finally
                {
                    // Closing the reader also closes its stream. Closing fs separately covers the
                    // case where the reader was never created.
                    if (br != null)
                    {
                        br.Close();
                    }
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
                
            }
            return courseList;
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The state object is the path of the file currently being read.
            String CurFile = (String)e.UserState;
            // Only the last 60 characters of the path are shown so the file name stays visible.
            // For example, a 100-character path shows characters 40 to 99.
            int length = 60;
            if (CurFile.Length < length)
            {
                length = CurFile.Length;
            }
            laLine1.Text = CurFile.Substring(CurFile.Length - length, length);

            progressBar.Value++;
        }


        /// <summary>
        /// Closes the form whether the work finished, was cancelled or failed. A cancel is undone
        /// here, after the worker has stopped.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled) Database.getInstance().rollback();
            // Setting the result ends the modal dialog even while the calling dialog is still the
            // active form, where Mono ignores Close().
            this.DialogResult = DialogResult.OK;
        }
    }
}
